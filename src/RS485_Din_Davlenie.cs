using System;
using System.Windows.Forms;

namespace ARM
{
    /* Динамические параметры (давление)*/
    class RS485_Din_Davlenie : RS485
    {
        /// <summary>
        /// Установка номера входа
        /// </summary>
        public string SetObject { set { Table[1].RtextBox.Text = value; } }

        public RS485_Din_Davlenie()
        {
            // Slots 0 and 1 are handled separately; slots 2..6 are five four-byte floats from the
            // reply.
            count = 7;//Количество параметров
            // Fits bytes 0-2, five floats at offsets 3 to 22, and one final byte at 23.
            length = 24;//Длина массива
            CommandForRead = 47;//Комманда для получения данных от прибора (команда - запрос давления)
            CommandForWrite = 46;//Команда для записи данных в прибор(пока не работает, заглушена)
            Name = "Давление";//Имя этого класса
            Table = new TableStract[count];//Инициализация массива табличного представления
            _LengthOfRead = 4;		// Длина входного массива в байтах
            _LengthOfWrite = 30;	// Длина выходного массива в байтах
            channelNumber = 1;	// Если еще нет данных, номер входа равен 1
			StartNumber = 1;		// Начальный номер параметра
            // Создание буфера для принятого пакета
            Packet = new byte[length];
            // Приготовления перед началом работы
            for (int i = 0; i < count; ++i)
            {
                Table[i].Enable = false;
                Table[i].Comment = "";
                Table[i].Read = 0;
                Table[i].Write = 0;
                Table[i].Value = 0;
            }
        }

        #region Implement Function

        protected override void ShowValues()
        {
            if (Table[0].Enable)
                Table[0].RtextBox.Enabled = true;
            if (Table[1].Enable && Table[1].Read != 0)
            {
                // The reply carries a zero-based input number. +1 shows it as the user types it,
                // and GetPacketForRead subtracts 1 again.
                Table[1].RtextBox.Text = (Convert.ToByte(Table[1].Value) + 1).ToString();
                Table[1].RtextBox.Enabled = true;
            }
            if (Table[2].Enable && Table[2].Read != 0)
            {
                // 0 selects кг/см2; any other value selects МПа.
                if (Convert.ToDouble(Table[2].Value) == 0)
                    Table[2].RtextBox.Text = "кг/см2";
                else
                {
                    Table[2].RtextBox.Text = "МПа";
                }
                Table[2].RtextBox.Enabled = true;
            }
            if (Table[3].Enable && Table[3].Read != 0)
            {
                if (Convert.ToDouble(Table[3].Value) == 0)
                    Table[3].RtextBox.Text = "ДД откл.";
                else
                {
                    Table[3].RtextBox.Text = "ДД вкл.";
                }
                Table[3].RtextBox.Enabled = true;
            }
            for (int i = 4; i < count; ++i)
                if (Table[i].Enable && Table[i].Read != 0)
                {
                    Table[i].RtextBox.Text = Convert.ToDouble(Table[i].Value).ToString("F03");
                    Table[i].RtextBox.Enabled = true;
                }
        }
        public override bool SetPacket()
        {
            if (isRight())
            {
                if (Table[1].Enable)///Номер канала
                {
                    // Byte 2 of the reply is the zero-based input number.
                    Table[1].Value = Packet[2];
                }
                for (int i = 2; i < count; ++i)
                {
                    if (Table[i].Enable)
                    {
                        // Offsets 3, 7, 11, 15, 19 for i = 2..6.
                        Table[i].Value = GetParamFromPacketIEE(ref Packet, (i - 2) * 4 + 3);
                    }
                }
                isRead = true;
                ShowValues();
                // Every field has been copied out of Packet before ClearBuf is called.
                ClearBuf();
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Функция возвращает данные для отсылки от этой группы
        /// </summary>
        public override byte[] GetPacketForRead()
        {
            byte[] Mass = new byte[this._LengthOfRead];
            byte tmp = 0;
            // Stays false until a later SetPacket succeeds.
            isRead = false;
            Mass[0] = channelNumber;
            Mass[1] = CommandForRead;
            
            try
            {
                // Text "0" parses to 0 and the decrement wraps it to 255, so the range check
                // returns null. Unparsable or over-255 text drops to the catch and means input 1.
                Mass[2] = Convert.ToByte(Table[1].RtextBox.Text); // Номер входа, где расположен датчик
                --Mass[2];
            }
            catch
            {
                Mass[2] = 0;
            }
            // Mass[2] is a byte, so only the upper bound can ever trip.
            if ((Mass[2] < 0) || (Mass[2] > 15))
                return null;
            for (int i = 0; i < _LengthOfRead - 1; ++i)
            {
                tmp += Mass[i];
            }
            // Two's complement of the byte sum, so all four bytes add to 0 mod 256. Example:
            // channel 1, command 47, input "3": sum 1+47+2=50, checksum 206, 50+206=256.
            tmp = (byte)~tmp;
            ++tmp;
            Mass[_LengthOfRead - 1] = tmp;
            return Mass;
        }
        /// <summary>
        /// Функция возвращает данные для отсылки от этой группы
        /// </summary>
        public override byte[] GetPacketForWrite()
        {
            return null;
            
        }
        #endregion
    }
}
