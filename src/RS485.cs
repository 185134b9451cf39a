/*
 * Serves as the base for devices polled over a serial line. Each subclass fixes the frame sizes,
 * the commands and a table of entries, and each entry is tied to a read text box and a write text
 * box. Received bytes go one at a time to SetByte, which slides them through a fixed-length window
 * and calls SetPacket. When the checksum matches, SetPacket decodes big-endian floats into the
 * table, shows them and zeroes the window. GetPacketForRead and GetPacketForWrite build outgoing
 * frames whose last byte is the two's complement of the sum of the others, so a valid frame sums
 * to zero modulo 256.
 */
using System;
using System.Windows;
using System.Windows.Forms;

namespace ARM
{
    public abstract partial class RS485
    {
        /// <summary>
        /// Size of the receive window Packet, which is one whole reply frame including its checksum
        /// byte.
        /// </summary>
        protected int length;
        /// <summary>
        /// Number of trailing bytes that isRight2 checksums separately before it tries the whole
        /// frame.
        /// </summary>
        protected int length2;
        /// <summary>
        /// Number of table entries; the loops over Table run from 0 or from StartNumber up to this
        /// bound.
        /// </summary>
        protected int count;
        protected int _LengthOfRead;
        protected int _LengthOfWrite;
        protected TableStract[] Table;
        public string Name;
        public byte CommandForRead;
        public byte CommandForWrite;
        /// <summary>
        /// Receive window of length bytes. SetByte fills it and ClearBuf zeroes it after each
        /// decoded frame.
        /// </summary>
        protected byte[] Packet;
        protected bool canWrite = false;
        protected bool canRead = false;
        /// <summary>
        /// Becomes true when a reply decodes and false again when a new request is built.
        /// </summary>
        protected bool isRead = false;
        protected bool isWrite = true;
        protected byte channelNumber = 1;
        /// <summary>
        /// First entry carried in frames. Entries below it are left out of the base decode, the
        /// display and the write frame.
        /// </summary>
        public byte StartNumber = 0;
        /// <summary>
        /// Display format for values: F03 gives three decimals, so 1.5 is shown as 1.500 with the
        /// current culture's separator.
        /// </summary>
        public string FormatStr = "F03";

        protected RS485()
        {
        }

        public byte ChannelNumber
        {
            set
            {
                if (value > 255 || value < 0) channelNumber = 1;
                else channelNumber = value;
            }
            get
            {
                return channelNumber;
            }
        }

        public bool CanWrite
        {
            set
            {
                canWrite = value;
            }
            get
            {
                return canWrite;
            }
        }
        public bool CanRead
        {
            get
            {
                return canRead;
            }
        }

        public int Count
        {
            get
            {
                return count;
            }
        }
        public int Length
        {
            get
            {
                return length;
            }
        }
        public int LengthOfRead
        {
            get
            {
                return _LengthOfRead;
            }
        }
        public int LengthOfWrite
        {
            get
            {
                return _LengthOfWrite;
            }
        }
        public bool IsRead
        {
            get
            {
                return isRead;
            }
        }
        public bool IsWrite
        {
            get
            {
                return isWrite;
            }
        }

        protected virtual void ShowValues()
        {
            for (int i = StartNumber; i < count; i++)
                if (Table[i].Enable && Table[i].Read!=0)
                {
                    try
                    {
                        Table[i].RtextBox.Text = (Convert.ToDouble(Table[i].Value)).ToString(FormatStr);
                    }
                    catch
                    {
                        Table[i].RtextBox.Text = Table[i].Value.ToString();
                    }
                    Table[i].RtextBox.Enabled = true;
                }
        }
        /// <summary>
        /// Copies all count entries in table order, including those below StartNumber, so the
        /// result can be passed back to SetValues.
        /// </summary>
        public object[] GetValues()
        {
            object[] Mas = new object[count];
            for (int i = 0; i < count; i++)
            {
                Mas[i] = Table[i].Value;
            }
            return Mas;
        }

        /// <summary>
        /// Mass must hold at least count items in GetValues order. A shorter array throws partway
        /// through, which leaves the earlier entries updated and nothing redrawn.
        /// </summary>
        public void SetValues(object[] Mass)
        {
            for (int i = 0; i < count; i++)
            {
                Table[i].Value = Mass[i];
            }
            ShowValues();
        }

        /// <summary>
        /// Проверяет длину пакета и его CRC. Если все верно возвращает 1 если требуется ответ ишь на запись 2. Иначе -1
        /// </summary>
        public int isRightSH()
        {
            // Expects 0x55 first and Table[0]'s read or write code at byte 2. The last two bytes
            // hold two running sums over bytes 1 to length-3: LCR is the plain sum and LCR1 is the
            // sum of the successive LCR values, both modulo 256. For bytes 1, 2, LCR goes 1, 3 and
            // LCR1 goes 1, 4. If byte 2 matches the read code but the sums fail, the write branch
            // is not tried.
            if (Packet[0] == 0x55)
            {
                byte LCR = 0, LCR1 = 0;
                int i;
                if (Packet[2] == Table[0].Read)
                {
                    LCR = 0;
                    LCR1 = 0;
                    for (i = 1; i < length - 2; i++)
                    {
                        LCR += Packet[i];
                        LCR1 += LCR;
                    }
                    if (LCR == Packet[length - 2] && LCR1 == Packet[length - 1])
                    {
                        return 1;
                    }
                }
                else if (Packet[2] == Table[0].Write)
                {
                    LCR = 0;
                    LCR1 = 0;
                    for (i = 1; i < length - 2; i++)
                    {
                        LCR += Packet[i];
                        LCR1 += LCR;
                    }
                    if (LCR == Packet[length - 2] && LCR1 == Packet[length - 1])
                    {
                        return 2;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Проверяет СРС в пакете. 
        /// </summary>
        public virtual bool isRight()
        {
            // A frame counts only if its second byte is the read command. The last byte must be
            // the two's complement of the sum of all earlier bytes: for 01 17 the sum is 0x18, and
            // ~0x18 + 1 gives 0xE8.
            if (Packet[1] == CommandForRead)
            {
                byte LCR = 0;
                for (int i = 0; i < length - 1; i++)
                {
                    LCR += Packet[i];
                }
                LCR = (byte)~LCR;
                LCR++;
                if (LCR == Packet[length - 1]) return true;
            }
            return false;
        }


        /// <summary>
        /// Проверяет СРС в пакете. 
        /// </summary>
        public virtual int isRight2()
        {
            // Returns 2 if the last byte checks only the trailing length2 bytes, 1 if it checks
            // the whole frame, and 0 otherwise. LCR1 keeps the un-negated tail sum, so the second
            // pass only has to add the leading bytes.
            byte LCR = 0, LCR1;
            // Проверяет СРС с конца, по длине length2
            for (int i = length - length2; i < length - 1; i++)
            {
                LCR += Packet[i];
            }
            LCR1 = LCR;
            LCR = (byte)~LCR;
            LCR++;
            if (LCR == Packet[length - 1])
            {
                return 2;
            }
            else
            {
                // Проверяет СРС с начала пакета
                for (int i = 0; i < length - length2; i++)
                {
                    LCR1 += Packet[i];
                }
                LCR1 = (byte)~LCR1;
                LCR1++;
                if (LCR1 == Packet[length - 1])
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Возвращает комментарий значения из таблицы
        /// </summary>
        /// <param name="N">Номер</param>
        public string GetComment(int N)
        {
            return Table[N].Comment;
        }


        /// <summary>
        /// Registers one entry. Both overloads set canRead and canWrite only to true, so a single
        /// readable or writable entry marks the whole device. A zero write code makes the write box
        /// read-only.
        /// </summary>
        public virtual void SetTable(int Num, Boolean Enable, Byte Read, Byte Write, float Val, String S, ref TextBox Rt, ref TextBox Wt)
        {
            Table[Num].Enable = Enable;
            Table[Num].Read = Read;
            Table[Num].Write = Write;
            Table[Num].Value = Val;
            Table[Num].Comment = S;
            Table[Num].RtextBox = Rt;
            Table[Num].WtextBox = Wt;
            if (Read != 0) canRead = true;
            if (Write == 0) Wt.ReadOnly = true;
            else canWrite = true;
        }

        /// <summary>
        /// Same registration, but Enable is forced true and Value is left as it was.
        /// </summary>
        public virtual void SetTable(int Num, Byte Read, Byte Write, String S, ref TextBox Rt, ref TextBox Wt, char Type)
        {
            Table[Num].Enable = true;
            Table[Num].Read = Read;
            Table[Num].Write = Write;            
            Table[Num].Comment = S;
            Table[Num].RtextBox = Rt;
            Table[Num].WtextBox = Wt;
            Table[Num].Type = Type;
            if (Read != 0) canRead = true;
            if (Write == 0) Wt.ReadOnly = true;
            else canWrite = true;
        }
        /// <summary>
        /// Boxes that SetTable never set are null and are skipped.
        /// </summary>
        public void SetAllUnActive()
        {
            for (int i = 0; i < count; i++)
            {
                if (Table[i].RtextBox != null) Table[i].RtextBox.Enabled = false;
            }
        }

        public void SetAllActive()
        {
            for (int i = 0; i < count; i++)
            {
                if (Table[i].RtextBox != null) Table[i].RtextBox.Enabled = true;
            }
        }

        /// <summary>
        /// Takes a float in little-endian IEEE byte order and rebuilds the exponent as one whole
        /// byte, with the sign moved to bit 7 of the next byte. It then reverses the four bytes so
        /// the exponent comes first. ToPC undoes this.
        /// </summary>
        protected void ToMashine(ref byte[] In)
        {
            byte b = In[3];
            In[3] <<= 1;
            if (((In[2] & 0x80)) > 0) In[3] |= 0x01;
            if ((b & 0x80) > 0) In[2] |= 0x80;
            else In[2] &= 0x7f;
            b = In[0];
            In[0] = In[3];
            In[3] = b;
            b = In[1];
            In[1] = In[2];
            In[2] = b;
        }

        /// <summary>
        /// Inverse of ToMashine. After the byte reversal, the exponent's low bit moves to bit 7 of
        /// In[2]. The sign, saved from that bit, goes to bit 7 of In[3] after the shift.
        /// </summary>
        protected void ToPC(ref byte[] In)
        {
            byte b = In[0];
            In[0] = In[3];
            In[3] = b;
            b = In[1];
            In[1] = In[2];
            In[2] = b;
            b = In[2];
            if ((In[3] & 0x01) > 0) In[2] |= 0x80;
            else In[2] &= 0x7f;
            In[3] >>= 1;
            if ((b & 0x80) > 0) In[3] |= 0x80;
            else In[3] &= 0x7f;
        }

        /// <summary>
        /// Converts four bytes at offset through ToPC. It works on a copy, so Packet itself is not
        /// changed.
        /// </summary>
        protected double GetParamFromPacketMicroFloat(ref byte[] Packet, int offset)
        {
            var sing = new byte[4];
            for (var i = 0; i < 4; i++) sing[i] = Packet[i + offset];
            ToPC(ref sing);
            return BitConverter.ToSingle(sing, 0);
        }

        /// <summary>
        /// Wire floats are big-endian. The swap puts them in the little-endian order that
        /// BitConverter reads on a little-endian host, so 3F 80 00 00 gives 1.0.
        /// </summary>
        protected double GetParamFromPacketIEE(ref byte[] Packet, int offset)
        {
            var sing = new byte[4];
            Byte bt = 0;
            for (var i = 0; i < 4; i++) sing[i] = Packet[i + offset];
            bt = sing[3]; sing[3] = sing[0]; sing[0] = bt;
            bt = sing[1]; sing[1] = sing[2]; sing[2] = bt;
            return BitConverter.ToSingle(sing, 0);
        }

        /// <summary>
        /// Each call shifts the window left, drops the oldest byte and appends Buf, so the last
        /// length bytes received are tested every time. The call that completes a valid frame is
        /// the one that returns true.
        /// </summary>
        public virtual Boolean SetByte(byte Buf)
        {
            for (var i = 0; i < length - 1; i++)
            {
                Packet[i] = Packet[i + 1];
            }
            Packet[length - 1] = Buf;
            return (SetPacket());
        }


        /// <summary>
        /// Очищает буфер пакета, зануляя его
        /// </summary>
        protected void ClearBuf()
        {
            // Zeroing after a decode keeps the bytes of the frame just used from combining with
            // new ones into a second match.
            for (var i = 0; i < length; i++) Packet[i] = 0;
        }
        /// <summary>
        /// Because 16 leaves a remainder of 1 when divided by 15, taking the masked high nibble %
        /// 15 gives its digit. For 0x42: 64 % 15 = 4, then 4*10 + 2 = 42.
        /// </summary>
        protected byte BcdToByte(byte HEX)
        {
            return (byte)(((HEX & 0xF0) % 15) * 10 + (HEX & 0x0F) % 15);            
        }

        /// <summary>
        /// Packs 0 to 99 into two BCD digits, so 42 becomes 0x42.
        /// </summary>
        protected byte ByteToBcd(byte X)
        {
            return (byte)((X / 10) << 4 | X % 10);
        }
        /// <summary>
        /// Writes Fl big-endian at offset, the reverse of GetParamFromPacketIEE: 1.0f becomes 3F 80
        /// 00 00.
        /// </summary>
        protected void SetParamToPacketIEE(ref byte[] Packet, int offset, float Fl)
        {
            var sing = BitConverter.GetBytes(Fl);
            for (var i = 0; i < 4; i++)
            {
                Packet[offset + i] = sing[3 - i];
            }
        }
        /// <summary>
        /// Parses the write box of each enabled writable entry using the current culture. On the
        /// first failure it shows a message and returns false, and entries parsed before that keep
        /// their new values.
        /// </summary>
        protected virtual Boolean LoadValuesForWrite()
        {
            try
            {
                for (var i = 0; i < count; i++)
                    if (Table[i].Enable && Table[i].Write>0) Table[i].Value = Convert.ToSingle(Table[i].WtextBox.Text);                
            }
            catch
            {
                MessageBox.Show("Error input!");
                return false;
            }
            return true;
        }


        /// <summary>
        /// Считывает пакет в таблицу значений и выводит его на экран
        /// </summary>
        public virtual Boolean SetPacket()
        {
            if (isRight())
            {
                // Entry StartNumber + i is read from offset 2 + 4i. For five entries starting at
                // 1, entries 1 to 4 use bytes 2, 6, 10 and 14, and the checksum falls at byte 18
                // of a 19-byte frame.
                for (var i = 0; i < count - StartNumber; i++)
                {
                    if (Table[i + StartNumber].Enable)
                    {
                        Table[i + StartNumber].Value = GetParamFromPacketIEE(ref Packet, (i * 4) + 2);
                    }
                }
                ShowValues();
                ClearBuf();
                isWrite = false;
                isRead = true;
                return true;
            }
            return false;
        }

        public virtual byte[] GetPacketForRead()
        {
            // The request is the channel, the command, zero padding and the checksum that isRight
            // checks. With three bytes, channel 1 and command 0x17, it is 01 17 E8. isRead stays
            // false until a reply decodes.
            var Buffer = new byte[_LengthOfRead];
            byte LCR = 0;
            isRead = false;
            Buffer[0] = channelNumber;
            Buffer[1] = CommandForRead;
            for (int i = 0; i < _LengthOfRead - 1; i++)
            {
                LCR += Buffer[i];
            }
            LCR = (byte)~LCR;
            LCR++;
            Buffer[_LengthOfRead - 1] = LCR;
            return (Buffer);
        }

        /// <summary>
        /// The write frame is the channel, the command, six zero bytes, one big-endian float per
        /// entry from StartNumber, and the two's-complement checksum. Null when a write box does
        /// not hold a number.
        /// </summary>
        public virtual byte[] GetPacketForWrite()
        {
            if (!LoadValuesForWrite()) return null;
            var Buffer = new byte[_LengthOfWrite];
            byte LCR = 0;
            isRead = false;
            Buffer[0] = channelNumber;
            Buffer[1] = CommandForWrite;
            // Every entry from StartNumber is written, writable or not, so read-only entries send
            // their last decoded or initial value. The offsets 8 + 4i must end before the checksum
            // byte.
            for (int i = 0; i < count - StartNumber; i++)
            {
                SetParamToPacketIEE(ref Buffer, 8 + i * 4, Convert.ToSingle(Table[i + StartNumber].Value));
            }
            for (int i = 0; i < _LengthOfWrite - 1; i++)
            {
                LCR += Buffer[i];
            }
            LCR = (byte)~LCR;
            LCR++;
            Buffer[_LengthOfWrite - 1] = LCR;
            return Buffer;
        }
    }
}
