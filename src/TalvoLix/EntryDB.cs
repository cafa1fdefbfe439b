#region Using directives
using System;
using System.Runtime.InteropServices;

#endregion

using FootballNetwork;

namespace TalvoLix
{
	/// <summary>
	/// Holds managed strings, so it has no fixed wire size; Pack here does not make it a
	/// byte-for-byte packet.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct ColumnEntry
	{
		public String Name;
		public String Type;
		public String DefaultValue;
		public String Additional;
		public DBDATA_TYPES DataTypeEnum;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct DBListEntry
	{
		public int ColID;
		public DBDATA_TYPES DataType;
		public String ValueString;
	}

	public enum DBENTRY_SUBTYPE
	{
		START = 0,
		END = 1,
		REFRESH = 2// only used in Play and Alarm table queries
	}

	public enum DBENTRY_TYPE
	{
		NO_ENTRY = 0,
		ALARM,
		MOVEMENT,
		LIVE,
		PLAY,
		COPY,
		INCIDENT,
		SYSTEM,
		NUM_DBENTRY_TYPES
	};

	/// <summary>
	/// Numbers start at 1, so 0 can be taken to mean no type set.
	/// </summary>
	public enum DBDATA_TYPES
	{
		STRING = 1,  		// utf-8 text, may be multiple bytes per character
		INTEGER32 = 2, 		// 32 bit integers -> maxint = +/- 2^31 = +/- 2.1x10^9
		INTEGER64 = 3,		// 64 bit integers -> maxint = +/- 2^63 = +/- 9.2x10^18   
		BOOL = 4,			// 1 byte integer => 0 or 1
	};

	public enum DBOPEN_STATUS
	{
		UNKNOWN = 0,
		NEW_DB_CREATED,
		DB_UPGRADED_OK,
		DB_UPGRADE_ERROR,
		DB_OPENED_OK,
		DB_CREATE_ERROR,
		DB_OPEN_ERROR,
		DB_CLOSE_OK
	};


	public enum DBREQ_TYPE
	{
		READ_DB = 1,
		INSERT_ENTRY = 2,
		UPDATE_ENTRY = 3,
		DELETE_ENTRY = 4
	}

	/// <summary>
	/// Fixed size request: 64 bytes of ints then 50 + 300 + 700 byte arrays, 1114 bytes in all;
	/// each array must match its SizeConst when marshalled.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct DATA_LINK_DB_REQUEST
	{
		public DBREQ_TYPE ReqType;
		public int Table;
		public UInt32 StartTime; // in UTC seconds
		public UInt32 EndTime;   // in UTC seconds;
		public int LastID;
		public int NumColIDsRequired;
		public int IdUpdate; // which entry in table to update
		public int Orderby;  // use when we don't know which columns need to be updated such as Insert and deletes
		public int OrderColumn;
		public int ResByte3; // future use
		public int ResByte4; // future use
		public int LimitEntries;
		public UInt32 Reserved4;
		public UInt32 Reserved5;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)]
		public byte[] IDRequired;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 300)]
		public byte[] Filter;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 700)]
		public byte[] data;           // variable length, determined by Length above.
	}

	/// <summary>
	/// Four-byte head before each entry; Length is Int16, so one entry plus Type and ColID can't
	/// exceed 32767 bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct DB_ENTRY_HEAD
	{
		public Int16 Length;	// length of end of entry, but including Type & ColID
		public byte Type;		// corresponds to wide column entries, store greater than 255 columns
		public byte ColID;
	};

	public enum DB_TIMING
	{
		OPEN_DB_FREQUENCY = 10,        // maximum amount of time between attempts to open DB, if currently closed
		ADD_WORKING_FREQUENCY = 600, // amount of time that separates the working and storage tables.
		ARCHIVE_FREQUENCY = 600,       // how often to test archiving routine. 
	}

	public enum DB_COMPARE
	{
		EQUAL_TO = 0,
		GREATER_THAN,
		LESS_THAN,
		GREATER_THAN_OR_EQUAL,
		LESS_THAN_OR_EQUAL,
		NOT_EQUAL_TO
	}
	
	/// <summary>
	/// One teams table and one results table for each age/group slot: 5 × 4 = 20 each. TEAMS_START
	/// is 2, TEAMS_END 21, RESULTS_START 22, RESULTS_END 41, NUM_TABLES 42.
	/// </summary>
	public enum DBTABNUM
    {
        MAIN = 0,
        AGE_GROUPS,
        TEAMS_START,
        /// <summary>
        /// Changing MAX_AGES_PER_SESSION or MAX_GROUPS_PER_AGE renumbers every table after this
        /// one.
        /// </summary>
        TEAMS_END = TEAMS_START + (int)TalvoLix.NUM_TABLES.MAX_AGES_PER_SESSION * (int)TalvoLix.NUM_TABLES.MAX_GROUPS_PER_AGE - 1,

        RESULTS_START,
        RESULTS_END = RESULTS_START + (int)TalvoLix.NUM_TABLES.MAX_AGES_PER_SESSION * (int)TalvoLix.NUM_TABLES.MAX_GROUPS_PER_AGE - 1,

        NUM_TABLES,
    }

    /// <summary>
    /// Sizing limits, not table numbers; DBTABNUM relies on the first two.
    /// </summary>
    public enum NUM_TABLES
    {
        MAX_AGES_PER_SESSION = 5,    //max 5 teams or formats
        MAX_GROUPS_PER_AGE = 4,      //divisions or group games when seeding   
        MAX_TEAMS_PER_GROUP = 30,     //not more than 30 teams in a division,group or age.
    }

    public enum MAIN_DBID
    {
        ID = 0, // unique id for each entry - MUST be in first column to use Insert Functions
        ENTRY_TYPE, // Entry types are system configured
        SUBTYPE,  // used to label separate start and end times
        DETAILS, // Text field associated with each entry from Connect & system
        TIMEADDED, // utc time, in seconds, when this entry was added
        UNITIPSTRING, // ip address of telemetry unit sending this entry
        MATRIXNUM, // Connect number of this unit (for example Root Monitor is zero)
        CAMONUNIT, // used to label a particular camera that the entry is associated with.
        UNITTIMESTART, // time, in UTC seconds, from the sender 
        UNITTIMEEND, // time, in UTC seconds, from the sender
        USER, // name of user who's logged in to terminal. May be blank
        CONTIPADDRESS, // IP address of contoller (such as incident)
        TIMEEDITED, // usually same as timesaddeded, unless editted by user
        VALUE, // value associated with entry
        VIEWPORT, // viewport (viewport 0 = live) that caused this entry
        NUM_COLS,

        /// <summary>
        /// Outside the column range on purpose, so these markers never collide with a real column
        /// index.
        /// </summary>
        ROW_START = 200, // for XML-RPC
        ROW_END = 201, // XML-RPC
    }

	/// <summary>
	/// Column index order of a results table; the numbers are positions, so new columns go just
	/// before NUM_COLS.
	/// </summary>
	public enum RESULTS_DBID
	{
		ID = 0,
		HOME_TEAM_NUM,
		HOME_TEAM_SCORE,
		AWAY_TEAM_NUM,
		AWAY_TEAM_SCORE,
		HOME_TEAM_NAME,
		AWAY_TEAM_NAME,
		RESULT_TYPE,
		PITCH_NUM,
		TIME,
		MATCH_NUM,
		PLAYED,
		MATCH_DATE,
		NUM_COLS
	}

	/// <summary>
	/// Column positions of a teams table; as in RESULTS_DBID, new columns belong before NUM_COLS.
	/// </summary>
	public enum TEAMS_DBID
	{
		ID = 0,
		NUM,
		NAME,
		CONFIRMED,
		PAID,
		POSITION,
		INITIAL_POSITION,
		MANAGER_NAME,
		MOBILE,
		EMAIL,
		ADDRESS,
		FANUMBER,
		MESSAGE_STATUS,
		DAY_ENTRY_RX,
		DAY_PROMPTED,
		NUM_PROMPTS,
		NUM_COLS
	}

	/// <summary>
	/// Column positions of the age groups table; NUM_COLS gives the column count and must stay
	/// last.
	/// </summary>
	public enum AGEGROUPS_DBID
    {
        ID = 0,
        DBNUM,
        NUM_GROUPS,
        NAME,
        QF,
        SF,
        FINAL,
        SHOWLEAGUETABLE,
        SECQF,
        SECSF,
        SECFINAL,
        PITCHES,
        STARTTIME,
        MATCHLEN,
        DISPLAYFORM,
        GAMEGAP,
        EACHWAY,
        PLAYTWICE,
        SHOWINSEQ,
        KORULES,
        KOMATCHLEN,
        KOEACHWAY,
        RIVERICE,
        NUM_COLS
    }
}
