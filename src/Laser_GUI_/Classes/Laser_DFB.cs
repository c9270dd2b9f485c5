/*
 * Drives the DFB laser model over a line-based ASCII protocol. Each command ends in CR LF and goes
 * through the base SendCommand; queries return Name:value replies that are parsed as floats, and
 * settings expect the exact reply OK plus CR LF. SetPortName must come before Connect, which
 * builds the port from the stored name. Setting current or TEC resistance is followed by a Save
 * command. Work mode, power target, second-channel current and serial number calls return true
 * without contacting the device.
 */
using System;
using System.IO.Ports;
using System.Text;
using System.Globalization;
using Laserbase;

namespace Laser_GUI_.Classes
{
    class Laser_DFB : BaseAmplifier
    {
        private int BaudRateParam = 115200;
        /// <summary>
        /// This private field is never assigned in this class, so the port opens with the enum
        /// default, Parity.None.
        /// </summary>
        private Parity ParutyParam;    // Задается перед открытием порта используется в connect метод
        private int DataBitsParam = 8;
        private StopBits StopBitsParam = StopBits.One;
        private int ReadTimeoutParam = 300;    // Таймаут  300 мс при чтении
        private int WriteTimeoutParam = 300;  // Таймаут  300 мс при записи

        public override bool Connect()
        {
            // A new SerialPort is built from the stored name on each call; without a name, the
            // existing port object is opened again.
            if (PortNameParam != null)
            {
                EdfaSerialPort = new SerialPort(PortNameParam, BaudRateParam, ParutyParam, DataBitsParam, StopBitsParam);
                EdfaSerialPort.ReadTimeout = ReadTimeoutParam;
                EdfaSerialPort.WriteTimeout = WriteTimeoutParam;
            }
            try
            {
                EdfaSerialPort.Open();
                // TempCurrent is reset only when Open succeeds.
                PnSnSettings.TempCurrent = 0;
            }
            catch (Exception)
            {
                return EdfaSerialPort.IsOpen;
            }
            return EdfaSerialPort.IsOpen;
        }

        public override bool GetDeviceSettings()
        {
            // The limits are fixed here rather than read from the device. MinPowerLimit and
            // MaxPowerLimit also bound the root that calculateCalubrationX in the base class
            // accepts.
            PnSnSettings.MinCurrentLimit = 0;
            PnSnSettings.MaxCurrentLimit = 50000; // mA

            PnSnSettings.MinPowerLimit = 0;
            PnSnSettings.MaxPowerLimit = 100000; // mW

            // The queries run in order and stop at the first failure, leaving later fields
            // untouched. The LaseTempR reading is stored in OutPutPowerTarget, and GetPumpStatus
            // updates PumpState.
            return ReadValue("ILase?\r\n", ref PnSnSettings.OutPutPumpCurrentACC) &&
                   GetPumpStatus() &&
                   ReadValue("LaseTempR?\r\n", ref PnSnSettings.OutPutPowerTarget);
        }

        public override bool GetDeviceStatus(out DeviceStatus status)
        {
            // A fresh status is filled field by field. On the first failed read, false is returned
            // along with the fields read so far, and fields this model never queries stay zero.
            status = new DeviceStatus();

            // Считываем данные с устройства
            if (!ReadValue("VLase?\r\n", ref status.Voltage)) return false;
            if (!ReadValue("ILase?\r\n", ref status.PumpCurrent)) return false;
            if (!ReadValue("TempR?\r\n", ref status.TECTempR)) return false;
            if (!ReadValue("TempC?\r\n", ref status.TECTempC)) return false;
            if (!ReadValue("VTEC?\r\n", ref status.TECVoltage)) return false;
            if (!ReadValue("ITEC?\r\n", ref status.PumpTECCurrent)) return false;
            if (!ReadValue("MCUTempC?\r\n", ref status.MCUTemp)) return false;

            return true;
        }

        /// <summary>
        /// Trims the reply, splits it on colons and parses the second piece with invariant culture,
        /// so a reply such as VLase:3.30 followed by CR LF yields 3.3. A missing colon, an
        /// unparsable value or a failed exchange returns false and leaves out_val unchanged.
        /// </summary>
        private bool ReadValue(string cmd_str, ref float out_val)
        {
            byte[] cmd_byte = Encoding.ASCII.GetBytes(cmd_str);
            byte[] resp_byte = null;
            if (SendCommand(cmd_byte, ref resp_byte))
            {
                string resp_str = Encoding.ASCII.GetString(resp_byte).Trim();
                string[] val_arr = resp_str.Split(':');
                if (val_arr.Length > 1 &&
                    float.TryParse(val_arr[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float val))
                {
                    out_val = val;
                    return true;
                }
            }
            return false;
        }

        public override bool GetPumpStatus()
        {
            string cmd_str = "LaseSwit?\r\n";
            byte[] cmd_byte = Encoding.ASCII.GetBytes(cmd_str);
            byte[] resp_byte = null;

            if (SendCommand(cmd_byte, ref resp_byte))
            {
                string resp_str = Encoding.ASCII.GetString(resp_byte);
                // The reply is matched exactly, CR LF included and without trimming; any other
                // reply returns false and keeps the previous PumpState.
                if (resp_str == "LaseSwit:On\r\n")
                {
                    PnSnSettings.PumpState = true;
                }
                else if (resp_str == "LaseSwit:Off\r\n")
                {
                    PnSnSettings.PumpState = false;
                }
                else
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        public override bool GetSerialNumber()
        {
            return true;
        }

        public override bool SetACCPumpCurrent(float currentvalue)
        {
            // The value uses two decimals and invariant culture, so 1234.567 is sent as
            // LaseCurr:1234.57 then CR LF. True needs an OK reply and then a successful Save, so a
            // failed Save returns false even though the device already answered OK.
            string valueString = currentvalue.ToString("F2", CultureInfo.InvariantCulture);
            string cmd_str = "LaseCurr:" + valueString + "\r\n";
            byte[] cmd_byte = Encoding.ASCII.GetBytes(cmd_str);
            byte[] resp_byte = null;

            if (SendCommand(cmd_byte, ref resp_byte))
            {
                string resp_str = Encoding.ASCII.GetString(resp_byte);
                return resp_str == "OK\r\n" && SaveCurrrent();
            }
            return false;
        }

        public override bool SetTECResistance(float value)
        {
            string valueString = value.ToString("F2", CultureInfo.InvariantCulture);
            string cmd_str = "LaseTempR:" + valueString + "\r\n";
            byte[] cmd_byte = Encoding.ASCII.GetBytes(cmd_str);
            byte[] resp_byte = null;

            if (SendCommand(cmd_byte, ref resp_byte))
            {
                string resp_str = Encoding.ASCII.GetString(resp_byte);
                return resp_str == "OK\r\n" && SaveCurrrent();
            }
            return false;
        }

        public bool SaveCurrrent()
        {
            string cmd_str = "Save\r\n";
            byte[] cmd_byte = Encoding.ASCII.GetBytes(cmd_str);
            byte[] resp_byte = null;

            if (SendCommand(cmd_byte, ref resp_byte))
            {
                string resp_str = Encoding.ASCII.GetString(resp_byte);
                return resp_str == "OK\r\n";
            }
            return false;
        }

        public override bool SetACCPumpCurrent2(float currentvalue)
        {
            return true;
        }

        public override bool SetDeviceWorkMode(string mode)
        {
            return true;
        }

        public override bool SetDeviceWorkMode2(string mode)
        {
            return true;
        }

        public override bool SetOutPutPowerTarget(float powervalue)
        {
            return true;
        }

        public override bool SetOutPutPowerTarget2(float powervalue)
        {
            return true;
        }

        public override bool SetPumpOFF()
        {
            // The laser is switched first, then the TEC; if the laser command fails, the TEC
            // command is not sent. SetPumpON keeps the same order.
            return SetCommand("LaseSwit:Off\r\n") && SetCommand("TECSwit:Off\r\n");
        }

        public override bool SetPumpON()
        {
            return SetCommand("LaseSwit:On\r\n") && SetCommand("TECSwit:On\r\n");
        }

        private bool SetCommand(string cmd_str)
        {
            byte[] cmd_byte = Encoding.ASCII.GetBytes(cmd_str);
            byte[] resp_byte = null;
            // SendCommand returns true only after a full read, so resp_byte is set before it is
            // decoded.
            return SendCommand(cmd_byte, ref resp_byte) && Encoding.ASCII.GetString(resp_byte) == "OK\r\n";
        }
    }
}
