/*
 * Reads the device clock and a status code from a 12-byte reply that starts with the command byte.
 * SetPacket checks the reply with isRight and decodes the date, one further byte and the status
 * code into the table rows. It then calls ShowValues, which relabels the status box. Neither
 * request method builds a request; both return null.
 */
using System;

namespace ARM
{
    class RS485_Setup_clock:RS485
    {
        public RS485_Setup_clock()
        {
            count = 5;
            length = 12;
            CommandForRead = 0x2D;
            CommandForWrite = 0x2D;
            Name = "Установка часов";
            Table = new RS485.TableStract[count];
            _LengthOfRead = 12;
            _LengthOfWrite = 17;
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
        /// Puts the time as text into the write box of row 2; that box must already be assigned, or
        /// this throws.
        /// </summary>
        public DateTime SetTime
        {
            set
            {
                Table[2].WtextBox.Text = value.ToString();
            }
        }

        protected override void ShowValues()
        {
            base.ShowValues();
            // Status codes 0 to 2 get a text label; any other code leaves the box with whatever
            // text it already had.
            switch (Convert.ToByte(Table[4].Value))
            {
                case 0:
                    Table[4].RtextBox.Text = "Норма";
                    break;
                case 1:
                    Table[4].RtextBox.Text = "Команда не вып.";
                    break;
                case 2:
                    Table[4].RtextBox.Text = "Нет доступа";
                    break;
            }
        }

        /// <summary>
        /// Unlike the archive reader, this expects the reply at offset 0. The first byte must equal
        /// the command, and the last byte must match the two's complement of the sum of the first
        /// length-1 bytes.
        /// </summary>
        public override bool isRight()
        {
            if (Packet[0] == CommandForRead)
            {
                byte S = 0;
                for (int i = 0; i < length - 1; i++)
                {
                    S += Packet[i];
                }
                S = (byte)(~S);
                S++;
                if (S == Packet[length-1]) return true;
            }
            return false;
        }

        public override bool SetPacket()
        {
            if (isRight ())
            {
                if (Table[0].Enable) 
                    Table[0].Value = Packet[1];
                // The fields are BCD-style bytes converted with BcdToByte, and the year is stored
                // as an offset from 2000. An impossible date throws here.
                DateTime time = new DateTime(BcdToByte(Packet[3])+2000,BcdToByte(Packet[4]), BcdToByte(Packet[5]), BcdToByte(Packet[6]), BcdToByte(Packet[7]), BcdToByte(Packet[8]));
                // The date is decoded whether or not row 2 is enabled, so an impossible date stops
                // the packet before any later row is set.
                if (Table[2].Enable) 
                    Table[2].Value = time;
                if (Table[3].Enable) 
                    Table[3].Value =BcdToByte(Packet[9]);
                if (Table[4].Enable) 
                    Table[4].Value = Packet[10];
                ShowValues();
                ClearBuf();
                isRead = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Marks the object as read without building a request.
        /// </summary>
        public override byte[] GetPacketForRead()
        {
            isRead = true;
            return null;
        }

        public override byte[] GetPacketForWrite()
        {
            return null;
        }
    }
}
