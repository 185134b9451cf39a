/*
 * Collects a month of daily records from a device, one day per request, and writes them out as a
 * tab-separated text report. GetPacketForRead first queries three helper objects, whose replies
 * fill the report header, and then asks for the day held in Table[1]. SetByte sends reply bytes
 * either to the active helper or to this object's own buffer. SetPacket decodes a day reply into
 * Table rows. ShowValues copies those rows into the mass array, six slots per day, and moves
 * Table[1] forward one day until the month's last day triggers MakeReport.
 */
using System;
using System.Text;
using System.IO.Ports;
using System.Windows.Forms;

namespace ARM
{
    class RS485_L_Values_for_Month : RS485_Values_for_Month
    {
        /// <summary>
        /// Handlers subscribed through the overriding Report event are stored here. MakeReport
        /// invokes this delegate only after the report file has been written and closed.
        /// </summary>
        DelegateForEvents _Report;
        public override event DelegateForEvents Report
        {
            add
            {
                lock (this)
                {
                    _Report += value;
                }
            }
            remove
            {
                lock (this)
                {
                    _Report -= value;
                }
            }
        }
        /// <summary>
        /// Set by MakeReport to Temp\Report.txt, a path relative to the working directory.
        /// </summary>
        public string Path
        {
            get { return path; }
        }
        // Установка времени для отчета
        public DateTime SetTime
        {
            // Moves Table[1] to day 1 of the given month and reallocates mass with six zeroed
            // slots per day, so any days already collected are dropped; for example, a 29-day
            // month gives 29 * 6 = 174 slots. When row 1 is enabled, the month is also written as
            // MM.yyyy into its write box.
            set
            {
                DateTime DT1 = new DateTime(value.Year, value.Month, 1);
                Table[1].Value = DT1;
                mass = new object[6 * DateTime.DaysInMonth(value.Year, value.Month)];
                for (int i = 0; i < mass.Length; i++) mass[i] = 0;
                if (Table[1].Enable) Table[1].WtextBox.Text = value.ToString("MM.yyyy");
            }
        }
        /// <summary>
        /// Puts Table[1] back on day 1 of its month and sets Current to -1, so the next
        /// GetPacketForRead starts again with helper 0. Unlike SetTime it leaves mass untouched,
        /// and later day replies overwrite their own slots.
        /// </summary>
        public void RestartCount()
        {
            DateTime DT1 = new DateTime((Convert.ToDateTime(Table[1].Value)).Year, (Convert.ToDateTime(Table[1].Value)).Month, 1);
            Table[1].Value = DT1;
            Current = -1;
        }
        /// <summary>
        /// Only slots 0 to 2 are filled. GetPacketForRead and SetByte never index past 2, and the
        /// rest of the N-sized array stays null. Every row of each helper goes through SetTable
        /// with a single TextBox that is placed on no form and passed for both box arguments.
        /// </summary>
        private void MakeObjects()
        {
            TextBox tb = new TextBox();
            MassOfObjects = new RS485[N];
            MassOfObjects[0] = new RS485_5b_2();
            MassOfObjects[1] = new RS485_Telemetr_Sostav();
            MassOfObjects[2] = new RS485_Diapasony();
            for (int j = 0; j < 3; j++)
            {
                for (int i = 0; i < MassOfObjects[j].Count; i++)
                {
                    MassOfObjects[j].SetTable(i, 1, 1, "", ref tb, ref tb, ' ');
                }
            }
        }
        /// <summary>
        /// Overwrites Temp\Report.txt in UTF-8. It writes a timestamp, the header sections from
        /// helpers that were read, one row per day from mass, then totals, averages and signature
        /// lines. Any exception, such as a missing Temp folder, closes the writer, shows an error
        /// box and skips the Report event.
        /// </summary>
        private void MakeReport()
        {
            DateTime DT = DateTime.Now;
            object[] objs;
            byte status = 0; string txt = ""; string str = ""; int h = 0; double sumQn = 0, sumV = 0, sumH = 0, sumQvs = 0; int hours = 0, minutes = 0;
            string Format = "N2";
            string Format2 = "F03";

            System.IO.StreamWriter sw = null;
            try
            {
                // The header timestamp is the device date-time in Table[2], or the current time if
                // that value does not convert.
                try
                {
                    DT = Convert.ToDateTime(Table[2].Value);
                }
                catch
                {
                    DT = DateTime.Now;
                }
                path = "Temp\\Report.txt";
                sw = new System.IO.StreamWriter(path, false, System.Text.Encoding.UTF8);
                sw.WriteLine(DT.ToString());

                sw.WriteLine("\t\t\t\t\t\t\tАбонент_______________________");
                // A header section is written only if its helper's reply was read, and the
                // GetValues indexes follow that helper's row order.
                if (MassOfObjects[0].IsRead)
                {
                    objs = MassOfObjects[0].GetValues();
                    sw.WriteLine("Дон-Турбо\t" + "Серийный номер ПП:\t" + objs[1].ToString());
                }
                sw.WriteLine("------------------------------------------------------------------------------------------------------------------------------------------------");
                if (MassOfObjects[1].IsRead)
                {
                    objs = MassOfObjects[1].GetValues();
                    if (objs != null)
                    {
                        sw.WriteLine("Состав газа,%\t\t\t" + "Метан \t\t--\t\t" + Convert.ToDouble(objs[3]).ToString(Format2));
                        sw.WriteLine("\t\t\t\t" + "Этан \t\t--\t\t" + Convert.ToDouble(objs[4]).ToString(Format2));
                        sw.WriteLine("\t\t\t\t" + "Пропан    \t--\t\t" + Convert.ToDouble(objs[5]).ToString(Format2));
                        sw.WriteLine("\t\t\t\t" + "Бутан     \t--\t\t" + Convert.ToDouble(objs[6]).ToString(Format2));
                        sw.WriteLine("\t\t\t\t" + "Пентан    \t--\t\t" + Convert.ToDouble(objs[7]).ToString(Format2));
                        sw.WriteLine("\t\t\t\t" + "Азот \t\t--\t\t" + Convert.ToDouble(objs[8]).ToString(Format2));
                        sw.WriteLine("\t\t\t\t" + "СО2 \t\t--\t\t" + Convert.ToDouble(objs[9]).ToString(Format2));
                        sw.WriteLine("\t\t\t\t" + "Кислород \t--\t\t" + Convert.ToDouble(objs[10]).ToString(Format2));
                        sw.WriteLine("\t\t\t\t" + "Плотность \t--\t\t" + Convert.ToDouble(objs[11]).ToString(Format2));
                        sw.WriteLine("------------------------------------------------------------------------------------------------------------------------------------------------");
                    }
                }
                if (MassOfObjects[2].IsRead)
                {
                    objs = MassOfObjects[2].GetValues();
                    if (objs != null)
                    {
                        sw.WriteLine("Договорные значения:     \t" + "Qmin,м3/ч  \t\t\t" + Convert.ToDouble(objs[1]).ToString(Format2));
                        sw.WriteLine("\t\t\t\t" + "Qmax,м3/ч \t\t\t" + Convert.ToDouble(objs[2]).ToString(Format2));
                        sw.WriteLine("\t\t\t\t" + "Qотс,м3/ч \t\t\t" + Convert.ToDouble(objs[3]).ToString(Format2));
                        sw.WriteLine("");
                        sw.WriteLine("\t\t\t\t" + "Расход при НС, м3/ч \t\t" + Convert.ToDouble(objs[4]).ToString(Format2));
                        sw.WriteLine("\t\t\t\t" + "Расход при Q<Qmin, м3/ч \t" + Convert.ToDouble(objs[5]).ToString(Format2));
                        sw.WriteLine("\t\t\t\t" + "Расход при P<Pотс, м3/ч \t" + Convert.ToDouble(objs[6]).ToString(Format2));
                    }
                }
                // Table[1] still holds the month's last day at this point, because ShowValues
                // calls MakeReport before it advances the date. DT therefore fixes the day count
                // used for the rows and the averages. When mass is null, DT falls back to the
                // current month.
                if (mass != null)
                {
                    DT = Convert.ToDateTime(Table[1].Value);
                    try
                    {
                        sw.WriteLine("Отчёт за: " + Convert.ToDateTime(Table[1].Value).ToString("MM.yyyy"));
                    }
                    catch
                    {
                        sw.WriteLine("Отчёт за: " + DateTime.Now.ToString());
                    }
                    sw.WriteLine("------------------------------------------------------------------------------------------------------------------------------------------------");
                    sw.WriteLine("|    Время\t|     Qн,м3\t|      V,м/с\t|\tH,мм\t|\tQвс\t|      НС,ч,м\t|");
                    sw.WriteLine("------------------------------------------------------------------------------------------------------------------------------------------------");
                }
                else
                {
                    DT = DateTime.Now;
                }
                // Формирование строк по дням
                if (mass != null)
                {
                    // Each day takes six slots starting at i * 6: the status, four measured
                    // values, then the hours cell. A cell whose N2 text is longer than seven
                    // characters gets no leading tab; for example, 1234.5 formats to eight
                    // characters and is written without it.
                    for (int i = 0; i < DateTime.DaysInMonth(DT.Year, DT.Month); i++)
                    {
                        txt = "|  ";
                        if ((i + 1).ToString().Length > 7) txt += (i + 1).ToString() + "\t|  "; else txt += "\t" + (i + 1).ToString() + "\t|";
                        // The column sums include every day, even days whose status later prints
                        // as no data.
                        if (Convert.ToDouble(mass[i * 6 + 1]).ToString(Format).Length > 7) txt += Convert.ToDouble(mass[i * 6 + 1]).ToString(Format) + "\t|"; else txt += "\t" + Convert.ToDouble(mass[i * 6 + 1]).ToString(Format) + "\t|"; sumQn += Convert.ToDouble(mass[i * 6 + 1]);
                        if (Convert.ToDouble(mass[i * 6 + 2]).ToString(Format).Length > 7) txt += Convert.ToDouble(mass[i * 6 + 2]).ToString(Format) + "\t|"; else txt += "\t" + Convert.ToDouble(mass[i * 6 + 2]).ToString(Format) + "\t|"; sumV += Convert.ToDouble(mass[i * 6 + 2]);
                        if (Convert.ToDouble(mass[i * 6 + 3]).ToString(Format).Length > 7) txt += Convert.ToDouble(mass[i * 6 + 3]).ToString(Format) + "\t|"; else txt += "\t" + Convert.ToDouble(mass[i * 6 + 3]).ToString(Format) + "\t|"; sumH += Convert.ToDouble(mass[i * 6 + 3]);
                        if (Convert.ToDouble(mass[i * 6 + 4]).ToString(Format).Length > 7) txt += Convert.ToDouble(mass[i * 6 + 4]).ToString(Format) + "\t|"; else txt += "\t" + Convert.ToDouble(mass[i * 6 + 4]).ToString(Format) + "\t|"; sumQvs += Convert.ToDouble(mass[i * 6 + 4]);


                        str = "";
                        // Status 3 prints the no-data text and keeps that day out of the hours
                        // total; any other status prints the raw hours cell.
                        status = Convert.ToByte(mass[i * 6]);
                        if (status == 3)
                        {
                            str = "  Нет данных";
                        }
                        else
                        {
                            str = Convert.ToDouble(mass[i * 6 + 5]).ToString();
                            // The hours cell is read as hours.minutes: 5.30 gives h = 5 and 30
                            // minutes. Minutes are added up separately and carried over into
                            // hours below.
                            h = Convert.ToInt32(Math.Truncate(Convert.ToDouble(mass[i * 6 + 5]))); hours += h; minutes += (Convert.ToInt32((Convert.ToDouble(mass[i * 6 + 5]) - h) * 100));
                        }
                        if (str.Length < 7) txt += "\t" + str + "\t|"; else txt += str + "\t|";
                        sw.WriteLine(txt);
                    }
                }
                else
                {
                    sw.WriteLine("|\t\t\t\t  Нет данных  \t\t\t\t\t|");
                }
                sw.WriteLine("------------------------------------------------------------------------------------------------------------------------------------------------");
                // objs is reused as scratch space, and only indexes 4 to 8 are set. Qн and Qвс are
                // totals, while V and H are averaged over every day of the month; for example, a V
                // sum of 310 over 31 days prints as 10.00.
                objs = new object[10];
                objs[4] = sumQn;
                objs[7] = sumQvs;
                // For example, hours = 10 and minutes = 90 prints "11:30", and 5 minutes prints as
                // ":05".
                objs[8] = (hours + (minutes / 60)).ToString() + ":" + (minutes % 60).ToString("00");
                objs[5] = sumV / DateTime.DaysInMonth(DT.Year, DT.Month);
                objs[6] = sumH / DateTime.DaysInMonth(DT.Year, DT.Month);
                txt = "|   Сумма\t|";
                if (Convert.ToDouble(objs[4]).ToString(Format).Length > 7) txt += Convert.ToDouble(objs[4]).ToString(Format) + "\t|\t\t|\t\t|"; else txt += "\t" + Convert.ToDouble(objs[4]).ToString(Format) + "\t|\t\t|\t\t|";
                if (Convert.ToDouble(objs[7]).ToString(Format).Length > 7) txt += Convert.ToDouble(objs[7]).ToString(Format) + "\t|"; else txt += "\t" + Convert.ToDouble(objs[7]).ToString(Format) + "\t|";
                if (objs[8].ToString().Length > 7) txt += objs[8].ToString() + "\t|"; else txt += "\t" + objs[8].ToString() + "\t|";
                sw.WriteLine(txt);
                txt = "|  Среднее\t|\t\t|";
                if (Convert.ToDouble(objs[5]).ToString(Format).Length > 7) txt += Convert.ToDouble(objs[5]).ToString(Format) + "\t|"; else txt += "\t" + Convert.ToDouble(objs[5]).ToString(Format) + "\t|";
                if (Convert.ToDouble(objs[6]).ToString(Format).Length > 7) txt += Convert.ToDouble(objs[6]).ToString(Format) + "\t|\t\t|\t\t|"; else txt += "\t" + Convert.ToDouble(objs[6]).ToString(Format) + "\t|\t\t|\t\t|";
                sw.WriteLine(txt);
                sw.WriteLine("------------------------------------------------------------------------------------------------------------------------------------------------");
                sw.WriteLine("");
                sw.WriteLine("Представитель абонента\t\t\t  Представитель снабжающей организации");
                sw.WriteLine("");
                sw.WriteLine(" _______________________\t\t\t     ____________________________________");
                sw.Close();

                // Raised only after Close, so the file is complete by the time handlers run.
                if (_Report != null) _Report();
            }
            catch
            {
                // The writer is still null here if opening the file was what failed.
                if (sw != null) sw.Close();
                MessageBox.Show("Ошибка!");
            }
        }
        // Конструктор
        public RS485_L_Values_for_Month()
        {
            // Таблица настроек
            count = 9;
            // Packet keeps the last 32 received bytes. A full reply fills it from index 0, while a
            // short reply sits in its last length2 = 14 bytes, starting at index 18.
            length = 32; length2 = 14;
            CommandForRead = 0x29;
            Name = "Данные за месяц";
            Table = new TableStract[count];
            // A _LengthOfRead of 7 is the size of the day request built in GetPacketForRead.
            _LengthOfRead = 7; _LengthOfWrite = 4;
            channelNumber = 1;
            StartNumber = 0;
            Packet = new byte[length];
            Right = 0;
            for (int i = 0; i < count; i++)
            {
                Table[i].Enable = false;
                Table[i].Comment = "";
                Table[i].Read = 0;
                Table[i].Write = 0;
                Table[i].Value = 0;
            }
            // Collection starts from day 1 of the current month with every day slot zeroed.
            // MakeObjects runs after mass exists, and Current = -1 means no helper has been
            // queried yet.
            DateTime DT = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            Table[1].Value = DT;
            mass = new object[6 * DateTime.DaysInMonth(DT.Year, DT.Month)];
            for (int i = 0; i < mass.Length; i++) mass[i] = 0; MakeObjects();
            Current = -1;
            Rep = 0;
        }
        // Отобразить информацию в ТаблицеНастроек
        protected override void ShowValues()
        {
            DateTime DT1;
            if (Table[0].Enable && Table[0].Read != 0) { Table[0].RtextBox.Text = Table[0].Value.ToString(); Table[0].RtextBox.Enabled = true; }
            if (Table[1].Enable && Table[1].Read != 0) { Table[1].RtextBox.Text = Convert.ToDateTime(Table[1].Value).ToString("dd.MM.yy"); Table[1].RtextBox.Enabled = true; }
            if (Table[2].Enable && Table[2].Read != 0) { Table[2].RtextBox.Text = Convert.ToDateTime(Table[2].Value).ToString(); Table[2].RtextBox.Enabled = true; }
            if (Table[3].Enable && Table[3].Read != 0)
            {
                // Right 2 marks a short reply, and its status is shown as no data.
                if (Right == 2)
                { Table[3].RtextBox.Text = "Нет данных"; }
                else
                { Table[3].RtextBox.Text = (Convert.ToByte(Table[3].Value)).ToString(); }
                Table[3].RtextBox.Enabled = true;
            }
            // Row 3 (the status) goes to slot (Day - 1) * 6 and rows 4 to 8 go to the next five
            // slots. For example, day 3 fills slots 12 to 17, and row 8, the hours cell, lands at
            // offset 5. These rows are stored even when disabled, using whatever Value they hold.
            mass[(((System.DateTime)Table[1].Value).Day - 1) * 6] = Table[3].Value;
            for (int i = 4; i < count; i++)
            {
                if (Table[i].Enable && Table[i].Read != 0)
                {
                    try { Table[i].RtextBox.Text = Convert.ToDouble(Table[i].Value).ToString(FormatStr); }
                    catch {Table[i].RtextBox.Text = Table[i].Value.ToString(); }
                    Table[i].RtextBox.Enabled = true;
                }
                mass[(((System.DateTime)Table[1].Value).Day - 1) * 6 + (i - 3)] = Table[i].Value;
            } DT1 = Convert.ToDateTime(Table[1].Value);
            // On the month's last day the pass is complete: isRead is set, the report is written,
            // and Table[1] is not advanced. On any other day Table[1] moves one day ahead, and the
            // next GetPacketForRead requests that date.
            if (DateTime.DaysInMonth(DT1.Year, DT1.Month) == DT1.Day) { isRead = true; MakeReport(); }
            else Table[1].Value = (Convert.ToDateTime(Table[1].Value)).AddDays(1);
        }
        // Формирование таблицы настроек
        public override bool SetPacket()
        {
            // A result of 0 rejects the buffer. A result of 1 is decoded as a full reply from
            // index 0, and any larger value as a short reply from index length - length2 = 18.
            Right = isRight2();
            if (Right > 0)
            {
                DateTime dt;


                if (Right == 1)
                {
                    if (Table[0].Enable)
                    {
                        Table[0].Value = Packet[1];
                    }
                    // Dates are BCD bytes with the year counted from 2000. Bytes that do not form
                    // a valid date make the DateTime constructor throw.
                    dt = new DateTime(BcdToByte(Packet[3]) + 2000, BcdToByte(Packet[4]), BcdToByte(Packet[5]));
                    if (Table[1].Enable) Table[1].Value = dt;
                    dt = new DateTime(BcdToByte(Packet[6]) + 2000, BcdToByte(Packet[7]), BcdToByte(Packet[8]), BcdToByte(Packet[9]), BcdToByte(Packet[10]), BcdToByte(Packet[11]));
                    if (Table[2].Enable) Table[2].Value = dt;

                    if (Table[3].Enable)
                    {
                        Table[3].Value = BcdToByte(Packet[12]);
                    }
                    // Rows 4 to 7 take four-byte values at offsets 13, 17, 21 and 25 through
                    // GetParamFromPacketIEE.
                    for (int i = 4; i < (count - 1); i++)
                    {
                        if (Table[i].Enable)
                        {
                            Table[i].Value = GetParamFromPacketIEE(ref Packet, (i - 4) * 4 + (4 + 9));
                        }
                    }
                    if (Table[8].Enable)
                    {
                        // Row 8 joins two BCD bytes into hours.hundredths: 0x05 and 0x30 give 5 +
                        // 30 * 0.01 = 5.30, which MakeReport later reads as 5 hours and 30
                        // minutes.
                        Table[8].Value = BcdToByte(Packet[29]) + BcdToByte(Packet[30]) * 0.01;
                    }
                }
                else
                {
                    if (Table[0].Enable)
                    {
                        Table[0].Value = Packet[length - length2 + 1];
                    }
                    dt = new DateTime(BcdToByte(Packet[length - length2 + 3]) + 2000, BcdToByte(Packet[length - length2 + 4]), BcdToByte(Packet[length - length2 + 5]));
                    if (Table[1].Enable) Table[1].Value = dt;
                    dt = new DateTime(BcdToByte(Packet[length - length2 + 6]) + 2000, BcdToByte(Packet[length - length2 + 7]), BcdToByte(Packet[length - length2 + 8]), BcdToByte(Packet[length - length2 + 9]), BcdToByte(Packet[length - length2 + 10]), BcdToByte(Packet[length - length2 + 11]));
                    if (Table[2].Enable) Table[2].Value = dt;

                    if (Table[3].Enable)
                    {
                        // In a short reply the status byte is taken raw rather than BCD-decoded,
                        // and all the measured rows are set to zero whether they are enabled or
                        // not.
                        Table[3].Value = Packet[length - length2 + 12];
                    }
                    for (int i = 4; i < (count); i++)
                    {
                        Table[i].Value = Convert.ToDouble(0);
                    }
                }
                ShowValues(); ClearBuf();
                return true;
            }
            else return false;
        }
        // Приём байта
        public override bool SetByte(byte Buf)
        {
            // While a helper is active (Current 0 to 2), its bytes go to that helper and this
            // object returns false.
            if (Current >= 0 && Current < 3)
            {
                MassOfObjects[Current].SetByte(Buf);
                return false;
            }
            else
            {
                // Otherwise Packet works as a shift register holding the last 32 bytes. Decoding
                // is tried when the read command 0x29 appears at index 0 (a full reply) or at
                // index 18 (a short reply).
                for (int i = 0; i < length - 1; i++) Packet[i] = Packet[i + 1];
                Packet[length - 1] = Buf;
                if (Packet[0] == CommandForRead || Packet[length - length2] == CommandForRead) return SetPacket(); else return false;
            }
        }
        // Фомирование пакета запроса настроек
        public override byte[] GetPacketForRead()
        {
            // Each call moves Current on one step. For steps 1 to 3, a previous helper that is
            // still unread is asked again, and Rep allows only one retry. Helper 0 is sent at
            // Current 0 and sent again when the next call finds it unread. If a third call still
            // finds it unread, Rep reaches 2 and the sequence moves on to helper 1.
            Current++;
            isRead = false;
            if (Current <= 3)
            {
                if ((Current != 0) && !(MassOfObjects[Current - 1].IsRead))
                {
                    Current--;
                    Rep++;
                    if (Rep > 1) { Rep = 0; Current++; }
                }
                else Rep = 0;


                if (Current < 3)
                {
                    // The request length follows the helper whose packet is returned, and that
                    // helper uses this object's channel.
                    _LengthOfRead = MassOfObjects[Current].LengthOfRead;
                    MassOfObjects[Current].ChannelNumber = channelNumber;
                    return MassOfObjects[Current].GetPacketForRead();
                }
            }

            // From Current 3 onward every call builds the 7-byte day request. Inside this method
            // the local byte array named mass hides the object[] field of the same name.
            _LengthOfRead = 7;
            byte[] mass = new byte[_LengthOfRead]; byte k = 0; DateTime DT;
            DT = new DateTime();
            mass[0] = CommandForRead;
            try
            {
                // Byte 1 comes from the text in the row 0 read box; any exception while reading or
                // converting it sends 0xFF instead.
                mass[1] = Convert.ToByte(Table[0].RtextBox.Text);
            }
            catch
            {
                mass[1] = 0xFF;
            }
            DT = Convert.ToDateTime(Table[1].Value);
            // The date in Table[1] is sent as BCD with the year reduced by 2000; for example,
            // month 12 is sent as 0x12.
            mass[3] = ByteToBcd((byte)(DT.Year - 2000));
            mass[4] = ByteToBcd((byte)(DT.Month));
            mass[5] = ByteToBcd((byte)(DT.Day));

            mass[2] = channelNumber;
            isRead = false;
            for (int i = 0; i < _LengthOfRead - 1; i++)
            {
                k += mass[i];
            }
            // The last byte is the two's complement of the byte sum of the first six, so all seven
            // bytes add up to 0 modulo 256; for example, a sum of 0x50 gives 0xB0.
            k = (byte)(~k);
            k++;
            mass[_LengthOfRead - 1] = k;
            return mass;
        }
        // Формирование пакета записи
        public override byte[] GetPacketForWrite()
        {
            return null;
        }
    }
}
