/*
 * Decodes the 26-byte reply to read command 0x02 into seven table rows and shows the ones that are
 * enabled and readable. Rows 0 to 3 come from GetParamFromPacketIEE at offsets 2, 6, 10 and 14,
 * and row 4 comes from the single byte at 18. Rows 5 and 6 both receive one BCD date-time taken
 * from bytes 19 to 24.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace ARM
{
    class RS485_Mgn_Short : RS485
    {
        public RS485_Mgn_Short()
        {
            // Таблица настроек
            count = 7;
            length = 26;
            CommandForRead = 0x02;
            Name = "Значения";
            Table = new TableStract[count];
            _LengthOfRead = 3; _LengthOfWrite = 3;
            channelNumber = 1;
            StartNumber = 0;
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
        // Формирование таблицы настроек
        public override bool SetPacket()
        {
            if (isRight())
            {
                if (Table[0].Enable) Table[0].Value = GetParamFromPacketIEE(ref Packet, 2);
                if (Table[1].Enable) Table[1].Value = GetParamFromPacketIEE(ref Packet, 6);
                if (Table[2].Enable) Table[2].Value = GetParamFromPacketIEE(ref Packet, 10);
                if (Table[3].Enable) Table[3].Value = GetParamFromPacketIEE(ref Packet, 14);
                if (Table[4].Enable) Table[4].Value = Convert.ToSingle(Packet[18]);
                // The BCD year is counted from 2000.
                DateTime DT1 = new DateTime(BcdToByte(Packet[19]) + 2000, BcdToByte(Packet[20]), BcdToByte(Packet[21]), BcdToByte(Packet[22]), BcdToByte(Packet[23]), BcdToByte(Packet[24]));
                // Both rows hold the whole date-time; row 5 displays only the date and row 6 only
                // the time.
                if (Table[5].Enable) Table[5].Value = DT1;
                if (Table[6].Enable) Table[6].Value = DT1;

                // count - 2 covers rows 0 to 4, which are shown with plain ToString; the two
                // date-time rows are formatted separately below.
                for (int i = 0; i < count - 2; i++)
                {
                    if (Table[i].Enable && Table[i].Read != 0)
                    {
                        Table[i].RtextBox.Text = Table[i].Value.ToString();
                        Table[i].RtextBox.Enabled = true;
                    }
                }
                if (Table[5].Enable && Table[5].Read != 0)
                {
                    // MMMM writes the month name of the current culture.
                    Table[5].RtextBox.Text = Convert.ToDateTime(Table[5].Value).ToString("yyyy MMMM dd");
                    Table[5].RtextBox.Enabled = true;
                }
                if (Table[6].Enable && Table[6].Read != 0)
                {
                    Table[6].RtextBox.Text = Convert.ToDateTime(Table[6].Value).ToString("T");
                    Table[6].RtextBox.Enabled = true;
                }
                // isRead marks a completed read. A rejected buffer leaves Table unchanged and
                // returns false.
                ClearBuf(); isRead = true;
                return true;
            }
            else return false;
        }
        // Формирование пакета записи
        public override byte[] GetPacketForWrite()
        {
            return null;
        }
    }
}
