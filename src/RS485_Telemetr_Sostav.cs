/*
 * Reads a gas composition record from a device over RS485, derives one extra value from it and
 * shows the rows in their text boxes. GetPacketForRead sends a four-byte request to the address
 * typed in row 1. SetByte keeps the last 42 bytes and calls SetPacket when the read command is at
 * index 0 or the write command is at index 31. SetPacket decodes a full reply into eight four-byte
 * values plus a weighted sum, or a short reply into a single status byte. ShowValues then formats
 * the rows to suit Right.
 */
using System;
using System.Windows.Forms;

namespace ARM
{
    class RS485_Telemetr_Sostav : RS485
    {
        /// <summary>
        /// Result of isRight2 for the last reply. SetPacket decodes 1 as the full layout and any
        /// other positive value as the short one.
        /// </summary>
        int Right = 0;
        /// <summary>
        /// One coefficient for each of rows 3 to 10, in row order. SetPacket multiplies each row's
        /// value by its coefficient to build the sum.
        /// </summary>
        readonly double[] P = { 0.7166, 1.356, 2.01, 2.69, 3.457, 1.2503, 1.977, 1.429, 1.2928 };
        public RS485_Telemetr_Sostav()
            : base()
        {
            count = 12;
            length = 42;//Длина пакета
            // The short reply occupies the last 11 bytes of the window, starting at index 31.
            length2 = 11;
            Name = "Состав газа(Телеметр.)";
            CommandForRead = 0x2C;
            CommandForWrite = 0x2B;
            Table = new TableStract[count];
            _LengthOfRead = 4;
            _LengthOfWrite = 42;
            channelNumber = 1;//Код канала по умолчанию
            StartNumber = 3;
            Packet = new byte[length];

            //Обнуляем таблицу
            for (int i = 0; i < count; i++)
            {
                Table[i].Enable = false;
                Table[i].Comment = "";
                Table[i].Read = 0;
                Table[i].Write = 0;
                Table[i].Value = 0;
            }

        }

        //Отображает значения из таблицы в полях ввода
        protected override void ShowValues()
        {
            if (Table[0].Enable) Table[0].RtextBox.Enabled = true;
            if (Table[1].Enable && Table[1].Read != 0)
            {
                Table[1].RtextBox.Text = Table[1].Value.ToString();
                Table[1].RtextBox.Enabled = true;
            }
            if (Table[2].Enable && Table[2].Read != 0)
            {
                Table[2].RtextBox.Text =Convert.ToDateTime(Table[2].Value).ToString();
                Table[2].RtextBox.Enabled = true;
            }
            if (Table[3].Enable && Table[3].Read != 0)
            {
                if (Right == 2)
                {
                    // In the short layout row 3 is a status byte: 0 prints one message and any
                    // other value prints another.
                    if (Convert.ToInt32(Table[3].Value) == 0)
                    {
                        Table[3].RtextBox.Text = "Норма";
                    }
                    else
                    {
                        Table[3].RtextBox.Text = "Нет доступа";
                    }

                }
                else
                {
                    Table[3].RtextBox.Text = Convert.ToDouble(Table[3].Value).ToString("F03");
                }
                Table[3].RtextBox.Enabled = true;
            }
          
            for (int i = 4; i < count; i++)
                if (Table[i].Enable && Table[i].Read != 0)
                {
                    Table[i].RtextBox.Text = Convert.ToDouble(Table[i].Value).ToString("F03");
                    Table[i].RtextBox.Enabled = true;
                }

        }

        public override bool SetPacket()
        {
            Right = isRight2();
            if (Right > 0)
            {
                double summ=0;
                DateTime time;
                if (Right == 1)//Тип 1
                {
                    if (Table[1].Enable)
                    {
                        Table[1].Value = Packet[1];
                    }
                   
                    time = new DateTime(BcdToByte(Packet[3]) + 2000, BcdToByte(Packet[4]), BcdToByte(Packet[5]), BcdToByte(Packet[6]), BcdToByte(Packet[7]), BcdToByte(Packet[8]));
                    if(Table[2].Enable)Table[2].Value = time;

                    for (int i = 3; i < count; i++)
                    {
                        // Rows 3 to 11 are zeroed first, so disabled rows count as 0 in the
                        // weighted sum below and no value from an earlier reply is kept.
                        Table[i].Value = 0;
                    }
                    for (int i = 3; i < count-1; i++)
                    {
                        if (Table[i].Enable)
                        {
                            // Offsets 9, 13, ... 37 for rows 3 to 10, four bytes each. The last
                            // value ends at index 40, inside the 42-byte window.
                            Table[i].Value = GetParamFromPacketIEE(ref Packet, (i - 3) * 4 + 9);
                        }
                        summ += Convert.ToDouble(Table[i].Value) * P[i-3];
                    }
					// Row 11 is always computed, even when disabled, as the weighted sum of rows 3
					// to 10 times a fixed factor.
					Table[count-1].Value = 0.009317800000000001 * summ;
                }
                else//Тип 2
                {
                    if (Table[1].Enable)
                    {
						
						// Short-layout offsets are the full ones shifted by length - length2 = 31.
						Table[1].Value = Packet[length - length2  + 1];
                    }
                    time = new DateTime(BcdToByte(Packet[length - length2 + 3]) + 2000, BcdToByte(Packet[length - length2 + 4]), BcdToByte(Packet[length - length2 + 5]), BcdToByte(Packet[length - length2 + 6]), BcdToByte(Packet[length - length2 + 7]), BcdToByte(Packet[length - length2 + 8]));
                    if(Table[2].Enable)Table[2].Value = time;
                    if (Table[3].Enable)
                    {
                        Table[3].Value = Packet[length - length2 + 9];
                    }
                    // The short layout carries no values, so rows 4 to 11 become 0 whether enabled
                    // or not.
                    for (int i = 4; i < count; i++)
                    {
                        Table[i].Value = 0;
                    }
                }
                isRead = true;
                ShowValues();
                ClearBuf();
                return true;
            }
            else return false;
        }

        public override bool SetByte(byte Buf)
        {
            //Сдвигаем принятый пакет
            for (int i = 0; i < length-1; i++)
            {
                // Each byte shifts the window left by one. The full reply is matched by the read
                // command at index 0, the short one by the write command at index 31.
                Packet[i] = Packet[i + 1];
            }
            //Приняли из порта байт и поместили его последним в массив
            Packet[length-1] = Buf;
            //Массив готов, файл создан, осталось определить момент когда буфер примет определённые значения в определённом порядке.
            //Данный момент наступает когда первый байт в буфере будет равен CommandForRead.
            if (Packet[0] == CommandForRead || Packet[length- length2] == CommandForWrite) return SetPacket();
            else return false;
        }

        public override byte[] GetPacketForRead()
        {
            #region Реакция на чтение параметров состава газа
            byte[] Buf = new byte[_LengthOfRead];
            byte sum = 0;
            isRead = false;
            //Формируем пакет запроса
            Buf[0] = CommandForRead;
            try
            {
                // Unlike the other readers the address comes from row 1's text box. Text that is
                // not a number from 0 to 255 falls back to 0xFF.
                Buf[1] = Convert.ToByte(Table[1].RtextBox.Text);
            }
            catch
            {
                Buf[1] = 0xFF;
            }
            Buf[2] = channelNumber;
            //Считаем контрольную сумму
            for (int i = 0; i < _LengthOfRead - 1; i++)
            {
                sum += Buf[i];
            }
            // Two's complement of the byte sum, so all four bytes add up to 0 modulo 256.
            sum = (byte)~sum;
            sum++;
            Buf[_LengthOfRead - 1] = sum;
            return Buf;
            #endregion
        }

        public override byte[] GetPacketForWrite()
        {
            return null;
        }
    }
}
