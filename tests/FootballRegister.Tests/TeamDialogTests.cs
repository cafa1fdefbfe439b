/*
 * Drives the Add or Edit Team dialog through grid clicks answered by scripted steps, covering
 * adding, editing, check-in, moving, deleting, the paid and status coupling, a failed save and the
 * cell colours. Results are read straight from club.s3db with SELECT *, so the checks depend on
 * column positions: 0 the ID, 2 the name, 3 registered, 4 paid, 7 to 11 the contact fields and 12
 * the message state.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static FootballRegister.Tests.MainWindowTests;

namespace FootballRegister.Tests
{
    public class TeamDialogTests
    {
        const string Dialog = "Add or Edit Team";

        /// <summary>
        /// Searches nested controls too and demands exactly one match by name.
        /// </summary>
        static T In<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        /// <summary>
        /// Returns null when no row has that name, which the delete and move checks rely on; the
        /// name is pasted into the SQL.
        /// </summary>
        static object[] Row(MainWindow window, string table, string name) =>
            Template.Sql(Path.Combine(window.Folder, "club.s3db"), "SELECT * FROM " + table + " WHERE name = '" + name + "'").SingleOrDefault();

        [Fact]
        public void ClickBelowTheLastTeamAddsOneAndOffersItsEmail()
        {
            using (var window = new MainWindow())
            {
                int db = window.Open("club.s3db", Template.Path3Ages);
                // Age index 1, group 2 is Under 11 Group 3, the grid's fifth column; clicking row
                // 1, below its only team, opens the dialog for adding a team.
                AddTeam(db, 1, 2, "First", paid: 1);
                window.Call("ShowDataInGrid", db);
                string[] shown = null;
                window.Click(db, 4, 1,
                    Step.Titled(Dialog + " (Under 11 Group 3)", f =>
                    {
                        // The new team's boxes are read before typing, to check their prefilled
                        // placeholder text.
                        shown = new[] { "TeamTextBox", "ManagerTextBox", "MobileTextBox", "EmailTextBox", "AddressTextBox", "FANumberTextBox" }
                            .Select(n => In<TextBox>(f, n).Text).ToArray();
                        In<TextBox>(f, "TeamTextBox").Text = "Second";
                        Step.Button(f, "Update").PerformClick();
                    }),
                    Step.Press("Team due Email", "Yes"));

                Assert.Equal(new[] { "TeamName", "Manager", "Mobile", "Email", "Address", "FA Number" }, shown);
                object[] row = Row(window, "teams_1_2", "Second");
                // Answering Yes to the email prompt sends the entry email, so both day columns get
                // today and the state is saved as 1.
                Assert.Equal((long)Form1.TodayAsDayOffset, row[13]);
                Assert.Equal((long)Form1.TodayAsDayOffset, row[14]);
                Assert.Equal(1L, row[12]);
                // The link reaching the Handed log confirms the email was composed.
                Assert.Contains("Team Name = Second", Handed.WaitFor("Team Name = Second"));
                // The new team shows with zero days and zero emails.
                Assert.Equal("Second (0 Days, 0 Emails)", window.Grid(db).Rows[1].Cells[4].Value);
            }
        }

        [Fact]
        public void EditSavesEveryFieldByItsId()
        {
            using (var window = new MainWindow())
            {
                int db = window.Open("club.s3db", Template.Path3Ages);
                AddTeam(db, 0, 1, "Old Name");
                AddTeam(db, 0, 1, "Neighbour");
                window.Call("ShowDataInGrid", db);
                // The ID is kept to prove the edit updates the same row rather than adding one.
                long id = (long)Row(window, "teams_0_1", "Old Name")[0];
                // Row 0 of column 1 is Old Name, the first team added to Under 9 Group 2.
                window.Click(db, 1, 0,
                    Step.Titled(Dialog, f =>
                    {
                        In<TextBox>(f, "TeamTextBox").Text = "New Name";
                        In<TextBox>(f, "ManagerTextBox").Text = "Pat Jones";
                        In<TextBox>(f, "MobileTextBox").Text = "07700 900000";
                        In<TextBox>(f, "EmailTextBox").Text = "pat@example.org";
                        In<TextBox>(f, "AddressTextBox").Text = "2 High St";
                        In<TextBox>(f, "FANumberTextBox").Text = "FA-42";
                        In<CheckBox>(f, "PaidCheckBox").Checked = true;
                        In<CheckBox>(f, "RegisteredCheckBox").Checked = true;
                        Step.Button(f, "Update").PerformClick();
                    }),
                    Step.Press("Team due Email", "No"));

                object[] row = Row(window, "teams_0_1", "New Name");
                Assert.Equal(id, row[0]);
                // Columns 2 to 4 hold name, registered and paid; columns 7 to 11 hold the five
                // text fields.
                Assert.Equal(new object[] { "New Name", 1L, 1L }, row.Skip(2).Take(3));
                Assert.Equal(new object[] { "Pat Jones", "07700 900000", "pat@example.org", "2 High St", "FA-42" }, row.Skip(7).Take(5));
                // The other team in the group is left untouched.
                Assert.NotNull(Row(window, "teams_0_1", "Neighbour"));
                Assert.Equal("New Name", window.Grid(db).Rows[0].Cells[1].Value);
            }
        }

        [Fact]
        public void CheckInRegistersAPaidTeamWithAManagerAtOnce()
        {
            using (var window = new MainWindow())
            {
                int db = window.Open("club.s3db", Template.Path3Ages);
                AddTeam(db, 0, 0, "Ready", paid: 1, manager: "Jo Smith", state: Form1.MESSAGE_STATE.SENT_PAYMENT_RECEIPT);
                // This team keeps the default "Manager" text, the same text a new team's manager
                // box starts with.
                AddTeam(db, 0, 0, "No Manager", paid: 1, state: Form1.MESSAGE_STATE.SENT_PAYMENT_RECEIPT);
                AddTeam(db, 0, 0, "Unpaid", manager: "Al", state: Form1.MESSAGE_STATE.SENT_ENTRY_RECEIPT);
                window.Call("ShowDataInGrid", db);
                // With check-in on, clicking a paid team with a manager registers it without a
                // dialog, so the first Click is given no steps.
                window.Get<CheckBox>("CheckInBox").Checked = true;

                window.Click(db, 0, 0);
                Assert.Equal(1L, Row(window, "teams_0_0", "Ready")[3]);
                // The registered team shows its bare name.
                Assert.Equal("Ready", window.Grid(db).Rows[0].Cells[0].Value);

                // For the other two teams the dialog opens instead and is cancelled; registered
                // ends up holding the last dialog's box state.
                bool registered = true;
                foreach (int row in new[] { 1, 2 })
                    window.Click(db, 0, row, Step.Titled(Dialog, f =>
                    {
                        registered = In<CheckBox>(f, "RegisteredCheckBox").Checked;
                        Step.Button(f, "Cancel").PerformClick();
                    }));
                Assert.False(registered);
                // Neither team was registered in the database.
                Assert.Equal(0L, Row(window, "teams_0_0", "No Manager")[3]);
                Assert.Equal(0L, Row(window, "teams_0_0", "Unpaid")[3]);
            }
        }

        [Fact]
        public void DeleteAfterYesAndMoveToAnotherGroupOfTheAge()
        {
            using (var window = new MainWindow())
            {
                int db = window.Open("club.s3db", Template.Path3Ages);
                AddTeam(db, 1, 1, "Mover", paid: 1, state: Form1.MESSAGE_STATE.SENT_PAYMENT_RECEIPT);
                AddTeam(db, 0, 0, "Goner");
                window.Call("ShowDataInGrid", db);

                bool[] under11 = null, under9 = null;
                window.Click(db, 3, 0, Step.Titled(Dialog, f =>
                {
                    // Under 11 has four groups, and the Mover's own group 1 has its move button
                    // hidden.
                    under11 = Enumerable.Range(0, 4).Select(n => In<Button>(f, "move_" + n).Visible).ToArray();
                    // Moving to group 4 (move_3) after confirming removes the old row and adds one
                    // in teams_1_3 that keeps paid.
                    In<Button>(f, "move_3").PerformClick();
                }), Step.Press("Move Team", "Yes"));
                Assert.Equal(new[] { true, false, true, true }, under11);
                Assert.Null(Row(window, "teams_1_1", "Mover"));
                Assert.Equal(1L, Row(window, "teams_1_3", "Mover")[4]);
                Assert.Equal("Mover", window.Grid(db).Rows[0].Cells[5].Value);

                window.Click(db, 0, 0, Step.Titled(Dialog, f =>
                {
                    // Under 9 has two groups, so only move_1 shows; the team's own group and the
                    // missing groups 3 and 4 are hidden.
                    under9 = Enumerable.Range(0, 4).Select(n => In<Button>(f, "move_" + n).Visible).ToArray();
                    // The first Delete is declined and the dialog stays open for a second Delete,
                    // which is confirmed.
                    Step.Button(f, "Delete").PerformClick();
                }), Step.Press("Delete Team", "No"), Step.Titled(Dialog, f => Step.Button(f, "Delete").PerformClick()), Step.Press("Delete Team", "Yes"));
                Assert.Equal(new[] { false, true, false, false }, under9);
                Assert.Null(Row(window, "teams_0_0", "Goner"));
                // The emptied group shows its placeholder.
                Assert.Equal("No Teams yet..", window.Grid(db).Rows[0].Cells[0].Value);
            }
        }

        [Fact]
        public void TickingPaidMovesEarlyStatesToPaymentReceivedAndTheComboIsSaved()
        {
            using (var window = new MainWindow())
            {
                int db = window.Open("club.s3db", Template.Path3Ages);
                AddTeam(db, 2, 0, "Payer");
                window.Call("ShowDataInGrid", db);
                var after = new System.Collections.Generic.List<int>();
                window.Click(db, 6, 0, Step.Titled(Dialog, f =>
                {
                    var paid = In<CheckBox>(f, "PaidCheckBox");
                    var combo = In<ComboBox>(f, "StatusComboBox");
                    // Unticking first makes each tick a change; states 0, 1 and 2 become 3, while
                    // 5 stays.
                    foreach (int state in new[] { 0, 1, 2, 5 })
                    {
                        paid.Checked = false;
                        combo.SelectedIndex = state;
                        paid.Checked = true;
                        after.Add(combo.SelectedIndex);
                    }
                    // The combo is then set to SENT_PAYMENT_RECEIPT by hand, and the save keeps 4.
                    combo.SelectedIndex = (int)Form1.MESSAGE_STATE.SENT_PAYMENT_RECEIPT;
                    Step.Button(f, "Update").PerformClick();
                }));
                Assert.Equal(new[] { 3, 3, 3, 5 }, after);
                Assert.Equal(4L, Row(window, "teams_2_0", "Payer")[12]);
            }
        }

        [Fact]
        public void AFailedSaveShowsTheErrorAndKeepsTheDialogOpenForTheCorrection()
        {
            using (var window = new MainWindow())
            {
                int db = window.Open("club.s3db", Template.Path3Ages);
                string file = Path.Combine(window.Folder, "club.s3db");
                // Renaming the table makes the first save fail.
                Template.Sql(file, "ALTER TABLE teams_0_1 RENAME TO teams_away");
                bool stillOpen = false;
                // Cleared so that only this test's dialog titles are counted.
                Dialogs.Seen.Clear();
                window.Click(db, 1, 0,
                    Step.Titled(Dialog, f => { In<TextBox>(f, "TeamTextBox").Text = "Retried"; Step.Button(f, "Update").PerformClick(); }),
                    Step.Press("Team due Email", "No"),
                    Step.Press("Error Updating", "OK"),
                    Step.Titled(Dialog, f =>
                    {
                        // The dialog is still shown after the error, and the table is restored
                        // before the retry.
                        stillOpen = f.Visible;
                        Template.Sql(file, "ALTER TABLE teams_away RENAME TO teams_0_1");
                        Step.Button(f, "Update").PerformClick();
                    }),
                    Step.Press("Team due Email", "No"),
                    // Only reached if the retry fails too, so the test ends rather than waits.
                    Step.Press("Error Updating", "OK"),
                    Step.Titled(Dialog, f => Step.Button(f, "Cancel").PerformClick()));
                // Exactly one error means the retry succeeded, and the name typed the first time
                // was kept and saved.
                Assert.Equal(1, Dialogs.Seen.Count(t => t.StartsWith("Error Updating")));
                Assert.True(stillOpen);
                Assert.NotNull(Row(window, "teams_0_1", "Retried"));
            }
        }

        [Fact]
        public void CellColoursFollowPaymentEmailsAndArrival()
        {
            using (var window = new MainWindow())
            {
                int db = window.Open("club.s3db", Template.Path3Ages);
                int today = Form1.TodayAsDayOffset;
                AddTeam(db, 0, 0, "New");
                AddTeam(db, 0, 0, "Week", state: Form1.MESSAGE_STATE.SENT_ENTRY_RECEIPT, dayEmailed: today - 7);
                AddTeam(db, 0, 0, "Late", state: Form1.MESSAGE_STATE.SENT_ENTRY_RECEIPT, dayEmailed: today - 8, emails: 3);
                AddTeam(db, 0, 0, "Gone", state: Form1.MESSAGE_STATE.ENTRY_EXPIRED, dayEmailed: today - 8, emails: 4);
                AddTeam(db, 0, 0, "Paid", paid: 1, state: Form1.MESSAGE_STATE.SENT_PAYMENT_RECEIPT);
                AddTeam(db, 0, 0, "Here", paid: 1, arrived: 1, state: Form1.MESSAGE_STATE.SENT_PAYMENT_RECEIPT);
                window.Call("ShowDataInGrid", db);

                // Calls the formatting handler for column 0 of each row and reads the colour it
                // sets.
                var colours = Enumerable.Range(0, 6).Select(row =>
                {
                    var args = new DataGridViewCellFormattingEventArgs(0, row, null, typeof(string), new DataGridViewCellStyle());
                    window.Call("DGrid_CellFormatting", window.Grid(db), args);
                    return args.CellStyle.BackColor;
                });
                // An unpaid new team is black, seven days since an email is orange, eight days
                // with three emails is orange-red, expired is red, paid is light goldenrod and
                // arrived is light green.
                Assert.Equal(new[] { Color.Black, Color.Orange, Color.OrangeRed, Color.Red, Color.LightGoldenrodYellow, Color.LightGreen }, colours);
                // Unpaid teams carry the days and the email count, while an arrived team shows its
                // bare name.
                Assert.Equal("Late (8 Days, 3 Emails)", window.Grid(db).Rows[2].Cells[0].Value);
                Assert.Equal("Here", window.Grid(db).Rows[5].Cells[0].Value);
            }
        }
    }
}
