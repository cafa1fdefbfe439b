/*
 * Keeps an in-memory schema for a SQLite file and uses it for two jobs: building or extending the
 * file's tables, and turning column slot numbers into SQL for inserts, updates, reads and deletes.
 * ConnectDBUpgradeAndLoad is the entry point. It splits the path, fills Tables through
 * InitDBTableDetails, creates the file if needed, test-opens the connection, and then, for a local
 * file, runs CREATE TABLE IF NOT EXISTS and ALTER TABLE ADD COLUMN for each slot. Later calls
 * share the one DBConn made there, opening it before each statement and closing it afterwards, and
 * they resolve table and column names by index in Tables, so InitDBTableDetails has to have run
 * first. Times are whole seconds since the Unix epoch held in unsigned ints, and most failures are
 * printed to the console through DBerror instead of being thrown.
 */
namespace ObviLio
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SQLite;
    using System.IO;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Each instance describes one database file: the path fields, Tables and DBConn are
    /// per-instance state, so two instances can point at different files while using the same table
    /// layout.
    /// </summary>
    public class db
    {
        /// <summary>
        /// Written as the Connection Timeout value inside the connection string built by
        /// ConnectToDatabase, so it takes effect as text in that string rather than as a property
        /// set in code.
        /// </summary>
        private const int DB_CONNECT_TIMEOUT = 30;
        /// <summary>
        /// Used both as DBConn.DefaultTimeout and as CommandTimeout on the commands built in
        /// UpgradeDataBase, InsertIntoDatabase and UpdateDatabaseEntry; the read and delete
        /// commands do not set a timeout themselves.
        /// </summary>
        private const int DB_COMMAND_TIMEOUT = 30;
        /// <summary>
        /// Fixed size of each Table.Columns array and the upper bound of every column loop; every
        /// column slot index used anywhere has to stay below this.
        /// </summary>
        private const int MAX_DB_COLUMNS = 30;
        /// <summary>
        /// Number of tries ReadDatabaseReturnList makes before it gives up and returns what the
        /// last try gathered.
        /// </summary>
        public const int MAX_DBOPEN_ATTEMPTS = 10;
        /// <summary>
        /// A mutable struct held as a field, so increments and flag changes made through
        /// this.DBAccess change this instance's own copy directly; a caller that copies DBAccess
        /// out gets a snapshot that does not follow later changes.
        /// </summary>
        public DBACCESSTYPE DBAccess;
        /// <summary>
        /// Default file name; ConnectDBUpgradeAndLoad replaces it with the last path segment of the
        /// name it is given.
        /// </summary>
        private string DatabaseFileName = "Database.s3db";
        /// <summary>
        /// Directory prefix ending in a separator, or empty; DatabaseFilePath only concatenates it
        /// with DatabaseFileName, so the trailing separator is what keeps the directory and the
        /// file name apart.
        /// </summary>
        private string DBSubdir = "";
        /// <summary>
        /// One connection object shared by every method. It is created in ConnectToDatabase and is
        /// null before that, so the upgrade, read, write and delete methods depend on that call
        /// having run.
        /// </summary>
        private SQLiteConnection DBConn;
        /// <summary>
        /// Fixed slots: 0 is "main", 1 is "agegroups", 2 to 21 are the teams_ tables and 22 to 41
        /// are the results_ tables. That makes NUM_TABLES (42) in all, and UpgradeDataBase walks
        /// every one.
        /// </summary>
        public Table[] Tables = new Table[(int) TalvoLix.DBTABNUM.NUM_TABLES];
        /// <summary>
        /// Epoch used by the time conversions. Its Kind is UTC, and DateTime subtraction ignores
        /// Kind, so ConvertToLibTime gives epoch seconds only when it is handed a UTC time.
        /// </summary>
        public DateTime Jan1St1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Replaces every Tables slot with a new Table object, so any earlier change to the schema
        /// is thrown away; it runs on every ConnectDBUpgradeAndLoad. ColumnEntry is a struct held
        /// in an array, so an assignment like Columns[0].Name writes into the array element itself,
        /// not into a copy.
        /// </summary>
        public void InitDBTableDetails()
        {
            this.Tables[0] = new Table();
            this.Tables[0].Name = "main";
            // ColsInUse limits how many columns ReadDatabaseReturnList reads by position from each
            // row, while the blank-name stop set up below limits the schema build in
            // UpgradeDataBase; the two limits are kept separately.
            this.Tables[0].ColsInUse = (int) TalvoLix.MAIN_DBID.NUM_COLS;
            // Blanks every slot first. New ColumnEntry names are null, and UpgradeDataBase stops
            // only at a name equal to the empty string, so without this loop the column walk there
            // would not stop after the last real column.
            for (int x = 0; x < MAX_DB_COLUMNS; x++)
            {
                this.Tables[0].Columns[x].Name = "";
            }
            // Slot 0 is the ID key in every table. UpdateDatabaseEntry passes column 0 to
            // AddValueToDBQuery when it selects by id, and DeleteDBSingleEntry and the descending
            // sort name ID directly.
            this.Tables[0].Columns[0].Name = "ID";
            this.Tables[0].Columns[0].Type = "INTEGER";
            this.Tables[0].Columns[0].DefaultValue = "0";
            // Additional text is written after the DEFAULT clause, so this column appears as "ID
            // INTEGER DEFAULT 0 PRIMARY KEY AUTOINCREMENT" in the CREATE TABLE statement.
            this.Tables[0].Columns[0].Additional = "PRIMARY KEY AUTOINCREMENT";
            this.Tables[0].Columns[0].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
            this.Tables[0].Columns[1].Name = "type";
            this.Tables[0].Columns[1].Type = "INTEGER";
            this.Tables[0].Columns[1].DefaultValue = "0";
            this.Tables[0].Columns[1].Additional = "";
            this.Tables[0].Columns[1].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
            this.Tables[0].Columns[2].Name = "subtype";
            this.Tables[0].Columns[2].Type = "INTEGER";
            this.Tables[0].Columns[2].DefaultValue = "0";
            this.Tables[0].Columns[2].Additional = "";
            this.Tables[0].Columns[2].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
            this.Tables[0].Columns[3].Name = "details";
            this.Tables[0].Columns[3].Type = "VARCHAR(200)";
            // An empty DefaultValue makes UpgradeDataBase leave out the DEFAULT clause entirely,
            // so this column is created with no default.
            this.Tables[0].Columns[3].DefaultValue = "";
            this.Tables[0].Columns[3].Additional = "";
            this.Tables[0].Columns[3].DataTypeEnum = TalvoLix.DBDATA_TYPES.STRING;
            // InsertIntoDatabase fills timeadded for the main table with LibTimeNow seconds, and
            // ReadDatabaseReturnList and CleanOldEntriesDB filter on it.
            this.Tables[0].Columns[4].Name = "timeadded";
            this.Tables[0].Columns[4].Type = "INTEGER";
            this.Tables[0].Columns[4].DefaultValue = "0";
            this.Tables[0].Columns[4].Additional = "";
            this.Tables[0].Columns[4].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
            this.Tables[0].Columns[5].Name = "UnitIp";
            this.Tables[0].Columns[5].Type = "VARCHAR(20)";
            this.Tables[0].Columns[5].DefaultValue = "0";
            this.Tables[0].Columns[5].Additional = "";
            this.Tables[0].Columns[5].DataTypeEnum = TalvoLix.DBDATA_TYPES.STRING;
            this.Tables[0].Columns[6].Name = "matrixnum";
            this.Tables[0].Columns[6].Type = "INTEGER";
            this.Tables[0].Columns[6].DefaultValue = "0";
            this.Tables[0].Columns[6].Additional = "";
            this.Tables[0].Columns[6].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
            this.Tables[0].Columns[7].Name = "camonunit";
            this.Tables[0].Columns[7].Type = "INTEGER";
            this.Tables[0].Columns[7].DefaultValue = "0";
            this.Tables[0].Columns[7].Additional = "";
            this.Tables[0].Columns[7].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
            this.Tables[0].Columns[8].Name = "unittimestart";
            this.Tables[0].Columns[8].Type = "INTEGER";
            this.Tables[0].Columns[8].DefaultValue = "0";
            this.Tables[0].Columns[8].Additional = "";
            this.Tables[0].Columns[8].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
            this.Tables[0].Columns[9].Name = "unittimeend";
            this.Tables[0].Columns[9].Type = "INTEGER";
            this.Tables[0].Columns[9].DefaultValue = "0";
            this.Tables[0].Columns[9].Additional = "";
            this.Tables[0].Columns[9].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
            this.Tables[0].Columns[10].Name = "user";
            this.Tables[0].Columns[10].Type = "VARCHAR(40)";
            this.Tables[0].Columns[10].DefaultValue = "";
            this.Tables[0].Columns[10].Additional = "";
            this.Tables[0].Columns[10].DataTypeEnum = TalvoLix.DBDATA_TYPES.STRING;
            this.Tables[0].Columns[11].Name = "contipaddress";
            this.Tables[0].Columns[11].Type = "INTEGER";
            this.Tables[0].Columns[11].DefaultValue = "0";
            this.Tables[0].Columns[11].Additional = "";
            this.Tables[0].Columns[11].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
            // UpdateDatabaseEntry sets timeedited to LibTimeNow on every update of the main table.
            this.Tables[0].Columns[12].Name = "timeedited";
            this.Tables[0].Columns[12].Type = "INTEGER";
            this.Tables[0].Columns[12].DefaultValue = "0";
            this.Tables[0].Columns[12].Additional = "";
            this.Tables[0].Columns[12].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
            this.Tables[0].Columns[13].Name = "value";
            this.Tables[0].Columns[13].Type = "INTEGER";
            this.Tables[0].Columns[13].DefaultValue = "0";
            this.Tables[0].Columns[13].Additional = "";
            this.Tables[0].Columns[13].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
            this.Tables[0].Columns[14].Name = "viewport";
            this.Tables[0].Columns[14].Type = "INTEGER";
            this.Tables[0].Columns[14].DefaultValue = "0";
            this.Tables[0].Columns[14].Additional = "";
            this.Tables[0].Columns[14].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
            this.Tables[1] = new Table();
            this.Tables[1].Name = "agegroups";
            // 23 columns, slots 0 to 22.
            this.Tables[1].ColsInUse = (int) TalvoLix.AGEGROUPS_DBID.NUM_COLS;
            for (int x = 0; x < MAX_DB_COLUMNS; x++)
            {
                this.Tables[1].Columns[x].Name = "";
            }
            this.Tables[1].Columns[0].Name = "ID";
            this.Tables[1].Columns[0].Type = "INTEGER";
            this.Tables[1].Columns[0].DefaultValue = "0";
            this.Tables[1].Columns[0].Additional = "PRIMARY KEY AUTOINCREMENT";
            this.Tables[1].Columns[0].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
            this.Tables[1].Columns[1].Name = "dbnum";
            this.Tables[1].Columns[1].Type = "INTEGER";
            this.Tables[1].Columns[1].DefaultValue = "0";
            this.Tables[1].Columns[1].Additional = "";
            this.Tables[1].Columns[1].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
            this.Tables[1].Columns[2].Name = "numgroups";
            this.Tables[1].Columns[2].Type = "INTEGER";
            this.Tables[1].Columns[2].DefaultValue = "0";
            this.Tables[1].Columns[2].Additional = "";
            this.Tables[1].Columns[2].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
            this.Tables[1].Columns[3].Name = "name";
            this.Tables[1].Columns[3].Type = "VARCHAR(200)";
            this.Tables[1].Columns[3].DefaultValue = "";
            this.Tables[1].Columns[3].Additional = "";
            this.Tables[1].Columns[3].DataTypeEnum = TalvoLix.DBDATA_TYPES.STRING;
            this.Tables[1].Columns[4].Name = "qf";
            this.Tables[1].Columns[4].Type = "INTEGER";
            this.Tables[1].Columns[4].DefaultValue = "0";
            this.Tables[1].Columns[4].Additional = "";
            this.Tables[1].Columns[4].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
            this.Tables[1].Columns[5].Name = "sf";
            this.Tables[1].Columns[5].Type = "INTEGER";
            this.Tables[1].Columns[5].DefaultValue = "0";
            this.Tables[1].Columns[5].Additional = "";
            this.Tables[1].Columns[5].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
            this.Tables[1].Columns[6].Name = "final";
            this.Tables[1].Columns[6].Type = "INTEGER";
            this.Tables[1].Columns[6].DefaultValue = "0";
            this.Tables[1].Columns[6].Additional = "";
            this.Tables[1].Columns[6].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
            this.Tables[1].Columns[7].Name = "showleaguetable";
            this.Tables[1].Columns[7].Type = "INTEGER";
            this.Tables[1].Columns[7].DefaultValue = "0";
            this.Tables[1].Columns[7].Additional = "";
            this.Tables[1].Columns[7].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
            this.Tables[1].Columns[8].Name = "secqf";
            this.Tables[1].Columns[8].Type = "INTEGER";
            this.Tables[1].Columns[8].DefaultValue = "0";
            this.Tables[1].Columns[8].Additional = "";
            this.Tables[1].Columns[8].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
            this.Tables[1].Columns[9].Name = "secsf";
            this.Tables[1].Columns[9].Type = "INTEGER";
            this.Tables[1].Columns[9].DefaultValue = "0";
            this.Tables[1].Columns[9].Additional = "";
            this.Tables[1].Columns[9].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
            this.Tables[1].Columns[10].Name = "secfinal";
            this.Tables[1].Columns[10].Type = "INTEGER";
            this.Tables[1].Columns[10].DefaultValue = "0";
            this.Tables[1].Columns[10].Additional = "";
            this.Tables[1].Columns[10].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
            this.Tables[1].Columns[11].Name = "pitches";
            this.Tables[1].Columns[11].Type = "VARCHAR(20)";
            this.Tables[1].Columns[11].DefaultValue = "0";
            this.Tables[1].Columns[11].Additional = "";
            this.Tables[1].Columns[11].DataTypeEnum = TalvoLix.DBDATA_TYPES.STRING;
            this.Tables[1].Columns[12].Name = "starttime";
            this.Tables[1].Columns[12].Type = "VARCHAR(40)";
            this.Tables[1].Columns[12].DefaultValue = "0";
            this.Tables[1].Columns[12].Additional = "";
            this.Tables[1].Columns[12].DataTypeEnum = TalvoLix.DBDATA_TYPES.STRING;
            this.Tables[1].Columns[13].Name = "MatchTime";
            this.Tables[1].Columns[13].Type = "VARCHAR(20)";
            this.Tables[1].Columns[13].DefaultValue = "0";
            this.Tables[1].Columns[13].Additional = "";
            this.Tables[1].Columns[13].DataTypeEnum = TalvoLix.DBDATA_TYPES.STRING;
            this.Tables[1].Columns[14].Name = "displayform";
            this.Tables[1].Columns[14].Type = "INTEGER";
            this.Tables[1].Columns[14].DefaultValue = "0";
            this.Tables[1].Columns[14].Additional = "";
            this.Tables[1].Columns[14].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
            this.Tables[1].Columns[15].Name = "intergamegap";
            this.Tables[1].Columns[15].Type = "VARCHAR(20)";
            this.Tables[1].Columns[15].DefaultValue = "0";
            this.Tables[1].Columns[15].Additional = "";
            this.Tables[1].Columns[15].DataTypeEnum = TalvoLix.DBDATA_TYPES.STRING;
            this.Tables[1].Columns[16].Name = "eachway";
            this.Tables[1].Columns[16].Type = "VARCHAR(20)";
            this.Tables[1].Columns[16].DefaultValue = "0";
            this.Tables[1].Columns[16].Additional = "";
            this.Tables[1].Columns[16].DataTypeEnum = TalvoLix.DBDATA_TYPES.STRING;
            this.Tables[1].Columns[17].Name = "playtwice";
            this.Tables[1].Columns[17].Type = "INTEGER";
            this.Tables[1].Columns[17].DefaultValue = "0";
            this.Tables[1].Columns[17].Additional = "";
            this.Tables[1].Columns[17].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
            this.Tables[1].Columns[18].Name = "showinseq";
            this.Tables[1].Columns[18].Type = "INTEGER";
            this.Tables[1].Columns[18].DefaultValue = "0";
            this.Tables[1].Columns[18].Additional = "";
            this.Tables[1].Columns[18].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
            this.Tables[1].Columns[19].Name = "korules";
            this.Tables[1].Columns[19].Type = "VARCHAR(100)";
            this.Tables[1].Columns[19].DefaultValue = "0";
            this.Tables[1].Columns[19].Additional = "";
            this.Tables[1].Columns[19].DataTypeEnum = TalvoLix.DBDATA_TYPES.STRING;
            this.Tables[1].Columns[20].Name = "komatchlen";
            this.Tables[1].Columns[20].Type = "VARCHAR(20)";
            this.Tables[1].Columns[20].DefaultValue = "0";
            this.Tables[1].Columns[20].Additional = "";
            this.Tables[1].Columns[20].DataTypeEnum = TalvoLix.DBDATA_TYPES.STRING;
            this.Tables[1].Columns[21].Name = "koeachway";
            this.Tables[1].Columns[21].Type = "VARCHAR(20)";
            this.Tables[1].Columns[21].DefaultValue = "0";
            this.Tables[1].Columns[21].Additional = "";
            this.Tables[1].Columns[21].DataTypeEnum = TalvoLix.DBDATA_TYPES.STRING;
            this.Tables[1].Columns[22].Name = "riverice";
            this.Tables[1].Columns[22].Type = "INTEGER";
            this.Tables[1].Columns[22].DefaultValue = "0";
            this.Tables[1].Columns[22].Additional = "";
            this.Tables[1].Columns[22].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
            // The outer index is the age and the inner index the group. The teams_ and results_
            // blocks are both laid out age-major, so all groups of one age sit in consecutive
            // slots.
            int loop = 0;
            while (loop < (int) TalvoLix.NUM_TABLES.MAX_AGES_PER_SESSION)
            {
                int loop2 = 0;
                while (loop2 < (int) TalvoLix.NUM_TABLES.MAX_GROUPS_PER_AGE)
                {
                    // Slot = TEAMS_START + age * MAX_GROUPS_PER_AGE + group. For age 1 and group 3
                    // that is TEAMS_START + MAX_GROUPS_PER_AGE + 3, and the table is named
                    // teams_1_3.
                    int matcharraynum = (int) TalvoLix.DBTABNUM.TEAMS_START + ((loop * (int) TalvoLix.NUM_TABLES.MAX_GROUPS_PER_AGE) + loop2);
                    string NewTeamTableName = "teams_" + Convert.ToString(loop) + "_" + Convert.ToString(loop2);
                    this.Tables[matcharraynum] = new Table();
                    this.Tables[matcharraynum].Name = NewTeamTableName;
                    // 16 columns, slots 0 to 15.
                    this.Tables[matcharraynum].ColsInUse = (int) TalvoLix.TEAMS_DBID.NUM_COLS;
                    for (int x = 0; x < MAX_DB_COLUMNS; x++)
                    {
                        this.Tables[matcharraynum].Columns[x].Name = "";
                    }
                    this.Tables[matcharraynum].Columns[0].Name = "ID";
                    this.Tables[matcharraynum].Columns[0].Type = "INTEGER";
                    this.Tables[matcharraynum].Columns[0].DefaultValue = "0";
                    this.Tables[matcharraynum].Columns[0].Additional = "PRIMARY KEY AUTOINCREMENT";
                    this.Tables[matcharraynum].Columns[0].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
                    this.Tables[matcharraynum].Columns[1].Name = "num";
                    this.Tables[matcharraynum].Columns[1].Type = "INTEGER";
                    this.Tables[matcharraynum].Columns[1].DefaultValue = "0";
                    this.Tables[matcharraynum].Columns[1].Additional = "";
                    this.Tables[matcharraynum].Columns[1].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
                    this.Tables[matcharraynum].Columns[2].Name = "name";
                    this.Tables[matcharraynum].Columns[2].Type = "VARCHAR(200)";
                    this.Tables[matcharraynum].Columns[2].DefaultValue = "";
                    this.Tables[matcharraynum].Columns[2].Additional = "";
                    this.Tables[matcharraynum].Columns[2].DataTypeEnum = TalvoLix.DBDATA_TYPES.STRING;
                    this.Tables[matcharraynum].Columns[3].Name = "confirmed";
                    this.Tables[matcharraynum].Columns[3].Type = "INTEGER";
                    this.Tables[matcharraynum].Columns[3].DefaultValue = "0";
                    this.Tables[matcharraynum].Columns[3].Additional = "";
                    this.Tables[matcharraynum].Columns[3].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
                    this.Tables[matcharraynum].Columns[4].Name = "Paid";
                    this.Tables[matcharraynum].Columns[4].Type = "INTEGER";
                    // Paid defaults to 1, and position and initialposition to -1, so rows inserted
                    // without these columns start with those values rather than 0.
                    this.Tables[matcharraynum].Columns[4].DefaultValue = "1";
                    this.Tables[matcharraynum].Columns[4].Additional = "";
                    this.Tables[matcharraynum].Columns[4].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
                    this.Tables[matcharraynum].Columns[5].Name = "position";
                    this.Tables[matcharraynum].Columns[5].Type = "INTEGER";
                    this.Tables[matcharraynum].Columns[5].DefaultValue = "-1";
                    this.Tables[matcharraynum].Columns[5].Additional = "";
                    this.Tables[matcharraynum].Columns[5].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
                    this.Tables[matcharraynum].Columns[6].Name = "initialposition";
                    this.Tables[matcharraynum].Columns[6].Type = "INTEGER";
                    this.Tables[matcharraynum].Columns[6].DefaultValue = "-1";
                    this.Tables[matcharraynum].Columns[6].Additional = "";
                    this.Tables[matcharraynum].Columns[6].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
                    this.Tables[matcharraynum].Columns[7].Name = "manager";
                    this.Tables[matcharraynum].Columns[7].Type = "VARCHAR(200)";
                    this.Tables[matcharraynum].Columns[7].DefaultValue = "";
                    this.Tables[matcharraynum].Columns[7].Additional = "";
                    this.Tables[matcharraynum].Columns[7].DataTypeEnum = TalvoLix.DBDATA_TYPES.STRING;
                    this.Tables[matcharraynum].Columns[8].Name = "mobile";
                    this.Tables[matcharraynum].Columns[8].Type = "VARCHAR(200)";
                    this.Tables[matcharraynum].Columns[8].DefaultValue = "";
                    this.Tables[matcharraynum].Columns[8].Additional = "";
                    this.Tables[matcharraynum].Columns[8].DataTypeEnum = TalvoLix.DBDATA_TYPES.STRING;
                    this.Tables[matcharraynum].Columns[9].Name = "email";
                    this.Tables[matcharraynum].Columns[9].Type = "VARCHAR(200)";
                    this.Tables[matcharraynum].Columns[9].DefaultValue = "";
                    this.Tables[matcharraynum].Columns[9].Additional = "";
                    this.Tables[matcharraynum].Columns[9].DataTypeEnum = TalvoLix.DBDATA_TYPES.STRING;
                    this.Tables[matcharraynum].Columns[10].Name = "address";
                    this.Tables[matcharraynum].Columns[10].Type = "VARCHAR(200)";
                    this.Tables[matcharraynum].Columns[10].DefaultValue = "";
                    this.Tables[matcharraynum].Columns[10].Additional = "";
                    this.Tables[matcharraynum].Columns[10].DataTypeEnum = TalvoLix.DBDATA_TYPES.STRING;
                    this.Tables[matcharraynum].Columns[11].Name = "fanumber";
                    this.Tables[matcharraynum].Columns[11].Type = "VARCHAR(200)";
                    this.Tables[matcharraynum].Columns[11].DefaultValue = "";
                    this.Tables[matcharraynum].Columns[11].Additional = "";
                    this.Tables[matcharraynum].Columns[11].DataTypeEnum = TalvoLix.DBDATA_TYPES.STRING;
                    this.Tables[matcharraynum].Columns[12].Name = "messagestate";
                    this.Tables[matcharraynum].Columns[12].Type = "INTEGER";
                    this.Tables[matcharraynum].Columns[12].DefaultValue = "0";
                    this.Tables[matcharraynum].Columns[12].Additional = "";
                    this.Tables[matcharraynum].Columns[12].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
                    this.Tables[matcharraynum].Columns[13].Name = "dayentryrx";
                    this.Tables[matcharraynum].Columns[13].Type = "INTEGER";
                    this.Tables[matcharraynum].Columns[13].DefaultValue = "0";
                    this.Tables[matcharraynum].Columns[13].Additional = "";
                    this.Tables[matcharraynum].Columns[13].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
                    this.Tables[matcharraynum].Columns[14].Name = "dayprompted";
                    this.Tables[matcharraynum].Columns[14].Type = "INTEGER";
                    this.Tables[matcharraynum].Columns[14].DefaultValue = "0";
                    this.Tables[matcharraynum].Columns[14].Additional = "";
                    this.Tables[matcharraynum].Columns[14].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
                    this.Tables[matcharraynum].Columns[15].Name = "numprompts";
                    this.Tables[matcharraynum].Columns[15].Type = "INTEGER";
                    this.Tables[matcharraynum].Columns[15].DefaultValue = "0";
                    this.Tables[matcharraynum].Columns[15].Additional = "";
                    this.Tables[matcharraynum].Columns[15].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
                    loop2++;
                }
                loop++;
            }
            // Same nested walk as above, reusing loop. It has to be reset here because the teams
            // walk leaves it at MAX_AGES_PER_SESSION.
            loop = 0;
            while (loop < (int) TalvoLix.NUM_TABLES.MAX_AGES_PER_SESSION)
            {
                int loop2 = 0;
                while (loop2 < (int) TalvoLix.NUM_TABLES.MAX_GROUPS_PER_AGE)
                {
                    // Same age-major formula counted from RESULTS_START, so results_a_g sits at
                    // the same offset in its block as teams_a_g does in the teams block.
                    int matcharraynum = (int) TalvoLix.DBTABNUM.RESULTS_START + ((loop * (int) TalvoLix.NUM_TABLES.MAX_GROUPS_PER_AGE) + loop2);
                    string NewMatchTableName = "results_" + Convert.ToString(loop) + "_" + Convert.ToString(loop2);
                    this.Tables[matcharraynum] = new Table();
                    this.Tables[matcharraynum].Name = NewMatchTableName;
                    this.Tables[matcharraynum].ColsInUse = (int) TalvoLix.RESULTS_DBID.NUM_COLS;
                    for (int x = 0; x < MAX_DB_COLUMNS; x++)
                    {
                        this.Tables[matcharraynum].Columns[x].Name = "";
                    }
                    this.Tables[matcharraynum].Columns[0].Name = "ID";
                    this.Tables[matcharraynum].Columns[0].Type = "INTEGER";
                    this.Tables[matcharraynum].Columns[0].DefaultValue = "0";
                    this.Tables[matcharraynum].Columns[0].Additional = "PRIMARY KEY AUTOINCREMENT";
                    this.Tables[matcharraynum].Columns[0].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
                    this.Tables[matcharraynum].Columns[1].Name = "hometeamnum";
                    this.Tables[matcharraynum].Columns[1].Type = "INTEGER";
                    this.Tables[matcharraynum].Columns[1].DefaultValue = "0";
                    this.Tables[matcharraynum].Columns[1].Additional = "";
                    this.Tables[matcharraynum].Columns[1].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
                    this.Tables[matcharraynum].Columns[2].Name = "hometeamscore";
                    this.Tables[matcharraynum].Columns[2].Type = "INTEGER";
                    // Both score columns default to -1, so a fresh row's score differs from a real
                    // score of 0.
                    this.Tables[matcharraynum].Columns[2].DefaultValue = "-1";
                    this.Tables[matcharraynum].Columns[2].Additional = "";
                    this.Tables[matcharraynum].Columns[2].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
                    this.Tables[matcharraynum].Columns[3].Name = "awayteamnum";
                    this.Tables[matcharraynum].Columns[3].Type = "INTEGER";
                    this.Tables[matcharraynum].Columns[3].DefaultValue = "0";
                    this.Tables[matcharraynum].Columns[3].Additional = "";
                    this.Tables[matcharraynum].Columns[3].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
                    this.Tables[matcharraynum].Columns[4].Name = "awayteamscore";
                    this.Tables[matcharraynum].Columns[4].Type = "INTEGER";
                    this.Tables[matcharraynum].Columns[4].DefaultValue = "-1";
                    this.Tables[matcharraynum].Columns[4].Additional = "";
                    this.Tables[matcharraynum].Columns[4].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
                    this.Tables[matcharraynum].Columns[5].Name = "hometeamname";
                    this.Tables[matcharraynum].Columns[5].Type = "VARCHAR(200)";
                    this.Tables[matcharraynum].Columns[5].DefaultValue = "";
                    this.Tables[matcharraynum].Columns[5].Additional = "";
                    this.Tables[matcharraynum].Columns[5].DataTypeEnum = TalvoLix.DBDATA_TYPES.STRING;
                    this.Tables[matcharraynum].Columns[6].Name = "awayteamname";
                    this.Tables[matcharraynum].Columns[6].Type = "VARCHAR(200)";
                    this.Tables[matcharraynum].Columns[6].DefaultValue = "";
                    this.Tables[matcharraynum].Columns[6].Additional = "";
                    this.Tables[matcharraynum].Columns[6].DataTypeEnum = TalvoLix.DBDATA_TYPES.STRING;
                    this.Tables[matcharraynum].Columns[7].Name = "type";
                    this.Tables[matcharraynum].Columns[7].Type = "INTEGER";
                    this.Tables[matcharraynum].Columns[7].DefaultValue = "0";
                    this.Tables[matcharraynum].Columns[7].Additional = "";
                    this.Tables[matcharraynum].Columns[7].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
                    this.Tables[matcharraynum].Columns[8].Name = "pitch";
                    this.Tables[matcharraynum].Columns[8].Type = "INTEGER";
                    this.Tables[matcharraynum].Columns[8].DefaultValue = "0";
                    this.Tables[matcharraynum].Columns[8].Additional = "";
                    this.Tables[matcharraynum].Columns[8].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
                    this.Tables[matcharraynum].Columns[9].Name = "time";
                    this.Tables[matcharraynum].Columns[9].Type = "INTEGER";
                    this.Tables[matcharraynum].Columns[9].DefaultValue = "0";
                    this.Tables[matcharraynum].Columns[9].Additional = "";
                    this.Tables[matcharraynum].Columns[9].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
                    this.Tables[matcharraynum].Columns[10].Name = "matchnum";
                    this.Tables[matcharraynum].Columns[10].Type = "INTEGER";
                    this.Tables[matcharraynum].Columns[10].DefaultValue = "0";
                    this.Tables[matcharraynum].Columns[10].Additional = "";
                    this.Tables[matcharraynum].Columns[10].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
                    this.Tables[matcharraynum].Columns[11].Name = "played";
                    this.Tables[matcharraynum].Columns[11].Type = "INTEGER";
                    this.Tables[matcharraynum].Columns[11].DefaultValue = "0";
                    this.Tables[matcharraynum].Columns[11].Additional = "";
                    this.Tables[matcharraynum].Columns[11].DataTypeEnum = TalvoLix.DBDATA_TYPES.INTEGER32;
                    this.Tables[matcharraynum].Columns[12].Name = "matchdate";
                    this.Tables[matcharraynum].Columns[12].Type = "VARCHAR(200)";
                    this.Tables[matcharraynum].Columns[12].DefaultValue = "";
                    this.Tables[matcharraynum].Columns[12].Additional = "";
                    this.Tables[matcharraynum].Columns[12].DataTypeEnum = TalvoLix.DBDATA_TYPES.STRING;
                    loop2++;
                }
                loop++;
            }
        }

        /// <summary>
        /// Appends one numeric condition to Query and returns the new string. First chooses a
        /// leading space instead of " and ", so calls chain: starting from "" with ID EQUAL_TO 5
        /// and then ID LESS_THAN 9 gives " ID = 5 and ID &lt; 9". Any WHERE keyword comes from the
        /// caller.
        /// </summary>
        public string AddValueToDBQuery(string Query, TalvoLix.DBTABNUM TableNum, int ColumnNum, int Value, TalvoLix.DB_COMPARE Comparison, bool First)
        {
            // The slot number is resolved through Tables, so the condition names whatever column
            // that slot holds in the given table.
            string ColumnName = this.GetColumnName(TableNum, ColumnNum);
            if (First)
            {
                Query = Query + " ";
            }
            else
            {
                Query = Query + " and ";
            }
            Query = Query + ColumnName;
            switch (Comparison)
            {
                case TalvoLix.DB_COMPARE.EQUAL_TO:
                    Query = Query + " = ";
                    break;

                case TalvoLix.DB_COMPARE.GREATER_THAN:
                    Query = Query + " > ";
                    break;

                case TalvoLix.DB_COMPARE.LESS_THAN:
                    Query = Query + " < ";
                    break;

                case TalvoLix.DB_COMPARE.GREATER_THAN_OR_EQUAL:
                    Query = Query + " >= ";
                    break;

                case TalvoLix.DB_COMPARE.LESS_THAN_OR_EQUAL:
                    Query = Query + " <= ";
                    break;

                case TalvoLix.DB_COMPARE.NOT_EQUAL_TO:
                    Query = Query + " != ";
                    break;
            }
            // Value is written as decimal text straight into the SQL, so a negative number appears
            // with its minus sign, for example " position = -1".
            return (Query + Convert.ToString(Value));
        }

        /// <summary>
        /// Appends an equality test against a quoted text literal, always with =. Single quotes are
        /// doubled so the value stays inside one literal: "O'Neil" becomes 'O''Neil', and a null
        /// value becomes ''.
        /// </summary>
        public string AddStringToDBQuery(string Query, TalvoLix.DBTABNUM TableNum, int ColumnNum, string ValueString, bool First)
        {
            string ColumnName = this.GetColumnName(TableNum, ColumnNum);
            if (First)
            {
                Query = Query + " ";
            }
            else
            {
                Query = Query + " and ";
            }
            Query = (Query + ColumnName + " = '") + (ValueString ?? "").Replace("'", "''") + "'";
            return Query;
        }

        /// <summary>
        /// Looks up the name by table slot and column slot. An index outside 0 to MAX_DB_COLUMNS -
        /// 1 throws IndexOutOfRangeException, and an unused slot returns the empty name.
        /// </summary>
        public string GetColumnName(TalvoLix.DBTABNUM TableNum, int ColumnNum)
        {
            return this.Tables[(int) TableNum].Columns[ColumnNum].Name;
        }

        /// <summary>
        /// Runs the open sequence in a fixed order: path split, schema fill, file check, test open,
        /// then schema upgrade. Each step relies on the one before it: DatabaseFilePath needs the
        /// split, and UpgradeDataBase needs both Tables and DBConn.
        /// </summary>
        public TalvoLix.DBOPEN_STATUS ConnectDBUpgradeAndLoad(string SubDir, string FileName, bool LocalDB)
        {
            TalvoLix.DBOPEN_STATUS status = TalvoLix.DBOPEN_STATUS.UNKNOWN;
            TalvoLix.DBOPEN_STATUS openstatus = TalvoLix.DBOPEN_STATUS.UNKNOWN;
            TalvoLix.DBOPEN_STATUS finalstatus = TalvoLix.DBOPEN_STATUS.UNKNOWN;
            // Splits on the platform's directory separator. "C:\data\t.s3db" gives DBSubdir
            // "C:\data\" and file name "t.s3db" on Windows, "/tmp/t.s3db" gives "/tmp/" elsewhere.
            // With no separator, DBSubdir is empty and the file is opened relative to the working
            // directory.
            string[] split = FileName.Split(new char[] { Path.DirectorySeparatorChar });
            int n = split.Length;
            this.DatabaseFileName = split[n - 1];
            this.DBSubdir = "";
            if (n >= 2)
            {
                // Rejoins every segment except the last, each followed by a separator. With '/' as
                // separator, "/tmp/db/t.s3db" splits into "", "tmp", "db" and "t.s3db", which
                // gives DBSubdir "/tmp/db/" and restores the leading separator.
                for (int loop = 0; loop <= (n - 2); loop++)
                {
                    this.DBSubdir = this.DBSubdir + split[loop] + Path.DirectorySeparatorChar;
                }
            }
            // Counts calls to this method, not successful opens; DBerror prints this count with
            // every message.
            this.DBAccess.Attempts++;
            // Has to come before UpgradeDataBase, which builds its SQL from Tables, and before any
            // read or write that looks up names.
            this.InitDBTableDetails();
            // For a non-local database this step touches no files and reports DB_OPENED_OK.
            status = this.CheckCreateDatabase(LocalDB);
            if (status != TalvoLix.DBOPEN_STATUS.DB_CREATE_ERROR)
            {
                // ConnectToDatabase opens and then closes the connection, and closing through
                // CloseConnectionToDataBase clears LoadedOK, so the flag is set to true below only
                // after that test open has passed.
                openstatus = this.ConnectToDatabase(LocalDB);
                if (openstatus == TalvoLix.DBOPEN_STATUS.DB_OPENED_OK)
                {
                    openstatus = this.UpgradeDataBase(LocalDB);
                    // LoadedOK is set once the test open has passed, whatever UpgradeDataBase
                    // returned.
                    this.DBAccess.LoadedOK = true;
                }
            }
            // A file-check result other than DB_OPENED_OK is returned as the final result: a new
            // file reports NEW_DB_CREATED and a failed creation DB_CREATE_ERROR, even though the
            // connect and upgrade steps still ran for the new file. Only for an existing file, or
            // a non-local database, does the connect or upgrade result come back.
            if (status != TalvoLix.DBOPEN_STATUS.DB_OPENED_OK)
            {
                finalstatus = status;
            }
            else
            {
                finalstatus = openstatus;
            }
            return finalstatus;
        }

        /// <summary>
        /// For a local database, makes sure the directory and the file exist and creates either one
        /// if it is missing. An existing file is left as it is and reported as DB_OPENED_OK;
        /// nothing is opened here.
        /// </summary>
        public TalvoLix.DBOPEN_STATUS CheckCreateDatabase(bool LocalDB)
        {
            TalvoLix.DBOPEN_STATUS status = TalvoLix.DBOPEN_STATUS.DB_OPENED_OK;
            string SubDir = this.DatabaseDirectoryPath();
            string FilePath = this.DatabaseFilePath();
            if (!LocalDB)
            {
                status = TalvoLix.DBOPEN_STATUS.DB_OPENED_OK;
                return status;
            }
            if (!Directory.Exists(SubDir))
            {
                try
                {
                    Directory.CreateDirectory(SubDir);
                }
                catch
                {
                    this.DBerror("Error Creating Directory:" + SubDir, -1);
                    return TalvoLix.DBOPEN_STATUS.DB_CREATE_ERROR;
                }
            }
            // CreateDataBase makes an empty file whose tables are only added later by
            // UpgradeDataBase, so NEW_DB_CREATED means a file with no tables yet at this point.
            if (!File.Exists(FilePath))
            {
                if (this.CreateDataBase(FilePath))
                {
                    status = TalvoLix.DBOPEN_STATUS.NEW_DB_CREATED;
                }
                else
                {
                    status = TalvoLix.DBOPEN_STATUS.DB_CREATE_ERROR;
                }
            }
            else
            {
                status = TalvoLix.DBOPEN_STATUS.DB_OPENED_OK;
            }
            return status;
        }

        /// <summary>
        /// Returns the prefix as stored, including its trailing separator, or the empty string when
        /// the name had no directory part.
        /// </summary>
        public string DatabaseDirectoryPath()
        {
            return this.DBSubdir;
        }

        /// <summary>
        /// Plain concatenation: DBSubdir "/tmp/" and DatabaseFileName "t.s3db" give "/tmp/t.s3db".
        /// </summary>
        public string DatabaseFilePath()
        {
            return (this.DatabaseDirectoryPath() + this.DatabaseFileName);
        }

        /// <summary>
        /// Wraps SQLiteConnection.CreateFile, which writes a new empty database file. Any exception
        /// is reported through DBerror and turned into false.
        /// </summary>
        public bool CreateDataBase(string FilePath)
        {
            try
            {
                SQLiteConnection.CreateFile(FilePath);
            }
            catch
            {
                this.DBerror("Error Creating File:" + FilePath, -1);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Creates DBConn and proves the file can be opened, then closes it again. The connection
        /// object stays in DBConn for the later methods, which open it per statement.
        /// </summary>
        public TalvoLix.DBOPEN_STATUS ConnectToDatabase(bool LocalDB)
        {
            string connectionstring;
            // For DatabaseFilePath "/tmp/t.s3db" the finished string is "Data
            // Source=/tmp/t.s3db;Version=3;Cache Size=3000;Pooling=True;Max Pool
            // Size=100;Connection Timeout=30".
            string Parameters = "Connection Timeout=" + Convert.ToString(DB_CONNECT_TIMEOUT);
            connectionstring = "Data Source=";
            connectionstring += this.DatabaseFilePath();
            connectionstring += ";Version=3;";
            connectionstring = connectionstring + "Cache Size=3000;";
            connectionstring = connectionstring + "Pooling=True;";
            connectionstring = connectionstring + "Max Pool Size=100;";
            connectionstring += Parameters;
            try
            {
                // The boolean is the constructor's second argument, which System.Data.SQLite uses
                // as parseViaFramework: false for a local file, true otherwise.
                if (LocalDB)
                {
                    this.DBConn = new SQLiteConnection(connectionstring, false);
                }
                else
                {
                    this.DBConn = new SQLiteConnection(connectionstring, true);
                }
                // DefaultTimeout is in seconds.
                this.DBConn.DefaultTimeout = DB_COMMAND_TIMEOUT;
                this.DBConn.Open();
            }
            catch (SystemException e)
            {
                // If the constructor or Open throws a SystemException, the error is printed and
                // DB_OPEN_ERROR returned, and the close below is skipped.
                this.DBerror("DB Open Error" + e.ToString(), -1);
                return TalvoLix.DBOPEN_STATUS.DB_OPEN_ERROR;
            }
            // Closing here also clears LoadedOK, which ConnectDBUpgradeAndLoad then sets again.
            this.CloseConnectionToDataBase();
            return TalvoLix.DBOPEN_STATUS.DB_OPENED_OK;
        }

        /// <summary>
        /// Writes one message starting on a new console line; a Value of -1 means no number is
        /// appended. For Message "Table main Create Error", Value 0 and Attempts 1 the text is "DB
        /// Error:Table main Create Error0 Attempt 1".
        /// </summary>
        public void DBerror(string Message, int Value)
        {
            string S = Message;
            if (Value != -1)
            {
                S = S + Convert.ToString(Value);
            }
            string x = "DB Error:" + S + " Attempt " + Convert.ToString(this.DBAccess.Attempts);
            Console.Write("\n" + x);
        }

        /// <summary>
        /// Clears LoadedOK before trying to close, so the flag reads false even when Close throws.
        /// If DBConn was never created, the NullReferenceException is a SystemException, so it is
        /// caught and the result is false.
        /// </summary>
        public bool CloseConnectionToDataBase()
        {
            this.DBAccess.LoadedOK = false;
            try
            {
                this.DBConn.Close();
            }
            catch (SystemException e)
            {
                this.DBerror("DB Close Error" + e.ToString(), -1);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Brings a local file's tables in line with Tables. It creates any missing table with all
        /// its slot columns, then adds any column the file lacks. Columns are never dropped or
        /// altered, so a changed Type or DefaultValue for a column that already exists has no
        /// effect on an existing file. Non-local databases get DB_OPENED_OK without any change.
        /// </summary>
        public TalvoLix.DBOPEN_STATUS UpgradeDataBase(bool LocalDB)
        {
            string ColumnName;
            int entry;
            int x;
            TalvoLix.DBOPEN_STATUS status = TalvoLix.DBOPEN_STATUS.DB_OPENED_OK;
            if (!LocalDB)
            {
                return status;
            }
            try
            {
                this.DBConn.Open();
            }
            catch (SystemException e)
            {
                this.DBerror("DB Open Error" + e.ToString(), -1);
                return TalvoLix.DBOPEN_STATUS.DB_OPEN_ERROR;
            }
            // Handles each table slot in turn: its own CREATE first, then its own column check.
            for (entry = 0; entry < (int) TalvoLix.DBTABNUM.NUM_TABLES; entry++)
            {
                // For main this yields "CREATE TABLE IF NOT EXISTS main(ID INTEGER DEFAULT 0
                // PRIMARY KEY AUTOINCREMENT,type INTEGER DEFAULT 0 ,subtype ...", with each
                // column's parts separated by single spaces, including trailing ones that SQLite
                // ignores.
                string Query = "CREATE TABLE IF NOT EXISTS " + this.Tables[entry].Name;
                Query = Query + "(";
                for (x = 0; x < MAX_DB_COLUMNS; x++)
                {
                    string thisrowtocreate = "";
                    // The first blank name ends the column list, so any column defined after a
                    // blank slot is never created.
                    if (this.Tables[entry].Columns[x].Name == "")
                    {
                        break;
                    }
                    // The comma goes before every column except slot 0, so no comma is left before
                    // the closing parenthesis.
                    if (x != 0)
                    {
                        thisrowtocreate = thisrowtocreate + ",";
                    }
                    thisrowtocreate = thisrowtocreate + this.Tables[entry].Columns[x].Name + " ";
                    thisrowtocreate = thisrowtocreate + this.Tables[entry].Columns[x].Type + " ";
                    if (this.Tables[entry].Columns[x].DefaultValue != "")
                    {
                        thisrowtocreate = ((thisrowtocreate + "DEFAULT " + this.Tables[entry].Columns[x].DefaultValue) + " ");
                    }
                    if (this.Tables[entry].Columns[x].Additional != "")
                    {
                        thisrowtocreate = thisrowtocreate + this.Tables[entry].Columns[x].Additional;
                    }
                    Query = Query + thisrowtocreate;
                }
                Query = Query + ")";
                SQLiteCommand cmd = new SQLiteCommand(this.DBConn);
                cmd.CommandText = Query;
                cmd.CommandTimeout = DB_COMMAND_TIMEOUT;
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch
                {
                    // A failed CREATE is recorded, and the loop goes on to the column check and
                    // then to the next table instead of stopping.
                    string errormsg = "Table " + this.Tables[entry].Name + " Create Error";
                    this.DBerror(errormsg, entry);
                    status = TalvoLix.DBOPEN_STATUS.DB_UPGRADE_ERROR;
                }
                // The schema is fetched after the CREATE, so a table created just now already
                // lists every column and nothing is added to it. It is fetched again for each
                // table.
                DataTable schema = this.DBConn.GetSchema("Columns");
                for (x = 0; x < MAX_DB_COLUMNS; x++)
                {
                    if (this.Tables[entry].Columns[x].Name == "")
                    {
                        break;
                    }
                    // Builds a DataTable.Select filter such as "COLUMN_NAME='UnitIp' AND
                    // TABLE_NAME='main'"; no match means the file's table lacks that column.
                    string whereClause = "COLUMN_NAME='";
                    whereClause += this.Tables[entry].Columns[x].Name;
                    whereClause = (whereClause + "' AND TABLE_NAME='") + this.Tables[entry].Name;
                    whereClause += "'";
                    if (schema.Select(whereClause).Length == 0)
                    {
                        // ALTER TABLE ADD COLUMN appends the column after the existing ones, with
                        // the same type, default and extra text the CREATE would have used.
                        ColumnName = "ALTER TABLE ";
                        ColumnName += this.Tables[entry].Name;
                        ColumnName += " ADD COLUMN ";
                        ColumnName = ColumnName + this.Tables[entry].Columns[x].Name + " ";
                        ColumnName = ColumnName + this.Tables[entry].Columns[x].Type + " ";
                        if (this.Tables[entry].Columns[x].DefaultValue != "")
                        {
                            ColumnName = ((ColumnName + "DEFAULT " + this.Tables[entry].Columns[x].DefaultValue) + " ");
                        }
                        if (this.Tables[entry].Columns[x].Additional != "")
                        {
                            ColumnName = ColumnName + this.Tables[entry].Columns[x].Additional;
                        }
                        SQLiteCommand cmd2 = new SQLiteCommand(this.DBConn);
                        cmd2.CommandText = ColumnName;
                        cmd2.CommandTimeout = DB_COMMAND_TIMEOUT;
                        try
                        {
                            cmd2.ExecuteNonQuery();
                            // status holds whichever outcome was set last: a successful add after
                            // an earlier error turns it back to DB_UPGRADED_OK, and a later error
                            // turns it to DB_UPGRADE_ERROR.
                            status = TalvoLix.DBOPEN_STATUS.DB_UPGRADED_OK;
                        }
                        catch
                        {
                            string errormsg = "Table " + this.Tables[entry].Name + "Row " + this.Tables[entry].Columns[x].Name + "Add Err";
                            this.DBerror(errormsg, entry);
                            status = TalvoLix.DBOPEN_STATUS.DB_UPGRADE_ERROR;
                        }
                    }
                }
            }
            // A failed close is reported as DB_OPEN_ERROR and replaces any upgrade status gathered
            // above.
            try
            {
                this.DBConn.Close();
            }
            catch (SystemException e)
            {
                this.DBerror("DB Close Error" + e.ToString(), -1);
                return TalvoLix.DBOPEN_STATUS.DB_OPEN_ERROR;
            }
            return status;
        }

        public bool InsertIntoDatabase(TalvoLix.DBTABNUM TableNum, List<TalvoLix.DBListEntry> AddEntry)
        {
            bool ok = true;
            int ColID = 0;
            string ColumnName = "";
            string ValueString = "";
            string SQLValueString = "";
            uint NowTime = this.LibTimeNow();
            string TableName = this.Tables[(int) TableNum].Name;
            // With entries for slots 1 and 3 of main, the text becomes "INSERT INTO main (type,
            // details, timeadded) VALUES (@p0, @p1, @p2)".
            string Query = "INSERT INTO " + TableName + " (";
            if (TableNum == TalvoLix.DBTABNUM.MAIN)
            {
                TalvoLix.DBListEntry entry;
                entry = new TalvoLix.DBListEntry {
                    ColID = (int) TalvoLix.MAIN_DBID.TIMEADDED,
                    ValueString = Convert.ToString(NowTime)
                };
                AddEntry.Add(entry);
            }
            for (int loop = 0; loop < AddEntry.Count; loop++)
            {
                ColID = AddEntry[loop].ColID;
                ColumnName = this.Tables[(int) TableNum].Columns[ColID].Name;
                if (loop != 0)
                {
                    Query = Query + ", ";
                }
                Query = Query + ColumnName;
            }
            Query = Query + ") VALUES (";
            // Placeholders are numbered by list position, not by column slot, so the parameter
            // loop below has to walk the list in the same order.
            for (int loop = 0; loop < AddEntry.Count; loop++)
            {
                if (loop != 0)
                {
                    Query = Query + ", ";
                }
                SQLValueString = "@p" + Convert.ToString(loop);
                Query = Query + SQLValueString;
            }
            Query = Query + ")";
            SQLiteCommand command = new SQLiteCommand(Query, this.DBConn);
            command.CommandTimeout = DB_COMMAND_TIMEOUT;
            for (int loop = 0; loop < AddEntry.Count; loop++)
            {
                ColID = AddEntry[loop].ColID;
                TalvoLix.DBDATA_TYPES Type = this.Tables[(int) TableNum].Columns[ColID].DataTypeEnum;
                ValueString = AddEntry[loop].ValueString;
                // For text columns a null value is replaced by the empty string. Other columns
                // pass the string as given, and SQLite's INTEGER affinity stores well-formed
                // numeric text such as "42" as a number.
                if (Type == TalvoLix.DBDATA_TYPES.STRING)
                {
                    command.Parameters.AddWithValue("@p" + Convert.ToString(loop), ValueString ?? "");
                }
                else
                {
                    command.Parameters.AddWithValue("@p" + Convert.ToString(loop), ValueString);
                }
            }
            try
            {
                // The shared connection is opened just for this statement and closed straight
                // after. On failure it is also closed in the catch, so it ends up closed either
                // way.
                this.DBConn.Open();
                command.ExecuteNonQuery();
                this.DBConn.Close();
            }
            catch (SystemException e)
            {
                this.DBConn.Close();
                this.DBerror("DB Error" + e.ToString(), -1);
                ok = false;
            }
            command.Dispose();
            return ok;
        }

        public bool UpdateDatabaseEntry(TalvoLix.DBTABNUM TableNum, List<TalvoLix.DBListEntry> AddEntry, int WhichId, string Filter)
        {
            bool ok = true;
            int loop = 0;
            int ColID = 0;
            string ColumnName = "";
            string ValueString = "";
            string SQLValueString = "";
            uint NowTime = this.LibTimeNow();
            string TableName = this.Tables[(int) TableNum].Name;
            string Query = "UPDATE " + TableName + " SET ";
            // For the main table, timeedited is appended to the caller's list with the current
            // LibTimeNow value.
            if (TableNum == TalvoLix.DBTABNUM.MAIN)
            {
                TalvoLix.DBListEntry entry;
                entry = new TalvoLix.DBListEntry {
                    ColID = (int) TalvoLix.MAIN_DBID.TIMEEDITED,
                    ValueString = Convert.ToString(NowTime)
                };
                AddEntry.Add(entry);
            }
            for (loop = 0; loop < AddEntry.Count; loop++)
            {
                ColID = AddEntry[loop].ColID;
                ColumnName = this.Tables[(int) TableNum].Columns[ColID].Name;
                SQLValueString = "@p" + Convert.ToString(loop);
                if (loop != 0)
                {
                    Query = Query + ", ";
                }
                // Entries for slots 1 and 13 of main give "UPDATE main SET type=@p0, value=@p1,
                // timeedited=@p2".
                Query = (Query + ColumnName + "=") + SQLValueString;
            }
            Query = Query + " WHERE ";
            // -1 is the marker for no id. AddValueToDBQuery with First true puts a space before
            // the column, which gives two spaces after WHERE.
            if (WhichId != -1)
            {
                Query = this.AddValueToDBQuery(Query, TableNum, 0, WhichId, TalvoLix.DB_COMPARE.EQUAL_TO, true);
            }
            else if (Filter != "")
            {
                // Unlike the parameterised SET values, Filter is spliced into the SQL unchanged.
                Query = Query + Filter;
            }
            SQLiteCommand command = new SQLiteCommand(Query, this.DBConn);
            command.CommandTimeout = DB_COMMAND_TIMEOUT;
            for (loop = 0; loop < AddEntry.Count; loop++)
            {
                ColID = AddEntry[loop].ColID;
                TalvoLix.DBDATA_TYPES Type = this.Tables[(int) TableNum].Columns[ColID].DataTypeEnum;
                ValueString = AddEntry[loop].ValueString;
                if (Type == TalvoLix.DBDATA_TYPES.STRING)
                {
                    command.Parameters.AddWithValue("@p" + Convert.ToString(loop), ValueString ?? "");
                }
                else
                {
                    command.Parameters.AddWithValue("@p" + Convert.ToString(loop), ValueString);
                }
            }
            try
            {
                this.DBConn.Open();
                command.ExecuteNonQuery();
                this.DBConn.Close();
            }
            catch (SystemException e)
            {
                this.DBConn.Close();
                command.Dispose();
                // The printed message holds the full query text ahead of the exception.
                this.DBerror(Query + e.ToString(), -1);
                return false;
            }
            command.Dispose();
            return ok;
        }

        /// <summary>
        /// Returns one inner list per row, each holding ColsInUse entries of column slot, data type
        /// and value as text. The query is SELECT * plus an optional caller Filter, an optional
        /// timeadded range, an optional ORDER BY and an optional LIMIT. A zero StartTime, EndTime
        /// or LimitEntries leaves that part out, and failed tries are repeated after about two
        /// seconds.
        /// </summary>
        public List<List<TalvoLix.DBListEntry>> ReadDatabaseReturnList(TalvoLix.DBTABNUM TableNum, string Filter, uint StartTime, uint EndTime, QuameRix.DBORDER_TYPE Orderby, int OrderColumn, int LimitEntries)
        {
            bool readOK = true;
            int ColId;
            List<List<TalvoLix.DBListEntry>> ReturnList = new List<List<TalvoLix.DBListEntry>>();
            int retryloop;
            for (retryloop = 0; retryloop < MAX_DBOPEN_ATTEMPTS; retryloop++)
            {
                readOK = true;
                // The list is rebuilt at the start of each try, so rows from a failed try never
                // mix with those of a later one.
                ReturnList = new List<List<TalvoLix.DBListEntry>>();
                string TableName = this.Tables[(int) TableNum].Name;
                string TimeFilter = "";
                // The range uses the TIMEADDED slot number from the main layout, looked up among
                // TableNum's columns. For main, StartTime 1000 and EndTime 2000 give " timeadded
                // >= 1000 and timeadded <= 2000"; EndTime alone gives " timeadded <= 2000".
                if (StartTime != 0)
                {
                    TimeFilter = this.AddValueToDBQuery(TimeFilter, TableNum, (int) TalvoLix.MAIN_DBID.TIMEADDED, (int) StartTime, TalvoLix.DB_COMPARE.GREATER_THAN_OR_EQUAL, true);
                    if (EndTime != 0)
                    {
                        TimeFilter = this.AddValueToDBQuery(TimeFilter, TableNum, (int) TalvoLix.MAIN_DBID.TIMEADDED, (int) EndTime, TalvoLix.DB_COMPARE.LESS_THAN_OR_EQUAL, false);
                    }
                }
                else if (EndTime != 0)
                {
                    TimeFilter = this.AddValueToDBQuery(TimeFilter, TableNum, (int) TalvoLix.MAIN_DBID.TIMEADDED, (int) EndTime, TalvoLix.DB_COMPARE.LESS_THAN_OR_EQUAL, true);
                }
                string Query = "SELECT * from " + TableName;
                // Filter is appended after the table name as written, so it has to carry its own
                // WHERE, and the time range is joined to it with " and ": "WHERE type = 2" plus a
                // start time gives "SELECT * from main WHERE type = 2 and  timeadded >= 1000".
                // With no Filter, the range gets its own " WHERE ".
                if ((Filter != null) && (Filter != ""))
                {
                    Query = Query + " " + Filter;
                    if (TimeFilter != "")
                    {
                        Query = Query + " and " + TimeFilter;
                    }
                }
                else if (TimeFilter != "")
                {
                    Query = Query + " WHERE " + TimeFilter;
                }
                if (Orderby != QuameRix.DBORDER_TYPE.NO_ORDER)
                {
                    Query = Query + " ORDER BY ";
                    string ColumnName = this.GetColumnName(TableNum, OrderColumn);
                    Query = Query + ColumnName;
                    if (Orderby == QuameRix.DBORDER_TYPE.ASCENDING)
                    {
                        Query = Query + " ASC";
                    }
                    else if (Orderby == QuameRix.DBORDER_TYPE.DESCENDING)
                    {
                        // Descending order adds ID DESC as a second key, so rows with equal values
                        // come highest ID first; ascending order has no second key.
                        Query = Query + " DESC, ID DESC";
                    }
                }
                // LimitEntries 0 means no limit; with 50 the query ends in " LIMIT 50".
                if (LimitEntries != 0)
                {
                    Query = Query + " LIMIT " + Convert.ToString(LimitEntries);
                }
                SQLiteCommand command = new SQLiteCommand(Query, this.DBConn);
                try
                {
                    this.DBConn.Open();
                    SQLiteDataReader rdr = command.ExecuteReader();
                    if ((rdr == null) || rdr.IsClosed)
                    {
                        Console.Write("Reader Error");
                    }
                    while (rdr.Read())
                    {
                        List<TalvoLix.DBListEntry> newlistentry = new List<TalvoLix.DBListEntry>();
                        TalvoLix.DBListEntry entry = new TalvoLix.DBListEntry();
                        // Columns are read by position from 0 to ColsInUse - 1, so the file's
                        // column order has to match the slot order. A table extended by ALTER
                        // TABLE keeps that order only if its columns were added in slot order.
                        int ColsinUse = this.Tables[(int) TableNum].ColsInUse;
                        for (ColId = 0; ColId < ColsinUse; ColId++)
                        {
                            try
                            {
                                TalvoLix.DBDATA_TYPES type = this.Tables[(int) TableNum].Columns[ColId].DataTypeEnum;
                                // Convert.ToString turns a NULL field (DBNull) into the empty
                                // string and a number into its decimal text, so every value comes
                                // back as a string.
                                string ValueString = Convert.ToString(rdr[ColId]);
                                entry.ColID = ColId;
                                entry.DataType = type;
                                entry.ValueString = ValueString;
                                newlistentry.Add(entry);
                            }
                            catch (SystemException)
                            {
                                // A failure on one column skips the rest of that row's columns and
                                // marks the whole try as failed. The partial row is still added,
                                // and the remaining rows are still read before the retry.
                                readOK = false;
                                break;
                            }
                        }
                        ReturnList.Add(newlistentry);
                    }
                    rdr.Close();
                }
                catch (SystemException e)
                {
                    readOK = false;
                    this.DBerror(Query + e.ToString(), -1);
                }
                // The connection is closed and the command disposed on every try, whether or not
                // it succeeded.
                this.DBConn.Close();
                command.Dispose();
                if (readOK)
                {
                    break;
                }
                // Only a failed try gets here; there are at most MAX_DBOPEN_ATTEMPTS tries in
                // total.
                Console.Write("\nRead Failed - try again" + Convert.ToString(retryloop) + " " + DateTime.Now.ToLongTimeString());
                DateTime WaitStart = DateTime.Now;
                TimeSpan duration;
                // Busy-waits until the Seconds part of the elapsed time reaches 2, which blocks
                // the calling thread for about two seconds.
                do
                {
                    duration = DateTime.Now.Subtract(WaitStart);
                }
                while (duration.Seconds < 2);
            }
            // After the loop, retryloop is the number of the try that worked, or
            // MAX_DBOPEN_ATTEMPTS when every try failed. In that case the rows from the last try
            // are still returned.
            if (!readOK)
            {
                Console.Write("Still Failed");
            }
            else if (retryloop != 0)
            {
                Console.Write("Worked After retry " + Convert.ToString(retryloop) + " " + DateTime.Now.ToLongTimeString());
            }
            return ReturnList;
        }

        /// <summary>
        /// Deletes by ID with the id bound as a parameter, so IDString is passed as a value instead
        /// of being spliced into the SQL. An id that matches no row deletes nothing and still
        /// returns true.
        /// </summary>
        public bool DeleteDBSingleEntry(TalvoLix.DBTABNUM TableNum, string IDString)
        {
            string TableName = this.Tables[(int) TableNum].Name;
            string Query = "DELETE FROM " + TableName + " WHERE ID = @id";
            SQLiteCommand command = new SQLiteCommand(Query, this.DBConn);
            command.Parameters.AddWithValue("@id", IDString);
            try
            {
                this.DBConn.Open();
                command.ExecuteNonQuery();
                this.DBConn.Close();
            }
            catch (SystemException e)
            {
                this.DBConn.Close();
                command.Dispose();
                this.DBerror(Query + e.ToString(), -1);
                return false;
            }
            command.Dispose();
            return true;
        }

        /// <summary>
        /// Filter is appended after the table name unchanged and has to include its own WHERE; an
        /// empty Filter leaves "DELETE FROM name " and removes every row. The result says only
        /// whether the statement threw, not how many rows were deleted.
        /// </summary>
        public bool DeleteDBEntries(TalvoLix.DBTABNUM TableNum, string Filter)
        {
            string TableName = this.Tables[(int) TableNum].Name;
            string Query = "DELETE FROM " + TableName + " " + Filter;
            SQLiteCommand command = new SQLiteCommand(Query, this.DBConn);
            try
            {
                this.DBConn.Open();
                command.ExecuteNonQuery();
                this.DBConn.Close();
            }
            catch (SystemException e)
            {
                this.DBConn.Close();
                command.Dispose();
                this.DBerror(Query + e.ToString(), -1);
                return false;
            }
            command.Dispose();
            return true;
        }

        /// <summary>
        /// Deletes rows whose timeadded is more than SecondsAgo seconds before now. With NowTime
        /// 10000 and SecondsAgo 3600, the filter is "WHERE timeadded &lt; 6400". The subtraction is
        /// on uint, so in the default unchecked context a SecondsAgo larger than NowTime wraps to a
        /// value near uint.MaxValue, and the filter then covers every stored time.
        /// </summary>
        public bool CleanOldEntriesDB(TalvoLix.DBTABNUM TableNum, uint SecondsAgo)
        {
            uint NowTime = this.LibTimeNow();
            uint OldTime = NowTime - SecondsAgo;
            string Filter = "WHERE timeadded < ";
            Filter += OldTime.ToString();
            return this.DeleteDBEntries(TableNum, Filter);
        }

        /// <summary>
        /// Seconds since the epoch for the current UTC time, cut to whole seconds; this is the
        /// value written to timeadded and timeedited.
        /// </summary>
        public uint LibTimeNow()
        {
            DateTime dtNow = DateTime.UtcNow;
            return this.ConvertToLibTime(dtNow);
        }

        /// <summary>
        /// The milliseconds are cast to long and divided by 1000, which drops the fraction: 90999
        /// ms after the epoch gives 90. The final cast to uint means a time before the epoch, whose
        /// count is negative, wraps instead of failing.
        /// </summary>
        public uint ConvertToLibTime(DateTime Time)
        {
            return (uint) (((long) (Time - this.Jan1St1970).TotalMilliseconds) / 1000L);
        }

        /// <summary>
        /// Reverses ConvertToLibTime and then converts the result to the machine's local zone: 90
        /// gives the instant 90 seconds past the epoch, expressed in local time. Fractions dropped
        /// by ConvertToLibTime are not restored.
        /// </summary>
        public DateTime ConvertLibTimeToDateTime(uint LibTime)
        {
            DateTime converted = this.Jan1St1970;
            converted = converted.AddSeconds(LibTime);
            converted = converted.ToLocalTime();
            return converted;
        }

        /// <summary>
        /// Linear search that compares the low byte of ColId with each list entry; because of the
        /// cast, 257 matches an entry of 1. An empty list gives false.
        /// </summary>
        private bool ColIdInList(int ColId, List<byte> list)
        {
            for (int loop = 0; loop < list.Count; loop++)
            {
                if (list[loop] == ((byte) ColId))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Values follow declaration order from 0: START is 0, END 1 and REFRESH 2.
        /// </summary>
        public enum DBENTRY_SUBTYPE
        {
            START,
            END,
            REFRESH
        }

        /// <summary>
        /// Declaration order fixes the values from NO_ENTRY 0 to SYSTEM 7, and NUM_DBENTRY_TYPES is
        /// 8, the count of the names before it; it stays equal to that count only while it is kept
        /// last.
        /// </summary>
        public enum DBENTRY_TYPE
        {
            NO_ENTRY,
            ALARM,
            MOVEMENT,
            LIVE,
            PLAY,
            COPY,
            INCIDENT,
            SYSTEM,
            NUM_DBENTRY_TYPES
        }

        /// <summary>
        /// One column definition. Type, DefaultValue and Additional are raw SQL fragments pasted
        /// into CREATE TABLE and ALTER TABLE. DataTypeEnum decides how insert and update parameters
        /// are filled and is copied into each value read back.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct ColumnEntry
        {
            public string Name;
            public string Type;
            public string DefaultValue;
            public string Additional;
            public TalvoLix.DBDATA_TYPES DataTypeEnum;
        }

        /// <summary>
        /// Bookkeeping for this database's connection. In the methods shown, Attempts goes up once
        /// per connect call and is printed by DBerror, and LoadedOK is cleared by
        /// CloseConnectionToDataBase and set after a test open passes.
        /// </summary>
        public struct DBACCESSTYPE
        {
            public int Attempts;
            public int RetryTime;
            public bool LoadedOK;
            public bool Check;
            public bool ReadSequenceEtc;
            public int SecsSinceCheckOpen;
            public int SecsSinceStoreRunning;
            public int SecsSinceArchive;
        }

        /// <summary>
        /// One table's schema: its SQL name, how many columns the reader fetches per row, and a
        /// fixed array of MAX_DB_COLUMNS column definitions.
        /// </summary>
        public class Table
        {
            public string Name;
            public int ColsInUse;
            public db.ColumnEntry[] Columns;

            /// <summary>
            /// The array holds MAX_DB_COLUMNS default ColumnEntry values whose strings are null;
            /// InitDBTableDetails blanks each Name to "" before filling the slots it uses.
            /// </summary>
            public Table()
            {
                this.Name = "";
                this.Columns = new db.ColumnEntry[MAX_DB_COLUMNS];
            }
        }
    }
}
