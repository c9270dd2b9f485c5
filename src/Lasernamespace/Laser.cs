/*
 * Drives a device on a serial port using fixed binary command frames. Each public method builds a
 * frame, sends it with SendCommand and then either checks the reply or unpacks it into
 * PnSnSettings or a DeviceStatus. The last byte of each frame is a checksum from CalculateCheckSum
 * over everything from index 2 onward. PowerCorrector, fixed by the constructor, is added to power
 * targets before sending and subtracted from powers read back. For types other than "ASE",
 * GetSerialNumber must run before GetDeviceSettings, because limit selection reads characters of
 * the part number it stores.
 */
using Laserbase;
using System.IO.Ports;
using System;
using System.Text;


namespace Lasernamespace
{
    internal class Laser : BaseAmplifier
    {
        /// <summary>
        /// Port settings are used only when Connect builds a new SerialPort; the timeouts are in
        /// milliseconds, as SerialPort defines them.
        /// </summary>
        private int BaudRateParam = 115200;

        private int DataBitsParam = 8;

        private StopBits StopBitsParam = StopBits.One;

        private int ReadTimeoutParam = 300;

        private int WriteTimeoutParam = 300;

        /// <summary>
        /// Never assigned, so it stays at Parity.None, the enum's default value.
        /// </summary>
        private Parity ParutyParam; 

        /// <summary>
        /// Compared with "ASE" to choose the part-number formatting and the current and power
        /// limits.
        /// </summary>
        private string LaserType;

        /// <summary>
        /// Zero unless the type is "Laser - PM", where it is 3.
        /// </summary>
        private float PowerCorrector = 0;

        public Laser(string type)
        {
            if (type == "Laser - PM")
                PowerCorrector = 3;
            LaserType = type;
        }

        public override bool Connect()
        {
            // With no port name, Open is tried on whatever EdfaSerialPort already holds, with its
            // old settings.
            if (PortNameParam != null)
            {
                EdfaSerialPort = new SerialPort(PortNameParam, BaudRateParam, ParutyParam, DataBitsParam, StopBitsParam);
                EdfaSerialPort.ReadTimeout = ReadTimeoutParam;
                EdfaSerialPort.WriteTimeout = WriteTimeoutParam;
            }
            try
            {
                EdfaSerialPort.Open();
                // Reached only when Open did not throw.
                PnSnSettings.TempCurrent = 0;
            }
            catch (Exception)
            {
                // A failed open reports the port's state instead of rethrowing, so callers get a
                // bool either way.
                return EdfaSerialPort.IsOpen;
            }
            return EdfaSerialPort.IsOpen;
        }

        /// <summary>
        /// Sums the bytes from begin to end-1 with byte wrap-around and returns the two's
        /// complement, so the covered bytes plus the checksum add to zero modulo 256. For the
        /// serial number request, bytes 2 to 7 sum to 0x8E, and 0xFF - 0x8E + 1 gives 0x72, the
        /// byte already at its end.
        /// </summary>
        public override byte CalculateCheckSum(byte[] cmd, int begin, int end)
        {
            byte checkSum = 0x00;
            for (int i = begin; i < end; ++i)
            {
                checkSum += cmd[i];
            }
            // A zero sum gives 0x100, which the cast turns into 0x00.
            return (byte)(0xFF - checkSum + 0x01);
        }

        public override bool LockSettings()
        {
            // The non-short-circuit & evaluates both sides, and the result is true only with a
            // connection and a non-empty serial number.
            if (IsConnected == true & PnSnSettings.Sn != "") { return true; }
            return false;
        }

        public override bool GetSerialNumber()
        {
            byte[] cmd1 = new byte[] { 0x55, 0xAA, 0x00, 0x00, 0x00, 0x6F, 0x1F, 0x00, 0x72 };
            byte[] answer = null;
            if (SendCommand(cmd1, ref answer))
            {
                // The reply must reach byte 23, the end of the 16 characters read from offset 8.
                if (answer.Length < 24) return false;
                PnSnSettings.Sn = ReadToASCII(answer, 8, 16);
                // Success also needs the part number, which is read with a second request.
                if (GetPnNumber())
                    return true;
                else return false;
            }
            return false;
        }

        private bool GetPnNumber()
        {
            byte[] cmd1 = new byte[] { 0x55, 0xAA, 0x00, 0x00, 0x00, 0x6F, 0x1E, 0x00, 0x73 };
            byte[] answer = null;
            if (SendCommand(cmd1, ref answer))
            {
                if (answer.Length < 24) return false;
                PnSnSettings.Pn = ReadToASCII(answer, 8, 16);
                // Takes characters 6 and 7 of the part number; the 16-character decode always
                // gives enough length for this indexing.
                string _s = PnSnSettings.Pn.ToCharArray()[6].ToString() + PnSnSettings.Pn.ToCharArray()[7].ToString();
                // Only the ASE type replaces the stored part number, using a label built from
                // those two characters.
                if (LaserType == "ASE")
                    PnSnSettings.Pn = "ASE - " + _s + " dBm";
                return true;
            }
            return false;
        }

        public override bool GetDeviceStatus(out DeviceStatus status)
        {
            byte[] cmd1 = new byte[] { 0x55, 0xAA, 0x00, 0x00, 0x00, 0x6F, 0x2F, 0x00, 0x62 };
            byte[] answer = null;
            // Created before sending, so the out value is non-null even when false is returned.
            status = new DeviceStatus();
            if (SendCommand(cmd1, ref answer))
            {
                if (answer.Length < 32) return false;
                // Values 0 to 10 are used: powers are divided by 100, temperatures and the preamp
                // and TEC currents by 10, and the pump currents are kept as read.
                int[] readedValues = ConvertToInt(answer, 10, 31);
                status.InputPower = readedValues[6] / 100.0F;
                status.OutputPower980Preamplifier = readedValues[7] / 100.0F;
                // Example with PowerCorrector 3: a raw 1850 gives 18.5 - 3 = 15.5, rounded to two
                // decimals, while OutputPower2 is left unrounded.
                status.OutputPower = MathF.Round((readedValues[8] / 100.0F) - PowerCorrector, 2);
                status.OutputPower2 = (readedValues[9] / 100.0F) - PowerCorrector;
                status.PreAmpCurrent = (float)readedValues[2] / 10;
                status.PumpCurrent =readedValues[4];
                status.Pump2Current = readedValues[5];
                status.PumpTECCurrent = (float)readedValues[3] / 10;
                status.PumpTemperature = (float)readedValues[0] / 10;
                status.CoreTemperature = (float)readedValues[1] / 10;
                // The alarm value is cut to its low byte before decoding.
                status.SytemAlarm = (byte)readedValues[10];
                status.SytemAlarmMsg = CaluclateAlarm((byte)readedValues[10]);
                return true;
            }
            return false;
        }

        public override bool SetDeviceWorkMode(string mode)
        {
            // Only "APC" (0x00) and "ACC" (0x01) are sent; any other string returns false without
            // touching the port, so this 0x02 start value is never sent.
            byte msg = 0x02;
            switch (mode)
            {
                case "APC":
                    msg = 0x00;
                    break;
                case "ACC":
                    msg = 0x01;
                    break;
                default:
                    return false;
            }
            byte[] cmd1 = new byte[] { 0x55, 0xAA, 0x00, 0x00, 0x00, 0x6F, 0x21, 0x02, 0x00, msg, 0x00 };
            // The checksum covers bytes 2 through 9 and replaces the placeholder last byte.
            cmd1[cmd1.Length - 1] = CalculateCheckSum(cmd1, 2, cmd1.Length - 1);
            byte[] answer = null;

            // && keeps IsCorrectAnswer from running after a failed send.
            return (SendCommand(cmd1, ref answer) && IsCorrectAnswer(cmd1, answer));
        }

        public override bool SetDeviceWorkMode2(string mode)
        {
            byte msg = 0x02;
            switch (mode)
            {
                case "APC":
                    msg = 0x00;
                    break;
                case "ACC":
                    msg = 0x01;
                    break;
                default:
                    return false;
            }
            // Same frame as SetDeviceWorkMode except that byte 6 is 0x29.
            byte[] cmd1 = new byte[] { 0x55, 0xAA, 0x00, 0x00, 0x00, 0x6F, 0x29, 0x02, 0x00, msg, 0x00 };
            cmd1[cmd1.Length - 1] = CalculateCheckSum(cmd1, 2, cmd1.Length - 1);
            byte[] answer = null;

            return (SendCommand(cmd1, ref answer) && IsCorrectAnswer(cmd1, answer));
        }

        public override bool SetOutPutPowerTarget(float powervalue)
        {
            // The target is corrected, scaled by 10 and sent high byte first from its low 16 bits;
            // on a little-endian host temp[0] is the low byte. With PowerCorrector 3, 20 becomes
            // 230 = 0x00E6 and is sent as 0x00, 0xE6.
            byte[] temp = BitConverter.GetBytes((uint)Math.Round((powervalue + PowerCorrector) * 10));
            byte[] cmd1 = new byte[] { 0x55, 0xAA, 0x00, 0x00, 0x00, 0x6F, 0x25, 0x02, temp[1], temp[0], 0x00 };
            cmd1[cmd1.Length - 1] = CalculateCheckSum(cmd1, 2, cmd1.Length - 1);
            byte[] answer = null;
            return (SendCommand(cmd1, ref answer) && IsCorrectAnswer(cmd1,answer));
        }

        public override bool SetOutPutPowerTarget2(float powervalue)
        {
            byte[] temp = BitConverter.GetBytes((uint)Math.Round((powervalue + PowerCorrector) * 10));
            // Same frame as SetOutPutPowerTarget except that byte 6 is 0x28.
            byte[] cmd1 = new byte[] { 0x55, 0xAA, 0x00, 0x00, 0x00, 0x6F, 0x28, 0x02, temp[1], temp[0], 0x00 };
            cmd1[cmd1.Length - 1] = CalculateCheckSum(cmd1, 2, cmd1.Length - 1);
            byte[] answer = null;
            return (SendCommand(cmd1, ref answer) && IsCorrectAnswer(cmd1, answer));
        }

        public override bool SetACCPumpCurrent(float currentvalue)
        {
            // Truncates toward zero with no scaling: 1234.9 becomes 1234 = 0x04D2, sent as 0x04,
            // 0xD2.
            byte[] temp = BitConverter.GetBytes((uint)currentvalue);
            byte[] cmd1 = new byte[] { 0x55, 0xAA, 0x00, 0x00, 0x00, 0x6F, 0x23, 0x02, temp[1], temp[0], 0x00 };
            cmd1[cmd1.Length - 1] = CalculateCheckSum(cmd1, 2, cmd1.Length - 1);
            byte[] answer = null;

            // Acceptance here compares the sent checksum with the third-from-last byte of the
            // reply, so a shorter reply fails.
            return (SendCommand(cmd1, ref answer) && answer.Length >= 3 && (cmd1[cmd1.Length - 1] == answer[answer.Length - 3]));
        }

        public override bool SetACCPumpCurrent2(float currentvalue)
        {
            byte[] temp = BitConverter.GetBytes((uint)currentvalue);
            // Same frame as SetACCPumpCurrent except that byte 6 is 0x24.
            byte[] cmd1 = new byte[] { 0x55, 0xAA, 0x00, 0x00, 0x00, 0x6F, 0x24, 0x02, temp[1], temp[0], 0x00 };
            cmd1[cmd1.Length - 1] = CalculateCheckSum(cmd1, 2, cmd1.Length - 1);
            byte[] answer = null;
            return (SendCommand(cmd1, ref answer) && answer.Length >= 3 && (cmd1[cmd1.Length - 1] == answer[answer.Length - 3]));
        }

        public override bool SetPumpON()
        {
            // Bytes 2 to 9 sum to 0x91, so the fixed last byte 0x6F is their checksum; value byte
            // 0x00 matches what GetSeetings reads back as PumpState true.
            byte[] cmd1 = new byte[] { 0x55, 0xAA, 0x00, 0x00, 0x00, 0x6F, 0x20, 0x02, 0x00, 0x00, 0x6F };
            byte[] answer = null;
            return (SendCommand(cmd1, ref answer) && IsCorrectAnswer(cmd1, answer));
        }

        public override bool SetPumpOFF()
        {
            // Value byte 0x01 raises the sum to 0x92, hence the checksum 0x6E.
            byte[] cmd1 = new byte[] { 0x55, 0xAA, 0x00, 0x00, 0x00, 0x6F, 0x20, 0x02, 0x00, 0x01, 0x6E };
            byte[] answer = null;
            return (SendCommand(cmd1, ref answer) && IsCorrectAnswer(cmd1, answer));
        }

        public override bool GetPumpStatus()
        {
            // Refreshes all settings; the pump state itself lands in PnSnSettings.PumpState, not
            // in the return value.
            if (GetSeetings()) return true; else return false;
        }

        private bool GetThresholds()
        {
            byte[] cmd1 = new byte[] { 0x55, 0xAA, 0x00, 0x00, 0x00, 0x6F, 0x5F, 0X00, 0x32 };
            // Recomputing gives the same 0x32 already in place: 0x6F + 0x5F = 0xCE, and 0x100 -
            // 0xCE = 0x32.
            cmd1[cmd1.Length - 1] = CalculateCheckSum(cmd1, 2, cmd1.Length - 1);
            byte[] answer = null;
            if (SendCommand(cmd1, ref answer))
            {
                if (answer.Length < 48) return false;
                // Values 0 to 9 are used; the last two are divided by 10 and the rest are stored
                // as read.
                int[] readedValues = ConvertToInt4Bytes(answer, 8, 47);
                PnSnSettings.MaxPrePumpCurrent = readedValues[0];
                PnSnSettings.MaxPrePumpDAC = readedValues[1];
                PnSnSettings.MaxPrePumpTECCurrent=readedValues[2];
                PnSnSettings.MaxPrePumpTECDAC=readedValues[3];
                PnSnSettings.CurrentThreshold = readedValues[4];
                PnSnSettings.MaxDAC = readedValues[5];
                PnSnSettings.CurrentThreshold2 = readedValues[6];
                PnSnSettings.MaxDAC2 = readedValues[7];
                PnSnSettings.InputPowerLOSThreshold = (float)readedValues[8] / 10;                
                PnSnSettings.PumpTempHighThreshold = (float)readedValues[9] / 10;
                return true;
            }
            return false;
        }

        private bool GetSeetings()
        {
            byte[] cmd1 = new byte[] { 0x55, 0xAA, 0x00, 0x00, 0x00, 0x6F, 0x2E, 0X00, 0x63 };
            byte[] answer = null;
            if (SendCommand(cmd1, ref answer))
            {
                if (answer.Length < 32) return false;
                int[] readedValues = ConvertToInt(answer, 8, 27);
                // Pump state is true only for 0; a work mode is ACC only for 1, and any other
                // value counts as APC.
                if (readedValues[0] == 0x00) PnSnSettings.PumpState = true; else PnSnSettings.PumpState = false;
                if (readedValues[1] == 0x01) PnSnSettings.WorkMode = "ACC"; else PnSnSettings.WorkMode = "APC";
                if (readedValues[2] == 0x01) PnSnSettings.WorkMode2 = "ACC"; else PnSnSettings.WorkMode2 = "APC";
                PnSnSettings.OutPutPumpCurrentACC = readedValues[6];
                PnSnSettings.OutPutPumpCurrentACC2 = readedValues[7];
                // Inverse of SetOutPutPowerTarget: raw 230 with PowerCorrector 3 gives 23.0 - 3 =
                // 20.
                PnSnSettings.OutPutPowerTarget = (float)readedValues[8] / 10 - PowerCorrector;
                PnSnSettings.OutPutPowerTarget2 = (float)readedValues[9] / 10 - PowerCorrector;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads settings, then thresholds, and stops at the first failure. It then sets the
        /// current and power limits: fixed values for ASE, otherwise chosen from characters 6 and 7
        /// of the part number, which must already hold at least 8 characters.
        /// </summary>
        public override bool GetDeviceSettings()
        {
            if (!GetSeetings()) return false;
            if (!GetThresholds()) return false;
            if (LaserType == "ASE")
            {
                PnSnSettings.MinCurrentLimit = 1800;
                PnSnSettings.MaxCurrentLimit = 7500;
                PnSnSettings.MinPowerLimit = 10;
                PnSnSettings.MaxPowerLimit = 23.5f;
                return true;
            }
            string _s = PnSnSettings.Pn.ToCharArray()[6].ToString()+ PnSnSettings.Pn.ToCharArray()[7].ToString();
            // Only part numbers with "23" set ModelPower and get the 3350 current ceiling; every
            // other one falls through to the 7500 and 40.5 limits.
            if (_s == "23")
            {
                PnSnSettings.ModelPower = 23;
                PnSnSettings.MinCurrentLimit = 1050;
                PnSnSettings.MaxCurrentLimit = 3350;
                PnSnSettings.MinPowerLimit = 10;
                PnSnSettings.MaxPowerLimit = 23.5f;
                return true;
            }
            PnSnSettings.MinCurrentLimit = 1050;
            PnSnSettings.MaxCurrentLimit = 7500;
            PnSnSettings.MinPowerLimit = 10;
            PnSnSettings.MaxPowerLimit = 40.5f;
            return true;
        }

        #region CalculationMethods

        /// <summary>
        /// Compares checksums computed over bytes 2 to length-2 of each frame, not the bytes
        /// themselves. Any reply whose covered bytes have the same sum modulo 256 passes, and the
        /// reply's own last byte is not checked.
        /// </summary>
        private bool IsCorrectAnswer(byte[] _cmd, byte[] _answer)
        {
            byte _checkSumCmd = CalculateCheckSum(_cmd, 2, _cmd.Length - 1);
            byte _checkSumAns = CalculateCheckSum(_answer, 2, _answer.Length - 1);
            
            return (_checkSumCmd == _checkSumAns);
        }

        /// <summary>
        /// Returns the text "Error" for a null array; otherwise it decodes byteCount bytes from
        /// startByte, one character per byte, with bytes above 0x7F becoming '?'.
        /// </summary>
        public string ReadToASCII(byte[] ans, int startByte, int byteCount)
        {
            ASCIIEncoding asc = new ASCIIEncoding();
            if (ans == null) { return "Error"; }
            else
            { return asc.GetString(ans, startByte, byteCount); }
        }

        private string CaluclateAlarm(byte alarm)
        {
            // msg0 equals msg5 | msg6 | msg7, since 0x10 | 0x20 | 0x40 = 0x70.
            byte msg1 = 0x01;// Output LOS alarm
            byte msg2 = 0x02;// Input LOS alarm
            byte msg3 = 0x04;// Device temperature too high or too low
            byte msg4 = 0x08;// Pump current too high
            byte msg5 = 0x10;// Pump temperature too high or too low
            byte msg6 = 0x20;//TEC current too high
            byte msg7 = 0x40;//Pump ON/OFF setting error
            byte msg0 = 0x70;
            // Checks run in order and only the first match is reported, so several alarm bits
            // still give a single message. No alarm needs the bits of msg0 set and msg1 to msg4
            // clear.
            if ((alarm & (msg0 | msg1 | msg2 | msg3 | msg4)) == msg0)
                return "No Alarms";
            if ((alarm & msg1) == msg1)
                return "Output LOS";
            if ((alarm & msg2) == msg2)
                return "Input LOS";
            if ((alarm & msg3) == msg3)
                return "Device temperature";
            if ((alarm & msg4) == msg4)
                return "Pump current";
            // From here a message is returned when its bit is clear. For example, 0x30 matches
            // none of the first five checks, has 0x10 and 0x20 set, and returns "Pump ON/OFF"
            // because 0x40 is clear.
            if ((alarm & msg5) != msg5)
                return "Pump temperature";
            if ((alarm & msg6) != msg6)
                return "TEC current";
            if ((alarm & msg7) != msg7)
                return "Pump ON/OFF";
            return "Error getting alarm status";
        }

        #endregion
    }
}
