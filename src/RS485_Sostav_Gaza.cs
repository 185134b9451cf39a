/*
 * Sets up ten settings rows that are read with command 0x1B and written with 0x1A. It uses a
 * 39-byte reply buffer with read and write lengths of 3 and 3 * 15 = 45, and every row starts
 * disabled, blank and zero.
 */
using System.IO.Ports;
using System.Windows.Forms;

namespace ARM
{
    class RS485_Sostav_Gaza : RS485
    {
        public RS485_Sostav_Gaza()
        {
            // Таблица настроек
            count = 10;
            length = 39;
            Name = "Состав газа";
            CommandForRead = 0x1B; CommandForWrite = 0x1A;
            Table = new TableStract[count];
            _LengthOfRead = 3; _LengthOfWrite = 3 * 15;
            channelNumber = 1;
            StartNumber = 1;
            Packet = new byte[length];
            for (int i = 0; i < count; i++)
            {
                Table[i].Enable = false;
                Table[i].Comment = "";
                Table[i].Read = 0;
                Table[i].Write = 0;
                Table[i].Value = 0;
            }
        }
        // Формирование пакета записи
        public override byte[] GetPacketForWrite()
        {
            return null;
        }
    }
}
