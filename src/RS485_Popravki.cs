/*
 * Uses the base frames unchanged. Command 0x17 reads entries 1 to 4 as big-endian floats from a
 * 19-byte reply, and command 0x16 sends them at offsets 8 to 20 of a 25-byte write frame.
 */
using System.Windows.Forms;

namespace ARM
{
    class RS485_Popravki : RS485
    {
        public RS485_Popravki()
        {
            count = 5;
            length = 19;
            Name = "Поправки";
            CommandForRead = 0x17;
            CommandForWrite = 0x16;
            Table = new TableStract[count];
            _LengthOfRead = 3;
            _LengthOfWrite = 25;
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
