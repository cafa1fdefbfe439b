#region Using directives
using System;
using System.Runtime.InteropServices;
#endregion


namespace QuameRix
{
    /// <summary>
    /// Distinguishes on-screen button requests from remote-control ones; the enum has no explicit
    /// values, so reordering changes the numbers OSD = 0 and REMOTE = 1 sent on the wire.
    /// </summary>
    public enum BUTREQ_TYPE { OSD, REMOTE, };
    public enum BUTTON_STATE
    {
        BUTTON_RELEASED = 0,
        BUTTON_PUSHED = 1,
        BUTTON_HELD = 2,
        BUTTON_RELEASED_AFTER_HELD = 3,
        OTHER_BUTTON_PRESS
    };
    /// <summary>
    /// Values here overlap on purpose by group: BROADCAST_CMD_FIND and
    /// BROADCAST_CMD_FIND_SPECIFIC_UNIT are both 1, so a value only has meaning together with the
    /// header field it is read from.
    /// </summary>
    enum BCastHeaderDefines {
        /// <summary>
        /// Stored as a little-endian Int16 this puts 0x46 first, then 0x42, so the bytes read in
        /// reverse order from the hex literal.
        /// </summary>
        FIND_BROADCAST_HEADER_MARKER = 0x4246,			// "FB" backwards
        FIND_BROADCAST_HEADER_VERSION = 0x1,

        BROADCAST_CMD_FIND = 0x1,
        BROADCAST_CMD_FIND_REPLY = 0x2,
        BROADCAST_CMD_SET_IP_ADDRESS = 0x3,
        BROADCAST_CMD_SET_IP_ADDRESS_REPLY = 0x4,

        BROADCAST_CMD_FIND_SPECIFIC_UNIT = 0x1,
        BROADCAST_CMD_GET_CAMERA_MAPPING = 0x2,

        NEW_FIND_MARKER = 0x444F5242,    // shows that new type of Find marker is being used
        /// <summary>
        /// int.MinValue sets only the top bit, so it can be OR-ed onto a matrix number without
        /// touching the low 31 bits.
        /// </summary>
        LONG_MATRIX_NUM = int.MinValue,  // this setting allows and extended range of matrix numbers
    }

    enum BOARDTYPE
    {
        NUCLEUS_APP = 0,
        JIGSAW_1_CH = 1,
        LIBERATOR_9_CH = 2,
        DISK_STORAGE_10 = 3,
        LEGACY_PC_CLIENT = 4,
        OBNEVO_SERVER = 5,
        HDDISPLAY = 6,
        DISPLAY_PC = 7,
        LIBERATOR_20_CH = 8,
        BOARDTYPE9 = 9,
        BOARDTYPE_ASL_VCA_CORE = 10,
        NODE = 11,
    };

    enum BOARDSUBTYPE
    {
        JIGSAW_KEYBOARD = 10,
        NO_SUBTYPE = 11,
        UNKNOWN_SUBTYPE = 12,
        JIGSAW_RECORDER = 13,
        LIBERATOR_NVR = 14,
        LIBERATOR_18 = 15,    // separates Liberator_9 and Liberator_18
        OLDSQUID_SUBTYPE = 16,
        TEST_LIB18 = 17,
    };

    /// <summary>
    /// Masks for packing fields into one byte; Num takes bits 0 to 5 (0x3F, values 0 to 63). Shift
    /// right by the matching CAMUNIT_TYPE_OFFSET after masking.
    /// </summary>
    [Flags]
    public enum CAMUNIT_TYPE : byte
    {
        Num = 0x3F,
        Reserved = 0xC0,
    }

    public enum CAMUNIT_TYPE_OFFSET
    {
        /// <summary>
        /// Bit shifts that go with the masks in CAMUNIT_TYPE; Num starts at bit 0 and Reserved is
        /// read from bit 6.
        /// </summary>
        Num_offset = 0,
        Reserved_offset = 6,
    }

    /// <summary>
    /// Pack = 1 with sequential layout gives a fixed 48 byte body of twelve Int32 fields; every
    /// field must stay in order and at its size to match the peer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BROADCAST_CMD_EXTENDED_FIND
    {
        public Int32 Marker;
        public Int32 Type;   // FIND_NORMAL 
        public int Reserved1; // not required currently
        public int Reserved2; // always set to 0
        public int Reserved3; // always set to 0
        public int Reserved4; // always set to 0
        public int Reserved5; // always set to 0
        public int Reserved6; // always set to 0
        public int Reserved7; // always set to 0
        public int Reserved8; // always set

        public int Reserved9; // Describes desired behaviour of broadcast reply command: 
        // bit 0 means "do not reply to non-Display PCs"

        public int Reserved10;// always set to 0
    }

    /// <summary>
    /// Marshalled char fields take one byte each only if the struct is marshalled with an ANSI
    /// charset; with Unicode they take two and the wire size changes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BROADCAST_CMD_FIND_SPEC_UNIT
    {

        public Int32 BoardType; // BOARDTYPE_NUCLEUS_APP or BOARDTYPE_JIGSAW
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
        public char[] CommonText;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
        public char[] CameraText;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
        public char[] InstallerText;
        /// <summary>
        /// Zero acts as a wildcard, so a find aimed at no particular serial still gets replies.
        /// </summary>
        public Int32 SerialNum; // Jigsaw replies if this is either 0 or matches
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public char[] mac_address; // Jigsaw replies if this is all 0xFF or matches
        public char useDHCP;         // 1 = True, 0= False
        public char AnyRxLiveJobs;   // if = 1, then the unit can decode whatever is sent at line Rate. If = 0, can only decode 12.5 fps
        public Int32 BcastFlags;

        /// <summary>
        /// Eight Int32 values, 32 bytes; the array must hold exactly SizeConst elements before
        /// marshalling or the conversion fails.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public Int32[] Reserved;

        public Int32 NumExcludedIp;

    }

    /// <summary>
    /// Reply body a unit sends about itself; field order and sizes must match BroadcastReplyHeader,
    /// which reads the same bytes on the receiving side.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BROADCAST_REPLY_MY_DETAILS
    {
        public Int32 board_type; // what type of board am i 
        public UInt32 ipaddress; // my IP number 
        /// <summary>
        /// 64-bit field after two 32-bit ones; with Pack = 1 no padding is inserted, so it starts
        /// at byte offset 8.
        /// </summary>
        public UInt64 serial_number; // serial number if appicable 
        public UInt32 subnetMask; // my subnetpicable 
        public UInt32 gatewayIP; // my gateway IP 
        public Int32 dnsIP; // my DNS IP 
        public UInt32 video_input_status; // 	0 if no video, else number of lines of video 
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
        public char[] common_text; // my normal label, specified by installer 
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public char[] mac_address; // my mac address 
        public char useDHCP; // am i using DHCP to obtain my IP address. Not implemented currently
        public char AnyRxLiveJobs; // if 1, can decode any line rate. If 0, only 12.5 fps supported
        public Int16 BaseUDPPort; // start UDP port for U-net. if 0, then use default.
        public Int16 MatrixMonitor; // if = 0, then unit is being monitored by the Matrix. 
        public char BoardSubType;
        public char ExtendedType;
        public Int16 Reserved2;
        public Int32 SystemTime32; // current time in seconds from PIC monitor. shows relative time on monitor. 
        public Int32 MatrixCamsFollow; //  Each bit represents a camera on the monitor
    }

    /// <summary>
    /// Sent to change a unit's network settings; all addresses are UInt32, with byte order as the
    /// sender and unit agree.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BROADCAST_SET_IP_ADDRESS
    {
        public UInt32 ipaddress; // always >0 and valid. to be used by the unit.
        public UInt64 serial_number;
        public UInt32 subnetMask;
        public UInt32 gatewayIP;
        public UInt32 dnsIP;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public Byte[] only_this_mac_address; // does the change only pertain to a particular mac address. 	
        public Byte useDHCP;							// Unit to use fixed IP address
        /// <summary>
        /// Keeps common_text and the following UInt32 fields at the same offsets the unit expects.
        /// </summary>
        public Byte pad1;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
        public Byte[] common_text;			// normal label, specified by installer. 

        public UInt32 Reserved1;
        public UInt32 Reserved2;
    }

    /// <summary>
    /// Receive-side view of a find reply; ipaddress is signed here, so addresses with the top bit
    /// set read back negative.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BroadcastReplyHeader
    {
        public Int32 board_type;   // board type that is broadcasting, which units are we listening to
        public Int32 ipaddress;    // ip address that has responded
        public UInt64 SerialNumber;     // serial number of unit that responded
        public UInt32 subnetMask;
        public UInt32 gatewayIP;
        public UInt32 dnsIP;
        public UInt32 video_input_status;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
        public char[] common_text;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public Byte[] mac_address;
        public char useDHCP;         // 1 = True, 0= False
        public char AnyRxLiveJobs;   // if = 1, then the unit can decode whatever is sent at line Rate. If = 0, can only decode 12.5 fps
        public Int16 BaseUDPPort;   // this is the UDP port number, to which udp commands are to be directed to.
        public Int16 MatrixMonitor; // if = 0, then unit is being monitored by the Matrix. 
        public Byte BoardSubType;
        public Byte ExtendedType;
        /// <summary>
        /// Takes the byte that BROADCAST_REPLY_MY_DETAILS sends as the low half of Reserved2, so
        /// both layouts stay the same total length.
        /// </summary>
        public Byte MaxViewPorts;
        public byte reserved2;
        public Int32 SystemTime32;     // current time in seconds from PIC monitor. shows relative time on monitor.
        public Int32 MatrixCamsFollow; // Each bit represents a camera on the monitor
    }

    /// <summary>
    /// Four one-byte counters followed by eight padding bytes; NumCamMaps tells how many
    /// CameraMappingData records follow.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CameraMappingHeader
    {
        public char Version;
        public char MaxPossCamMaps;
        public char NumCamMaps;
        public char Pad;
        public Int32 Pad1;
        public Int32 Pad2;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CameraMappingData
    {
        public char Length;
        public char CamInput;
        public char RemoteUnitNum;
        public char VideoType;
        public Int32 Pad;
        public Int32 Pad2;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 40)]
        public char[] ID;
    }
}
