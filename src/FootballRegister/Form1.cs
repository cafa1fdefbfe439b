/*
 * Runs the team registration window. Each chosen database file gets a Detail entry that holds its
 * Database object, a grid, a title label, the age groups and teams read from it, and maps from
 * grid column to group. OpenDatabase connects and calls ScaleDatagrids, which lays out one grid
 * per database and fills it through ShowDataInGrid. Clicking a cell opens AddEditTeam for a new or
 * existing team and then refills that grid. When the send box is ticked, each change is stored in
 * a static notification, and a forms timer steps a state machine that delays, sends one UDP packet
 * and then holds off before it returns to idle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.Drawing;

using ObviLio;

using FootballNetwork.Header;
using Football;

using System.Drawing.Imaging;

namespace FootballRegister
    {
    public partial class Form1 : Form
        {
        //constructor - and deconstructor
        public static int TodayAsDayOffset = 0;

        /// <summary>
        /// Static list with one entry per open database. An entry's index here is also the Name
        /// given to its grid, and both grid handlers parse that name back to find the entry.
        /// </summary>
        public static List<Detail> Details = new List<Detail>();

        /// <summary>
        /// Set while ScaleDatagrids runs, so DGrid_CellClick ignores clicks raised while grids are
        /// being laid out and refilled.
        /// </summary>
        private bool ShowingGrid;
        private TEAM_NUMBERS TeamNumbers;
        private System.Windows.Forms.Timer aFormsTimer;

        /// <summary>
        /// Day zero for every day number stored with a team; TodayAsDayOffset counts whole days
        /// from this point.
        /// </summary>
        DateTime OpenDay = new DateTime(2016, 3, 17,  0, 0, 0);
        public Form1()
            {
            InitializeComponent();
            }

        private void Form1_Load(object sender, EventArgs e)
            {
            // Whole days since OpenDay, cut down by the int cast, so 40.7 days gives 40. New teams
            // take this value as their day fields, and the overdue test and the "Days" text
            // compare against it.
            TodayAsDayOffset = (int) (DateTime.Now - OpenDay).TotalDays;
            // Binds the listening UDP socket before any notification can be sent, because
            // SendPacket reuses DLinkudp and DLinkgroupEP from that bind.
            CheckListenSlave();
            //Timer
            aFormsTimer = new System.Windows.Forms.Timer();
            // Forms timer ticks run on the UI thread, so MainFormLoop can show and hide the
            // waiting form directly.
            aFormsTimer.Tick += new EventHandler(timer_Tick_DisplayThread);
            aFormsTimer.Interval = 10; // in ms. 
            aFormsTimer.Enabled = true;
            }

        private void DBBut_Click(object sender, EventArgs e)
            {
            OpenFileDialog FileDialog = new OpenFileDialog();

            // The dialog lets the user pick several files at once. Because CheckFileExists is off,
            // a name typed for a file that does not exist is also accepted, and the connect call
            // then reports NEW_DB_CREATED.
            FileDialog.Filter = "s3db files (*.s3db)|*.s3db|All files (*.*)|*.*";
            FileDialog.FilterIndex = 1;
            FileDialog.Multiselect = true;
            FileDialog.Title = "Choose Database to Open or Set Name of new one";
            FileDialog.CheckFileExists = false;
            
            if(FileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                // The loading form stays up while every chosen file is opened in turn, and is
                // closed after the loop.
                LoadingDBForm LoadForm = new LoadingDBForm() ;
                LoadForm.Show();
                LoadForm.BringToFront();

                foreach(string FileName in FileDialog.FileNames)
                    {
                    OpenDatabase(FileName, true);
                    }
                LoadForm.Close();
                }
            }

// Loads and opens Database|
        void OpenDatabase( string Name, bool LocalDB)
            {
            // Each call appends a new Detail, so opening the same file twice gives two entries and
            // two grids.
            Detail NewDB = new Detail();

            NewDB.DbName = Name;
            // The entry is added before connecting. It gets a grid unless the open, create or
            // upgrade fails, when it is taken out again so no query runs against that file.
            Details.Add(NewDB);
            // Index of the entry just added. It is always the last one, so an error path can
            // remove it by this index without disturbing the other grids' names.
            int NumDB = Details.Count()-1;
            // The status picks the path: the three success statuses and any unlisted value fall
            // through to layout, while each of the three error statuses removes the entry, shows a
            // message and returns.
            switch(Details[NumDB].Database.ConnectDBUpgradeAndLoad("FootballDB", Name, LocalDB))
                {
                case(TalvoLix.DBOPEN_STATUS.NEW_DB_CREATED):
                    //Created New Database
                    break;
                case(TalvoLix.DBOPEN_STATUS.DB_UPGRADED_OK):
                    //Upgraded
                    break;
                case(TalvoLix.DBOPEN_STATUS.DB_UPGRADE_ERROR):
                    //Error
                    Details.RemoveAt(NumDB);
                    MessageBox.Show("Error Upgrading Database " + Name, "Database Error", MessageBoxButtons.OK);
                    return;
                case(TalvoLix.DBOPEN_STATUS.DB_OPENED_OK):
                    //Opened Okay
                    break;
                case(TalvoLix.DBOPEN_STATUS.DB_CREATE_ERROR):
                    //Error
                    Details.RemoveAt(NumDB);
                    MessageBox.Show("Error Creating Database " + Name, "Database Error", MessageBoxButtons.OK);
                    return;
                case(TalvoLix.DBOPEN_STATUS.DB_OPEN_ERROR):
                    //Error
                    Details.RemoveAt(NumDB);
                    MessageBox.Show("Error Opening Database " + Name, "Database Error", MessageBoxButtons.OK);
                    return;
                default:
                    break;
                }
            // Lays out every grid without a rescale, so only grids not yet added to the form are
            // filled from their databases; grids already shown keep their rows.
            ScaleDatagrids(false);
            }

        //******************
        List<List<TalvoLix.DBListEntry>> GenericDBQuery(int WhichDB, int Table, string Filter)
            {
            // Reads the rows of the given table that match Filter, with NO_ORDER. Each inner list
            // is one row, indexed by the TalvoLix column enums.
            return Details[WhichDB].Database.ReadDatabaseReturnList ( (TalvoLix.DBTABNUM) Table, Filter, 0, 0, QuameRix.DBORDER_TYPE.NO_ORDER, 0 ,0);
            }
        
        public static int TeamsTableNum(int Age, int Group)
            {
            // Each age owns MAX_GROUPS_PER_AGE consecutive team tables from TEAMS_START on. With 4
            // groups per age, Age 2 Group 1 gives index 9, so the table is TEAMS_START + 9. Group
            // must stay below that maximum, or it lands in the next age's tables.
            int DBIndex = (Age * (int) TalvoLix.NUM_TABLES.MAX_GROUPS_PER_AGE) + Group;

            return ((int) TalvoLix.DBTABNUM.TEAMS_START + DBIndex);
            }

        List<List<TalvoLix.DBListEntry>> GetAgeGroups(int WhichDB)
            {
            // An empty filter reads every age group row of the chosen database.
            return (GenericDBQuery(WhichDB, (int) TalvoLix.DBTABNUM.AGE_GROUPS, ""));
            }

        //*********************************
        void ScaleDatagrids(bool Rescale)
            {
            // Gaps: 10 pixels at the sides and 30 above each grid; the 30-pixel gap also holds the
            // grid's title label.
            int Separation = 10;
            int SeparationHeight = 30;
            int NumDatabases = Details.Count();
            // Stays true for the whole pass, which blocks clicks raised while grids are refilled.
            ShowingGrid = true;
            Size ClientSize = this.ClientSize;

            // There are no grids to place, or the window is minimized with zero height, so nothing
            // is laid out.
            if ( NumDatabases == 0 || ClientSize.Height == 0)
                {
                return;
                }

            Point BelowDBBut = DBBut.Location;
            // The first grid starts 30 pixels below the Choose DB button and 10 pixels from the
            // left edge.
            BelowDBBut.Y += DBBut.Height + SeparationHeight;
            BelowDBBut.X = Separation;

            // The height left below the first grid's top, less one 30-pixel gap per grid, is
            // shared evenly. Example: client height 508, with the button at y 12 and height 23,
            // gives a top of 65; with 2 databases, (508 - 65 - 30 - 30) / 2 = 191 pixels each.
            int DatagridHeight = (ClientSize.Height - BelowDBBut.Y - ((SeparationHeight) * (NumDatabases-1)) - SeparationHeight)/NumDatabases;
            int DatagridWidth = ClientSize.Width - (2 * Separation);

            for(int Database = 0 ; Database < NumDatabases ; Database++)
                {
                Details[Database].DGrid.Height = DatagridHeight;
                Details[Database].DGrid.Width = DatagridWidth;
                Details[Database].DGrid.Location = BelowDBBut;
                Details[Database].DGrid.Visible = true;
                // The grid's name is its index in Details, which the click and formatting handlers
                // parse to find their entry. Entries are only removed before their grid is added,
                // so the names stay in step with the list.
                Details[Database].DGrid.Name = System.Convert.ToString(Database);

                Point BelowDBGrid = BelowDBBut;

                // The label sits its own height plus 2 pixels above the grid, inside the gap.
                BelowDBGrid.Y -= Details[Database].Lab.Height + 2;
                Details[Database].Lab.Font = new Font("Arial", 12.0F, FontStyle.Regular);
                Details[Database].Lab.Width = 500;
                // The title is the file name, taken as the part after the last directory separator.
                string[] WhichName = Details[Database].DbName.Split(System.IO.Path.DirectorySeparatorChar);
                string Title = WhichName[(WhichName.Length -1)];

                Details[Database].Lab.Text = Title;
                Details[Database].Lab.Location = BelowDBGrid;


                // Handlers and controls are attached only on a grid's first layout, so later
                // resizes do not subscribe the handlers twice or add the controls again.
                bool AddedDGrid = Details[Database].AddedDGrid;

                if(!AddedDGrid)
                    {
                    Details[Database].DGrid.CellClick += new DataGridViewCellEventHandler ( DGrid_CellClick );
                    Details[Database].DGrid.CellFormatting += new DataGridViewCellFormattingEventHandler ( DGrid_CellFormatting );
                    Details[Database].AddedDGrid = true;
                    Controls.Add(Details[Database].DGrid);
                    Controls.Add(Details[Database].Lab);
                    }

                // Moves down past this grid and its gap, to the top of the next grid.
                BelowDBBut.Y += DatagridHeight + SeparationHeight;

                // A grid is refilled from its database on every resize pass, or the first time it
                // is shown.
                if(Rescale || !AddedDGrid)
                   {
                   ShowDataInGrid(Database);
                   }
                }
            ShowingGrid = false;
            }
        
        void DGrid_CellClick(object sender, DataGridViewCellEventArgs e)
            {
            if(ShowingGrid)
                {
                return;
                }
            // The grid's name is its Details index. A name that is not a number leaves -1, and the
            // click is dropped.
            string DrawingName = ((DataGridView)sender).Name;
            int DrawIndex = -1;

            try
                {
                DrawIndex = System.Convert.ToInt32(DrawingName);
                }
            catch
                {
                }

            if(DrawIndex == -1)
                {
                return;
                }

            int DgColumn = e.ColumnIndex;
            int DgRow = e.RowIndex;
            int Age;
            int Group;

            // Header clicks have row -1 and are ignored. The column maps that ShowDataInGrid fills
            // turn the column into an age position and a group number.
            if(DgRow >= 0)
                {
                Age = Details[DrawIndex].ColumnToAge[DgColumn];
                Group = Details[DrawIndex].ColumnToGroup[DgColumn];
                int EntryToEdit = DgRow;

                //if newly required entry, add a new Team
                if(EntryToEdit >= Details[DrawIndex].AgeGroups[Age].Groups[Group].Teams.Count())
                    {
                    System.Console.Write("Add Team");
                    // A new team gets today for both day fields, so once saved it shows 0 days
                    // since last emailed.
                    TEAM Team = new TEAM();
                    Team.DayEntryRX = TodayAsDayOffset;
                    Team.DayEmailed = TodayAsDayOffset;
                    // A new team is always opened with the check-in flag false.
                    AddEditTeam SelectTeamForm = new AddEditTeam(Team, DrawIndex, Age, Group, false);
      
                    SelectTeamForm.StartPosition        = FormStartPosition.CenterParent;
                    DialogResult DRes = SelectTeamForm.ShowDialog();
                    // Disposed here, not left to the finalizer, which under Mono relays out the
                    // main window off the UI thread and crashes.
                    SelectTeamForm.Dispose();

                    // Only an OK result refills the grid and queues a notification. The
                    // notification carries LEAGUE with zero match and scores, and goes out only
                    // when the send box is ticked.
                    if(DRes == System.Windows.Forms.DialogResult.OK)
                        {
                        ShowDataInGrid(DrawIndex);
                        SendResultNotificationSlaves(Age, Group, RESULT_TYPE.LEAGUE, 0, 0, 0);                        
                        }
                    }
                else // edit an existing one
                    {
                    System.Console.Write("Edit Team");
                    TEAM Team = Details[DrawIndex].AgeGroups[Age].Groups[Group].Teams[EntryToEdit];
                    bool Checkin = false;

                    // Check-in is offered only in check-in mode, and only for a team that has
                    // paid, has not arrived, and has a manager name that is neither empty nor the
                    // default placeholder "Manager".
                    if(CheckInBox.Checked && Team.Paid != 0 && Team.Arrived == 0 && Team.ManagerName != "Manager" && Team.ManagerName != "")
                        {
                        Checkin = true;
                        }
                    // The TEAM object held in the in-memory list is handed to the dialog.
                    AddEditTeam SelectTeamForm = new AddEditTeam(Team, DrawIndex, Age, Group, Checkin);
      
                    SelectTeamForm.StartPosition        = FormStartPosition.CenterParent;
                    DialogResult DRes = SelectTeamForm.ShowDialog();
                    SelectTeamForm.Dispose();

                    if(DRes == System.Windows.Forms.DialogResult.OK)
                        {
                        ShowDataInGrid(DrawIndex);
                        SendResultNotificationSlaves(Age, Group, RESULT_TYPE.LEAGUE, 0, 0, 0);
                        }
                    }
                }
            }
        //***************
        void ShowDataInGrid(int WhichDB)
            {
            // Rebuilds this database's age groups and teams from its tables, counts them, then
            // redraws the grid and the three total labels. TotalAgeGroups ends up as the number of
            // groups summed over all ages, which is the column count.
            int TotalAgeGroups = 0;
            int MaxNumTeams = 0;

            // Cleared first, so a refill replaces the in-memory lists instead of appending to
            // them.
            Details[WhichDB].AgeGroups.Clear();

             // First Get Number of entries in DB
            //
            List<List<TalvoLix.DBListEntry>> AgeGroupRows = GetAgeGroups(WhichDB);
                   
            //For each one add to the AgeGroups List
            foreach(List<TalvoLix.DBListEntry> LineEntry in AgeGroupRows)
                {
                // Row fields come back as strings. Convert.ToInt32 throws on a value that is not a
                // number, and nothing here catches it.
                int NumGroups = System.Convert.ToInt32(LineEntry[(int) TalvoLix.AGEGROUPS_DBID.NUM_GROUPS].ValueString);
                string Name = LineEntry[(int) TalvoLix.AGEGROUPS_DBID.NAME].ValueString;
                int DBNum = System.Convert.ToInt32(LineEntry[(int) TalvoLix.AGEGROUPS_DBID.DBNUM].ValueString);

                AGE_GROUP NewGroup = new AGE_GROUP();

                NewGroup.Name       = Name;
                NewGroup.NumGroups  = NumGroups;
                NewGroup.DBNum      = DBNum;
                        
                // and then add number of groups to a list within that
                for(int Entry = 0 ; Entry < NumGroups; Entry++)
                    {
                    GROUP NewSingleGroup = new GROUP();
                    NewGroup.Groups.Add(NewSingleGroup);
                    }
                Details[WhichDB].AgeGroups.Add(NewGroup);

                TotalAgeGroups += NumGroups;
                }

            // This database's counters are reset before counting. The labels later sum the
            // counters over every open database.
            Details[WhichDB].TeamNumbers.Entered            = 0;
            Details[WhichDB].TeamNumbers.NotPaid            = 0;
            Details[WhichDB].TeamNumbers.NotRegistered      = 0;
            

            //Then Get all teams and insert sequentially, for each group
            for( int Age = 0; Age < Details[WhichDB].AgeGroups.Count(); Age++)
                {
                for(int Group = 0; Group < Details[WhichDB].AgeGroups[Age].NumGroups ; Group++)
                    {
                    // Tables are found through the age row's DBNum, while AgeGroups itself is
                    // indexed by the age's position in the query result.
                    int WhichTeamTable = TeamsTableNum(Details[WhichDB].AgeGroups[Age].DBNum, Group);
                    //
                    List<List<TalvoLix.DBListEntry>> TeamRows = GenericDBQuery(WhichDB, WhichTeamTable, "");

                    // MaxNumTeams tracks the largest group in this database, which sets how many
                    // grid rows are drawn.
                    if(TeamRows.Count() > MaxNumTeams)
                        {
                        MaxNumTeams = TeamRows.Count();
                        }

                    foreach(List<TalvoLix.DBListEntry> LineEntry in TeamRows)
                        {
                        string Name             = LineEntry[(int) TalvoLix.TEAMS_DBID.NAME].ValueString;// 1 is order
                        int Id                  = System.Convert.ToInt32(LineEntry[(int) TalvoLix.TEAMS_DBID.ID].ValueString);
                        int Position            = System.Convert.ToInt32(LineEntry[(int) TalvoLix.TEAMS_DBID.POSITION].ValueString); 
                        int Paid                = System.Convert.ToInt32(LineEntry[(int) TalvoLix.TEAMS_DBID.PAID].ValueString);
                        // The CONFIRMED column is read into Arrived, and the DAY_PROMPTED and
                        // NUM_PROMPTS columns into DayEmailed and NumEmails. UpdateTeamDetails
                        // writes them back under the same columns.
                        int Arrived             = System.Convert.ToInt32(LineEntry[(int) TalvoLix.TEAMS_DBID.CONFIRMED].ValueString);
                        string ManagerName      = LineEntry[(int) TalvoLix.TEAMS_DBID.MANAGER_NAME].ValueString;
                        string Mobile           = LineEntry[(int) TalvoLix.TEAMS_DBID.MOBILE].ValueString;
                        string Email            = LineEntry[(int) TalvoLix.TEAMS_DBID.EMAIL].ValueString;
                        string Address          = LineEntry[(int) TalvoLix.TEAMS_DBID.ADDRESS].ValueString;
                        string FANumber         = LineEntry[(int) TalvoLix.TEAMS_DBID.FANUMBER].ValueString;
                        int MessageState        = System.Convert.ToInt32(LineEntry[(int) TalvoLix.TEAMS_DBID.MESSAGE_STATUS].ValueString);
                        int DayEntryRX          = System.Convert.ToInt32(LineEntry[(int) TalvoLix.TEAMS_DBID.DAY_ENTRY_RX].ValueString);
                        int DayEmailed          = System.Convert.ToInt32(LineEntry[(int) TalvoLix.TEAMS_DBID.DAY_PROMPTED].ValueString);
                        int NumEmails           = System.Convert.ToInt32(LineEntry[(int) TalvoLix.TEAMS_DBID.NUM_PROMPTS].ValueString);
                    

                        TEAM NewTeam        = new TEAM();
                        NewTeam.DBId        = Id;
                        NewTeam.Name        = Name;
                        NewTeam.ManagerName = ManagerName;
                        NewTeam.Email       = Email;
                        NewTeam.Address     = Address;
                        NewTeam.FANumber    = FANumber;
                        NewTeam.PhoneNum    = Mobile;
                        NewTeam.Paid        = Paid;
                        NewTeam.Arrived     = Arrived;
                        NewTeam.MessageState= (MESSAGE_STATE) MessageState;
                        NewTeam.DayEntryRX  = DayEntryRX;
                        NewTeam.DayEmailed  = DayEmailed;
                        NewTeam.NumEmails   = NumEmails;

                        // Teams keep the order in which the table returned them. That order
                        // becomes their row in the grid, so a row index selects a team in both
                        // grid handlers.
                        Details[WhichDB].AgeGroups[Age].Groups[Group].Teams.Add(NewTeam);
                        Details[WhichDB].TeamNumbers.Entered++;
                        // A team counts as not paid when Paid is 0 and as not registered when
                        // Arrived is 0; any other value counts as done.
                        if(Paid == 0)
                            {
                            Details[WhichDB].TeamNumbers.NotPaid++;
                            }
                        if(Arrived == 0)
                            {
                            Details[WhichDB].TeamNumbers.NotRegistered++;
                            }

                        }
                    }
                }

            //Display Datagrid from this
            DataGridView DGrid = Details[WhichDB].DGrid;
            // Old rows are dropped before the column count is changed.
            DGrid.Rows.Clear();

            int NumColumns = TotalAgeGroups;

            String[] RowValues = new String[NumColumns];
            // A database with no age groups yet has no columns, and shows an empty grid.
            int Width = DGrid.Width/Math.Max(NumColumns, 1);
            
            DGrid.ColumnCount = NumColumns;
            int Cell = 0;
            //Set the headers
            for(int Age = 0; Age < Details[WhichDB].AgeGroups.Count() ; Age++)
                {
                for(int Group = 0; Group < Details[WhichDB].AgeGroups[Age].NumGroups ; Group++)
                    {
                    // Groups are numbered from 1 in headers, so an age named X with 2 groups gives
                    // the headers "X Group 1" and "X Group 2".
                    string Header = Details[WhichDB].AgeGroups[Age].Name + " Group " + System.Convert.ToString(Group+1);
                    DGrid.Columns[Cell++].Name = Header;
                    }
                }

            // Every column gets an equal share of the width and cannot be sorted. Sorting would
            // move rows away from the team index that the handlers read from the row number.
            for(int Column = 0; Column < NumColumns ; Column++)
                {
                DGrid.Columns[Column].Width = Width;
                DGrid.Columns[Column].SortMode = DataGridViewColumnSortMode.NotSortable;
                }
            if(NumColumns > 0)
                {
                // The last column fills any width left over after the integer division.
                DGrid.Columns[NumColumns-1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                }
            DGrid.ScrollBars = ScrollBars.Vertical;
            DGrid.RowHeadersVisible = false;
            //
            //Loop Through Column.
            bool AddedRow = false;
            
            //Loop through this structure to get data for rows
            Details[WhichDB].ColumnToAge.Clear();
            Details[WhichDB].ColumnToGroup.Clear();

            if(MaxNumTeams == 0 && NumColumns > 0)
                {
                MaxNumTeams = 1;
                }

            // MaxNumTeams holds the largest team count of any group, so it sets the row count.
            // Where there are columns it is forced to at least 1 so this loop runs once, because
            // ColumnToAge and ColumnToGroup are filled only when Entry is 0. Both click and
            // formatting handlers index those lists by column.
            for(int Entry = 0; Entry < MaxNumTeams; Entry++)
                {
                Cell = 0;
                for(int Age = 0; Age < Details[WhichDB].AgeGroups.Count() ; Age++)
                    {
                    for(int Group = 0; Group < Details[WhichDB].AgeGroups[Age].NumGroups ; Group++)
                        {
                        if(Entry == 0)
                            {
                            Details[WhichDB].ColumnToAge.Add(Age);
                            Details[WhichDB].ColumnToGroup.Add(Group);
                            }
                        // A group with fewer teams than this row shows "No Teams yet.." in the
                        // first row and a blank in later rows.
                        if(Entry >= Details[WhichDB].AgeGroups[Age].Groups[Group].Teams.Count())
                            {
                            if(Entry == 0)
                                {
                                RowValues[Cell++] = "No Teams yet..";
                                }
                            else
                                RowValues[Cell++] = " "; 
                            continue;
                            }
                        string TeamEntry = Details[WhichDB].AgeGroups[Age].Groups[Group].Teams[Entry].Name;
                        // An unpaid team shows the days since it was last emailed and its email
                        // count. With today 30, DayEmailed 21 and NumEmails 2, the cell reads
                        // "Name (9 Days, 2 Emails)".
                        if(Details[WhichDB].AgeGroups[Age].Groups[Group].Teams[Entry].Paid == 0)
                            {
                            int Diff = TodayAsDayOffset - Details[WhichDB].AgeGroups[Age].Groups[Group].Teams[Entry].DayEmailed;
                            TeamEntry += " (" + System.Convert.ToString(Diff) + " Days, ";

                            int NumEmails = Details[WhichDB].AgeGroups[Age].Groups[Group].Teams[Entry].NumEmails;
                            TeamEntry += System.Convert.ToString(NumEmails) + " Emails)";
                            }
                        RowValues[Cell++] = TeamEntry;
                        }
                    }
                // RowValues holds one value per column, in header order, and is refilled for each
                // row.
                DGrid.Rows.Add(RowValues);
                AddedRow = true;
                }

            if(!AddedRow && NumColumns > 0)
                {
                //Add one empty row just so it looks nice
                for(int Entry = 0 ; Entry < NumColumns ; Entry++)
                    {
                    RowValues[Entry] = " ";
                    }
                DGrid.Rows.Add(RowValues);
                }

            DGrid.ClearSelection();

            //Update values displayed on to tell us how many of what..

            
            int NumEntries = 0;
            int NumNotPaid = 0;
            int NumNotRegistered = 0;

            // The totals cover every open database, not just the one refilled.
            for(int Database = 0; Database < Details.Count() ; Database++)
                {
                NumEntries += Details[Database].TeamNumbers.Entered; 
                NumNotPaid += Details[Database].TeamNumbers.NotPaid;
                NumNotRegistered += Details[Database].TeamNumbers.NotRegistered;
                }
            EnteredLabel.Text           = AddNumToLabel(EnteredLabel, NumEntries);
            NotPaidLabel.Text           = AddNumToLabel(NotPaidLabel, NumNotPaid);
            NotRegisteredLabel.Text     = AddNumToLabel(NotRegisteredLabel, NumNotRegistered);
            }

        string AddNumToLabel(Label Lab, int Value)
            {
            // Keeps the text before the first colon and appends the new count, so "Teams Entered:
            // 5" becomes "Teams Entered: 7". A label with no colon keeps its whole text as the
            // prefix.
            string[] Splits = Lab.Text.Split(':');

            return (Splits[0] + ": " + System.Convert.ToString(Value));
            }

        /// <summary>
        /// Indexes into COLOURS, so the order must match that list: Red, Black, OrangeRed, Orange,
        /// LightGoldenrodYellow, LightGreen.
        /// </summary>
        public enum COLOUR_INDEX
            {
            REMOVE = 0,
            EMAIL_NEEDED,
            OVERDUE,
            NOT_PAID_COLOUR,
            PAID_COLOUR,
            ARRIVED_COLOUR
            };

        /// <summary>
        /// An unpaid team is overdue once more than DAYS_BEFORE_PROMPT days have passed since it
        /// was last emailed, and turns red once it has also had more than MAX_NUM_PROMPTS emails.
        /// </summary>
        public int DAYS_BEFORE_PROMPT   = 7;
        public int MAX_NUM_PROMPTS      = 3;


        public List<Color> COLOURS = new List<Color>
            {
            Color.Red,
            Color.Black,
            Color.OrangeRed,
            Color.Orange,
            Color.LightGoldenrodYellow,
            Color.LightGreen
            };

        /// <summary>
        /// Colours each team cell from its state, with the tests applied in order: message state
        /// first, then payment and the overdue checks, then arrival.
        /// </summary>
        void DGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
            {
            string DrawingName = ((DataGridView)sender).Name;
            int DrawIndex = -1;

            try
                {
                DrawIndex = System.Convert.ToInt32(DrawingName);
                }
            catch
                {
                }
            
            if(DrawIndex == -1)
                {
                return;
                }
            
            int DgRow = e.RowIndex;
            int DgColumn = e.ColumnIndex;

            // Header cells have negative indices and keep their default look.
            if(DgRow < 0 || DgColumn < 0)
                {
                return;
                }
            int Age = Details[DrawIndex].ColumnToAge[DgColumn];
            int Group = Details[DrawIndex].ColumnToGroup[DgColumn];

            int EntryToEdit = DgRow;

            // Placeholder cells below a group's last team keep the default style.
            if(EntryToEdit >= Details[DrawIndex].AgeGroups[Age].Groups[Group].Teams.Count())
                {
                return;
                }
            System.Console.Write("Edit Team");
            TEAM CurrentEntry = Details[DrawIndex].AgeGroups[Age].Groups[Group].Teams[EntryToEdit];

            Color WhichColour = Color.White;

            // If confirmed but not Paid, then If Payment Received or Nothing Sent
            // else If confirmed and paid, then type of message & date decides how important it is
            if((CurrentEntry.MessageState == MESSAGE_STATE.RECEIVED_ENTRY)  || (CurrentEntry.MessageState == MESSAGE_STATE.PAYMENT_RECEIVED))
                {
                // A received entry or a received payment shows black with white text, whatever the
                // team's payment or arrival values are.
                WhichColour = COLOURS[(int) COLOUR_INDEX.EMAIL_NEEDED];
                e.CellStyle.ForeColor = Color.White;
                }
            else if(CurrentEntry.Paid == 0)
                {
                // With DAYS_BEFORE_PROMPT 7 and MAX_NUM_PROMPTS 3: 8 days and 3 emails gives
                // OrangeRed, 8 days and 4 emails gives Red, and exactly 7 days still gives Orange,
                // because both tests are strictly greater.
                if((TodayAsDayOffset - CurrentEntry.DayEmailed) > DAYS_BEFORE_PROMPT)
                    {
                    if(CurrentEntry.NumEmails > MAX_NUM_PROMPTS)
                        {
                        WhichColour = COLOURS[(int) COLOUR_INDEX.REMOVE];
                        }
                    else
                        {
                        WhichColour = COLOURS[(int) COLOUR_INDEX.OVERDUE];
                        }
                    }
                else
                    {
                    WhichColour = COLOURS[(int) COLOUR_INDEX.NOT_PAID_COLOUR];
                    }
                }
            else if(CurrentEntry.Arrived == 0)
                {
                // Paid but not arrived shows pale yellow; paid and arrived shows light green.
                WhichColour = COLOURS[(int) COLOUR_INDEX.PAID_COLOUR];
                }
            else
                {
                WhichColour = COLOURS[(int) COLOUR_INDEX.ARRIVED_COLOUR];
                }

            // Outside the email-needed case only the back colour is set, so the text keeps the
            // grid's default colour.
            e.CellStyle.BackColor = WhichColour;
            }

        /// <summary>
        /// Every resize lays out and refills all grids from their databases.
        /// </summary>
        void Form1_SizeChanged(object sender, EventArgs e)
            {
            ScaleDatagrids(true);
            }

        //

        /*------------------------------------------------------  GENERIC CONTROL FUNCTIONS -----------------------------------------*/

        public static bool UpdateTeamDetails(  int WhichDB, int Table,  string Name,    int Confirmed, int WhichId, int Paid, string Manager, string Mobile, string Email, string Address, string FANumber, int MessageStatus, int DayEntryRX, int DayPrompted, int NumPrompts)
            {
            // Builds one column entry per team field and writes them to the given team table: an
            // update of row WhichId when it is not -1, otherwise an insert. Returns the status of
            // whichever call ran.
            bool Status = true;
            TalvoLix.DBListEntry ListEntry;
            // Twelve fields are written. The ID and POSITION columns are not among them; the row
            // to update is chosen by WhichId.
            ListEntry = new TalvoLix.DBListEntry();

            List<TalvoLix.DBListEntry> TeamDetails = new List<TalvoLix.DBListEntry>();

            ListEntry.ColID         =  (int) TalvoLix.TEAMS_DBID.NAME;//column
            ListEntry.ValueString   =  Name;//string
            TeamDetails.Add(ListEntry);

            // Confirmed goes to the CONFIRMED column, which ShowDataInGrid reads back as Arrived.
            ListEntry.ColID         =  (int) TalvoLix.TEAMS_DBID.CONFIRMED;//column
            ListEntry.ValueString   =  System.Convert.ToString(Confirmed);//string
            TeamDetails.Add(ListEntry);

            ListEntry.ColID         =  (int) TalvoLix.TEAMS_DBID.PAID;//column
            ListEntry.ValueString   =  System.Convert.ToString(Paid);//string
            TeamDetails.Add(ListEntry);

            ListEntry.ColID         =  (int) TalvoLix.TEAMS_DBID.MANAGER_NAME;//column
            ListEntry.ValueString   =  Manager;//string
            TeamDetails.Add(ListEntry);

            ListEntry.ColID         =  (int) TalvoLix.TEAMS_DBID.MOBILE;//column
            ListEntry.ValueString   =  Mobile;//string
            TeamDetails.Add(ListEntry);

            ListEntry.ColID         =  (int) TalvoLix.TEAMS_DBID.EMAIL;//column
            ListEntry.ValueString   =  Email;//string
            TeamDetails.Add(ListEntry);

            ListEntry.ColID         =  (int) TalvoLix.TEAMS_DBID.ADDRESS;//column
            ListEntry.ValueString   =  Address;//string
            TeamDetails.Add(ListEntry);

            ListEntry.ColID         =  (int) TalvoLix.TEAMS_DBID.FANUMBER;//column
            ListEntry.ValueString   =  FANumber;//string
            TeamDetails.Add(ListEntry);

            ListEntry.ColID         =  (int) TalvoLix.TEAMS_DBID.MESSAGE_STATUS;//column
            ListEntry.ValueString   =  System.Convert.ToString(MessageStatus);//string
            TeamDetails.Add(ListEntry);

            ListEntry.ColID         =  (int) TalvoLix.TEAMS_DBID.DAY_ENTRY_RX;//column
            ListEntry.ValueString   =  System.Convert.ToString(DayEntryRX);//string
            TeamDetails.Add(ListEntry);

            ListEntry.ColID         =  (int) TalvoLix.TEAMS_DBID.DAY_PROMPTED;//column
            ListEntry.ValueString   =  System.Convert.ToString(DayPrompted);//string
            TeamDetails.Add(ListEntry);

            ListEntry.ColID         =  (int) TalvoLix.TEAMS_DBID.NUM_PROMPTS;//column
            ListEntry.ValueString   =  System.Convert.ToString(NumPrompts);//string
            TeamDetails.Add(ListEntry);

        // If we've got an Existing DB Id
            if(WhichId != -1)
                {
                Status = Details[WhichDB].Database.UpdateDatabaseEntry ( (TalvoLix.DBTABNUM) Table, TeamDetails ,  WhichId, "" );
                }
            else // Inserting a new One
                {
                Status = Details[WhichDB].Database.InsertIntoDatabase ( (TalvoLix.DBTABNUM) Table, TeamDetails );
                }
            return Status;
            }

        /// <summary>
        /// One age row from the database. ShowDataInGrid adds NumGroups empty entries to Groups,
        /// and DBNum selects this age's team tables through TeamsTableNum.
        /// </summary>
        public class AGE_GROUP
            {
            public string Name;
            public int NumGroups;
            public int DBNum;
            public List<GROUP> Groups = new List<GROUP>();
            }

        public class GROUP
            {
            public List<TEAM> Teams = new List<TEAM>();
            }

        /// <summary>
        /// Stored as an int in the MESSAGE_STATUS column and cast back on load. Only RECEIVED_ENTRY
        /// and PAYMENT_RECEIVED change the cell colour.
        /// </summary>
        public enum MESSAGE_STATE
            {
            RECEIVED_ENTRY = 0,
            SENT_ENTRY_RECEIPT,
            ENTRY_EXPIRED,
            PAYMENT_RECEIVED,
            SENT_PAYMENT_RECEIPT,
            FORMS_SENT,
            NUM_STATES
            }

        /// <summary>
        /// The defaults are placeholders. DBId -1 is the WhichId value that UpdateTeamDetails
        /// treats as an insert, and the check-in test rejects the "Manager" placeholder.
        /// </summary>
        public class TEAM
            {
            public int DBId = -1;
            public string Name = "TeamName";
            public string ManagerName = "Manager";
            public string Email = "Email";
            public string PhoneNum = "Mobile";
            public string Address = "Address";
            public string FANumber = "FA Number";
            public int Paid = 0;
            public int Arrived = 0;
            /// <summary>
            /// The default value is 0, which is RECEIVED_ENTRY, so a team shown with it is coloured
            /// black.
            /// </summary>
            public MESSAGE_STATE MessageState = new MESSAGE_STATE();
            public int DayEntryRX = 0;
            public int DayEmailed = 0;
            public int NumEmails = 0;
            }

        public struct TEAM_NUMBERS
            {
            public int Entered;
            public int NotPaid;
            public int NotRegistered;
            }

        /// <summary>
        /// Holds everything for one open database: the file path, the Database object, the grid and
        /// its title label, the loaded age groups, and the per-database totals.
        /// </summary>
        public class Detail
            {
            public string DbName;
            /// <summary>
            /// Set once the grid's handlers are attached and the grid and label are on the form.
            /// </summary>
            public bool AddedDGrid;
            public TEAM_NUMBERS TeamNumbers;
            public ObviLio.db Database = new ObviLio.db();
            public DataGridView DGrid = new DataGridView();
            public Label Lab = new Label();
            public List<AGE_GROUP> AgeGroups = new List<AGE_GROUP>();
            /// <summary>
            /// ColumnToAge[c] and ColumnToGroup[c] give the age-list position and the group number
            /// shown in column c. Both lists are refilled on each ShowDataInGrid call.
            /// </summary>
            public List<int> ColumnToAge = new List<int>();
            public List<int> ColumnToGroup = new List<int>();
            }

// Database Query etc.
        
        public static bool RemoveTeamFromGroupDB(int WhichDB, int Table, int Id)
            {
            //get Id of table
            string Filter = "WHERE";

            // Builds a filter starting "WHERE" that matches the ID column to Id, then deletes the
            // matching entries from that team table and returns the delete status.
            Filter      = Details[WhichDB].Database.AddValueToDBQuery ( Filter , (TalvoLix.DBTABNUM) Table, (int) TalvoLix.TEAMS_DBID.ID, Id, TalvoLix.DB_COMPARE.EQUAL_TO, true);
            
            return Details[WhichDB].Database.DeleteDBEntries ( (TalvoLix.DBTABNUM) Table  , Filter );
            }

        //****************
        private void ScreenShotBut_Click(object sender, EventArgs e)
            {
            // Capture the entire screen in a bitmap context
            Bitmap bmp = new Bitmap(System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            // Copies the whole primary screen, not just this window, into the bitmap.
            Graphics gfxScreenshot = Graphics.FromImage(bmp);
            gfxScreenshot.CopyFromScreen(System.Windows.Forms.Screen.PrimaryScreen.Bounds.X, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Y, 0, 0, System.Windows.Forms.Screen.PrimaryScreen.Bounds.Size, System.Drawing.CopyPixelOperation.SourceCopy);
            gfxScreenshot.Dispose();

            // Save the bitmap to disk
            SaveFileDialog FileDialog = new SaveFileDialog();

            FileDialog.Filter = "Jpeg files (*.jpg)|*.jpg|All files (*.*)|*.*";
            FileDialog.FilterIndex = 0;
            FileDialog.Title = "Choose filename for ScreenShot";
            FileDialog.CheckFileExists = false;
            
            if(FileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                // The image is saved as JPEG whatever extension the chosen name has.
                bmp.Save(FileDialog.FileName, System.Drawing.Imaging.ImageFormat.Jpeg);
                // Opens the saved image with the default viewer. Mono cannot shell-open a file, so
                // elsewhere xdg-open gets it.
                if(Environment.OSVersion.Platform == PlatformID.Unix) Process.Start("xdg-open", "\"" + FileDialog.FileName + "\"");
                else Process.Start(FileDialog.FileName);
                }
            // The bitmap is disposed whether or not a file name was chosen.
            bmp.Dispose();
            }

        private void label1_Click(object sender, EventArgs e)
            {

            }

        //******************
        public static void SendPacket(CONSTANTS cmd, string IpAddrString, int Port, int AgeGroup, int GroupWithinAge, RESULT_TYPE ResultType, int MatchIndex = 0, int HomeScore = 0, int AwayScore = 0)
            {
            // Builds one datagram in a 1500-byte buffer: the header at offset 0 and, for
            // NOTIFY_RESULT_UPDATE, a RESULT_UPDATE_NOTIFICATION straight after it. Only the bytes
            // used are sent.
            Byte[] SendBuffer = new Byte[1500];
            int StructOffset = 0;
            IntPtr StructPtr;
            int CombinedSize=0;

            // Reuses the shared listening endpoint as the destination by overwriting its address
            // and port, so CheckListenSlave must have created it. IPAddress.Parse throws on text
            // that is not an address, such as a missing NotifyAddress setting.
            DLinkgroupEP.Address        = IPAddress.Parse(IpAddrString);
         
            
	// add header
            GCHandle pinnedData = GCHandle.Alloc(SendBuffer, GCHandleType.Pinned);
            // Reading a struct from the new zeroed buffer gives a header whose fields are all
            // zero; each field is then set below.
            FOOTBALL_HEADER Header = (FOOTBALL_HEADER) Marshal.PtrToStructure(pinnedData.AddrOfPinnedObject(), typeof(FOOTBALL_HEADER));
             
            Header.Marker       = CONSTANTS.FOOTBALL_MARKER_HEADER;
            Header.PackType     = cmd;
            Header.Version      = 1;
            // With Pack 4 and three int-sized fields the header is 12 bytes. The update therefore
            // starts at offset 12 and adds 24 bytes for its six int-sized fields, so 36 bytes are
            // sent.
            CombinedSize       += Marshal.SizeOf(Header); 
            StructOffset       += Marshal.SizeOf(Header); 
             
//Send Result Update
            if(cmd == CONSTANTS.NOTIFY_RESULT_UPDATE)
                {
                GCHandle pinnedData1 = GCHandle.Alloc(SendBuffer, GCHandleType.Pinned);
                RESULT_UPDATE_NOTIFICATION Update = (RESULT_UPDATE_NOTIFICATION) Marshal.PtrToStructure(pinnedData1.AddrOfPinnedObject(), typeof(RESULT_UPDATE_NOTIFICATION));
             
                CombinedSize    += Marshal.SizeOf(Update); 
                Update.AgeIndex = AgeGroup;
                Update.GroupIndex = GroupWithinAge;
                Update.ResultType = ResultType;
                Update.MatchIndex = MatchIndex;
                Update.HomeScore = HomeScore;
                Update.AwayScore = AwayScore;

                // The update is written into the buffer just past the header.
                StructPtr = IntPtr.Add(pinnedData1.AddrOfPinnedObject(), StructOffset);
                Marshal.StructureToPtr(Update, StructPtr, true);
                pinnedData1.Free();
                }
            // The header is written last, into the first 12 bytes, which the update does not
            // touch.
            Marshal.StructureToPtr(Header, pinnedData.AddrOfPinnedObject(), true);
            pinnedData.Free();
            
            DLinkgroupEP.Port  = Port;
            // Sends synchronously through the same UdpClient that listens for packets.
            DLinkudp.Send(SendBuffer, CombinedSize, DLinkgroupEP );
            }
            
        /// <summary>
        /// Carries the socket and endpoint into the async receive callback through AsyncState.
        /// </summary>
        public class UdpState
            {
            public  UdpClient    u;
            public  IPEndPoint   e;
            }

        /// <summary>
        /// Pads str with '\0' characters up to length, then encodes it as ASCII. PadRight does not
        /// shorten a longer string, so the result can be longer than length.
        /// </summary>
        private static byte[] StringToByteArray(string str, int length )
            {
            return System.Text.Encoding.ASCII.GetBytes(str.PadRight(length, '\0'));
            }

        private void MiscGroupBox_Enter(object sender, EventArgs e)
            {

            }

    //DLINK communications
        void CheckListenSlave()
            {
            // Tries up to 10 ports counting up from ListenPort and keeps the first that binds; if
            // 9000 and 9001 are taken, it listens on 9002. If none binds, no receive is started.
            int Count;
            //first try - is there another port we can get?
            for(Count = 0 ; Count < 10 ; Count++)
                {
                try
                    {
                    DLinkgroupEP            = new System.Net.IPEndPoint(IPAddress.Any, ListenPort);
                    DLinkudp                = new System.Net.Sockets.UdpClient ( DLinkgroupEP );
                    DLinkPortUdpState       = new UdpState();
                    DLinkPortUdpState.e     = DLinkgroupEP;
                    DLinkPortUdpState.u     = DLinkudp;

                    // After the bind, the same endpoint object is given the broadcast address;
                    // SendPacket later overwrites its address and port for each send.
                    DLinkgroupEP.Address    = System.Net.IPAddress.Broadcast;
                    DLinkudp.Client.ReceiveBufferSize = 1000000;
                    // The receive callback runs on a thread-pool thread, not on the UI thread.
                    DLinkudp.BeginReceive(new AsyncCallback(DLinkPortReceiveCallback), DLinkPortUdpState);
                    break;
                    }
                catch(Exception)
                    {
                    ListenPort++;
                    continue;
                    }
                }

            }
        //******
        public static void SendResultNotificationSlaves(int AgeGroup, int GroupWithinAge, RESULT_TYPE ResultType, int MatchIndex, int HomeScore, int AwayScore)
            {
            // Does nothing unless the send box is ticked.
            if(!SendNotifications)
                {
                return;
                }
            // Only records the values and restarts the state machine; MainFormLoop sends the
            // packet once DELAY_SEND_MS (2 s) has passed. A call made before then replaces the
            // values and restarts the delay, so only the latest change goes out.
            Notification.Age        = AgeGroup;
            Notification.Group      = GroupWithinAge;
            Notification.ResultType = ResultType;
            Notification.MatchIndex = MatchIndex;
            Notification.HomeScore  = HomeScore;
            Notification.AwayScore  = AwayScore;
            Notification.Timeout    = DateTime.Now.AddMilliseconds(DELAY_SEND_MS);
            SlaveReply              = SLAVE_REPLY.START_WAIT;
            }

        public static void ActuallySendResultNotificationSlaves(DELAYED_NOTIFICATION Notify)
            {
            // The destination is read from the NotifyAddress app setting on every send, and the
            // port is TxPort, set from the port box.
            string SendIpAddress = System.Configuration.ConfigurationManager.AppSettings["NotifyAddress"];

            SendPacket(CONSTANTS.NOTIFY_RESULT_UPDATE, SendIpAddress, TxPort, Notify.Age, Notify.Group, Notify.ResultType, Notify.MatchIndex, Notify.HomeScore, Notify.AwayScore);
            }
        //******
        private static int TxPort = 8000;           
 

        public struct SLAVE_UNIT
            {
            public string IpAddress;
            public int Port;
            }

        private static List<SLAVE_UNIT> Slaves = new List<SLAVE_UNIT>();
        //******
        public enum SLAVE_REPLY
            {
            /// <summary>
            /// States that MainFormLoop steps through in this order; NOT_WAITING means idle.
            /// </summary>
            NOT_WAITING = 0,
            START_WAIT,
            WAIT_SEND,
            WAIT_REPLY,
            GOT_REPLY,
            WAIT_BEFORE_ALLOW_ANOTHER
            }

        /// <summary>
        /// The delay before sending, the wait after sending before moving on, and the hold-off
        /// before returning to idle, all in milliseconds.
        /// </summary>
        const int DELAY_SEND_MS                 = 2000;
        const int REPLY_TIMEOUT_MS              = 5000;
        const int DELAY_ALLOW_AGAIN_MS          = 2000;

        /// <summary>
        /// Timeout serves as the deadline of whichever timed state is current.
        /// </summary>
        public struct DELAYED_NOTIFICATION
            {
            public int Age;
            public int Group;
            public RESULT_TYPE ResultType;
            public int MatchIndex;
            public int HomeScore;
            public int AwayScore;
            public DateTime Timeout;
            };

        /// <summary>
        /// Written by SendResultNotificationSlaves and MainFormLoop; in the calls shown, both run
        /// on the UI thread.
        /// </summary>
        private static DELAYED_NOTIFICATION Notification = new DELAYED_NOTIFICATION();
        private static bool SendNotifications = false;

        private static int ListenPort = 9000;
        public static SLAVE_REPLY SlaveReply = SLAVE_REPLY.NOT_WAITING;

        public static System.Net.Sockets.UdpClient DLinkudp;
        public static System.Net.IPEndPoint DLinkgroupEP;
        static UdpState DLinkPortUdpState;
       
        /// <summary>
        /// Created on first use, then only hidden and shown again.
        /// </summary>
        private static LoadingDBForm UpdatingDB = null;


        private void DLinkPortReceiveCallback(IAsyncResult ar)
            {
            UdpClient u = ((UdpState)(ar.AsyncState)).u;
            IPEndPoint e = ((UdpState)(ar.AsyncState)).e;

            // Stops without re-arming the receive when the client has no socket.
            if(u.Client == null)
                {
                return;
                }
            int Bytes = 0;

            try
                {
                // EndReceive replaces e with the sender's endpoint, which is passed on as the
                // source address and port.
                Byte[] receiveBytes = u.EndReceive(ar, ref e);
                Bytes = receiveBytes.Length;
                string IpAddrString = Convert.ToString(e.Address);
                int Port = e.Port;

                ProcessDLinkRxPacket(receiveBytes, Bytes, IpAddrString, Port);
                }
            catch (SocketException ex)
                {
                // Socket errors are logged to the console, and the receive is still re-armed
                // below.
                Console.WriteLine("{0} Exception caught.", ex);
                }

            try
                {
                // Re-arms with the shared DLinkudp and state, so packets keep arriving one
                // callback at a time.
                DLinkudp.BeginReceive(new AsyncCallback(DLinkPortReceiveCallback), DLinkPortUdpState);
                }
            catch(Exception)
                {
                }
            }

        private void ProcessDLinkRxPacket(Byte[] RxData, int Len, string IpAddrString, int Port)
            {
            int StructOffset = 0;
            // Packets that are null or shorter than the 12-byte header are dropped before any
            // read.
            if(RxData == null || Len < Marshal.SizeOf(typeof(FOOTBALL_HEADER)) || RxData.Length < Marshal.SizeOf(typeof(FOOTBALL_HEADER)))
                {
                return;
                }
            // Pinned so the header can be read straight from the array; the handle is freed before
            // returning.
            GCHandle pinnedData = GCHandle.Alloc(RxData, GCHandleType.Pinned);
            FOOTBALL_HEADER Header = (FOOTBALL_HEADER) Marshal.PtrToStructure(pinnedData.AddrOfPinnedObject(), typeof(FOOTBALL_HEADER));

            StructOffset += Marshal.SizeOf(Header); 

            if(Header.Marker == CONSTANTS.FOOTBALL_MARKER_HEADER && Header.Version == 1)
                {
                CONSTANTS Pack = Header.PackType;
                }
            pinnedData.Free();
            }

        //*******
        private void PortTextBox_TextChanged(object sender, EventArgs e)
            {
            try
                {
                // Text that is not a number, or that overflows an int, leaves TxPort at its last
                // good value.
                TxPort = System.Convert.ToInt32(PortTextBox.Text);
                }
            catch
                {
                }
            }

        private int DisplayTick = 0;

        private void timer_Tick_DisplayThread(object sender, EventArgs e)
            {
            // DisplayTick runs from 0 to 11, so MainFormLoop runs once every 12 ticks, about every
            // 120 ms at the nominal 10 ms interval.
            if(DisplayTick++ > 10)
                {
                DisplayTick = 0;
                MainFormLoop();
                }
            }
        private void MainFormLoop()
            {
            // One step per call. Each timed state moves on once DateTime.Now passes
            // Notification.Timeout. A full cycle shows the waiting form, waits 2 s, sends, waits 5
            // s, waits 2 s more and hides the form, about 9 s in all.
            if(SlaveReply == SLAVE_REPLY.NOT_WAITING)
                {
                return;
                }

            switch(SlaveReply)
                {
                case SLAVE_REPLY.START_WAIT:
                    ShowWaiting(true);
                    SlaveReply = SLAVE_REPLY.WAIT_SEND;
                    break;
                case SLAVE_REPLY.WAIT_SEND:
                    if(DateTime.Now > Notification.Timeout)
                        {
                        SlaveReply = SLAVE_REPLY.WAIT_REPLY;
                        Notification.Timeout = DateTime.Now.AddMilliseconds(REPLY_TIMEOUT_MS);
                        // The reply deadline is set before the send, so the wait is measured from
                        // the send.
                        ActuallySendResultNotificationSlaves(Notification);
                        }
                    break;
                case SLAVE_REPLY.WAIT_REPLY:
                    if(DateTime.Now > Notification.Timeout)
                        {
                        SlaveReply = SLAVE_REPLY.GOT_REPLY;
                        }
                    break;
                case SLAVE_REPLY.GOT_REPLY:
                    Notification.Timeout = DateTime.Now.AddMilliseconds(DELAY_ALLOW_AGAIN_MS);
                    SlaveReply = SLAVE_REPLY.WAIT_BEFORE_ALLOW_ANOTHER;
                    break;
                case SLAVE_REPLY.WAIT_BEFORE_ALLOW_ANOTHER:
                    if(DateTime.Now > Notification.Timeout)
                        {
                        ShowWaiting(false);
                        SlaveReply = SLAVE_REPLY.NOT_WAITING;
                        }
                    break;
                }
            }

        public static void ShowWaiting(bool Start)
            {
            if(Start)
                {
                // The waiting form is created once; stopping only hides it for the next cycle.
                if(UpdatingDB == null)
                    {
                    UpdatingDB                  = new LoadingDBForm();
                    UpdatingDB.StartPosition    = FormStartPosition.CenterParent;
                    UpdatingDB.Text = "Updating DB, Please Wait....";
                    UpdatingDB.Show();
                    }
                UpdatingDB.Visible              = true;
                UpdatingDB.BringToFront();
                }
            else
                {
                if(UpdatingDB != null)
                    {
                    UpdatingDB.Visible = false;
                    }
                }

            }

        private void SendNoteCheckBox_CheckedChanged(object sender, EventArgs e)
            {
            // Sets the static flag that SendResultNotificationSlaves reads. Unticking does not
            // cancel a notification that is already queued.
            if(SendNoteCheckBox.Checked)
                {
                SendNotifications = true;
                }
            else
                {
                SendNotifications = false;
                }
            }

        }
    }
