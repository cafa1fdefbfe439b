/*
 * Edits one team in a chosen database, age group and group. The constructor stores the team and
 * its indexes and puts the age-group name and the 1-based group number in the title. Load fills
 * the fields from the team, builds the status combo and shows a move button for each other
 * existing group. Update, Delete and Move find the teams table from the age group's DBNum and a
 * group index, then call Form1's static database methods. The email button copies the edits into
 * ThisTeam, opens a mailto link and advances the message state, which the combo and its change
 * handler keep in step.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace FootballRegister
{
    public partial class AddEditTeam : Form
    {
        /// <summary>
        /// The constructor replaces this default with the passed team. The email, status and Paid
        /// handlers change its fields, and Update reads DBId, DayEntryRX, DayEmailed and NumEmails
        /// from it.
        /// </summary>
        Form1.TEAM ThisTeam = new Form1.TEAM();
        /// <summary>
        /// Index into Form1.Details. ThisAge indexes that entry's AgeGroups, and ThisGroup is a
        /// 0-based group index within that age group.
        /// </summary>
        int ThisDB;
        int ThisAge;
        int ThisGroup;
        /// <summary>
        /// When true, Load ticks Registered and runs Update itself, with no further input needed
        /// unless the email prompt appears.
        /// </summary>
        bool ThisJustRegister;

        /// <summary>
        /// Title example: Text "Add or Edit Team", an age group named "U10" and Group 0 give "Add
        /// or Edit Team (U10 Group 1)".
        /// </summary>
        public AddEditTeam(Form1.TEAM PassedTeam, int WhichDB, int Age, int Group, bool JustRegister)
        {
            InitializeComponent();
            ThisTeam = PassedTeam;
            ThisDB = WhichDB;
            ThisAge = Age;
            ThisGroup = Group;
            ThisJustRegister = JustRegister;
            String TName = this.Text + " (";
            TName += Form1.Details[ThisDB].AgeGroups[ThisAge].Name + " ";
            TName += "Group " + System.Convert.ToString(ThisGroup + 1) + ")";
            this.Text = TName;
        }
       
        private void AddEditTeam_Load(object sender, EventArgs e)
        {

            TeamTextBox.Text = ThisTeam.Name;
            ManagerTextBox.Text = ThisTeam.ManagerName;
            MobileTextBox.Text = ThisTeam.PhoneNum;
            EmailTextBox.Text = ThisTeam.Email;
            AddressTextBox.Text = ThisTeam.Address;
            FANumberTextBox.Text = ThisTeam.FANumber;
            // The combo must be filled before the Paid box is set, because ticking Paid raises
            // PaidCheckBox_CheckedChanged, which may set the combo's SelectedIndex and would throw
            // on an empty list.
            InitialiseStatusCombo();
            if (ThisTeam.Paid != 0) PaidCheckBox.Checked = true;
            else PaidCheckBox.Checked = false;
            if (ThisTeam.Arrived != 0) RegisteredCheckBox.Checked = true;
            else RegisteredCheckBox.Checked = false;
            this.AcceptButton = UpdateBut;

            // Button k is shown only when group k exists (NumGroups > k) and is not the current
            // group. For example, NumGroups 3 and ThisGroup 1 show move_0 and move_2. There are
            // four buttons, so groups past the fourth get no move button.
            int NumGroups = Form1.Details[ThisDB].AgeGroups[ThisAge].Groups.Count();
            if ((NumGroups> 0) && (ThisGroup !=0 )) move_0.Visible = true;
            if ((NumGroups > 1) && (ThisGroup != 1)) move_1.Visible = true;
            if ((NumGroups > 2) && (ThisGroup != 2)) move_2.Visible = true;
            if ((NumGroups > 3) && (ThisGroup != 3)) move_3.Visible = true;

            // Register-only mode saves at once with Arrived set to 1, going through the same
            // prompt and save path as a manual Update.
            if (ThisJustRegister)
            {
                RegisteredCheckBox.Checked = true;
                UpdateBut.PerformClick();
            }
        }
        // Analog of enum. Needed because ComboBox can accept only objects, not primitive types.
        //See http://msdn.microsoft.com/en-us/library/system.windows.forms.combobox.color(v=vs.71).aspx
        private class Item
        {
            public string Name;
            public int Value;

            public Item(string name, int value)
            {
                Name = name;
                Value = value;
            }

            public override string ToString()
            {
                // Generates the text shown in the combo box
                return Name;
            }
        }

        /// <summary>
        /// Called from Load. Setting SelectedIndex at the end raises
        /// StatusComboBox_SelectedIndexChanged, which writes the same value back into MessageState.
        /// </summary>
        private void InitialiseStatusCombo()
        {
            // Item i holds state i, so combo index and MESSAGE_STATE value are interchangeable.
            // This assumes the states run from 0 without gaps up to NUM_STATES.
            for (int i = 0; i < (int)Form1.MESSAGE_STATE.NUM_STATES; i++)
            {
                Form1.MESSAGE_STATE MS = (Form1.MESSAGE_STATE)i;
                // The enum member name becomes the text shown in the combo.
                String StateAsString = MS.ToString();
                StatusComboBox.Items.Add(new Item(StateAsString, i));
            }
            // A MessageState outside 0 to NUM_STATES - 1 makes this throw
            // ArgumentOutOfRangeException.
            StatusComboBox.SelectedIndex = (int)ThisTeam.MessageState;
        }

        /// <summary>
        /// The email offer comes before the save, so the advanced MessageState, DayEmailed and
        /// NumEmails set by EmailButton_Click are included in what gets written.
        /// </summary>
        private void UpdateBut_Click(object sender, EventArgs e)
        {
            if (WantAutoEmail())
            { 
               if ( MessageBox.Show("Team is due an email, do you want to send now?",
                   "Team due Email", MessageBoxButtons.YesNo) == DialogResult.Yes)
               {
                   EmailButton.PerformClick();
               }
            }


            // TeamsTableNum combines the age group's DBNum with the group index to choose the
            // table that holds this group's teams.
            int WhichTable = Form1.TeamsTableNum(Form1.Details[ThisDB].AgeGroups[ThisAge].DBNum, ThisGroup);
            int Paid = 0;
            int Arrived = 0;
            if (PaidCheckBox.Checked) Paid = 1;
            if (RegisteredCheckBox.Checked) Arrived = 1;
            // The status saved is the combo index, which the change handler keeps equal to
            // MessageState. The team's existing DBId selects the row.
            bool ret = Form1.UpdateTeamDetails(ThisDB, WhichTable, TeamTextBox.Text, Arrived,
                ThisTeam.DBId, Paid, ManagerTextBox.Text, MobileTextBox.Text, EmailTextBox.Text,
                AddressTextBox.Text, FANumberTextBox.Text, StatusComboBox.SelectedIndex,
                ThisTeam.DayEntryRX, ThisTeam.DayEmailed, ThisTeam.NumEmails);
            
            // On failure DialogResult is left unset, so the dialog stays open and the user can
            // edit and retry.
            if (ret == false)
            {
                MessageBox.Show("Error Updating Entry - check and remove " +
                    "and strange characters \n e.g / , : etc", "Error Updating", MessageBoxButtons.OK);
            }
            else
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Only the two states whose email advances the state trigger the prompt. ENTRY_EXPIRED
        /// reminders are sent only from the email button.
        /// </summary>
        bool WantAutoEmail()
        {  if ((ThisTeam.MessageState == Form1.MESSAGE_STATE.RECEIVED_ENTRY)
            || (ThisTeam.MessageState == Form1.MESSAGE_STATE.PAYMENT_RECEIVED))
                return true;
            return false;
        }
        private void CancelBut_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
        /// <summary>
        /// Nothing is removed unless the user answers Yes. On a failed removal the dialog stays
        /// open.
        /// </summary>
        private void DeleteBut_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you Sure you want to Delete Team?", "Delete Team",
                MessageBoxButtons.YesNo) != DialogResult.Yes) return;
            int WhichTable = Form1.TeamsTableNum(Form1.Details[ThisDB].AgeGroups[ThisAge].DBNum, ThisGroup);
            bool ret = Form1.RemoveTeamFromGroupDB(ThisDB, WhichTable, ThisTeam.DBId);
            if (ret == false)
            {
                MessageBox.Show("Error Updating Entry - check and remove " +
                    "and strange characters \n e.g / , : etc", "Error Updating", MessageBoxButtons.OK);
            }
            else
            {
                this.DialogResult = DialogResult.OK;
            }
        }
        private void move_Click(object sender, EventArgs e)
        {
            // The target group is taken from the button name after the underscore: "move_2" gives
            // 2, which is Group 3 in the title. If parsing fails, Group stays -1 and the click
            // does nothing.
            string[] Words = ((System.Windows.Forms.Button)sender).Name.Split('_');
            int Group = -1;
            try { Group = System.Convert.ToInt32(Words[1]); }
            catch { }
            if (Group == -1) return;
            if (MessageBox.Show("Are you Sure you want to Move Team?", "Move Team",
              MessageBoxButtons.YesNo) != DialogResult.Yes) return;
            
            int WhichTables = Form1.TeamsTableNum(Form1.Details[ThisDB].AgeGroups[ThisAge].DBNum, Group);
            int Paid = 0;
            int Arrived = 0;
            if (PaidCheckBox.Checked) Paid = 1;
            if (RegisteredCheckBox.Checked) Arrived = 1;
            // The team is written into the target group's table with -1 in place of its DBId,
            // using the values now in the form. The error message below treats this call as adding
            // the team to the new group.
            bool ret = Form1.UpdateTeamDetails(ThisDB, WhichTables, TeamTextBox.Text, Arrived,
                -1, Paid, ManagerTextBox.Text, MobileTextBox.Text, EmailTextBox.Text,
                AddressTextBox.Text, FANumberTextBox.Text, (int)ThisTeam.MessageState,
                ThisTeam.DayEntryRX, ThisTeam.DayEmailed, ThisTeam.NumEmails);
            // Removal from the current group runs only after the write to the new group succeeds,
            // so a failed write leaves the team where it was. If the removal fails, the team is in
            // both groups and the dialog still returns OK.
            if (ret == true)
            {
                int WhichTable = Form1.TeamsTableNum(Form1.Details[ThisDB].AgeGroups[ThisAge].DBNum, ThisGroup);
                ret = Form1.RemoveTeamFromGroupDB(ThisDB, WhichTable, ThisTeam.DBId);
                if (ret == false)
                {
                    MessageBox.Show("Error Updating Entry - the team was added to the new group " +
                        "but not removed from this one", "Error Updating", MessageBoxButtons.OK);
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    this.DialogResult = DialogResult.OK;
                }
            }
        }
        private void EmailButton_Click(object sender, EventArgs e)
        {   // We use a mailto with a a subject and body to send emails regarding

            // Unsaved edits, such as a changed address or manager name, are copied into ThisTeam
            // first, so the message uses what is on screen.
            UpdateStatusFromTextBox();
            String MailtoLink = "mailto:";
            String MailToAddress = ThisTeam.Email;
            MailtoLink += MailToAddress;
            String Name = ThisTeam.ManagerName;
            // Names are percent-encoded, so an '&', '#' or '%' in them cannot end or corrupt the
            // body.
            String TeamName = Uri.EscapeDataString(ThisTeam.Name);
            // Only the text before the first space greets the reader, so a two-word manager name
            // yields its first word. An empty name gives "Dear ,".
            String[] NameParts = Name.Split(' ');
            String Dear = "Dear " + Uri.EscapeDataString(NameParts[0]) + ",%0D%0A";
            // Each handled state builds its own subject and body, and %0D%0A is an encoded line
            // break. Any other state reaches the default branch, which returns before opening
            // anything, so DayEmailed and the combo are left unchanged.
            switch (ThisTeam.MessageState)
            {
                case Form1.MESSAGE_STATE.RECEIVED_ENTRY:
                    {
                        MailtoLink += "?subject=";
                        MailtoLink += "Entry Received - Riverside Rovers 6-a-side Tournament";
                        MailtoLink += "&body=";

                        Dear += "Age Group = " + Form1.Details[ThisDB].AgeGroups[ThisAge].Name + ": Team Name = " + TeamName + "%0D%0A";
                        Dear += "Thank you for your Entry into the Riverside Rovers 6-a-side Tournament.%0D%0A";
                        Dear += "If you haven't already done so, could you please send a cheque for £30 per team, made payable to 'Riverside Rovers' to:%0D%0A";
                        Dear += "RR 6-a-Side, 1 Example Lane, Sampletown, AB1 2CD%0D%0A";
                        Dear += "Thank you in Advance. Yours in sport%0D%0A";
                        Dear += "Sam Organiser%0D%0A";
                        Dear += "Riverside Rovers%0D%0A";
                        // Moves to the next enum value after RECEIVED_ENTRY. The combo is updated
                        // to show it after the link opens.
                        ThisTeam.MessageState++;
                    }
                    break;
                case Form1.MESSAGE_STATE.ENTRY_EXPIRED:
                    {
                        MailtoLink += "?subject=";
                        MailtoLink += "Payment Required - Riverside Rovers 6-a-side Tournament";
                        MailtoLink += "&body=";

                        Dear += "Age Group = " + Form1.Details[ThisDB].AgeGroups[ThisAge].Name + ": Team Name = " + TeamName + "%0D%0A";
                        Dear += "This is reminder that payment for the Riverside Rovers 6-a-side Tournament is now overdue.%0D%0A";
                        Dear += "If you haven't already done so, could you please send a cheque for £30 per team, made payable to 'Riverside Rovers' to:%0D%0A";
                        Dear += "RR 6-a-Side, 1 Example Lane, Sampletown, AB1 2CD%0D%0A";
                        // NumEmails is tested before it is incremented below, so the first
                        // reminder omits the seven-day notice and every later reminder includes
                        // it. This state is not advanced; only the count grows.
                        if (ThisTeam.NumEmails > 0 )
                            Dear += "%0D%0AWe will guarantee your space for a further 7 days. After that, another team may take your reserved space.%0D%0A";
                        Dear += "Thank you in Advance. Yours in sport%0D%0A";
                        Dear += "Sam Organiser%0D%0A";
                        Dear += "Riverside Rovers%0D%0A";
                        ThisTeam.NumEmails++;
                    }
                    break;
                case Form1.MESSAGE_STATE.PAYMENT_RECEIVED:
                    {
                        MailtoLink += "?subject=";
                        MailtoLink += "Payment Received - Riverside Rovers 6-a-side Tournament";
                        MailtoLink += "&body=";

                        Dear += "Age Group = " + Form1.Details[ThisDB].AgeGroups[ThisAge].Name + ": Team Name = " + TeamName + "%0D%0A";
                        Dear += "This is confirm receipt of payment for the Riverside Rovers 6-a-side Tournament.%0D%0A";
                        Dear += "Attached is a copy of the rules, together with a team sheet to bring with you on the day.%0D%0A";
                        Dear += "Please note, we may not actually cash your cheque for a number of weeks.%0D%0A";
                        Dear += "Look forward to seeing you on the day. Yours in sport%0D%0A";
                        Dear += "Sam Organiser%0D%0A";
                        Dear += "Riverside Rovers%0D%0A";
                        // Moves to the next enum value after PAYMENT_RECEIVED, so the Update
                        // prompt no longer offers this email.
                        ThisTeam.MessageState++;
                    }

                    break;
                default:
                    {
                        Console.Write("No Email defined for that state");
                        return;
                    }
                    
            }
            
            MailtoLink += Dear;
            // This only opens the default mail client with the prepared message; the program
            // itself sends nothing. Mono cannot shell-open a link, so elsewhere xdg-open gets it.
            if (Environment.OSVersion.Platform == PlatformID.Unix) System.Diagnostics.Process.Start("xdg-open", "\"" + MailtoLink + "\"");
            else System.Diagnostics.Process.Start(MailtoLink);
            // This raises the change handler, which writes the same state back. Together with
            // DayEmailed, the new state lasts only if Update saves it afterwards.
            StatusComboBox.SelectedIndex = (int)ThisTeam.MessageState;
            ThisTeam.DayEmailed = Form1.TodayAsDayOffset;
        }
        private void StatusComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Relies on combo item i holding state i, as InitialiseStatusCombo builds it.
            ThisTeam.MessageState = (Form1.MESSAGE_STATE)StatusComboBox.SelectedIndex;
        }
        /// <summary>
        /// Copies the form's field values into ThisTeam, but not the message state, which the combo
        /// handler keeps current.
        /// </summary>
        void UpdateStatusFromTextBox()
        {
            ThisTeam.Name = TeamTextBox.Text;
            if (RegisteredCheckBox.Checked)
                ThisTeam.Arrived = 1; else ThisTeam.Arrived = 0;
            if (PaidCheckBox.Checked)
                ThisTeam.Paid = 1; else ThisTeam.Paid = 0;
            ThisTeam.ManagerName = ManagerTextBox.Text;
            ThisTeam.PhoneNum = MobileTextBox.Text;
            ThisTeam.Email = EmailTextBox.Text;
            ThisTeam.Address = AddressTextBox.Text;
            ThisTeam.FANumber = FANumberTextBox.Text;
        }

        /// <summary>
        /// Ticking Paid in any state before payment moves the team to PAYMENT_RECEIVED, so the next
        /// Update offers the payment email. Unticking Paid leaves the state alone.
        /// </summary>
        private void PaidCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (PaidCheckBox.Checked)
            {
                if ((ThisTeam.MessageState == Form1.MESSAGE_STATE.RECEIVED_ENTRY) ||
                    (ThisTeam.MessageState == Form1.MESSAGE_STATE.SENT_ENTRY_RECEIPT )||
                    (ThisTeam.MessageState == Form1.MESSAGE_STATE.ENTRY_EXPIRED))
                {   ThisTeam.MessageState = Form1.MESSAGE_STATE.PAYMENT_RECEIVED;
                    // Setting SelectedIndex raises StatusComboBox_SelectedIndexChanged, which
                    // writes MessageState back from the index, so the index must be the numeric
                    // value of PAYMENT_RECEIVED, or the state just set gets overwritten.
                    StatusComboBox.SelectedIndex = (int)Form1.MESSAGE_STATE.PAYMENT_RECEIVED; // bodge
                }
            }
        }
    }
}
