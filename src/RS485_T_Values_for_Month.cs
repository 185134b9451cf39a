/*
 * Collects a month of daily records from a device over RS485 and writes them to a text report.
 * Each GetPacketForRead call advances Current. Steps 0 to 2 send the requests of three sub-objects
 * built by MakeObjects, with one retry for a sub-object that did not read, and while Current is in
 * that range SetByte hands every incoming byte to that sub-object. Later steps request the day
 * held in Table[1]. SetByte finds the reply in a sliding window, SetPacket decodes it, and
 * ShowValues stores it in mass (six slots per day) and moves Table[1] on one day. After the last
 * day of the month MakeReport writes Temp\Report.txt from the sub-objects and mass and raises
 * Report.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Text;


namespace ARM
{
    class RS485_T_Values_for_Month : RS485_Values_for_Month
    {
        #region Свойства

        /// <summary>
        /// Backing field for the Report event. MakeReport invokes it only after the report file has
        /// been written and closed.
        /// </summary>
        private DelegateForEvents report;//Делегат для оповещения о том что обменик закончил работу
        public override event DelegateForEvents Report
        {
            add { report += value; }
            remove { report -= value; }
        }//Оповещение об окончании работы

        //Адрес файла куда сохраняется отчёт
        public string Path { get { return path; } }

        //Записывает время для чтения, переписывать в дату поля Value первого элемента Table
        public DateTime SetTime { set 
        { 
            //Конвертируем время
            DateTime DT = new DateTime(value.Year, value.Month, 1);
            // Only the month and year are kept, so the daily requests begin at day 1. For example,
            // 17 March becomes 1 March.
            Table[1].Value = DT;//Заносим в таблицу время
            //Инициализация значений для почасового графика
            mass=new Object[DateTime.DaysInMonth(value.Year,value.Month)*6];
            // mass holds six slots per day: the state, then the five values of rows 4 to 8. It is
            // sized for the chosen month, for example 31 * 6 = 186 for March. All slots start at
            // 0, so days never read print as zeros.
            for (int i = 0; i < mass.Length; i++)
                mass[i] = 0;
            if(Table[1].Enable)Table[1].WtextBox.Text = value.ToString("MM.yyyy");
        } }

        #endregion

        #region Методы

        //Перезапускает счёт
        public void RestartCount() 
        {
            //Конвертируем время
            DateTime DT = new DateTime((Convert.ToDateTime(Table[1].Value)).Year, (Convert.ToDateTime(Table[1].Value)).Month, 1);
            // Moving back to day 1 of the stored month and setting Current to -1 makes the next
            // GetPacketForRead start again at sub-object 0. mass is not cleared, so earlier values
            // stay until they are overwritten.
            Table[1].Value = DT;//Заносим в таблицу время
            Current = -1;
        }

        //Создаёт и заполняет массив, определяя объекты для опроса и устанавливая для них время.
        private void MakeObjects()
        {
            // The same TextBox instance is passed by ref to SetTable for every row of all three
            // sub-objects. It is not placed on any form here.
            TextBox tb = new TextBox();
            MassOfObjects = new RS485[N];
            MassOfObjects[0] = new RS485_5b_2();
            MassOfObjects[1] = new RS485_Telemetr_Sostav();
            MassOfObjects[2] = new RS485_Diapasony();
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < MassOfObjects[i].Count; j++)
                {
                    MassOfObjects[i].SetTable(j, 1, 1, "", ref tb, ref tb, ' ');
                }
            }
        }

        //Создаёт отчёт
        private void MakeReport()
        {
            DateTime date = DateTime.Now;
            Object[] Buf;//Массив для выборки переменных из таблиц опрашиваемых объектов
            byte condition=0;//Состояние памяти
            string str="";//Строка для записи в файл
            string write="";
            int timeEng = 0;//Количество часов неисправности
            double sumQn = 0, sumV = 0, sumP = 0, sumqVs = 0;//Суммы расхода, скорости, давления, расхода при предельных значениях
            int timeEngh = 0, timeEngm = 0;//Переменные для вычисления часов и минут неисправности
            string Format = "N2";//Формат вывода переменных
            string Format2 = "F03";//Формат вывода переменнух для пакета
            StreamWriter sw = null;
            try
            {
                try
                {
                    // Row 2 holds the time of the last reply. If it cannot be converted (for
                    // example the initial integer 0), the current time is printed instead.
                    date = Convert.ToDateTime(Table[2].Value);//Дата и время когда был опрос
                }
                catch
                {
                    date = DateTime.Now;
                }
                // The same relative path is overwritten by every report. If the Temp folder does
                // not exist, the StreamWriter constructor throws and the outer catch shows an
                // error.
                path = "Temp\\Report.txt";//Задаём название файла

                sw = new StreamWriter(path,false,Encoding.UTF8);//Открываем файл на запись

                sw.WriteLine(date.ToString());//Пишем дату открытия файла
                //Пишем абонента и ничего не даём вписать.
                sw.WriteLine("\t\t\t\t\t\t\tАбонент_______________________");
                //Пишем данные из RS485_5b_2
                if (MassOfObjects[0].IsRead)
                {
                    // Each sub-object section is written only if that sub-object read during this
                    // round.
                    Buf = MassOfObjects[0].GetValues();
                    sw.WriteLine("Дон-Турбо\tСерийный номер ПП:\t" + Buf[1].ToString());
                }
                sw.WriteLine("------------------------------------------------------------------------------------------------------------------------------------------------");
                //Пишем данные из RS485_Telemetr_Sostav
                if (MassOfObjects[1].IsRead)
                {
                    Buf = MassOfObjects[1].GetValues();
                    // A null from GetValues skips the whole section, including its closing rule
                    // line.
                    if (Buf != null)
                    {
                        sw.WriteLine("Состав газа,%\t\t\tМетан \t\t--\t\t" + Convert.ToDouble(Buf[3]).ToString(Format2));
                        sw.WriteLine("\t\t\t\tЭтан \t\t--\t\t" + Convert.ToDouble(Buf[4]).ToString(Format2));
                        sw.WriteLine("\t\t\t\tПропан    \t--\t\t" + Convert.ToDouble(Buf[5]).ToString(Format2));
                        sw.WriteLine("\t\t\t\tБутан     \t--\t\t" + Convert.ToDouble(Buf[6]).ToString(Format2));
                        sw.WriteLine("\t\t\t\tПентан    \t--\t\t" + Convert.ToDouble(Buf[7]).ToString(Format2));
                        sw.WriteLine("\t\t\t\tАзот \t\t--\t\t" + Convert.ToDouble(Buf[8]).ToString(Format2));
                        sw.WriteLine("\t\t\t\tСО2 \t\t--\t\t" + Convert.ToDouble(Buf[9]).ToString(Format2));
                        sw.WriteLine("\t\t\t\tКислород \t--\t\t" + Convert.ToDouble(Buf[10]).ToString(Format2));
                        sw.WriteLine("\t\t\t\tПлотность \t--\t\t" + Convert.ToDouble(Buf[11]).ToString(Format2));
                        sw.WriteLine("------------------------------------------------------------------------------------------------------------------------------------------------");
                    }
                }
                //Пишем Данные из RS485_Diapasony
                if (MassOfObjects[2].IsRead)
                {
                    Buf = MassOfObjects[2].GetValues();
                    if (Buf != null)
                    {
                        sw.WriteLine("Договорные значения:     \tQmin,м3/ч  \t\t\t" + Convert.ToDouble(Buf[1]).ToString(Format2));
                        sw.WriteLine("\t\t\t\tQmax,м3/ч \t\t\t" + Convert.ToDouble(Buf[2]).ToString(Format2));
                        sw.WriteLine("\t\t\t\tQотс,м3/ч \t\t\t" + Convert.ToDouble(Buf[3]).ToString(Format2));
                        sw.WriteLine("");
                        sw.WriteLine("\t\t\t\tРасход при НС, м3/ч \t\t" + Convert.ToDouble(Buf[4]).ToString(Format2));
                        sw.WriteLine("\t\t\t\tРасход при Q<Qmin, м3/ч \t" + Convert.ToDouble(Buf[5]).ToString(Format2));
                        sw.WriteLine("\t\t\t\tРасход при P<Pотс, м3/ч \t" + Convert.ToDouble(Buf[6]).ToString(Format2));
                    }
                }
                //Пишем почасовой график
                if (mass != null)
                {
                    // The year and month of row 1 decide how many day rows are printed and what
                    // the averages divide by.
                    date = Convert.ToDateTime(Table[1].Value);
                    try
                    {
                        sw.WriteLine("Отчёт за: " + Convert.ToDateTime(Table[1].Value).ToString("MM.yyyy"));//Пишем дату файла
                    }
                    catch
                    {
                        sw.WriteLine("Отчёт за: " + DateTime.Now.ToString());//Пишем дату файла
                    }
                    sw.WriteLine("------------------------------------------------------------------------------------------------------------------------------------------------");
                    sw.WriteLine("|    Время\t|     Qн,м3\t|      V,м/с\t|\tP,МПа\t|\tQвс\t|      НС,ч,м\t|");
                    sw.WriteLine("------------------------------------------------------------------------------------------------------------------------------------------------");
                }
                else
                {
                    date = DateTime.Now;
                }
                if (mass != null)
                {
                    //Заполняем график
                    for (int i = 0; i < DateTime.DaysInMonth(date.Year, date.Month); i++)
                    {
                        // Each day row reads slots i*6 to i*6+5 of mass; for example, day 3 uses
                        // slots 12 to 17.
                        str = "|  ";
                        #region Выводим время
                        if ((i + 1).ToString().Length <= 7)
                            str = str + "\t" + (i + 1).ToString() + "\t|";
                        else str = str + (i + 1).ToString() + "\t|  ";
                        #endregion
                        #region Выводим Qn
                        // Values of at most seven characters get an extra leading tab so that they
                        // reach the same tab stop as longer ones.
                        if (Convert.ToDouble(mass[i * 6 + 1]).ToString(Format).Length <= 7)
                            str = str + "\t" + Convert.ToDouble(mass[i * 6 + 1]).ToString(Format) + "\t|";
                        else str = str + Convert.ToDouble(mass[i * 6 + 1]).ToString(Format) + "\t|";
                        // Every day is summed whatever its state, and days never read add the
                        // initial 0.
                        sumQn += Convert.ToDouble(mass[i * 6 + 1]);
                        #endregion
                        #region Выводим Цср
                        if (Convert.ToDouble(mass[i * 6 + 2]).ToString(Format).Length <= 7)
                            str = str + "\t" + Convert.ToDouble(mass[i * 6 + 2]).ToString(Format) + "\t|";
                        else str = str + Convert.ToDouble(mass[i * 6 + 2]).ToString(Format) + "\t|";
                        sumV += Convert.ToDouble(mass[i * 6 + 2]);
                        #endregion
                        #region Выводим P
                        if (Convert.ToDouble(mass[i * 6 + 3]).ToString(Format).Length <= 7)
                            str = str + "\t" + Convert.ToDouble(mass[i * 6 + 3]).ToString(Format) + "\t|";
                        else str = str + Convert.ToDouble(mass[i * 6 + 3]).ToString(Format) + "\t|";
                        sumP += Convert.ToDouble(mass[i * 6 + 3]);
                        #endregion
                        #region Выводим Qмв и НС, ч, м
                        if (Convert.ToDouble(mass[i * 6 + 4]).ToString(Format).Length <= 7)
                            str = str + "\t" + Convert.ToDouble(mass[i * 6 + 4]).ToString(Format) + "\t|";
                        else str = str + Convert.ToDouble(mass[i * 6 + 4]).ToString(Format) + "\t|";
                        sumqVs += Convert.ToDouble(mass[i * 6 + 4]);

                        write = "";
                        // Slot 0 is the state that ShowValues copied from row 3. State 3 prints a
                        // no-data marker instead of the fault time and keeps that day out of the
                        // fault total.
                        condition = Convert.ToByte(mass[i * 6]);
                        if (condition == 3)
                        {
                            write = "  Нет данных";
                        }
                        else
                        {
                            write = Convert.ToDouble(mass[i * 6 + 5]).ToString();
                            //Вычисляем часы
                            timeEngh = Convert.ToInt32(Math.Truncate(Convert.ToDouble(mass[i * 6 + 5])));
                            timeEng += timeEngh;
                            //Вычисляем минуты
                            timeEngm += Convert.ToInt32((Convert.ToDouble(mass[i * 6 + 5]) - timeEngh) * 100);
                        }

                        if (write.Length < 7)
                            str = str + "\t" + write + "\t|";
                        else str = str + write + "\t|";
                        #endregion

                        sw.WriteLine(str);//Пишем в файл
                    }
                }
                else
                {
                    sw.WriteLine("|\t\t\t\t  Нет данных  \t\t\t\t\t|");
                }
                sw.WriteLine("------------------------------------------------------------------------------------------------------------------------------------------------");

                // Buf is reused as scratch space for the totals, and only indexes 4 to 8 are set.
                Buf = new Object[10];
                Buf[4] = sumQn;
                Buf[7] = sumqVs;
                // Surplus minutes are carried into hours. For example, 10 h and 135 min gives
                // 12:15. Minutes are zero-padded, so 12 h 5 min prints as 12:05.
                Buf[8] = (timeEng + timeEngm / 60).ToString() + ":" + (timeEngm % 60).ToString("00");
                // Averages divide by all days in the month, not only the days with data. With 30
                // days and a speed total of 60 the average is 2.
                Buf[5] = sumV / DateTime.DaysInMonth(date.Year, date.Month);
                Buf[6] = sumP / DateTime.DaysInMonth(date.Year, date.Month);
                #region Выводим суммы
                // The sum row fills the Qн, Qвс and fault-time columns and leaves V and P empty.
                // The average row below fills only V and P.
                str = "|   Сумма\t|";
                if (Convert.ToDouble(Buf[4]).ToString(Format).Length <= 7)
                    str = str + "\t" + Convert.ToDouble(Buf[4]).ToString(Format) + "\t|\t\t|\t\t|";
                else str = str + Convert.ToDouble(Buf[4]).ToString(Format) + "\t|\t\t|\t\t|";
                if (Convert.ToDouble(Buf[7]).ToString(Format).Length <= 7)
                    str = str + "\t" + Convert.ToDouble(Buf[7]).ToString(Format) + "\t|";
                else str = str + Convert.ToDouble(Buf[7]).ToString(Format) + "\t|";
                if (Buf[8].ToString().Length <= 7)
                    str = str + "\t" + Buf[8].ToString() + "\t|";
                else str = str + Buf[8].ToString() + "\t|";
                sw.WriteLine(str);
                #endregion

                #region Выводим средние
                str = "|  Среднее\t|\t\t|";
                if (Convert.ToDouble(Buf[5]).ToString(Format).Length <= 7)
                    str = str + "\t" + Convert.ToDouble(Buf[5]).ToString(Format) + "\t|";
                else str = str + Convert.ToDouble(Buf[5]).ToString(Format) + "\t|";
                if (Convert.ToDouble(Buf[6]).ToString(Format).Length <= 7)
                    str = str + "\t" + Convert.ToDouble(Buf[6]).ToString(Format) + "\t|\t\t|\t\t|";
                else str = str + Convert.ToDouble(Buf[6]).ToString(Format) + "\t|\t\t|\t\t|";
                sw.WriteLine(str);
                #endregion

                sw.WriteLine("------------------------------------------------------------------------------------------------------------------------------------------------");
                sw.WriteLine("");
                sw.WriteLine("Представитель абонента\t\t\t  Представитель снабжающей организации");
                sw.WriteLine("");
                sw.WriteLine(" _______________________\t\t\t     ____________________________________");
                // The file is closed before Report fires, so its content is complete when handlers
                // run.
                sw.Close();//Закрываем файл

                if (report != null) report();//Оповещаем об окончании
            }
            catch
            {
                // Any failure while writing closes the file if it is open and shows an error box.
                // Report is not raised in that case.
                if (sw != null) sw.Close();
                MessageBox.Show("Ошибка!");
            }
        }

        #endregion

        #region Конструкторы

        public RS485_T_Values_for_Month()
            : base()
        {
            // Rows 0 to 8 are the address, the record date, the reply time, the state and five
            // values. The short reply is matched at index 32 - 14 = 18.
            count = 9;
            length = 32;//Длина пакета
            length2 = 14;
            CommandForRead = 0x29;//Код чтения
            Name = "Данные за месяц";
            Table = new TableStract[count];
            _LengthOfRead = 7;
            _LengthOfWrite = 4;
            channelNumber = 1;//Код канала по умолчанию
            StartNumber = 0;
            Packet = new byte[length];
            Right = 0;

            //Обнуляем таблицу
            for (int i = 0; i < count; i++)
            {
                Table[i].Enable = false;
                Table[i].Comment = "";
                Table[i].Read = 0;
                Table[i].Write = 0;
                Table[i].Value = 0;
            }

            //Берём текущее время для отчёта
            DateTime DT=new DateTime(DateTime.Now.Year,DateTime.Now.Month,1);//Приведение времени к виду 01.мм.гг 00:00:00
            // Starts at the first day of the current month, the same cut that SetTime applies.
            Table[1].Value = DT;
            //Инициализация значений для почасового графика
            mass = new Object[DateTime.DaysInMonth(DT.Year, DT.Month) * 6];
            for (int i = 0; i < mass.Length; i++)
                mass[i] = 0;

            // The sub-objects must exist before GetPacketForRead or MakeReport index
            // MassOfObjects.
            MakeObjects();

            // -1 so that the first GetPacketForRead increments to sub-object 0.
            Current = -1;
            Rep = 0;
        }

        #endregion

        #region Переопределяемые методы

        //Отображает данные по почасам за месяц и создаёт отчёт
        protected override void ShowValues()
        {
            if (Table[0].Enable && Table[0].Read != 0)
            {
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
                // In the short layout the state is not shown as a number.
                if (Right == 2)
                {
                    Table[3].RtextBox.Text = "Нет данных";
                }
                else
                {
                    Table[3].RtextBox.Text = (Convert.ToByte(Table[3].Value)).ToString();
                }
                Table[3].RtextBox.Enabled = true;
            }
            // The slot is chosen from the day in row 1: day 1 uses slots 0 to 5 and day 31 uses
            // 180 to 185. Values are stored whether or not the row is enabled.
            mass[((Convert.ToDateTime(Table[1].Value)).Day - 1) * 6] = Table[3].Value;
            

            for (int i = 4; i < count; i++)
            {
                if (Table[i].Enable && Table[i].Read != 0)
                {
                    try
                    {
                        Table[i].RtextBox.Text = Convert.ToDouble(Table[i].Value).ToString(FormatStr);
                    }
                    catch
                    {
                        Table[i].RtextBox.Text = Table[i].Value.ToString();
                    }
                    Table[i].RtextBox.Enabled = true;
                }
                // Rows 4 to 8 go to slots 1 to 5 of the day (i - 3).
                mass[((Convert.ToDateTime(Table[1].Value)).Day - 1) * 6 + (i - 3)] = Table[i].Value;
            }

            DateTime day = Convert.ToDateTime(Table[1].Value); 
            // Only the last day of the month ends the pass. On any other day row 1 moves on one
            // day, and the next GetPacketForRead requests that day.
            if (DateTime.DaysInMonth(day.Year, day.Month) == day.Day)
            {
                // isRead for this object is set only here, once the whole month is in. SetPacket
                // does not set it.
                isRead = true;
                MakeReport();
            }
            else
            {
                //Переходим на следующий день.
                Table[1].Value = (Convert.ToDateTime(Table[1].Value)).AddDays(1);
            }
        }

        public override bool SetPacket()
        {
            Right = isRight2();
            if (Right > 0)
            {
                DateTime time;
                if (Right == 1)//Тип 1
                {
                    if (Table[0].Enable)
                    {
						
                        // The raw byte is kept as the address, with no BcdToByte conversion.
                        Table[0].Value = Packet[1];
                    }
                    // The year, month and day bytes go through BcdToByte, and the year is stored as
                    // an offset from 2000. A field out of range makes the DateTime constructor
                    // throw.
                    time = new DateTime(BcdToByte(Packet[3])+2000,BcdToByte(Packet[4]),BcdToByte(Packet[5]),0,0,0);
                    // When row 1 is enabled the date in the reply replaces the requested one.
                    // ShowValues then picks the mass slot and the next day from the device's date.
                    if(Table[1].Enable)Table[1].Value = time;
                    // Bytes 6 to 11 are the reply time: year since 2000, month, day, hour, minute
                    // and second.
                    time = new DateTime(BcdToByte(Packet[6]) + 2000, BcdToByte(Packet[7]), BcdToByte(Packet[8]), BcdToByte(Packet[9]), BcdToByte(Packet[10]), BcdToByte(Packet[11]));
                    if (Table[2].Enable) Table[2].Value = time;
                    if (Table[3].Enable)
                    {
                        Table[3].Value = BcdToByte(Packet[12]);
                    }
                    // count - 1 stops at row 7. Rows 4 to 7 take four-byte values at offsets 13,
                    // 17, 21 and 25, and row 8 is decoded separately.
                    for (int i = 4; i < count-1; i++)
                    {
                        if (Table[i].Enable)
                        {
                            Table[i].Value = GetParamFromPacketIEE(ref Packet, (i-4) *4 + 13);
                        }
                    }
                    if (Table[8].Enable)
                    {
                        // Row 8 is whole hours plus hundredths. BcdToByte results 5 and 30 give
                        // 5.30, which MakeReport reads as 5 h 30 min.
                        Table[8].Value = BcdToByte(Packet[29]) + BcdToByte(Packet[30]) * 0.01;
                    }
                }
                else//Тип 2
                {
                    if (Table[0].Enable)
                    {
						
						Table[0].Value = Packet[length - length2  + 1];
                    }
                    // Short-layout offsets are the full ones shifted by length - length2 = 18.
                    time = new DateTime(BcdToByte(Packet[length - length2  + 3]) + 2000, BcdToByte(Packet[length - length2 + 4]), BcdToByte(Packet[length - length2 + 5]),0,0,0);
                    if (Table[1].Enable) Table[1].Value = time;
                    time = new DateTime(BcdToByte(Packet[length - length2 + 6]) + 2000, BcdToByte(Packet[length - length2 + 7]), BcdToByte(Packet[length - length2 + 8]), BcdToByte(Packet[length - length2 + 9]), BcdToByte(Packet[length - length2 + 10]), BcdToByte(Packet[length - length2 + 11]));
                    if (Table[2].Enable) Table[2].Value = time;
                    if (Table[3].Enable)
                    {
                        Table[3].Value = Packet[length - length2 + 12];
                    }
                    // The short layout has no values, so rows 4 to 8 become 0.0 whether enabled or
                    // not, and ShowValues writes those zeros into the day's slots.
                    for (int i = 4; i < count ; i++)
                    {
                        Table[i].Value = Convert.ToDouble(0);
                    }
                }
                ShowValues();
                ClearBuf();
                return true;
            }
            else return false;
        }

        public override bool SetByte(byte Buf)
        {
            // While a sub-object is polled (Current 0 to 2), bytes go only to it and this object's
            // own window is not touched. False is returned whatever the sub-object does with the
            // byte.
            if(Current>=0&&Current<3)
            {
                MassOfObjects[Current].SetByte(Buf);
                return false;
            }
            else
            {
                //Сдвигаем принятый пакет
                for (int i = 0; i < length-1; i++)
                {
                    // This object's own window: a reply is matched when the read command sits at
                    // index 0 (full layout) or at index 18 (short layout).
                    Packet[i] = Packet[i + 1];
                }
                //Приняли из порта байт и поместили его последним в массив
                Packet[length-1] = Buf;
                //Массив готов, файл создан, осталось определить момент когда буфер примет определённые значения в определённом порядке.
                //Данный момент наступает когда первый байт в буфере будет равен CommandForRead.
                if (Packet[0] == CommandForRead || Packet[length- length2] == CommandForRead) return SetPacket();
                else return false;
            }
        }

        public override byte[] GetPacketForRead()
        {
            #region Работа с текущим опрашиваемым объектом
            Current++;
            isRead = false;
            // Step 3 is still a sub-object step only when sub-object 2 has not read and no retry
            // is pending. If it failed, Current goes back to 2 and Rep becomes 1, so the next call
            // (Current 3, Rep 1) moves on to the daily requests.
            if (Current < 3 || (Current == 3 && !MassOfObjects[2].IsRead && Rep == 0))
            {
                // If the previous sub-object has not read, it is asked again once, the last one at
                // step 3. After a second failure Rep resets and polling moves on without it.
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
                // The outer request length follows the sub-object's, and the sub-object is given
                // this object's channel.
                _LengthOfRead = MassOfObjects[Current].LengthOfRead;
                MassOfObjects[Current].ChannelNumber = channelNumber;
                return MassOfObjects[Current].GetPacketForRead();
            }
            #endregion
            else
            {
                //Реакция на чтение почасов за месяц
                _LengthOfRead = 4 + 1 + 2;
                // Seven bytes: command, address, channel, year, month, day and checksum.
                byte[] Buf = new byte[_LengthOfRead];
                byte sum = 0;
                DateTime DT;
                DT=new DateTime();

                //Формируем пакет запроса
                Buf[0] = CommandForRead;
                try
                {
                    Buf[1] = Convert.ToByte(Table[0].RtextBox.Text);
                }
                catch
                {
                    Buf[1] = 0xFF;
                }
                DT = Convert.ToDateTime(Table[1].Value);
                // The date goes out in the same encoding that SetPacket decodes with BcdToByte,
                // with the year as an offset from 2000.
                Buf[3] = ByteToBcd((byte)(DT.Year - 2000));
                Buf[4] = ByteToBcd((byte)DT.Month);
                Buf[5] = ByteToBcd((byte)DT.Day);
                Buf[2] = channelNumber;
                isRead = false;
                //Считаем контрольную сумму
                for (int i = 0; i < _LengthOfRead - 1; i++)
                {
                    sum += Buf[i];
                }
                // Two's complement of the byte sum, so all seven bytes add up to 0 modulo 256.
                sum = (byte)~sum;
                sum++;
                Buf[_LengthOfRead - 1] = sum;
                return Buf;
            }
        }

        public override byte[] GetPacketForWrite()
        {
            return null;
        }
        #endregion
    }
}
