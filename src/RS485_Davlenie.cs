/*
 * Configures a six-row RS485 item named "Давление" with read command 0x0B and write command 0x0A
 * and a 23-byte receive buffer, and starts each row disabled, with an empty comment and zero
 * values.
 */
using System.Windows.Forms;

namespace ARM
{
    class RS485_Davlenie : RS485
    {
        public RS485_Davlenie()
        {
            count = 6;
            length = 23;
            CommandForRead = 0x0B;
            CommandForWrite = 0x0A;
            Name = "Давление";
            Table = new TableStract[count];
            _LengthOfRead = 3;
            _LengthOfWrite = 29;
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
