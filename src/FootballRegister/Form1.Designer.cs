namespace FootballRegister
    {
    partial class Form1
        {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
            {
            if(disposing && (components != null))
                {
                components.Dispose();
                }
            base.Dispose(disposing);
            }

        private void InitializeComponent()
            {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.DBBut = new System.Windows.Forms.Button();
            this.CheckInBox = new System.Windows.Forms.CheckBox();
            this.ScreenShotBut = new System.Windows.Forms.Button();
            this.EnteredLabel = new System.Windows.Forms.Label();
            this.NotPaidLabel = new System.Windows.Forms.Label();
            this.NotRegisteredLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.PortTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.SendNoteCheckBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // DBBut
            // 
            this.DBBut.Location = new System.Drawing.Point(12, 12);
            this.DBBut.Name = "DBBut";
            this.DBBut.Size = new System.Drawing.Size(75, 23);
            this.DBBut.TabIndex = 0;
            this.DBBut.Text = "Choose DB";
            this.DBBut.UseVisualStyleBackColor = true;
            this.DBBut.Click += new System.EventHandler(this.DBBut_Click);
            // 
            // CheckInBox
            // 
            this.CheckInBox.AutoSize = true;
            this.CheckInBox.Location = new System.Drawing.Point(113, 16);
            this.CheckInBox.Name = "CheckInBox";
            this.CheckInBox.Size = new System.Drawing.Size(118, 17);
            this.CheckInBox.TabIndex = 1;
            this.CheckInBox.Text = "Checking Teams In";
            this.CheckInBox.UseVisualStyleBackColor = true;
            // 
            // ScreenShotBut
            // 
            this.ScreenShotBut.Location = new System.Drawing.Point(237, 12);
            this.ScreenShotBut.Name = "ScreenShotBut";
            this.ScreenShotBut.Size = new System.Drawing.Size(118, 23);
            this.ScreenShotBut.TabIndex = 2;
            this.ScreenShotBut.Text = "Generate ScreenShot";
            this.ScreenShotBut.UseVisualStyleBackColor = true;
            this.ScreenShotBut.Click += new System.EventHandler(this.ScreenShotBut_Click);
            // 
            // EnteredLabel
            // 
            this.EnteredLabel.AutoSize = true;
            this.EnteredLabel.Location = new System.Drawing.Point(563, 9);
            this.EnteredLabel.Name = "EnteredLabel";
            this.EnteredLabel.Size = new System.Drawing.Size(82, 13);
            this.EnteredLabel.TabIndex = 3;
            this.EnteredLabel.Text = "Teams Entered:";
            // 
            // NotPaidLabel
            // 
            this.NotPaidLabel.AutoSize = true;
            this.NotPaidLabel.Location = new System.Drawing.Point(559, 22);
            this.NotPaidLabel.Name = "NotPaidLabel";
            this.NotPaidLabel.Size = new System.Drawing.Size(86, 13);
            this.NotPaidLabel.TabIndex = 4;
            this.NotPaidLabel.Text = "Teams Not Paid:";
            // 
            // NotRegisteredLabel
            // 
            this.NotRegisteredLabel.AutoSize = true;
            this.NotRegisteredLabel.Location = new System.Drawing.Point(456, 35);
            this.NotRegisteredLabel.Name = "NotRegisteredLabel";
            this.NotRegisteredLabel.Size = new System.Drawing.Size(189, 13);
            this.NotRegisteredLabel.TabIndex = 5;
            this.NotRegisteredLabel.Text = "Teams Not Registered at Control Tent:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(681, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(513, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Colours: Red = Overdue Payment, Orange = Entered but not Paid, Yellow = Paid, Green = Signed in on Day";
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // PortTextBox
            // 
            this.PortTextBox.Location = new System.Drawing.Point(393, 13);
            this.PortTextBox.Name = "PortTextBox";
            this.PortTextBox.Size = new System.Drawing.Size(39, 20);
            this.PortTextBox.TabIndex = 7;
            this.PortTextBox.Text = "8000";
            this.PortTextBox.TextChanged += new System.EventHandler(this.PortTextBox_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(361, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(26, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "Port";
            // 
            // SendNoteCheckBox
            // 
            this.SendNoteCheckBox.AutoSize = true;
            this.SendNoteCheckBox.Location = new System.Drawing.Point(438, 17);
            this.SendNoteCheckBox.Name = "SendNoteCheckBox";
            this.SendNoteCheckBox.Size = new System.Drawing.Size(15, 14);
            this.SendNoteCheckBox.TabIndex = 9;
            this.SendNoteCheckBox.UseVisualStyleBackColor = true;
            this.SendNoteCheckBox.CheckedChanged += new System.EventHandler(this.SendNoteCheckBox_CheckedChanged);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1206, 508);
            this.Controls.Add(this.SendNoteCheckBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.PortTextBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.NotRegisteredLabel);
            this.Controls.Add(this.NotPaidLabel);
            this.Controls.Add(this.EnteredLabel);
            this.Controls.Add(this.ScreenShotBut);
            this.Controls.Add(this.CheckInBox);
            this.Controls.Add(this.DBBut);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.Text = "Team Registration v1.6";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.SizeChanged += new System.EventHandler(this.Form1_SizeChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
            }

        private System.Windows.Forms.Button DBBut;
        private System.Windows.Forms.CheckBox CheckInBox;
        private System.Windows.Forms.Button ScreenShotBut;
        private System.Windows.Forms.Label EnteredLabel;
        private System.Windows.Forms.Label NotPaidLabel;
        private System.Windows.Forms.Label NotRegisteredLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox PortTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox SendNoteCheckBox;
        }
    }
