/*
 * Reads one numbered value. The request carries a 0-based index taken from the number typed into
 * Table[1]'s read box, and the reply carries that index back together with an IEEE float. The box
 * shows the index plus one, so the number stays 1-based for the user. Entry 0 takes part in
 * nothing, and no write frame is ever built.
 */
using System;
using System.Windows;
using System.Windows.Forms;

namespace ARM
{
    class RS485_Din_Diametr : RS485
    {
        public string SetObject
        {
            set
            {
                // Sets the text that the next GetPacketForRead parses as the number to request.
                Table[1].RtextBox.Text = value;
            }
        }
        public RS485_Din_Diametr()
        {
            count = 3;
            length = 8;
            CommandForRead = 0x36;
            CommandForWrite = 0x35;
            Name = "(Динам)Диаметр трубы";
            Table = new TableStract[count];
            _LengthOfRead = 4;
            _LengthOfWrite = 14;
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
        /// <summary>
        /// This method hides the base method instead of overriding it. SetPacket here uses this
        /// version, while base-class callers such as SetValues keep the base loop.
        /// </summary>
        protected void ShowValues()
        {
            if (Table[1].Enable && Table[1].Read != 0)
            {
                Table[1].RtextBox.Text = (Convert.ToByte(Table[1].Value) + 1).ToString();
                Table[1].RtextBox.Enabled = true;
            }
            if (Table[2].Enable && Table[2].Read != 0)
            {
                Table[2].RtextBox.Text = (Convert.ToDouble(Table[2].Value)).ToString(FormatStr);
                Table[2].RtextBox.Enabled = true;
            }
        }
        public override bool SetPacket()
        {
            if (isRight())
            {
                if (Table[1].Enable)
                {
                    // Reply layout: channel, command, the index at byte 2, the float at bytes 3 to
                    // 6 and the checksum at byte 7, eight bytes in all.
                    Table[1].Value = Packet[2];
                }
                if (Table[2].Enable)
                {
                    Table[2].Value = GetParamFromPacketIEE(ref Packet, 3);
                }
                ShowValues();
                ClearBuf();
                isRead = true;
                return true;
            }
            return false;
        }

        public override byte[] GetPacketForRead()
        {
            var Buffer = new byte[_LengthOfRead];
            byte LCR = 0;
            isRead = false;
            Buffer[0] = channelNumber;
            Buffer[1] = CommandForRead;
            try
            {
                // Text 1 sends index 0. Text that is not a number or is out of byte range sends 0.
                // Text 0 wraps to 255, which, like 17 and above, makes the method return null.
                Buffer[2] = (byte)(Convert.ToByte(Table[1].RtextBox.Text)-1);
            }
            catch
            {
                Buffer[2] = 0;
            }
            if (Buffer[2] < 0 || Buffer[2] >15) return null;
            else
            {
                for (int i = 0; i < _LengthOfRead - 1; i++)
                {
                    LCR += Buffer[i];
                }
                LCR = (byte)~LCR;
                LCR++;
                Buffer[_LengthOfRead - 1] = LCR;
                return (Buffer);
            }
        }

        public override byte[] GetPacketForWrite()
        {
            return null;
        }
    }
}
