/*
 * Defines the command codes and the fixed-layout headers that carry them. Every struct uses
 * sequential layout with Pack = 1, so fields are marshaled back to back with no padding, and each
 * size is the plain sum of its field sizes.
 */
#region Using directives
using System;
using System.Runtime.InteropServices;

#endregion



namespace QuameRix
{
    /// <summary>
    /// Each request has an odd code and its reply is that code plus one, for example
    /// H264_CMD_REQ_PLAY_INFO 7 is answered by 8. The enum has no access modifier, so it is
    /// internal, and a value must be cast to Int16 for a header field; the largest code, 48, fits.
    /// </summary>
    enum Commands
    {
        /// <summary>
        /// Zero belongs to no request or reply, so a zeroed header reads as H264_BAD_COMMAND.
        /// </summary>
        H264_BAD_COMMAND = 0,

        H264_CMD_REQ_LIVE_INFO = 1,
        H264_CMD_REPLY_LIVE_INFO = 2,

        H264_CMD_REQ_LIVE_IMAGE = 3,
        H264_CMD_REPLY_LIVE_IMAGE = 4,
        H264_CMD_REQ_RESEND_LIVE_IMAGE = 5,
        H264_CMD_REPLY_RESEND_LIVE_IMAGE = 6,

        H264_CMD_REQ_PLAY_INFO = 7,
        H264_CMD_REPLY_PLAY_INFO = 8,

        H264_CMD_REQ_PLAY_PACKETS = 9,
        H264_CMD_REPLY_PLAY_PACKETS = 10,

        H264_CMD_REQ_PLAY_FILE_DETAILS = 11,
        H264_CMD_REPLY_PLAY_FILE_DETAILS = 12,

        H264_CMD_REQ_RESEND_PLAY_PACKETS = 13,
        H264_CMD_REPLY_RESEND_PLAY_PACKETS = 14,

        H264_CMD_REQ_CLOSE_SESSION = 15,
        H264_CMD_REPLY_CLOSE_SESSION = 16,

        H264_CMD_REQ_SERIAL = 17,
        H264_CMD_REPLY_SERIAL = 18,

        H264_CMD_REQ_FLASH_INIT = 19,
        H264_CMD_REPLY_FLASH_INIT = 20,

        H264_CMD_REQ_FLASH_BUFF = 21,
        H264_CMD_REPLY_FLASH_BUFF = 22,

        H264_CMD_REQ_SPECIFIC_STATUS = 23,
        H264_CMD_REPLY_SPECIFIC_STATUS = 24,

        H264_CMD_REQ_CALIBRATE = 25,
        H264_CMD_REPLY_CALIBRATE = 26,

        H264_CMD_REQ_ALARM_LOG = 27,
        H264_CMD_REPLY_ALARM_LOG = 28,

        H264_CMD_REQ_FILE = 29,
        H264_CMD_REPLY_FILE = 30,

        H264_CMD_REQ_FILESYSTEM_TFAT = 31,
        H264_CMD_REPLY_FILESYSTEM_TFAT = 32,

        H264_CMD_REQ_FLASH_VERIFY = 33,
        H264_CMD_REPLY_FLASH_VERIFY = 34,

        H264_CMD_REQ_FLASH_BURN = 35,
        H264_CMD_REPLY_FLASH_BURN = 36,

        H264_CMD_REQ_COPY_INFO = 37,
        H264_CMD_REPLY_COPY_INFO = 38,

        H264_CMD_REQ_COPY_BLOCKS = 39,
        H264_CMD_REPLY_COPY_BLOCKS = 40,

        H264_CMD_REQ_LINK_CALIBRATE = 41,
        H264_CMD_REPLY_LINK_CALIBRATE = 42,

        H264_CMD_REQ_COMPRESSED_PLAY_INFO = 43,
        H264_CMD_REPLY_COMPRESSED_PLAY_INFO = 44,

        H264_CMD_REQ_WATCHDOG_RESET = 45,
        H264_CMD_REPLY_WATCHDOG_RESET = 46,

        H264_CMD_REQ_DUAL_STREAM_INFO = 47,
        H264_CMD_REPLY_DUAL_STREAM_INFO = 48,
    };

    /// <summary>
    /// Four bytes when marshaled.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CommandHeader
    {
        public Int16 command;
        public Int16 length;
    };

    /// <summary>
    /// Eight bytes when marshaled; its first four bytes match CommandHeader's layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CommandReplyHeader
    {
        public Int16 command;
        public Int16 length;
        public Int16 error;
        public Int16 pad1; // to ensure that timestamp is dword aligned. 
    };

    /// <summary>
    /// Twenty bytes when marshaled. A UInt32 wraps after 2^32 counts, and unchecked UInt32
    /// subtraction of an earlier value from a later one still gives the right difference across a
    /// single wrap.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CalPac
    {
        public UInt32 index;
        public UInt32 Start_uS;
        public UInt32 Current_uS;
        public UInt32 Received_us;
        public UInt32 Reserved1;
    };
}
