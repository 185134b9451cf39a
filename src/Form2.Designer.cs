namespace ARM
{
    partial class Form2
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxAuto = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxDelay = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textBoxRepeat = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxChannel = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.checkBoxActivity = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.textBoxPortName = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.textBoxBaudRate = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.comboBoxParity = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.textBoxDataBits = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.comboBoxStopBits = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.comboBoxHandshake = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.checkBoxDtrEnable = new System.Windows.Forms.CheckBox();
            this.label14 = new System.Windows.Forms.Label();
            this.checkBoxRtsEnable = new System.Windows.Forms.CheckBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(130, 20);
            this.label1.Text = "Название";
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(150, 12);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(130, 20);
            this.textBoxName.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(130, 20);
            this.label2.Text = "Период автоопроса, с";
            // 
            // textBoxAuto
            // 
            this.textBoxAuto.Location = new System.Drawing.Point(150, 38);
            this.textBoxAuto.Name = "textBoxAuto";
            this.textBoxAuto.Size = new System.Drawing.Size(130, 20);
            this.textBoxAuto.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(12, 67);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(130, 20);
            this.label3.Text = "Задержка, мс";
            // 
            // textBoxDelay
            // 
            this.textBoxDelay.Location = new System.Drawing.Point(150, 64);
            this.textBoxDelay.Name = "textBoxDelay";
            this.textBoxDelay.Size = new System.Drawing.Size(130, 20);
            this.textBoxDelay.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(12, 93);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(130, 20);
            this.label4.Text = "Число повторов";
            // 
            // textBoxRepeat
            // 
            this.textBoxRepeat.Location = new System.Drawing.Point(150, 90);
            this.textBoxRepeat.Name = "textBoxRepeat";
            this.textBoxRepeat.Size = new System.Drawing.Size(130, 20);
            this.textBoxRepeat.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(12, 119);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(130, 20);
            this.label5.Text = "№ канала";
            // 
            // textBoxChannel
            // 
            this.textBoxChannel.Location = new System.Drawing.Point(150, 116);
            this.textBoxChannel.Name = "textBoxChannel";
            this.textBoxChannel.Size = new System.Drawing.Size(130, 20);
            this.textBoxChannel.TabIndex = 4;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(12, 145);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(130, 20);
            this.label6.Text = "Активен";
            // 
            // checkBoxActivity
            // 
            this.checkBoxActivity.Location = new System.Drawing.Point(150, 142);
            this.checkBoxActivity.Name = "checkBoxActivity";
            this.checkBoxActivity.Size = new System.Drawing.Size(130, 20);
            this.checkBoxActivity.TabIndex = 5;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(12, 171);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(130, 20);
            this.label7.Text = "Порт";
            // 
            // textBoxPortName
            // 
            this.textBoxPortName.Location = new System.Drawing.Point(150, 168);
            this.textBoxPortName.Name = "textBoxPortName";
            this.textBoxPortName.Size = new System.Drawing.Size(130, 20);
            this.textBoxPortName.TabIndex = 6;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(12, 197);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(130, 20);
            this.label8.Text = "Скорость";
            // 
            // textBoxBaudRate
            // 
            this.textBoxBaudRate.Location = new System.Drawing.Point(150, 194);
            this.textBoxBaudRate.Name = "textBoxBaudRate";
            this.textBoxBaudRate.Size = new System.Drawing.Size(130, 20);
            this.textBoxBaudRate.TabIndex = 7;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(12, 223);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(130, 20);
            this.label9.Text = "Чётность";
            // 
            // comboBoxParity
            // 
            this.comboBoxParity.Location = new System.Drawing.Point(150, 220);
            this.comboBoxParity.Name = "comboBoxParity";
            this.comboBoxParity.Size = new System.Drawing.Size(130, 20);
            this.comboBoxParity.TabIndex = 8;
            this.comboBoxParity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(12, 249);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(130, 20);
            this.label10.Text = "Биты данных";
            // 
            // textBoxDataBits
            // 
            this.textBoxDataBits.Location = new System.Drawing.Point(150, 246);
            this.textBoxDataBits.Name = "textBoxDataBits";
            this.textBoxDataBits.Size = new System.Drawing.Size(130, 20);
            this.textBoxDataBits.TabIndex = 9;
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(12, 275);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(130, 20);
            this.label11.Text = "Стоп-биты";
            // 
            // comboBoxStopBits
            // 
            this.comboBoxStopBits.Location = new System.Drawing.Point(150, 272);
            this.comboBoxStopBits.Name = "comboBoxStopBits";
            this.comboBoxStopBits.Size = new System.Drawing.Size(130, 20);
            this.comboBoxStopBits.TabIndex = 10;
            this.comboBoxStopBits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(12, 301);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(130, 20);
            this.label12.Text = "Управление потоком";
            // 
            // comboBoxHandshake
            // 
            this.comboBoxHandshake.Location = new System.Drawing.Point(150, 298);
            this.comboBoxHandshake.Name = "comboBoxHandshake";
            this.comboBoxHandshake.Size = new System.Drawing.Size(130, 20);
            this.comboBoxHandshake.TabIndex = 11;
            this.comboBoxHandshake.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(12, 327);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(130, 20);
            this.label13.Text = "DTR";
            // 
            // checkBoxDtrEnable
            // 
            this.checkBoxDtrEnable.Location = new System.Drawing.Point(150, 324);
            this.checkBoxDtrEnable.Name = "checkBoxDtrEnable";
            this.checkBoxDtrEnable.Size = new System.Drawing.Size(130, 20);
            this.checkBoxDtrEnable.TabIndex = 12;
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(12, 353);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(130, 20);
            this.label14.Text = "RTS";
            // 
            // checkBoxRtsEnable
            // 
            this.checkBoxRtsEnable.Location = new System.Drawing.Point(150, 350);
            this.checkBoxRtsEnable.Name = "checkBoxRtsEnable";
            this.checkBoxRtsEnable.Size = new System.Drawing.Size(130, 20);
            this.checkBoxRtsEnable.TabIndex = 13;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(60, 382);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(82, 30);
            this.button1.TabIndex = 14;
            this.button1.Text = "Применить";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(150, 382);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(82, 30);
            this.button2.TabIndex = 15;
            this.button2.Text = "Отменить";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // Form2
            // 
            this.AcceptButton = this.button1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button2;
            this.ClientSize = new System.Drawing.Size(294, 424);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBoxAuto);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.textBoxDelay);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textBoxRepeat);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.textBoxChannel);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.checkBoxActivity);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.textBoxPortName);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.textBoxBaudRate);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.comboBoxParity);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.textBoxDataBits);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.comboBoxStopBits);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.comboBoxHandshake);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.checkBoxDtrEnable);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.checkBoxRtsEnable);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form2";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Протокол";
            this.VisibleChanged += new System.EventHandler(this.Form2_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxAuto;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxDelay;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxRepeat;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBoxChannel;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.CheckBox checkBoxActivity;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox textBoxPortName;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox textBoxBaudRate;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox comboBoxParity;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox textBoxDataBits;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ComboBox comboBoxStopBits;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.ComboBox comboBoxHandshake;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.CheckBox checkBoxDtrEnable;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.CheckBox checkBoxRtsEnable;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
    }
}
