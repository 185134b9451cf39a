using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace ARM
{
    /// <summary>
    /// Text window: a file (settings, reference or report) or, with an empty Path, the exchange
    /// log. Closing only hides it, so the same window can be shown again; the selection is
    /// dropped first, so that the hidden log can still be cleared and refilled.
    /// </summary>
    public partial class Form4 : Form
    {
        private string path = "";
        public Form4()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting a path of an existing file loads its lines; "" keeps the text as it is.
        /// </summary>
        public string Path
        {
            get { return path; }
            set
            {
                path = value;
                this.Text = path;
                if (File.Exists(path)) richTextBox1.Lines = File.ReadAllLines(path, Encoding.UTF8);
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                File.WriteAllLines(path, richTextBox1.Lines, Encoding.UTF8);
            }
            catch
            {
                MessageBox.Show("Не могу сохранить: " + path);
            }
        }

        private void Form4_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                richTextBox1.DeselectAll();
                this.Hide();
            }
        }
    }
}
