// Stand-in for Unicon.Common.Connection.Queries.Query from the outside library Unicon.Common (no registry
// serves it): one Modbus request, its RTU frame (ToBytes), the check of the answer (CheckError) and the
// data taken from the answer, written from the callers in SYREDOR.MBServer.Modbus and SYREDOR.Devices.Device.
using System;

namespace Unicon.Common.Connection.Queries
{
    public class Query
    {
        public string name;
        /// <summary>Modbus address of the device.</summary>
        public byte device;
        /// <summary>The object that placed the query (read by the exchange log).</summary>
        public object deviceObj;
        /// <summary>Modbus function: 1, 2 read bits; 3, 4, 18 read words; 5 write a bit; 6, 16 write words.</summary>
        public byte func;
        public ushort priority;
        public ushort dataStart;
        public TimeSpan raiseSpan;
        public bool bCycle;
        public bool bDelete;
        public bool bSuspend;
        public bool bSuspendByCycle;
        public DateTime creationTime;
        /// <summary>Words to write (functions 5, 6, 16); for function 5 a non-zero word switches the bit on.</summary>
        public ushort[] writeBuffer;
        /// <summary>Data bytes of the last answer, as sent (for bit reads each byte pair is swapped, see SetReadBitsBuffer).</summary>
        public byte[] readBuffer = new byte[0];
        /// <summary>Number of words, or of bits when isReadBits is set.</summary>
        public int globalSize;
        /// <summary>For functions 1 and 2: globalSize counts bits; otherwise a bit read covers globalSize words (16 bits each).</summary>
        public bool isReadBits;
        public int fail;
        public bool error;
        public string errMessage;
        /// <summary>Attempts per exchange.</summary>
        public int countOfMaxRequest = 1;
        /// <summary>Data bytes moved by the last exchange.</summary>
        public int loadedBytes;

        private int BitCount => this.isReadBits ? this.globalSize : this.globalSize * 16;

        /// <summary>Fills what the query can derive before it is queued.</summary>
        public void CheckQuery()
        {
            if (this.globalSize == 0 && this.writeBuffer != null)
            {
                this.globalSize = this.writeBuffer.Length;
            }
            if (this.creationTime == default(DateTime))
            {
                this.creationTime = DateTime.Now;
            }
        }

        /// <summary>The Modbus RTU request frame, CRC16 included.</summary>
        public byte[] ToBytes()
        {
            byte[] body;
            switch (this.func)
            {
                case 1:
                case 2:
                    body = Pdu(this.BitCount);
                    break;
                case 5:
                    body = Pdu(this.writeBuffer[0] != 0 ? 0xFF00 : 0x0000);
                    break;
                case 6:
                    body = Pdu(this.writeBuffer[0]);
                    break;
                case 16:
                    body = new byte[7 + 2 * this.globalSize];
                    Array.Copy(Pdu(this.globalSize), body, 6);
                    body[6] = (byte)(2 * this.globalSize);
                    for (int i = 0; i < this.globalSize && i < this.writeBuffer.Length; i++)
                    {
                        body[7 + 2 * i] = Common.HIBYTE(this.writeBuffer[i]);
                        body[8 + 2 * i] = Common.LOBYTE(this.writeBuffer[i]);
                    }
                    break;
                default:
                    body = Pdu(this.globalSize);
                    break;
            }
            byte[] frame = new byte[body.Length + 2];
            Array.Copy(body, frame, body.Length);
            ushort crc = CRC16.CalcCrcFast(body, body.Length);
            frame[frame.Length - 2] = Common.HIBYTE(crc);
            frame[frame.Length - 1] = Common.LOBYTE(crc);
            return frame;
        }

        private byte[] Pdu(int value)
        {
            return new[]
            {
                this.device, this.func, Common.HIBYTE(this.dataStart), Common.LOBYTE(this.dataStart),
                Common.HIBYTE(value), Common.LOBYTE(value)
            };
        }

        /// <summary>Length of a correct answer to this query.</summary>
        internal int AnswerLength
        {
            get
            {
                switch (this.func)
                {
                    case 1:
                    case 2:
                        return 5 + (this.BitCount + 7) / 8;
                    case 5:
                    case 6:
                    case 16:
                        return 8;
                    default:
                        return 5 + 2 * this.globalSize;
                }
            }
        }

        /// <summary>
        /// True when the RTU answer is a correct reply to this query. Otherwise errMessage tells why:
        /// no or short answer, wrong CRC, an exception answer (function | 0x80), another device or
        /// function, wrong length.
        /// </summary>
        public bool CheckError(byte[] answer)
        {
            if (answer == null || answer.Length < 5)
            {
                return this.Fault("Ответ неверной длины");
            }
            ushort crc = CRC16.CalcCrcFast(answer, answer.Length - 2);
            if (answer[answer.Length - 2] != Common.HIBYTE(crc) || answer[answer.Length - 1] != Common.LOBYTE(crc))
            {
                return this.Fault("Ошибка CRC");
            }
            if (answer[1] == (this.func | 0x80))
            {
                return this.Fault($"Устройство вернуло ошибку {answer[2]}: {ExceptionText(answer[2])}");
            }
            if (answer[0] != this.device || answer[1] != this.func)
            {
                return this.Fault("Ответ не на этот запрос");
            }
            if (answer.Length != this.AnswerLength)
            {
                return this.Fault("Ответ неверной длины");
            }
            this.errMessage = string.Empty;
            return true;
        }

        private bool Fault(string message)
        {
            this.errMessage = message;
            return false;
        }

        private static string ExceptionText(byte code)
        {
            switch (code)
            {
                case 1: return "недопустимая функция";
                case 2: return "недопустимый адрес данных";
                case 3: return "недопустимое значение данных";
                case 4: return "отказ устройства";
                default: return "неизвестная ошибка";
            }
        }

        /// <summary>Data bytes of a word read answer (empty after an error).</summary>
        public void SetReadWordsBuffer(byte[] answer)
        {
            this.readBuffer = this.DataOf(answer);
        }

        /// <summary>
        /// Data bytes of a bit read answer with each byte pair swapped, so that Common.TOWORDS(readBuffer)
        /// puts bit n into bit n%16 of word n/16 (empty after an error).
        /// </summary>
        public void SetReadBitsBuffer(byte[] answer)
        {
            byte[] data = this.DataOf(answer);
            Array.Resize(ref data, (data.Length + 1) / 2 * 2);
            Common.SwapArrayItems(ref data);
            this.readBuffer = data;
        }

        private byte[] DataOf(byte[] answer)
        {
            if (this.error || answer == null || answer.Length < 5)
            {
                return new byte[0];
            }
            byte[] data = new byte[Math.Min(answer[2], answer.Length - 5)];
            Array.Copy(answer, 3, data, 0, data.Length);
            return data;
        }

        public void CalcLoadedBytes3H(byte[] answer)
        {
            this.loadedBytes = this.DataOf(answer).Length;
        }

        public void CalcLoadedBytes16H(byte[] answer)
        {
            this.loadedBytes = this.error || answer == null || answer.Length < 8 ? 0
                : this.func == 16 ? 2 * Common.TOWORD(answer[4], answer[5]) : 2;
        }

        public Query Clone()
        {
            return (Query)this.MemberwiseClone();
        }
    }
}
