using System;
using System.Windows.Forms;

namespace ARM
{
    /// <summary>
    /// Asks for a sheet name. B1Pressed tells that the first button closed it.
    /// </summary>
    public partial class Form7 : Form
    {
        public bool B1Pressed;
        public Form7()
        {
            InitializeComponent();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            B1Pressed = true;
            this.Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
