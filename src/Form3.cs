using System;
using System.Windows.Forms;

namespace ARM
{
    /// <summary>
    /// About box. Egg turns true once the label is double-clicked.
    /// </summary>
    public partial class Form3 : Form
    {
        public bool Egg;
        public Form3()
        {
            InitializeComponent();
        }

        private void label1_DoubleClick(object sender, EventArgs e)
        {
            Egg = true;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }
    }
}
