using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace QuameRix
{
        /////////////////////
        // FROM defines.h
        /////////////////////
        //typedef enum
        internal enum Defines {
            /** We do not want to include all Obnevo's normal headers, so this is how it shall be. **/
            //Obnevo header marker has the value 'TD' (0x5444) = 21588
            OBNEVO_HEADER_MARKER = 0x5444, 
            OBNEVO_HEADER_VERSION           = 0x01,
	
            // For Matrix driven from SerialInputs etc.
            NUCLEUS_APP               = 0x00,
            /// <summary>
            /// This sizes every text array declared with it. Changing it changes the marshaled size
            /// of DL_PLAY_STATUS_STRUCT, StringCMDStruct, WDOG_MESSAGE, REM_MON_MS_SEGMENT_TYPE and
            /// H264_DATA_REQ_LIVE_INFO.
            /// </summary>
            MAX_COMMON_TEXT_CHARS     = 40, 
            /// <summary>
            /// DisksOfInterestHeader.disk is sized with the literal 50, not with this value, so
            /// changing this does not resize that array.
            /// </summary>
            MAX_DISKS                 = 50,

            /// <summary>
            /// Whilst this is the magic header for the data link is used to check the packets identity
            /// and is placed directly after the obnevo header marker.
            /// </summary>
            DATA_LINK_HEADER_MARKER = 0x4C44, //19524 - (int)Defines.DATA_LINK_HEADER_MARKER
            DATA_LINK_HEADER_VERSION= 0x01,
            REMOTE_CAM_DISPLAYED      = 0x20,
            USER_PASS_INVALID         = -32366, // use this when the password hash fails.
            /// <summary>
            /// The two disable values are bitwise complements within 16 bits: 0xAAAA ^ 0x5555 =
            /// 0xFFFF.
            /// </summary>
            WDOG_DISABLE_VAL          = unchecked((int)0xAAAA),
            WDOG_DISABLE_VAL2         = unchecked((int)0x5555),
            
            /// <summary>
            /// If every retry waits out the full reply timeout, a download gives up after 5 × 20 =
            /// 100 seconds.
            /// </summary>
            REMOTE_DB_REPLY_TIMEOUT   = 20, // seconds for the Remote DB to reply,
            REMOTE_DB_RETRIES         = 5,  // amount of time the downloader will retry for
        } //defines;

        /// <summary>
        /// These are the network ports used in Obnevo's Normal Udp UnitInfo and DataLink
        /// Broadcasts.  Normally they are not used by the application and have special
        /// intentions but are defined here fore explanation.
        /// </summary>
        /// Obnevo Ports
        internal enum TECTONPORT_OFFSET {
            BROADCAST_PORT,
            /// <summary>
            /// DATALINK_PORT is 1, the same step that separates NORMDESTPORT from DATALINKDESTPORT.
            /// </summary>
            DATALINK_PORT,
        } // TECTONPORT_OFFSET;

        /// <summary>
        /// Describes the type of Disk data that is within a Disk Device packet.  The structure
        /// is DisksStatusHeader.
        /// </summary>
        /// Used to tell us whether this is extended
	    internal enum ExtendedBcastType {
            /** No extended broadcast, just a status. */
            NO_EXTENDED_BROADCAST   = 0,
            EXTENDED_DETAILS        = 1,
            
            /** These are used with "InfoReq". **/
            HDDISPLAY_DETAILS       = 2,
            CAMERA_MAPPING_DETAILS  = 3
        } // ExtendedBcastType;

        //typedef struct __attribute__ ((__packed__))
        /// <summary>
        /// This describes the information coming back from the recorder.
        /// To find out what is actually contained within this structure see
        /// QuameRix.DiskInfoType (enum)
        /// </summary>
        /// Discovery for a DisksStatus
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct DisksStatusHeader {
            // Error cases
            public ulong error_block;
            /// <summary>
            /// error_block takes eight bytes, so this float sits at offset 8. The whole header
            /// marshals to 48 bytes.
            /// </summary>
            public float ata_sizeGB;
            public int error_type;
	
            // Set if the below are used
            public DiskInfoType DiskInfo;
            /// <summary>
            /// DiskInfo above is a four-byte int enum, so ata_vendor starts at offset 20. DiskInfo
            /// is decoded with the DiskInfoType masks and the DiskInfoOffset shifts.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=12)]
            public char[] ata_vendor; // 12 = VD_VENDOR_NAME_SIZE
	
            // Set if the below is used
            public DiskStatusType Status;
            /// <summary>
            /// Status is a uint enum at offset 32, read with the DiskStatusType masks and the
            /// DiskStatusOffset shifts. DiskType follows at 36.
            /// </summary>
            public int DiskType;
            public int MediaType; // a.k.a old H.264 algorithm type

            // Set if TimeFragsToFollow.. is non-zero
            public char TimeFragsToFollow;
            /// <summary>
            /// TimeFragsToFollow and DiskHealth are one byte each when marshaled, at offsets 44 and
            /// 45, which leaves DaysLeft at 46.
            /// </summary>
            public char DiskHealth; // 200 is excellent and can go below 100 when there are problems
            public ushort DaysLeft;
        }// DisksStatusHeadertyp;

        /// <summary>
        /// This marshals to 108 bytes: two four-byte ints, then 50 shorts.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DisksOfInterestHeader {
            /** source/DL_PROTOCOL/SOURCE/DATA_LINK.H.bak
             ** Both of these are now part of all DsOfInt structures so no need
             ** to keep them in different places; unless networks are changed.
             ** VD_MAX_DISKS_PER_STACK = 4 in the mounting libraries. 
             ** NUM_DISKS_BOARDS = 8 NODE boards.
             ** ALL_DISKS_IN_DC = VD_MAX_DISKS_PER_STACK * NUM_DISK_BOARDS
             ** = 4 * 8 */

            //unsigned char num_disks;
            public int num_disks;
            //unsigned char pad[3];
            public int Reserved1;

            //short disk[ALL_DISKS_IN_DC];
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=50)]
            public short[] disk;
        } // DisksOfInterestHeader;

        //typedef struct __attribute__ ((__packed__))
        /// <summary>
        /// this structure describes the S.M.A.R.T data we can get from the disks.
        /// </summary>
        /// Smart data for a list of disks
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DiskSMARTStatus {
            /* n.b. This is a Obnevo Disk-ID; e.g.
             * 0-3 on main digital board unless NAS is being used; then it is
             * the device-ID also; i.e. these are non-squid (absolute) numbers.
             * To translate this into (SQUID#.DISK#) the formula is:
             * Disk# = (DevID % 4) 
             * Squid# = (int)(DevID / 4);
             * going the other way is obvious.
             * this device id is equivilent to the (TDC or LOCAL) row_number*
             */
            public int DeviceID;
                
            /* hex representation, if the smart-status is not good
             ** this is probably a problem on the disk itself. 
             ** Attribute
             ** 0x01 read error rate        - specific to manufacturer device
             ** 0x03 spinup time            - how frask the disk takes to spin up
             ** 0x04 start/stop count       - how frask the drive can physically get up to speed
             ** 0x05 reallocated sector count - failure may be imminent under normal use
             ** 0x09 power on hours count   - counts time powered up regardless of spin status
             ** 0x0a spin retry count       - correlation with (0x03) spinup time
             ** 0xc0 power off retract count- specific to manufacturer device*/ 
            //unsigned char ata_vendor[VD_VENDOR_NAME_SIZE];
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=12)]
            public char[] ata_vendor;

            /* Name of vendor, eg. WESTERN DIGITAL*/
            //unsigned char DiskSerialNum[24];
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=24)]
            public char[] DiskSerialNum;

            /* Disk Serial Number*/

            public int     NumAtt; // if this is 0 then you know theres nothing in the next "block" unless
            // the disk didn't exist in the board and was deliberately relpaced by 0s.

            /* Log of stuff*/
            public char    HealthPercent;
            
            /* Fixed to 100% as we dont have enough spare gpio ports to do this properly.*/
            public char    PerfPercent;

            /* %days left for smart-failure, currently just a WAG based on the worst*/
            public short   ExpectDays;
            /// <summary>
            /// HealthPercent and PerfPercent are one byte each, so ExpectDays ends at offset 47.
            /// The four reserved words then fill bytes 48 to 63 of a 64-byte entry.
            /// </summary>
            public uint    Reserved2;	// really 2
            public uint    Reserved3;	// really 4
            public uint    Reserved4;	//really 4
            public uint    Reserved5;	//really 4
        }// DiskSMARTStatus;

        //typedef struct __attribute__ ((__packed__)) 
        /// <summary>
        /// each hardware disk has a set of parameters that SMART defines
        /// they are always 12bytes long but only 6 of them are useful to us:
        /// in truth we know that the disks take less of the bytes up, but in 
        /// the interest of accuracy we have left the arrays as they are.
        /// </summary>
        /// Each disks 12 bytes of SMART data IOT all S.M.A.R.T attributes
	    [StructLayout(LayoutKind.Sequential, Pack=1)]
        public struct DisksSMARTEntry
        {
            //unsigned char    Attribute;
            public char Attribute;
            
            //unsigned char    NormValue;
            public char NormValue;

            //unsigned char    WorstValue;
            public char WorstValue;

            //unsigned char    Threshold;
            public char Threshold;

            //unsigned char    InitValue;
            public char InitValue;

            //unsigned char    Res1;
            //unsigned char    Res2;
            //unsigned char    Res3;
            public char Res1;
            /// <summary>
            /// Res1 to Res3 pad the five one-byte fields to eight, so RawValue starts at offset 8
            /// and each entry marshals to 20 bytes.
            /// </summary>
            public char Res2;
            public char Res3;
            
            //unsigned int        RawValue;
            public uint RawValue;

            //unsigned int        InitRawValue;
            public uint InitRawValue;

            //unsigned int        Reserved4;
            public uint Reserved4;
        }// DisksSMARTEntry;
        //BEGIN respones to request to a remote NCF
        //typedef struct __attribute__ ((__packed__))
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        /// <summary>
        /// This can contain any one of the Specific Status Types
        /// QuameRix.SPECIFIC_STATUS_ENUM
        /// so we need to decide what status to put in each one
        /// </summary>
        public struct ReqBwidthTest {
            /// int16
            public short num_packets;

            /// int16
            public short size_packet;

            /// int32
            public int bandwidth;

            /// int32
            public int Reserved1;

            /// int32
            public int LinkInfoMarker;
        }// ReqBwidthTest;

        // BEGIN Define disk type
        //typedef enum
        /// <summary>
        /// Different disk types, this is in no way connected to what is on the unit
        /// </summary>
        internal enum DISK_TYPE_ENUM {
	        /// <summary>
	        /// Values start at 1, so a value of 0 matches no member.
	        /// </summary>
	        HDD		= 1,
            ATAPI_UNKNOWN	= 2,
            ATAPI_DVD	= 3,
            ATAPI_BLURAY	= 4,
            USB_MASS_STORAGE= 5,
        } // DISK_TYPE_ENUM;

        
        /// This structure is contigious in data types with change to contents
        /// of structure FullDiskStatusHeader in which case we only use this
        /// one initially to discover the disks in a board and its capabilities.
        [Flags]
        /// <summary>
        /// This describes the status of each error bit structure within the disks status header
        /// </summary>
        /// Status for each disk
		public enum DiskStatusType : uint {
            present     = 0x00000001, // This bit cleared in DSS if Bad Block.
            /// <summary>
            /// Bits 1 to 7 give 0 to 127 as (status &amp; 0xFE) &gt;&gt; 1. A present disk at 40
            /// encodes as 1 | (40 &lt;&lt; 1) = 0x51.
            /// </summary>
            CurrentTemp = 0x000000FE,
            /// <summary>
            /// Bits 8 to 14, also 0 to 127.
            /// </summary>
            MaxTemp     = 0x00007F00,
            /// <summary>
            /// Six bits, 15 to 20, so the count reads 0 to 63.
            /// </summary>
            DmaErrors   = 0x001F8000, // n.b. Powered down Unit here.
            /// <summary>
            /// Three bits, 21 to 23, so 0 to 7.
            /// </summary>
            SmartErrors = 0x00E00000, // Disk Smart wants to failby.
            /// <summary>
            /// Four bits, 24 to 27, so 0 to 15. The top four bits are single flags.
            /// </summary>
            LockedOut   = 0x0f000000, // Cannot access
            SpunDown    = 0x10000000, // Do not poll or you will get Bad Blocks
            PoweredDown = 0x20000000, // Do not poll or you will get Bad Blocks
            WriteProtect= 0x40000000, // This bit cleared if Bad Block detected.
            /// <summary>
            /// This bit means that the node it is attached to has NOT been registered as a locked out 
            /// software type
            /// </summary>
            ReplaySoftware = (uint)0x80000000,
        } //DiskStatusType_t; //

        
        //typedef enum
        /// <summary>
        /// It is is what these fields are broken into a bit at a time. First one is bottom bit.
        /// should be easy to read now.
        /// </summary>
        /// Additional info for each disk stored as a bit sequence.
        public enum DiskStatusOffset
        {
            /// <summary>
            /// Each offset is the lowest set bit of the DiskStatusType mask with the same name.
            /// Changing one without the other misreads the field.
            /// </summary>
            present_offset      = 0,
            CurrentTemp_offset  =1 ,
            MaxTemp_offset      =8 ,
            DmaErrors_offset    =15,
            SmartErrors_offset  =21,
            LockedOut_offset    =24,
            SpunDown_offset     =28,
            PoweredDown_offset  =29,
            WriteProtect_offset =30,
            ReplaySoftware_offset =31,
        } //DiskStatusOffset_t;

        //typedef struct __attribute__ ((__packed__))
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        /// <summary>
        /// This describes the information that is inside the DisksStatusHeader structure
        /// </summary>
        /// What we get back in reply to a Request Disk Status command
        public struct ReplySpecStatus {
                /* DataLinkSpecStatus_t : don't change as it remains backward-compatible with v4 */
            public uint	type; // int32
            /// <summary>
            /// Four uints, so the reply marshals to 16 bytes.
            /// </summary>
            public uint	num; // int32
	
                /** Set by ReqBwidthTest, REBwidthTestReply */
            public uint	Reserved1; // int32
            public uint Reserved2; // int32
        } // ReplySpecStatus;

        //typedef struct __attribute__ ((__packed__))
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        /// <summary>
        /// The structure is placed in the packet following the normal obnevo header and specifies what data is
        /// inside it.  So this structure describes the status field of the Specific Status structure.
        /// </summary>
        public struct ReqSpecStatus {
                // It is SpecificStatusType, but don't change as it remains backward-compatible
            public int specific_status;
            public uint valid_status_msk; 
            public uint StatusChange; /* disk.state_change or not */
            public uint payload;
            public uint payload_msk;
            public uint Value;
        } // ReqSpecStatus

        //typedef enum
        /// <summary>
        /// Tells us what offset within TEXT_STRING_HEADER_TYPE we are concerned with.
        /// and of course if the packet we wish to use matches this specification.
        /// </summary>
        public enum TEXT_STRING_TYPES {
            /// <summary>
            /// Counting NUM_CAM_TEXT_STRING_ID IDs from BASE_CAM_TEXT_STRING_ID covers 1 to 128, so
            /// COMMON_TEXT_STRING and SERIAL_TEXT_STRING at 129 and 130 sit just past them.
            /// </summary>
            BASE_CAM_TEXT_STRING_ID = 1,
            NUM_CAM_TEXT_STRING_ID = 128,
            COMMON_TEXT_STRING = 129,
            SERIAL_TEXT_STRING = 130,
        } // TEXT_STRING_TYPES;

        //typedef struct __attribute__ ((__packed__))
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        /// <summary>
        /// The command that describes all keywords for specific status request.
        /// What we get back in reply to a Request Disk Status command
        /// </summary>
        public struct MatrixCameras {
            /// int32
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=32)]
            public int[] MatrixNum;
        }
        //struct __attribute__ ((__packed__))
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        /// <summary>
        /// This command is used for debugging, hence the warning in defintion and the structures use.
        /// </summary>
        public struct WDOG_MESSAGE {
            /// int32
            public uint     DisableVal;

            /// int32
            public int      Reset;

            /// int32
            public int      Disable;

            /// int32
            public int      Time;

            /// int32
            public uint     DisableVal2;

            /// TEXT_STRING_LENGTH -> 40
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=(int)Defines.MAX_COMMON_TEXT_CHARS)]
            public char[] Message;

            /// int32[10]
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=10)]
            public int[] Reserved1;
        } //WDOG_MESSAGE_TYPE;

        /// <summary>
        /// This is so that I can have the delegates pass an event around.
        /// I have used it for the broadcasts for successful acknowledgement receipts.
        /// The StatusChange bit(s) specify the change and only the fields that need setting
        /// need to be there, the packet is defined in ObnevoNetwork.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack=1)]
        /// <summary>
        /// The structure can be polyfunctional inside messages so its not
        /// as precise as I would have liked.
        /// </summary>
        /// Used for discovery etc.
        public struct PACKET_SEND_DETAILS
        {
            /// <summary>
            /// A byte holds 0 to 255, and unchecked increments wrap from 255 to 0.
            /// </summary>
            public byte PacketCount; // may need for retransmit
            public int DestPort; // For tracking datalink losses
            public uint SessionID; // for data link cr-links
            public string IpAddr; // just in case I need this code.
            public uint UserHash;
            public uint PassHash;
            public uint DataLinkPassHash;
            /// <summary>
            /// The string, socket and endpoint members are references, so a copy of this struct
            /// shares the same UdpClient and endpoint.
            /// </summary>
            public System.Net.Sockets.UdpClient udp;
            public System.Net.IPEndPoint groupEP;
        } // PACKET_SEND_DETAILS;

        /// <summary>
        /// These values are used to indicate the current status of the remote DB on the 
        /// recorder.
        /// </summary>
        public enum REMOTE_DB_RESULT {
            /// <summary>
            /// This is the zero member, so a default REMOTEDBSTATUS starts with Result UNKNOWN;
            /// Status likewise starts at NONE and OrderBy at NO_ORDER.
            /// </summary>
            UNKNOWN,
            RECEIVED_OK,
            RECEIVED_BUT_TRUNCATED,
            COMMS_ERROR
        };

        /// <summary>
        /// Where the exchange with the remote DB currently is.
        /// </summary>
        public enum REMOTEDB_STATUS {
            NONE,
            SENT_REQ,
            GOT_REPLY,
            NEED_ANOTHER_REQ
        };

        /// <summary>
        /// The order in which the remote DB entries are requested.
        /// </summary>
        public enum DBORDER_TYPE {
            NO_ORDER,
            ASCENDING,
            DESCENDING
        };

        /// <summary>
        /// This structure will indicate whether a particular DB Query in any previous run is completed or not
        /// for a case where it is not (ReadOngoing is TRUE) then offline database will be immediately available
        /// otherwise the downloader will perform this on the fly if requested by the user. 
        /// </summary>
        /// local copy of the remote database
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct REMOTEDBSTATUS {
	        // The type
            public TalvoLix.DBREQ_TYPE ReqType;

	        // How many there are for this query
            public int EntriesRead;

	        // All available from download
            public int TotalEntries;

	        // Which ones we want plus contiguous limit
            public int LimitEntries;

            public bool ReadOngoing;

	        // If this is true, we cannot get anymore data from the download
            public bool FinishedRead;

            // Reset on each packet
            public bool ReqSendNextPack;
	        // How the download turned out
            public REMOTE_DB_RESULT Result;
            public REMOTEDB_STATUS Status;
            public int Timeout;
            public int Retries;

            // Filtering criteria
            public int TableNum;
            public uint StartTimeRx;
            public uint EndTimeRx;
            public int LastIdRx;
            public uint OrigStartTime;
            public uint OrigEndTime;
            public QuameRix.DBORDER_TYPE OrderBy;
            public int OrderColumn;
            public int LimitReadEntries;
            public bool FirstPacket;
            
            public int IDChanging;

            // The updated information
            // This is the current list in ready format
            public List<byte> Idlist;
            /// <summary>
            /// REMOTEDBSTATUS is a struct but Idlist and UpdateList are references. A copy shares
            /// both lists, while changes to the value fields of a copy never reach the original.
            /// </summary>
            public List<TalvoLix.DBListEntry> UpdateList;
        } // REMOTEDBSTATUS;

        /// <summary>
        /// This enum is used, in the context of the Local Database reports, to describe
        /// the current status of the report that is being used to download the information
        /// from each unit required.
        /// </summary>
        public enum REPORT_GEN_STATUS {
                /// <summary>
                /// NOT_ONGOING is zero, so a default REPORT_GEN_TYPE is idle.
                /// </summary>
                NOT_ONGOING, // idle
                STARTED,
                GETTING_DATABASE,
                ANALYSING_DATABASE
        } // REPORT_GEN_STATUS;

        /// <summary>
        /// This structure describes what the thread is doing that is generating the actual report.
        /// </summary>
        //typedef struct
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct REPORT_GEN_TYPE {
            /// <summary>
            /// Could be in this thread or other threads
            /// </summary>
            public REPORT_GEN_STATUS Status;
            // Used to know when to switch DC unit
            // This is incremented (in npp_downloadfuncs) as each one is completed
            // This may also control the buffer for itself.
            public int CurrentUnit;
            // When this is true, then start new unit
            public bool MultiUnit;

            // These following are the DCs to run reports against
            public string UnitIpSelected; // IP to report
            /// <summary>
            /// In a default REPORT_GEN_TYPE these strings are null, not empty.
            /// </summary>
            public string UnitNameSelected; // Currently the NN - "Library or elsewhere defined"
            public string UnitNumSelected;// The one string built from TDC recorder-name + (node.dcnumb) = DC#
            public string UnitVersionSelected; // The one true version
        } // REPORT_GEN_TYPE;

        /// <summary>
        /// Something that tells each squid on the recorder, or the TDC controller to only wake
        /// up if an appropriate Obnevo Message actually applies to it and also permits each DC
        /// a way of responding to requests.
        /// </summary>
        public enum REMOTE_UNIT_INFO_TYPE {
            /// <summary>
            /// Values start at 1, so 0 matches no member. NUM_REMOTE_UNIT_INFO_TYPES is one past
            /// the last.
            /// </summary>
            CAMERA_DISPLAYED_ON_MON = 1,
            NEW_MS_CAMERAS_DISP_ON_MON = 2,
            NUM_REMOTE_UNIT_INFO_TYPES = 3,
        }; // REMOTE_UNIT_INFO_TYPE;

	    /// <summary>
	    /// Fixed nonsense is what this is
	    /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct EXCLUDE_LIST {
            /** Composition is HDD DC999 */
            [MarshalAs(UnmanagedType.ByValArray, SizeConst=300)]
            public uint [] ExludeIp; //MAX_EXCLUDE_IPS
        } // EXCLUDE_LIST;
}
