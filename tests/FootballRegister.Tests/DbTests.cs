/*
 * Exercises the db class on SQLite files in a per-run temporary folder: open and upgrade results,
 * row inserts, reads, updates and deletes, query-fragment building, time stamps and time
 * conversion. Rows come back as lists of DBListEntry indexed by column, so the checks rely on
 * positions: 0 is the ID and, in team tables, 2 is the name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ObviLio;
using TalvoLix;
using Xunit;

namespace FootballRegister.Tests
{
    public class DbTests
    {
        static readonly string Folder = Path.Combine(Path.GetTempPath(), "teamreg-db-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// File.Copy throws if the name already exists, so each caller passes a distinct name; the
        /// copy must open as DB_OPENED_OK, meaning the template needs neither creation nor upgrade.
        /// </summary>
        static db OpenCopy(string name)
        {
            Directory.CreateDirectory(Folder);
            string file = Path.Combine(Folder, name);
            File.Copy(Template.Path3Ages, file);
            var database = new db();
            Assert.Equal(DBOPEN_STATUS.DB_OPENED_OK, database.ConnectDBUpgradeAndLoad("FootballDB", file, true));
            return database;
        }

        /// <summary>
        /// Reads alternating column index and value, so (2, "Ayr", 4, 0) gives ColID 2 = "Ayr" and
        /// ColID 4 = "0"; values are turned into strings, and an odd trailing item is dropped by
        /// the halving.
        /// </summary>
        static List<DBListEntry> Entries(params object[] columnsAndValues) =>
            Enumerable.Range(0, columnsAndValues.Length / 2).Select(i => new DBListEntry
            { ColID = (int)columnsAndValues[2 * i], ValueString = Convert.ToString(columnsAndValues[2 * i + 1]) }).ToList();

        static string[] Names(List<List<DBListEntry>> rows) => rows.Select(r => r[2].ValueString).ToArray();

        /// <summary>
        /// The failing-write test renames teams_0_0 to break writes made through this value, so it
        /// addresses that table.
        /// </summary>
        const DBTABNUM Teams = DBTABNUM.TEAMS_START;

        [Fact]
        public void OpenReportsNewOpenedUpgradedAndCreateError()
        {
            Directory.CreateDirectory(Folder);
            string file = Path.Combine(Folder, "sub", "new.s3db");
            Assert.Equal(DBOPEN_STATUS.NEW_DB_CREATED, new db().ConnectDBUpgradeAndLoad("FootballDB", file, true));
            // A new file gets 42 tables; the LIKE filter leaves out SQLite's own internal tables.
            Assert.Equal(42L, Template.Sql(file, "SELECT count(*) FROM sqlite_master WHERE type='table' AND name NOT LIKE 'sqlite%'")[0][0]);
            Assert.Equal(DBOPEN_STATUS.DB_OPENED_OK, new db().ConnectDBUpgradeAndLoad("FootballDB", file, true));

            // Dropping a column makes the next open report an upgrade, and the check after it
            // finds exactly one numprompts column again.
            Template.Sql(file, "ALTER TABLE teams_4_3 DROP COLUMN numprompts");
            Assert.Equal(DBOPEN_STATUS.DB_UPGRADED_OK, new db().ConnectDBUpgradeAndLoad("FootballDB", file, true));
            Assert.Single(Template.Sql(file, "SELECT name FROM pragma_table_info('teams_4_3') WHERE name = 'numprompts'"));

            Assert.Equal(DBOPEN_STATUS.DB_CREATE_ERROR, new db().ConnectDBUpgradeAndLoad("FootballDB", "/proc/none/x.s3db", true));
        }

        [Fact]
        public void InsertReadUpdateAndDeleteRows()
        {
            db database = OpenCopy("rows.s3db");
            // Column 4 (Paid) gets 0 and column 15 (numprompts) gets the name length: Ayr 3,
            // O'Neil 6, Bute 4, Carr 4.
            foreach (string name in new[] { "Ayr", "O'Neil", "Bute", "Carr" })
                Assert.True(database.InsertIntoDatabase(Teams, Entries(2, name, 4, 0, 15, name.Length)));

            // With a true last argument the term follows the prefix without an "and", and the
            // apostrophe is doubled for SQL.
            string quoted = database.AddStringToDBQuery("WHERE", Teams, 2, "O'Neil", true);
            Assert.Equal("WHERE name = 'O''Neil'", quoted);
            List<List<DBListEntry>> oneil = database.ReadDatabaseReturnList(Teams, quoted, 0, 0, QuameRix.DBORDER_TYPE.NO_ORDER, 0, 0);
            Assert.Equal(new[] { "O'Neil" }, Names(oneil));
            Assert.Equal(16, oneil[0].Count);

            // Descending by column 2 with a limit of 2: the names sort O'Neil, Carr, Bute, Ayr,
            // and the first two are kept.
            Assert.Equal(new[] { "O'Neil", "Carr" }, Names(database.ReadDatabaseReturnList(Teams, "", 0, 0, QuameRix.DBORDER_TYPE.DESCENDING, 2, 2)));
            // numprompts <= 4 drops O'Neil (6); ascending by name with a limit of 0 returns all
            // three remaining rows.
            Assert.Equal(new[] { "Ayr", "Bute", "Carr" }, Names(database.ReadDatabaseReturnList(Teams, "WHERE numprompts <= 4", 0, 0, QuameRix.DBORDER_TYPE.ASCENDING, 2, 0)));

            int id = Convert.ToInt32(oneil[0][0].ValueString);
            Assert.True(database.UpdateDatabaseEntry(Teams, Entries(2, "O'Brien", 4, 1), id, ""));
            // An ID of -1 with a filter updates every matching row: numprompts > 3 holds for
            // O'Brien (6), Bute and Carr (4) but not for Ayr (3).
            Assert.True(database.UpdateDatabaseEntry(Teams, Entries(7, "Kim"), -1, database.AddValueToDBQuery("", Teams, 15, 3, DB_COMPARE.GREATER_THAN, true)));
            var all = database.ReadDatabaseReturnList(Teams, "", 0, 0, QuameRix.DBORDER_TYPE.NO_ORDER, 0, 0);
            Assert.Equal(new[] { "Ayr", "O'Brien", "Bute", "Carr" }, Names(all));
            Assert.Equal(new[] { "", "Kim", "Kim", "Kim" }, all.Select(r => r[7].ValueString));
            Assert.Equal("1", all[1][4].ValueString);

            Assert.True(database.DeleteDBEntries(Teams, "WHERE" + database.AddStringToDBQuery("", Teams, 2, "Bute", true)));
            Assert.True(database.DeleteDBSingleEntry(Teams, all[0][0].ValueString));
            Assert.Equal(new[] { "O'Brien", "Carr" }, Names(database.ReadDatabaseReturnList(Teams, "", 0, 0, QuameRix.DBORDER_TYPE.NO_ORDER, 0, 0)));
        }

        [Fact]
        public void AFailedInsertOrDeleteLeavesTheNextWriteWorking()
        {
            db database = OpenCopy("failed.s3db");
            string file = Path.Combine(Folder, "failed.s3db");
            // Renames the table for one write only, so that write fails, then restores it; the
            // next write on the same db object must still succeed.
            Func<Func<bool>, bool> withTableAway = write =>
            {
                Template.Sql(file, "ALTER TABLE teams_0_0 RENAME TO away");
                bool ok = write();
                Template.Sql(file, "ALTER TABLE away RENAME TO teams_0_0");
                return ok;
            };
            Assert.False(withTableAway(() => database.InsertIntoDatabase(Teams, Entries(2, "Ayr"))));
            Assert.True(database.InsertIntoDatabase(Teams, Entries(2, "Bute")));
            Assert.True(database.InsertIntoDatabase(Teams, Entries(2, "Carr")));
            string id = database.ReadDatabaseReturnList(Teams, "", 0, 0, QuameRix.DBORDER_TYPE.NO_ORDER, 0, 0)[0][0].ValueString;

            Assert.False(withTableAway(() => database.DeleteDBSingleEntry(Teams, id)));
            Assert.True(database.DeleteDBSingleEntry(Teams, id));
            Assert.False(withTableAway(() => database.DeleteDBEntries(Teams, "WHERE name = 'Carr'")));
            Assert.True(database.DeleteDBEntries(Teams, "WHERE name = 'Carr'"));
            Assert.Empty(database.ReadDatabaseReturnList(Teams, "", 0, 0, QuameRix.DBORDER_TYPE.NO_ORDER, 0, 0));
        }

        [Fact]
        public void QueryFragmentsJoinTermsWithTheirComparisons()
        {
            // No file is opened; InitDBTableDetails alone supplies the column names the fragment
            // builders need.
            var database = new db();
            database.InitDBTableDetails();
            Assert.Equal("name", database.GetColumnName(Teams, 2));
            string query = database.AddValueToDBQuery("WHERE", Teams, 0, 5, DB_COMPARE.EQUAL_TO, true);
            foreach (DB_COMPARE compare in new[] { DB_COMPARE.GREATER_THAN, DB_COMPARE.LESS_THAN, DB_COMPARE.LESS_THAN_OR_EQUAL, DB_COMPARE.NOT_EQUAL_TO })
                query = database.AddValueToDBQuery(query, Teams, 4, 1, compare, false);
            // Later terms get " and " plus the operator for each DB_COMPARE value; column 0 is ID
            // and column 4 is Paid.
            Assert.Equal("WHERE ID = 5 and Paid > 1 and Paid < 1 and Paid <= 1 and Paid != 1", query);
            Assert.Equal("WHERE ID = 5 and name = 'x'", database.AddStringToDBQuery("WHERE ID = 5", Teams, 2, "x", false));
        }

        [Fact]
        public void MainTableRowsAreStampedAndReadOrCleanedByTime()
        {
            db database = OpenCopy("main.s3db");
            uint now = database.LibTimeNow();
            for (int type = 1; type <= 4; type++)
                Assert.True(database.InsertIntoDatabase(DBTABNUM.MAIN, Entries(1, type, 3, "entry " + type)));
            var rows = database.ReadDatabaseReturnList(DBTABNUM.MAIN, "", 0, 0, QuameRix.DBORDER_TYPE.NO_ORDER, 0, 0);
            // Inserts stamp column 4 with the current time, checked against a five-second window.
            Assert.All(rows, r => Assert.InRange(uint.Parse(r[4].ValueString), now, now + 5));
            // Moves the first three rows' column-4 times back to 100, 200 and 300; the fourth row
            // keeps its insert time.
            for (int i = 0; i < 3; i++)
                Assert.True(database.UpdateDatabaseEntry(DBTABNUM.MAIN, Entries(4, 100 * (i + 1)), int.Parse(rows[i][0].ValueString), ""));
            // An update stamps column 12 with the time of the change.
            Assert.InRange(uint.Parse(database.ReadDatabaseReturnList(DBTABNUM.MAIN, "", 0, 0, QuameRix.DBORDER_TYPE.NO_ORDER, 0, 0)[0][12].ValueString), now, now + 5);

            string[] Details(string filter, uint start, uint end) =>
                database.ReadDatabaseReturnList(DBTABNUM.MAIN, filter, start, end, QuameRix.DBORDER_TYPE.NO_ORDER, 0, 0).Select(r => r[3].ValueString).ToArray();
            Assert.Equal(new[] { "entry 2" }, Details("", 150, 250));
            // A start of 0 sets no lower bound, and the end is inclusive, so 100 and 200 are
            // returned.
            Assert.Equal(new[] { "entry 1", "entry 2" }, Details("", 0, 200));
            // An end of 0 sets no upper bound, and the start is inclusive, so 300 and the current
            // time are returned.
            Assert.Equal(new[] { "entry 3", "entry 4" }, Details("", 300, 0));
            // The text filter and the time range combine: 300 and now both pass the start, but
            // type < 4 leaves only entry 3.
            Assert.Equal(new[] { "entry 3" }, Details("WHERE type < 4", 250, 0));

            // Clearing entries older than 3600 seconds removes the rows at 100, 200 and 300 and
            // keeps the one stamped now.
            Assert.True(database.CleanOldEntriesDB(DBTABNUM.MAIN, 3600));
            Assert.Equal(new[] { "entry 4" }, Details("", 0, 0));
        }

        [Fact]
        public void LibTimeIsWholeUtcSecondsSince1970()
        {
            var database = new db();
            // One minute 40.9 seconds after the epoch gives 100, because fractions of a second are
            // dropped.
            Assert.Equal(100u, database.ConvertToLibTime(new DateTime(1970, 1, 1, 0, 1, 40, 900, DateTimeKind.Utc)));
            DateTime back = database.ConvertLibTimeToDateTime(100);
            Assert.Equal(DateTimeKind.Local, back.Kind);
            Assert.Equal(new DateTime(1970, 1, 1, 0, 1, 40, DateTimeKind.Utc), back.ToUniversalTime());
            uint now = database.LibTimeNow();
            // LibTimeNow is read first, so converting UtcNow afterwards gives the same second or
            // the next one.
            Assert.InRange(database.ConvertToLibTime(DateTime.UtcNow) - now, 0u, 1u);
        }
    }
}
