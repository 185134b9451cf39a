/*
 * Polls a metering device over RS485 for one day of hourly records and turns the reply into a
 * printable text report. One cycle first requests four helper parameters in turn: serial data, gas
 * composition, contract ranges and daily sums. It then sends its own request for the day in
 * CurrDay. Current is shared by GetPacketForRead and SetByte: while it points at a helper,
 * incoming bytes go to that helper, and afterwards they fill this object's sliding receive window.
 * A matching reply is decoded into Table and 24 hourly records, which are written to
 * Temp\Report.txt before Report is raised.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;

namespace ARM
{
    //Класс параметров, записанных в ПР с интервалом в один час
    class RS485_Values_for_Day : RS485
    {
        //Количество параметров в классе
        protected const int N = 4;
        //Массив значений из памяти ПР
        protected object [] mass;
        //Массив параметров
        protected RS485 [] MassOfObjects;
        //Номер текущего параметра
        protected int Current;
        //Класс суммарных значений за сутки
        protected RS485_Summ_for_Day PointToSummForDay;
        //Делегат для отчёта
        private DelegateForEvents report;
        /// <summary>
        /// Raised by MakeReport only after the report file has been written and closed, and not
        /// raised when writing fails.
        /// </summary>
        public virtual event DelegateForEvents Report
        {
            // With MethodImplOptions.Synchronized, these instance accessors lock on the object
            // itself while subscribers are added or removed.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { report += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { report -= value; }
        }
        //Имя файла с отчётом
        protected string path;
        public string Path
        {
            // Returns null until MakeReport first runs, and the fixed relative path
            // Temp\Report.txt after that.
            get { return path; }
        }
        //Интервал запроса
        protected DateTime CurrDay;
        //Счётчик попыток считать нужный параметр
        protected int Rep;
        //Флаг получения пакета
        protected int Right = 0;

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public RS485_Values_for_Day()
        {
            // Four Table entries: encoding, day start date, packet time and start hour, in the
            // order SetPacket fills and ShowValues displays them.
            count   = N;
            // Size of the sliding receive window. The full reply has a 13-byte header, then 24
            // hourly records of 10 bytes at offsets 13 to 252, then one last byte.
            length  = 254;
            // A short reply occupies the last 14 bytes of the window, starting at index length -
            // length2 = 240.
            length2 = 14;
            CommandForRead = (byte) ParamsName.HourParams;
            Name            = "Почасовые за день";
            Table           = new TableStract[count];
            // Matches the 7-byte request that GetPacketForRead builds for this object; it is
            // overwritten while a helper is being polled.
            _LengthOfRead   = 7;
            _LengthOfWrite  = 4;
            channelNumber   = 1;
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
            // Must run before anything touches PointToSummForDay, because MakeObjects is what
            // assigns it.
            MakeObjects();
            CurrDay = DateTime.Now;
            // -1 means no helper has been polled yet, so the first GetPacketForRead moves to
            // helper 0.
            Current = -1;
            Rep = 0;
        }
        /// <summary>
        /// Функция перезапускает циклический опрос параметров
        /// </summary>
        public void RestartCount()
        {
            // The next GetPacketForRead starts again at helper 0. The sums helper is
            // re-synchronised to the selected day.
            Current = -1;
            PointToSummForDay.SetTime = CurrDay;
        }
        //Время запроса
        public DateTime SetTime
        {
            set
            {
                // Shows the chosen day in the write box of entry 1, so that entry must already
                // have a WtextBox. The same day goes to the sums helper and to CurrDay, which
                // later feeds the request packet.
                Table[1].WtextBox.Text = value.ToString("dd.MM.yyyy");
                PointToSummForDay.SetTime = value;
                CurrDay = value;
            }
        }
        /// <summary>
        /// Функция создаёт отчёт
        /// </summary>
        private void MakeReport()
        {
            // Defaults are used when Table values can't be converted: the packet time falls back
            // to the current time and start hour h falls back to 0.
            DateTime dt = DateTime.Now;
            object[] values;
            byte h = 0;
            byte k = 0;
            string s = "", t = "";
            string Format = "N2";
            string Format2 = "F03";
            System.IO.StreamWriter w = null;
            try
            {
                try
                {
                    dt = Convert.ToDateTime(Table[2].Value);
                }
                catch
                {
                    dt = DateTime.Now;
                }
                try
                {
                    h = Convert.ToByte(Table[3].Value);
                }
                catch
                {
                    h = 0;
                }

                // The report is overwritten on each call. It is written in UTF-8 to a Temp folder
                // relative to the working directory.
                path = "Temp\\Report.txt";
                w = new System.IO.StreamWriter(path, false, Encoding.UTF8);
                w.WriteLine(dt.ToString());
                w.WriteLine("\t\t\t\t\tАбонент_______________________");

                // Each helper section is printed only if that helper answered during this cycle.
                // The value indexes used below come from each helper's own GetValues layout.
                if (MassOfObjects[0].IsRead)
                {
                    values = MassOfObjects[0].GetValues();
                    w.WriteLine("Дон-Турбо" + "\t" + "Серийный номер ПП:" + "\t" + values[1].ToString());
                }
                w.WriteLine("-------------------------------------------------------------------------------------------------------------------------");
                if (MassOfObjects[1].IsRead)
                {
                    values = MassOfObjects[1].GetValues();
                    if (values != null)
                    {
                        w.WriteLine("Состав газа,%" + "\t\t\t" + "Метан " + "\t\t" + "--" + "\t\t" + Convert.ToDouble(values[3]).ToString(Format2));
                        w.WriteLine("\t\t\t\t" + "Этан " + "\t\t" + "--" + "\t\t" + Convert.ToDouble(values[4]).ToString(Format2));
                        w.WriteLine("\t\t\t\t" + "Пропан    " + "\t" + "--" + "\t\t" + Convert.ToDouble(values[5]).ToString(Format2));
                        w.WriteLine("\t\t\t\t" + "Бутан     " + "\t" + "--" + "\t\t" + Convert.ToDouble(values[6]).ToString(Format2));
                        w.WriteLine("\t\t\t\t" + "Пентан    " + "\t" + "--" + "\t\t" + Convert.ToDouble(values[7]).ToString(Format2));
                        w.WriteLine("\t\t\t\t" + "Азот " + "\t\t" + "--" + "\t\t" + Convert.ToDouble(values[8]).ToString(Format2));
                        w.WriteLine("\t\t\t\t" + "СО2 "  + "\t\t" + "--" + "\t\t" + Convert.ToDouble(values[9]).ToString(Format2));
                        w.WriteLine("\t\t\t\t" + "Кислород " + "\t" + "--" + "\t\t" + Convert.ToDouble(values[10]).ToString(Format2));
                        w.WriteLine("\t\t\t\t" + "Плотность " + "\t" + "--" + "\t\t" + Convert.ToDouble(values[11]).ToString(Format2));
                        w.WriteLine("-------------------------------------------------------------------------------------------------------------------------");
                    }
                }
                if (MassOfObjects[2].IsRead)
                {
                    values = MassOfObjects[2].GetValues();
                    if (values != null)
                    {
                        w.WriteLine("Договорные значения:     " + "\t" + "Qmin,м3/ч  " + "\t\t\t" + Convert.ToDouble(values[1]).ToString(Format2));
                        w.WriteLine("\t\t\t\t" + "Qmax,м3 /ч" + "\t\t\t" + Convert.ToDouble(values[2]).ToString(Format2));
                        w.WriteLine("\t\t\t\t" + "Qотс,м3 /ч" + "\t\t\t" + Convert.ToDouble(values[3]).ToString(Format2));
                        w.WriteLine("");
                        w.WriteLine("\t\t\t\t" + "Расход при НС, м3/ч " + "\t\t " + Convert.ToDouble(values[4]).ToString(Format2));
                        w.WriteLine("\t\t\t\t" + "Расход при Q<Qmin, м3/ч " + "\t " + Convert.ToDouble(values[5]).ToString(Format2));
                        w.WriteLine("\t\t\t\t" + "Расход при P<Pотс, м3/ч " + "\t " + Convert.ToDouble(values[6]).ToString(Format2));
                    }
                }
                try
                {
                    // If Table[1] is not a date, the fallback prints the current date and time in
                    // place of the report day.
                    w.WriteLine("Отчёт за: " + Convert.ToDateTime(Table[1].Value).ToString("d") + "\tНачало суток: " + Table[3].Value.ToString());
                }
                catch
                {
                    w.WriteLine("Отчёт за: " + DateTime.Now.ToString() + "\tНачало суток: " + Table[3].Value.ToString());
                }

                w.WriteLine("-------------------------------------------------------------------------------------------------------------------------");
                w.WriteLine("|    Время \t|     Qн,м3 \t|\tT,C \t|\tP,МПа \t|  НС-Тнс,ч:м \t|");
                w.WriteLine("-------------------------------------------------------------------------------------------------------------------------");
                // this.mass is the decoded hourly array; values holds the sub-parameter values.
                if (this.mass != null)
                {
                    // One row per hour. The label is (i + h) % 24, so the rows start at the
                    // device's day-start hour and wrap: with h = 10 they read 10 to 23, then 0 to
                    // 9.
                    for (int i = 0; i < 24; i++)
                    {
                        s = "|  ";
                        // Cells shorter than 7 characters get an extra leading tab so that the
                        // columns stay aligned.
                        if (((i + h) % 24).ToString().Length < 7)
                            s = s + "\t" + ((i + h) % 24).ToString() + "\t" + "|";
                        else
                            s = s + ((i + h) % 24).ToString() + "\t" + "|";
                        if (Convert.ToDouble(this.mass[i * 5]).ToString(Format).Length < 7)
                            s = s + "\t" + Convert.ToDouble(this.mass[i * 5]).ToString(Format) + "\t" + "|";
                        else
                            s = s + Convert.ToDouble(this.mass[i * 5]).ToString(Format) + "\t" + "|";
                        if (Convert.ToDouble(this.mass[i * 5 + 1]).ToString(Format).Length < 7)
                            s = s + "\t" + Convert.ToDouble(this.mass[i * 5 + 1]).ToString(Format) + "\t" + "|";
                        else
                            s = s + Convert.ToDouble(this.mass[i * 5 + 1]).ToString() + "\t" + "|";
                        if (Convert.ToDouble(this.mass[i * 5 + 2]).ToString(Format).Length < 7)
                            s = s + "\t" + Convert.ToDouble(this.mass[i * 5 + 2]).ToString(Format) + "\t" + "|";
                        else
                            s = s + Convert.ToDouble(this.mass[i * 5 + 2]).ToString(Format) + "\t" + "|";
                        t = "";
                        // Slot 3 holds a boxed byte from RecoverValues, so the direct unboxing
                        // cast works. The cell prints as slot 3, " - ", slot 4 and "м", matching
                        // the ч:м column header.
                        k = (byte)this.mass[i * 5 + 3];
                        t = t + k.ToString() + " - " + this.mass[i*5 + 4] +"м";
                        if (t.Length <= 7)
                            s = s + "\t" + t + "\t" + "|";
                        else
                            s = s + t + "\t" + "|";
                        w.WriteLine(s);
                    }
                }
                else
                {
                    w.WriteLine("|\t\t\t\t  Нет данных  \t\t\t\t\t|");
                }
                w.WriteLine("-------------------------------------------------------------------------------------------------------------------------");
                // The totals block uses the sums helper's values: index 4 is the total flow, 8 the
                // abnormal-state time, 5 and 6 the averages under the T and P columns, and 7 the
                // Qвос row.
                if (MassOfObjects[3].IsRead)
                {
                    values = MassOfObjects[3].GetValues();
                    if (values != null && values.Length > 4)
                    {
                        s = "|   Сумма\t|";
                        if (Convert.ToDouble(values[4]).ToString(Format).Length < 7)
                            s = s + "\t" + Convert.ToDouble(values[4]).ToString(Format) + "\t" + "|\t\t|\t\t|";
                        else
                            s = s + Convert.ToDouble(values[4]).ToString(Format) + "\t" + "|\t\t|\t\t|";
                        // Abnormal-state time is printed as whole hours, a colon, then the
                        // fractional part times 100. For example, 3.25 prints as "3:25" and 3.05 as
                        // "3:05".
                        t = ((int)Math.Floor(Convert.ToDouble(values[8]))).ToString() + ":" + Convert.ToInt32(((Convert.ToDouble(values[8]) - Math.Floor(Convert.ToDouble(values[8]))) * 100)).ToString("00");
                        
                        if (t.Length < 7)
                            s = s + "\t" + t + "\t" + "|";
                        else
                            s = s + t + "\t" + "|";
                        w.WriteLine(s);
                        s = "|   Среднее\t|\t\t|";
                        if (Convert.ToDouble(values[5]).ToString(Format).Length < 7)
                            s = s + "\t" + Convert.ToDouble(values[5]).ToString(Format) + "\t" + "|";
                        else
                            s = s + Convert.ToDouble(values[5]).ToString(Format) + "\t" + "|";
                        if (Convert.ToDouble(values[6]).ToString(Format).Length < 7)
                            s = s + "\t" + Convert.ToDouble(values[6]).ToString(Format) + "\t" + "|\t\t|";
                        else
                            s = s + Convert.ToDouble(values[6]).ToString(Format) + "\t" + "|\t\t|";
                        w.WriteLine(s);
                        s = "|   Qвос   \t|";
                        if (Convert.ToDouble(values[7]).ToString(Format).Length < 7)
                            s = s + "\t" + Convert.ToDouble(values[7]).ToString(Format) + "\t" + "|\t\t|\t\t|\t\t|";
                        else
                            s = s + Convert.ToDouble(values[7]).ToString(Format) + "\t" + "|\t\t|\t\t|\t\t|";
                        w.WriteLine(s);
                    }
                    else
                        w.WriteLine("|\t\t\t\t     Нет данных  \t\t\t\t\t|");
                    w.WriteLine("-------------------------------------------------------------------------------------------------------------------------");
                }
                w.WriteLine("");
                w.WriteLine("Представитель абонента\t  Представитель снабжающей организации");
                w.WriteLine("");
                w.WriteLine(" _______________________\t     ____________________________________");

                // The writer is closed before Report is raised, so subscribers can open the
                // finished file.
                w.Close();
                if (report != null) report();
            }
            catch
            {
                // On any failure the partly written file is closed and an error box is shown.
                // isRead is still set, so the read counts as finished and Report is not raised.
                if (w != null) w.Close();
                isRead = true;
                MessageBox.Show("Ошибка!");
            }
        }
        /// <summary>
        /// Функция создаёт объекты-параметры, необходимые для создания отчёта
        /// </summary>
        private void MakeObjects()
        {
            // A single TextBox, not placed on any form here, is passed by ref as both boxes for
            // every helper table entry. This lets the helpers store values without on-screen
            // controls.
            TextBox a = new TextBox();
            this.MassOfObjects = new RS485[N];
            MassOfObjects[0] = new RS485_5b_2();
            MassOfObjects[1] = new RS485_Telemetr_Sostav();
            MassOfObjects[2] = new RS485_Diapasony();
            // The order matters: MakeReport reads helpers by index, and index 3 must be the sums
            // helper for the cast below.
            MassOfObjects[3] = new RS485_Summ_for_Day();
            for (int i = 0; i < N; i++)
            {
                for (int j = 0; j < MassOfObjects[i].Count; j++)
                {
                    MassOfObjects[i].SetTable(j, 1, 1, "", ref a, ref a, ' ');
                }
            }
            // Keeps a typed reference so that CurrDay can be pushed to the sums helper before it
            // is polled.
            PointToSummForDay = (RS485_Summ_for_Day)MassOfObjects[3];
            PointToSummForDay.SetTime = DateTime.Now;
        }
        /// <summary>
        /// Функция выделяет значения параметра из переданного пакета
        /// </summary>
        /// <param name="Start"> Позиция, с которой необходимо начать разбор пакета </param>
        /// <param name="Packet"> Пакет, передаваемый ПР </param>
        /// <returns> float [] Массив значений параметра </returns>
        private object[] RecoverValues(int Start, ref byte[] Packet)
        {
            // Builds 120 items, five per hour: flow, temperature, pressure, the low nibble of
            // record byte 8, and record byte 9. Each hourly record is 10 bytes long, starting at
            // Start + i * 10.
            object[] MyArr = new object[24 * 5];
            byte[] b = new byte[4];
            for (int i = 0; i < 4; i++) b[i] = 0;
            try
            {
                for (int i = 0; i < 24; i++)
                {
                    // Record bytes 0-3 hold the hourly flow, decoded by GetParamFromPacketIEE.
                    MyArr[i * 5] = GetParamFromPacketIEE(ref Packet, Start + i * 10);
                    for (int j = 0; j < 4; j++) b[j] = 0;
                    // Bit 7 of byte 4 is the temperature sign. Bits 6-4 give the tens digit, bits
                    // 3-0 the units, and byte 5 the hundredths. For example, 0x92 followed by
                    // BcdToByte(byte 5) = 50 gives -(1*10 + 2 + 0.50) = -12.5.
                    b[0] = (byte)((Packet[Start + i * 10 + 4] & 128));
                    b[1] = BcdToByte((byte)((Packet[Start + i * 10 + 4] & 127) >> 4));
                    b[2] = BcdToByte((byte)(Packet[Start + i * 10 + 4] & 15));
                    MyArr[i * 5 + 1] = (float)(b[1] * 10 + b[2] + BcdToByte(Packet[Start + i * 10 + 5]) * 0.01 );
                    if (b[0] > 0) MyArr[i * 5 + 1] = (float) MyArr[i * 5 + 1] * -1;
                    for (int j = 0; j < 4; j++) b[j] = 0;
                    // Pressure is byte 6 + byte 7 * 0.01 + the high nibble of byte 8 * 0.001,
                    // each taken through BcdToByte. For example, 0, 45 and 6 give 0.456.
                    b[0] = BcdToByte(Packet[Start + i * 10 + 6]);
                    b[1] = BcdToByte(Packet[Start + i * 10 + 7]);
                    b[2] = BcdToByte((byte)((Packet[Start + i * 10 + 8] & 240) >> 4));
                    MyArr[i * 5 + 2] = (float)(b[0] + b[1] * 0.01 + b[2] * 0.001);
                    for (int j = 0; j < 4; j++) b[j] = 0;
                    // The low nibble of byte 8 is stored as a raw byte, not passed through
                    // BcdToByte. The high nibble is used above for pressure.
                    MyArr[i * 5 + 3] = (byte)(Packet[Start + i * 10 + 8] & 15);
                    // Byte 9 goes through BcdToByte and is printed after the slot-3 value in the
                    // report's ч:м column.
                    MyArr[i * 5 + 4] = BcdToByte(Packet[Start + i * 10 + 9]);
                }
                return MyArr;
            }
            catch
            {
                // Any exception drops the whole day. mass then becomes null and the report prints
                // "Нет данных" in place of the hourly table.
                return null;
            }
        }
        /// <summary>
        /// Функция выводит полученные значения параметра на экран
        /// </summary>
        protected override void ShowValues()
        {
            //Выводим полученные значения на экран
            if (Table[0].Enable && Table[0].Read != 0)
            {
                // Only entries that are enabled and have a nonzero Read flag are shown. The
                // constructor sets Read to 0 for all of them.
                Table[0].RtextBox.Text = Table[0].Value.ToString();
                Table[0].RtextBox.Enabled = true;
            }
            if (Table[1].Enable && Table[1].Read != 0)
            {
                Table[1].RtextBox.Text = Convert.ToDateTime(Table[1].Value).ToString("dd.MM.yy");
                Table[1].RtextBox.Enabled = true;
            }
            if (Table[2].Enable && Table[2].Read != 0)
            {
                Table[2].RtextBox.Text = Convert.ToDateTime(Table[2].Value).ToString();
                Table[2].RtextBox.Enabled = true;
            }
            if (Table[3].Enable && Table[3].Read != 0)
            {
                Table[3].RtextBox.Text = (Convert.ToByte(Table[3].Value)).ToString();
                Table[3].RtextBox.Enabled = true;
            }
            // Hourly records exist only in a full reply (Right == 1). Decoding and report writing
            // happen here, during SetPacket.
            if (Right == 1)
            {
                // Offset 13 is the first byte after the header fields that SetPacket reads from
                // indexes 0 to 12.
                mass = RecoverValues(13, ref Packet);
                MakeReport();
            }
            else
            {
                // For a short reply, the start-hour box is overwritten with "Нет данных" after its
                // value has been shown above.
                if (Table[3].Enable && Table[3].Read != 0)
                {
                    Table[3].RtextBox.Text = "Нет данных";
                }
            }
        }
        /// <summary>
        /// Функция обрабатывает данные, полученные по последовательному интерфейсу из пакета
        /// </summary>
        /// <returns>true - если no ошибок, false - если есть ошибки</returns>
        public override bool SetPacket()
        {
            // Right is kept in a field because ShowValues later uses it to decide whether hourly
            // records can be decoded.
            Right = isRight2();
            if (Right > 0)
            {
                DateTime dt;
                // For a full reply, the header is read from the start of the window. Other
                // positive codes read the same header layout from offset length - length2.
                if (Right == 1)
                {
                    if (Table[0].Enable)
                    {
                        Table[0].Value = Packet[1];//кодировка
                    }
                    // Date fields pass through BcdToByte before use. The year is stored as an
                    // offset from 2000. If the decoded values fall outside DateTime's range, the
                    // constructor throws.
                    dt = new DateTime(BcdToByte( Packet[3]) + 2000, BcdToByte(Packet[4]), BcdToByte(Packet[5]));
                    if (Table[1].Enable) Table[1].Value = dt;//начало суток
                    // If this date or time throws, isRead stays false and ShowValues and ClearBuf
                    // are not reached.
                    dt = new DateTime(BcdToByte(Packet[6]) + 2000, BcdToByte(Packet[7]), BcdToByte(Packet[8]), BcdToByte(Packet[9]), BcdToByte(Packet[10]), BcdToByte(Packet[11]));
                    if (Table[2].Enable) Table[2].Value = dt;//время пакета
                    if (Table[3].Enable)
                    {
                        Table[3].Value = BcdToByte(Packet[12]);//время начала суток
                    }
                }
                else
                {
                    if (Table[0].Enable)
                    {
                        Table[0].Value = Packet[length - length2 + 1];//кодировка
                    }
                    dt = new DateTime(BcdToByte(Packet[length - length2 + 3]) + 2000, BcdToByte(Packet[length - length2 + 4]), BcdToByte(Packet[length - length2 + 5]));
                    if (Table[1].Enable) Table[1].Value = dt;//начало суток
                    dt = new DateTime(BcdToByte(Packet[length - length2 + 6]) + 2000, BcdToByte(Packet[length - length2 + 7]), BcdToByte(Packet[length - length2 + 8]), BcdToByte(Packet[length - length2 + 9]), BcdToByte(Packet[length - length2 + 10]), BcdToByte(Packet[length - length2 + 11]));
                    if (Table[2].Enable) Table[2].Value = dt;//время пакета
                    if (Table[3].Enable)
                    {
                        Table[3].Value = BcdToByte(Packet[length - length2 + 12]);//время начала суток
                    }
                }
                // isRead is set before ShowValues, so a failure inside MakeReport leaves it true
                // as well.
                isRead = true;
                ShowValues();
                // The window is cleared after a reply is handled, so the same bytes cannot trigger
                // SetPacket again.
                ClearBuf();
                return true;
            } 
            else
                return false;
        }
        /// <summary>
        /// Функция принимает байт, переданный ПР. В случае если принят стартовый байт пакета - переход на функцию SetPacket
        /// </summary>
        /// <param name="Buf"> Байт, переданный ПР </param>
        /// <returns> True - если получен стартовом байт пакета, False - если не получен </returns>
        public override bool SetByte(byte Buf)
        {
            // While Current is between 0 and N-1, incoming bytes belong to the sub-parameter being
            // polled, so they are only passed on and never enter this object's buffer. Current
            // starts at -1 after construction or RestartCount, before any sub-parameter is polled.
            if (Current >= 0 && Current < N)
            {
                // A helper's replies never reach this object's window, and SetByte always returns
                // false while a helper is being polled.
                MassOfObjects[Current].SetByte(Buf);
                return false;
            }
            // Shifts the window left by one byte so that the newest byte is always last. A reply
            // is complete once its command byte reaches index 0 (full) or index 240 (short).
            for (int i = 0; i < length - 1; i++)
            {
                Packet[i] = Packet[i + 1];
            }
            Packet[length - 1] = Buf;
            // The command byte alone only triggers SetPacket. The reply is accepted or rejected by
            // isRight2's result there.
            if ((Packet[0] == CommandForRead) || (Packet[length - length2] == CommandForRead))
                return SetPacket();
            else return false;
        }
        /// <summary>
        /// Функция генерирует пакет для запроса значения параметра у ПР
        /// </summary>
        /// <returns> Пакет для запроса значения параметра из ПР </returns>
        public override byte[] GetPacketForRead()
        {
            // Each call advances one step. Current values 0 to 3 poll helpers, and from N onward
            // this object's own request is sent.
            Current++;
            isRead = false;
            if (Current <= N)
            {
                // If the previous helper did not answer, Current steps back and the helper is
                // asked again. Rep allows one retry: after a second failure Rep resets and polling
                // moves on.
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
                    // The sums helper gets CurrDay right before its request, so it reads the same
                    // day as this object.
                    if (MassOfObjects[Current] == PointToSummForDay) PointToSummForDay.SetTime = CurrDay;
                    _LengthOfRead = MassOfObjects[Current].LengthOfRead;
                    MassOfObjects[Current].ChannelNumber = this.channelNumber;
                    // SetByte sees Current in range and forwards the reply bytes to this helper.
                    return MassOfObjects[Current].GetPacketForRead();
                }
            }
            // The own request is always 7 bytes: command, encoding, channel, BCD year, month and
            // day, and checksum.
            _LengthOfRead = 7;
            byte[] MyArrBuf = new byte[_LengthOfRead];
            byte CRCBuf = 0; //контрольная сумма 
            DateTime dt;//переменная для даты

            isRead = false;              // значение параметра еще не считано.
            MyArrBuf[0] = CommandForRead;             //Указание считать значение параметра
            if (Table[0].Enable)
            {
                try
                {
                    // Byte 1 comes from the text in the encoding read box. If the text doesn't
                    // parse as a byte, or the entry is disabled, 0xFF is sent.
                    MyArrBuf[1] = Convert.ToByte(Table[0].RtextBox.Text);
                }
                catch
                {
                    MyArrBuf[1] = 0xFF;
                }
            }
            else MyArrBuf[1] = 0xFF;
            // The selected day is sent only when entry 1 is enabled; otherwise the current date is
            // used.
            if (Table[1].Enable)
            {
                dt = this.CurrDay;
            }
            else dt = DateTime.Now;
            // The year is sent as an offset from 2000 through ByteToBcd. The cast to byte makes
            // years outside 2000-2255 wrap around.
            MyArrBuf[3] = ByteToBcd((byte)(dt.Year - 2000));
            MyArrBuf[4] = ByteToBcd((byte)(dt.Month));
            MyArrBuf[5] = ByteToBcd((byte)(dt.Day));
            MyArrBuf[2] = this.channelNumber;
            // Sums bytes 0-5, wrapping modulo 256.
            for (int i = 0; i < _LengthOfRead - 1; i++)
            {
                CRCBuf += MyArrBuf[i];
            }
            // The checksum is the two's complement of that sum, so all 7 bytes add up to 0 modulo
            // 256. For example, a sum of 0x3A gives ~0x3A = 0xC5, plus 1 = 0xC6, and 0x3A + 0xC6 =
            // 0x100.
            CRCBuf = (byte)(~CRCBuf);
            CRCBuf++; 
            MyArrBuf[_LengthOfRead-1] = CRCBuf;

            return MyArrBuf;
        }
        public override byte[] GetPacketForWrite()
        {
            
            // This parameter has no write request, so callers get null.
            return null;
        }
    }
}
