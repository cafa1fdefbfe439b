/*
 * Test helpers that drive the real WinForms main window, mostly through reflection on its
 * non-public members. MainWindow makes a unique temp folder, clears the static Form1.Details list,
 * and shows a new Form1. Open copies a database into that folder and calls OpenDatabase. Click
 * wraps a grid cell click in Dialogs.Answer, so that a timer answers any modal windows the handler
 * opens, inside their own message loops. Template builds one seeded database per process for tests
 * to copy, and Sql runs statements and returns the rows of every result set.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using FootballRegister;

namespace FootballRegister.Tests
{
    /// <summary>
    /// The real main window, shown, with every open database and the notification state reset.
    /// </summary>
    public sealed class MainWindow : IDisposable
    {
        public readonly Form1 Form;
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "teamreg-" + Guid.NewGuid().ToString("N"));

        public MainWindow()
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("HANDED_LOG", Handed.Log);
            // Details is static, so it is cleared before construction to keep entries from earlier
            // tests out of the indexes that Open returns.
            Form1.Details.Clear();
            Form = new Form1();
            Form.Show();
            // Lets the messages queued by Show run before the test goes on.
            Application.DoEvents();
        }

        /// <summary>
        /// Searches all descendants, and Single throws unless exactly one control has that name.
        /// </summary>
        public T Get<T>(string name) where T : Control => (T)Form.Controls.Find(name, true).Single();

        public object Call(string method, params object[] args) => Reflect.Call(Form, method, args);

        /// <summary>A copy of the template database (three age groups, no teams), opened as DBBut_Click does.</summary>
        public int Open(string name = "club.s3db", string template = null)
        {
            string path = Path.Combine(Folder, name);
            // File.Copy throws if the file already exists, so a name can take a template only once
            // per window.
            if (template != null) File.Copy(template, path);
            Call("OpenDatabase", path, true);
            // Assumes OpenDatabase appends one entry, so the first Open on a fresh window returns
            // 0.
            return Form1.Details.Count - 1;
        }

        public DataGridView Grid(int db) => Form1.Details[db].DGrid;

        /// <summary>Clicks a grid cell while the steps answer the dialogs it opens.</summary>
        public void Click(int db, int column, int row, params Step[] steps)
        {
            // The timer starts before the click because the handler blocks while a modal window is
            // open. Disposing the timer afterwards stops any unused steps from firing later.
            using (Dialogs.Answer(steps))
                Call("DGrid_CellClick", Grid(db), new DataGridViewCellEventArgs(column, row));
        }

        public void Pump(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            // Keeps the message loop running so timers and BeginInvoke callbacks execute, and the
            // sleep avoids a busy spin.
            while (DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(10); }
        }

        public void Dispose()
        {
            // Resets the static state that outlives the form, so the next test starts from not
            // waiting.
            Form1.SlaveReply = Form1.SLAVE_REPLY.NOT_WAITING;
            Form1.DLinkudp.Close();
            Form.Dispose();
            Form1.Details.Clear();
        }
    }

    public static class Reflect
    {
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>
        /// GetMethod returns null for an unknown name, which fails here with
        /// NullReferenceException. Exceptions thrown by the target arrive wrapped in
        /// TargetInvocationException.
        /// </summary>
        public static object Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, All).Invoke(target, args);

        public static object Field(object target, string name) =>
            target.GetType().GetField(name, All).GetValue(target);
    }

    /// <summary>One modal window to wait for, by its title, and what to do in it.</summary>
    public class Step
    {
        public Func<Form, bool> Match;
        public Action<Form> Act;

        public static Step Titled(string title, Action<Form> act) =>
            new Step { Match = f => f.Text.StartsWith(title), Act = act };

        public static Step Press(string title, string button) =>
            Titled(title, f => Button(f, button).PerformClick());

        public static Button Button(Form form, string text) =>
            Dialogs.All(form).OfType<Button>().First(b => b.Text.Replace("&", "") == text);
    }

    /// <summary>Answers modal windows in order from a timer, which runs inside their message loops.</summary>
    public static class Dialogs
    {
        /// <summary>
        /// Accumulates the titles of matched windows across all Answer calls and is never cleared
        /// here.
        /// </summary>
        public static readonly List<string> Seen = new List<string>();

        public static IEnumerable<Control> All(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        public static IDisposable Answer(params Step[] steps)
        {
            var queue = new Queue<Step>(steps);
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Once every step is used, later dialogs are left unanswered.
                if (queue.Count == 0) { timer.Stop(); return; }
                // Only the head of the queue is tried, so the steps must follow the order in which
                // the windows open. LastOrDefault picks the newest match.
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal && queue.Peek().Match(f));
                // The window is not open yet, so the next tick tries again.
                if (form == null) return;
                Seen.Add(form.Text);
                Step step = queue.Dequeue();
                // Run from the form's queue, so a window the step opens gets this timer's ticks too.
                form.BeginInvoke((Action)(() => step.Act(form)));
            };
            timer.Start();
            return timer;
        }
    }

    /// <summary>A database with the three age groups of stubs/agegroups.sql, made once and copied per test.</summary>
    public static class Template
    {
        /// <summary>
        /// A static cache, so the template is built at most once per process.
        /// </summary>
        static string path;

        public static string Path3Ages
        {
            get
            {
                if (path != null) return path;
                path = Path.Combine(Path.GetTempPath(), "teamreg-template-" + Guid.NewGuid().ToString("N") + ".s3db");
                new ObviLio.db().ConnectDBUpgradeAndLoad("FootballDB", path, true);
                string sql = File.ReadAllText(Path.Combine(RepoRoot, "stubs", "agegroups.sql"));
                Sql(path, sql);
                return path;
            }
        }

        public static string RepoRoot
        {
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(dir, "TeamRegistration.sln"))) dir = Path.GetDirectoryName(dir);
                return dir;
            }
        }

        public static List<object[]> Sql(string file, string sql)
        {
            var rows = new List<object[]>();
            using (var conn = new SQLiteConnection("Data Source=" + file))
            {
                conn.Open();
                // The do/while reads every result set, so a multi-statement script returns all its
                // rows in one list. Statements that return no rows add nothing.
                using (var cmd = new SQLiteCommand(sql, conn))
                using (var reader = cmd.ExecuteReader())
                    do
                        while (reader.Read())
                        {
                            var row = new object[reader.FieldCount];
                            reader.GetValues(row);
                            rows.Add(row);
                        }
                    while (reader.NextResult());
            }
            return rows;
        }
    }
}
