/*
 * Starts the main window and checks its controls, the grids and counters after databases open,
 * creation of a new database, layout on resize, and the screenshot. Test parallelism is switched
 * off for the whole assembly, because the tests share Form1's static state such as Details and
 * DLinkudp.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FootballRegister.Tests
{
    public class MainWindowTests
    {
        /// <summary>
        /// Seeds a team through Form1.UpdateTeamDetails; a dayEmailed below zero means today.
        /// </summary>
        internal static void AddTeam(int db, int age, int group, string name, int paid = 0, int arrived = 0, string manager = "Manager",
            Form1.MESSAGE_STATE state = Form1.MESSAGE_STATE.RECEIVED_ENTRY, int dayEmailed = -1, int emails = 0)
        {
            // An age index inside the database's AgeGroups maps to that group's DBNum; past the
            // end, as in a database with no groups, the index is used as it stands.
            int dbnum = Form1.Details[db].AgeGroups.Count > age ? Form1.Details[db].AgeGroups[age].DBNum : age;
            Assert.True(Form1.UpdateTeamDetails(db, Form1.TeamsTableNum(dbnum, group), name, arrived, -1, paid, manager, "Mobile",
                "Email", "Address", "FA Number", (int)state, Form1.TodayAsDayOffset, dayEmailed < 0 ? Form1.TodayAsDayOffset : dayEmailed, emails));
        }

        [Fact]
        public void StartShowsTheWindowWithItsControls()
        {
            using (var window = new MainWindow())
            {
                Assert.Equal("Team Registration v1.6", window.Form.Text);
                Assert.NotNull(window.Form.Icon);
                var texts = window.Form.Controls.Cast<Control>().Select(c => c.Text).ToList();
                Assert.Contains("Choose DB", texts);
                Assert.Contains("Generate ScreenShot", texts);
                Assert.Contains("Checking Teams In", texts);
                // The UDP socket is already bound at startup, on a port between 9000 and 9009.
                Assert.InRange(((System.Net.IPEndPoint)Form1.DLinkudp.Client.LocalEndPoint).Port, 9000, 9009);
                // The private timer field is read by reflection and must be running from the
                // start.
                Assert.True(((Timer)Reflect.Field(window.Form, "aFormsTimer")).Enabled);
            }
        }

        [Fact]
        public void TwoDatabasesGetLabelledGridsAndSummedCounters()
        {
            using (var window = new MainWindow())
            {
                string[] files = { Path.Combine(window.Folder, "north.s3db"), Path.Combine(window.Folder, "south.s3db") };
                foreach (string file in files) File.Copy(Template.Path3Ages, file);
                using (Dialogs.Answer(Step.Titled("Choose Database to Open", f =>
                {
                    // Both paths go in as one quoted, space-separated string, the form the open
                    // dialog takes for several files.
                    Dialogs.All(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = "\"" + string.Join("\" \"", files) + "\"";
                    Step.Button(f, "Open").PerformClick();
                })))
                    window.Call("DBBut_Click", window.Form, EventArgs.Empty);
                // No window titled Loading is left open once both databases are in.
                Assert.DoesNotContain(Application.OpenForms.OfType<Football.LoadingDBForm>(), f => f.Text.StartsWith("Loading"));
                int first = 0, second = 1;
                // Ajax was last emailed five days ago after two emails, so its cell reads "Ajax (5
                // Days, 2 Emails)"; the paid teams show their bare names.
                AddTeam(first, 0, 0, "Ajax", dayEmailed: Form1.TodayAsDayOffset - 5, emails: 2);
                AddTeam(first, 0, 0, "Bees", paid: 1);
                AddTeam(second, 1, 3, "Cats", paid: 1, arrived: 1);
                window.Call("ShowDataInGrid", first);
                window.Call("ShowDataInGrid", second);

                Assert.Equal("north.s3db", Form1.Details[first].Lab.Text);
                Assert.Equal("south.s3db", Form1.Details[second].Lab.Text);
                DataGridView grid = window.Grid(first);
                // The columns are named after the template's seven age-group and group pairs.
                Assert.Equal(new[] { "Under 9 Group 1", "Under 9 Group 2", "Under 11 Group 1", "Under 11 Group 2", "Under 11 Group 3", "Under 11 Group 4", "Under 13 Group 1" },
                    grid.Columns.Cast<DataGridViewColumn>().Select(c => c.Name));
                // The new-row placeholder, if shown, is not counted.
                Assert.Equal(2, grid.Rows.Count - (grid.AllowUserToAddRows ? 1 : 0));
                Assert.Equal("Ajax (5 Days, 2 Emails)", grid.Rows[0].Cells[0].Value);
                Assert.Equal("Bees", grid.Rows[1].Cells[0].Value);
                Assert.Equal("No Teams yet..", grid.Rows[0].Cells[1].Value);
                // Age index 1, group 3 is Under 11 Group 4, the sixth column.
                Assert.Equal("Cats", window.Grid(second).Rows[0].Cells[5].Value);
                // The two grids share one height and stack one above the other.
                Assert.Equal(window.Grid(first).Height, window.Grid(second).Height);
                Assert.True(window.Grid(second).Top > window.Grid(first).Bottom);

                // The counters sum both databases: three teams entered, Ajax unpaid, and Ajax and
                // Bees not registered.
                Assert.Equal("Teams Entered: 3", window.Get<Label>("EnteredLabel").Text);
                Assert.Equal("Teams Not Paid: 1", window.Get<Label>("NotPaidLabel").Text);
                Assert.Equal("Teams Not Registered at Control Tent: 2", window.Get<Label>("NotRegisteredLabel").Text);
            }
        }

        [Fact]
        public void NewNameCreatesTheDatabaseAndShowsAnEmptyGrid()
        {
            using (var window = new MainWindow())
            {
                int db = window.Open("fresh.s3db");
                string file = Path.Combine(window.Folder, "fresh.s3db");
                Assert.Equal(42L, Template.Sql(file, "SELECT count(*) FROM sqlite_master WHERE type='table' AND name NOT LIKE 'sqlite%'")[0][0]);
                Assert.Equal("fresh.s3db", Form1.Details[db].Lab.Text);
                // A new database has no age groups, so its grid has no columns.
                Assert.Equal(0, window.Grid(db).ColumnCount);
                Assert.Equal("Teams Entered: 0", window.Get<Label>("EnteredLabel").Text);

                // The window goes on working: a second database opens beside it.
                int next = window.Open("more.s3db", Template.Path3Ages);
                Assert.Equal(7, window.Grid(next).ColumnCount);
            }
        }

        [Fact]
        public void ResizeLaysOutAndReloadsTheGrids()
        {
            using (var window = new MainWindow())
            {
                int db = window.Open("club.s3db", Template.Path3Ages);
                AddTeam(db, 2, 0, "Late Entry", paid: 1);
                int height = window.Grid(db).Height;
                // After the resize the grid widens to 880 and grows taller, and it is reloaded:
                // the team added without a ShowDataInGrid call now shows.
                window.Form.ClientSize = new Size(900, 700);
                Application.DoEvents();
                Assert.Equal(880, window.Grid(db).Width);
                Assert.True(window.Grid(db).Height > height);
                Assert.Equal("Late Entry", window.Grid(db).Rows[0].Cells[6].Value);
            }
        }

        [Fact]
        public void ScreenshotIsSavedAsJpegAndHandedToTheViewer()
        {
            using (var window = new MainWindow())
            {
                string file = Path.Combine(window.Folder, "shot.jpg");
                using (Dialogs.Answer(Step.Titled("Choose filename for ScreenShot", f =>
                {
                    Dialogs.All(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                    Step.Button(f, "Save").PerformClick();
                })))
                    window.Call("ScreenShotBut_Click", window.Form, EventArgs.Empty);

                using (var image = Image.FromFile(file))
                {
                    // The file is a JPEG the size of the primary screen, and its path reaches the
                    // viewer through the Handed log.
                    Assert.Equal(ImageFormat.Jpeg.Guid, image.RawFormat.Guid);
                    Assert.Equal(Screen.PrimaryScreen.Bounds.Size, image.Size);
                }
                Assert.Contains(file, Handed.WaitFor(file));
            }
        }
    }
}
