using System.Linq;
using System.Text;

namespace ARM.Tests
{
    /// <summary>Reply-table lines of a device on the given channel, in the frames each group decodes.</summary>
    static class Device
    {
        /// <summary>The device clock: 15.02.2024 10:30:00, BCD.</summary>
        static readonly byte[] Now = { 0x24, 0x02, 0x15, 0x10, 0x30, 0x00 };

        static byte[] Floats(params float[] values)
        {
            return values.SelectMany(Frame.Float).ToArray();
        }

        public static string Registration(byte ch, int serial)
        {
            return Frame.Line(Frame.Sum(ch, 0x25), Frame.Sum(ch, 0x25, Frame.Bcd(serial / 100), Frame.Bcd(serial % 100)));
        }

        /// <summary>The groups of the Текущие tab; the last one, Текущие значения, only when current.</summary>
        public static string CurrentTab(byte ch, bool current = true)
        {
            byte[] seven = Floats(152.4f, 1210.7f, 0.55f, 12.3f, 0.71f, 0.9972f, 14.2f);
            string table = Frame.Line(Frame.Sum(ch, 1), Frame.Sum(ch, 1, seven, 0, Now))
                + Frame.Line(Frame.Sum(ch, 2), Frame.Sum(ch, 2, Floats(152.4f, 1210.7f, 0.55f, 12.3f), 0, Now))
                + Frame.Line(Frame.Sum(ch, 101), Frame.Sum(ch, 101, seven));
            if (current)
                table += Frame.Line(Frame.Sum(0x28, 0xFF, ch), Frame.Sum(0x28, 0xFF, 0, 0x12, 0x34, 0, 5, Now,
                    Floats(152.4f, 1210.7f, 0.55f, 12.3f), new byte[] { 0, 15, 1, 2, 0, 30, 0, 7 }));
            return table;
        }

        /// <summary>
        /// The Сутки и месяц groups for 15.02.2024: the daily totals and every day of the month
        /// (the same request), and the hourly data. Their helpers stay silent.
        /// </summary>
        public static string DayAndMonth()
        {
            StringBuilder table = new StringBuilder();
            for (int d = 1; d <= 29; d++)
                table.Append(Frame.Line(Frame.Sum(0x29, 0xFF, 1, 0x24, 0x02, Frame.Bcd(d)),
                    Frame.Sum(0x29, 0xFF, 0, 0x24, 0x02, Frame.Bcd(d), Now, 0x10, Floats(3650f + d, 24.5f, 3600f + d, 0f), 0x01, 0x20)));
            byte[] hours = new byte[240];
            for (int h = 0; h < 24; h++)
            {
                Frame.Float(152f + h).CopyTo(hours, h * 10);
                byte[] rest = h % 2 == 1 ? new byte[] { 0x12, 0x50, 0, 0x55, 0x20, 0 } : new byte[] { 0x83, 0x25, 0, 0x55, 0x20, 0 };
                rest.CopyTo(hours, h * 10 + 4);
            }
            table.Append(Frame.Line(Frame.Sum(0x2A, 0xFF, 1, 0x24, 0x02, 0x15), Frame.Sum(0x2A, 0xFF, 0, 0x24, 0x02, 0x15, Now, 0x10, hours)));
            return table.ToString();
        }

        /// <summary>The journal and the archive of object 1, run 1; the other Динамика groups stay silent.</summary>
        public static string Dynamics()
        {
            byte[] runs = new byte[16 * 9];
            for (int i = 0; i < 3; i++)
            {
                new byte[] { Frame.Bcd(10 + i), 0x02, 0x24, 0x08, 0x15 }.CopyTo(runs, i * 9);
                Frame.Float(100f * (i + 1)).CopyTo(runs, i * 9 + 5);
            }
            byte[] records = new byte[30];
            for (int i = 0; i < 3; i++)
            {
                Frame.Float(10f * (i + 1)).CopyTo(records, i * 10);
                new byte[] { 0x12, 50, 0, 0x55, 0x22, (byte)(15 + i * 10) }.CopyTo(records, i * 10 + 4);
            }
            return Frame.Line(Frame.Sum(1, 0x38, 0), Frame.Sum(1, 0x38, 0, runs))
                + Frame.Line(Frame.Sum(1, 0x39, 0, 0), Frame.Sum(1, 0x39, 0, records));
        }
    }
}
