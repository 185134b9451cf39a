/*
 * Sets up a base RS485 reader for a two-row parameter with read command 0x1D and write command
 * 0x1C, a 7-byte reply buffer and a 13-byte write length. The constructor also blanks every row,
 * and all packet handling is inherited unchanged.
 */
using System.Windows.Forms;

namespace ARM
{
    class RS485_Diametr_Truby : RS485
    {
        public RS485_Diametr_Truby()
        {
            count = 2;
            length = 7;
            CommandForRead = 0x1D;
            CommandForWrite = 0x1C;
            Name = "Диаметр трубы";
            Table = new RS485.TableStract[count];
            _LengthOfRead = 3;
            _LengthOfWrite = 13;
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
