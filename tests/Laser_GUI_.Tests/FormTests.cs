/*
 * Drives Form1 as a user would, against the device stand-in on /tmp/ttyLaser (started by
 * stubs/run-with-device.sh): controls are found by Name, buttons clicked with PerformClick and the
 * message loop pumped while the status timer runs.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Laser_GUI_.Tests
{
    public class FormTests
    {
        internal static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        internal static string Text(Form form, string name)
        {
            return Find<Control>(form, name).Text;
        }

        internal static void Click(Form form, string name)
        {
            Find<Button>(form, name).PerformClick();
        }

        internal static void Set(Form form, string name, decimal value)
        {
            Find<NumericUpDown>(form, name).Value = value;
        }

        /// <summary>
        /// Pumps the message loop until the condition holds, for at most five seconds.
        /// </summary>
        internal static bool WaitFor(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < 5000)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return condition();
        }

        internal static Form1 Connect(string model, string port = "/tmp/ttyLaser")
        {
            var form = new Form1();
            form.Show();
            Find<ComboBox>(form, "comboBox_Model").SelectedItem = model;
            Find<ComboBox>(form, "comboBox_Port").Text = port;
            Click(form, "button_Connect");
            return form;
        }

        [Fact]
        public void ConnectShowsSnPnAndLiveStatus()
        {
            using (Form1 form = Connect("Laser - SM"))
            {
                Assert.Equal("Sn: SN20261218000001   Pn: LS-SM-23-0000001", Text(form, "SnPnLable"));
                Assert.Contains("Current limits: 1050 .. 3350", Text(form, "textBox_Settings"));
                Assert.True(WaitFor(() => Text(form, "textBox_Status").Contains("Alarm: No Alarms")));
                Assert.True(Find<NumericUpDown>(form, "numericUpDown_Target").Enabled);

                Click(form, "button_Connect");
                Assert.Equal("Connect", Text(form, "button_Connect"));
                Assert.False(Find<GroupBox>(form, "groupBox_Settings").Enabled);
            }
        }

        [Fact]
        public void SettingsReachTheDeviceAndComeBack()
        {
            using (Form1 form = Connect("Laser - SM"))
            {
                Click(form, "button_PumpOff");
                Assert.Contains("Pump: OFF", Text(form, "textBox_Settings"));
                Click(form, "button_PumpOn");
                Assert.Equal("Pump ON set", Text(form, "textBox_Info"));
                Find<ComboBox>(form, "comboBox_WorkMode").SelectedItem = "ACC";
                Click(form, "button_SetWorkMode");
                Find<ComboBox>(form, "comboBox_WorkMode2").SelectedItem = "ACC";
                Click(form, "button_SetWorkMode2");
                Set(form, "numericUpDown_Target", 21.5m);
                Click(form, "button_SetTarget");
                Set(form, "numericUpDown_Target2", 12);
                Click(form, "button_SetTarget2");
                Set(form, "numericUpDown_Current", 2000);
                Click(form, "button_SetCurrent");
                Set(form, "numericUpDown_Current2", 3000);
                Click(form, "button_SetCurrent2");

                string settings = Text(form, "textBox_Settings");
                foreach (string line in new[] { "Pump: ON", "Work mode 1: ACC", "Work mode 2: ACC", "Power target 1: 21.5",
                    "Power target 2: 12", "ACC current 1: 2000", "ACC current 2: 3000" })
                {
                    Assert.Contains(line, settings);
                }
                Assert.True(WaitFor(() => Text(form, "textBox_Status").Contains("Output power: 21.5 dBm")));

                Click(form, "button_PumpOff");
                Assert.True(WaitFor(() => Text(form, "textBox_Status").Contains("Output power: -40 dBm")));
                Assert.Equal(3350, Find<NumericUpDown>(form, "numericUpDown_Current").Maximum);
            }
        }

        [Fact]
        public void LockDisablesTheSettingsOfTheBinaryModelOnly()
        {
            using (Form1 form = Connect("Laser - SM"))
            {
                CheckBox box = Find<CheckBox>(form, "checkBox_Lock");
                box.Checked = true;
                Assert.False(Find<GroupBox>(form, "groupBox_Settings").Enabled);
                box.Checked = false;
                Assert.True(Find<GroupBox>(form, "groupBox_Settings").Enabled);
            }
            using (Form1 form = Connect("Laser - DFB"))
            {
                Find<CheckBox>(form, "checkBox_Lock").Checked = true;
                Assert.False(Find<CheckBox>(form, "checkBox_Lock").Checked);
                Assert.True(Find<GroupBox>(form, "groupBox_Settings").Enabled);
                Assert.Equal("The settings cannot be locked", Text(form, "textBox_Info"));
            }
        }

        [Fact]
        public void DfbSetsPumpCurrentAndTecResistance()
        {
            using (Form1 form = Connect("Laser - DFB"))
            {
                Click(form, "button_PumpOn");
                Set(form, "numericUpDown_Current", 120.5m);
                Click(form, "button_SetCurrent");
                Set(form, "numericUpDown_TECResistance", 9.5m);
                Click(form, "button_SetTECResistance");

                string settings = Text(form, "textBox_Settings");
                Assert.Contains("Pump: ON", settings);
                Assert.Contains("ACC current: 120.5", settings);
                Assert.Contains("TEC resistance: 9.5", settings);
                Assert.True(WaitFor(() => Text(form, "textBox_Status").Contains("TEC resistance: 9.5")));
                Assert.Contains("Current: 120.5", Text(form, "textBox_Status"));

                Click(form, "button_PumpOff");
                Assert.Contains("Pump: OFF", Text(form, "textBox_Settings"));
            }
        }

        [Fact]
        public void AnEmptyOrWrongPortIsRefusedWithAMessage()
        {
            using (Form1 form = Connect("Laser - SM", ""))
            {
                Assert.Equal("Select or type a port", Text(form, "textBox_Info"));
            }
            using (Form1 form = Connect("Laser - DFB", "/tmp/noSuchPort"))
            {
                Assert.Equal("Connection to /tmp/noSuchPort failed", Text(form, "textBox_Info"));
                Assert.Equal("Connect", Text(form, "button_Connect"));
            }
        }
    }
}
