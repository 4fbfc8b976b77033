/*
 * Small window whose button shows the current minute of the day, then writes into the label a
 * random integer drawn between the two typed numbers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace transferts_vetements
{
    public class FormTest : Form
    {
        private IContainer components = null;
        private Button button1;
        private TextBox debtextBox1;
        private TextBox fintextBox2;
        private Label reslabel1;

        public FormTest()
        {
            InitializeComponent();
        }

        private void Charger()
        {
            // A time of 14:30:30 is 870.5 minutes, which is rounded away from zero to 871.
            MessageBox.Show(Math.Round(DateTime.Now.TimeOfDay.TotalMinutes, 0, MidpointRounding.AwayFromZero).ToString());
            // Next excludes the upper bound, so 1 and 10 give 1 to 9. Non-numeric text throws
            // FormatException, and an end below the start throws ArgumentOutOfRangeException.
            int val = new Random().Next(Convert.ToInt32(debtextBox1.Text), Convert.ToInt32(fintextBox2.Text));

            reslabel1.Text = val.ToString();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Charger();
        }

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
            this.button1 = new Button();
            this.debtextBox1 = new TextBox();
            this.fintextBox2 = new TextBox();
            this.reslabel1 = new Label();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new Point(70, 257);
            this.button1.Margin = new Padding(6, 6, 6, 6);
            this.button1.Name = "button1";
            this.button1.Size = new Size(138, 42);
            this.button1.TabIndex = 0;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // debtextBox1
            // 
            this.debtextBox1.Location = new Point(70, 113);
            this.debtextBox1.Margin = new Padding(6, 6, 6, 6);
            this.debtextBox1.Name = "debtextBox1";
            this.debtextBox1.Size = new Size(180, 29);
            this.debtextBox1.TabIndex = 1;
            // 
            // fintextBox2
            // 
            this.fintextBox2.Location = new Point(70, 177);
            this.fintextBox2.Margin = new Padding(6, 6, 6, 6);
            this.fintextBox2.Name = "fintextBox2";
            this.fintextBox2.Size = new Size(180, 29);
            this.fintextBox2.TabIndex = 2;
            // 
            // reslabel1
            // 
            this.reslabel1.AutoSize = true;
            this.reslabel1.Location = new Point(64, 338);
            this.reslabel1.Margin = new Padding(6, 0, 6, 0);
            this.reslabel1.Name = "reslabel1";
            this.reslabel1.Size = new Size(60, 24);
            this.reslabel1.TabIndex = 3;
            this.reslabel1.Text = "label1";
            // 
            // FormTest
            // 
            this.AutoScaleDimensions = new SizeF(11F, 24F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(411, 457);
            this.Controls.Add(this.reslabel1);
            this.Controls.Add(this.fintextBox2);
            this.Controls.Add(this.debtextBox1);
            this.Controls.Add(this.button1);
            this.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new Padding(6, 6, 6, 6);
            this.Name = "FormTest";
            this.Text = "FormTest";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
