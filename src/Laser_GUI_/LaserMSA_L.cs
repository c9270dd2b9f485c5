/*
 * Drives an optical light source over a serial port using fixed-length byte frames. The last byte
 * of every frame is a checksum over the bytes from index 2 onward. Frames go out through the
 * inherited SendCommand, and write replies are also checked with IsCorrectAnswer. Read methods
 * store what they decode in the shared PnSnSettings object, scaling raw integers down by 10 or
 * 100. GetSerialNumber also fetches the part number, which GetDeviceSettings later turns into
 * current and power limits, so it must run first. GetDeviceStatus uses the WorkMode that
 * GetDeviceSettings last read to decide how gain is computed.
 */
using System;
using System.CodeDom;
using System.IO.Ports;
using System.Reflection;

namespace Laser_GUI_
{
    class LaserMSA_L : Laserbase.BaseAmplifier
    {
        int BaudRateParam = 9600;
        int DataBitsParam = 8;
        StopBits StopBitsParam = StopBits.One;
        Parity ParutyParam = Parity.None;
        /// <summary>
        /// In milliseconds, as SerialPort.ReadTimeout and WriteTimeout expect; a reply slower than
        /// this makes a read on the port time out.
        /// </summary>
        int ReadTimeoutParam = 300;
        int WriteTimeoutParam = 300;

        /// <summary>
        /// Builds a new port only when a port name is set; otherwise it opens whatever
        /// EdfaSerialPort already holds. The result always comes from the port's IsOpen state, so
        /// an exception from Open is swallowed and reported through IsOpen instead of being thrown.
        /// </summary>
        public override bool Connect()
        {
            if (PortNameParam != null)           
            {
                EdfaSerialPort = new SerialPort(PortNameParam, BaudRateParam, ParutyParam, DataBitsParam, StopBitsParam);
                EdfaSerialPort.ReadTimeout = ReadTimeoutParam;
                EdfaSerialPort.WriteTimeout = WriteTimeoutParam;
            }

            try
            {
                EdfaSerialPort.Open();
                // Reset only after Open succeeds; a failed open leaves TempCurrent as it was.
                PnSnSettings.TempCurrent = 0;
            }
            catch (Exception exception)
            {
                return EdfaSerialPort.IsOpen;
            }

            return EdfaSerialPort.IsOpen;
        }

        /// <summary>
        /// Reads the settings one at a time and stops at the first failed read, so a false return
        /// can leave PnSnSettings partly refreshed. Model limits are derived from DevicePn only
        /// after every read succeeds, and DevicePn is filled by GetSerialNumber.
        /// </summary>
        public override bool GetDeviceSettings()
        {
            if (!GetPumpStatus()) return false;
            if (!GetWorkMode()) return false;
            if (!GetOutPutPowerTarget()) return false;

            if (!GetPumpCurrentThreshold()) return false;
            if (!GetModuleTempLowThreshold()) return false;
            if (!GetModuleTempHighThreshold()) return false;
            if (!GetPumpTempLowThreshold()) return false;
            if (!GetPumpTempHighThreshold()) return false;
            if (!GetACCPumpCurrent()) return false;

            // A part number of six characters or fewer keeps the code "00". That code lands in the
            // default branch and gives Pn "ASES-00dBm".
            string Power = "00";
            if (PnSnSettings.DevicePn.Length > 6)
            {
                Power = GetModelPowerByPN(PnSnSettings.DevicePn);
            }
            else
            {
                PnSnSettings.Pn = "ASES";
            }

            // Each known code sets current limits, power limits and a display name. For codes 10
            // to 25, except 22, the power ceiling is the code plus 0.5 (so "17" gives 17.5), and
            // the name uses the code minus 5 (so "ASES-12dBm").
            switch (Power)
            {
                case "10":
                    PnSnSettings.MinCurrentLimit = 100;
                    PnSnSettings.MaxCurrentLimit = 6000;
                    PnSnSettings.MinPowerLimit = 0;
                    PnSnSettings.MaxPowerLimit = 10.5f;
                    PnSnSettings.UseMwPowerUnits = false;
                    PnSnSettings.Pn = "ASES-" + ASEAdjust(Power) + "dBm";
                    break;
                case "15":
                    PnSnSettings.MinCurrentLimit = 100;
                    PnSnSettings.MaxCurrentLimit = 6000;
                    PnSnSettings.MinPowerLimit = 0;
                    PnSnSettings.MaxPowerLimit = 15.5f;
                    PnSnSettings.UseMwPowerUnits = false;
                    PnSnSettings.Pn = "ASES-" + ASEAdjust(Power) + "dBm";
                    break;
                case "17":
                    PnSnSettings.MinCurrentLimit = 100;
                    PnSnSettings.MaxCurrentLimit = 6000;
                    PnSnSettings.MinPowerLimit = 0;
                    PnSnSettings.MaxPowerLimit = 17.5f;
                    PnSnSettings.UseMwPowerUnits = false;
                    PnSnSettings.Pn = "ASES-" + ASEAdjust(Power) + "dBm";
                    break;
                // Same pattern as the neighbouring codes but labelled EDFA, so "20" gives
                // "EDFA-15dBm".
                case "20":
                    PnSnSettings.MinCurrentLimit = 100;
                    PnSnSettings.MaxCurrentLimit = 6000;
                    PnSnSettings.MinPowerLimit = 0;
                    PnSnSettings.MaxPowerLimit = 20.5f;
                    PnSnSettings.UseMwPowerUnits = false;
                    PnSnSettings.Pn = "EDFA-" + ASEAdjust(Power) + "dBm";
                    break;
                // Code 22 gets wide limits: 0 to 99000 for current and 0 to 9999 for power.
                case "22":
                    PnSnSettings.MinCurrentLimit = 0;
                    PnSnSettings.MaxCurrentLimit = 99000;
                    PnSnSettings.MinPowerLimit = 0;
                    PnSnSettings.MaxPowerLimit = 9999;
                    PnSnSettings.UseMwPowerUnits = false;
                    PnSnSettings.Pn = "ASES-" + ASEAdjust(Power) + "dBm";
                    break;
                case "23":
                    PnSnSettings.MinCurrentLimit = 100;
                    PnSnSettings.MaxCurrentLimit = 1000;
                    PnSnSettings.MinPowerLimit = 0;
                    PnSnSettings.MaxPowerLimit = 23.5f;
                    PnSnSettings.UseMwPowerUnits = false;
                    PnSnSettings.Pn = "ASES-" + ASEAdjust(Power) + "dBm";
                    break;
                case "24":
                    PnSnSettings.MinCurrentLimit = 100;
                    PnSnSettings.MaxCurrentLimit = 6000;
                    PnSnSettings.MinPowerLimit = 0;
                    PnSnSettings.MaxPowerLimit = 24.5f;
                    PnSnSettings.UseMwPowerUnits = false;
                    PnSnSettings.Pn = "ASES-" + ASEAdjust(Power) + "dBm";
                    break;
                case "25":
                    PnSnSettings.MinCurrentLimit = 100;
                    PnSnSettings.MaxCurrentLimit = 6000;
                    PnSnSettings.MinPowerLimit = 0;
                    PnSnSettings.MaxPowerLimit = 25.5f;
                    PnSnSettings.UseMwPowerUnits = false;
                    PnSnSettings.Pn = "ASES-" + ASEAdjust(Power) + "dBm";
                    break;
                // From here on the display name is fixed per code instead of derived with
                // ASEAdjust, and the minimum power is above zero.
                case "26":
                    PnSnSettings.MinCurrentLimit = 2000;
                    PnSnSettings.MaxCurrentLimit = 6000;
                    PnSnSettings.MinPowerLimit = 15;
                    PnSnSettings.MaxPowerLimit = 27f;
                    PnSnSettings.UseMwPowerUnits = false;
                    PnSnSettings.Pn = "ASES-21dBm";
                    break;
                // This case and the ones after it, including default, leave UseMwPowerUnits at
                // whatever value it already held.
                case "27":
                    PnSnSettings.MinCurrentLimit = 500;
                    PnSnSettings.MaxCurrentLimit = 4700;
                    PnSnSettings.MinPowerLimit = 13;
                    PnSnSettings.MaxPowerLimit = 28f;
                    PnSnSettings.Pn = "ASES-22dBm";
                    break;
                case "30":
                    PnSnSettings.MinCurrentLimit = 1500;
                    PnSnSettings.MaxCurrentLimit = 9000;
                    PnSnSettings.MinPowerLimit = 17;
                    PnSnSettings.MaxPowerLimit = 31f;
                    PnSnSettings.Pn = "ASES-25dBm";
                    break;
                case "33":
                    PnSnSettings.MinCurrentLimit = 1500;
                    PnSnSettings.MaxCurrentLimit = 9000;
                    PnSnSettings.MinPowerLimit = 20;
                    PnSnSettings.MaxPowerLimit = 34f;
                    PnSnSettings.Pn = "ASES-27dBm";
                    break;
                case "37":
                    PnSnSettings.MinCurrentLimit = 1500;
                    PnSnSettings.MaxCurrentLimit = 9000;
                    PnSnSettings.MinPowerLimit = 23;
                    PnSnSettings.MaxPowerLimit = 38f;
                    PnSnSettings.Pn = "ASES-32dBm";
                    break;
                case "40":
                    PnSnSettings.MinCurrentLimit = 1000;
                    PnSnSettings.MaxCurrentLimit = 9500;
                    PnSnSettings.MinPowerLimit = 27;
                    PnSnSettings.MaxPowerLimit = 41f;
                    PnSnSettings.Pn = "ASES-35dBm";
                    break;
                // Any other code, including "00", gets broad limits and keeps the raw code in the
                // name, without the minus-5 shift.
                default:
                    PnSnSettings.MinCurrentLimit = 100;
                    PnSnSettings.MaxCurrentLimit = 18500;
                    PnSnSettings.MinPowerLimit = 1;
                    PnSnSettings.MaxPowerLimit = 50f;
                    PnSnSettings.Pn = "ASES-" + Power + "dBm";
                    break;
            }
            // The temperature range and the pump current threshold range are the same for every
            // model.
            PnSnSettings.MinTemp = -5;
            PnSnSettings.MaxTemp = 55;
            PnSnSettings.PumpCurrentThershMin = 0;
            PnSnSettings.PumpCurrentThershMax = 1200;

            return true;
        }

        /// <summary>
        /// Lowers a numeric model code by 5 for the display name, so "15" becomes "10". Text that
        /// does not parse as an integer is returned unchanged.
        /// </summary>
        string ASEAdjust(string val)
        {
            if(int.TryParse(val, out int value))
            {
                return (value-5).ToString();
            }

            return val;
        }
        /// <summary>
        /// Reads one status frame and fills status from it. On false (send failed or reply under 27
        /// bytes), status is a fresh DeviceStatus with nothing set from the device.
        /// </summary>
        public override bool GetDeviceStatus(out Laserbase.DeviceStatus status)
        {
            byte[] CMD = { 0x55, 0xAA, 0x1, 0x2, 0x3, 0x4, 0xC, 0x0, 0x0 };
            // The checksum covers bytes 2 to 7. For this frame 1+2+3+4+12 = 22, so the last byte
            // becomes 0xff - 22 + 1 = 234.
            CMD[CMD.Length - 1] = CalculateCheckSum(CMD, 0x02, CMD.Length - 1);
            byte[] answer = null;

            status = new Laserbase.DeviceStatus();

            if(SendCommand(CMD, ref answer))
            {
                if (answer.Length < 27) return false;
                // Fields are taken from this array by fixed index. Powers and voltage arrive in
                // hundredths, currents and temperatures in tenths, so a raw 1234 at index 5 is
                // 12.34 output power.
                int[] arr = ConvertToInt(answer, 8, 27);

                status.InputPower = arr[4] / 100.0f;
                // Raw readings below -5900 (under -59.00 after scaling) are reported as 0. The
                // same floor applies to pump power at index 3.
                if(arr[5]<-5900)
                {
                    status.OutputPower = 0;
                }
                else
                {
                    status.OutputPower = arr[5] / 100.0f;
                }
                status.PumpCurrent = arr[0] / 10.0f;

                // A negative TEC current reading is clamped to 0.
                if (arr[2] < 0)
                {
                    status.PumpTECCurrent = 0;
                }
                else
                {
                    status.PumpTECCurrent = arr[2] / 10.0f;
                }
                status.PumpTemperature = arr[1] / 10.0f;
                status.CoreTemperature = arr[7] / 10.0f;

                if (arr[3] < -5900)
                {
                    status.PumpPower = 0;
                }
                else
                {
                    status.PumpPower = arr[3] / 100.0f;
                }

                status.PowerVoltage = arr[8] /100.0f;

                // In AGC mode the device's own gain at index 6 is used. In any other mode gain is
                // output minus input, rounded to two decimals, e.g. 12.34 - 3.10 = 9.24.
                if (PnSnSettings.WorkMode == "AGC")
                {
                    status.GAIN = arr[6] / 100.0f;
                }
                else
                {
                    float Gain = status.OutputPower - status.InputPower;
                    status.GAIN = MathF.Round(Gain,2);
                }

                status.SytemAlarm = (ushort)arr[9];
                // An alarm value of 1 is cleared to 0 before the message lookup, so it is reported
                // as "No Alarms".
                if (status.SytemAlarm == 1) status.SytemAlarm = 0;
                status.SytemAlarmMsg = CalculateAlarm(status.SytemAlarm);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Byte 9 of the reply holds the pump state: 0 means on, anything else off. This is the
        /// same encoding SetPumpON and SetPumpOFF write.
        /// </summary>
        public override bool GetPumpStatus()
        {
            byte[] CMD = { 0x55, 0xAA, 0x1, 0x2, 0x3, 0x4, 0x1B, 0x0, 0x0 };
            CMD[CMD.Length - 1] = CalculateCheckSum(CMD, 0x02, CMD.Length - 1);
            byte[] answer = null;

            if (SendCommand(CMD, ref answer))
            {
                if (answer.Length == 0) return false;

                if(answer[9] == 0) { PnSnSettings.PumpState = true; }
                else { PnSnSettings.PumpState = false; }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stores the serial number decoded from the reply, then returns the result of GetPn.
        /// Success therefore needs both the serial-number read and the part-number read to work.
        /// </summary>
        public override bool GetSerialNumber()
        {
            byte[] CMD = { 0x55, 0xAA, 0x1, 0x2, 0x3, 0x4, 0xA, 0x0, 0x0 };
            CMD[CMD.Length - 1] = CalculateCheckSum(CMD, 0x02, CMD.Length - 1);
            byte[] answer = null;

            if (SendCommand(CMD, ref answer))
            {
                if (answer.Length == 0) return false;

                PnSnSettings.Sn = ReadToASCII(answer, 8, 16);
                return GetPn();
            }
            return false;
        }
        /// <summary>
        /// Unlike the other frames, this one has 0xFF in bytes 2 to 5 and a fixed final byte
        /// instead of a CalculateCheckSum call. That byte, 0x6D, equals what CalculateCheckSum
        /// gives for bytes 2 to 7. The reply must be at least 40 bytes.
        /// </summary>
        bool GetPn()
        {
            byte[] CMD = { 0x55, 0xAA, 0xFF, 0xFF, 0xFF, 0xFF, 151, 0x0, 0x6D};
            byte[] answer = null;

            if (SendCommand(CMD, ref answer))
            {
                if (answer.Length < 40) return false;
                
                PnSnSettings.DevicePn = ReadToASCII(answer, 8, 18);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Maps byte 9 of the reply to a mode name using the codes SetDeviceWorkMode sends: 0 ACC,
        /// 2 APC, 3 AGC. Any other code leaves WorkMode unchanged but still returns true.
        /// </summary>
        bool GetWorkMode()
        {
            byte[] CMD = { 0x55, 0xAA, 0x1, 0x2, 0x3, 0x4, 0x41, 0x0, 0x0 };
            CMD[CMD.Length - 1] = CalculateCheckSum(CMD, 0x02, CMD.Length - 1);
            byte[] answer = null;

            if (SendCommand(CMD, ref answer))
            {
                if (answer.Length == 0) return false;

                switch (answer[9])
                {
                    case 2:
                        PnSnSettings.WorkMode = "APC";
                        break;
                    case 0:
                        PnSnSettings.WorkMode = "ACC";
                        break;
                    case 3:
                        PnSnSettings.WorkMode = "AGC";
                        break;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// The output power target comes back in hundredths, so a raw 1550 is 15.50.
        /// </summary>
        bool GetOutPutPowerTarget()
        {
            byte[] CMD = { 0x55, 0xAA, 0x1, 0x2, 0x3, 0x4, 0x44, 0x0, 0x0 };
            CMD[CMD.Length - 1] = CalculateCheckSum(CMD, 0x02, CMD.Length - 1);
            byte[] answer = null;

            if (SendCommand(CMD, ref answer))
            {
                if (answer.Length == 0) return false;
                PnSnSettings.OutPutPowerTarget = ConvertToInt(answer, 8, 9)[0] / 100.0f;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Read as an unsigned value in tenths, so a raw 2500 becomes 250.0.
        /// </summary>
        bool GetACCPumpCurrent()
        {
            byte[] CMD = { 0x55, 0xAA, 0x1, 0x2, 0x3, 0x4, 167, 0x0, 0x0 };
            CMD[CMD.Length - 1] = CalculateCheckSum(CMD, 0x02, CMD.Length - 1);
            byte[] answer = null;

            if (SendCommand(CMD, ref answer))
            {
                if (answer.Length == 0) return false;
                PnSnSettings.OutPutPumpCurrentACC = ConvertToUint(answer, 8, 9)[0] / 10.0f;
                return true;
            }
            return false;
        }
        /// <summary>
        /// The threshold reads share one shape: send the frame, reject an empty reply, and store
        /// the first value decoded from byte 8 onward divided by 10, so a raw 450 becomes 45.0.
        /// </summary>
        bool GetPumpTempLowThreshold()
        {
            byte[] CMD = { 0x55, 0xAA, 0x1, 0x2, 0x3, 0x4, 0x5B, 0x0, 0x0 };
            CMD[CMD.Length - 1] = CalculateCheckSum(CMD, 0x02, CMD.Length - 1);
            byte[] answer = null;

            if (SendCommand(CMD, ref answer))
            {
                if (answer.Length == 0) return false;

                PnSnSettings.PumpTempLowThreshold = ConvertToInt(answer, 8, 9)[0] / 10.0f;
                return true;
            }
            return false;
        }
        bool GetPumpTempHighThreshold()
        {
            byte[] CMD = { 0x55, 0xAA, 0x1, 0x2, 0x3, 0x4, 0x5D, 0x0, 0x0 };
            CMD[CMD.Length - 1] = CalculateCheckSum(CMD, 0x02, CMD.Length - 1);
            byte[] answer = null;

            if (SendCommand(CMD, ref answer))
            {
                if (answer.Length == 0) return false;

                PnSnSettings.PumpTempHighThreshold = ConvertToInt(answer, 8, 9)[0] / 10.0f;
                return true;
            }
            return false;
        }
        bool GetPumpCurrentThreshold()
        {
            byte[] CMD = { 0x55, 0xAA, 0x1, 0x2, 0x3, 0x4, 0x5F, 0x0, 0x0 };
            CMD[CMD.Length - 1] = CalculateCheckSum(CMD, 0x02, CMD.Length - 1);
            byte[] answer = null;

            if (SendCommand(CMD, ref answer))
            {
                if (answer.Length == 0) return false;

                PnSnSettings.CurrentThreshold = ConvertToInt(answer, 8, 9)[0] / 10.0f;
                return true;
            }
            return false;
        }

        bool GetModuleTempLowThreshold()
        {
            byte[] CMD = { 0x55, 0xAA, 0x1, 0x2, 0x3, 0x4, 0x57, 0x0, 0x0 };
            CMD[CMD.Length - 1] = CalculateCheckSum(CMD, 0x02, CMD.Length - 1);
            byte[] answer = null;

            if (SendCommand(CMD, ref answer))
            {
                if (answer.Length == 0) return false;
                PnSnSettings.ModuleTempLowThreshold = ConvertToInt(answer, 8, 9)[0] / 10.0f;
                return true;
            }
            return false;
        }

        bool GetModuleTempHighThreshold()
        {
            byte[] CMD = { 0x55, 0xAA, 0x1, 0x2, 0x3, 0x4, 0x59, 0x0, 0x0 };
            CMD[CMD.Length - 1] = CalculateCheckSum(CMD, 0x02, CMD.Length - 1);
            byte[] answer = null;

            if (SendCommand(CMD, ref answer))
            {
                if (answer.Length == 0) return false;
                PnSnSettings.ModuleTempHighThreshold = ConvertToInt(answer, 8, 9)[0] / 10.0f;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Sends the current in tenths as a 16-bit value, high byte first: 125.5 becomes 1255 =
        /// 0x04E7, written as 0x04 then 0xE7. BitConverter gives the low byte first on
        /// little-endian machines, hence arr[1] before arr[0]. Only the low 16 bits are sent, and
        /// any fraction beyond tenths is truncated by the cast.
        /// </summary>
        public override bool SetACCPumpCurrent(float currentvalue)
        {
            byte[] arr = BitConverter.GetBytes((uint)(currentvalue * 10));
            byte[] CMD = { 0x55, 0xAA, 0x1, 0x2, 0x3, 0x4, 0x79, 0x2, arr[1], arr[0], 0x0 };
            CMD[CMD.Length - 1] = CalculateCheckSum(CMD, 0x02, CMD.Length - 1);
            byte[] answer = null;
            // A write counts as done only when the send succeeds and the reply passes
            // IsCorrectAnswer.
            return SendCommand(CMD, ref answer) && IsCorrectAnswer(CMD, answer);
        }
        /// <summary>
        /// Always reports failure without sending anything to the device.
        /// </summary>
        public override bool SetACCPumpCurrent2(float currentvalue)
        {
            return false;
        }

        /// <summary>
        /// Unknown mode names return false before anything is sent. The mode codes match the ones
        /// GetWorkMode decodes.
        /// </summary>
        public override bool SetDeviceWorkMode(string mode)
        {
            byte md = 0x2;
            switch (mode)
            {
                case "APC":
                    md = 0x2;
                    break;
                case "ACC":
                    md = 0x0;
                    break;
                case "AGC":
                    md = 0x3;
                    break;
                default: 
                    return false;
            }

            // Index 7 is 2 in every write that carries two data bytes and 0 in the reads. The mode
            // code sits in the second data byte.
            byte[] CMD = { 0x55, 0xAA, 0x1, 0x2, 0x3, 0x4, 0x42, 0x2, 0x0, md, 0x0 };
            CMD[CMD.Length - 1] = CalculateCheckSum(CMD, 0x02, CMD.Length - 1);
            byte[] answer = null;
            return SendCommand(CMD, ref answer) && IsCorrectAnswer(CMD, answer);
        }

        /// <summary>
        /// Always reports failure without sending anything.
        /// </summary>
        public override bool SetDeviceWorkMode2(string mode)
        {
            return false;
        }
        /// <summary>
        /// Power goes out in hundredths, in the same byte order as SetACCPumpCurrent: 15.25 becomes
        /// 1525 = 0x05F5, sent as 0x05 then 0xF5.
        /// </summary>
        public override bool SetOutPutPowerTarget(float powervalue)
        {
            byte[] arr = BitConverter.GetBytes((uint)(powervalue * 100));
            byte[] CMD = { 0x55, 0xAA, 0x1, 0x2, 0x3, 0x4, 0x45, 0x2, arr[1], arr[0], 0x0 };
            CMD[CMD.Length - 1] = CalculateCheckSum(CMD, 0x02, CMD.Length - 1);
            byte[] answer = null;
            return SendCommand(CMD, ref answer) && IsCorrectAnswer(CMD, answer);
        }
        /// <summary>
        /// Always reports failure without sending anything.
        /// </summary>
        public override bool SetOutPutPowerTarget2(float powervalue)
        {
          return false;
        }

        /// <summary>
        /// Pump on and pump off share command byte 0x1A and differ only in the last data byte: 1
        /// for off, 0 for on.
        /// </summary>
        public override bool SetPumpOFF()
        {
            byte[] CMD = { 0x55, 0xAA, 0x1, 0x2, 0x3, 0x4, 0x1A, 0x2, 0x0, 0x1, 0x0 };
            CMD[CMD.Length - 1] = CalculateCheckSum(CMD, 0x02, CMD.Length - 1);
            byte[] answer = null;
            return SendCommand(CMD, ref answer) && IsCorrectAnswer(CMD, answer);
        }
        public override bool SetPumpON()
        {
            byte[] CMD = { 0x55, 0xAA, 0x1, 0x2, 0x3, 0x4, 0x1A, 0x2, 0x0, 0x0, 0x00 };
            CMD[CMD.Length - 1] = CalculateCheckSum(CMD, 0x02, CMD.Length - 1);
            byte[] answer = null;
            return SendCommand(CMD, ref answer) && IsCorrectAnswer(CMD, answer);
        }

        /// <summary>
        /// Each threshold setter sends its value in tenths, high byte first, like
        /// SetACCPumpCurrent. For example, 45.0 becomes 450 = 0x01C2, sent as 0x01 then 0xC2.
        /// </summary>
        public bool SetPumpCurrentThreshold(float currentvalue)
        {
            byte[] arr = BitConverter.GetBytes((uint)(currentvalue * 10));
            byte[] CMD = { 0x55, 0xAA, 0x1, 0x2, 0x3, 0x4, 80, 0x2, arr[1], arr[0], 0x0 };
            CMD[CMD.Length - 1] = CalculateCheckSum(CMD, 0x02, CMD.Length - 1);
            byte[] answer = null;
            return SendCommand(CMD, ref answer) && IsCorrectAnswer(CMD, answer);
        }

        public bool SetModuleTempLowThreshold(float currentvalue)
        {
            byte[] arr = BitConverter.GetBytes((int)(currentvalue * 10));
            byte[] CMD = { 0x55, 0xAA, 0x1, 0x2, 0x3, 0x4, 88, 0x2, arr[1], arr[0], 0x0 };
            CMD[CMD.Length - 1] = CalculateCheckSum(CMD, 0x02, CMD.Length - 1);
            byte[] answer = null;
            return SendCommand(CMD, ref answer) && IsCorrectAnswer(CMD, answer);
        }
        public bool SetModuleTempHighThreshold(float currentvalue)
        {
            byte[] arr = BitConverter.GetBytes((int)(currentvalue * 10));
            byte[] CMD = { 0x55, 0xAA, 0x1, 0x2, 0x3, 0x4, 90, 0x2, arr[1], arr[0], 0x0 };
            CMD[CMD.Length - 1] = CalculateCheckSum(CMD, 0x02, CMD.Length - 1);
            byte[] answer = null;
            return SendCommand(CMD, ref answer) && IsCorrectAnswer(CMD, answer);
        }
        public bool SetPumpTempLowThreshold(float currentvalue)
        {
            byte[] arr = BitConverter.GetBytes((int)(currentvalue * 10));
            byte[] CMD = { 0x55, 0xAA, 0x1, 0x2, 0x3, 0x4, 92, 0x2, arr[1], arr[0], 0x0 };
            CMD[CMD.Length - 1] = CalculateCheckSum(CMD, 0x02, CMD.Length - 1);
            byte[] answer = null;
            return SendCommand(CMD, ref answer) && IsCorrectAnswer(CMD, answer);
        }
        public bool SetPumpTempHighThreshold(float currentvalue)
        {
            byte[] arr = BitConverter.GetBytes((int)(currentvalue * 10));
            byte[] CMD = { 0x55, 0xAA, 0x1, 0x2, 0x3, 0x4, 94, 0x2, arr[1], arr[0], 0x0 };
            CMD[CMD.Length - 1] = CalculateCheckSum(CMD, 0x02, CMD.Length - 1);
            byte[] answer = null;
            return SendCommand(CMD, ref answer) && IsCorrectAnswer(CMD, answer);
        }

        /// <summary>
        /// Byte addition wraps at 256, and the result is the sum's two's complement. So the bytes
        /// from begin to end-1 plus the checksum add to 0 modulo 256. A sum of 0 gives 256, which
        /// the byte cast turns into 0. The end index is exclusive.
        /// </summary>
        public override byte CalculateCheckSum(byte[] cmd, int begin, int end)
        {
            byte sum = 0;
            for (int i = begin; i < end; i++)
            {
                sum += cmd[i];
            }
            return (byte)(0xff - sum + 1);
        }
        /// <summary>
        /// True only while connected and with a non-empty Sn, which GetSerialNumber stores.
        /// </summary>
        public override bool LockSettings()
        {
            if (IsConnected && PnSnSettings.Sn != "")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Applies the frame checksum to both arrays and compares the results. A reply passes when
        /// its bytes from index 2 to the second-to-last add up to the same value modulo 256 as the
        /// command's, so an exact echo of the command always passes.
        /// </summary>
        bool IsCorrectAnswer(byte[] _cmd, byte[] _answer)
        {
            byte check1 = CalculateCheckSum(_cmd, 2, _cmd.Length - 1);
            byte check2 = CalculateCheckSum(_answer, 2, _answer.Length - 1);
            return (check1 == check2);  
        }
        /// <summary>
        /// Matches single alarm values exactly. A combined value such as 0x06 falls through to the
        /// generic "Alarms" text.
        /// </summary>
        string CalculateAlarm(int alarm)
        {
            switch (alarm)
            {
                case 0x00:
                    return "No Alarms";
                case 0x01:
                    return "Input Power Low";
                case 0x02:
                    return "Output Power Low";
                case 0x04:
                    return "Module Temperature";
                case 0x08:
                    return "Pump current High";
                case 0x10:
                    return "Pump Temperature";
                default:
                    return "Alarms";

            }
        }
    }
}
