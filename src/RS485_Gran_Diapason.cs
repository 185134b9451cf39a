/*
 * Describes sixteen settings rows that are read with command 0x09 and written with 0x08. It uses a
 * 63-byte reply buffer with read and write lengths of 3 and 3 * 23 = 69, and every row starts
 * disabled, blank and zero.
 */
using System.IO.Ports;
using System.Windows.Forms;

namespace ARM
{
    class RS485_Gran_Diapason : RS485
    {
        public RS485_Gran_Diapason()
        {
            // Таблица настроек
            count = 16;
            length = 63;
            CommandForRead = 0x09; CommandForWrite = 0x08;
            Name = "Границы диапазонов";
            Table = new TableStract[count];
            _LengthOfRead = 3; _LengthOfWrite = 3 * 23;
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
    }
}
