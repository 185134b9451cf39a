/*
 * Reads one day's hourly log over RS485 and turns it into a text report. Each cycle first walks
 * four helper items, whose values the report prints as serial number, gas composition, contract
 * limits and daily totals, then sends its own request. GetPacketForRead advances Current across
 * the helpers, and SetByte hands incoming bytes to whichever helper Current points at. Once
 * Current passes 3, replies fill a 254-byte sliding window. SetPacket decodes the header into rows
 * 0–3, ShowValues unpacks 24 hourly records with RecoverValues, and MakeReport writes
 * Temp\Report.txt and raises Report. CurrDay is shared by the request, the date row and the
 * daily-sum helper.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace ARM
{
    class RS485_L_Values_for_Day:RS485_Values_for_Day
    {
        private event DelegateForEvents report;             // Можно использовать для создания отчета или для вывода отчета на принтер
        /// <summary>
        /// Forwards subscriptions to the private report event, which MakeReport raises only after
        /// the report file has been written and closed.
        /// </summary>
        public override event DelegateForEvents Report
        {
            add { report += value; }
            remove { report -= value; }
        }
        /// <summary>
        /// Relative path of the file MakeReport last wrote, so Report handlers can open it.
        /// </summary>
        public string Path
        {
            get { return path; }
        }
        /// <summary>
        /// Setting Current to -1 makes the next GetPacketForRead start again at helper 0, and the
        /// daily-sum helper is given CurrDay again.
        /// </summary>
        public void RestartCount()
        {
            Current = -1;
            PointToSummForDay.SetTime = CurrDay;
        }
        /// <summary>
        /// Chooses the day to request: it is shown in row 1's write box as dd.MM.yyyy, passed to
        /// the daily-sum helper and kept in CurrDay, which GetPacketForRead uses while row 1 is
        /// enabled. Table[1].WtextBox must exist before this is assigned.
        /// </summary>
        public DateTime SetTime
        {
            set
            {
                Table[1].WtextBox.Text = value.ToString("dd.MM.yyyy");
                PointToSummForDay.SetTime = value;
                CurrDay = value;
            }
        }
        /// <summary>
        /// Rows as SetPacket fills them: 0 cell number, 1 log date, 2 timestamp, 3 start hour of
        /// the day. The 254-byte window holds a reply whose 14-byte header sits either at byte 0 or
        /// at byte 240 (254 - 14). A _LengthOfRead of 7 matches the request GetPacketForRead
        /// builds.
        /// </summary>
        public RS485_L_Values_for_Day()
        {
            count = 4;
            length = 254;
            length2 = 14;
            CommandForRead = 0x2A;
            Name = "Почасовые за день";
            Table = new TableStract[count];
            _LengthOfRead = 7;
            _LengthOfWrite = 4;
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
            // Right holds the last isRight2 result; 0 means no reply has been decoded yet.
            Right = 0;
            MakeObjects();
            CurrDay = DateTime.Now;
            // GetPacketForRead increments before use, so -1 makes its first call address helper 0.
            Current = -1;
            Rep = 0;
        }
        /// <summary>
        /// Writes the report as tab-aligned text: a heading with the time from row 2, a section for
        /// each helper that has been read, 24 hourly rows from mass, then the daily sums. Any
        /// exception closes the writer, sets isRead and shows an error box, and Report is raised
        /// only when the whole file was written.
        /// </summary>
        private void MakeReport()
        {
            DateTime dt = DateTime.Now;
            object[] MassOfValues;
            byte StartOfDay = 0,hh=0;
            string line="",cell="";
            string Format = "N2";
            string Format2 = "F03";
            StreamWriter SW = null;
            try
            {
                // Row 2 still holds its initial int 0 until a reply is decoded, and
                // Convert.ToDateTime rejects an int, so the current time is used instead.
                try
                {
                    dt = Convert.ToDateTime(Table[2].Value);
                }
                catch
                {
                    dt = DateTime.Now;
                }
                // The day start is 0 unless row 3 holds a byte value. SetPacket stores
                // BcdToByte's result there.
                try
                {
                     StartOfDay = Convert.ToByte(Table[3].Value);
                }
                catch
                {
                    StartOfDay = 0;
                }
                // The path is relative to the working directory, and the file is overwritten each
                // time because append is false. If the Temp folder is missing, the StreamWriter
                // throws into the outer catch.
                path = "Temp\\Report.txt";
                SW = new StreamWriter(path, false, Encoding.UTF8);
                SW.WriteLine(dt.ToString());
                SW.WriteLine("\t\t\t\t\tАбонент_______________________");
                // Each helper section is written only when that helper's IsRead is true; otherwise
                // the section is left out and the report goes on.
                if (MassOfObjects[0].IsRead)
                {
                    MassOfValues = MassOfObjects[0].GetValues();
                    SW.WriteLine("Дон-Турбо\t"+"Серийный номер ПП:\t"+MassOfValues[1].ToString());
                }
                SW.WriteLine(@"-------------------------------------------------------------------------------------------------------------------------");
                if (MassOfObjects[1].IsRead)
                {
                    MassOfValues = MassOfObjects[1].GetValues();
                    if (MassOfValues != null)
                    {
                        // Indexes 3 to 11 of the composition helper's values are printed with
                        // three decimals (F03).
                        SW.WriteLine("Состав газа,%\t\t\t" + "Метан \t\t--\t\t" + Convert.ToDouble(MassOfValues[3]).ToString(Format2));
                        SW.WriteLine("\t\t\t\t" + "Этан \t\t--\t\t" + Convert.ToDouble(MassOfValues[4]).ToString(Format2));
                        SW.WriteLine("\t\t\t\t" + "Пропан    \t--\t\t" + Convert.ToDouble(MassOfValues[5]).ToString(Format2));
                        SW.WriteLine("\t\t\t\t" + "Бутан     \t--\t\t" + Convert.ToDouble(MassOfValues[6]).ToString(Format2));
                        SW.WriteLine("\t\t\t\t" + "Пентан    \t--\t\t" + Convert.ToDouble(MassOfValues[7]).ToString(Format2));
                        SW.WriteLine("\t\t\t\t" + "Азот \t\t--\t\t" + Convert.ToDouble(MassOfValues[8]).ToString(Format2));
                        SW.WriteLine("\t\t\t\t" + "СО2 \t\t--\t\t" + Convert.ToDouble(MassOfValues[9]).ToString(Format2));
                        SW.WriteLine("\t\t\t\t" + "Кислород \t--\t\t" + Convert.ToDouble(MassOfValues[10]).ToString(Format2));
                        SW.WriteLine("\t\t\t\t" + "Плотность \t--\t\t" + Convert.ToDouble(MassOfValues[11]).ToString(Format2));
                        SW.WriteLine(@"-------------------------------------------------------------------------------------------------------------------------");
                    }
                }
                if (MassOfObjects[2].IsRead)
                {
                    MassOfValues = MassOfObjects[2].GetValues();
                    if (MassOfValues != null)
                    {
                        SW.WriteLine("Договорные значения:     \t"+"Qmin,м3/ч  \t\t\t" + Convert.ToDouble(MassOfValues[1]).ToString(Format2));
                        SW.WriteLine("\t\t\t\t" + "Qmax,м3 /ч\t\t\t" + Convert.ToDouble(MassOfValues[2]).ToString(Format2));
                        SW.WriteLine("\t\t\t\t" + "Qотс,м3 /ч\t\t\t" + Convert.ToDouble(MassOfValues[3]).ToString(Format2));
                        SW.WriteLine("");
                        SW.WriteLine("\t\t\t\t" + "Расход при НС, м3/ч \t\t " + Convert.ToDouble(MassOfValues[4]).ToString(Format2));
                        SW.WriteLine("\t\t\t\t" + "Расход при Q<Qmin, м3/ч \t " + Convert.ToDouble(MassOfValues[5]).ToString(Format2));
                        SW.WriteLine("\t\t\t\t" + "Расход при P<Pотс, м3/ч \t " + Convert.ToDouble(MassOfValues[6]).ToString(Format2));
                    }
                }
                try
                {
                    // After a reply, row 1 holds the log date as a DateTime; before that it holds
                    // 0, and the catch prints the current time instead.
                    SW.WriteLine("Отчёт за: " + Convert.ToDateTime(Table[1].Value).ToString("d") + "\tНачало суток: " + Table[3].Value.ToString());
                }
                catch
                {
                    SW.WriteLine("Отчёт за: " + DateTime.Now.ToString() + "\tНачало суток: " + Table[3].Value.ToString());
                }
                SW.WriteLine(@"-------------------------------------------------------------------------------------------------------------------------");
                SW.WriteLine("|    Время \t|     Qн,м3 \t|\tV,м/с \t|\tH,мм \t|  НС-Тнс,ч:м \t|");
                SW.WriteLine(@"-------------------------------------------------------------------------------------------------------------------------");
                // mass is null until a Right == 1 reply has been unpacked, or after RecoverValues
                // failed; in both cases a single no-data row is written.
                if (mass != null)
                {
                    // Each hour's five values are mass[i*5] to mass[i*5+4]. The hour label is
                    // shifted by the day start: with StartOfDay 10, i = 0 is labelled 10 and i =
                    // 20 is labelled (20 + 10) % 24 = 6.
                    for (int i = 0; i < 24; i++)
                    {
                        line = "|  ";
                        if (((i + StartOfDay) % 24).ToString().Length < 7) line += "\t" + ((i + StartOfDay) % 24).ToString() + "\t|";
                        else line += ((i + StartOfDay) % 24).ToString() + "\t|";
                        // A text shorter than 7 characters gets an extra leading tab so its column
                        // stays in line with the header.
                        if (Convert.ToDouble(mass[i*5]).ToString(Format).Length < 7) line += "\t" + Convert.ToDouble(mass[i*5]).ToString(Format) + "\t|";
                        else line += Convert.ToDouble(mass[i*5]).ToString(Format) + "\t|";
                        if (Convert.ToDouble(mass[i*5+1]).ToString(Format).Length < 7) line += "\t" + Convert.ToDouble(mass[i*5+1]).ToString(Format) + "\t|";
                        else line += Convert.ToDouble(mass[i*5+1]).ToString() + "\t|";
                        if (Convert.ToDouble(mass[i*5+2]).ToString(Format).Length < 7) line += "\t" + Convert.ToDouble(mass[i*5+2]).ToString(Format) + "\t|";
                        else line += Convert.ToDouble(mass[i*5+2]).ToString(Format) + "\t|";
                        cell = "";
                        // Unboxes the byte that RecoverValues stored; the cast works only because
                        // that value was boxed as a byte. The fifth value follows it with the
                        // suffix "м".
                        hh =(byte) mass[i*5+3];
                        cell+=hh.ToString()+" - "+mass[i*5+4]+"м";
                        if (cell.Length > 7) line +=cell+ "\t|";
                        else line+="\t"+cell+"\t|";
                        SW.WriteLine(line);
                    }
                }
                else
                {
                    SW.WriteLine("|\t\t\t\t  Нет данных  \t\t\t\t\t|");
                }
                SW.WriteLine(@"-------------------------------------------------------------------------------------------------------------------------");
                if (MassOfObjects[3].IsRead)
                {
                    MassOfValues = MassOfObjects[3].GetValues();
                    if ((MassOfValues != null) && (MassOfValues.Length > 4))
                    {
                        // Index 4 prints as the sum, 5 and 6 as averages, 7 as Qвос and 8 as
                        // hours:minutes.
                        line="|   Сумма\t|";
                        if (Convert.ToDouble(MassOfValues[4]).ToString(Format).Length < 7) line += "\t" + Convert.ToDouble(MassOfValues[4]).ToString(Format) + "\t|\t\t|\t\t|";
                        else line += Convert.ToDouble(MassOfValues[4]).ToString(Format) + "\t|\t\t|\t\t|";
                        // Treats the fractional part as minutes written in hundredths. For
                        // example, 3.25 prints as "3:25" and 3.05 as "3:05".
                        cell = ((int)Math.Floor(Convert.ToDouble(MassOfValues[8]))).ToString()+":"+Convert.ToInt32((Convert.ToDouble(MassOfValues[8]) - Math.Floor(Convert.ToDouble(MassOfValues[8]))) * 100).ToString("00");
                        if (cell.Length < 7) line += "\t" + cell + "\t|";
                        else line += cell + "\t|";
                        SW.WriteLine(line);
                        line="|   Среднее\t|\t\t|";
                        if (Convert.ToDouble(MassOfValues[5]).ToString(Format).Length < 7) line += "\t" + Convert.ToDouble(MassOfValues[5]).ToString(Format) + "\t|";
                        else line += Convert.ToDouble(MassOfValues[5]).ToString(Format) + "\t|";
                        if (Convert.ToDouble(MassOfValues[6]).ToString(Format).Length < 7) line += "\t" + Convert.ToDouble(MassOfValues[6]).ToString(Format) + "\t|\t\t|";
                        else line += Convert.ToDouble(MassOfValues[6]).ToString(Format) + "\t|\t\t|";
                        SW.WriteLine(line);
                        line = "|   Qвос   \t|";
                        if (Convert.ToDouble(MassOfValues[7]).ToString(Format).Length < 7) line += "\t" + Convert.ToDouble(MassOfValues[7]).ToString(Format) + "\t|\t\t|\t\t|\t\t|";
                        else line += Convert.ToDouble(MassOfValues[7]).ToString(Format) + "\t|\t\t|\t\t|\t\t|";
                        SW.WriteLine(line);

                    }
                    else SW.WriteLine("|\t\t\t\t     Нет данных  \t\t\t\t\t|");
                    SW.WriteLine(@"-------------------------------------------------------------------------------------------------------------------------");
                }
                SW.WriteLine(@"");
                SW.WriteLine("Представитель абонента\t" + @"  Представитель снабжающей организации");
                SW.WriteLine(@"");
                SW.WriteLine(" _______________________\t     ____________________________________");
                // The writer is closed before Report fires, so handlers can open the file at Path.
                SW.Close();
                if (report != null) report();
            }
            catch
            {
                if (SW != null) SW.Close();
                isRead = true;
                MessageBox.Show("Ошибка!");
            }
         
        }
        /// <summary>
        /// Creates the four helpers in the order GetPacketForRead visits them and configures every
        /// row of each through SetTable, passing one throwaway TextBox for both box references. The
        /// fourth helper is also kept as PointToSummForDay, so its date can be set and
        /// GetPacketForRead can recognise it by reference.
        /// </summary>
        private void MakeObjects()
        {
            TextBox Temp = new TextBox();
            MassOfObjects = new RS485[N];
            MassOfObjects[0] = new RS485_5b_2();
            MassOfObjects[1] = new RS485_Telemetr_Sostav();
            MassOfObjects[2] = new RS485_Diapasony();
            MassOfObjects[3] = new RS485_Summ_for_Day();
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < MassOfObjects[i].Count; j++)
                {
                    MassOfObjects[i].SetTable(j, 1, 1, "", ref Temp, ref Temp, ' ');
                }
            }
            PointToSummForDay = (RS485_Summ_for_Day)MassOfObjects[3];
            PointToSummForDay.SetTime = System.DateTime.Now;
        }
        /// <summary>
        /// Unpacks 24 ten-byte hourly records, beginning at Start, into a flat array of 120 boxed
        /// values, five per hour. With Start 13 the records cover bytes 13 to 252 of the 254-byte
        /// packet. Returns null if any step throws, for example on an index past the end of the
        /// packet.
        /// </summary>
        private object[] RecoverValues(int Start,ref byte[] Packet)
        {
            object[] Buf=new object[120];
            byte[]Buf1 =new byte[4];
            for (int i = 0; i < 4; i++) Buf1[i] = 0;
            try
            {
                for (int i = 0; i < 24; i++)
                {
                    Buf[i*5]=GetParamFromPacketIEE(ref Packet, Start + i * 10);
                    for (int j = 0; j < 4; j++) Buf1[j] = 0;
                    // In byte 4, bit 7 is the sign and bits 6–4 and 3–0 are tens and units; byte 5
                    // gives hundredths. For bytes 0x92 and 0x35, with BcdToByte giving 1, 2 and
                    // 35, the value is -(10 + 2 + 0.35) = -12.35.
                    Buf1[0] = (byte)(Packet[Start + i * 10 + 4] & 0x80);
                    Buf1[1] = BcdToByte((byte)((Packet[Start + i * 10 + 4] & 0x7F) >> 4));
                    Buf1[2] = BcdToByte((byte)(Packet[Start + i * 10 + 4] & 0x0F));
                    Buf[i * 5 + 1] = (float)(Buf1[1] * 10 + Buf1[2] + BcdToByte(Packet[Start + i * 10 + 5]) * 0.01);
                    if (Buf1[0] > 0) Buf[i * 5 + 1] = (float)Buf[i * 5 + 1] * -1f;
                    for (int j = 0; j < 4; j++) Buf1[j] = 0;
                    Buf1[0] = BcdToByte(Packet[Start + i * 10 + 6]);
                    Buf1[1] = BcdToByte(Packet[Start + i * 10 + 7]);
                    Buf1[2] = BcdToByte((byte)((Packet[Start + i * 10 + 8] & 0xF0) >> 4));
                    // Bytes 6 and 7 and the high nibble of byte 8 are BCD digits scaled by 1,
                    // 0.01 and 0.001.
                    Buf[i * 5 + 2] = (float)(Buf1[0] + Buf1[1] * 0.01 + Buf1[2] * 0.001);
                    for (int j = 0; j < 4; j++) Buf1[j] = 0;
                    // The low nibble of byte 8 is kept raw as a byte, which MakeReport casts back
                    // with (byte). Byte 9 goes through BcdToByte.
                    Buf[i * 5 + 3] = (byte)(Packet[Start + i * 10 + 8] & 0x0F);
                    Buf[i * 5 + 4] = BcdToByte(Packet[Start + i * 10 + 9]);
                }
                return Buf;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Copies enabled, readable rows into their read boxes. Only a Right == 1 reply carries
        /// hourly records, so only then are the records unpacked and the report made; for any other
        /// reply, row 3 shows no-data text in place of the day start.
        /// </summary>
        protected override void ShowValues()
        {
            if (Table[0].Enable && (Table[0].Read!=0))
            {
                Table[0].RtextBox.Text = Table[0].Value.ToString();
                Table[0].RtextBox.Enabled = true;
            }
            if (Table[1].Enable && (Table[1].Read != 0))
            {
                Table[1].RtextBox.Text = Convert.ToDateTime(Table[1].Value).ToString("dd.MM.yy");
                Table[1].RtextBox.Enabled = true;
            }
            if (Table[2].Enable && (Table[2].Read != 0))
            {
                Table[2].RtextBox.Text = Convert.ToDateTime(Table[2].Value).ToString();
                Table[2].RtextBox.Enabled = true;
            }
            if (Table[3].Enable && (Table[3].Read != 0))
            {
                Table[3].RtextBox.Text = (Convert.ToByte(Table[3].Value)).ToString() ;
                Table[3].RtextBox.Enabled = true;
            }
            if (Right == 1)
            {
                // The records begin at byte 13, right after the header bytes 0–12 that SetPacket
                // decoded.
                mass = RecoverValues(13, ref Packet);
                MakeReport();
            }
            else
            {
                if (Table[3].Enable && (Table[3].Read != 0))
                {
                    Table[3].RtextBox.Text ="Нет данных";
                }
            }
        }
        /// <summary>
        /// isRight2 decides whether the window holds a reply. A result of 1 puts the header at byte
        /// 0 with the hourly records after it; any other positive result puts the 14-byte header at
        /// bytes 240–253. Years are stored as offsets from 2000, and an invalid date makes the
        /// DateTime constructor throw out of this method.
        /// </summary>
        public override bool SetPacket()
        {
            Right = isRight2();
            if (Right > 0)
            {
                DateTime TimeFromPacket;
                if (Right == 1)         // Если было запрошено Log с текущей даты
                {
                    // Номер ячейки
                    if (Table[0].Enable)
                    {
                        Table[0].Value = Packet[1];
                    }
                    TimeFromPacket = new DateTime(BcdToByte(Packet[3]) + 2000, BcdToByte(Packet[4]), BcdToByte(Packet[5]), 0, 0, 0);
                    if (Table[1].Enable) Table[1].Value = TimeFromPacket;
                    TimeFromPacket = new DateTime(BcdToByte(Packet[6]) + 2000, BcdToByte(Packet[7]), BcdToByte(Packet[8]), BcdToByte(Packet[9]), BcdToByte(Packet[10]), BcdToByte(Packet[11]));
                    if (Table[2].Enable) Table[2].Value = TimeFromPacket;
                    if (Table[3].Enable)
                    {
                        Table[3].Value = BcdToByte(Packet[12]);
                    }
                }
                else                  // Если было запрошено Log с определённой даты
                {
                    // Номер ячейки
                    if (Table[0].Enable)
                    {
                        // Same header fields as in the branch above, shifted by 240 = length -
                        // length2.
                        Table[0].Value = Packet[length-length2+1];
                    }
                    TimeFromPacket = new DateTime(BcdToByte(Packet[length - length2 + 3]) + 2000, BcdToByte(Packet[length - length2 + 4]), BcdToByte(Packet[length - length2 + 5]), 0, 0, 0);
                    if (Table[1].Enable) Table[1].Value = TimeFromPacket;
                    TimeFromPacket = new DateTime(BcdToByte(Packet[length - length2 + 6]) + 2000, BcdToByte(Packet[length - length2 + 7]), BcdToByte(Packet[length - length2 + 8]), BcdToByte(Packet[length - length2 + 9]), BcdToByte(Packet[length - length2 + 10]), BcdToByte(Packet[length - length2 + 11]));
                    if (Table[2].Enable) Table[2].Value = TimeFromPacket;
                    if (Table[3].Enable)
                    {
                        Table[3].Value = BcdToByte(Packet[length-length2+12]);
                    }
                }
                ShowValues();
                ClearBuf();
                isRead = true;
                return true;
            }
            else return false;
        }
        /// <summary>
        /// While Current is 0 to 3, each byte belongs to that helper's reply and is handed over,
        /// and the method returns false. Otherwise each byte shifts into the end of the 254-byte
        /// window, and a decode is tried whenever the command 0x2A appears at byte 0 or byte 240,
        /// the two places a header can start.
        /// </summary>
        public override bool SetByte(byte Buf)
        {
            if (Current >= 0 && Current < 4)
            {
                MassOfObjects[Current].SetByte(Buf);
                return false;
            }
            else
            {
                for (int i = 0; i < length - 1; i++)
                {
                    Packet[i] = Packet[i + 1];
                }
                Packet[length - 1] = Buf;
                if ((Packet[0] == CommandForRead) || (Packet[length - length2] == CommandForRead)) return SetPacket();
                else return false;
            }
        }
        /// <summary>
        /// Each call advances Current by one. For 1 to 4 it first checks the previous helper: if
        /// that helper was not read, Current steps back and Rep counts a repeat. Trace: call 1
        /// sends helper 0, calls 2 and 3 resend it while it is unread, and call 4 sees Rep reach 3,
        /// resets it and sends helper 1. While Current is below 4 the helper's request is returned;
        /// from 4 on, this item's own 7-byte request is built.
        /// </summary>
        public override byte[] GetPacketForRead()
        {
            Current++;
            isRead = false;
            if (Current <= 4)
            {
                if (Current!=0 && !MassOfObjects[Current - 1].IsRead)
                {
                    Current--;
                    Rep++;
                    if (Rep > 2) { Rep = 0; Current++; }
                }
                else
                {
                    Rep = 0;
                }
                if (Current < 4)
                {
                    // The daily-sum helper gets CurrDay just before its request, so it asks for
                    // the same day as the log.
                    if (MassOfObjects[Current] == PointToSummForDay) PointToSummForDay.SetTime = CurrDay;
                    _LengthOfRead = MassOfObjects[Current].LengthOfRead;
                    MassOfObjects[Current].ChannelNumber = channelNumber;
                    return MassOfObjects[Current].GetPacketForRead();
                }
            }
            // The request bytes are: command, cell number, channel, then year-2000, month and day
            // through ByteToBcd, and a checksum. The cell number is 0xff when row 0 is off or its
            // read box text is not a byte.
            _LengthOfRead = 7;
            byte[] Buf=new byte[_LengthOfRead];
            byte Summa=0;
            DateTime Temp=new DateTime();
            isRead = false;
            Buf[0] = CommandForRead;
            if (Table[0].Enable)
            {
                try
                {
                    Buf[1] = Convert.ToByte(Table[0].RtextBox.Text);
                }
                catch
                {
                    Buf[1] = 0xff;
                }
            }
            else Buf[1] = 0xff;
            if (Table[1].Enable)
            {
                Temp = CurrDay;
            }
            else Temp = DateTime.Now;
            // The (byte) cast keeps only the low 8 bits, so only years 2000 to 2255 give their
            // true offset.
            Buf[3] = ByteToBcd((byte) (Temp.Year-2000));
            Buf[4] = ByteToBcd((byte)Temp.Month);
            Buf[5] = ByteToBcd((byte)Temp.Day);
            Buf[2] = channelNumber;
            // Two's-complement checksum over bytes 0–5, so the seven bytes sum to 0 modulo 256.
            // For example, a sum of 0x30 gives ~0x30 + 1 = 0xD0, and 0x30 + 0xD0 = 0x100 wraps to
            // 0.
            for (int i = 0; i < _LengthOfRead - 1; i++)
            {
                Summa += Buf[i];
            }
            Summa = (byte)~Summa;
            Summa++;
            Buf[_LengthOfRead - 1] = Summa;
            return Buf;
        }
        public override byte[] GetPacketForWrite()
        {
            return null;
        }
    }
}
