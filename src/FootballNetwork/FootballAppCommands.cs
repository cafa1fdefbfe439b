using System;
using System.Runtime.InteropServices;

namespace FootballNetwork
{
    /// <summary>
    /// LEAGUE is 0 and knockout rounds follow in order for the first then second competition;
    /// NUM_TYPES counts them.
    /// </summary>
    public enum RESULT_TYPE
    {
        LEAGUE = 0,
        QF_1,
        SF_1,
        F_1,
        QF_2,
        SF_2,
        F_2,
        NUM_TYPES
    };

    /// <summary>
    /// The marker and the packet type values share one enum; packet types start at 1, so a zeroed
    /// PackType is never a valid type.
    /// </summary>
    public enum CONSTANTS
    {
        FOOTBALL_MARKER_HEADER = 0x43211234,

        GENERAL_QUERY_VALUE = 1,
        GENERAL_QUERY_REPLY_VALUE,
        TABLE_QUERY_VALUE,
        TABLE_QUERY_REPLY_VALUE,
        RESULTS_QUERY_VALUE,
        RESULTS_QUERY_REPLY_VALUE,
        DISCOVERY_QUERY,
        DISCOVERY_REPLY,
        NOTIFY_RESULT_UPDATE,
        NOTIFY_RESULT_REPLY,
    }

    /// <summary>
    /// Twelve bytes at the start of every football packet: marker, packet type, then version.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct FOOTBALL_HEADER
	{
		public CONSTANTS Marker;
		public CONSTANTS PackType;
		public int Version;
	}

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GENERAL_QUERY
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public int[] Reserved;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct GENERAL_QUERY_REPLY
    {
        public int NumAgeGroups;
        /// <summary>
        /// Room for 100 age groups, though NUM_TABLES.MAX_AGES_PER_SESSION limits stored tables to
        /// 5.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
        public int[] NumGroups;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public int[] Reserved;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TABLE_QUERY
    {
        public int AgeGroup;       // range is 0 to NumAgeGroups-1 inclusive
        public int GroupWithinAge; // -1 for all groups or 0 to number of Groups with this AgeGroup
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public int[] Reserved;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TABLE_QUERY_REPLY
    {
        public int AgeGroup;       // range is 0 to NumAgeGroups-1 inclusive
        public int GroupWithinAge; // -1 for all groups or 0 to number of Groups with this AgeGroup
        public int NumTableRows;   // equal to 1 if GroupWithinAge == -1
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public int[] Reserved;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
        public byte[] AgeGroupName;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public int[] TableColumnsWidths;
        /// <summary>
        /// Row text for the table; with the 40 byte name, 40 bytes of widths and 52 bytes of ints
        /// this makes 1382 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1250)]
        public byte[] TableString;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RESULTS_QUERY
    {
        /// <summary>
        /// This request counts age and group from 1 while TABLE_QUERY counts from 0; subtract 1
        /// before using either as an index.
        /// </summary>
        public int AgeGroup;        // for some reason each is shifted up by 1, so ranges from 1 to NumAgeGroups inclusive
        public int GroupWithinAge;  // ranges from 1 to number of Groups with this AgeGroup inclusive
        public RESULT_TYPE ResultType; //Will get Results for this Knockout round only
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public int[] Reserved;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RESULTS_QUERY_REPLY
    {
        public int AgeGroup;
        public int GroupWithinAge;
        public int TotalResults; // number of results that match the constraint of RESULTS_QUERY above.
        public int FirstResultIndex;
        /// <summary>
        /// Two bools that marshal as 4-byte values each by default, which sets where ResultType
        /// sits.
        /// </summary>
        public bool LastResult;
        public bool StageFinished; // if true, then all games in this stage have been decided
        public RESULT_TYPE ResultType;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public int[] NumFixturesEachType;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public int[] Reserved;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public int[] ResultsColumnsWidths;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1300)]
        public byte[] ResultsString;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DISCOVERY_QUERY
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public int[] Reserved;
    }

    /// <summary>
    /// Answer to DISCOVERY_QUERY giving the port to use for queries and a path of up to 250 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DISCOVERY_REPLY
    {
        public int Port;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public int[] Reserved;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 250)]
        public byte[] DataBasePath;
    }

    /// <summary>
    /// Sent to report a new score; AgeIndex and GroupIndex are indexes with no stated base, so
    /// check which one the receiver expects.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RESULT_UPDATE_NOTIFICATION
    {
        public int AgeIndex;
        public int GroupIndex;
        public RESULT_TYPE ResultType;
        public int MatchIndex;
        public int HomeScore;
        public int AwayScore;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public int[] Reserved;
    }
}
