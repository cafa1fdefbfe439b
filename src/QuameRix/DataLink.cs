/*
 * Defines the packet IDs, option flags and fixed-layout structs of the data-link protocol, plus a
 * database reply struct in the TalvoLix namespace. Every struct uses sequential layout with Pack =
 * 1, so fields are marshaled with no padding. Each ByValArray field is marshaled as exactly
 * SizeConst elements, and marshaling to unmanaged memory throws an ArgumentException when the
 * managed array has fewer, so Reserved and text arrays must be allocated at full size before
 * sending.
 */
#region Using directives
using System;
using System.Runtime.InteropServices;
#endregion
using FootballNetwork;


namespace QuameRix
{
    /// <summary>
    /// Several members share values: e_LowPriority and e_UDP are both 0, req_ack equals
    /// e_HighPriority (1), close equals e_TCP (2) and longTimeout equals e_TCPSHORT (4). A stored
    /// value cannot tell these pairs apart, and HasFlag on a zero member returns true for any
    /// value.
    /// </summary>
    [Flags]
		public enum DataLinkOptions : int
    {
        e_LowPriority = 0x00000000, // switcher may drop this packet at it's discretion.
        e_HighPriority = 0x00000001, // switcher should not drop these packets. Send higher priority command first.    

        e_UDP = 0x00000000, // use UDP to send this packet for unit responses
        e_TCP = 0x00000002, // use TCP to send this packet
        e_TCPSHORT = 0x00000004,   // short-lived TCP session. ie close connection straight away. 
        e_OneWay = 0x00000008,   // unit is not to return ack/nak for this packet.

        req_ack = 1,
        close = 2,
        longTimeout = 4,
    }

    /// <summary>
    /// IDs run 1 to 17 and 32 to 40, leaving 18 to 31 unassigned; the enum is int-backed, so ID
    /// takes four bytes in DATA_LINK_PAC_STRUCT.
    /// </summary>
    public enum DATA_LINK_ID
    {
        DATA_LINK_PAC_ACK = 1,
        DATA_LINK_PAC_BBV_DATA = 2,
        DATA_LINK_PAC_SERIAL_DATA = 3,
        DATA_LINK_PAC_ALARM_DATA = 4,
        DATA_LINK_PAC_STRING_CMD = 5,
        DATA_LINK_PAC_UNIT_CMD = 6,
        DATA_LINK_PAC_HELLO = 7,
        DATA_LINK_PAC_MOTION_DETECTION = 8,
        DATA_LINK_PAC_SPECIFIC_STATUS = 9,
        DATA_LINK_PAC_FRONT_PANEL = 10,
        DATA_LINK_PAC_LEGACY_REMOTE_UNIT = 11,
        DATA_LINK_PAC_CAMERA_CONTROL = 12,
        DATA_LINK_PAC_REMOTE_TEXT = 13,
        DATA_LINK_PAC_REQ_UNIT_INFO = 14,
        DATA_LINK_PAC_REPLY_UNIT_INFO = 15,
        DATA_LINK_PAC_HDDISPLAY = 16,
        DATA_LINK_PAC_NEW_REMOTE_UNIT = 17,

        DATA_LINK_PC_GET_INFO = 32,
        DATA_LINK_PC_GET_DEVICE_INFO = 33,
        DATA_LINK_PC_SUBMIT_DOWNLOAD = 34,
        DATA_LINK_PC_GET_DOWNLOAD_PROGRESS = 35,

        DATA_LINK_LIB18_STATUS_REQUEST = 36,
        DATA_LINK_LIB18_STATUS_REPLY = 37,

        DATA_LINK_REMOTE_MONITOR = 38,

        DATA_LINK_REQ_DATABASE = 39,
        DATA_LINK_REPLY_DATABASE = 40,
    };

    /// <summary>
    /// Twenty bytes when marshaled, since both enum fields are int-backed.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DATA_LINK_PAC_STRUCT
    {
        public DATA_LINK_ID ID;
        public int length;
        /// <summary>
        /// Holds a combination of DataLinkOptions bits, for example e_HighPriority | e_TCP gives 3.
        /// </summary>
        public DataLinkOptions flags;
        public int result;
        public int reserved;
    }

    /// <summary>
    /// Four bytes when marshaled.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DATA_LINK_PAC_HDDISPLAY_STRUCT
    {
        public Int16 cmd;
        public Int16 pad;
    }

    /// <summary>
    /// Codes run 0 to 43 in order, and FP_NUM_MENU_OPTIONS, 44, equals their count, so it can size
    /// an array indexed by the other members.
    /// </summary>
    enum DL_FrontPanel
    {
        FP_NOBUTTON = 0,
        FP_REMOTEUNITNUMBER = 1,
        FP_COUNTRY = 2,
        FP_CAMERANUMBER = 3,
        FP_LEFTRIGHT = 4,
        FP_UPDOWN = 5,
        FP_LEFTZOOM = 6,
        FP_RIGHTZOOM = 7,
        FP_LEFTFOCUS = 8,
        FP_RIGHTFOCUS = 9,
        FP_LEFTIRIS = 10,
        FP_RIGHTIRIS = 11,
        FP_AUTOIRIS = 12,
        FP_BRIGHTNESS = 13,
        FP_CONTRAST = 14,
        FP_OSD = 15,
        FP_MENU = 16,
        FP_MONITORFUNCTION = 17,
        FP_CAMERASELECT = 18,
        FP_CAMERAFUNCTION = 19,
        FP_SINGLEQUAD = 20,
        FP_COPY = 21,
        FP_PAUSE = 22,
        FP_PAUSELEFTARROW = 23,
        FP_PAUSERIGHTARROW = 24,
        FP_TIMEDATE = 25,
        FP_POWER = 26,
        FP_SELECT = 27,
        FP_FAST_LEFT_ARROW = 28,
        FP_PLAYSLOW_LEFT_ARROW = 29,
        FP_FAST_RIGHT_ARROW = 30,
        FP_SETUP = 31,
        FP_SEARCH = 32,
        FP_PLAY = 33,
        FP_STILL_ON = 34,
        FP_STEP_FORWARD = 35,
        FP_STEP_BACK = 36,
        FP_REWIND = 37,
        FP_OTHER_BUTTON = 38,
        FP_COUNTER = 39,
        FP_OSD_SIZE = 40,
        FP_SHIFT = 41,
        FP_ZOOMINC = 42,
        FP_ZOOMDEC = 43,
        FP_NUM_MENU_OPTIONS = 44
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DATA_LINK_FRONT_PANEL_STRUCT
    {
        public FP_BUTTON button_pressed;
        /// <summary>
        /// BUTTON_STATE is int-backed, so this field takes four bytes.
        /// </summary>
        public BUTTON_STATE button_state;
        public Int32 val;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public Int32[] reserved;
    }

    /// <summary>
    /// Types are numbered 1 to 6; zero matches no member.
    /// </summary>
    public enum DATA_LINK_REMOTE_UNIT_CMD_TYPE
    {
        DATA_LINK_LIVE_MONITOR_REQUEST = 1,
        REMOTE_UNIT_CMD_DPC_STATUS = 2,
        REMOTE_UNIT_CMD_DPC_TEXT = 3,
        REMOTE_UNIT_CMD_DPC_REPLY_STATUS = 4,
        DATA_LINK_STORE_MS_FORMAT_REQ = 5,
        DATA_LINK_SHOW_MS_FORMAT_REQ = 6,
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DATA_LINK_REMOTE_UNIT_STRUCT
    {
        public DATA_LINK_REMOTE_UNIT_CMD_TYPE Type;
        public UInt32 DestIP;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
        public char[] Name;
        public UInt32 CamMsk;
        public UInt32 UserNamehash;
        public UInt32 PasswordHash;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public UInt32[] Reserved;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DATA_LINK_REMOTE_UNIT_INFO_REQ
    {
        public REMOTE_UNIT_INFO_TYPE Type;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public UInt32[] Reserved;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DATA_LINK_REMOTE_UNIT_INFO_REPLY_HEADER
    {
        public REMOTE_UNIT_INFO_TYPE Type;
        public int Length;
        public UInt32 VersionLong;
        public int Reserved2;
        public int Reserved3;
        public int Reserved4;
        public int Reserved5;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DATA_LINK_REPLY_CAM_ON_MONITOR
    {
        public int LocalCam;
        public UInt32 RemoteIp;
        public UInt32 CamMsk;
        public UInt32 MatrixNum;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
        public char[] Name;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public int[] Reserved;
    }

    /// <summary>
    /// Twenty-four bytes when marshaled.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DATA_LINK_REPLY_HEADER_MULTISCREEN_ON_MONITOR
    {
        public int NumSegsFollow;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public int[] Reserved;
    }
}

namespace TalvoLix
{
    /// <summary>
    /// Marshals to 1440 bytes: four four-byte fields, a four-byte MoreToFollow, TotalEntries, four
    /// reserved UInt32 values, then the 1400-byte data array.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct DATA_LINK_DB_REPLY
    {
        public int Table;        // the main table to be queried, like Alarms, Movements, etc.
        public UInt32 StartTime; // in UTC seconds
        public UInt32 EndTime;   // in UTC seconds;
        public int NumEntries;  // number of entries 
        /// <summary>
        /// By default a bool field marshals as a four-byte Win32 BOOL, so it occupies four bytes,
        /// not one, and any nonzero value reads back as true.
        /// </summary>
        public bool MoreToFollow;
        public int TotalEntries; // number of entries found matching filter. May be greater than NumEntries if too much data for single packet
        public UInt32 Reserved2;
        public UInt32 Reserved3;
        public UInt32 Reserved4;
        public UInt32 Reserved5;
		/// <summary>
		/// Always marshaled as a 1400-byte block whatever NumEntries holds, so the managed array
		/// needs at least 1400 elements when the struct is marshaled out.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst=1400)]
		public byte[] data;           // variable length, determined by Length above.
    }
}
