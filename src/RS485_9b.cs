using System;

namespace ARM
{
    /// <summary>
    /// One parameter of the 9-byte protocol. A frame is 55, channel, command, four value bytes and
    /// the two running sums that isRightSH checks over bytes 1 to 6. Type 'M' is the device float,
    /// any other type a big-endian IEEE single.
    /// </summary>
    class RS485_9b : RS485
    {
        public RS485_9b()
        {
            count = 1;
            length = 9;
            Name = "Параметр ПП";
            Table = new TableStract[count];
            _LengthOfRead = 9;
            _LengthOfWrite = 9;
            channelNumber = 1;
            StartNumber = 0;
            Packet = new byte[length];
            Table[0].Enable = false;
            Table[0].Comment = "";
            Table[0].Read = 0;
            Table[0].Write = 0;
            Table[0].Value = 0;
        }

        /// <summary>
        /// A read answer (1) stores and shows the value; a write answer (2) only completes the
        /// exchange.
        /// </summary>
        public override bool SetPacket()
        {
            int right = isRightSH();
            if (right < 0) return false;
            if (right == 1)
            {
                if (Table[0].Type == 'M') Table[0].Value = GetParamFromPacketMicroFloat(ref Packet, 3);
                else Table[0].Value = GetParamFromPacketIEE(ref Packet, 3);
                ShowValues();
            }
            isRead = true;
            ClearBuf();
            return true;
        }

        public override byte[] GetPacketForRead()
        {
            isRead = false;
            return MakeFrame(CommandForRead, new byte[4]);
        }

        public override byte[] GetPacketForWrite()
        {
            if (!LoadValuesForWrite()) return null;
            isRead = false;
            byte[] value = new byte[4];
            if (Table[0].Type == 'M')
            {
                value = BitConverter.GetBytes(Convert.ToSingle(Table[0].Value));
                ToMashine(ref value);
            }
            else SetParamToPacketIEE(ref value, 0, Convert.ToSingle(Table[0].Value));
            return MakeFrame(CommandForWrite, value);
        }

        /// <summary>
        /// The two sums run over the channel, the command and the value, as isRightSH checks them.
        /// </summary>
        private byte[] MakeFrame(byte command, byte[] value)
        {
            byte[] buf = new byte[length];
            byte s1 = 0, s2 = 0;
            buf[0] = 0x55;
            buf[1] = channelNumber;
            buf[2] = command;
            for (int i = 0; i < 4; i++) buf[3 + i] = value[i];
            for (int i = 1; i < length - 2; i++)
            {
                s1 += buf[i];
                s2 += s1;
            }
            buf[length - 2] = s1;
            buf[length - 1] = s2;
            return buf;
        }
    }
}
