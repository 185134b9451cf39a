/*
 * Sets up a base RS485 reader for 25 rows with read command 0x15 and write command 0x14, a 99-byte
 * reply buffer and a 105-byte write length. The constructor only fills these fields and blanks
 * every row, leaving packet handling to the base class.
 */
using System.Windows.Forms;

namespace ARM
{
    class RS485_Koef_Approx916:RS485
    {
        public RS485_Koef_Approx916()
        {
            count = 25;
            length = 99;
            CommandForRead = 0x15;
            CommandForWrite = 0x14;
            Name = "Коэффициенты аппроксимации 9-16";
            Table = new RS485.TableStract[count];
            _LengthOfRead = 3;
            _LengthOfWrite = 105;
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
