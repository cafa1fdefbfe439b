namespace FootballRegister
{
    partial class AddEditTeam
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddEditTeam));
            this.UpdateBut = new System.Windows.Forms.Button();
            this.CancelBut = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.TeamTextBox = new System.Windows.Forms.TextBox();
            this.ManagerTextBox = new System.Windows.Forms.TextBox();
            this.ManagerLabel = new System.Windows.Forms.Label();
            this.MobileTextBox = new System.Windows.Forms.TextBox();
            this.MobileLabel = new System.Windows.Forms.Label();
            this.EmailTextBox = new System.Windows.Forms.TextBox();
            this.EmailLabel = new System.Windows.Forms.Label();
            this.PaidLabel = new System.Windows.Forms.Label();
            this.PaidCheckBox = new System.Windows.Forms.CheckBox();
            this.RegisteredCheckBox = new System.Windows.Forms.CheckBox();
            this.RegisteredLabel = new System.Windows.Forms.Label();
            this.DeleteBut = new System.Windows.Forms.Button();
            this.AddressTextBox = new System.Windows.Forms.TextBox();
            this.AddressLabel = new System.Windows.Forms.Label();
            this.FANumberTextBox = new System.Windows.Forms.TextBox();
            this.FANumlabel = new System.Windows.Forms.Label();
            this.move_0 = new System.Windows.Forms.Button();
            this.move_1 = new System.Windows.Forms.Button();
            this.move_2 = new System.Windows.Forms.Button();
            this.move_3 = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.EmailButton = new System.Windows.Forms.Button();
            this.StatusComboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // UpdateBut
            // 
            this.UpdateBut.Location = new System.Drawing.Point(385, 432);
            this.UpdateBut.Name = "UpdateBut";
            this.UpdateBut.Size = new System.Drawing.Size(104, 67);
            this.UpdateBut.TabIndex = 11;
            this.UpdateBut.Text = "Update";
            this.UpdateBut.UseVisualStyleBackColor = true;
            this.UpdateBut.Click += new System.EventHandler(this.UpdateBut_Click);
            // 
            // CancelBut
            // 
            this.CancelBut.Location = new System.Drawing.Point(33, 432);
            this.CancelBut.Name = "CancelBut";
            this.CancelBut.Size = new System.Drawing.Size(104, 67);
            this.CancelBut.TabIndex = 9;
            this.CancelBut.Text = "Cancel";
            this.CancelBut.UseVisualStyleBackColor = true;
            this.CancelBut.Click += new System.EventHandler(this.CancelBut_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(36, 50);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(95, 20);
            this.label1.TabIndex = 2;
            this.label1.Text = "Team Name";
            // 
            // TeamTextBox
            // 
            this.TeamTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TeamTextBox.Location = new System.Drawing.Point(137, 47);
            this.TeamTextBox.Name = "TeamTextBox";
            this.TeamTextBox.Size = new System.Drawing.Size(562, 26);
            this.TeamTextBox.TabIndex = 1;
            // 
            // ManagerTextBox
            // 
            this.ManagerTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ManagerTextBox.Location = new System.Drawing.Point(137, 79);
            this.ManagerTextBox.Name = "ManagerTextBox";
            this.ManagerTextBox.Size = new System.Drawing.Size(562, 26);
            this.ManagerTextBox.TabIndex = 2;
            // 
            // ManagerLabel
            // 
            this.ManagerLabel.AutoSize = true;
            this.ManagerLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ManagerLabel.Location = new System.Drawing.Point(59, 82);
            this.ManagerLabel.Name = "ManagerLabel";
            this.ManagerLabel.Size = new System.Drawing.Size(72, 20);
            this.ManagerLabel.TabIndex = 4;
            this.ManagerLabel.Text = "Manager";
            // 
            // MobileTextBox
            // 
            this.MobileTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MobileTextBox.Location = new System.Drawing.Point(137, 111);
            this.MobileTextBox.Name = "MobileTextBox";
            this.MobileTextBox.Size = new System.Drawing.Size(562, 26);
            this.MobileTextBox.TabIndex = 3;
            // 
            // MobileLabel
            // 
            this.MobileLabel.AutoSize = true;
            this.MobileLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MobileLabel.Location = new System.Drawing.Point(76, 111);
            this.MobileLabel.Name = "MobileLabel";
            this.MobileLabel.Size = new System.Drawing.Size(55, 20);
            this.MobileLabel.TabIndex = 6;
            this.MobileLabel.Text = "Mobile";
            // 
            // EmailTextBox
            // 
            this.EmailTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.EmailTextBox.Location = new System.Drawing.Point(137, 143);
            this.EmailTextBox.Name = "EmailTextBox";
            this.EmailTextBox.Size = new System.Drawing.Size(562, 26);
            this.EmailTextBox.TabIndex = 4;
            // 
            // EmailLabel
            // 
            this.EmailLabel.AutoSize = true;
            this.EmailLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.EmailLabel.Location = new System.Drawing.Point(83, 146);
            this.EmailLabel.Name = "EmailLabel";
            this.EmailLabel.Size = new System.Drawing.Size(48, 20);
            this.EmailLabel.TabIndex = 8;
            this.EmailLabel.Text = "Email";
            // 
            // PaidLabel
            // 
            this.PaidLabel.AutoSize = true;
            this.PaidLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PaidLabel.Location = new System.Drawing.Point(91, 248);
            this.PaidLabel.Name = "PaidLabel";
            this.PaidLabel.Size = new System.Drawing.Size(40, 20);
            this.PaidLabel.TabIndex = 10;
            this.PaidLabel.Text = "Paid";
            // 
            // PaidCheckBox
            // 
            this.PaidCheckBox.AutoSize = true;
            this.PaidCheckBox.Location = new System.Drawing.Point(137, 253);
            this.PaidCheckBox.Name = "PaidCheckBox";
            this.PaidCheckBox.Size = new System.Drawing.Size(15, 14);
            this.PaidCheckBox.TabIndex = 7;
            this.PaidCheckBox.UseVisualStyleBackColor = true;
            this.PaidCheckBox.CheckedChanged += new System.EventHandler(this.PaidCheckBox_CheckedChanged);
            // 
            // RegisteredCheckBox
            // 
            this.RegisteredCheckBox.AutoSize = true;
            this.RegisteredCheckBox.Location = new System.Drawing.Point(137, 284);
            this.RegisteredCheckBox.Name = "RegisteredCheckBox";
            this.RegisteredCheckBox.Size = new System.Drawing.Size(15, 14);
            this.RegisteredCheckBox.TabIndex = 8;
            this.RegisteredCheckBox.UseVisualStyleBackColor = true;
            // 
            // RegisteredLabel
            // 
            this.RegisteredLabel.AutoSize = true;
            this.RegisteredLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.RegisteredLabel.Location = new System.Drawing.Point(44, 279);
            this.RegisteredLabel.Name = "RegisteredLabel";
            this.RegisteredLabel.Size = new System.Drawing.Size(87, 20);
            this.RegisteredLabel.TabIndex = 12;
            this.RegisteredLabel.Text = "Registered";
            // 
            // DeleteBut
            // 
            this.DeleteBut.Location = new System.Drawing.Point(216, 432);
            this.DeleteBut.Name = "DeleteBut";
            this.DeleteBut.Size = new System.Drawing.Size(104, 67);
            this.DeleteBut.TabIndex = 10;
            this.DeleteBut.Text = "Delete";
            this.DeleteBut.UseVisualStyleBackColor = true;
            this.DeleteBut.Click += new System.EventHandler(this.DeleteBut_Click);
            // 
            // AddressTextBox
            // 
            this.AddressTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AddressTextBox.Location = new System.Drawing.Point(137, 175);
            this.AddressTextBox.Name = "AddressTextBox";
            this.AddressTextBox.Size = new System.Drawing.Size(562, 26);
            this.AddressTextBox.TabIndex = 5;
            // 
            // AddressLabel
            // 
            this.AddressLabel.AutoSize = true;
            this.AddressLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AddressLabel.Location = new System.Drawing.Point(63, 178);
            this.AddressLabel.Name = "AddressLabel";
            this.AddressLabel.Size = new System.Drawing.Size(68, 20);
            this.AddressLabel.TabIndex = 15;
            this.AddressLabel.Text = "Address";
            // 
            // FANumberTextBox
            // 
            this.FANumberTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FANumberTextBox.Location = new System.Drawing.Point(137, 207);
            this.FANumberTextBox.Name = "FANumberTextBox";
            this.FANumberTextBox.Size = new System.Drawing.Size(562, 26);
            this.FANumberTextBox.TabIndex = 6;
            // 
            // FANumlabel
            // 
            this.FANumlabel.AutoSize = true;
            this.FANumlabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FANumlabel.Location = new System.Drawing.Point(41, 210);
            this.FANumlabel.Name = "FANumlabel";
            this.FANumlabel.Size = new System.Drawing.Size(90, 20);
            this.FANumlabel.TabIndex = 17;
            this.FANumlabel.Text = "FA Number";
            // 
            // move_0
            // 
            this.move_0.Location = new System.Drawing.Point(699, 375);
            this.move_0.Name = "move_0";
            this.move_0.Size = new System.Drawing.Size(104, 27);
            this.move_0.TabIndex = 18;
            this.move_0.Text = "Move to Group 1";
            this.move_0.UseVisualStyleBackColor = true;
            this.move_0.Visible = false;
            this.move_0.Click += new System.EventHandler(this.move_Click);
            // 
            // move_1
            // 
            this.move_1.Location = new System.Drawing.Point(699, 408);
            this.move_1.Name = "move_1";
            this.move_1.Size = new System.Drawing.Size(104, 27);
            this.move_1.TabIndex = 19;
            this.move_1.Text = "Move to Group 2";
            this.move_1.UseVisualStyleBackColor = true;
            this.move_1.Visible = false;
            this.move_1.Click += new System.EventHandler(this.move_Click);
            // 
            // move_2
            // 
            this.move_2.Location = new System.Drawing.Point(699, 441);
            this.move_2.Name = "move_2";
            this.move_2.Size = new System.Drawing.Size(104, 27);
            this.move_2.TabIndex = 20;
            this.move_2.Text = "Move to Group 3";
            this.move_2.UseVisualStyleBackColor = true;
            this.move_2.Visible = false;
            this.move_2.Click += new System.EventHandler(this.move_Click);
            // 
            // move_3
            // 
            this.move_3.Location = new System.Drawing.Point(699, 474);
            this.move_3.Name = "move_3";
            this.move_3.Size = new System.Drawing.Size(104, 27);
            this.move_3.TabIndex = 21;
            this.move_3.Text = "Move to Group 4";
            this.move_3.UseVisualStyleBackColor = true;
            this.move_3.Visible = false;
            this.move_3.Click += new System.EventHandler(this.move_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(71, 310);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 20);
            this.label2.TabIndex = 22;
            this.label2.Text = "Status:";
            // 
            // EmailButton
            // 
            this.EmailButton.Location = new System.Drawing.Point(385, 305);
            this.EmailButton.Name = "EmailButton";
            this.EmailButton.Size = new System.Drawing.Size(104, 27);
            this.EmailButton.TabIndex = 24;
            this.EmailButton.Text = "Send Email";
            this.EmailButton.UseVisualStyleBackColor = true;
            this.EmailButton.Click += new System.EventHandler(this.EmailButton_Click);
            // 
            // StatusComboBox
            // 
            this.StatusComboBox.FormattingEnabled = true;
            this.StatusComboBox.Location = new System.Drawing.Point(137, 309);
            this.StatusComboBox.Name = "StatusComboBox";
            this.StatusComboBox.Size = new System.Drawing.Size(218, 21);
            this.StatusComboBox.TabIndex = 25;
            this.StatusComboBox.SelectedIndexChanged += new System.EventHandler(this.StatusComboBox_SelectedIndexChanged);
            // 
            // AddEditTeam
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(815, 511);
            this.Controls.Add(this.StatusComboBox);
            this.Controls.Add(this.EmailButton);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.move_3);
            this.Controls.Add(this.move_2);
            this.Controls.Add(this.move_1);
            this.Controls.Add(this.move_0);
            this.Controls.Add(this.FANumberTextBox);
            this.Controls.Add(this.FANumlabel);
            this.Controls.Add(this.AddressTextBox);
            this.Controls.Add(this.AddressLabel);
            this.Controls.Add(this.DeleteBut);
            this.Controls.Add(this.RegisteredCheckBox);
            this.Controls.Add(this.RegisteredLabel);
            this.Controls.Add(this.PaidCheckBox);
            this.Controls.Add(this.PaidLabel);
            this.Controls.Add(this.EmailTextBox);
            this.Controls.Add(this.EmailLabel);
            this.Controls.Add(this.MobileTextBox);
            this.Controls.Add(this.MobileLabel);
            this.Controls.Add(this.ManagerTextBox);
            this.Controls.Add(this.ManagerLabel);
            this.Controls.Add(this.TeamTextBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.CancelBut);
            this.Controls.Add(this.UpdateBut);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "AddEditTeam";
            this.Text = "Add or Edit Team";
            this.Load += new System.EventHandler(this.AddEditTeam_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button UpdateBut;
        private System.Windows.Forms.Button CancelBut;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox TeamTextBox;
        private System.Windows.Forms.TextBox ManagerTextBox;
        private System.Windows.Forms.Label ManagerLabel;
        private System.Windows.Forms.TextBox MobileTextBox;
        private System.Windows.Forms.Label MobileLabel;
        private System.Windows.Forms.TextBox EmailTextBox;
        private System.Windows.Forms.Label EmailLabel;
        private System.Windows.Forms.Label PaidLabel;
        private System.Windows.Forms.CheckBox PaidCheckBox;
        private System.Windows.Forms.CheckBox RegisteredCheckBox;
        private System.Windows.Forms.Label RegisteredLabel;
        private System.Windows.Forms.Button DeleteBut;
        private System.Windows.Forms.TextBox AddressTextBox;
        private System.Windows.Forms.Label AddressLabel;
        private System.Windows.Forms.TextBox FANumberTextBox;
        private System.Windows.Forms.Label FANumlabel;
        private System.Windows.Forms.Button move_0;
        private System.Windows.Forms.Button move_1;
        private System.Windows.Forms.Button move_2;
        private System.Windows.Forms.Button move_3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button EmailButton;
        private System.Windows.Forms.ComboBox StatusComboBox;
    }
}
