/*
 * Decodes a 38-byte reply to read command 1. It holds seven big-endian floats at bytes 2 to 29,
 * two single-byte integers at bytes 30 and 31, and the checksum at byte 37; bytes 32 to 36 are not
 * read. Requests use the base three-byte layout.
 */
using System;
using System.Windows.Forms;

namespace ARM
{
    class RS485_GFG_Mgn_Old : RS485
    {
        public RS485_GFG_Mgn_Old()
        {
            count = 9;
            length = 38;
            CommandForRead = 0x1;            
            Name = "Мгновенные значения GFG";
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

        public override bool SetPacket()
        {
            if (isRight())
            {
                // Offsets step by 4 from byte 2, the same layout as the base loop with StartNumber
                // 0. The last two entries differ because they are raw bytes, not floats.
                if (Table[0].Enable) Table[0].Value = GetParamFromPacketIEE(ref Packet, 2);
                if (Table[1].Enable) Table[1].Value = GetParamFromPacketIEE(ref Packet, 6);
                if (Table[2].Enable) Table[2].Value = GetParamFromPacketIEE(ref Packet, 10);
                if (Table[3].Enable) Table[3].Value = GetParamFromPacketIEE(ref Packet, 14);
                if (Table[4].Enable) Table[4].Value = GetParamFromPacketIEE(ref Packet, 18);
                if (Table[5].Enable) Table[5].Value = GetParamFromPacketIEE(ref Packet, 22);
                if (Table[6].Enable) Table[6].Value = GetParamFromPacketIEE(ref Packet, 26);
                if (Table[7].Enable) Table[7].Value = Convert.ToInt32(Packet[30]);
                if (Table[8].Enable) Table[8].Value = Convert.ToInt32(Packet[31]);
                ShowValues();
                ClearBuf();
                isRead = true;
                return true;
            }
            return false;
        }
        public override byte[] GetPacketForWrite()
        {
            // No write frame is built here: the method returns null and leaves isWrite set.
            isWrite = true;
            return null;
        }
    }
}
