/*
 * Stand-in for a laser device, which this machine does not have. It opens the device end of a
 * pseudo-terminal pair (the path is its one argument) and answers both protocols the drivers
 * speak: the binary 0x55 0xAA frames of Lasernamespace.Laser and the ASCII lines of Laser_DFB. It
 * keeps the device state: a set command stores its value, the reads return it and the status
 * follows it. A frame with a wrong checksum or an unknown command gets no answer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace LaserDevice
{
    static class Program
    {
        // Characters 6 and 7 of the part number give the model power.
        private const string Sn = "SN20261218000001";
        private const string Pn = "LS-SM-23-0000001";

        // Binary model: pump 0 = on, modes 0 = APC and 1 = ACC, power targets in tenths of dBm.
        private static int pump = 1, mode = 0, mode2 = 0, target = 200, target2 = 200, current = 1500, current2 = 1500;

        // DFB model.
        private static bool laserOn, tecOn;
        private static float laserCurrent = 100, tecResistance = 10;

        static void Main(string[] args)
        {
            using (var port = new FileStream(args[0], FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1))
            {
                var input = new List<byte>();
                byte[] buffer = new byte[256];
                int count;
                while ((count = port.Read(buffer, 0, buffer.Length)) > 0)
                {
                    input.AddRange(new ArraySegment<byte>(buffer, 0, count));
                    byte[] reply;
                    while ((reply = Take(input)) != null)
                    {
                        port.Write(reply, 0, reply.Length);
                        port.Flush();
                    }
                }
            }
        }

        /// <summary>
        /// Takes one whole command off the input and returns its reply (empty for none), or null
        /// while the command is still incomplete.
        /// </summary>
        private static byte[] Take(List<byte> input)
        {
            if (input.Count > 0 && input[0] == 0x55)
            {
                // 0x55 0xAA, four address bytes, command, data length, data, checksum.
                if (input.Count < 9 || input.Count < 9 + input[7]) return null;
                byte[] frame = input.GetRange(0, 9 + input[7]).ToArray();
                input.RemoveRange(0, frame.Length);
                return frame[frame.Length - 1] == CheckSum(frame, frame.Length - 1) ? Binary(frame) : new byte[0];
            }
            int end = input.IndexOf((byte)'\n');
            if (end < 0) return null;
            string line = Encoding.ASCII.GetString(input.GetRange(0, end + 1).ToArray()).Trim();
            input.RemoveRange(0, end + 1);
            return Encoding.ASCII.GetBytes(Ascii(line));
        }

        // Two's complement of the sum of bytes 2 up to end.
        private static byte CheckSum(byte[] frame, int end)
        {
            byte sum = 0;
            for (int i = 2; i < end; i++) sum += frame[i];
            return (byte)-sum;
        }

        private static byte[] Frame(byte command, byte[] data)
        {
            byte[] frame = new byte[9 + data.Length];
            frame[0] = 0x55;
            frame[1] = 0xAA;
            frame[5] = 0x6F;
            frame[6] = command;
            frame[7] = (byte)data.Length;
            data.CopyTo(frame, 8);
            frame[frame.Length - 1] = CheckSum(frame, frame.Length - 1);
            return frame;
        }

        // Values high byte first, each in the given number of bytes.
        private static byte[] Values(int size, params int[] values)
        {
            byte[] data = new byte[values.Length * size];
            for (int i = 0; i < data.Length; i++) data[i] = (byte)(values[i / size] >> (8 * (size - 1 - i % size)));
            return data;
        }

        private static byte[] Binary(byte[] frame)
        {
            byte command = frame[6];
            byte[] data = new byte[frame[7]];
            Array.Copy(frame, 8, data, 0, data.Length);
            int value = data.Length == 2 ? data[0] << 8 | data[1] : 0;
            bool on = pump == 0;
            switch (command)
            {
                case 0x1F: return Frame(command, Encoding.ASCII.GetBytes(Sn));
                case 0x1E: return Frame(command, Encoding.ASCII.GetBytes(Pn));
                case 0x2F:
                    // A reserved word, then pump and core temperature, preamplifier and pump TEC
                    // current (tenths), both pump currents, input, preamplifier and both output
                    // powers (hundredths of dBm) and the alarm byte, whose bits 0x70 mean none.
                    return Frame(command, Values(2, 0, 250, 300, on ? 1500 : 0, on ? 5 : 0, on ? current : 0, on ? current2 : 0,
                        0, on ? 1000 : -4000, on ? target * 10 : -4000, on ? target2 * 10 : -4000, 0x70));
                case 0x2E: return Frame(command, Values(2, pump, mode, mode2, 0, 0, 0, current, current2, target, target2, 0, 0));
                case 0x5F:
                    // Preamplifier pump current and DAC, its TEC current and DAC, both pump
                    // thresholds and DACs, the input LOS threshold and the pump temperature limit.
                    return Frame(command, Values(4, 2000, 4095, 1000, 4095, 3350, 4095, 3350, 4095, -300, 350));
                case 0x20: pump = value; break;
                case 0x21: mode = value; break;
                case 0x29: mode2 = value; break;
                case 0x25: target = value; break;
                case 0x28: target2 = value; break;
                // The pump current replies carry the command's checksum third from the end.
                case 0x23: current = value; return Frame(command, new byte[] { data[0], data[1], frame[frame.Length - 1], 0 });
                case 0x24: current2 = value; return Frame(command, new byte[] { data[0], data[1], frame[frame.Length - 1], 0 });
                default: return new byte[0];
            }
            return Frame(command, data);
        }

        private static string Ascii(string line)
        {
            string[] parts = line.Split(':');
            float value = 0;
            if (parts.Length == 2 && !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value)) value = float.NaN;
            float tecCurrent = tecOn ? (10 - tecResistance) * 0.1f : 0;
            float resistance = tecOn ? tecResistance : 10;
            switch (line)
            {
                case "VLase?": return Reading("VLase", laserOn ? 1.2f + laserCurrent / 1000 : 0);
                case "ILase?": return Reading("ILase", laserCurrent);
                case "TempR?": return Reading("TempR", resistance);
                // A 10 kOhm thermistor with a beta of 3950.
                case "TempC?": return Reading("TempC", (float)(1 / (1 / 298.15 + Math.Log(resistance / 10) / 3950) - 273.15));
                case "VTEC?": return Reading("VTEC", tecCurrent * 1.5f);
                case "ITEC?": return Reading("ITEC", tecCurrent);
                case "MCUTempC?": return Reading("MCUTempC", 35);
                case "LaseTempR?": return Reading("LaseTempR", tecResistance);
                case "LaseSwit?": return "LaseSwit:" + (laserOn ? "On" : "Off") + "\r\n";
                case "Save": return "OK\r\n";
                case "LaseSwit:On": laserOn = true; return "OK\r\n";
                case "LaseSwit:Off": laserOn = false; return "OK\r\n";
                case "TECSwit:On": tecOn = true; return "OK\r\n";
                case "TECSwit:Off": tecOn = false; return "OK\r\n";
            }
            if (float.IsNaN(value)) return "";
            if (parts[0] == "LaseCurr") { laserCurrent = value; return "OK\r\n"; }
            if (parts[0] == "LaseTempR") { tecResistance = value; return "OK\r\n"; }
            return "";
        }

        private static string Reading(string name, float value)
        {
            return name + ":" + value.ToString("0.00", CultureInfo.InvariantCulture) + "\r\n";
        }
    }
}
