/*
 * Starts the program on the shipped settings and reference files and checks the tabs, group boxes
 * and group classes that LoadSettings builds from them. Sections and Tabs are small readers of
 * those two text formats, used to work out what the program should have built. Kinds maps each
 * group code text to the class it must produce. The Operator's configure callback runs after the
 * files are copied into the working folder and before Form1 starts, so appending to
 * Resourses\Settings.crpt there changes what the start reads. With the Operator defaults only
 * protocol 0 is active.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace ARM.Tests
{
    public class StartTests
    {
        /// <summary>The class each plain group code of LoadSettings creates.</summary>
        static readonly Dictionary<string, Type> Kinds = new Dictionary<string, Type>
        {
            { "0x01", typeof(RS485_GFG_Mgn_Old) }, { "1", typeof(RS485_Mgn_Old) }, { "2", typeof(RS485_Mgn_Short) },
            { "7", typeof(RS485_Etalon) }, { "9", typeof(RS485_Gran_Diapason) }, { "0xB", typeof(RS485_GFG_Davlenie) },
            { "11", typeof(RS485_Davlenie) }, { "21", typeof(RS485_Koef_Approx916) }, { "23", typeof(RS485_Popravki) },
            { "25", typeof(RS485_Diapasony) }, { "27", typeof(RS485_Sostav_Gaza) }, { "29", typeof(RS485_Diametr_Truby) },
            { "0x1F", typeof(RS485_GFG_Ser_Numb) }, { "31", typeof(RS485_5b) }, { "0x25", typeof(RS485_GFG_Date_Proizv) },
            { "37", typeof(RS485_5b_2) }, { "40", typeof(RS485_CurValues) }, { "0x29", typeof(RS485_Values_for_Month) },
            { "41", typeof(RS485_Summ_for_Day) }, { "42", typeof(RS485_Values_for_Day) }, { "44", typeof(RS485_Telemetr_Sostav) },
            { "45", typeof(RS485_Setup_clock) }, { "47", typeof(RS485_Din_Davlenie) }, { "49", typeof(RS485_Din_Diap) },
            { "51", typeof(RS485_Din_Sostav) }, { "54", typeof(RS485_Din_Diametr) }, { "56", typeof(RS485_Din_Zhurnal) },
            { "57", typeof(RS485_Din_Arhiv) }, { "101", typeof(RS485_Mgn_New) },
            { "1_L", typeof(RS485_Mgn_Old) }, { "1_T", typeof(RS485_Mgn_Old) }, { "11_L", typeof(RS485_Davlenie) },
            { "11_T", typeof(RS485_Davlenie) }, { "29_L", typeof(RS485_Diametr_Truby) }, { "40_L", typeof(RS485_CurValues) },
            { "40_T", typeof(RS485_CurValues) }, { "41_L", typeof(RS485_Summ_for_Day) }, { "41_T", typeof(RS485_Summ_for_Day) },
            { "42_L", typeof(RS485_L_Values_for_Day) }, { "42_T", typeof(RS485_T_Values_for_Day) },
            { "0x29_L", typeof(RS485_L_Values_for_Month) }, { "0x29_T", typeof(RS485_T_Values_for_Month) },
        };

        /// <summary>Each "[Команда code]=title" section of a reference file: its title and its field numbers.</summary>
        static Dictionary<string, Tuple<string, List<string>>> Sections(string manual)
        {
            // Keys are the code text between "[Команда " (9 characters) and the closing bracket. A
            // later section with the same code replaces an earlier one.
            var sections = new Dictionary<string, Tuple<string, List<string>>>();
            Tuple<string, List<string>> last = null;
            foreach (string line in File.ReadAllLines(manual, Encoding.UTF8))
            {
                if (line.StartsWith("[Команда "))
                {
                    // The title is everything after the first '='. Each following {n} line adds n
                    // to this section until the next header.
                    last = Tuple.Create(line.Substring(line.IndexOf('=') + 1), new List<string>());
                    sections[line.Substring(9, line.IndexOf(']') - 9)] = last;
                }
                else if (line.StartsWith("{")) last.Item2.Add(line.Substring(1, line.IndexOf('}') - 1));
            }
            return sections;
        }

        /// <summary>Each tab of the settings file: its protocol and its groups with their field lines.</summary>
        static List<Tuple<int, List<Tuple<string, int>>>> Tabs(string settings)
        {
            // Each "[Закладка name]=n" line opens a tab whose protocol is n, and each "[Группа
            // code]" line, with its 8-character prefix, adds a group to the last tab.
            var tabs = new List<Tuple<int, List<Tuple<string, int>>>>();
            foreach (string line in File.ReadAllLines(settings, Encoding.UTF8))
            {
                if (line.StartsWith("[Закладка"))
                    tabs.Add(Tuple.Create(int.Parse(line.Substring(line.IndexOf('=') + 1)), new List<Tuple<string, int>>()));
                else if (line.StartsWith("[Группа"))
                    tabs.Last().Item2.Add(Tuple.Create(line.Substring(8, line.IndexOf(']') - 8), 0));
                else if (line.StartsWith("{"))
                {
                    // A "{" line counts one more field for the last group. Tuples are immutable,
                    // so the group is replaced by one with the count raised; a group with no "{"
                    // lines keeps a count of 0.
                    var groups = tabs.Last().Item2;
                    groups[groups.Count - 1] = Tuple.Create(groups.Last().Item1, groups.Last().Item2 + 1);
                }
            }
            return tabs;
        }

        [Fact]
        public void StartBuildsOneTabPerActiveTabAndOneBoxPerGroup()
        {
            // With an empty reply table no device answers, so only what the start builds is
            // checked.
            using (Operator op = new Operator(""))
            {
                // Only protocol 0 is active here, so only tabs marked =0 become pages, in file
                // order.
                var tabs = Tabs("Resourses\\Settings.crpt").Where(t => t.Item1 == 0).ToList();
                Assert.Equal(tabs.Count, op.Form.tabControl1.TabPages.Count);
                for (int i = 0; i < tabs.Count; i++)
                    Assert.Equal(tabs[i].Item2.Count, op.Form.tabControl1.TabPages[i].Controls.OfType<GroupBox>().Count());
                GroupBox first = op.Form.tabControl1.TabPages[0].Controls.OfType<GroupBox>().First();
                Assert.Equal("Мгновенные значения", first.Text);
                Assert.Contains(first.Controls.OfType<Label>(), l => l.Text == "Q раб., м3/ч:");
                Assert.Equal("АРМ оператора RS485", op.Form.Text);
            }
            // A group with no field lines before the next group and on the last line, and a field
            // that its reference section does not list.
            using (Operator op = new Operator("", p => File.AppendAllText("Resourses\\Settings.crpt",
                "[Закладка Прочие]=0\n[Группа 37]\n[Группа 31]\n{0}1|0\n[Группа 29]", Encoding.UTF8)))
            {
                // The appended tab is the last page. The callback ignores the protocols and only
                // extends the settings file that Form1 reads at start.
                TabPage added = op.Form.tabControl1.TabPages[op.Form.tabControl1.TabPages.Count - 1];
                Assert.Equal("Прочие", added.Text);
                // All three groups get a box, including 37, which has no field lines, and 29,
                // which ends the file.
                Assert.Equal(3, added.Controls.OfType<GroupBox>().Count());
                Assert.Equal(new[] { "Error! Missing number!" }, op.Messages);
            }
        }

        /// <summary>
        /// The shipped settings with one more tab that holds a group, with every field of its
        /// section in the shipped reference, for each code the shipped settings do not use.
        /// </summary>
        [Fact]
        public void EveryGroupCodeOfLoadSettingsFindsItsTitleAndCreatesItsClass()
        {
            // The sections are read from the build output's reference file, which Operator copies
            // unchanged into the working folder.
            var sections = Sections(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resourses", "Manual.crpt"));
            using (Operator op = new Operator("", p =>
            {
                // Turning protocol 1 on makes its tabs load too, so MassRS holds one entry per tab
                // of either protocol, in file order.
                p[1].Activity = true;
                var shipped = Tabs("Resourses\\Settings.crpt").SelectMany(t => t.Item2).Select(g => g.Item1);
                StringBuilder tab = new StringBuilder("[Закладка Прочие]=0\n");
                // Except compares code texts exactly, so "0x29" and "41" are different codes even
                // though both are 41 in value, and Kinds maps them to different classes.
                foreach (string code in Kinds.Keys.Except(shipped))
                {
                    tab.Append("[Группа " + code + "]\n");
                    // Each added group lists every field of its reference section in the same
                    // {n}1|0 form that the earlier test appends.
                    foreach (string field in sections[code].Item2) tab.Append("{" + field + "}1|0\n");
                }
                File.AppendAllText("Resourses\\Settings.crpt", tab.ToString(), Encoding.UTF8);
            }))
            {
                var tabs = Tabs("Resourses\\Settings.crpt");
                var used = new HashSet<string>();
                for (int t = 0; t < tabs.Count; t++)
                {
                    // k walks MassRS[t] in step with the groups: one entry for each group with a
                    // known code, and one per field line otherwise.
                    int k = 0;
                    foreach (var group in tabs[t].Item2)
                    {
                        Type kind;
                        if (Kinds.TryGetValue(group.Item1, out kind))
                        {
                            RS485 made = op.Form.MassRS[t][k++];
                            Assert.IsType(kind, made);
                            // The name must match the section title for that code. The two lines
                            // below also fix the titles for groups that are RS485_Values_for_Day
                            // or RS485_Values_for_Month.
                            Assert.Equal(sections[group.Item1].Item1, made.Name);
                            if (made is RS485_Values_for_Day) Assert.Equal("Почасовые за день", made.Name);
                            if (made is RS485_Values_for_Month) Assert.Equal("Данные за месяц", made.Name);
                            used.Add(group.Item1);
                        }
                        else
                        {
                            // A code that is not in Kinds is allowed only on a protocol 1 tab,
                            // where each field line becomes its own RS485_9b.
                            Assert.Equal(1, tabs[t].Item1);
                            for (int n = 0; n < group.Item2; n++) Assert.IsType<RS485_9b>(op.Form.MassRS[t][k++]);
                        }
                    }
                    // The walk must end exactly at the tab's last group object, with no extra or
                    // missing entries.
                    Assert.Equal(k, op.Form.MassRS[t].Length);
                }
                // Every code in Kinds must have been built at least once, from either the shipped
                // tabs or the added one.
                Assert.Equal(Kinds.Keys.OrderBy(c => c), used.OrderBy(c => c));
                // A full start in which every field is listed in its section raises no message
                // box.
                Assert.Empty(op.Messages);
            }
        }
    }
}
