using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace QuameRix
{
        public enum DPC_UPDATE_STATUS_TYPE {
            DPC_IDLE_STATE			= 0,
            DPC_LIVE_STATE			= 1,
            DPC_PLAY_STATE			= 2
        }

        //typedef struct  __attribute__ ((__packed__))
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DL_PLAY_STATUS_STRUCT {
            /// <summary>
            /// With the default ANSI marshaling of char this struct is 80 bytes. Time is at 0,
            /// ImageNum at 8, String at 16, Speed at 56, the flag chars at 58 to 60, PadChar at 61
            /// and Reserved at 64.
            /// </summary>
            public ulong	Time;
            public ulong 	ImageNum;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst= (int)Defines.MAX_COMMON_TEXT_CHARS)]
            public char[] String;
            public ushort	Speed;
            public char		Paused;
            public char		Direction; //REV for backwards
            public char		Step; //Single frame burn off

            /// <summary>
            /// With Pack = 1 nothing is padded automatically, so these three chars bring Speed and
            /// the three flag chars up to eight bytes and put Reserved at offset 64. Removing them
            /// shifts every later field.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public char[] PadChar;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public uint[] Reserved;
        } // DL_PLAY_STATUS_STRUCT;

        //typedef struct __attribute__ ((__packed__))
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct H264_DATA_REPLY_LIVE_INFO
        {
            /// ulong -> unsigned __int64
            public ulong currentTime;

            /// ulong -> unsigned __int64
            public ulong serialNumber;

            /// unsigned int
            // cameras that recorder is currently recording
            public uint CamerasConnected;

            /// unsigned int
            public uint CamerasEncoding;

            /// unsigned char
            public uint options;

            /// unsigned short
            public ushort OtherJobsStructVal;

            /// unsigned short
            public ushort ConnectStatusStructVal;

            /// unsigned short
            public ushort numVideoChans;

            /// unsigned short
            public ushort numAudioChans;

            /// signed char
            public char boardType;

            /// signed char
            public char hardwareVersion;

            /// signed char
            public char NumHDD;

            /// unsigned char
            public char squidsPresent;

            /// unsigned char
            public uint VersionStructVal;

            /// unsigned int
            public uint BuildDate;

            /// signed char
            public char CamOnMonStructVal;

            /// unsigned char
            public char BoardSubType;

            /// unsigned short
            public ushort Reserved2;

            /// unsigned int
            public uint OtherBoardIP;

            /// unsigned int
            public uint NumStrings;
        }

        //typedef struct __attribute__ ((__packed__))
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct H264_DATA_REQ_LIVE_INFO {
	
            /// unsigned int
            public uint reserved;
	
            /// unsigned int
            public uint sourceIP;
	
            /// <summary>
            /// CommonText is private, so code outside the struct cannot fill it. It still adds 40
            /// bytes, making the request 48 bytes.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=
                (int)Defines.MAX_COMMON_TEXT_CHARS)]
            private char[] CommonText;
        }
	; // H264_DATA_REQ_LIVE_INFO
    
        //typedef struct __attribute__ ((__packed__))
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ExtendedFindHeader {
            /// <summary>
            /// These are int against a uint32 width. The bytes are the same, but a value of
            /// 0x80000000 or above reads back negative. The header is twelve ints, 48 bytes.
            /// </summary>
            public int Marker;	//uint32
            public int Type;	//uint32
            public int Reserved1; //uint32
            public int Reserved2; //uint32
            public int Reserved3; //uint32
            public int Reserved4; //uint32
            public int Reserved5; //uint32
            public int Reserved6; //uint32
            public int Reserved7; //uint32
            public int Reserved8; //uint32
            public int Reserved9; //uint32
            public int Reserved10; //uint32
        } //ExtendedFindHeader;

        public enum FP_BUTTON : uint {
            FP_NUM_0 			= 0,
            FP_NUM_1, 
            FP_NUM_2, 
            FP_NUM_3,
            FP_NUM_4,
            FP_NUM_5,
            FP_NUM_6,
            FP_NUM_7,
            FP_NUM_8,
            FP_NUM_9,
            /// <summary>
            /// Members after FP_PLAY take their values by position: FP_PAUSE is 4097 and
            /// FP_CARRY_ON is 4125. Inserting or reordering a name here changes every later button
            /// code.
            /// </summary>
            FP_PLAY				= 4096,
            FP_PAUSE,
            FP_STOP,
            FP_SKIP,
            FP_FF,
            FP_FR,
            FP_5MIN_AGO,
            FP_BACKWARDS_NOW,
            FP_RECORD,
            FP_RECORD_CHECK,
            FP_COPY,
            FP_PANIC_COPY,
            FP_MENU,
            FP_ENTER,
            FP_KEYBOARD_MODE_SWITCH,
            FP_TWIDDLY_MOVED,
            FP_CLEAR,
            FP_LIVE,
            FP_MONITOR,
            FP_CC_PATROL,
            FP_CC_PRESET,
            FP_CC_3,
            FP_CC_INCIDENT,
            FP_CC_AUX1,
            FP_CC_AUX2,
            FP_CC_AUX3,
            FP_CC_AUX4,
            FP_CC_UP,
            FP_CC_DOWN,
            FP_CARRY_ON,
            /// <summary>
            /// The unchecked cast of -1 to the uint base gives all 32 bits set, 0xFFFFFFFF.
            /// </summary>
            FP_INVALID = unchecked((uint)-1)
        } // FP_BUTTON;

        /// <summary>
        /// This is the bit position of each of the data link options in the terms of 
        /// options above
        /// </summary>
        public enum DataLinkOptionsOffset {
            req_ack_offset		= 0,
            close_offset,
            longTimeout_offset,
        }; // DATA_LINK_OPTIONS_OFFSET;

        internal enum DEFAULT_TECTONPORTS {
            /// <summary>
            /// NORMDESTPORT is 4242 and DATALINKDESTPORT is 4243, one above it. STARTERFORMPORT is
            /// 4239.
            /// </summary>
            NORMDESTPORT         = 0x1092,
            DATALINKDESTPORT     = 0x1093,
            STARTERFORMPORT      = 0x108F,
        }; // DEFAULT_TECTONPORTS;

        /// <summary>
        /// This is definition for the disk informtion retrieved from 
        /// a board.
        /// </summary>
        [Flags]
	    public enum DiskInfoType
        {
            //int32
            full    = 0x0001,
            /// <summary>
            /// Bits 1 to 7, read as (value &amp; 0xfe) &gt;&gt; 1, so 0 to 127. For 0x00020305,
            /// full is 1, percent is 2, deviceid is 0x0300 &gt;&gt; 8 = 3 and recording is 1.
            /// </summary>
            percent = 0x00fe,
            /// <summary>
            /// Nine bits, 8 to 16, so device IDs run from 0 to 511.
            /// </summary>
            deviceid= 0x1ff00,
            recording= 0x020000
        }

        //typedef enum
        public enum DiskInfoOffset {
            full_offset= 0,
            /// <summary>
            /// Takes 1 by position, the lowest set bit of the 0xfe percent mask.
            /// </summary>
            percent_offset,
            deviceid_offset = 8,
            recording_offset = 17,
        } // DiskInfoOffset;

        //typedef enum
        // this enum says what size the video window layout is  
        // this enum MUST start at 0 and increment by 1 with no gaps.
        public enum VideoSizeEnum{
            VIDEO_OFF                             ,
            VIDEO_SMALL                           ,
            VIDEO_MEDIUM                          ,
            VIDEO_LARGE                           ,
            /// <summary>
            /// This is the count of sizes above, 4, not a size itself.
            /// </summary>
            NUM_VIDEO_SIZES                       
        } // VideoSizeEnum;

        [Flags]
        public enum DisplayOptionsStruct : byte {
            /// <summary>
            /// Two bits hold 0 to 3, which covers VIDEO_OFF to VIDEO_LARGE; NUM_VIDEO_SIZES at 4
            /// would not fit.
            /// </summary>
            Size        = 0x03,
            Spare       = 0xfc,
        } //__attribute__ ((__packed__));

        public enum DisplayOptionsStructOffset {
            Size_offset = 0, //: 0-1 (2-bits
            Spare_offset = 2//;   //: 2-7
        }

        //typedef struct __attribute__ ((__packed__))
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VideoSettingStruct
        {
            public char Camera;
            /// <summary>
            /// The byte base makes this one byte, so each VideoSettingStruct marshals to two bytes:
            /// Camera, then these option bits.
            /// </summary>
            public DisplayOptionsStruct Options;
        } // VideoSettingStruct;
        // these take effect when you change the layout

        public enum HDDISPLAY_CMD {
            HDDISPLAY_LAYOUT_CHANGE    = 0,
            HDDISPLAY_RES_CHANGE       = 1,
            HDDISPLAY_CAM_TEXT_CHANGE  = 2,
            HDDISPLAY_GET_SETTINGS     = 3,
            HDDISPLAY_SET_SETTINGS     = 4,
        } // HDDISPLAY_CMD;

        // the HD Display needs to know...
        /// <summary>
        /// What cameras are being displayed off a unit (by Cam number) and what the video size settings are for each camera
        /// so that when the cameras disk-size (1 byte) get very large (01111111) that special flags can be set in the highest
        /// number (8 in number) which just happens to be the bit field for the disk size is times the highest value so 
        /// bit [0,1] of that byte can be used.
        /// </summary>
        //typedef struct __attribute__ ((__packed__))
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct HDDisplayLayoutStruct
        {
            /// unsigned int
            // some of this structure seems to have been earmarked for embedded device so to be fair lets 
            // do the same.
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=16)]
            public VideoSettingStruct[] VideoSettings;

            /// <summary>
            /// Sixteen two-byte video settings fill offsets 0 to 31. Layout is therefore at 32 and
            /// Flags at 33, and the two pad chars end the struct at 36 bytes.
            /// </summary>
            public char Layout;
            public LayoutOptionsStruct Flags;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst=2)]
            private char[] pad;

        } // HDDisplayLayoutStruct;

        [Flags]
        public enum LayoutOptionsStruct : byte {
            /// <summary>
            /// Bit positions match LayoutOptionsStructOffset; Borders and UseLayout both set is
            /// 0x03.
            /// </summary>
            Borders     =0x01,
            UseLayout   =0x02,
            Spare       =0xFC,
        } //__attribute__ ((__packed__));

        public enum LayoutOptionsStructOffset {
            Borders_Offset =0,	//: 0-1
            UseLayout_Offset=1, //: 1-2 //if this bit is set then use the layout in the newly asked for state
            Spare_Offset  =2,		//: 2-7
        }

        /// <summary>
        /// Says what commands of total commands we are and how many total commands we should use
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ObnevoHeader
        {
            /// <summary>
            /// The header marshals to 32 bytes. marker is a signed short, which still holds both
            /// header markers in Defines because each is below 0x8000.
            /// </summary>
            public short marker;
            // Increment this number when the Structure head changes (ie new header fields are created).
            public char version; //_version		 : OBNEVO_HEADER_VERSION; // Header Version
            // tells the recorder how many commands are in this broadcast from the NCF
            public byte count; //_count 			 : 8; // Number of commands being given
            // The Session ID will be checked before the password verification. 
            // The session id gets incremented between all broadcasts.
            // But a client that gets a response back from the recorder can use the SessionID and DigitalRecorderPassword
            // to send commands without using the UI client.
            // The UI client MUST read the session-id plus password then embed these in the header 
            public uint sessionID; //_sessionID		 	   : 32; //<all 32 bit fields were sub-divided but I don't see the point here>
            public uint event_subscribe_flags_val;
            // The password used for logging on to the unit.
            // The password Hash 
            public uint password_hash;

            public char num_commands;// _num_commands		: 8; // Number of commands being given <-this is not the packetTotal defined below>
            public char resend_num;// _resend_num	  : 8;
            public char packetNumber; // _packetNumber: 8; // Say what position of the {total number} of commands is this broadcast
            public char packetTotal; //_packetTotal : 8; // Say the (total number) of commands that must go in each broadcast
            public char UnitType; //_UnitType : 8;
            /// <summary>
            /// Taking packetNumberMSB as the high byte and packetNumber as the low byte, packet 300
            /// goes out as 1 and 44.
            /// </summary>
            public char packetNumberMSB;//_packetNumberMSB : 8; 
            public char packetTotalMSB; //_packetTotalMSB : 8; 
            /// <summary>
            /// Keeps username_hash at offset 24 and reserved3 at 28. With Pack = 1 nothing else
            /// pads the layout, so removing this shifts both.
            /// </summary>
            public char pad3 ;// _pad3 : 8;
            public uint username_hash; //_username
            public int reserved3;//_reserved3     : 32;
        } // obnevoHeader;

        //typedef struct __attribute__ ((__packed__))
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct TEXT_STRING_HEADER_TYPE {
            /// short
            public short stringID;

            /// short
            public short stringLength;

            /// TEXT_STRING_LENGTH -> 40 	
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=40)]
            public char[] text;
        }

        ////typedef struct __attribute__ ((__packed__))
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct StringCMDStruct {
            public byte string_length;
            /// <summary>
            /// The three pad bytes put string_cmd at offset 4, giving a 44-byte struct.
            /// </summary>
            public byte pad1;
            public byte pad2;
            public byte pad3;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = (int)Defines.MAX_COMMON_TEXT_CHARS)]
            public char[] string_cmd;
        }// StringCMDStruct;
        
        ///<summary>
        ///This must be cleared to zero prior to forming a Reply.
        /// source/DL_PROTOCOL/SOURCE/DATA_LINK.H.bak
        ///</summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DATA_LINK_REPLY_MS_SEG_ON_MONITOR {
            // Set means this row is in use
            public char Segment;
            public char InUse;
	
            /// <summary>
            /// The two pad chars put LocalCam at offset 4. The whole row is 40 bytes.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst= 2)]
            public char[] pad;

            public int LocalCam;
            public uint RemoteIp;
            public uint CamMsk;
            public uint MatrixNum; // like NVR1 for example this is MAX 32
            
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public int[] Reserved;
        }

        [Flags]
        public enum SEGMENT_TYPE : byte {
            /// <summary>
            /// Bits 0 to 5 carry the segment number, 0 to 63, with Size at bit 6 and Changed at bit
            /// 7. Segment 5 marked changed is 0x85.
            /// </summary>
            Num         = 0x3F,
            Size        = 0x40,
            Changed     = 0x80,
        } // SEGMENT_TYPE;

        public enum SEGMENT_TYPE_OFFSET {
            Num_offset    = 0,
            Size_offset   = 6,
            Change_offset = 7,
        } // SEGMENT_TYPE_OFFSET;
	
        ///<summary>
        /// File source: MSCommandServer/Header/DATA_LINK_TYPES.H.bak
        ///</summary>
        //typedef struct __attribute__ ((__packed__))
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct REM_MON_MS_SEGMENT_TYPE {
            /// <summary>
            /// This is one byte when marshaled, so the stated total length of a segment is at most
            /// 255.
            /// </summary>
            public char Length;	// Total length of structure, including of payload.
            public char NumStrings;	// So MS knows

            /// <summary>
            /// The byte base makes the segment flags a single byte.
            /// </summary>
            public SEGMENT_TYPE Seg;

            // LOCAL_FIRST_CAM (if used) plus this CAM_XLATE_TYPE.
            public CAMUNIT_TYPE Camera;

            // Ignore for now (or forever).
            public uint UnitIP;
	
            // These may not be needed: from Unit First struct
            public uint UserNamehash;// Encrypted user
            public uint PasswordHash;// Encrypted hashed

            // Small structure for now, and not already using a string.
            public uint MatrixNum;// those NVR300 1-4 on HD things

            public uint Reserved;

            // Currently only one string per segment
            public REM_UNIT_STRING_TYPE StringType;

            //unsigned char String[MAX_COMMON_TEXT_CHARS]; (TEXT_STRING)            
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=
                (int)Defines.MAX_COMMON_TEXT_CHARS)]
            public byte[] String;
        } // REM_MON_MS_SEGMENT_TYPE; Affects SIZE_OF_REM_MON_MS_SEGMENT
	
        /**
         * A client of the MSCommandServer can issue this command to group cams from multiple
         * nucleus's to be displayed as a single stream.  
         * 
         * @see REM_MON_MS_SEGMENT_TYPE.
         */
        //typedef struct __attribute__ ((__packed__))
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct REM_MON_REQUEST_STRUCT { /** 32 Bytes for link data */

            /* This always has to be in the first byte or there will be trouble
             * 
             * REMOTE_DISPLAYED_CAMERAS_GET
             * REMOTE_DISPLAYED_CAMERAS_SET */
            public DATA_LINK_REMOTE_UNIT_CMD_TYPE Type;	

            /** Ignored for now (probably forever). **/
            public DPC_UPDATE_STATUS_TYPE Status;

            /** Increment this number when the Structure head changes. **/
            public char Version;

            /** What frame rate being requested. **/
            public char Refresh;

            /** Pretty useless unless you are a library number. **/
            public char Priority;
            
            /** Needs to be calculated and set by client, must match what is put in header files below. 
             * This is so that a client can force a "resync" if something goes wrong, and also means that
             * the command will not be confused withe something else "NORMAL". **/
            public char TotalSegments;

            /**  Master layout: say if its 2x2 presently. **/
            public int MSLayout;

            /** Use to do left/right etc. **/
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=9)]
            public uint[] Reserved;

            /** I cannot see a reason to use this but it was here so it
             * has to stay. **/
            private DL_PLAY_STATUS_STRUCT Play;
	
        } //REM_MON_REQUEST_STRUCT;
	
        /// <summary>
        /// This is used to describe string content inside the LINK_MS_SEGMENT.
        /// Its fairly primative at the moment.
        /// </summary>
        public enum REM_UNIT_STRING_TYPE {
            /// <summary>
            /// Later members take values by position: RU_IP_CAM_USERNAME is 2, RU_IP_CAM_PASSWORD 3
            /// and RU_RTSP_STREAM 4. The base type is int, so StringType takes four bytes in a
            /// segment.
            /// </summary>
            RU_NO_STRING,
            /** Might be handy at some point. */
            RU_OBNEVO_UNIT_NAME_STRING=1,//I dont know why this number is here but its in the real defines so I put it in as well.
            RU_IP_CAM_USERNAME,
            RU_IP_CAM_PASSWORD,
            RU_RTSP_STREAM
        }; // REM_UNIT_STRING_TYPE;

        /// <summary>
        /// This marshals to 304 bytes. Pack = 1 leaves FileSize at offset 244, which is not a
        /// multiple of eight.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        //typedef struct 
        public struct UPDATEFILEHEADER
        {
            //signed int       
            public int version;

            //40 char HD_PATHNAME_LEN_VALUE
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=40)]
            public char[] FileName;

            //unsigned char    
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=200)]
            //FilePath[HD_PATH_LEN];
            public char[] FilePath;  // PC filepath

            //long long        
            public long FileSize;
            
            // [numbers may be zero even if the name and path are used]
            public int FileNameStringLength;
            public int FilePathStringLength;

            /// <summary>
            /// A bool marshals by default as a four-byte Win32 BOOL, so RunFile takes offsets 260
            /// to 263 and Reserved starts at 264.
            /// </summary>
            public bool RunFile;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=10)]
            public int [] Reserved;
        } //UPDATEFILEHEADER;

        //typedef enum
        /// <summary>
        /// SPECIFIC_STATUS_ENUM       
        /// </summary>
        internal enum SPECIFIC_STATUS_ENUM {
            /// <summary>
            /// Values come from position, from 0 for CLOSE_CONN_FLASH_UPDATE to 18 for
            /// NEW_CAMERA_MAPPING, with MAX_SPECIFIC_STATUS at 19. Inserting a member renumbers
            /// every later status.
            /// </summary>
            CLOSE_CONN_FLASH_UPDATE, // implement all types of sdk
            DISK_STATUS, // implement
            REC_STATE_CHANGED, // implement
            VIDEO_IN_STATE_CHANGED, // implement
            ALARM_STATE_CHANGED, // implement
            CAM_POSITION_STATE_CHANGED, // implement
            JOB_STATE, // implement 
            UNIT_STATE_CHANGED, // no events yet
            DISKS_OF_INTEREST,	// existing ui may not handle this so disk status could report.
            RECORDED_TIME_CHANGE,
            CAM_MOVEMENT,
            DISK_SMART_DATA,		// Hard disk SMART attribute values
            CAMERA_MAPPING,		// TDC Network View
            DEBUG_MESSAGE,		// Text messages sent via RS232
            DISK_ONDISK_DATA,
            REQ_DISK_STATUS_CHANGE,	// Reply to either "CLOSE_CONN_FLASH_UPDATE" or "JOB_STATE_CHANGED".
            REQ_GENERAL_STATUS_CHANGE,// Reply to rand-o "check last status" style commands.
            UNIT_EVENT,		    // Reply to Event Subscribe
            NEW_CAMERA_MAPPING,	// TDC Network View also plays events into Alarm Log so MT can play human readable text.
            MAX_SPECIFIC_STATUS
        } // SPECIFIC_STATUS_ENUM;
}
