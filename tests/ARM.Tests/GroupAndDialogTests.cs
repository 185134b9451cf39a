/*
 * Covers the 9-byte parameter line, the seven-float instant values, the journal and two of the
 * program's forms. Frame.Nine and Frame.Sum build the expected and fed frames. Frame.Feed pushes
 * those frames through SetByte byte by byte, and its last result tells whether a whole answer with
 * good sums was taken. A bad checksum is made by bumping the last byte and must be refused without
 * marking the group read. The form tests rely on Operator.On to act on a dialog once ShowDialog
 * has it on screen, and on Operator.Messages for the message boxes it answered.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace ARM.Tests
{
    public class NineByteParameterTests
    {
        /// <summary>
        /// Builds a one-field RS485_9b with read command 0x01 and write command 0x81. The type char
        /// picks the value encoding, 'M' or 'F', and both ref arguments are the same box.
        /// </summary>
        static RS485_9b Parameter(char type, TextBox box)
        {
            RS485_9b p = new RS485_9b();
            p.CommandForRead = 0x01;
            p.CommandForWrite = 0x81;
            p.SetTable(0, 0x01, 0x81, "P", ref box, ref box, type);
            return p;
        }

        [Fact]
        public void RequestAndWriteFramesCarryTheRunningSums()
        {
            TextBox box = new TextBox { Text = "1" };
            // In the read request, bytes 1 to 6 are 1, 1, 0, 0, 0, 0, so the plain sum is 2 and
            // the running sum is 1 + 2 + 2 + 2 + 2 + 2 = 11 = 0x0B.
            Assert.Equal(new byte[] { 0x55, 1, 1, 0, 0, 0, 0, 2, 0x0B }, Parameter('M', box).GetPacketForRead());
            // The box text 1 encodes as 7F 00 00 00 with 'M', but as the IEEE 754 single 3F 80 00
            // 00 with 'F'.
            Assert.Equal(Frame.Nine(0x81, 0x7F, 0, 0, 0), Parameter('M', box).GetPacketForWrite());
            Assert.Equal(Frame.Nine(0x81, 0x3F, 0x80, 0, 0), Parameter('F', box).GetPacketForWrite());
        }

        [Fact]
        public void AnswersAreTakenAndABadSumIsRejected()
        {
            TextBox box = new TextBox();
            RS485_9b p = Parameter('M', box);
            p.GetPacketForRead();
            byte[] bad = Frame.Nine(0x01, 0x80, 0x40, 0, 0);
            // Raising the running sum by one makes the frame fail its check.
            bad[8]++;
            Assert.False(Frame.Feed(p, bad));
            Assert.False(p.IsRead);
            // The same answer with correct sums is accepted: the 'M' bytes 80 40 00 00 decode to
            // 3.0, which the box shows with three decimals.
            Assert.True(Frame.Feed(p, Frame.Nine(0x01, 0x80, 0x40, 0, 0)));
            Assert.Equal(3.0, Convert.ToDouble(p.GetValues()[0]));
            Assert.Equal("3.000", box.Text);

            p = Parameter('F', box);
            // No request has been made on this new group, yet the read answer is still accepted;
            // 40 20 00 00 is 2.5 as an IEEE 754 single.
            Assert.True(Frame.Feed(p, Frame.Nine(0x01, 0x40, 0x20, 0, 0)));
            Assert.Equal(2.5, Convert.ToDouble(p.GetValues()[0]));
            p.GetPacketForRead();
            // An answer carrying the write command 0x81 is accepted and marks the group read, but
            // its value 41 20 00 00 (10.0) does not replace the 2.5 already held.
            Assert.True(Frame.Feed(p, Frame.Nine(0x81, 0x41, 0x20, 0, 0)));
            Assert.True(p.IsRead);
            Assert.Equal(2.5, Convert.ToDouble(p.GetValues()[0]));
        }
    }

    public class NewInstantValuesTests
    {
        [Fact]
        public void SevenFloatsAreDecodedAndABadChecksumIsRejected()
        {
            RS485_Mgn_New g = new RS485_Mgn_New();
            TextBox[] boxes = new TextBox[7];
            for (int i = 0; i < 7; i++)
            {
                boxes[i] = new TextBox();
                // Each of the seven fields is registered with read command 1 and write command 0.
                g.SetTable(i, 1, 0, "", ref boxes[i], ref boxes[i], ' ');
            }
            // The request is address 1, command 101 and checksum 0x9A: 1 + 101 = 102, and 256 -
            // 102 = 154 = 0x9A.
            Assert.Equal(new byte[] { 1, 101, 0x9A }, g.GetPacketForRead());
            object[] parts = new object[9];
            parts[0] = (byte)1;
            parts[1] = (byte)101;
            // The values 0.5 to 6.5, in big-endian float form, fill parts 2 to 8.
            for (int i = 0; i < 7; i++) parts[i + 2] = Frame.Float(i + 0.5f);
            byte[] frame = Frame.Sum(parts);
            frame[frame.Length - 1]++;
            Assert.False(Frame.Feed(g, frame));
            Assert.False(g.IsRead);
            // With the checksum restored, the answer is accepted and every box is filled with
            // three decimals.
            frame[frame.Length - 1]--;
            Assert.True(Frame.Feed(g, frame));
            Assert.Equal("0.500", boxes[0].Text);
            Assert.Equal("6.500", boxes[6].Text);
        }
    }

    public class JournalTests
    {
        [Fact]
        public void JournalAsksTheSerialNumberThenWritesItsReport()
        {
            // start: false gives the journal a working folder containing Temp, where its report
            // file is written, without showing Form1.
            using (new Operator("", start: false))
            {
                RS485_Din_Zhurnal j = new RS485_Din_Zhurnal();
                TextBox box = new TextBox { Text = "2" };
                j.SetTable(0, 1, 1, "", ref box, ref box, ' ');
                int reports = 0;
                // Counting Report events lets the test tell a refused answer from an accepted one.
                j.Report += () => reports++;
                j.RestartCount();
                // After RestartCount the journal first asks command 0x1F. The answer 12 34 is kept
                // and later printed as 1234, and the next request moves on to command 0x38 with 1.
                Assert.Equal(Frame.Sum(1, 0x1F), j.GetPacketForRead());
                Frame.Feed(j, Frame.Sum(1, 0x1F, 0x12, 0x34));
                Assert.Equal(Frame.Sum(1, 0x38, 1), j.GetPacketForRead());

                // There are 16 records of 9 bytes. Only the first is filled: day, month, year,
                // hour and minute as 15 02 24 08 30, then the float 150.5 at offset 5.
                byte[] run = new byte[16 * 9];
                byte[] start = { 0x15, 0x02, 0x24, 0x08, 0x30 };
                Array.Copy(start, run, 5);
                Array.Copy(Frame.Float(150.5f), 0, run, 5, 4);
                byte[] reply = Frame.Sum(1, 0x38, 1, run);
                reply[reply.Length - 1]++;
                Assert.False(Frame.Feed(j, reply));
                Assert.Equal(0, reports);
                reply[reply.Length - 1]--;
                Assert.True(Frame.Feed(j, reply));

                Assert.Equal(1, reports);
                // The report name takes the object number from the box text 2, and the box keeps
                // that text.
                Assert.Equal("Temp\\Журнал - Объект № 2.txt", j.Path);
                Assert.Equal("2", box.Text);
                string[] lines = File.ReadAllLines(j.Path, Encoding.UTF8);
                Assert.Contains(lines, l => l.Contains("1234"));
                // Exactly one line starts with a bar and a tab, so the fifteen all-zero records
                // print no rows.
                Assert.Single(lines, l => l.StartsWith("|\t"));
                Assert.Contains(lines, l => l.StartsWith("|\t1\t|  15.02.24 08:30") && l.Contains("150.500"));
            }
        }
    }

    public class DialogTests
    {
        [Fact]
        public void ProtocolDialogAppliesAChangedDelayAndRefusesANonNumber()
        {
            using (Operator op = new Operator("", start: false))
            {
                // Form2 is set up directly for protocol 0, with serial 1234 and delay 1300, before
                // it is shown.
                Form2 f2 = new Form2();
                f2.MassProtBase[0].Serials = new[] { 1234 };
                f2.MassProtBase[0].Delay = 1300;
                f2.ShowPref = true;
                f2.ActiveProtocol = 0;
                bool stayed = false;
                // The answer runs once Form2 is on screen. stayed is read right after the refused
                // click, while ShowDialog is still running.
                op.On<Form2>(f =>
                {
                    TextBox delay = Operator.Field<TextBox>(f, "textBoxDelay");
                    Button ok = Operator.Field<Button>(f, "button1");
                    Assert.Equal("1300", delay.Text);
                    // A non-number delay is refused with a message and leaves the dialog open; the
                    // 250 typed next is accepted and closes it.
                    delay.Text = "abc";
                    ok.PerformClick();
                    stayed = f.Visible;
                    delay.Text = "250";
                    ok.PerformClick();
                });
                f2.ShowDialog();
                Assert.True(stayed);
                Assert.Contains("Некорректное значение!", op.Messages);
                Assert.True(f2.Apply);
                Assert.Equal(250, f2.MassProtBase[0].Delay);
                // CheckForNum accepts the serial set above, 1234, and refuses 1235.
                Assert.True(f2.CheckForNum(1234));
                Assert.False(f2.CheckForNum(1235));

                op.On<Form2>(f =>
                {
                    // With a non-number baud rate, clicking OK applies nothing, not even the new
                    // port name. button2 then closes the dialog with Apply false, so COM1 and 9600
                    // stay.
                    Operator.Field<TextBox>(f, "textBoxPortName").Text = "COM7";
                    Operator.Field<TextBox>(f, "textBoxBaudRate").Text = "fast";
                    Operator.Field<Button>(f, "button1").PerformClick();
                    Operator.Field<Button>(f, "button2").PerformClick();
                });
                f2.ShowDialog();
                Assert.False(f2.Apply);
                Assert.Equal("COM1", f2.MassProtBase[0].serialPort.PortName);
                Assert.Equal(9600, f2.MassProtBase[0].serialPort.BaudRate);

                // With ShowPref false, clicking OK leaves Apply false and the delay at 250, so the
                // typed 500 is not kept.
                f2.ShowPref = false;
                op.On<Form2>(f =>
                {
                    Operator.Field<TextBox>(f, "textBoxDelay").Text = "500";
                    Operator.Field<Button>(f, "button1").PerformClick();
                });
                f2.ShowDialog();
                Assert.False(f2.Apply);
                Assert.Equal(250, f2.MassProtBase[0].Delay);
            }
        }

        [Fact]
        public void TextWindowLoadsAndSavesAFile()
        {
            using (new Operator("", start: false))
            {
                // The file is written as UTF-8 into the Operator's folder, which is now the
                // current directory.
                File.WriteAllLines("text.txt", new[] { "[Название]=Проба", "{1}1|0" }, Encoding.UTF8);
                Form4 f4 = new Form4();
                // Setting Path loads the file into richTextBox1 at once, before the form is shown.
                f4.Path = "text.txt";
                Assert.Equal(new[] { "[Название]=Проба", "{1}1|0" }, f4.richTextBox1.Lines);
                f4.Show();
                f4.richTextBox1.Lines = new[] { "[Название]=Другое" };
                f4.button1.PerformClick();
                // Close must leave the form undisposed, and button1 has already written the edited
                // lines back to Path.
                f4.Close();
                Assert.False(f4.IsDisposed);
                Assert.Equal(new[] { "[Название]=Другое" }, File.ReadAllLines("text.txt", Encoding.UTF8));
            }
        }
    }
}
