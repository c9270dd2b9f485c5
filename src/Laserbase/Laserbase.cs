/*
 * Provides the shared base for the laser models and the structs they fill. A caller gets an
 * instance from CreateAmplifier by model name, passes a port with SetPortName, calls Connect, then
 * queries and sets values. Every exchange runs through SendCommand, which holds _portLock, clears
 * the buffers, writes, waits sleeptime ms and reads what has arrived. The quadratic calibration
 * lives in one static set of coefficients shared by all instances: calculateCalubrationY maps x to
 * y and calculateCalubrationX solves back. Helpers convert between dBm and mW and decode
 * big-endian integers from byte replies.
 */
using Laserbase;
using System;

using System.IO.Ports;


using System.Threading; //using libs


namespace Laserbase
{
    internal abstract class BaseAmplifier:IDisposable
    {
        // Объект класса
        protected readonly object _portLock = new object();
        // Пауза перед чтением ответа, [ms]
        protected int sleeptime=90;
        /// <summary>
        /// The defaults a=0, b=1, c=0 make both conversions the identity until SetCalibration runs;
        /// being static, one set of coefficients serves every instance.
        /// </summary>
        protected static Calibration K= new Calibration {a = 0, b = 1, c = 0 };

        /// <summary>
        /// The constructor is protected, so instances come only from derived classes, for example
        /// through CreateAmplifier.
        /// </summary>
        protected BaseAmplifier() { }

        // Объект SerialPort для работы с портом, создается в наследуемом конструкторе класса устройства
        protected SerialPort EdfaSerialPort;

        //Сохраняем имя порта 
        protected String PortNameParam;

        // Данные устройства
        public PnSn PnSnSettings;

        // Свойство для проверки соединения с портом
        public bool IsConnected { get { return EdfaSerialPort?.IsOpen ?? false; } }

        // Абстрактные и виртуальные методы

        // Подключиться к порту
        public abstract bool Connect();

        // Функция для подсчета контрольной суммы пакета, имеет два параметра: начальный и конечный байт складываемой последовательности
        public virtual byte CalculateCheckSum(byte[] cmd, int begin, int end)
        {
            return 0;
        }              
        
        /// <summary>
        /// The base reports failure; Laser_DFB overrides it.
        /// </summary>
        public virtual bool SetTECResistance(float r_val) { return false;}

        // Запрос серийного номера устройства прием начального байта последней послыки проверка правильности формата ответа и контрольной суммы
        public abstract bool GetSerialNumber();

        //запрос статуса устройства: входная мощность, накачка, ток, температура
        public abstract bool GetDeviceStatus(out DeviceStatus status);

  
        // установка режима работы
        public abstract bool SetDeviceWorkMode(String mode);

        public abstract bool SetDeviceWorkMode2(String mode);
  
        // установка мощности в режиме APC   
        public abstract bool SetOutPutPowerTarget(float powervalue);
     
        public abstract bool SetOutPutPowerTarget2(float powervalue);

        // установка тока накачки в режиме ACC
        public abstract bool SetACCPumpCurrent(float currentvalue);

        public abstract bool SetACCPumpCurrent2(float currentvalue);
        
        // включение и выключение накачки
        public abstract bool SetPumpON();

        public abstract bool SetPumpOFF();

        // установка блокировки на изменения настроек
        public virtual bool LockSettings()
        {
            return false;
        }
        
        // запрос статуса лазера
        public abstract bool GetPumpStatus();

        // запрос настроек лазера
        public abstract bool GetDeviceSettings();

        // Передать СОМ порт
        public virtual void SetPortName(String _pName) 
        {
            this.PortNameParam = _pName;
        }      
        /// <summary>
        /// Changes the shared coefficients, so every instance uses them from its next conversion
        /// on.
        /// </summary>
        public static void SetCalibration(float _a, float _b, float _c)
        {
            K.a = _a; 
            K.b = _b;
            K.c = _c;
        }
        public virtual float calculateCalubrationY(float _x)
        {
            // For example, a=0.5, b=2, c=1 and x=2 give 0.5*4 + 2*2 + 1 = 7.
            return (float)(K.a * Math.Pow(_x, 2) + (K.b * _x) + K.c);
        }

        /// <summary>
        /// Given y, solves a*x^2 + b*x + c = y for x and picks a root inside the device's power
        /// window.
        /// </summary>
        public virtual float calculateCalubrationX(float _y)
        {
            float x = 0;

            if (K.a == 0)
            {
                // Linear case, x = (y - c) / b; if b is also 0, the float division gives infinity
                // or NaN rather than throwing.
                x = (_y - K.c) / K.b;
            }
            else
            {
                // D is the discriminant of a*x^2 + b*x + (c - y) = 0. When it is negative,
                // Math.Sqrt yields NaN, every comparison below is false and the result is -99.
                float D = (K.b * K.b) - 4 * K.a * (K.c - _y);

                // This is exact float equality, so a tiny nonzero D takes the two-root path.
                if (D == 0)
                {
                    x = -K.b / (2 * K.a);
                }
                else
                {
                    float x1 = ((-(K.b) + (float)Math.Sqrt(D)) / (2 * K.a));
                    float x2 = ((-(K.b) - (float)Math.Sqrt(D)) / (2 * K.a));

                    // Example: a=1, b=0, c=0 and y=4 give D=16, x1=2 and x2=-2; with limits 0 and
                    // 100000 the window runs from 0 to 100000, so x=2. If the PnSnSettings limits
                    // were never set, both are 0 and no root fits.
                    if ((x1 > 0) && (x1 >= PnSnSettings.MinPowerLimit) && (x1 <= PnSnSettings.MaxPowerLimit))
                    {
                        x = x1;
                    }
                    else if ((x2 > 0) && (x2 >= PnSnSettings.MinPowerLimit) && (x2 <= PnSnSettings.MaxPowerLimit))
                    {
                        x = x2;
                    }
                    else
                    {
                        // -99 marks that no root was acceptable and is returned as an ordinary
                        // value, so callers must test for it.
                        x = -99;
                    }
                }
            }

            return x;
        }
        
        // Перевод dBm мощности в mW
        public virtual float Convert_dBm_To_mW(float dBm)
        {
            // For example, 3 dBm gives 10^0.3 ≈ 1.995, rounded to 2.00 mW.
            return (float)Math.Round(Math.Pow(10, dBm / 10.0), 2);
        }

        // Перевод mW мощности в dBm
        public virtual float Convert_mW_To_dBm(float mW)
        {
            // For example, 2 mW gives 3.01 dBm; 0 mW gives negative infinity and a negative input
            // gives NaN.
            return (float)Math.Round((10 * Math.Log10(mW)),2);
        }

        // Закрыть ком порт   
        public virtual bool Disconect()
        {
            // False covers both a port that is already closed or missing and a Close that threw.
            if (IsConnected)
            {
                try
                {
                    EdfaSerialPort.Close();
                    return true;
                }
                catch (Exception)
                {                   
                    return false;
                }
            }
            else
                return false;
        }

        // освобождение ресурсов ком порта
        public virtual void Dispose()
        {
            this.Disconect();
        }

        // Вывод посылок в консоль если флаг = true ,то посылка, если false , то Ответ
        public virtual void PrintBytesAsString(Boolean flag , byte[] command)
        {
            if (command == null)
            {
                Console.WriteLine("NULL");
                return;
            }

            String direction;
            if (flag == true)
                direction = "Command ";
            else
                direction = "Answer ";

            // Bytes are written as hyphen-separated hex, so 0x01 and 0xAB print as 01-AB.
            String comand_and_response = BitConverter.ToString(command);
            Console.WriteLine(direction + comand_and_response);
        }

        // Запись в порт через вызов метода порта Write
        protected virtual Boolean WriteToSerial(byte[] command)
        {
            try
            {
                EdfaSerialPort.Write(command, 0, command.Length);
                return true;
            }
            catch (Exception)
            {               
                return false;
            }
        }

        // Чтение из порта через вызов метода порта Read во время чтения возможны ошибки ответа
        protected virtual Boolean ReadFromSerial(ref byte[] answer)
        {
            try
            {
                // Makes one Read call; if fewer bytes arrive than the buffer holds, this returns
                // false instead of reading again.
                int readed = EdfaSerialPort.Read(answer, 0, answer.Length);

                if (readed == answer.Length) // если прочитанные байты равны требуемой длине ответа то успех
                    return true;
                else                         // иначе неудача
                    return false;
            }
            catch (TimeoutException)
            {
                return false;
            }
            catch (Exception)
            {              
                return false;
            }
        }        

        //отправка команды
        protected virtual bool SendCommand(byte[] command, ref byte[] response)
        {
            // The lock makes clear, write, wait and read one unit, so commands from different
            // threads never interleave on the port. A port that is not open returns false without
            // writing.
            lock (_portLock)
              if (IsConnected)
              {
                  // Leftover bytes from an earlier exchange are dropped so they cannot be taken as
                  // this command's reply.
                  EdfaSerialPort.DiscardInBuffer();
                  EdfaSerialPort.DiscardOutBuffer();

                  if (WriteToSerial(command)) // Что то записали дождались ответа, затем считали
                  {
                    // Fixed wait of sleeptime ms, 90 by default; bytes arriving after it are not
                    // part of this reply and are discarded by the next command.
                    Thread.Sleep(this.sleeptime);
                    // The buffer is sized to the bytes already received, so the reply length is
                    // whatever arrived during the wait; none at all is a failure.
                    response = new byte[EdfaSerialPort.BytesToRead];
                    return response.Length > 0 && ReadFromSerial(ref response);
                  }
              }

              // Reached when the port is not open or the write threw.
              return false;
        }

        // вспомогательные функции для преобразования массива байт в числа:
        // преобразование к unsigned int из 2 байт с указанием стартовой позиции и конечной позиции, например `byte[] rez = {0x21, 0x10, 0, 0}; ToUInt16(data, 0, 2) -> 4258  
        // с проверкой суммарного байта
        // Конвертация ответов посылок 12,15,16
        protected virtual uint[] ConvertToUint(byte[] resp, Int32 startbyte, Int32 lastbyte)
        {
            // Results go into a fixed 100-slot array, one per byte pair; unused slots stay 0, and
            // more than 100 pairs throw IndexOutOfRangeException.
            uint[] masout = new uint[100];
            Int32 i = 0;
            
            for (Int32 j = startbyte; j < lastbyte; j = j + 2)
            {
                // The bytes are swapped so that resp[j] is the high byte: 0x21 then 0x10 gives
                // 0x2110 = 8464 with BitConverter on little-endian hardware.
                byte[] data = { resp[j + 1], resp[j], 0x00, 0x00 };
                masout[i] = BitConverter.ToUInt32(data, 0);
                i = i + 1;
            }

            return masout;
        }

        // Конвертация ответов посылок 14
        protected virtual Int32[] ConvertToInt(byte[] resp, Int32 startbyte, Int32 lastbyte)
        {
            Int32[] masout = new Int32[100];
            Int32 i = 0;
            
            for (Int32 j = startbyte; j < lastbyte; j = j + 2)
            {
                byte[] data = { resp[j + 1], resp[j] };
                // Same pairing but signed: 0xFF then 0xFE gives -2.
                masout[i] = BitConverter.ToInt16(data, 0);
                i = i + 1;
            }

            return masout;
        }

        protected virtual Int32[] ConvertToInt4Bytes(byte[] resp, Int32 startbyte, Int32 lastbyte)
        {
            Int32[] masout = new Int32[100];
            Int32 i = 0;

            for (Int32 j = startbyte; j < lastbyte; j = j + 4)
            {
                // Four bytes, most significant first: 0x00, 0x00, 0x01, 0x00 gives 256.
                byte[] data = { resp[j + 3], resp[j + 2], resp[j + 1], resp[j] };
                masout[i] = BitConverter.ToInt32(data, 0);
                i = i + 1;
            }

            return masout;
        }

        // Статический метод по созданию устройства по названию модели, входной параметр - модель устройства (param), возращаемое значение - объект класса (допускается null). 
        // Поддерживаемые значения param: "Laser - PM", "Laser - SM", "Laser - 2µm", "Laser - DFB".
        public static BaseAmplifier CreateAmplifier(string param)
        {
            // Matching is exact and case-sensitive; any other string, null included, returns null,
            // so the result must be checked before use.
            if (param == "Laser - PM")
            {
                return new Lasernamespace.Laser("Laser - PM");
            }

            if (param == "Laser - SM")
            {
                return new Lasernamespace.Laser("Laser - SM");
            }

            if (param == "Laser - 2µm")
            {
                return new Lasernamespace.Laser("Laser - 2µm");
            }

            if (param == "Laser - DFB")
            {
                // Only the DFB model maps to Laser_DFB; the other three share Lasernamespace.Laser
                // and differ only in the name passed in.
                return new Laser_GUI_.Classes.Laser_DFB();
            }

            return null;
        }
    } // end abstract class

    // Коэффициенты калибровки y = a*x^2 + b*x + c
    public struct Calibration
    {
        public float a;
        public float b;
        public float c;
    }

    // Текущее состояние устройства
    public struct DeviceStatus
    {
        public float InputPower;
        public float OutputPower980Preamplifier;
        public float OutputPower;
        public float OutputPower2;
        public float PumpPower;
        public float PumpCurrent;
        public float Pump2Current;
        public float PumpTECCurrent;
        public float PreAmpCurrent;
        public float PumpTemperature;
        public float CoreTemperature;
        public ushort SytemAlarm;
        public string SytemAlarmMsg;
        public float Voltage;
        public float TECTempR;
        public float TECTempC;
        public float TECVoltage;
        public float MCUTemp;
    }

    // Настройки устройства
    public struct PnSn
    {
        public string Sn;
        public string Pn;
        public float ModelPower;
        public string WorkMode;
        public string WorkMode2;
        public bool PumpState;
        public float OutPutPowerTarget;
        public float OutPutPowerTarget2;
        public float OutPutPumpCurrentACC;
        public float OutPutPumpCurrentACC2;
        public float PowerThresholPumpModeSetting;
        public float SubDmb;
        public float TempCurrent;
        /// <summary>
        /// Both power limits also set the window that calculateCalubrationX uses to pick a root.
        /// </summary>
        public float MaxPowerLimit;
        public float MinPowerLimit;
        public float MaxCurrentLimit;
        public float MinCurrentLimit;
        public float MaxGain;
        public float MinGain;
        public float CurrentThreshold;
        public float MaxDAC;
        public float CurrentThreshold2;
        public float MaxDAC2;
        public float MaxPrePumpCurrent;
        public float MaxPrePumpDAC;
        public float MaxPrePumpTECCurrent;
        public float MaxPrePumpTECDAC;
        public float InputPowerLOSThreshold;
        public float OutputPowerLOSThreshold;
        public float NoOpticalPowerThreshold;
        public float ModuleTempLowThreshold;
        public float ModuleTempHighThreshold;
        public float PumpTempLowThreshold;
        public float PumpTempHighThreshold;
        public float TECResistance;
    }
}
