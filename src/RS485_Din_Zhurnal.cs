using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace ARM
{
    /// <summary>
    /// Reads the journal of runs of one object. It first asks the serial number, then sends its
    /// own request and writes the text report from the reply: 16 records of the run start (BCD
    /// day, month, year, hour, minute) and Qн as a big-endian float.
    /// </summary>
    class RS485_Din_Zhurnal : RS485
    {
        /// <summary>Number of run records in a reply.</summary>
        private const int Runs = 16;
        private const int RecordLength = 9;

        public int Current;

        private RS485 SerialNumber;

        private DelegateForEvents report;

        public event DelegateForEvents Report
        {
            add
            {
                report += value;
            }
            remove
            {
                report -= value;
            }
        }

        private string path;

        public string Path
        {
            get
            {
                return path;
            }
        }

        public RS485_Din_Zhurnal()
        {
            count = 1;
            length = 3 + Runs * RecordLength + 1;
            CommandForRead = 0x38;
            Name = "(Динам)Журнал";
            Table = new TableStract[count];
            _LengthOfRead = 4;
            _LengthOfWrite = 4;
            channelNumber = 1;
            StartNumber = 0;
            Packet = new byte[length];
            Table[0].Enable = false;
            Table[0].Comment = "";
            Table[0].Read = 0;
            Table[0].Write = 0;
            Table[0].Value = 0;
            TextBox t = new TextBox();
            SerialNumber = new RS485_5b();
            for (int j = 0; j < SerialNumber.Count; j++)
            {
                SerialNumber.SetTable(j, 1, 1, "", ref t, ref t, ' ');
            }
            Current = -1;
        }

        /// <summary>
        /// -1 makes the next GetPacketForRead ask the serial number first.
        /// </summary>
        public void RestartCount()
        {
            Current = -1;
        }

        /// <summary>
        /// The object number is 0-based on the device and shown 1-based.
        /// </summary>
        protected override void ShowValues()
        {
            if (Table[0].Enable && Table[0].Read != 0)
            {
                Table[0].RtextBox.Text = (Convert.ToByte(Table[0].Value) + 1).ToString();
                Table[0].RtextBox.Enabled = true;
            }
        }

        public override bool SetPacket()
        {
            if (isRight())
            {
                Table[0].Value = Packet[2];
                isRead = true;
                ShowValues();
                MakeReport();
                ClearBuf();
                return true;
            }
            return false;
        }

        private void MakeReport()
        {
            StreamWriter sw = null;
            try
            {
                path = "Temp\\Журнал - Объект № " + (Convert.ToByte(Table[0].Value) + 1).ToString() + ".txt";
                sw = new StreamWriter(path, false, Encoding.UTF8);
                sw.WriteLine(DateTime.Now.ToString());
                if (SerialNumber.IsRead)
                {
                    sw.WriteLine("Серийный номер:" + "\t" + SerialNumber.GetValues()[1].ToString());
                }
                sw.WriteLine("Журнал пусков    Объект №:  " + (Convert.ToByte(Table[0].Value) + 1));
                sw.WriteLine("|    Пуск\t|    Начало\t\t|    Qн,м3\t|");
                for (int i = 0; i < Runs; i++)
                {
                    int k = 3 + i * RecordLength;
                    if (Packet[k] == 0 && Packet[k + 1] == 0 && Packet[k + 2] == 0 && Packet[k + 3] == 0 && Packet[k + 4] == 0) continue;
                    // Start as dd.MM.yy hh:mm from the BCD bytes: day, month, year, hour, minute.
                    string start = BcdToByte(Packet[k]).ToString("00") + "." + BcdToByte(Packet[k + 1]).ToString("00") + "." + BcdToByte(Packet[k + 2]).ToString("00")
                        + " " + BcdToByte(Packet[k + 3]).ToString("00") + ":" + BcdToByte(Packet[k + 4]).ToString("00");
                    sw.WriteLine("|\t" + (i + 1) + "\t|  " + start + "\t|\t" + GetParamFromPacketIEE(ref Packet, k + 5).ToString(FormatStr) + "\t|");
                }
                // The report event fires only after the file is closed, so handlers can open Path.
                sw.Close();
                if (report != null)
                    report();
            }
            catch
            {
                if (sw != null) sw.Close();
                MessageBox.Show("Ошибка!");
            }
        }

        /// <summary>
        /// While the serial number is asked, bytes go to its helper. Afterwards they shift into
        /// this object's buffer.
        /// </summary>
        public override bool SetByte(byte Buf)
        {
            if (Current < 1)
            {
                SerialNumber.SetByte(Buf);
                return false;
            }
            return base.SetByte(Buf);
        }

        public override byte[] GetPacketForRead()
        {
            Current++;
            isRead = false;
            byte N = 0;
            try
            {
                // The object number typed by the user is 1-based. Empty or bad input gives 0.
                N = (byte)(Convert.ToByte(Table[0].RtextBox.Text) - 1);
            }
            catch
            {
                N = 0;
            }
            if (N > 15) N = 0;
            if (Current == 0)
            {
                _LengthOfRead = SerialNumber.LengthOfRead;
                SerialNumber.ChannelNumber = channelNumber;
                return SerialNumber.GetPacketForRead();
            }
            _LengthOfRead = 4;
            ClearBuf();
            byte[] buf = new byte[_LengthOfRead];
            byte S = 0;
            buf[0] = channelNumber;
            buf[1] = CommandForRead;
            buf[2] = N;
            for (int i = 0; i < _LengthOfRead - 1; i++)
            {
                S += buf[i];
            }
            S = (byte)(~S);
            S++;
            buf[_LengthOfRead - 1] = S;
            return buf;
        }

        public override byte[] GetPacketForWrite()
        {
            return null;
        }
    }
}
