/*
 * Presses the team dialog's Send Email button for teams seeded in each message state, then checks
 * three things: the state the combo shows straight after, the mailto link found in the Handed log,
 * and the messagestate, dayprompted and numprompts values saved to teams_2_0.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static FootballRegister.Tests.MainWindowTests;

namespace FootballRegister.Tests
{
    public class EmailTests
    {
        /// <summary>Opens the team in Under 13 Group 1, presses Send Email, then Update; returns the combo's text after the email.</summary>
        static string SendEmail(MainWindow window, int db, string team)
        {
            // StartsWith is used because a cell can carry a suffix such as " (9 Days, 0 Emails)"
            // after the name.
            int row = window.Grid(db).Rows.Cast<DataGridViewRow>().First(r => ((string)r.Cells[6].Value).StartsWith(team)).Index;
            string combo = null;
            // The combo is read after Send Email but before Update, and the follow-up email prompt
            // is declined.
            window.Click(db, 6, row, Step.Titled("Add or Edit Team", f =>
            {
                Step.Button(f, "Send Email").PerformClick();
                combo = f.Controls.Find("StatusComboBox", true)[0].Text;
                Step.Button(f, "Update").PerformClick();
            }), Step.Press("Team due Email", "No"));
            return combo;
        }

        /// <summary>
        /// The name goes straight into the SQL, so test team names must not contain quotes.
        /// </summary>
        static object[] Saved(MainWindow window, string team) =>
            Template.Sql(Path.Combine(window.Folder, "club.s3db"), "SELECT messagestate, dayprompted, numprompts FROM teams_2_0 WHERE name = '" + team + "'").Single();

        static string LinkFor(string team)
        {
            // The escaped name plus the % that begins the following %0D%0A line break keeps
            // "Entry" from matching other teams' lines; Single needs exactly one such line.
            string name = "Team Name = " + System.Uri.EscapeDataString(team) + "%";
            return Handed.WaitFor(name).Split('\n').Single(l => l.Contains(name));
        }

        [Fact]
        public void EachMessageStateComposesItsLinkAndAdvances()
        {
            using (var window = new MainWindow())
            {
                int db = window.Open("club.s3db", Template.Path3Ages);
                // Nine days before today, used as every team's last email day.
                int before = Form1.TodayAsDayOffset - 9;
                AddTeam(db, 2, 0, "Entry", manager: "Sam Lee", dayEmailed: before);
                AddTeam(db, 2, 0, "First Reminder", state: Form1.MESSAGE_STATE.ENTRY_EXPIRED, dayEmailed: before);
                AddTeam(db, 2, 0, "Second Reminder", state: Form1.MESSAGE_STATE.ENTRY_EXPIRED, dayEmailed: before, emails: 1);
                AddTeam(db, 2, 0, "Receipt", state: Form1.MESSAGE_STATE.PAYMENT_RECEIVED, dayEmailed: before);
                AddTeam(db, 2, 0, "Forms", state: Form1.MESSAGE_STATE.FORMS_SENT, dayEmailed: before);
                window.Call("ShowDataInGrid", db);

                // A received entry becomes SENT_ENTRY_RECEIPT, saved as 1 with today as the email
                // day and no reminders counted.
                Assert.Equal("SENT_ENTRY_RECEIPT", SendEmail(window, db, "Entry"));
                string link = LinkFor("Entry");
                Assert.StartsWith("mailto:Email?subject=Entry Received - Riverside Rovers 6-a-side Tournament&body=Dear Sam,%0D%0A", link);
                Assert.Contains("Age Group = Under 13: Team Name = Entry%0D%0A", link);
                Assert.Equal(new object[] { 1L, (long)Form1.TodayAsDayOffset, 0L }, Saved(window, "Entry"));

                // An expired entry stays ENTRY_EXPIRED and numprompts rises from 0 to 1; this
                // first reminder lacks the extra-week line.
                Assert.Equal("ENTRY_EXPIRED", SendEmail(window, db, "First Reminder"));
                Assert.Contains("subject=Payment Required", LinkFor("First Reminder"));
                Assert.DoesNotContain("further 7 days", LinkFor("First Reminder"));
                Assert.Equal(new object[] { 2L, (long)Form1.TodayAsDayOffset, 1L }, Saved(window, "First Reminder"));

                SendEmail(window, db, "Second Reminder");
                // With one reminder already counted, the link adds the further-7-days line and
                // numprompts goes to 2.
                Assert.Contains("%0D%0AWe will guarantee your space for a further 7 days.", LinkFor("Second Reminder"));
                Assert.Equal(new object[] { 2L, (long)Form1.TodayAsDayOffset, 2L }, Saved(window, "Second Reminder"));

                // PAYMENT_RECEIVED moves to SENT_PAYMENT_RECEIPT, saved as 4.
                Assert.Equal("SENT_PAYMENT_RECEIPT", SendEmail(window, db, "Receipt"));
                Assert.Contains("subject=Payment Received - Riverside Rovers", LinkFor("Receipt"));
                Assert.Equal(4L, Saved(window, "Receipt")[0]);

                // FORMS_SENT sends no link and leaves the email day and the count untouched.
                Assert.Equal("FORMS_SENT", SendEmail(window, db, "Forms"));
                Assert.DoesNotContain("Team Name = Forms%", Handed.Read());
                Assert.Equal(new object[] { 5L, (long)before, 0L }, Saved(window, "Forms"));
            }
        }
    }
}
