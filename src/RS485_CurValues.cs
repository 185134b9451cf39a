/*
 * Polls a device over RS485 for a set of current readings and shows them in the table's text
 * boxes. GetPacketForRead builds a four-byte request. Each received byte then goes to SetByte,
 * which keeps the last 38 bytes in a sliding window and calls SetPacket when the read command byte
 * sits at the start of the window or at the start of its last 15 bytes. SetPacket decodes that
 * layout into Table, keeps the layout in Right and then calls ShowValues, which formats each
 * enabled row to suit that layout.
 */
using System;
using System.Windows.Forms;

namespace ARM
{
    class RS485_CurValues : RS485
    {
        /// <summary>
        /// Result of isRight2 for the last reply. SetPacket decodes 1 as the full layout and any
        /// other positive value as the short layout, and ShowValues tests for 1 and 2.
        /// </summary>
        int Right = 0;
        public RS485_CurValues()
            : base()
        {
            count = 10;
            // length is the full reply size and length2 the short reply size. The short reply is
            // matched in the last length2 bytes of the window, starting at index 38 - 15 = 23.
            length = 38;
            length2 = 15;
            CommandForRead = 0x28;
            Name = "Текущие значения";
            Table = new TableStract[count];
            _LengthOfRead = 4;
            _LengthOfWrite = 4;
            channelNumber = 1;//Код канала по умолчанию
            StartNumber = 0;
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
            for (int i = 0; i < 3; i++)
                if (Table[i].Enable && Table[i].Read != 0)
                {
                    // Rows 0 to 2 hold whole numbers (the address byte and two combined counters)
                    // and are shown as integers.
                    Table[i].RtextBox.Text = Convert.ToInt32(Table[i].Value).ToString();
                    Table[i].RtextBox.Enabled = true;
                }
            for (int i = 3; i < count; i++)
                if (Table[i].Enable && Table[i].Read != 0)
                {
                    try
                    {
                        Table[i].RtextBox.Text = Convert.ToDouble(Table[i].Value).ToString(FormatStr);
                        
                    }
                    catch
                    {
                        Table[i].RtextBox.Text = Table[i].Value.ToString();
                    }
                    Table[i].RtextBox.Enabled = true;
                }
            // In the short layout a state value of 4 replaces the number written by the loop above
            // with a text message.
            if (Table[4].Enable && Table[4].Read != 0 && Right == 2 && Convert.ToByte(Table[4].Value)==4)//Состояние памяти
            {
                Table[4].RtextBox.Text = "Канал отключен";
                Table[4].RtextBox.Enabled = true;
            }
            if (Right == 1)
            {
                // In the full layout rows 8 and 9 hold whole hours plus hundredths (see
                // SetPacket), so the numeric text written above is replaced here.
                for (int i = 8; i < 10; i++)
                {
                    if (Table[i].Enable && Table[i].Read != 0)
                    {
                        // Hours.minutes is shown as "h:mm". For example, 258.15 shows as 258:15,
                        // and 258.05 as 258:05.
                        Table[i].RtextBox.Text = ((int)Math.Floor(Convert.ToDouble(Table[i].Value))).ToString() +":" + Convert.ToInt32((Convert.ToDouble(Table[i].Value) - Math.Floor(Convert.ToDouble(Table[i].Value)))*100).ToString("00");
                        Table[i].RtextBox.Enabled = true;
                    }
                }
            }
        }

        public override bool SetPacket()
        {
            Right = isRight2();
            if (Right > 0)
            {
                // Scratch bytes for BitConverter.ToInt32. Only bytes 0 and 1 are ever filled, so
                // on a little-endian machine the result is a 16-bit value from 0 to 65535.
                byte[] Z = new byte[4];
                Z[0] = 0;
                Z[1] = 0;
                Z[2] = 0;
                Z[3] = 0;
                DateTime time;
                if (Right == 1)//Тип 1
                {
                    if (Table[0].Enable)
                    {
                        Table[0].Value = Packet[1];
                    }
                    if (Table[1].Enable)
                    {
                        // The two BcdToByte results are joined as high * 100 + low, so results 12
                        // and 34 give 1234.
                        Table[1].Value = Convert.ToInt32(BcdToByte(Packet[3]) * 100 + BcdToByte(Packet[4]));
                    }
                    if (Table[2].Enable)
                    {
                        Table[2].Value = Convert.ToInt32(BcdToByte(Packet[5]) * 100 + BcdToByte(Packet[6]));
                    }
                    // Bytes 7 to 12 are the year since 2000, month, day, hour, minute and second.
                    // The DateTime is built even when row 3 is disabled, and an out-of-range field
                    // throws out of SetPacket and SetByte.
                    time = new DateTime(BcdToByte(Packet[7]) + 2000, BcdToByte(Packet[8]), BcdToByte(Packet[9]), BcdToByte(Packet[10]), BcdToByte(Packet[11]), BcdToByte(Packet[12]));
                    if(Table[3].Enable)Table[3].Value = time;
                    for (int i = 4; i < 8; i++)
                    {
                        if (Table[i].Enable)
                        {
                            // Rows 4 to 7 take four-byte values at offsets 13, 17, 21 and 25.
                            Table[i].Value = GetParamFromPacketIEE(ref Packet, (i - 4) * 4 + 13);
                        }
                    }
                    if (Table[8].Enable)
                    {
                        // Packet[31] is the high byte and Packet[32] the low byte of the whole
                        // part, and Packet[30] adds hundredths: bytes 0x01, 0x02 and 15 give 258 +
                        // 0.15 = 258.15.
                        Z[0] = Packet[32];
                        Z[1] = Packet[31];
                        Table[8].Value = Convert.ToDouble(BitConverter.ToInt32(Z, 0) + Packet[30] * 0.01);
                        // Z is cleared before row 9 reuses it.
                        for (int i = 0; i < 4; i++)
                        {
                            Z[i] = 0;
                        }
                    }
                    if (Table[9].Enable)
                    {
                        Z[0] = Packet[36];
                        Z[1] = Packet[35];

                        Table[9].Value = Convert.ToDouble(BitConverter.ToInt32(Z, 0) + Packet[34] * 0.01);
                    }
                }
                else//Тип 2
                {
                    if (Table[0].Enable)
                    {
                        // The short layout starts at index length - length2 = 23. Rows 0 to 3 use
                        // the full layout's offsets 1 and 3 to 12 shifted by 23, and row 4 takes
                        // the state byte at offset 13.
                        Table[0].Value = Packet[length - length2  + 1];
                    }
                    if (Table[1].Enable)
                    {
                        Table[1].Value = Convert.ToInt32(BcdToByte(Packet[length - length2  + 3]) * 100 + BcdToByte(Packet[length - length2  + 4]));
                    }
                    if (Table[2].Enable)
                    {
                        Table[2].Value = Convert.ToInt32(BcdToByte(Packet[length - length2  + 5]) * 100 + BcdToByte(Packet[length - length2 + 6]));
                    }
                    time = new DateTime(BcdToByte(Packet[length - length2  + 7]) + 2000, BcdToByte(Packet[length - length2 + 8]), BcdToByte(Packet[length - length2 + 9]), BcdToByte(Packet[length - length2 + 10]), BcdToByte(Packet[length - length2 + 11]), BcdToByte(Packet[length - length2 + 12]));
                    if(Table[3].Enable)Table[3].Value = time;
                    if (Table[4].Enable)Table[4].Value = Packet[length - length2 + 13];
                    // The short layout carries no values for rows 5 to 9, so they are set to 0
                    // whether enabled or not.
                    for (int i = 5; i < count; i++)
                    {
                        Table[i].Value = 0;
                    }
                }
                ShowValues();
                ClearBuf();
                // isRead is set only after ShowValues has filled the text boxes.
                isRead = true;
                return true;
            }
            else return false;
        }

        public override bool SetByte(byte Buf)
        {
            //Сдвигаем принятый пакет
            for (int i = 0; i < length-1; i++)
            {
                // Each byte shifts the window left by one and drops the oldest byte, so a reply is
                // found wherever it begins in the stream.
                Packet[i] = Packet[i + 1];
            }
            //Приняли из порта байт и поместили его последним в массив
            Packet[length-1] = Buf;
            //Массив готов, файл создан, осталось определить момент когда буфер примет определённые значения в определённом порядке.
            //Данный момент наступает когда первый байт в буфере будет равен CommandForRead.
            if (Packet[0] == CommandForRead || Packet[length - length2] == CommandForRead ) return SetPacket();
            else return false;
        }

        public override byte[] GetPacketForRead()
        {
            #region Реакция на чтение текущих показаний
            //Реакция на запрос первых 3-х байт
            byte[] Buf = new byte[_LengthOfRead];
            byte sum = 0;
            isRead = false;
            //Формируем пакет запроса
            Buf[0] = CommandForRead;
            try
            {
                // The device address comes from row 0's text box. Text that is not a number from 0
                // to 255 falls back to 0xFF.
                Buf[1] = Convert.ToByte(Table[0].RtextBox.Text);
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
            // Two's complement of the byte sum, so all four bytes add to 0 modulo 256. For example
            // 0x28 + 0x05 + 0x01 = 0x2E, ~0x2E = 0xD1, plus 1 gives 0xD2, and 0x2E + 0xD2 = 0x100.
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
