/*
 * Checks how several RS485 group classes build write frames and turn reply bytes or saved text
 * back into field text, file rows and values. Each test registers text boxes for chosen fields
 * through SetTable. It then either feeds a checksummed frame from Frame.Sum one byte at a time or
 * calls SetValues. The result is read from the boxes, from GetValues or from the file at Path.
 * Tests that need message capture or a working folder run inside an Operator built with start:
 * false, which prepares the folder without showing Form1.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace ARM.Tests
{
    public class WriteFrameTests
    {
        [Fact]
        public void BaseWriteFrameCarriesTheTypedValuesOrNothingOnANonNumber()
        {
            // The Operator switches the current directory to a fresh folder and records the text
            // of each message box it answers in Messages; the "Error input!" check below reads
            // that list.
            using (Operator op = new Operator("", start: false))
            {
                RS485_Davlenie g = new RS485_Davlenie();
                TextBox[] boxes = new TextBox[6];
                // Index 0 is never registered, so only fields 1 to 5 take part, and their typed
                // texts become the five floats of the expected frame.
                string[] typed = { "", "0.1", "1.6", "0", "0.55", "0.101" };
                for (int i = 1; i < 6; i++)
                {
                    boxes[i] = new TextBox { Text = typed[i] };
                    g.SetTable(i, 1, 1, "", ref boxes[i], ref boxes[i], ' ');
                }
                // The frame is address 1, command 0x0A, six zero bytes, five big-endian floats of
                // 4 bytes each and the closing checksum: 1 + 1 + 6 + 20 + 1 = 29 bytes.
                byte[] expected = Frame.Sum(1, 0x0A, new byte[6], Frame.Float(0.1f), Frame.Float(1.6f), Frame.Float(0f), Frame.Float(0.55f), Frame.Float(0.101f));
                Assert.Equal(29, expected.Length);
                Assert.Equal(expected, g.GetPacketForWrite());
                Assert.False(g.IsRead);

                // A single field that does not parse as a number makes the whole write frame null,
                // not a frame with a gap, and raises a message box.
                boxes[3].Text = "abc";
                Assert.Null(g.GetPacketForWrite());
                Assert.Contains("Error input!", op.Messages);
            }
        }
    }

    public class DecodedValueTests
    {
        /// <summary>
        /// The array is sized by g.Count so that indexes match field numbers; fields not listed
        /// stay null. The same box is passed as both ref arguments of SetTable.
        /// </summary>
        static TextBox[] Register(RS485 g, params int[] fields)
        {
            TextBox[] boxes = new TextBox[g.Count];
            foreach (int i in fields)
            {
                boxes[i] = new TextBox();
                g.SetTable(i, 1, 1, "", ref boxes[i], ref boxes[i], ' ');
            }
            return boxes;
        }

        [Fact]
        public void HourlyPressureKeepsItsUnitsDigit()
        {
            using (new Operator("", start: false))
            {
                RS485_Values_for_Day day = new RS485_Values_for_Day();
                Register(day, 0, 1, 2, 3);
                // Before any request has been made, a lone 0x2A byte is not taken as a complete
                // answer.
                Assert.False(day.SetByte(0x2A));
                byte[] request;
                // Requests are taken in turn until the one starting with 0x2A comes up, so the
                // reply below answers that request.
                do request = day.GetPacketForRead(); while (request[0] != 0x2A);
                // There are 24 hourly records of 10 bytes each: a float 100 at offset 0 and six
                // bytes at offset 4, whose pairs 12 50 and 05 25 are the values under test.
                byte[] hours = new byte[240];
                for (int h = 0; h < 24; h++)
                {
                    Frame.Float(100f).CopyTo(hours, h * 10);
                    new byte[] { 0x12, 0x50, 0x05, 0x25, 0x00, 0x00 }.CopyTo(hours, h * 10 + 4);
                }
                Frame.Feed(day, Frame.Sum(0x2A, 0xFF, 0, 0x24, 0x02, 0x15, 0x24, 0x02, 0x15, 0x10, 0x30, 0x00, 0x10, hours));
                // Bytes 12 50 print as 12.50 and bytes 05 25 print as 5.25, so the leading zero is
                // dropped but the units digit 5 is kept, in every one of the 24 rows.
                string[] rows = File.ReadAllLines(day.Path, Encoding.UTF8).Where(l => l.Contains("\t12.50\t")).ToArray();
                Assert.Equal(24, rows.Length);
                Assert.All(rows, r => Assert.Contains("\t5.25\t", r));
            }
        }

        [Fact]
        public void DynamicCompositionWeighsEachGasByItsOwnDensity()
        {
            RS485_Din_Sostav g = new RS485_Din_Sostav();
            TextBox[] boxes = Register(g, Enumerable.Range(1, 10).ToArray());
            // These are eight big-endian floats: the first share is 100 and the other seven are 0.
            byte[] floats = new[] { 100f, 0, 0, 0, 0, 0, 0, 0 }.SelectMany(Frame.Float).ToArray();
            Assert.True(Frame.Feed(g, Frame.Sum(1, 0x33, 0, floats)));
            // With a single component at 100, field 10 shows 0.668, the value for that component
            // alone.
            Assert.Equal("0.668", boxes[10].Text);
        }

        [Fact]
        public void ShortValuesCountTheYearFrom2000()
        {
            RS485_Mgn_Short g = new RS485_Mgn_Short();
            Register(g, 5, 6);
            byte[] floats = new[] { 1f, 2f, 3f, 4f }.SelectMany(Frame.Float).ToArray();
            // After the four floats and one zero byte come year, month, day, hour, minute and
            // second as BCD: 24 02 15 10 30 00 gives 2024-02-15 10:30:00 at value index 5.
            Assert.True(Frame.Feed(g, Frame.Sum(1, 2, floats, 0, 0x24, 0x02, 0x15, 0x10, 0x30, 0x00)));
            Assert.Equal(new DateTime(2024, 2, 15, 10, 30, 0), g.GetValues()[5]);
            // A year byte of 0x00 gives 2000, so the two-digit year is counted from 2000.
            Assert.True(Frame.Feed(g, Frame.Sum(1, 2, floats, 0, 0x00, 0x01, 0x01, 0x00, 0x00, 0x00)));
            Assert.Equal(new DateTime(2000, 1, 1), g.GetValues()[5]);
        }

        /// <summary>A saved tab holds every value as text, as SaveTab writes it.</summary>
        [Fact]
        public void SavedTextValuesLoadBackIntoTheDateAndByteFields()
        {
            // Dates are passed as DateTime.ToString() text in the current culture, and the date
            // fields show them as dd.MM.yy, e.g. 15.03.19 for 2019-03-15.
            string day = new DateTime(2024, 2, 15).ToString();
            RS485_GFG_Date_Proizv made = new RS485_GFG_Date_Proizv();
            TextBox[] b = Register(made, 1);
            made.SetValues(new object[] { "0", new DateTime(2019, 3, 15).ToString() });
            Assert.Equal("15.03.19", b[1].Text);

            RS485_Setup_clock clock = new RS485_Setup_clock();
            b = Register(clock, 4);
            // The value "2" at index 4 is shown as the text "Нет доступа", not as the number.
            clock.SetValues(new object[] { "0", "0", day, "0", "2" });
            Assert.Equal("Нет доступа", b[4].Text);

            RS485_Summ_for_Day summ = new RS485_Summ_for_Day();
            b = Register(summ, 3);
            summ.SetValues(new object[] { "255", day, day, "10", "1", "2", "3", "4", "1.2" });
            Assert.Equal("10", b[3].Text);

            RS485_Values_for_Day hours = new RS485_Values_for_Day();
            b = Register(hours, 1, 3);
            hours.SetValues(new object[] { "255", day, day, "10" });
            Assert.Equal("15.02.24", b[1].Text);

            RS485_Values_for_Month month = new RS485_Values_for_Month();
            b = Register(month, 1, 3);
            month.SetValues(new object[] { "255", day, day, "10", "1", "2", "3", "4", "1.2" });
            Assert.Equal("10", b[3].Text);
            // RestartCount starts the request cycle over. Its 0x29 request then carries the loaded
            // date's year and month as 0x24 0x02, with day 0x01 in place of the loaded 15th.
            month.RestartCount();
            byte[] request;
            do request = month.GetPacketForRead(); while (request[0] != 0x29);
            Assert.Equal(Frame.Sum(0x29, 0xFF, 1, 0x24, 0x02, 0x01), request);
        }
    }
}
