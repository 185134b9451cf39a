/*
 * Reads a device archive in two phases and writes it out as a text report. Successive
 * GetPacketForRead calls first walk four helper readers, with SetByte forwarding each received
 * byte to the helper currently being polled. They then send the archive request itself, and from
 * then on SetByte keeps the newest bytes in a sliding window. Setting IsGetting to false
 * afterwards searches that window for a reply whose checksum holds, and SetPacket decodes its
 * 10-byte records and writes the report file from them and from whatever the helpers read. Current
 * is the shared cursor, and RestartCount resets it to begin a new cycle.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace ARM
{
    class RS485_Din_Arhiv : RS485
    {
        /// <summary>
        /// Index of the helper reader being polled: -1 before the first request, 0 to N-1 while
        /// helpers are polled, and N or more once the archive request has been built.
        /// </summary>
        public int Current;

        /// <summary>
        /// Decoded archive records, five slots each: the values for the Qн, Tср and Pср report
        /// columns, then hours and minutes. It is null when decoding failed, which makes the report
        /// print its no-data row.
        /// </summary>
        private object[] mass;

        /// <summary>
        /// Backing delegate for the Report event, raised only after a report file has been written
        /// and closed.
        /// </summary>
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

        /// <summary>
        /// Number of helper readers polled before the archive request, and the size of
        /// MassOfObjects. Methods that declare a local N refer to this one by its full name.
        /// </summary>
        public static int N = 4;

        private RS485[] MassOfObjects;

        private bool isGetting;

        /// <summary>
        /// Setting false while in the archive phase, with no reply accepted yet, searches the
        /// window for that reply. A reply is three header bytes (channel, command, object byte),
        /// whole 10-byte records and one checksum byte, and it ends at the end of the window. It
        /// can therefore only start at length-4-10k, and i steps back by 10 over those offsets. For
        /// example, a two-record reply is 24 bytes long and is found on the third try, at i =
        /// length-23. The first start whose header matches and whose checksum passes wins.
        /// </summary>
        public bool IsGetting
        {
            get
            {
                return isGetting;
            }
            set
            {
                if (!value && Current >= N && !isRead)
                {
                    // Stored before the search, so the flag reads false whether or not a reply is
                    // found.
                    isGetting = value;
                    int i = length - 3;
                    while (i > 0)
                    {
                        if (Packet[i - 1] == channelNumber && Packet[i] == CommandForRead)
                        {
                            if (SetPacket(i - 1)) return;
                        }
                        i -= 10;
                    }
                }
                else
                    isGetting = value;
            }
        }

        /// <summary>
        /// Read-only access to the report file name built in MakeReport; Report handlers can read
        /// it once the file is closed.
        /// </summary>
        private string path;

        public string Path
        {
            get
            {
                return path;
            }
        }

        /// <summary>
        /// Creates the four helper readers in the order GetPacketForRead polls them. In the report,
        /// index 0 supplies the serial number, and indices 1 to 3 supply the gas composition,
        /// diameter and flow-range sections.
        /// </summary>
        private void MakeObjects()
        {
            // One TextBox, never placed on a form, is passed as both the read and the write box of
            // every helper row, with read and write flags of 1.
            TextBox t = new TextBox();
            MassOfObjects = new RS485[N];
            MassOfObjects[0] = new RS485_5b();
            MassOfObjects[1] = new RS485_Din_Sostav();
            MassOfObjects[2] = new RS485_Din_Diametr();
            MassOfObjects[3] = new RS485_Din_Diap();
            for (int k = 0; k < N; k++)
            {
                for (int j = 0; j < MassOfObjects[k].Count; j++)
                {
                    MassOfObjects[k].SetTable(j, 1, 1, "", ref t,ref t, ' ');
                }
            }
        }

        /// <summary>
        /// Sets the cursor so that the next GetPacketForRead, which increments first, polls helper
        /// 0 again.
        /// </summary>
        public void RestartCount()
        {
            Current = -1;
        }

        /// <summary>
        /// Writes the report to Temp, named after the zero-based object and start numbers, while
        /// the header line inside shows both plus one. Helper sections are written only for helpers
        /// that answered. Each cell gets a leading tab only when its text is at most 7 characters,
        /// which keeps the tab-separated columns roughly aligned. Any exception closes the writer
        /// and shows an error box instead of raising Report.
        /// </summary>
        private void MakeReport()
        {
            DateTime dt = DateTime.Now;
            Object[] values;
            String line1 = "";
            String line2 = "";
            // Running sums of the volume, temperature and pressure columns.
            double s = 0;
            double s1 = 0;
            double s2 = 0;
            // Set when any record's volume is below the one before it, meaning the column is not a
            // rising total.
            Boolean b = false;
            int h1, m1, h2, m2;
            h1 = m1 = h2 = m2 = 0;
            String Format = "N2";
            String Format2 = "F04";
            StreamWriter sw = null;
            try
            {
                path = "Temp\\Объект № " + Convert.ToByte(Table[0].Value).ToString() + " - Пуск№ " + Convert.ToByte(Table[1].Value).ToString() + ".txt";
                sw = new StreamWriter(path, false, Encoding.UTF8);
                sw.WriteLine(dt.ToString());
                sw.WriteLine("\t\t\t\t\t\t\tАбонент_______________________");
                if (MassOfObjects[0].IsRead)
                {
                    values = MassOfObjects[0].GetValues();
                    sw.WriteLine("Дон-Турбо" + "\t" + "Серийный номер:" + "\t" + values[1].ToString());
                }
                sw.WriteLine("------------------------------------------------------------------------------------------------------------------------------------------------");
                if (MassOfObjects[1].IsRead)
                {
                    values = MassOfObjects[1].GetValues();
                    if (values != null)
                    {
                        sw.WriteLine("Состав газа,%" + "\t\t\t" + "Метан " + "\t\t" + "--" + "\t\t" + Convert.ToDouble(values[2]).ToString(Format2));
                        sw.WriteLine("\t\t\t\t" + "Этан " + "\t\t" + "--" + "\t\t" + Convert.ToDouble(values[3]).ToString(Format2));
                        sw.WriteLine("\t\t\t\t" + "Пропан    " + "\t" + "--" + "\t\t" + Convert.ToDouble(values[4]).ToString(Format2));
                        sw.WriteLine("\t\t\t\t" + "Бутан     " + "\t" + "--" + "\t\t" + Convert.ToDouble(values[5]).ToString(Format2));
                        sw.WriteLine("\t\t\t\t" + "Пентан    " + "\t" + "--" + "\t\t" + Convert.ToDouble(values[6]).ToString(Format2));
                        sw.WriteLine("\t\t\t\t" + "Азот " + "\t\t" + "--" + "\t\t" + Convert.ToDouble(values[7]).ToString(Format2));
                        sw.WriteLine("\t\t\t\t" + "СО2 " + "\t\t" + "--" + "\t\t" + Convert.ToDouble(values[8]).ToString(Format2));
                        sw.WriteLine("\t\t\t\t" + "Кислород " + "\t" + "--" + "\t\t" + Convert.ToDouble(values[9]).ToString(Format2));
                        sw.WriteLine("\t\t\t\t" + "Плотность " + "\t" + "--" + "\t\t" + Convert.ToDouble(values[10]).ToString(Format2));
                        sw.WriteLine("------------------------------------------------------------------------------------------------------------------------------------------------");
                    }
                }
                if (MassOfObjects[2].IsRead)
                {
                    sw.WriteLine("Договорные значения:");
                    values = MassOfObjects[2].GetValues();
                    if (values != null)
                    {
                        sw.WriteLine("\t\t\t\t" + "Диаметр,м: \t\t\t" + Convert.ToDouble(values[2]).ToString(Format));
                    }
                }
                if (MassOfObjects[3].IsRead)
                {
                    values = MassOfObjects[3].GetValues();
                    if (values != null)
                    {
                        sw.WriteLine("\t\t\t\t" + "Qmin,м3/ч " + "\t\t\t" + Convert.ToDouble(values[2]).ToString(Format));
                        sw.WriteLine("\t\t\t\t" + "Qmax,м3/ч " + "\t\t\t" + Convert.ToDouble(values[3]).ToString(Format));
                        sw.WriteLine("\t\t\t\t" + "Qотс,м3/ч " + "\t\t\t" + Convert.ToDouble(values[4]).ToString(Format));
                        sw.WriteLine("");
                        sw.WriteLine("\t\t\t\t" + "Расход при НС, м3/ч " + "\t\t" + Convert.ToDouble(values[5]).ToString(Format));
                        sw.WriteLine("\t\t\t\t" + "Расход при Q<Qmin, м3/ч " + "\t" + Convert.ToDouble(values[6]).ToString(Format));
                        sw.WriteLine("\t\t\t\t" + "Расход при P<Pотс, м3/ч " + "\t" + Convert.ToDouble(values[7]).ToString(Format));
                    }
                }
                sw.WriteLine("Отчёт за:  "+DateTime.Now.ToString()+"     Объект №:  "+(Convert.ToByte(Table[0].Value)+1)+"   -   Пуск№:  "+(Convert.ToByte(Table[1].Value)+1));
                sw.WriteLine("-------------------------------------------------------------------------------------------------------------------------");
                sw.WriteLine("|    Номер\t|    Qн,м3\t|\tTср,C\t|    Pср,МПа\t|    Время,ч:м\t|");
                sw.WriteLine("-------------------------------------------------------------------------------------------------------------------------");
                if (mass != null && mass.Length > 0)
                {
                    // Each record takes five slots, so i counts records; printed row numbers are
                    // one-based.
                    for (int i = 0; i < mass.Length / 5; i++)
                    {
                        line1 = "|  ";
                        if ((i + 1).ToString().Length > 7)
                            line1 += (i + 1).ToString() + "\t|  ";
                        else
                            line1 += "\t" + (i + 1).ToString() + "\t|";
                        if (Convert.ToDouble(mass[i * 5]).ToString(Format).Length > 7)
                            line1 += Convert.ToDouble(mass[i * 5]).ToString(Format) + "\t|";
                        else
                            line1 += "\t" + Convert.ToDouble(mass[i * 5]).ToString(Format) + "\t|";
                        // Compares with the previous record's volume to detect a drop; the first
                        // record has nothing to compare with.
                        if (i > 0 && Convert.ToDouble(mass[i * 5]) < Convert.ToDouble(mass[(i - 1) * 5])) b = true;
                        s += Convert.ToDouble(mass[i * 5]);
                        if (Convert.ToDouble(mass[i * 5 + 1]).ToString(Format).Length > 7)
                            line1 += Convert.ToDouble(mass[i * 5 + 1]).ToString(Format) + "\t|";
                        else
                            line1 += "\t" + Convert.ToDouble(mass[i * 5 + 1]).ToString(Format) + "\t|";
                        s1 += Convert.ToDouble(mass[i * 5 + 1]);
                        if (Convert.ToDouble(mass[i * 5 + 2]).ToString(Format).Length > 7)
                            line1 += Convert.ToDouble(mass[i * 5 + 2]).ToString(Format) + "\t|";
                        else
                            line1 += "\t" + Convert.ToDouble(mass[i * 5 + 2]).ToString(Format) + "\t|";
                        s2 += Convert.ToDouble(mass[i * 5 + 2]);
                        line2 = Convert.ToInt32(mass[i * 5 + 3]).ToString("00") + ":" + Convert.ToInt32(mass[i * 5 + 4]).ToString("00");
                        if (line2.Length > 7)
                        {
                            line1 += line2 + "\t|";
                        }
                        else
                        {
                            line1 += "\t" + line2 + "\t|";
                        }
                        sw.WriteLine(line1);
                    }
                    sw.WriteLine("-------------------------------------------------------------------------------------------------------------------------");
                    // values is reused as scratch: slot 4 holds the mean volume, slots 5 and 6 the
                    // mean temperature and pressure, and slot 8 the elapsed time.
                    values = new Object[10];
                    values[4] = s / (mass.Length / 5);
                    // Elapsed time runs from the first record's hours and minutes to those of the
                    // last record, which sit in the final two slots. It wraps past midnight and
                    // borrows an hour when the minutes would go negative. For example, first 22:50
                    // and last 01:10 give h2 = 25, then h2 = 24 and m2 = 70, so the result is
                    // 02:20.
                    h1 = Convert.ToInt32(mass[3]);
                    m1 = Convert.ToInt32(mass[4]);
                    h2 = Convert.ToInt32(mass[mass.Length - 2]);
                    m2 = Convert.ToInt32(mass[mass.Length - 1]);
                    if (h2 < h1) h2 += 24;
                    if (m2 < m1)
                    {
                        h2--;
                        m2 += 60;
                    }
                    values[8] = (h2 - h1).ToString("00") + ":" + (m2 - m1).ToString("00");
                    // Dividing by mass.Length and multiplying by 5 equals dividing by the record
                    // count: with 3 records mass.Length is 15, and s1 / 15 * 5 = s1 / 3.
                    values[5] = s1 / mass.Length * 5;
                    values[6] = s2 / mass.Length * 5;
                    // With a rising volume column, the last record's volume is the total, so the
                    // Сумма row shows it. After a drop, that cell is left empty and the Среднее
                    // row shows the mean volume instead.
                    if (!b)
                    {
                        line1 = "|   Сумма\t|";
                        if (Convert.ToDouble(mass[mass.Length-5]).ToString(Format).Length > 7)
                            line1 += Convert.ToDouble(mass[mass.Length - 5]).ToString(Format) + "\t|\t\t|\t\t|";
                        else
                            line1 += "\t" + Convert.ToDouble(mass[mass.Length - 5]).ToString(Format) + "\t|\t\t|\t\t|";
                    }
                    else
                    {
                        line1 = "|   Сумма\t|\t\t|\t\t|\t\t|";
                    }
                    if (values[8].ToString().Length > 7)
                        line1 += values[8].ToString() + "\t|";
                    else
                        line1 += "\t" + values[8].ToString() + "\t|";
                    sw.WriteLine(line1);
                    if (b)
                    {
                        line1 = "|  Среднее\t|";
                        if (Convert.ToDouble(values[4]).ToString(Format).Length > 7)
                            line1 += Convert.ToDouble(values[4]).ToString(Format) + "\t|";
                        else
                            line1 += "\t" + Convert.ToDouble(values[4]).ToString(Format) + "\t|";
                    }
                    else
                    {
                        line1 = "|  Среднее\t|\t\t|";
                    }
                    if (Convert.ToDouble(values[5]).ToString(Format).Length > 7)
                        line1 += Convert.ToDouble(values[5]).ToString(Format) + "\t|";
                    else
                        line1 += "\t" + Convert.ToDouble(values[5]).ToString(Format) + "\t|";
                    if (Convert.ToDouble(values[6]).ToString(Format).Length > 7)
                        line1 += Convert.ToDouble(values[6]).ToString(Format) + "\t|\t\t|";
                    else
                        line1 += "\t" + Convert.ToDouble(values[6]).ToString(Format) + "\t|\t\t|";
                    sw.WriteLine(line1);
                }
                else
                {
                    // Reached when there are no records, or when decoding failed and mass is null.
                    sw.WriteLine("|\t\t\t\t  Нет данных  \t\t\t\t\t|");
                }
                sw.WriteLine("-------------------------------------------------------------------------------------------------------------------------");
                sw.WriteLine("");
                sw.WriteLine("Представитель абонента\t\t\t  Представитель снабжающей организации");
                sw.WriteLine("");
                sw.WriteLine(" _______________________\t\t\t     ____________________________________");
                // The writer is closed before Report is raised, so handlers can open the file
                // named by Path.
                sw.Close();
                if (report != null)
                    report();
            }
            catch
            {
                // The writer is still null if building the path or opening the file failed.
                if (sw != null) sw.Close();
                MessageBox.Show("Ошибка!");
            }
        }

        /// <summary>
        /// Two rows hold the object number and the start number, both stored zero-based. length is
        /// the size of the receive window that SetByte slides over. The cursor starts at -1 so that
        /// the first request goes to helper 0.
        /// </summary>
        public RS485_Din_Arhiv()
        {
            count = 2;
            length = 14403;
            CommandForRead = 0x39;
            Name = "(Динам)Архив";
            Table = new RS485.TableStract[count];
            _LengthOfRead = 5;
            _LengthOfWrite = 5;
            channelNumber = 1;
            StartNumber = 0;
            isGetting = false;
            Packet = new byte[length];
            for (int i = 0; i < count; i++)
            {
                Table[i].Enable = false;
                Table[i].Comment = "";
                Table[i].Read = 0;
                Table[i].Write = 0;
                Table[i].Value = 0;
            }
            MakeObjects();
            Current = -1;
            Rep = 0;
        }

        /// <summary>
        /// Counts repeat requests to an unanswered helper within the current cycle, allowing one
        /// repeat per helper.
        /// </summary>
        private int Rep;

        /// <summary>
        /// Decodes every whole 10-byte record between the three-byte header at _Start and the
        /// checksum at the window's end, five values per record. The local N is the record count
        /// and shadows the static N. Any exception yields null.
        /// </summary>
        private object[] RecoverValues(int _Start, ref byte[] Packet)
        {
            int i = _Start + 3;
            int N = (length-_Start-4)/10;
            Object[] chast = new object[N * 5];
            byte[] temp = new byte[4];
            for (int k = 0; k < 4; k++) temp[k] = 0;
            try
            {
                for (int j = 0; j < N; j++)
                {
                    // Bytes 0 to 3 of the record go to GetParamFromPacketIEE; the next field
                    // begins at byte 4.
                    chast[j * 5] = GetParamFromPacketIEE(ref Packet, i + j * 10);
                    for (int k = 0; k < 4; k++) temp[k] = 0;
                    // Byte 4 carries a sign bit (0x80), a tens digit in bits 6 to 4 and a units
                    // digit in bits 3 to 0. Byte 5 is added as hundredths, and a set sign bit
                    // makes the value negative.
                    temp[0] = BcdToByte((byte)(Packet[i + j * 10 + 4] & 0x80));
                    temp[1] = BcdToByte((byte)((Packet[i + j * 10 + 4] & 0x7F) >> 4));
                    temp[2] = BcdToByte((byte)(Packet[i + j * 10 + 4] & 0xF));
                    chast[j * 5 + 1] = (float)(temp[1] * 10 + temp[2] + Packet[i + j * 10 + 5] * 0.01);
                    if (temp[0] > 0)
                        chast[j * 5 + 1] = (float)chast[j * 5 + 1] * -1;
                    for (int k = 0; k < 4; k++) temp[k] = 0;
                    // Bytes 6 and 7 give the whole part and the hundredths, and the high nibble of
                    // byte 8 gives the thousandths, each passed through BcdToByte.
                    temp[0] = BcdToByte(Packet[i + j * 10 + 6]);
                    temp[1] = BcdToByte(Packet[i + j * 10 + 7]);
                    temp[2] = BcdToByte((byte)((Packet[i + j * 10 + 8] & 0xF0) >> 4));
                    chast[j * 5 + 2] = (float)(temp[0] + temp[1] * 0.01 + temp[2] * 0.001);
                    for (int k = 0; k < 4; k++) temp[k] = 0;
                    // Hours take five bits: the low three bits of byte 8 shifted left by two, plus
                    // bit 7 of byte 9 as 2 and bit 6 as 1. Minutes are the low six bits of byte 9.
                    // For example, byte 8 = 0x03 and byte 9 = 0xDE give 12 + 2 + 1 = 15 hours and
                    // 0x1E = 30 minutes.
                    temp[0] = (byte)((Packet[i + j * 10 + 8] & 0x7) << 2);
                    if ((Packet[i + j * 10 + 9] & 0x80) > 0)
                        temp[0] |= 2;
                    if ((Packet[i + j * 10 + 9] & 0x40) > 0)
                        temp[0] |= 1;
                    chast[j * 5 + 3] = temp[0];
                    chast[j * 5 + 4] = Packet[i + j * 10 + 9] & 0x3F;
                }
                return chast;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Shows the zero-based object and start numbers plus one in their read boxes, then decodes
        /// the reply starting at N and writes the report.
        /// </summary>
        protected void ShowValues(int N)
        {
            if (Table[0].Enable && Table[0].Read != 0)
            {
                Table[0].RtextBox.Text = (Convert.ToByte(Table[0].Value) + 1).ToString();
                Table[0].RtextBox.Enabled = true;
            }
            if (Table[1].Enable && Table[1].Read != 0)
            {
                Table[1].RtextBox.Text = (Convert.ToByte(Table[1].Value) + 1).ToString();
                Table[1].RtextBox.Enabled = true;
            }
            mass = RecoverValues(N, ref Packet);
            MakeReport();
        }

        /// <summary>
        /// Accepts a reply starting at N in the window. It checks the checksum, takes the object
        /// number from the reply's third byte, marks the object read, decodes and reports, then
        /// clears the buffer. When the checksum fails, it returns false and changes nothing.
        /// </summary>
        public bool SetPacket(int N)
        {
            if (isRight(N))
            {
                if (Table[0].Enable)
                {
                    Table[0].Value = Packet[N + 2];
                }
                isRead = true;
                ShowValues(N);
                ClearBuf();
                return true;
            }
            return false;
        }

        /// <summary>
        /// The checksum is the two's complement of the byte sum from N through the second-last
        /// window byte, so the bytes plus the checksum sum to zero modulo 256. For example, 01 39
        /// 00 sums to 0x3A; ~0x3A is 0xC5, and adding 1 gives 0xC6.
        /// </summary>
        public bool isRight(int N)
        {
            byte S = 0;
            for (int i = N; i < length - 1; i++)
            {
                S += Packet[i];
            }
            S = (byte)(~S);
            S++;
            if (S == Packet[length - 1])
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// During the helper phase, each byte goes to the current helper and that helper's return
        /// value is discarded. Otherwise the window shifts left by one and the byte lands at the
        /// end, so Packet holds the latest length bytes. Both paths return false; the archive reply
        /// is picked up by the IsGetting setter instead.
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
                for (int i = 0; i < length - 1; i++)
                {
                    Packet[i] = Packet[i + 1];
                }
                Packet[length - 1] = Buf;
                return false;
            }
        }

        /// <summary>
        /// Each call advances the cursor and builds the next request. For a helper, it adopts the
        /// helper's reply length, passes this object's channel and returns the helper's request.
        /// After the helpers, it builds the 5-byte archive request. isRead is cleared so that the
        /// IsGetting search can run in this cycle.
        /// </summary>
        public override byte[] GetPacketForRead()
        {
            Current++;
            isRead = false;
            byte N = 0;
            try
            {
                // The object number is typed one-based and sent zero-based. Unparsable text gives
                // 0, and any result above 15 also falls back to 0, so text "0" ends as 0 whether
                // the subtraction wraps or throws.
                N = (byte)(Convert.ToByte(Table[0].RtextBox.Text) - 1);
            }
            catch
            {
                N = 0;
            }
            if (N < 0 || N > 15) N = 0;
            // Helpers are polled while Current is below N. At exactly N, the last helper gets its
            // one repeat if it has not answered and no repeat is pending.
            if (Current < ARM.RS485_Din_Arhiv.N || (Current == ARM.RS485_Din_Arhiv.N && !MassOfObjects[Current - 1].IsRead && Rep == 0))
            {
                // If the previous sub-object gave no answer, it is asked again once before moving
                // on, the last one at step N.
                if (Current != 0 && !MassOfObjects[Current - 1].IsRead)
                {
                    Current--;
                    Rep++;
                    // For example, at Current 2 with helper 1 silent, Current drops to 1 and Rep
                    // rises to 1. On the next call, with helper 1 still silent, Rep reaches 2, is
                    // reset to 0, and Current returns to 2.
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
                // Helpers 1 to 3 receive the one-based object number before building their
                // request; helper 0 does not.
                if (Current == 1)
                        ((RS485_Din_Sostav)MassOfObjects[Current]).SetObject = (N + 1).ToString();
                if (Current == 2)
                    ((RS485_Din_Diametr)MassOfObjects[Current]).SetObject = (N + 1).ToString();
                if (Current == 3)
                    ((RS485_Din_Diap)MassOfObjects[Current]).SetObject = (N + 1).ToString();
                _LengthOfRead = MassOfObjects[Current].LengthOfRead;
                MassOfObjects[Current].ChannelNumber = channelNumber;
                return MassOfObjects[Current].GetPacketForRead();
            }
            else
            {
                // The archive request is five bytes: channel, command, object number, start number
                // and checksum.
                _LengthOfRead = 5;
                ClearBuf();
                byte[] buf = new byte[_LengthOfRead];
                byte S = 0;
                buf[0] = channelNumber;
                buf[1] = CommandForRead;
                buf[2] = N;
                try
                {
                    // The start number is handled like the object number but may go up to 99. The
                    // value sent is kept in Table[1] for the report name and header.
                    buf[3] = (byte)(Convert.ToByte(Table[1].RtextBox.Text) - 1);
                }
                catch
                {
                    buf[3] = 0;
                }
                if (buf[3] > 99) buf[3] = 0;
                Table[1].Value = buf[3];
                // The checksum is computed the same way isRight checks it.
                for (int i = 0; i < _LengthOfRead - 1; i++)
                {
                    S += buf[i];
                }
                S = (byte)(~S);
                S++;
                buf[_LengthOfRead - 1] = S;
                return buf;
            }
        }

        public override byte[] GetPacketForWrite()
        {
            return null;
        }
    }
}
