/*
 * Decodes a 38-byte instant-values reply into ten rows once isRight accepts it. Rows 0–6 come from
 * GetParamFromPacketIEE at offsets 2, 6, …, 26 (2 + 4 × row), row 7 from byte 30, and rows 8 and 9
 * both from the date-time in bytes 31–36. ShowValues then writes the enabled, readable rows into
 * their read boxes.
 */
using System;
using System.Windows.Forms;

namespace ARM
{
    class RS485_Mgn_Old : RS485
    {
        /// <summary>
        /// Only a read command is set; GetPacketForWrite returns null.
        /// </summary>
        public RS485_Mgn_Old()
        {
            count = 10;
            length = 38;
            CommandForRead = 1;
            Name = "Мгновенные значения";
            Table = new TableStract[count];
            _LengthOfRead = 3;
            _LengthOfWrite = 3;
            channelNumber = 1;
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
        /// <summary>
        /// Rows 0–2 and 6 use the shared FormatStr and rows 3–5 use four decimals. Row 7 shows its
        /// plain value, and rows 8 and 9 show the date part and the time part of the same DateTime.
        /// </summary>
        protected override void ShowValues()
        {
            for (int i = 0; i < 3; i++)
            {
                if (Table[i].Enable && (Table[i].Read != 0))
                {
                    Table[i].RtextBox.Text = Convert.ToDouble(Table[i].Value).ToString(FormatStr);
                    Table[i].RtextBox.Enabled = true;
                }
            }
            for (int i = 3; i < 6; i++)
            {
                if (Table[i].Enable && (Table[i].Read != 0))
                {
                    Table[i].RtextBox.Text = Convert.ToDouble(Table[i].Value).ToString("F04");
                    Table[i].RtextBox.Enabled = true;
                }
            }
            if (Table[6].Enable && (Table[6].Read != 0))
            {   
                Table[6].RtextBox.Text = Convert.ToDouble(Table[6].Value).ToString(FormatStr);
                Table[6].RtextBox.Enabled = true;
            }
            if (Table[7].Enable && (Table[7].Read != 0))
            {
                Table[7].RtextBox.Text = Table[7].Value.ToString();
                Table[7].RtextBox.Enabled = true;
            }
            if (Table[8].Enable && (Table[8].Read != 0))
            {
                Table[8].RtextBox.Text = Convert.ToDateTime(Table[8].Value).ToString("dd.MM.yy");
                Table[8].RtextBox.Enabled = true;
            }
            if (Table[9].Enable && (Table[9].Read != 0))
            {
                Table[9].RtextBox.Text = Convert.ToDateTime(Table[9].Value).ToString("T");
                Table[9].RtextBox.Enabled = true;
            }
        }
        public override bool SetPacket()
        {
            if (isRight())
            {
                DateTime dt=new DateTime();
                if (Table[0].Enable) Table[0].Value = GetParamFromPacketIEE(ref Packet, 2);
                if (Table[1].Enable) Table[1].Value = GetParamFromPacketIEE(ref Packet, 6);
                if (Table[2].Enable) Table[2].Value = GetParamFromPacketIEE(ref Packet, 10);
                if (Table[3].Enable) Table[3].Value = GetParamFromPacketIEE(ref Packet, 14);
                if (Table[4].Enable) Table[4].Value = GetParamFromPacketIEE(ref Packet, 18);
                if (Table[5].Enable) Table[5].Value = GetParamFromPacketIEE(ref Packet, 22);
                if (Table[6].Enable) Table[6].Value = GetParamFromPacketIEE(ref Packet, 26);
                // Row 7 holds the raw byte, stored as an int.
                if (Table[7].Enable) Table[7].Value = Convert.ToInt32(Packet[30]);
                // An invalid date in the reply makes the constructor throw. The empty catch then
                // leaves dt at its default value (01.01.0001 00:00:00), which rows 8 and 9 show.
                try
                {
                    dt = new DateTime(BcdToByte(Packet[31]) + 2000, BcdToByte(Packet[32]), BcdToByte(Packet[33]), BcdToByte(Packet[34]), BcdToByte(Packet[35]), BcdToByte(Packet[36]));
                }
                catch
                {
                }
                if (Table[8].Enable) Table[8].Value = dt;
                if (Table[9].Enable) Table[9].Value = dt;
                ShowValues();
                ClearBuf();
                isRead = true;
                return true;
            }
            else return false;
        }
        public override byte[] GetPacketForWrite()
        {
            return null;
        }
    }
}
