using System;
using System.Windows.Forms;

namespace ARM
{
    public partial class Form5 : Form
    {
        public MonthCalendar monthCalendar1;
        public Form5()
        {
            InitializeComponent();
            
        }
        public bool Flag;
        /// <summary>
        /// Flag records apply versus cancel. Setting DialogResult ends the dialog and gives the
        /// owner back; the form is hidden rather than disposed, so the caller can still read Flag
        /// and the selected date.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            Flag = true;
            this.DialogResult = DialogResult.OK;
        }

        private void button2_Click(object sender, EventArgs e)
        {
            Flag = false;
            this.DialogResult = DialogResult.Cancel;
        }


    }
}
