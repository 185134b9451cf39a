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
        };

        /// <summary>Each tab of the settings file: its protocol and its groups with their field lines.</summary>
        static List<Tuple<int, List<Tuple<string, int>>>> Tabs(string settings)
        {
            var tabs = new List<Tuple<int, List<Tuple<string, int>>>>();
            foreach (string line in File.ReadAllLines(settings, Encoding.UTF8))
            {
                if (line.StartsWith("[Закладка"))
                    tabs.Add(Tuple.Create(int.Parse(line.Substring(line.IndexOf('=') + 1)), new List<Tuple<string, int>>()));
                else if (line.StartsWith("[Группа"))
                    tabs.Last().Item2.Add(Tuple.Create(line.Substring(8, line.IndexOf(']') - 8), 0));
                else if (line.StartsWith("{"))
                {
                    var groups = tabs.Last().Item2;
                    groups[groups.Count - 1] = Tuple.Create(groups.Last().Item1, groups.Last().Item2 + 1);
                }
            }
            return tabs;
        }

        [Fact]
        public void StartBuildsOneTabPerActiveTabAndOneBoxPerGroup()
        {
            using (Operator op = new Operator(""))
            {
                var tabs = Tabs("Resourses\\Settings.crpt").Where(t => t.Item1 == 0).ToList();
                Assert.Equal(tabs.Count, op.Form.tabControl1.TabPages.Count);
                for (int i = 0; i < tabs.Count; i++)
                    Assert.Equal(tabs[i].Item2.Count, op.Form.tabControl1.TabPages[i].Controls.OfType<GroupBox>().Count());
                GroupBox first = op.Form.tabControl1.TabPages[0].Controls.OfType<GroupBox>().First();
                Assert.Equal("Мгновенные значения", first.Text);
                Assert.Contains(first.Controls.OfType<Label>(), l => l.Text == "Q раб., м3/ч:");
                Assert.Equal("АРМ оператора RS485", op.Form.Text);
            }
        }

        [Fact]
        public void EveryGroupCodeInTheShippedSettingsCreatesItsClass()
        {
            using (Operator op = new Operator("", p => p[1].Activity = true))
            {
                var tabs = Tabs("Resourses\\Settings.crpt");
                var used = new HashSet<string>();
                for (int t = 0; t < tabs.Count; t++)
                {
                    int k = 0;
                    foreach (var group in tabs[t].Item2)
                    {
                        Type kind;
                        if (Kinds.TryGetValue(group.Item1, out kind))
                        {
                            RS485 made = op.Form.MassRS[t][k++];
                            Assert.IsType(kind, made);
                            Assert.False(string.IsNullOrEmpty(made.Name), group.Item1);
                            used.Add(group.Item1);
                        }
                        else
                        {
                            Assert.Equal(1, tabs[t].Item1);
                            for (int n = 0; n < group.Item2; n++) Assert.IsType<RS485_9b>(op.Form.MassRS[t][k++]);
                        }
                    }
                    Assert.Equal(k, op.Form.MassRS[t].Length);
                }
                Assert.Equal(Kinds.Keys.OrderBy(c => c), used.OrderBy(c => c));
                Assert.Empty(op.Messages);
            }
        }
    }
}
