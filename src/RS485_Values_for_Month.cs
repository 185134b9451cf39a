/*
 * Reads a month of daily records from a device over RS485 and turns them into a text report.
 * Polling is one sequence driven by GetPacketForRead and SetByte. It first runs three helper
 * queries held in MassOfObjects, giving each at most one repeat, then sends one request per day,
 * starting from the day held in Table[1]. SetPacket decodes each accepted reply, ShowValues stores
 * it in six slots per day of the shared mass array and moves Table[1] one day forward, and the
 * reply for the month's last day triggers MakeReport, which writes Temp\Report.txt and raises
 * Report. Current only counts up, so running the helper queries again needs RestartCount.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;

// НС,Ч,М

namespace ARM
{
    #region Значения за месяц

    /// <summary>
    /// Monthly query that first polls its own helper queries, then polls one day at a time, keeping
    /// the day's results until the whole month is collected.
    /// </summary>
    class RS485_Values_for_Month : RS485                 
    {
        #region Переменные класса
        /// <summary>
        /// Количество значений в таблице ТР156
        /// </summary>
        protected const int N = 3;
        /// <summary>
        /// Backing delegate for the Report event. MakeReport invokes it with no arguments once the
        /// report file has been written and closed.
        /// </summary>
        private DelegateForEvents report;
        /// <summary>
        /// Результат проверки принятого пакета
        /// </summary>
        protected int Right;
        /// <summary>
        /// Массив данных для отчёта
        /// </summary>
        protected object[] mass;
        /// <summary>
        /// Helper queries polled before the daily records. MakeReport reads them by position: 0 for
        /// the serial number, 1 for the gas composition, 2 for the contract values.
        /// </summary>
        protected RS485[] MassOfObjects;
        /// <summary>
        /// Position in the poll sequence. It is -1 before a run, 0..N-1 while a helper is being
        /// polled, and N or more while days are requested. SetByte routes incoming bytes by this
        /// value.
        /// </summary>
        protected int Current;
        /// <summary>
        /// Set by MakeReport. It stays null until the first report has been attempted.
        /// </summary>
        protected string path;
        /// <summary>
        /// Counts repeated requests to a helper that has not finished. It is reset to 0 when the
        /// helper succeeds or after its second attempt.
        /// </summary>
        protected int Rep; // Число повторений


        #endregion
        #region Конструктор
        public RS485_Values_for_Month() : base()
        {
            // Nine table rows: 0 record number, 1 day date, 2 device timestamp, 3 mode, 4–7 four
            // measured values, 8 hours and minutes. The receive window holds 32 bytes, and a short
            // 14-byte reply form is also accepted.
            count = 9;
            length = 32;
            length2 = 14;
            CommandForRead = 0x29;
            Name = "Данные за месяц";
            Table = new TableStract[count];
            _LengthOfRead = 7;
            _LengthOfWrite = 4;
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
            // Polling starts on the first day of the current month. mass gets six zeroed slots per
            // day, so days that never get a reply still convert to 0 in the report.
            DateTime a = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
            Table[1].Value = a;
            mass = new object[DateTime.DaysInMonth(a.Year, a.Month) * 6];
            for (int i = 0; i < mass.Length; i++)
            {
                mass[i] = 0;
            }

            // Helpers are built before Current is set to -1, so the first GetPacketForRead asks
            // helper 0.
            MakeObjects();
            Current = -1;
            Rep = 0;
        }

        #endregion
        #region Методы класса

        #region Event
        /// <summary>
        /// Subscribers are added and removed under a lock on this instance, the same object the
        /// rest of the class exposes.
        /// </summary>
        public virtual event DelegateForEvents Report
        {
            add
            {
                lock (this)
                {
                    report += value;
                }
            }
            remove
            {
                lock (this)
                {
                    report -= value;
                }
            }
        }
        #endregion

        /// <summary>
        /// Report file path from the last MakeReport call. It is null before then.
        /// </summary>
        public string Path {
            get {return path; }
        }

        /// <summary>
        /// Moves polling to the first day of the given month and rebuilds mass at that month's
        /// size, discarding collected values. It does not reset Current.
        /// </summary>
        public DateTime SetTime {
            set
            {
                DateTime t = new DateTime(value.Year, value.Month, 1);
                Table[1].Value = t;
                mass = new object[DateTime.DaysInMonth(value.Year, value.Month) * 6];
                for (int i = 0; i < mass.Length; i++)
                {
                    mass[i] = 0;
                }
                // The write box shows only month and year, for example 03.2020 style, when row 1
                // is enabled.
                if ( Table[1].Enable )Table[1].WtextBox.Text = value.ToString("MM.yyyy");
            }
        }

        /// <summary>
        /// Обнуление счётчика для опроса
        /// </summary>
        public void RestartCount()
        {
            // Rewinds Table[1] to day 1 of the month it already holds, and sets Current to -1 so
            // the helpers are polled again. Values already in mass are kept and get overwritten as
            // days come in.
            DateTime t = new DateTime((Convert.ToDateTime(Table[1].Value)).Year, (Convert.ToDateTime(Table[1].Value)).Month,1);
            Table[1].Value = t;
            Current = -1;
        }

        /// <summary>
        /// Creates the three helpers and calls SetTable on every row of each one. Both box
        /// arguments get the same TextBox, which is created here and never placed on a form.
        /// </summary>
        private void MakeObjects()
        {
            TextBox box = new TextBox();
            MassOfObjects = new RS485[N];
            MassOfObjects[0] = new RS485_5b_2();
            MassOfObjects[1] = new RS485_Telemetr_Sostav();
            MassOfObjects[2] = new RS485_Diapasony();
            for (int i = 0; i < N; i++)
            {
                for (int j = 0; j < MassOfObjects[i].Count; j++)
                {
                    MassOfObjects[i].SetTable(j, 1, 1, "", ref box, ref box, ' ');
                }
            }
        }
        /// <summary>
        /// Writes the month report to Temp\Report.txt. It prints a heading, the helper sections,
        /// one row per day from mass, a totals row and an averages row, then raises Report. Any
        /// exception along the way closes the file and shows an error box instead.
        /// </summary>
        private void MakeReport()
        {
            DateTime dt = DateTime.Now;
            object[] mas;
            byte status = 0;
            string str = "";
            string str1 = "";
            int h = 0;
            double qn = 0;
            double temp = 0;
            double pressure = 0;
            double qv = 0;
            int hours = 0;
            int minutes = 0;
            string Format = "N2";
            string Format2 = "F03";

            StreamWriter file = null;
            try
            {
                try
                {
                    // The heading uses the device timestamp from the last reply. If Table[2] does
                    // not convert to a date, the local time is used instead.
                    dt = Convert.ToDateTime(Table[2].Value);
                }
                catch { dt = DateTime.Now; }
                // The file is overwritten on every report. If the relative Temp folder is missing,
                // the StreamWriter constructor throws and control goes to the outer catch.
                path = "Temp\\Report.txt";
                file = new StreamWriter(path, false,
                    System.Text.Encoding.UTF8);
                file.WriteLine(dt.ToString());
                file.WriteLine("\t\t\t\t\t\t\tАбонент_______________________");
                // Each helper section is printed only if that helper finished reading. The values
                // are taken from fixed positions in its GetValues array.
                if (MassOfObjects[0].IsRead)
                {
                    mas = MassOfObjects[0].GetValues();
                    file.WriteLine("Дон-Турбо\t" + "Серийный номер ПП:\t" + mas[1].ToString());
                }
                file.WriteLine("------------------------------------------------------------------------------------------------------------------------------------------------");
                if (MassOfObjects[1].IsRead)
                {
                    mas = MassOfObjects[1].GetValues();
                    if (mas != null)
                    {

                        file.WriteLine("Состав газа,%\t\t\t" + "Метан \t\t--\t\t" + Convert.ToDouble(mas[3]).ToString(Format2));
                        file.WriteLine("\t\t\t\t" + "Этан \t\t--\t\t" + Convert.ToDouble(mas[4]).ToString(Format2));
                        file.WriteLine("\t\t\t\t" + "Пропан    \t--\t\t" + Convert.ToDouble(mas[5]).ToString(Format2));
                        file.WriteLine("\t\t\t\t" + "Бутан     \t--\t\t" + Convert.ToDouble(mas[6]).ToString(Format2));
                        file.WriteLine("\t\t\t\t" + "Пентан    \t--\t\t" + Convert.ToDouble(mas[7]).ToString(Format2));
                        file.WriteLine("\t\t\t\t" + "Азот \t\t--\t\t" + Convert.ToDouble(mas[8]).ToString(Format2));
                        file.WriteLine("\t\t\t\t" + "СО2 \t\t--\t\t" + Convert.ToDouble(mas[9]).ToString(Format2));
                        file.WriteLine("\t\t\t\t" + "Кислород \t--\t\t" + Convert.ToDouble(mas[10]).ToString(Format2));
                        file.WriteLine("\t\t\t\t" + "Плотность \t--\t\t" + Convert.ToDouble(mas[11]).ToString(Format2));

                        file.WriteLine("------------------------------------------------------------------------------------------------------------------------------------------------");
                    }
                }
                if (MassOfObjects[2].IsRead)
                {
                    mas = MassOfObjects[2].GetValues();
                    if (mas != null)
                    {
                        file.WriteLine("Договорные значения:     \t" + "Qmin,м3/ч  \t\t\t" + Convert.ToDouble(mas[1]).ToString(Format2));
                        file.WriteLine("\t\t\t\t" + "Qmax,м3/ч \t\t\t" + Convert.ToDouble(mas[2]).ToString(Format2));
                        file.WriteLine("\t\t\t\t" + "Qотс,м3/ч \t\t\t" + Convert.ToDouble(mas[3]).ToString(Format2));
                        file.WriteLine("");
                        file.WriteLine("\t\t\t\t" + "Расход при НС, м3/ч \t\t" + Convert.ToDouble(mas[4]).ToString(Format2));
                        file.WriteLine("\t\t\t\t" + "Расход при Q<Qmin, м3/ч \t" + Convert.ToDouble(mas[5]).ToString(Format2));
                        file.WriteLine("\t\t\t\t" + "Расход при P<Pотс, м3/ч \t" + Convert.ToDouble(mas[6]).ToString(Format2));
                    }
                }
                if (mass != null)
                {
                    // dt is taken from the polled month, so the number of rows and the divisor for
                    // the averages match the month's length.
                    dt = Convert.ToDateTime(Table[1].Value);
                    try
                    {
                        file.WriteLine("Отчёт за: " + Convert.ToDateTime(Table[1].Value).ToString("MM.yyyy"));
                    }
                    catch { file.WriteLine("Отчёт за: " + DateTime.Now.ToString()); }
                    file.WriteLine("------------------------------------------------------------------------------------------------------------------------------------------------");
                    file.WriteLine("|    Время\t|     Qн,м3\t|\tT,C\t|\tP,МПа\t|\tQвс\t|      НС,ч,м\t|");
                    file.WriteLine("------------------------------------------------------------------------------------------------------------------------------------------------");
                }
                else
                {
                    dt = DateTime.Now;
                }
                
                if (mass != null)
                {
                    // Each day has six slots in mass: status, Qн, T, P, Qвс and the packed
                    // hours.minutes value. Day i uses slots i*6 to i*6+5.
                    for (int i = 0; i < DateTime.DaysInMonth(dt.Year, dt.Month); i++)
                    {
                        str = "|  ";
                        if ((i + 1).ToString().Length > 7)
                            str += (i + 1).ToString() + "\t|  ";
                        else
                            str += "\t" + (i + 1).ToString() + "\t|";
                        // A value formatted to more than 7 characters skips the leading tab so the
                        // column stays aligned. For example, with comma grouping, 5.00 gets a tab
                        // and 12,345.00 does not.
                        if ( Convert.ToDouble(mass[i * 6 + 1]).ToString(Format).Length > 7 )
                            str += Convert.ToDouble(mass[i * 6 + 1]).ToString(Format) + "\t|";
                        else
                            str += "\t" + Convert.ToDouble(mass[i * 6 + 1]).ToString(Format) + "\t|";
                        qn += Convert.ToDouble(mass[i * 6 + 1]);
                        
                        if (Convert.ToDouble(mass[i * 6 + 2]).ToString(Format).Length > 7)
                            str += Convert.ToDouble(mass[i * 6 + 2]).ToString(Format) + "\t|";
                        else
                            str += "\t" + Convert.ToDouble(mass[i * 6 + 2]).ToString(Format) + "\t|";
                        temp += Convert.ToDouble(mass[i * 6 + 2]);

                        if (Convert.ToDouble(mass[i * 6 + 3]).ToString(Format).Length > 7)
                            str += Convert.ToDouble(mass[i * 6 + 3]).ToString(Format) + "\t|";
                        else
                            str += "\t" + Convert.ToDouble(mass[i * 6 + 3]).ToString(Format) + "\t|";
                        pressure += Convert.ToDouble(mass[i * 6 + 3]);

                        if (Convert.ToDouble(mass[i * 6 + 4]).ToString(Format).Length > 7)
                            str += Convert.ToDouble(mass[i * 6 + 4]).ToString(Format) + "\t|";
                        else
                            str += "\t" + Convert.ToDouble(mass[i * 6 + 4]).ToString(Format) + "\t|";
                        qv += Convert.ToDouble(mass[i * 6 + 4]);
                        str1 = "";
                        status = Convert.ToByte(mass[i * 6]);
                        // Status 3 prints "no data" in the last column and leaves that day out of
                        // the hour totals. Its four measured values are still added to the sums
                        // above.
                        if (status == 3)
                        {
                            str1 = "  Нет данных";
                        }
                        else
                        {
                            str1 = Convert.ToDouble(mass[i * 6 + 5]).ToString();
                            // Convert.ToInt32 rounds rather than truncates. This absorbs the float
                            // error in a value like 0.37*100, which is 37.0000000000004.
                            h = Convert.ToInt32(Math.Truncate(Convert.ToDouble(mass[i * 6 + 5])));
                            hours += h;
                            // Table[8] packs hours in the whole part and minutes in the
                            // fraction. For example, 125.37 adds 125 to hours and 37 to minutes.
                            minutes += Convert.ToInt32((Convert.ToDouble(mass[i * 6 + 5]) - h) * 100);
                        }
                        if (str1.Length < 7)
                            str += "\t" + str1 + "\t|";
                        else
                            str += str1 + "\t|";
                        file.WriteLine(str);
                    }
                }
                else
                {
                    file.WriteLine("|\t\t\t\t  Нет данных  \t\t\t\t\t|");
                }
                file.WriteLine("------------------------------------------------------------------------------------------------------------------------------------------------");

                // mas is reused as scratch space, and only slots 4 to 8 are filled. Slots 4 and 7
                // hold the Qн and Qвс totals, 5 and 6 hold the averages, and 8 holds the hours
                // text.
                mas = new object[10];
                mas[4] = qn;
                mas[7] = qv;
                // minutes is carried into hours by dividing by 60, so a total of 130 minutes
                // gives +2 hours and remainder 10.
                mas[8] = (hours + minutes / 60).ToString() + ":" + (minutes % 60).ToString("00");
                // The averages divide by every day of the month, including days left at zero. For
                // example, a temperature sum of 300 over 30 days gives 10.00.
                mas[5] = temp / DateTime.DaysInMonth(dt.Year, dt.Month);
                mas[6] = pressure / DateTime.DaysInMonth(dt.Year, dt.Month);
                str = "|   Сумма\t|";
                if (Convert.ToDouble(mas[4]).ToString(Format).Length > 7)
                    str += Convert.ToDouble(mas[4]).ToString(Format) + "\t|\t\t|\t\t|";
                else
                    str += "\t" + Convert.ToDouble(mas[4]).ToString(Format) + "\t|\t\t|\t\t|";
                

                if (Convert.ToDouble(mas[7]).ToString(Format).Length > 7)
                    str += Convert.ToDouble(mas[7]).ToString(Format) + "\t|";
                else
                    str += "\t" + Convert.ToDouble(mas[7]).ToString(Format) + "\t|";
                

                if (mas[8].ToString().Length > 7)
                    str += mas[8].ToString() + "\t|";
                else
                    str += "\t" + mas[8].ToString() + "\t|";
                file.WriteLine(str);
                str = "|  Среднее\t|\t\t|";
                

                if (Convert.ToDouble(mas[5]).ToString(Format).Length > 7)
                    str += Convert.ToDouble(mas[5]).ToString(Format) + "\t|";
                else
                    str += "\t" + Convert.ToDouble(mas[5]).ToString(Format) + "\t|";
                

                if (Convert.ToDouble(mas[6]).ToString(Format).Length > 7)
                    str += Convert.ToDouble(mas[6]).ToString(Format) + "\t|\t\t|\t\t|";
                else
                    str += "\t" + Convert.ToDouble(mas[6]).ToString(Format) + "\t|\t\t|\t\t|";
                file.WriteLine(str);

                file.WriteLine("------------------------------------------------------------------------------------------------------------------------------------------------");
                file.WriteLine("");
                file.WriteLine("Представитель абонента\t\t\t  Представитель снабжающей организации");
                file.WriteLine("");
                file.WriteLine(" _______________________\t\t\t     ____________________________________");
                file.Close();
                

                // The event fires only after Close succeeds, so subscribers can read the complete
                // file at Path.
                if (report != null) report();
            }
            catch
            {
                // On failure, the file is closed if it was opened, and the event is not raised.
                if (file != null) file.Close();
                MessageBox.Show("Ошибка!");
            }
        }
        /// <summary>
        /// Decodes the window once isRight2 accepts it. It returns false and changes nothing when
        /// the check fails.
        /// </summary>
        public override bool SetPacket()
        {
            // A result of 1 selects the full 32-byte layout starting at Packet[0]. Any other
            // positive value selects the short layout starting at length - length2, which is 18.
            Right = isRight2();
            if (Right > 0)
            {
                if (Right == 1)
                {
                    if (Table[0].Enable)
                    {
                        Table[0].Value = Packet[1];
                    }
                    // Date fields are BCD: byte 0x12 becomes 12, and the year byte is offset from
                    // 2000.
                    DateTime d_Date = new DateTime(BcdToByte(Packet[3]) + 2000, BcdToByte(Packet[4]), BcdToByte(Packet[5]));
                    if (Table[1].Enable) Table[1].Value = d_Date;
                    DateTime d_Time = new DateTime(
                        BcdToByte(Packet[6]) + 2000,
                        BcdToByte(Packet[7]),
                        BcdToByte(Packet[8]),
                        BcdToByte(Packet[9]), 
                        BcdToByte(Packet[10]),
                        BcdToByte(Packet[11]));
                    if (Table[2].Enable) Table[2].Value = d_Time;
                    if (Table[3].Enable)
                    {
                        Table[3].Value = BcdToByte(Packet[12]);
                    }

                    // Rows 4 to 7 come from four 4-byte values at offsets 13, 17, 21 and 25.
                    for (int i = 4; i < count - 1; i++)
                    {
                        if (Table[i].Enable)
                        {
                            Table[i].Value = GetParamFromPacketIEE(ref Packet, (i - 4) * 4 + 13);
                        }
                    }
                    if (Table[8].Enable)
                    {

                        // Hours are held in the integer part and minutes in the fraction. For
                        // example, bytes 12 and 5 give 12.05.
                        Table[8].Value = BcdToByte(Packet[29]) + BcdToByte(Packet[30]) * 0.01; // часы и минуты
                    }
                }
                else 
                {
                    if (Table[0].Enable)
                    {
                        // Same fields as the full form, shifted by 18, because the 14-byte reply
                        // sits at the end of the 32-byte window.
                        Table[0].Value = Packet[length - length2 + 1];
                    }
                    DateTime d_Date = new DateTime(BcdToByte(Packet[length - length2 + 3]) + 2000, BcdToByte(Packet[length - length2 + 4]), BcdToByte(Packet[length - length2 + 5]));
                    if (Table[1].Enable) Table[1].Value = d_Date;
                    DateTime d_Time = new DateTime(
                        BcdToByte(Packet[length - length2 + 6]) + 2000,
                        BcdToByte(Packet[length - length2 + 7]),
                        BcdToByte(Packet[length - length2 + 8]),
                        BcdToByte(Packet[length - length2 + 9]),
                        BcdToByte(Packet[length - length2 + 10]),
                        BcdToByte(Packet[length - length2 + 11]));
                    if (Table[2].Enable) Table[2].Value = d_Time;
                    if (Table[3].Enable)
                    {
                        Table[3].Value = Packet[length - length2 + 12];
                    }
                    // The short reply carries no measurements, so rows 4 to 8 are zeroed and the
                    // day enters mass with zeros.
                    for (int i = 4; i < count; i++)
                    {
                        Table[i].Value = Convert.ToDouble(0);
                    }
                }
                // ShowValues stores the day and advances Table[1]. Only then is the buffer cleared
                // and true returned.
                ShowValues();
                ClearBuf();
                return true;
            }
            else return false;
        }
        /// <summary>
        /// Puts decoded values into the read boxes and into mass, then either finishes the month or
        /// moves to the next day.
        /// </summary>
        protected override void ShowValues()
        {
            if (Table[0].Enable && Table[0].Read != 0)
            {
                Table[0].RtextBox.Text = Table[0].Value.ToString();
                Table[0].RtextBox.Enabled = true;
            }
            if ( Table[1].Enable && Table[1].Read != 0 )
            {
                Table[1].RtextBox.Text = Convert.ToDateTime(Table[1].Value).ToString("dd.MM.yy"); //date
                Table[1].RtextBox.Enabled = true;
            }
            if ( Table[2].Enable && Table[2].Read != 0 )
            {
                Table[2].RtextBox.Text = Convert.ToDateTime(Table[2].Value).ToString(); //time
                Table[2].RtextBox.Enabled = true;
            }
            if (Table[3].Enable && Table[3].Read != 0)
            {
                if (Right == 2)
                {
                    Table[3].RtextBox.Text = "Нет данных"; //mode
                }
                else
                {
                    Table[3].RtextBox.Text = (Convert.ToByte(Table[3].Value)).ToString(); //mode
                }
                Table[3].RtextBox.Enabled = true;
            }
            // Example: day 3 gives base index 12. Mode goes to slot 12, and rows 4 to 8 go to
            // slots 13 to 17.
            mass[ ((Convert.ToDateTime(Table[1].Value)).Day-1)*6] = Table[3].Value;

            for (int i = 4; i < count; i++)
            {
                if (Table[i].Enable && Table[i].Read != 0)
                {
                    try
                    {
                        Table[i].RtextBox.Text = Convert.ToDouble(Table[i].Value).ToString(FormatStr); //qv или qn или разница
                    }
                    catch
                    {
                        Table[i].RtextBox.Text = Table[i].Value.ToString(); //время нерабочего состояния
                    }
                    Table[i].RtextBox.Enabled = true;
                }
                // Values are stored in mass even when their row is disabled or unread, so the
                // report still has every column.
                mass[ ((Convert.ToDateTime(Table[1].Value)).Day-1)*6 + (i-3)] = Table[i].Value;
            }
            DateTime a = (Convert.ToDateTime(Table[1].Value));
            // isRead becomes true only after the last day of the month, so IsRead marks the whole
            // month as done.
            if (DateTime.DaysInMonth(a.Year, a.Month) == a.Day)
            {
                isRead = true;
                MakeReport();
            }
            else
            {
                // Advancing the day makes the next GetPacketForRead request the following date.
                Table[1].Value = (Convert.ToDateTime(Table[1].Value)).AddDays(1);
            }
        }

        /// <summary>
        /// While a helper is being polled, each byte goes to that helper. The helper's result is
        /// discarded, and whether it finished is checked through IsRead on the next
        /// GetPacketForRead.
        /// </summary>
        public override bool SetByte(byte Buf)
        {
            if (Current >= 0 && Current < N)
            {
                MassOfObjects[Current].SetByte(Buf);
                return false;
            }
            else
            {
                // The window shifts left one byte per call. The frame is tested when the command
                // byte reaches index 0 (full reply) or index 18 (a 14-byte reply whose last byte
                // just arrived).
                for (int i = 0; i < length - 1; i++)
                {
                    Packet[i] = Packet[i + 1];
                }
                Packet[length - 1] = Buf;
                if (Packet[0] == CommandForRead || Packet[length - length2] == CommandForRead)
                    return SetPacket();
                else
                    return false;
            }
        }

        /// <summary>
        /// Returns the next request in the sequence: helper packets while Current is below N, and
        /// day requests after that.
        /// </summary>
        public override byte[] GetPacketForRead()
        {
            Current++;
            isRead = false;
            if (Current <= N)
            {
                // If the previous helper has not finished, it is asked again once. Trace: Current
                // 1, helper 0 unread, Rep becomes 1, and helper 0 is resent. On the next call Rep
                // becomes 2, which is over 1, so Rep resets and the sequence moves on to helper 1.
                if (Current != 0 && !MassOfObjects[Current - 1].IsRead)
                {
                    Current--;
                    Rep++;
                    if (Rep > 1)
                    {
                        Rep = 0;
                        Current++;
                    }
                }
                else
                {
                    Rep = 0;
                }
                if (Current < N)
                {
                    // The helper's reply length is copied so the caller waits for the right number
                    // of bytes.
                    _LengthOfRead = MassOfObjects[Current].LengthOfRead;
                    MassOfObjects[Current].ChannelNumber = channelNumber;
                    return MassOfObjects[Current].GetPacketForRead();
                }
            }
            // Day request: command, record number, channel, BCD year-2000, month, day, checksum.
            _LengthOfRead = 7;
            byte[] Pack;
            Pack = new byte[_LengthOfRead];
            byte CS = 0;
            DateTime time = new DateTime();
            Pack[0] = CommandForRead;
            try
            {
                // The record number is read from the read box. Text that is empty, non-numeric or
                // above 255 sends 255.
                Pack[1] = Convert.ToByte(Table[0].RtextBox.Text); //Номер тахограммы, которую запрашиваем
            }
            catch
            {
                Pack[1] = 255;
            }
            time = Convert.ToDateTime(Table[1].Value);
            Pack[3] = ByteToBcd((byte)(time.Year - 2000));
            Pack[4] = ByteToBcd((byte)time.Month);
            Pack[5] = ByteToBcd((byte)time.Day);
            Pack[2] = channelNumber;
            isRead = false;
            // The checksum is the two's complement of the sum of the first six bytes, so all seven
            // bytes add up to 0 mod 256. For example, a sum of 0x53 gives 0xAD.
            for (int i = 0; i < _LengthOfRead - 1; i++)
            {
                CS += Pack[i];
            }
            CS = (byte)~CS;
            CS++;
            Pack[_LengthOfRead - 1] = CS;
            return Pack;
        }

        /// <summary>
        /// This query builds no write request and returns null.
        /// </summary>
        public override byte[] GetPacketForWrite()
        {
            return null;
        }
        #endregion
    }
   
    #endregion
}
