/*
 * Drives the main window the way an operator does and checks what it shows, saves and sends. Each
 * test builds an Operator from reply-table lines made by Device and Frame, sometimes adjusting the
 * protocols first. It then clicks named controls, waits with Pump for a status text or a box
 * value, and asserts on boxes found by tab index, group name and label. Answers for dialogs are
 * registered with On before the click that opens them. A request with no line in the table gets no
 * reply, and that is how a test makes a group silent.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace ARM.Tests
{
    /// <summary>What the operator does, through Form1's own controls.</summary>
    public class Form1Tests
    {
        /// <summary>
        /// The tests compare this text exactly against op.Messages, so a change in the window's
        /// wording breaks both tests that wait for it.
        /// </summary>
        const string Unregistered = "Ваше устройство не зарегистрировано в системе!";

        [Fact]
        public void ReadFillsTheTabAndGivesUpOnASilentGroup()
        {
            // With registration plus the full Текущие tab, every group answers. "152.400" is the
            // 152.4f float of the replies, and "1234" comes from the 0x12, 0x34 bytes of the
            // current-values reply.
            using (Operator op = new Operator(Device.Registration(1, 1234) + Device.CurrentTab(1)))
            {
                op.Click("toolStripButton2");
                Assert.True(op.Pump(() => op.Status == "Считывание завершено"));
                Assert.Equal("152.400", op.Box(0, "Мгновенные значения", "Q раб.").Text);
                Assert.Equal("1234", op.Box(0, "Текущие значения", "Номер 1").Text);
                ToolStripProgressBar bar = op.Get<ToolStripProgressBar>("toolStripProgressBar1");
                // A read in which every group answered leaves the progress bar at its maximum.
                Assert.Equal(bar.Maximum, bar.Value);
            }
            // With no line for the 0x28 current-values request, that group gets no answer. The
            // read ends as Не считано, the groups that did answer keep their values, and Номер 1
            // stays empty.
            using (Operator op = new Operator(Device.CurrentTab(1, current: false)))
            {
                op.Click("считатьToolStripMenuItem");
                Assert.True(op.Pump(() => op.Status == "Не считано"));
                Assert.Equal("152.400", op.Box(0, "Мгновенные значения", "Q раб.").Text);
                Assert.Equal("", op.Box(0, "Текущие значения", "Номер 1").Text);
            }
        }

        [Fact]
        public void AutoPollReadsTabZeroUntilStopped()
        {
            using (Operator op = new Operator(Device.CurrentTab(1)))
            {
                // toolStripButton1 toggles auto-polling: the first click starts timer1, and the
                // second stops it and unchecks the menu item.
                op.Click("toolStripButton1");
                Assert.True(op.Pump(() => op.Box(0, "Текущие значения", "Номер 1").Text == "1234"));
                // 0.550 is the third of the seven floats (0.55f) in the command-101 reply, shown
                // with three decimals.
                Assert.Equal("0.550", op.Box(0, "Мгновенные значения (нов.)", "Давление").Text);
                op.Click("toolStripButton1");
                Assert.False(op.Get<Timer>("timer1").Enabled);
                Assert.False(op.Get<ToolStripMenuItem>("автоопросToolStripMenuItem").Checked);
            }
            // The ПП tab on its own port can still be read after auto-polling stops.
            using (Operator op = new Operator(Device.CurrentTab(1), p =>
            {
                // The second protocol is switched on for COM2. Its reply table is written to a
                // file of that name in the working folder, which the port reads when it opens.
                p[1].Activity = true;
                p[1].serialPort.PortName = "COM2";
                File.WriteAllText("COM2", Frame.Line(Frame.Nine(0x01, 0, 0, 0, 0), Frame.Nine(0x01, 0x80, 0x40, 0, 0)));
            }))
            {
                // The ПП tab is the last tab page.
                int pp = op.Form.tabControl1.TabPages.Count - 1;
                op.Form.tabControl1.SelectedIndex = pp;
                // Starting auto-poll while the ПП tab is selected still fills tab 0, as the wait
                // on Номер 1 shows.
                op.Click("toolStripButton1");
                Assert.True(op.Pump(() => op.Box(0, "Текущие значения", "Номер 1").Text == "1234"));
                op.Click("toolStripButton1");
                // After polling stops, a manual read of the ПП tab fills Давление from the COM2
                // reply, even though the read as a whole ends as Не считано.
                op.Click("toolStripButton2");
                Assert.True(op.Pump(() => op.Status == "Не считано"));
                Assert.Equal("3.000", op.Box(pp, "ПП", "Давление").Text);
            }
        }

        [Fact]
        public void RegistrationAsksTheSerialNumberOnTheProtocolChannel()
        {
            // The registration line matches only a request on channel 2, so it is answered only if
            // the serial-number request goes out on the channel set for protocol 0.
            using (Operator op = new Operator(Device.Registration(2, 1234), p => p[0].Channel = 2))
            {
                Assert.True(op.Pump(() => op.Messages.Contains(Unregistered)));
                // An unregistered device leaves the status at Некорректный ПП and turns off
                // writing from both the toolbar and the menu.
                Assert.Equal("Некорректный ПП", op.Get<ToolStripStatusLabel>("toolStripStatusLabel1").Text);
                Assert.False(op.Get<ToolStripButton>("toolStripButton3").Enabled);
                Assert.False(op.Get<ToolStripMenuItem>("записатьToolStripMenuItem").Enabled);
            }
        }

        [Fact]
        public void ASavedTabLoadsBackWithTheSameValues()
        {
            // A unique temporary name keeps a repeated or parallel run from loading another run's
            // file.
            string file = Path.Combine(Path.GetTempPath(), "arm-tab-" + Guid.NewGuid().ToString("N") + ".txt");
            string[] read;
            using (Operator op = new Operator(Device.CurrentTab(1)))
            {
                op.Click("toolStripButton2");
                Assert.True(op.Pump(() => op.Status == "Считывание завершено"));
                read = Shown(op);
                op.Get<SaveFileDialog>("saveFileDialog1").FileName = file;
                op.Click("toolStripButton4");
                Assert.True(op.Pump(() => op.Status == "Сохранение завершено"));
            }
            // An empty reply table means no device answers, so the values compared below can come
            // only from the loaded file.
            using (Operator op = new Operator(""))
            {
                op.Get<OpenFileDialog>("openFileDialog1").FileName = file;
                op.Click("toolStripButton5");
                Assert.True(op.Pump(() => op.Status == "Загрузка завершена"));
                Assert.DoesNotContain("Ошибка!", op.Messages);
                Assert.Equal(read, Shown(op));
            }
        }

        static string[] Shown(Operator op)
        {
            // Assert.Equal compares the two arrays element by element, so this order must be the
            // same for the save and the load. It covers three groups, including the device time.
            return new[]
            {
                op.Box(0, "Мгновенные значения", "Q раб.").Text,
                op.Box(0, "Мгновенные значения (нов.)", "Перепад").Text,
                op.Box(0, "Текущие значения", "Номер 1").Text,
                op.Box(0, "Текущие значения", "Время прибора").Text,
            };
        }

        [Fact]
        public void ExportWritesAHeaderAndARowPerPollCycle()
        {
            using (Operator op = new Operator(Device.CurrentTab(1)))
            {
                // The name typed into Form7 becomes the sheet name, and the export is checked
                // below through the file Замеры.tsv.
                op.On<Form7>(f =>
                {
                    f.textBox1.Text = "Замеры";
                    Operator.Field<Button>(f, "button1").PerformClick();
                });
                op.Click("toolStripButton7");
                Assert.Equal("Экспорт начат", op.Status);
                op.Click("toolStripButton1");
                // The wait needs both the header row and at least one polled row. The Excel stub
                // rewrites the whole file after every range assignment.
                Assert.True(op.Pump(() => File.Exists("Замеры.tsv") && File.ReadAllLines("Замеры.tsv").Length >= 2));
                op.Click("toolStripButton1");
                string[] rows = File.ReadAllLines("Замеры.tsv", Encoding.UTF8);
                // The header's first cell is empty and its second names Q раб. with its unit. The
                // first data row holds 152.400 in that column.
                Assert.Equal("", rows[0].Split('\t')[0]);
                Assert.Equal("Q раб., м3/ч", rows[0].Split('\t')[1]);
                Assert.Equal("152.400", rows[1].Split('\t')[1]);
            }
        }

        /// <summary>Clicks a date field as the operator does and picks the day in the calendar.</summary>
        static void PickDate(Operator op, TextBox field, DateTime day)
        {
            // The calendar answer is registered before the click below opens Form5.
            op.On<Form5>(f =>
            {
                f.monthCalendar1.SetDate(day);
                Operator.Field<Button>(f, "button1").PerformClick();
            });
            // OnMouseClick is protected on Control, so it is invoked through reflection to raise
            // the field's MouseClick the way a real click would.
            typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(field, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0) });
        }

        [Fact]
        public void CalendarSetsTheDateOfTheNextRequestsAndTheClockFieldTheTime()
        {
            using (Operator op = new Operator(Device.DayAndMonth()))
            {
                // Tab 6 holds the Сутки и месяц groups.
                op.Form.tabControl1.SelectedIndex = 6;
                PickDate(op, op.Box(6, "Суммарные данные за день", "Дата"), new DateTime(2024, 2, 15));
                // Form.Enabled being true shows that the window was given back after the calendar
                // closed.
                Assert.True(op.Form.Enabled);
                // One picked date also fills the date of the hourly group and the month of the
                // monthly group.
                Assert.Equal("15.02.2024", op.Box(6, "Почасовые за день", "Дата").Text);
                Assert.Equal("02.2024", op.Box(6, "Данные за месяц", "Месяц").Text);
                op.Click("toolStripButton2");
                Assert.True(op.Pump(() => op.Box(6, "Суммарные данные за день", "Qн, м3").Text != ""));
                // Qн in each daily reply is 3650 + day, so the requested day 15 gives 3665.00.
                Assert.Equal("3665.00", op.Box(6, "Суммарные данные за день", "Qн, м3").Text);

                TextBox clock = op.Box(5, "Установка часов", "Время");
                // Clicking the clock field asks whether to set the current time, and the field
                // then holds a time within a minute of now.
                typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(clock, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0) });
                Assert.Contains("Установить текущее время?", op.Messages);
                Assert.True((DateTime.Now - DateTime.Parse(clock.Text)).TotalMinutes < 1);
            }
        }

        [Fact]
        public void AboutBoxGivesTheWindowBackAndItsLabelShowsTheSettingsMenu()
        {
            using (Operator op = new Operator(""))
            {
                // The settings menu item starts hidden. It appears only after label1 of the about
                // box is double-clicked.
                Assert.False(op.Get<ToolStripMenuItem>("toolStripMenuItem2").Available);
                op.On<Form3>(f =>
                {
                    typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(Operator.Field<Label>(f, "label1"), new object[] { EventArgs.Empty });
                    Operator.Field<Button>(f, "button1").PerformClick();
                });
                op.Click("aboutToolStripMenuItem");
                Assert.True(op.Form.Enabled);
                Assert.True(op.Get<ToolStripMenuItem>("toolStripMenuItem2").Available);
            }
        }

        static Form4 Report(string path)
        {
            // Gives null when no visible report window has this path. Paths are compared exactly
            // as the program builds them, with backslashes.
            return Application.OpenForms.OfType<Form4>().FirstOrDefault(f => f.Visible && f.Path == path);
        }

        [Fact]
        public void ReadsOfTheDayMonthArchiveAndJournalWriteTheirReports()
        {
            using (Operator op = new Operator(Device.DayAndMonth() + Device.Dynamics()))
            {
                op.Form.tabControl1.SelectedIndex = 6;
                // Picking the hourly date also sets the day and month requests, so one read of tab
                // 6 covers all of them.
                PickDate(op, op.Box(6, "Почасовые за день", "Дата"), new DateTime(2024, 2, 15));
                op.Click("toolStripButton2");
                Assert.True(op.Pump(() => op.Status == "Считывание завершено", 20000));
                Form4 day = Report("Temp\\Report.txt");
                Assert.True(day.richTextBox1.ReadOnly);
                Assert.Contains(day.richTextBox1.Lines, l => l.Contains("\t-3.25\t") && l.Contains("\t0.55\t"));
                // The month report is found by the Path that the month reader exposes after
                // writing it.
                Assert.NotNull(Report(op.Get<RS485_Values_for_Month>("PointToValuesForMonth").Path));

                op.Form.tabControl1.SelectedIndex = 7;
                // The typed object "1" is sent as 0 because the journal reader subtracts 1, which
                // matches the 0x38 request line with object byte 0. The report is then named 0 + 1
                // = 1.
                op.Box(7, "(Динам)Журнал", "Объект").Text = "1";
                op.Box(7, "(Динам)Архив", "Объект").Text = "1";
                op.Box(7, "(Динам)Архив", "Пуск").Text = "1";
                op.Click("toolStripButton2");
                // Either final status is accepted because the other Динамика groups get no reply.
                Assert.True(op.Pump(() => op.Status == "Считывание завершено" || op.Status == "Не считано", 20000));
                Form4 journal = Report("Temp\\Журнал - Объект № 1.txt");
                Assert.True(journal.richTextBox1.ReadOnly);
                // Three of the sixteen records are filled, and MakeReport skips any record whose
                // five date bytes are all zero. Its header line starts with a bar and spaces, so
                // only the three run lines start with a bar and a tab.
                Assert.Equal(3, journal.richTextBox1.Lines.Count(l => l.StartsWith("|\t")));
                // The archive report path keeps the object and run numbers 0-based, unlike the
                // journal's.
                Form4 archive = Report("Temp\\Объект № 0 - Пуск№ 0.txt");
                Assert.Contains(archive.richTextBox1.Lines, l => l.Contains("08:35"));
            }
        }

        [Fact]
        public void ProtocolSettingsApplyADelayThatIsSavedAndReadBack()
        {
            using (Operator op = new Operator("", showPref: true))
            {
                op.MessageAnswer = DialogResult.Cancel;
                op.On<Form2>(f =>
                {
                    Operator.Field<TextBox>(f, "textBoxDelay").Text = "250";
                    Operator.Field<Button>(f, "button1").PerformClick();
                });
                op.Click("сПУПГToolStripMenuItem");
                Assert.True(op.F2.Apply);
                Assert.Equal(0, op.F2.ActiveProtocol);
                // A fresh Form2 filled by SaveProperties.LoadProp shows that the delay was stored,
                // not only kept in the open window.
                Protocol[] saved = new Form2().MassProtBase;
                new SaveProperties(ref saved).LoadProp();
                Assert.Equal(250, saved[0].Delay);
            }
        }

        [Fact]
        public void EditorSavesTheSettingsAndTheTestWindowShowsTheExchange()
        {
            using (Operator op = new Operator(Device.CurrentTab(1)))
            {
                op.Click("toolStripMenuItem8");
                Form4 editor = op.Get<Form4>("F4_Settings");
                Assert.True(editor.Visible);
                // Only the first line of the settings text is replaced. The rest is kept as the
                // editor showed it.
                editor.richTextBox1.Lines = new[] { "[Название]=Другое" }.Concat(editor.richTextBox1.Lines.Skip(1)).ToArray();
                editor.button1.PerformClick();
                // Saving writes Resourses\Settings.crpt, whose first line is read back as UTF-8.
                Assert.Equal("[Название]=Другое", File.ReadAllLines("Resourses\\Settings.crpt", Encoding.UTF8)[0]);

                op.Click("toolStripButton2");
                Assert.True(op.Pump(() => op.Status == "Считывание завершено"));
                op.Click("testWindowToolStripMenuItem");
                Form4 log = op.Get<Form4>("F4_TestWindow");
                Assert.True(log.Visible);
                Assert.Contains(">> 28", log.richTextBox1.Lines);
                Assert.Contains(log.richTextBox1.Lines, l => l.EndsWith("Once(4)=28"));

                // The log window is closed with its text selected. A later read must still
                // complete, and the log's lines stay readable.
                log.richTextBox1.SelectAll();
                log.Close();
                Assert.False(log.Visible);
                op.Click("toolStripButton2");
                Assert.True(op.Pump(() => op.Status == "Считывание завершено"));
                Assert.Contains(">> 28", log.richTextBox1.Lines);
            }
        }

        [Fact]
        public void ChannelNumberIsUsedByTheNextRequestAndANonNumberIsRefused()
        {
            using (Operator op = new Operator(Device.CurrentTab(2)))
            {
                ToolStripTextBox channel = op.Get<ToolStripTextBox>("toolStripTextBox1");
                // CurrentTab(2) answers only channel-2 requests, so values appear only if the
                // typed channel reaches the next requests.
                channel.Text = "2";
                op.Click("toolStripButton1");
                Assert.True(op.Pump(() => op.Box(0, "Текущие значения", "Номер 1").Text == "1234"));
                Assert.Equal("152.400", op.Box(0, "Мгновенные значения", "Q раб.").Text);
                op.Click("toolStripButton1");
                // A non-number is refused as soon as it is typed. A message is shown, and both the
                // box and protocol 0 go back to channel 1, not to the 2 typed before.
                channel.Text = "x";
                Assert.Contains("Некорректный номер канала!", op.Messages);
                Assert.Equal("1", channel.Text);
                Assert.Equal(1, op.F2.MassProtBase[0].Channel);
            }
        }

        [Fact]
        public void WriteSendsEachWritableGroupOnAnUnlockedProtocolOnly()
        {
            // Each reply line repeats its request, so a written group is answered only if its
            // frame matches that line exactly.
            string table = Device.Registration(1, 1234)
                + Frame.Line(Frame.Nine(0x81, 0x7F, 0, 0, 0), Frame.Nine(0x81, 0x7F, 0, 0, 0))
                + Frame.Line(Frame.Nine(0x82, 0x80, 0x20, 0, 0), Frame.Nine(0x82, 0x80, 0x20, 0, 0));
            using (Operator op = new Operator(table, p => p[1].Activity = true))
            {
                // With an unregistered device, the write button is off on tab 0. It turns on when
                // the ПП tab of the active second protocol is selected.
                Assert.True(op.Pump(() => op.Messages.Contains(Unregistered)));
                Assert.False(op.Get<ToolStripButton>("toolStripButton3").Enabled);
                int pp = op.Form.tabControl1.TabPages.Count - 1;
                op.Form.tabControl1.SelectedIndex = pp;
                Assert.True(op.Get<ToolStripButton>("toolStripButton3").Enabled);
                op.Box(pp, "ПП", "Давление").Text = "1";
                op.Box(pp, "ПП", "Темп").Text = "2.5";
                op.Click("toolStripButton3");
                // After writing, the status reads Запись завершена and reading is enabled again.
                Assert.True(op.Pump(() => op.Status == "Запись завершена"));
                Assert.True(op.Get<ToolStripButton>("toolStripButton2").Enabled);
            }
        }
    }
}
