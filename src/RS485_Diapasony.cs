/*
 * Describes seven settings rows that are read with command 0x19 and written with 0x18. It uses a
 * 27-byte reply buffer with read and write lengths of 3 and 33, and every row starts disabled,
 * blank and zero.
 */
using System.IO.Ports;
using System.Windows.Forms;

namespace ARM
{
    class RS485_Diapasony : RS485
    {
        public RS485_Diapasony()
        {
            // Таблица настроек
            count = 7;
            length = 27;
            CommandForRead = 0x19;CommandForWrite = 0x18;
            Name = "Диапазоны";
            Table = new TableStract[count];
            _LengthOfRead = 3; _LengthOfWrite = 33;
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
