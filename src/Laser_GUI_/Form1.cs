/*
 * Starts the app: applies visual styles, GDI+ text rendering off and system-aware DPI, then runs
 * Form1 as the main window until it closes.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;
using Laserbase;
using Laser_GUI_.Classes;
using Laser_GUI_.Forms;
using Laser_GUI_.Properties;
using MYGROUPBOXNamespace;

namespace Laser_GUI_
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // To customize application configuration such as set high DPI settings or default font,
            // see https://aka.ms/applicationconfiguration.
            ApplicationConfiguration.Initialize();
            Application.Run(new Form1());
        }
    }

    static class ApplicationConfiguration
    {
        public static void Initialize()
        {
            Application.EnableVisualStyles();
            // These settings must be applied before any window exists, so Initialize runs before
            // Form1 is built.
            Application.SetCompatibleTextRenderingDefault(false);
#if NETCOREAPP
            Application.SetHighDpiMode(HighDpiMode.SystemAware);
#endif
        }
    }
}

namespace Laser_GUI_
{
    /// <summary>
    /// The main window. It connects to the chosen model on a serial port, polls the status on a
    /// timer while connected and sends the settings; the device is reached only through
    /// BaseAmplifier. Results and errors are shown in the line at the bottom. Output powers are
    /// shown and power targets typed through the calibration kept in the user settings, which the
    /// admin may change after the login.
    /// </summary>
    public class Form1 : Form
    {
        private BaseAmplifier amplifier;

        private System.ComponentModel.IContainer components = null;
        private MyGroupBox groupBox_Connection;
        private Label ModelLable;
        private Label PortLable;
        private Label SnPnLable;
        private ComboBox comboBox_Model;
        private ComboBox comboBox_Port;
        private Button button_Connect;
        private MyGroupBox groupBox_Status;
        private TextBox textBox_Status;
        private MyGroupBox groupBox_Settings;
        private Button button_PumpOn;
        private Button button_PumpOff;
        private Label WorkModeLable;
        private Label WorkMode2Lable;
        private Label TargetLable;
        private Label Target2Lable;
        private Label CurrentLable;
        private Label Current2Lable;
        private Label TECResistanceLable;
        private ComboBox comboBox_WorkMode;
        private ComboBox comboBox_WorkMode2;
        private NumericUpDown numericUpDown_Target;
        private NumericUpDown numericUpDown_Target2;
        private NumericUpDown numericUpDown_Current;
        private NumericUpDown numericUpDown_Current2;
        private NumericUpDown numericUpDown_TECResistance;
        private Button button_SetWorkMode;
        private Button button_SetWorkMode2;
        private Button button_SetTarget;
        private Button button_SetTarget2;
        private Button button_SetCurrent;
        private Button button_SetCurrent2;
        private Button button_SetTECResistance;
        private TextBox textBox_Settings;
        private CheckBox checkBox_Lock;
        private TextBox textBox_Info;
        private Timer timer_Status;
        private MyGroupBox groupBox_Calibration;
        private Label ALable;
        private Label BLable;
        private Label CLable;
        private TextBox textBox_A;
        private TextBox textBox_B;
        private TextBox textBox_C;
        private Button button_SaveCalibration;
        private Button button_Login;

        public Form1()
        {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            comboBox_Port.Items.AddRange(SerialPort.GetPortNames());
            comboBox_Model.SelectedIndex = 0;
            comboBox_WorkMode.SelectedIndex = 0;
            comboBox_WorkMode2.SelectedIndex = 0;

            Settings1 calibration = Settings1.Default;
            BaseAmplifier.SetCalibration(calibration.a, calibration.b, calibration.c);
            textBox_A.Text = calibration.a.ToString();
            textBox_B.Text = calibration.b.ToString();
            textBox_C.Text = calibration.c.ToString();
        }

        private void buttonConnect_Click(object sender, EventArgs e)
        {
            if (amplifier != null)
            {
                Disconnect();
                ShowInfo("Disconnected", true);
                return;
            }

            // Connect would throw on a null port, so an empty one goes no further.
            string port = comboBox_Port.Text.Trim();
            if (port == "")
            {
                ShowInfo("Select or type a port", false);
                return;
            }

            amplifier = BaseAmplifier.CreateAmplifier(comboBox_Model.Text);
            amplifier.SetPortName(port);
            if (!amplifier.Connect())
            {
                amplifier = null;
                ShowInfo("Connection to " + port + " failed", false);
                return;
            }

            // Laser needs the part number that GetSerialNumber reads before GetDeviceSettings.
            if (!amplifier.GetSerialNumber() || !amplifier.GetDeviceSettings())
            {
                Disconnect();
                ShowInfo("The device on " + port + " did not answer", false);
                return;
            }

            PnSn settings = amplifier.PnSnSettings;
            SnPnLable.Text = "Sn: " + settings.Sn + "   Pn: " + settings.Pn;
            numericUpDown_Target.Minimum = numericUpDown_Target2.Minimum = (decimal)settings.MinPowerLimit;
            numericUpDown_Target.Maximum = numericUpDown_Target2.Maximum = (decimal)settings.MaxPowerLimit;
            numericUpDown_Current.Minimum = numericUpDown_Current2.Minimum = (decimal)settings.MinCurrentLimit;
            numericUpDown_Current.Maximum = numericUpDown_Current2.Maximum = (decimal)settings.MaxCurrentLimit;
            ShowSettings();

            button_Connect.Text = "Disconnect";
            comboBox_Model.Enabled = comboBox_Port.Enabled = false;
            groupBox_Settings.Enabled = checkBox_Lock.Enabled = true;
            timer_Status.Start();
            ShowInfo("Connected to " + port, true);
        }

        private void Disconnect()
        {
            timer_Status.Stop();
            amplifier.Disconect();
            amplifier = null;
            checkBox_Lock.Checked = false;
            groupBox_Settings.Enabled = checkBox_Lock.Enabled = false;
            comboBox_Model.Enabled = comboBox_Port.Enabled = true;
            button_Connect.Text = "Connect";
            SnPnLable.Text = "Sn:   Pn:";
        }

        private void timerStatus_Tick(object sender, EventArgs e)
        {
            DeviceStatus status;
            if (!amplifier.GetDeviceStatus(out status))
            {
                textBox_Status.Text = "The device did not answer";
                return;
            }

            float power = amplifier.calculateCalubrationY(status.OutputPower);
            string[] lines;
            if (amplifier is Laser_DFB)
            {
                lines = new string[]
                {
                    "Voltage: " + status.Voltage,
                    "Current: " + status.PumpCurrent,
                    "TEC resistance: " + status.TECTempR,
                    "TEC temperature: " + status.TECTempC,
                    "TEC voltage: " + status.TECVoltage,
                    "TEC current: " + status.PumpTECCurrent,
                    "MCU temperature: " + status.MCUTemp,
                };
            }
            else
            {
                lines = new string[]
                {
                    "Input power: " + status.InputPower + " dBm",
                    "Output power: " + power + " dBm = " + amplifier.Convert_dBm_To_mW(power) + " mW",
                    "Output power 2: " + amplifier.calculateCalubrationY(status.OutputPower2) + " dBm",
                    "Preamplifier output power: " + status.OutputPower980Preamplifier + " dBm",
                    "Pump current: " + status.PumpCurrent,
                    "Pump 2 current: " + status.Pump2Current,
                    "Preamplifier current: " + status.PreAmpCurrent,
                    "Pump TEC current: " + status.PumpTECCurrent,
                    "Pump temperature: " + status.PumpTemperature,
                    "Core temperature: " + status.CoreTemperature,
                    "Alarm: " + status.SytemAlarmMsg,
                };
            }
            textBox_Status.Text = string.Join(Environment.NewLine, lines);
        }

        private void ShowSettings()
        {
            PnSn settings = amplifier.PnSnSettings;
            string text = "Pump: " + (settings.PumpState ? "ON" : "OFF");
            if (amplifier is Laser_DFB)
            {
                // Laser_DFB keeps the LaseTempR reading in OutPutPowerTarget.
                text += Environment.NewLine + "ACC current: " + settings.OutPutPumpCurrentACC
                    + Environment.NewLine + "TEC resistance: " + settings.OutPutPowerTarget;
            }
            else
            {
                text += Environment.NewLine + "Work mode 1: " + settings.WorkMode
                    + Environment.NewLine + "Work mode 2: " + settings.WorkMode2
                    + Environment.NewLine + "Power target 1: " + amplifier.calculateCalubrationY(settings.OutPutPowerTarget)
                    + Environment.NewLine + "Power target 2: " + amplifier.calculateCalubrationY(settings.OutPutPowerTarget2)
                    + Environment.NewLine + "ACC current 1: " + settings.OutPutPumpCurrentACC
                    + Environment.NewLine + "ACC current 2: " + settings.OutPutPumpCurrentACC2;
            }
            textBox_Settings.Text = text
                + Environment.NewLine + "Power limits: " + settings.MinPowerLimit + " .. " + settings.MaxPowerLimit
                + Environment.NewLine + "Current limits: " + settings.MinCurrentLimit + " .. " + settings.MaxCurrentLimit;
        }

        /// <summary>
        /// Shows whether a setting was taken, then reads the settings back from the device.
        /// </summary>
        private void ShowResult(string setting, bool done)
        {
            ShowInfo(setting + (done ? " set" : " was not set"), done);
            amplifier.GetDeviceSettings();
            ShowSettings();
        }

        private void ShowInfo(string text, bool good)
        {
            textBox_Info.ForeColor = good ? Color.DarkGreen : Color.Red;
            textBox_Info.Text = text;
        }

        private void buttonPumpOn_Click(object sender, EventArgs e)
        {
            ShowResult("Pump ON", amplifier.SetPumpON());
        }

        private void buttonPumpOff_Click(object sender, EventArgs e)
        {
            ShowResult("Pump OFF", amplifier.SetPumpOFF());
        }

        private void buttonSetWorkMode_Click(object sender, EventArgs e)
        {
            ShowResult("Work mode 1", amplifier.SetDeviceWorkMode(comboBox_WorkMode.Text));
        }

        private void buttonSetWorkMode2_Click(object sender, EventArgs e)
        {
            ShowResult("Work mode 2", amplifier.SetDeviceWorkMode2(comboBox_WorkMode2.Text));
        }

        private void buttonSetTarget_Click(object sender, EventArgs e)
        {
            SetTarget("Power target 1", numericUpDown_Target.Value, amplifier.SetOutPutPowerTarget);
        }

        private void buttonSetTarget2_Click(object sender, EventArgs e)
        {
            SetTarget("Power target 2", numericUpDown_Target2.Value, amplifier.SetOutPutPowerTarget2);
        }

        /// <summary>
        /// The typed target is a calibrated power; calculateCalubrationX gives the device's own, and
        /// its -99 (no root in the device's power window) sends nothing.
        /// </summary>
        private void SetTarget(string setting, decimal target, Func<float, bool> send)
        {
            float power = amplifier.calculateCalubrationX((float)target);
            if (power == -99)
            {
                ShowInfo(setting + ": no device power gives " + target, false);
                return;
            }
            ShowResult(setting, send(power));
        }

        private void buttonSetCurrent_Click(object sender, EventArgs e)
        {
            ShowResult("ACC current 1", amplifier.SetACCPumpCurrent((float)numericUpDown_Current.Value));
        }

        private void buttonSetCurrent2_Click(object sender, EventArgs e)
        {
            ShowResult("ACC current 2", amplifier.SetACCPumpCurrent2((float)numericUpDown_Current2.Value));
        }

        private void buttonSetTECResistance_Click(object sender, EventArgs e)
        {
            ShowResult("TEC resistance", amplifier.SetTECResistance((float)numericUpDown_TECResistance.Value));
        }

        private void checkBoxLock_CheckedChanged(object sender, EventArgs e)
        {
            // Unticking here runs this handler again, which enables the settings.
            if (checkBox_Lock.Checked && !amplifier.LockSettings())
            {
                checkBox_Lock.Checked = false;
                ShowInfo("The settings cannot be locked", false);
            }
            groupBox_Settings.Enabled = amplifier != null && !checkBox_Lock.Checked;
        }

        private void buttonLogin_Click(object sender, EventArgs e)
        {
            LoginForm loginForm = new LoginForm();
            loginForm.LoginSuccessfulEvent += new EventHandler(this.LoginForm_LoginSuccessful);
            loginForm.Show();
        }

        private void LoginForm_LoginSuccessful(object sender, EventArgs e)
        {
            groupBox_Calibration.Enabled = true;
            ((Form)sender).Close();
        }

        private void buttonSaveCalibration_Click(object sender, EventArgs e)
        {
            float a, b, c;
            if (!float.TryParse(textBox_A.Text, out a) || !float.TryParse(textBox_B.Text, out b) || !float.TryParse(textBox_C.Text, out c))
            {
                ShowInfo("a, b and c must be numbers", false);
                return;
            }
            Settings1.Default.a = a;
            Settings1.Default.b = b;
            Settings1.Default.c = c;
            Settings1.Default.Save();
            BaseAmplifier.SetCalibration(a, b, c);
            ShowInfo("Calibration saved", true);
            if (amplifier != null)
            {
                ShowSettings();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Closing the window releases the port.
            amplifier?.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox_Connection = new MyGroupBox();
            this.ModelLable = new Label();
            this.PortLable = new Label();
            this.SnPnLable = new Label();
            this.comboBox_Model = new ComboBox();
            this.comboBox_Port = new ComboBox();
            this.button_Connect = new Button();
            this.groupBox_Status = new MyGroupBox();
            this.textBox_Status = new TextBox();
            this.groupBox_Settings = new MyGroupBox();
            this.button_PumpOn = new Button();
            this.button_PumpOff = new Button();
            this.WorkModeLable = new Label();
            this.WorkMode2Lable = new Label();
            this.TargetLable = new Label();
            this.Target2Lable = new Label();
            this.CurrentLable = new Label();
            this.Current2Lable = new Label();
            this.TECResistanceLable = new Label();
            this.comboBox_WorkMode = new ComboBox();
            this.comboBox_WorkMode2 = new ComboBox();
            this.numericUpDown_Target = new NumericUpDown();
            this.numericUpDown_Target2 = new NumericUpDown();
            this.numericUpDown_Current = new NumericUpDown();
            this.numericUpDown_Current2 = new NumericUpDown();
            this.numericUpDown_TECResistance = new NumericUpDown();
            this.button_SetWorkMode = new Button();
            this.button_SetWorkMode2 = new Button();
            this.button_SetTarget = new Button();
            this.button_SetTarget2 = new Button();
            this.button_SetCurrent = new Button();
            this.button_SetCurrent2 = new Button();
            this.button_SetTECResistance = new Button();
            this.textBox_Settings = new TextBox();
            this.checkBox_Lock = new CheckBox();
            this.textBox_Info = new TextBox();
            this.timer_Status = new Timer(this.components);
            this.groupBox_Calibration = new MyGroupBox();
            this.ALable = new Label();
            this.BLable = new Label();
            this.CLable = new Label();
            this.textBox_A = new TextBox();
            this.textBox_B = new TextBox();
            this.textBox_C = new TextBox();
            this.button_SaveCalibration = new Button();
            this.button_Login = new Button();
            this.groupBox_Connection.SuspendLayout();
            this.groupBox_Status.SuspendLayout();
            this.groupBox_Settings.SuspendLayout();
            this.groupBox_Calibration.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Target)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Target2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Current)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Current2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_TECResistance)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox_Connection
            // 
            this.groupBox_Connection.BorderColor = Color.SteelBlue;
            this.groupBox_Connection.Controls.Add(this.ModelLable);
            this.groupBox_Connection.Controls.Add(this.PortLable);
            this.groupBox_Connection.Controls.Add(this.SnPnLable);
            this.groupBox_Connection.Controls.Add(this.comboBox_Model);
            this.groupBox_Connection.Controls.Add(this.comboBox_Port);
            this.groupBox_Connection.Controls.Add(this.button_Connect);
            this.groupBox_Connection.Location = new Point(12, 12);
            this.groupBox_Connection.Name = "groupBox_Connection";
            this.groupBox_Connection.Size = new Size(360, 115);
            this.groupBox_Connection.TabIndex = 0;
            this.groupBox_Connection.TabStop = false;
            this.groupBox_Connection.Text = "Connection";
            // 
            // ModelLable
            // 
            this.ModelLable.AutoSize = true;
            this.ModelLable.Location = new Point(15, 28);
            this.ModelLable.Name = "ModelLable";
            this.ModelLable.Size = new Size(100, 15);
            this.ModelLable.TabIndex = 1;
            this.ModelLable.Text = "Model:";
            // 
            // PortLable
            // 
            this.PortLable.AutoSize = true;
            this.PortLable.Location = new Point(15, 57);
            this.PortLable.Name = "PortLable";
            this.PortLable.Size = new Size(100, 15);
            this.PortLable.TabIndex = 2;
            this.PortLable.Text = "Port:";
            // 
            // SnPnLable
            // 
            this.SnPnLable.AutoSize = true;
            this.SnPnLable.Location = new Point(15, 88);
            this.SnPnLable.Name = "SnPnLable";
            this.SnPnLable.Size = new Size(100, 15);
            this.SnPnLable.TabIndex = 3;
            this.SnPnLable.Text = "Sn:   Pn:";
            // 
            // comboBox_Model
            // 
            this.comboBox_Model.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_Model.Items.AddRange(new object[] { "Laser - PM", "Laser - SM", "Laser - 2µm", "Laser - DFB" });
            this.comboBox_Model.Location = new Point(70, 25);
            this.comboBox_Model.Name = "comboBox_Model";
            this.comboBox_Model.Size = new Size(150, 23);
            this.comboBox_Model.TabIndex = 4;
            // 
            // comboBox_Port
            // 
            this.comboBox_Port.Location = new Point(70, 54);
            this.comboBox_Port.Name = "comboBox_Port";
            this.comboBox_Port.Size = new Size(150, 23);
            this.comboBox_Port.TabIndex = 5;
            // 
            // button_Connect
            // 
            this.button_Connect.Location = new Point(235, 22);
            this.button_Connect.Name = "button_Connect";
            this.button_Connect.Size = new Size(110, 27);
            this.button_Connect.TabIndex = 6;
            this.button_Connect.Text = "Connect";
            this.button_Connect.UseVisualStyleBackColor = true;
            this.button_Connect.Click += new EventHandler(this.buttonConnect_Click);
            // 
            // groupBox_Status
            // 
            this.groupBox_Status.BorderColor = Color.SteelBlue;
            this.groupBox_Status.Controls.Add(this.textBox_Status);
            this.groupBox_Status.Location = new Point(12, 135);
            this.groupBox_Status.Name = "groupBox_Status";
            this.groupBox_Status.Size = new Size(360, 317);
            this.groupBox_Status.TabIndex = 7;
            this.groupBox_Status.TabStop = false;
            this.groupBox_Status.Text = "Status";
            // 
            // textBox_Status
            // 
            this.textBox_Status.Multiline = true;
            this.textBox_Status.ReadOnly = true;
            this.textBox_Status.ScrollBars = ScrollBars.Vertical;
            this.textBox_Status.Location = new Point(10, 22);
            this.textBox_Status.Name = "textBox_Status";
            this.textBox_Status.Size = new Size(340, 285);
            this.textBox_Status.TabIndex = 8;
            // 
            // groupBox_Settings
            // 
            this.groupBox_Settings.BorderColor = Color.SteelBlue;
            this.groupBox_Settings.Controls.Add(this.button_PumpOn);
            this.groupBox_Settings.Controls.Add(this.button_PumpOff);
            this.groupBox_Settings.Controls.Add(this.WorkModeLable);
            this.groupBox_Settings.Controls.Add(this.comboBox_WorkMode);
            this.groupBox_Settings.Controls.Add(this.button_SetWorkMode);
            this.groupBox_Settings.Controls.Add(this.WorkMode2Lable);
            this.groupBox_Settings.Controls.Add(this.comboBox_WorkMode2);
            this.groupBox_Settings.Controls.Add(this.button_SetWorkMode2);
            this.groupBox_Settings.Controls.Add(this.TargetLable);
            this.groupBox_Settings.Controls.Add(this.numericUpDown_Target);
            this.groupBox_Settings.Controls.Add(this.button_SetTarget);
            this.groupBox_Settings.Controls.Add(this.Target2Lable);
            this.groupBox_Settings.Controls.Add(this.numericUpDown_Target2);
            this.groupBox_Settings.Controls.Add(this.button_SetTarget2);
            this.groupBox_Settings.Controls.Add(this.CurrentLable);
            this.groupBox_Settings.Controls.Add(this.numericUpDown_Current);
            this.groupBox_Settings.Controls.Add(this.button_SetCurrent);
            this.groupBox_Settings.Controls.Add(this.Current2Lable);
            this.groupBox_Settings.Controls.Add(this.numericUpDown_Current2);
            this.groupBox_Settings.Controls.Add(this.button_SetCurrent2);
            this.groupBox_Settings.Controls.Add(this.TECResistanceLable);
            this.groupBox_Settings.Controls.Add(this.numericUpDown_TECResistance);
            this.groupBox_Settings.Controls.Add(this.button_SetTECResistance);
            this.groupBox_Settings.Controls.Add(this.textBox_Settings);
            this.groupBox_Settings.Enabled = false;
            this.groupBox_Settings.Location = new Point(385, 12);
            this.groupBox_Settings.Name = "groupBox_Settings";
            this.groupBox_Settings.Size = new Size(365, 440);
            this.groupBox_Settings.TabIndex = 9;
            this.groupBox_Settings.TabStop = false;
            this.groupBox_Settings.Text = "Settings";
            // 
            // button_PumpOn
            // 
            this.button_PumpOn.Location = new Point(10, 23);
            this.button_PumpOn.Name = "button_PumpOn";
            this.button_PumpOn.Size = new Size(100, 27);
            this.button_PumpOn.TabIndex = 10;
            this.button_PumpOn.Text = "Pump ON";
            this.button_PumpOn.UseVisualStyleBackColor = true;
            this.button_PumpOn.Click += new EventHandler(this.buttonPumpOn_Click);
            // 
            // button_PumpOff
            // 
            this.button_PumpOff.Location = new Point(120, 23);
            this.button_PumpOff.Name = "button_PumpOff";
            this.button_PumpOff.Size = new Size(100, 27);
            this.button_PumpOff.TabIndex = 11;
            this.button_PumpOff.Text = "Pump OFF";
            this.button_PumpOff.UseVisualStyleBackColor = true;
            this.button_PumpOff.Click += new EventHandler(this.buttonPumpOff_Click);
            // 
            // WorkModeLable
            // 
            this.WorkModeLable.AutoSize = true;
            this.WorkModeLable.Location = new Point(10, 60);
            this.WorkModeLable.Name = "WorkModeLable";
            this.WorkModeLable.Size = new Size(100, 15);
            this.WorkModeLable.TabIndex = 12;
            this.WorkModeLable.Text = "Work mode 1:";
            // 
            // comboBox_WorkMode
            // 
            this.comboBox_WorkMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_WorkMode.Items.AddRange(new object[] { "APC", "ACC" });
            this.comboBox_WorkMode.Location = new Point(120, 57);
            this.comboBox_WorkMode.Name = "comboBox_WorkMode";
            this.comboBox_WorkMode.Size = new Size(100, 23);
            this.comboBox_WorkMode.TabIndex = 13;
            // 
            // button_SetWorkMode
            // 
            this.button_SetWorkMode.Location = new Point(230, 54);
            this.button_SetWorkMode.Name = "button_SetWorkMode";
            this.button_SetWorkMode.Size = new Size(75, 27);
            this.button_SetWorkMode.TabIndex = 14;
            this.button_SetWorkMode.Text = "Set";
            this.button_SetWorkMode.UseVisualStyleBackColor = true;
            this.button_SetWorkMode.Click += new EventHandler(this.buttonSetWorkMode_Click);
            // 
            // WorkMode2Lable
            // 
            this.WorkMode2Lable.AutoSize = true;
            this.WorkMode2Lable.Location = new Point(10, 90);
            this.WorkMode2Lable.Name = "WorkMode2Lable";
            this.WorkMode2Lable.Size = new Size(100, 15);
            this.WorkMode2Lable.TabIndex = 15;
            this.WorkMode2Lable.Text = "Work mode 2:";
            // 
            // comboBox_WorkMode2
            // 
            this.comboBox_WorkMode2.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox_WorkMode2.Items.AddRange(new object[] { "APC", "ACC" });
            this.comboBox_WorkMode2.Location = new Point(120, 87);
            this.comboBox_WorkMode2.Name = "comboBox_WorkMode2";
            this.comboBox_WorkMode2.Size = new Size(100, 23);
            this.comboBox_WorkMode2.TabIndex = 16;
            // 
            // button_SetWorkMode2
            // 
            this.button_SetWorkMode2.Location = new Point(230, 84);
            this.button_SetWorkMode2.Name = "button_SetWorkMode2";
            this.button_SetWorkMode2.Size = new Size(75, 27);
            this.button_SetWorkMode2.TabIndex = 17;
            this.button_SetWorkMode2.Text = "Set";
            this.button_SetWorkMode2.UseVisualStyleBackColor = true;
            this.button_SetWorkMode2.Click += new EventHandler(this.buttonSetWorkMode2_Click);
            // 
            // TargetLable
            // 
            this.TargetLable.AutoSize = true;
            this.TargetLable.Location = new Point(10, 120);
            this.TargetLable.Name = "TargetLable";
            this.TargetLable.Size = new Size(100, 15);
            this.TargetLable.TabIndex = 18;
            this.TargetLable.Text = "Power target 1:";
            // 
            // numericUpDown_Target
            // 
            this.numericUpDown_Target.DecimalPlaces = 2;
            this.numericUpDown_Target.Location = new Point(120, 117);
            this.numericUpDown_Target.Name = "numericUpDown_Target";
            this.numericUpDown_Target.Size = new Size(100, 23);
            this.numericUpDown_Target.TabIndex = 19;
            // 
            // button_SetTarget
            // 
            this.button_SetTarget.Location = new Point(230, 114);
            this.button_SetTarget.Name = "button_SetTarget";
            this.button_SetTarget.Size = new Size(75, 27);
            this.button_SetTarget.TabIndex = 20;
            this.button_SetTarget.Text = "Set";
            this.button_SetTarget.UseVisualStyleBackColor = true;
            this.button_SetTarget.Click += new EventHandler(this.buttonSetTarget_Click);
            // 
            // Target2Lable
            // 
            this.Target2Lable.AutoSize = true;
            this.Target2Lable.Location = new Point(10, 150);
            this.Target2Lable.Name = "Target2Lable";
            this.Target2Lable.Size = new Size(100, 15);
            this.Target2Lable.TabIndex = 21;
            this.Target2Lable.Text = "Power target 2:";
            // 
            // numericUpDown_Target2
            // 
            this.numericUpDown_Target2.DecimalPlaces = 2;
            this.numericUpDown_Target2.Location = new Point(120, 147);
            this.numericUpDown_Target2.Name = "numericUpDown_Target2";
            this.numericUpDown_Target2.Size = new Size(100, 23);
            this.numericUpDown_Target2.TabIndex = 22;
            // 
            // button_SetTarget2
            // 
            this.button_SetTarget2.Location = new Point(230, 144);
            this.button_SetTarget2.Name = "button_SetTarget2";
            this.button_SetTarget2.Size = new Size(75, 27);
            this.button_SetTarget2.TabIndex = 23;
            this.button_SetTarget2.Text = "Set";
            this.button_SetTarget2.UseVisualStyleBackColor = true;
            this.button_SetTarget2.Click += new EventHandler(this.buttonSetTarget2_Click);
            // 
            // CurrentLable
            // 
            this.CurrentLable.AutoSize = true;
            this.CurrentLable.Location = new Point(10, 180);
            this.CurrentLable.Name = "CurrentLable";
            this.CurrentLable.Size = new Size(100, 15);
            this.CurrentLable.TabIndex = 24;
            this.CurrentLable.Text = "ACC current 1:";
            // 
            // numericUpDown_Current
            // 
            this.numericUpDown_Current.DecimalPlaces = 2;
            this.numericUpDown_Current.Location = new Point(120, 177);
            this.numericUpDown_Current.Name = "numericUpDown_Current";
            this.numericUpDown_Current.Size = new Size(100, 23);
            this.numericUpDown_Current.TabIndex = 25;
            // 
            // button_SetCurrent
            // 
            this.button_SetCurrent.Location = new Point(230, 174);
            this.button_SetCurrent.Name = "button_SetCurrent";
            this.button_SetCurrent.Size = new Size(75, 27);
            this.button_SetCurrent.TabIndex = 26;
            this.button_SetCurrent.Text = "Set";
            this.button_SetCurrent.UseVisualStyleBackColor = true;
            this.button_SetCurrent.Click += new EventHandler(this.buttonSetCurrent_Click);
            // 
            // Current2Lable
            // 
            this.Current2Lable.AutoSize = true;
            this.Current2Lable.Location = new Point(10, 210);
            this.Current2Lable.Name = "Current2Lable";
            this.Current2Lable.Size = new Size(100, 15);
            this.Current2Lable.TabIndex = 27;
            this.Current2Lable.Text = "ACC current 2:";
            // 
            // numericUpDown_Current2
            // 
            this.numericUpDown_Current2.DecimalPlaces = 2;
            this.numericUpDown_Current2.Location = new Point(120, 207);
            this.numericUpDown_Current2.Name = "numericUpDown_Current2";
            this.numericUpDown_Current2.Size = new Size(100, 23);
            this.numericUpDown_Current2.TabIndex = 28;
            // 
            // button_SetCurrent2
            // 
            this.button_SetCurrent2.Location = new Point(230, 204);
            this.button_SetCurrent2.Name = "button_SetCurrent2";
            this.button_SetCurrent2.Size = new Size(75, 27);
            this.button_SetCurrent2.TabIndex = 29;
            this.button_SetCurrent2.Text = "Set";
            this.button_SetCurrent2.UseVisualStyleBackColor = true;
            this.button_SetCurrent2.Click += new EventHandler(this.buttonSetCurrent2_Click);
            // 
            // TECResistanceLable
            // 
            this.TECResistanceLable.AutoSize = true;
            this.TECResistanceLable.Location = new Point(10, 240);
            this.TECResistanceLable.Name = "TECResistanceLable";
            this.TECResistanceLable.Size = new Size(100, 15);
            this.TECResistanceLable.TabIndex = 30;
            this.TECResistanceLable.Text = "TEC resistance:";
            // 
            // numericUpDown_TECResistance
            // 
            this.numericUpDown_TECResistance.DecimalPlaces = 2;
            this.numericUpDown_TECResistance.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numericUpDown_TECResistance.Location = new Point(120, 237);
            this.numericUpDown_TECResistance.Name = "numericUpDown_TECResistance";
            this.numericUpDown_TECResistance.Size = new Size(100, 23);
            this.numericUpDown_TECResistance.TabIndex = 31;
            // 
            // button_SetTECResistance
            // 
            this.button_SetTECResistance.Location = new Point(230, 234);
            this.button_SetTECResistance.Name = "button_SetTECResistance";
            this.button_SetTECResistance.Size = new Size(75, 27);
            this.button_SetTECResistance.TabIndex = 32;
            this.button_SetTECResistance.Text = "Set";
            this.button_SetTECResistance.UseVisualStyleBackColor = true;
            this.button_SetTECResistance.Click += new EventHandler(this.buttonSetTECResistance_Click);
            // 
            // textBox_Settings
            // 
            this.textBox_Settings.Multiline = true;
            this.textBox_Settings.ReadOnly = true;
            this.textBox_Settings.ScrollBars = ScrollBars.Vertical;
            this.textBox_Settings.Location = new Point(10, 272);
            this.textBox_Settings.Name = "textBox_Settings";
            this.textBox_Settings.Size = new Size(345, 158);
            this.textBox_Settings.TabIndex = 33;
            // 
            // checkBox_Lock
            // 
            this.checkBox_Lock.AutoSize = true;
            this.checkBox_Lock.Enabled = false;
            this.checkBox_Lock.Location = new Point(385, 460);
            this.checkBox_Lock.Name = "checkBox_Lock";
            this.checkBox_Lock.Size = new Size(120, 19);
            this.checkBox_Lock.TabIndex = 34;
            this.checkBox_Lock.Text = "Lock settings";
            this.checkBox_Lock.UseVisualStyleBackColor = true;
            this.checkBox_Lock.CheckedChanged += new EventHandler(this.checkBoxLock_CheckedChanged);
            // 
            // textBox_Info
            // 
            this.textBox_Info.BorderStyle = BorderStyle.None;
            this.textBox_Info.ReadOnly = true;
            this.textBox_Info.Location = new Point(12, 535);
            this.textBox_Info.Name = "textBox_Info";
            this.textBox_Info.Size = new Size(738, 16);
            this.textBox_Info.TabIndex = 35;

            // 
            // groupBox_Calibration
            // 
            this.groupBox_Calibration.BorderColor = Color.SteelBlue;
            this.groupBox_Calibration.Controls.Add(this.ALable);
            this.groupBox_Calibration.Controls.Add(this.BLable);
            this.groupBox_Calibration.Controls.Add(this.CLable);
            this.groupBox_Calibration.Controls.Add(this.textBox_A);
            this.groupBox_Calibration.Controls.Add(this.textBox_B);
            this.groupBox_Calibration.Controls.Add(this.textBox_C);
            this.groupBox_Calibration.Controls.Add(this.button_SaveCalibration);
            this.groupBox_Calibration.Enabled = false;
            this.groupBox_Calibration.Location = new Point(12, 460);
            this.groupBox_Calibration.Name = "groupBox_Calibration";
            this.groupBox_Calibration.Size = new Size(360, 65);
            this.groupBox_Calibration.TabIndex = 40;
            this.groupBox_Calibration.TabStop = false;
            this.groupBox_Calibration.Text = "Calibration y = a*x^2 + b*x + c";
            // 
            // ALable
            // 
            this.ALable.AutoSize = true;
            this.ALable.Location = new Point(15, 29);
            this.ALable.Name = "ALable";
            this.ALable.Size = new Size(100, 15);
            this.ALable.TabIndex = 41;
            this.ALable.Text = "a:";
            // 
            // textBox_A
            // 
            this.textBox_A.Location = new Point(33, 26);
            this.textBox_A.Name = "textBox_A";
            this.textBox_A.Size = new Size(60, 23);
            this.textBox_A.TabIndex = 42;
            // 
            // BLable
            // 
            this.BLable.AutoSize = true;
            this.BLable.Location = new Point(103, 29);
            this.BLable.Name = "BLable";
            this.BLable.Size = new Size(100, 15);
            this.BLable.TabIndex = 43;
            this.BLable.Text = "b:";
            // 
            // textBox_B
            // 
            this.textBox_B.Location = new Point(121, 26);
            this.textBox_B.Name = "textBox_B";
            this.textBox_B.Size = new Size(60, 23);
            this.textBox_B.TabIndex = 44;
            // 
            // CLable
            // 
            this.CLable.AutoSize = true;
            this.CLable.Location = new Point(191, 29);
            this.CLable.Name = "CLable";
            this.CLable.Size = new Size(100, 15);
            this.CLable.TabIndex = 45;
            this.CLable.Text = "c:";
            // 
            // textBox_C
            // 
            this.textBox_C.Location = new Point(209, 26);
            this.textBox_C.Name = "textBox_C";
            this.textBox_C.Size = new Size(60, 23);
            this.textBox_C.TabIndex = 46;
            // 
            // button_SaveCalibration
            // 
            this.button_SaveCalibration.Location = new Point(280, 22);
            this.button_SaveCalibration.Name = "button_SaveCalibration";
            this.button_SaveCalibration.Size = new Size(70, 27);
            this.button_SaveCalibration.TabIndex = 47;
            this.button_SaveCalibration.Text = "Save";
            this.button_SaveCalibration.UseVisualStyleBackColor = true;
            this.button_SaveCalibration.Click += new EventHandler(this.buttonSaveCalibration_Click);
            // 
            // button_Login
            // 
            this.button_Login.Location = new Point(385, 490);
            this.button_Login.Name = "button_Login";
            this.button_Login.Size = new Size(100, 27);
            this.button_Login.TabIndex = 48;
            this.button_Login.Text = "Login";
            this.button_Login.UseVisualStyleBackColor = true;
            this.button_Login.Click += new EventHandler(this.buttonLogin_Click);

            // 
            // timer_Status
            // 
            this.timer_Status.Interval = 1000;
            this.timer_Status.Tick += new EventHandler(this.timerStatus_Tick);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(762, 560);
            this.Controls.Add(this.textBox_Info);
            this.Controls.Add(this.button_Login);
            this.Controls.Add(this.groupBox_Calibration);
            this.Controls.Add(this.checkBox_Lock);
            this.Controls.Add(this.groupBox_Settings);
            this.Controls.Add(this.groupBox_Status);
            this.Controls.Add(this.groupBox_Connection);
            this.Name = "Form1";
            this.Text = "Laser GUI";
            this.Load += new EventHandler(this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Target)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Target2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Current)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Current2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_TECResistance)).EndInit();
            this.groupBox_Connection.ResumeLayout(false);
            this.groupBox_Connection.PerformLayout();
            this.groupBox_Status.ResumeLayout(false);
            this.groupBox_Status.PerformLayout();
            this.groupBox_Settings.ResumeLayout(false);
            this.groupBox_Settings.PerformLayout();
            this.groupBox_Calibration.ResumeLayout(false);
            this.groupBox_Calibration.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
