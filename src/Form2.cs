/*
 * Edits one entry of MassProtBase, the one ActiveProtocol selects, together with its serial port
 * settings. Each time the dialog is shown, VisibleChanged copies that entry into the controls and,
 * when ShowPref is false, locks them. OK parses every field into p, writes p back into the array
 * and only then sets Apply.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace ARM
{
    /// <summary>
    /// Settings of one protocol (MassProtBase[ActiveProtocol]) and its port. OK copies the fields
    /// back and sets Apply; with ShowPref false the fields are read-only and OK applies nothing.
    /// Lock, Code and Serials are neither shown nor changed.
    /// </summary>
    public partial class Form2 : Form
    {
        public Protocol[] MassProtBase;
        public int ActiveProtocol;
        public bool ShowPref;
        public bool Apply;

        public Form2()
        {
            InitializeComponent();
            // The combo boxes hold enum names as strings. VisibleChanged selects items by
            // ToString() and button1_Click turns the text back into values with Enum.Parse.
            comboBoxParity.Items.AddRange(Enum.GetNames(typeof(Parity)));
            comboBoxStopBits.Items.AddRange(Enum.GetNames(typeof(StopBits)));
            comboBoxHandshake.Items.AddRange(Enum.GetNames(typeof(Handshake)));
            // There are two entries, 0 and 1, so ActiveProtocol must be one of these before the
            // dialog is shown.
            MassProtBase = new Protocol[2];
            MassProtBase[0].Name = "Вычислитель";
            MassProtBase[1].Name = "ПП";
            for (int i = 0; i < MassProtBase.Length; i++)
            {
                // Each entry gets its own SerialPort. The dialog reads and sets that object's
                // properties.
                MassProtBase[i].serialPort = new SerialPort();
            }
        }

        /// <summary>
        /// True only for a serial number registered in the first protocol.
        /// </summary>
        public bool CheckForNum(int n)
        {
            // Array.IndexOf gives -1 when the value is absent. For example, Serials {5, 7} with n
            // = 7 gives 1, so the result is true.
            return Array.IndexOf(MassProtBase[0].Serials, n) >= 0;
        }

        private void Form2_VisibleChanged(object sender, EventArgs e)
        {
            // VisibleChanged also fires when the form is hidden. Only showing it reloads the
            // controls.
            if (!Visible) return;
            // Apply is cleared on every show, so a result from an earlier OK does not carry over
            // to a cancel or a title-bar close.
            Apply = false;
            Protocol p = MassProtBase[ActiveProtocol];
            textBoxName.Text = p.Name;
            textBoxAuto.Text = p.Auto.ToString();
            textBoxDelay.Text = p.Delay.ToString();
            textBoxRepeat.Text = p.Repeat.ToString();
            textBoxChannel.Text = p.Channel.ToString();
            checkBoxActivity.Checked = p.Activity;
            textBoxPortName.Text = p.serialPort.PortName;
            textBoxBaudRate.Text = p.serialPort.BaudRate.ToString();
            comboBoxParity.SelectedItem = p.serialPort.Parity.ToString();
            textBoxDataBits.Text = p.serialPort.DataBits.ToString();
            comboBoxStopBits.SelectedItem = p.serialPort.StopBits.ToString();
            comboBoxHandshake.SelectedItem = p.serialPort.Handshake.ToString();
            checkBoxDtrEnable.Checked = p.serialPort.DtrEnable;
            checkBoxRtsEnable.Checked = p.serialPort.RtsEnable;
            // Text boxes become read-only rather than disabled. Combo boxes and check boxes are
            // disabled. Buttons are left alone, so both buttons still work.
            foreach (Control c in Controls)
            {
                if (c is TextBox) ((TextBox)c).ReadOnly = !ShowPref;
                else if (c is ComboBox || c is CheckBox) c.Enabled = ShowPref;
            }
        }

        /// <summary>
        /// A value that does not convert is refused with a message, the dialog stays open and
        /// nothing is changed: every field is converted before the port is assigned.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (ShowPref)
            {
                Protocol p = MassProtBase[ActiveProtocol];
                int baudRate, dataBits;
                Parity parity;
                StopBits stopBits;
                Handshake handshake;
                // Port values are parsed into locals first, and are assigned to the port only
                // after all of them have converted.
                try
                {
                    p.Name = textBoxName.Text;
                    p.Auto = Convert.ToInt32(textBoxAuto.Text);
                    p.Delay = Convert.ToInt32(textBoxDelay.Text);
                    p.Repeat = Convert.ToInt32(textBoxRepeat.Text);
                    // Convert.ToByte accepts only 0 to 255. For example, "256" throws
                    // OverflowException, which the catch below reports.
                    p.Channel = Convert.ToByte(textBoxChannel.Text);
                    p.Activity = checkBoxActivity.Checked;
                    baudRate = Convert.ToInt32(textBoxBaudRate.Text);
                    parity = (Parity)Enum.Parse(typeof(Parity), comboBoxParity.Text);
                    dataBits = Convert.ToInt32(textBoxDataBits.Text);
                    stopBits = (StopBits)Enum.Parse(typeof(StopBits), comboBoxStopBits.Text);
                    handshake = (Handshake)Enum.Parse(typeof(Handshake), comboBoxHandshake.Text);
                    p.serialPort.PortName = textBoxPortName.Text;
                    p.serialPort.BaudRate = baudRate;
                    p.serialPort.Parity = parity;
                    p.serialPort.DataBits = dataBits;
                    p.serialPort.StopBits = stopBits;
                    p.serialPort.Handshake = handshake;
                    p.serialPort.DtrEnable = checkBoxDtrEnable.Checked;
                    p.serialPort.RtsEnable = checkBoxRtsEnable.Checked;
                }
                catch
                {
                    MessageBox.Show("Некорректное значение!");
                    return;
                }
                // Storing p back into the array keeps the edited name and numbers.
                MassProtBase[ActiveProtocol] = p;
                Apply = true;
            }
            // When ShowPref is false, OK only closes the dialog, and Apply keeps the false value
            // set on show.
            this.Close();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            Apply = false;
            this.Close();
        }
    }
}
