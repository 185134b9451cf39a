using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ARM.Tests
{
    /// <summary>
    /// Drives the program as an operator would: a working folder prepared as start.sh prepares
    /// it, with the reply table that the test writes as the device on COM1, Form1 shown, its
    /// controls clicked and the message loop pumped. Message boxes and the dialogs a test names
    /// are answered while the loop runs.
    /// </summary>
    sealed class Operator : IDisposable
    {
        static readonly FieldInfo MessageText = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic)
            .GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
        readonly string previous = Environment.CurrentDirectory;
        readonly Dictionary<Type, Action<Form>> dialogs = new Dictionary<Type, Action<Form>>();
        readonly Dictionary<Form, DateTime> fileDialogs = new Dictionary<Form, DateTime>();
        readonly System.Windows.Forms.Timer answerer = new System.Windows.Forms.Timer { Interval = 20 };
        public readonly List<string> Messages = new List<string>();
        public DialogResult MessageAnswer = DialogResult.OK;
        public readonly string Folder;
        public Form1 Form;

        /// <summary>
        /// Protocol 0 is the locked computer on COM1, protocol 1 the unlocked 9-byte line, as
        /// the program's defaults have them; configure changes them before Properties.crpt is
        /// written through SaveProperties.
        /// </summary>
        public Operator(string replies, Action<Protocol[]> configure = null, bool start = true, bool showPref = false)
        {
            Folder = Path.Combine(Path.GetTempPath(), "arm-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(Folder, "Resourses"));
            Directory.CreateDirectory(Path.Combine(Folder, "Temp"));
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resourses")))
            {
                string name = Path.GetFileName(file);
                File.Copy(file, Path.Combine(Folder, "Resourses", name));
                File.Copy(file, Path.Combine(Folder, "Resourses\\" + name));
            }
            Environment.CurrentDirectory = Folder;
            File.WriteAllText("COM1", replies);
            answerer.Tick += Answer;
            answerer.Start();
            Form2 f2 = new Form2();
            for (int i = 0; i < f2.MassProtBase.Length; i++)
            {
                f2.MassProtBase[i].Auto = 1;
                f2.MassProtBase[i].Delay = 40;
                f2.MassProtBase[i].Repeat = 2;
                f2.MassProtBase[i].Channel = 1;
                f2.MassProtBase[i].Lock = i == 0;
                f2.MassProtBase[i].Activity = i == 0;
                f2.MassProtBase[i].Serials = new int[] { 0 };
            }
            if (configure != null) configure(f2.MassProtBase);
            SaveProperties svp = new SaveProperties(ref f2.MassProtBase);
            svp.SettingsPath = "Resourses\\Settings.crpt";
            svp.ManualSPUPG = "Resourses\\Manual.crpt";
            svp.ManualPP = "Resourses\\Manual_9_byte.crpt";
            svp.ShowPref = showPref;
            if (!start) return;
            Form = new Form1();
            Form.Show();
            Pump(() => false, 200);
        }

        /// <summary>The next time a T is shown, answer runs on it.</summary>
        public void On<T>(Action<T> answer) where T : Form
        {
            dialogs[typeof(T)] = f => answer((T)f);
        }

        void Answer(object sender, EventArgs e)
        {
            foreach (Form f in fileDialogs.Keys.ToList())
                if (!f.Visible) fileDialogs.Remove(f);
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                if (!f.Visible) continue;
                Action<Form> answer;
                if (f.GetType().Name == "MessageBoxForm")
                {
                    Messages.Add((string)MessageText.GetValue(f));
                    f.DialogResult = MessageAnswer;
                }
                else if (f.GetType().Name == "DialogForm")
                {
                    // A file dialog is accepted with the FileName the test set. Mono's dialog
                    // must be left a moment to list its folder before it can close.
                    DateTime seen;
                    if (!fileDialogs.TryGetValue(f, out seen)) fileDialogs[f] = DateTime.Now;
                    else if (seen != DateTime.MaxValue && DateTime.Now - seen > TimeSpan.FromSeconds(1.5))
                    {
                        fileDialogs[f] = DateTime.MaxValue;
                        Button accept = (Button)f.AcceptButton;
                        f.BeginInvoke(new Action(() => accept.PerformClick()));
                    }
                }
                else if (dialogs.TryGetValue(f.GetType(), out answer))
                {
                    dialogs.Remove(f.GetType());
                    Form dialog = f;
                    f.BeginInvoke(new Action(() => answer(dialog)));
                }
            }
        }

        /// <summary>Runs the message loop until done holds or ms pass.</summary>
        public bool Pump(Func<bool> done, int ms = 8000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                if (done()) return true;
                Thread.Sleep(5);
            }
            return done();
        }

        public T Get<T>(string name)
        {
            return Field<T>(Form, name);
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
        }

        public Form2 F2
        {
            get { return Get<Form2>("F2"); }
        }

        public string Status
        {
            get { return Get<ToolStripStatusLabel>("toolStripStatusLabel5").Text; }
        }

        /// <summary>The text box beside the label that starts with label, on tab page tab.</summary>
        public TextBox Box(int tab, string group, string label)
        {
            Control box = Form.tabControl1.TabPages[tab].Controls.Cast<Control>().First(c => c.Text.StartsWith(group));
            Label l = box.Controls.OfType<Label>().First(c => c.Text.StartsWith(label));
            return box.Controls.OfType<TextBox>().First(t => t.Top == l.Top && t.Left > l.Left && t.Left - l.Left < 100);
        }

        public void Click(string name)
        {
            object item = Get<object>(name);
            if (item is ToolStripButton) ((ToolStripButton)item).PerformClick();
            else ((ToolStripMenuItem)item).PerformClick();
        }

        public void Dispose()
        {
            answerer.Stop();
            if (Form != null)
            {
                foreach (Protocol p in F2.MassProtBase) p.serialPort.Close();
                Pump(() => false, 100);
                Form.Dispose();
            }
            Environment.CurrentDirectory = previous;
        }
    }

    /// <summary>Builds device frames for reply tables.</summary>
    static class Frame
    {
        public static byte[] Float(float v)
        {
            byte[] b = BitConverter.GetBytes(v);
            Array.Reverse(b);
            return b;
        }

        public static byte Bcd(int n)
        {
            return (byte)((n / 10) << 4 | n % 10);
        }

        /// <summary>The parts joined, closed by the two's complement of their sum.</summary>
        public static byte[] Sum(params object[] parts)
        {
            List<byte> bytes = new List<byte>();
            foreach (object p in parts)
            {
                if (p is byte[]) bytes.AddRange((byte[])p);
                else bytes.Add(Convert.ToByte(p));
            }
            byte s = 0;
            foreach (byte b in bytes) s += b;
            bytes.Add((byte)-s);
            return bytes.ToArray();
        }

        public static string Hex(byte[] bytes)
        {
            return BitConverter.ToString(bytes).Replace('-', ' ');
        }

        /// <summary>A 9-byte frame: 55, channel 1, command, value, and the plain and running sums of bytes 1 to 6.</summary>
        public static byte[] Nine(byte command, params byte[] value)
        {
            byte[] f = { 0x55, 1, command, value[0], value[1], value[2], value[3], 0, 0 };
            byte s1 = 0, s2 = 0;
            for (int i = 1; i < 7; i++) { s1 += f[i]; s2 += s1; }
            f[7] = s1;
            f[8] = s2;
            return f;
        }

        /// <summary>One line of a reply table.</summary>
        public static string Line(byte[] request, params byte[][] replies)
        {
            return Hex(request) + " = " + string.Join(" ", replies.Select(Hex)) + "\n";
        }

        /// <summary>Feeds bytes to a group as Receive does and returns the last SetByte result.</summary>
        public static bool Feed(RS485 group, byte[] bytes)
        {
            bool last = false;
            foreach (byte b in bytes) last = group.SetByte(b);
            return last;
        }
    }
}
