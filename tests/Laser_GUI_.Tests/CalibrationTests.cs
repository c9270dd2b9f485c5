/*
 * The admin login as Form1 opens it, and behind it the calibration kept in the user settings.
 * Every test puts the identity calibration back, since the coefficients are shared.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Laser_GUI_.Forms;
using Laser_GUI_.Properties;
using Laserbase;
using Xunit;
using static Laser_GUI_.Tests.FormTests;

namespace Laser_GUI_.Tests
{
    public class CalibrationTests : IDisposable
    {
        public void Dispose()
        {
            Settings1.Default.a = 0;
            Settings1.Default.b = 1;
            Settings1.Default.c = 0;
            Settings1.Default.Save();
            BaseAmplifier.SetCalibration(0, 1, 0);
        }

        static void SaveCalibration(Form1 form, string a, string b, string c)
        {
            Find<TextBox>(form, "textBox_A").Text = a;
            Find<TextBox>(form, "textBox_B").Text = b;
            Find<TextBox>(form, "textBox_C").Text = c;
            Click(form, "button_SaveCalibration");
        }

        [Fact]
        public void LoginRefusesWrongAndEmptyPasswordsInRed()
        {
            using (var form = new Form1())
            {
                form.Show();
                Click(form, "button_Login");
                LoginForm login = (LoginForm)Application.OpenForms["LoginForm"];
                foreach (string password in new[] { "wrong", "" })
                {
                    Find<TextBox>(login, "textBox_Pwd").Text = password;
                    Find<Button>(login, "button_Login").PerformClick();
                    Assert.Equal("User authentication failed", Text(login, "textBoxLogin_Info"));
                    Assert.Equal(Color.Red, Find<TextBox>(login, "textBoxLogin_Info").ForeColor);
                }
                Assert.False(Find<GroupBox>(form, "groupBox_Calibration").Enabled);
                login.Close();
            }
        }

        [Fact]
        public void SavedCalibrationChangesShownPowerAndSentTarget()
        {
            using (Form1 form = Connect("Laser - SM"))
            {
                Click(form, "button_Login");
                Form login = Application.OpenForms["LoginForm"];
                typeof(Form1).GetMethod("LoginForm_LoginSuccessful", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form, new object[] { login, EventArgs.Empty });
                Assert.True(Find<GroupBox>(form, "groupBox_Calibration").Enabled);
                Assert.Null(Application.OpenForms["LoginForm"]);

                Set(form, "numericUpDown_Target", 11);
                Click(form, "button_SetTarget");
                Click(form, "button_PumpOn");
                Assert.True(WaitFor(() => Text(form, "textBox_Status").Contains("Output power: 11 dBm")));

                SaveCalibration(form, "0", "2", "1");
                Assert.Equal(2f, Settings1.Default.b);
                Assert.True(WaitFor(() => Text(form, "textBox_Status").Contains("Output power: 23 dBm")));
                Set(form, "numericUpDown_Target", 21);
                Click(form, "button_SetTarget");
                var amplifier = (BaseAmplifier)typeof(Form1).GetField("amplifier", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                Assert.Equal(10f, amplifier.PnSnSettings.OutPutPowerTarget);
                Assert.Contains("Power target 1: 21", Text(form, "textBox_Settings"));

                // With a = 1 the only roots, 4 and -4, lie outside the device's power window.
                SaveCalibration(form, "1", "0", "0");
                Set(form, "numericUpDown_Target", 16);
                Click(form, "button_SetTarget");
                Assert.Equal("Power target 1: no device power gives 16", Text(form, "textBox_Info"));
                amplifier.GetDeviceSettings();
                Assert.Equal(10f, amplifier.PnSnSettings.OutPutPowerTarget);
            }
        }

        [Fact]
        public void CalibrationXSolvesBackInsideThePowerWindow()
        {
            BaseAmplifier laser = BaseAmplifier.CreateAmplifier("Laser - SM");
            BaseAmplifier.SetCalibration(0, 2, 1);
            Assert.Equal(10f, laser.calculateCalubrationX(21));

            // y = (x - 2)^2 touches 0 at x = 2 only.
            BaseAmplifier.SetCalibration(1, -4, 4);
            Assert.Equal(2f, laser.calculateCalubrationX(0));

            BaseAmplifier.SetCalibration(1, 0, 0);
            laser.PnSnSettings.MaxPowerLimit = 100000;
            Assert.Equal(2f, laser.calculateCalubrationX(4));
            laser.PnSnSettings.MinPowerLimit = 10;
            Assert.Equal(-99f, laser.calculateCalubrationX(4));
            // The window bounds the device's power x, not the calibrated y: 11 gives 121 - 50.
            BaseAmplifier.SetCalibration(1, 0, -50);
            Assert.Equal(11f, laser.calculateCalubrationX(71));
        }
    }
}
