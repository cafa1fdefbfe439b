/*
 * Defines the binary packet layout exchanged over UDP: a FOOTBALL_HEADER of marker, packet type
 * and version, followed for result updates by a RESULT_UPDATE_NOTIFICATION. Both structs use
 * sequential layout with 4-byte packing, so Marshal copies them to and from a byte buffer field by
 * field, and each enum field takes an int, the default enum size.
 */
using System;
using System.Runtime.InteropServices;

namespace FootballNetwork.Header
    {
    public enum CONSTANTS
        {
        REPLY_RESULT_UPDATE = 0,
        NOTIFY_RESULT_UPDATE,
        /// <summary>
        /// Form1 writes this value into Marker, and checks Marker against it and Version against 1
        /// before it reads the packet type of a received packet.
        /// </summary>
        FOOTBALL_MARKER_HEADER
        };
/*
Match Indexes:
(Each group has the same 10, here we just send Match index..)
0 - Group a
1-3 - Group 1
4-6 - Group 2
7-9 - Group 3

*/
    [StructLayout(LayoutKind.Sequential, Pack = 4 , CharSet=CharSet.Ansi)]
    public struct FOOTBALL_HEADER
        {
        public CONSTANTS   Marker;         //int
        public CONSTANTS   PackType;       //int
        public int        Version;        // 
        }

    public enum RESULT_TYPE
        {
        MIN_RESULT = 0,
        ROUND_GROUP = MIN_RESULT,
        KNOCKOUT,
        LEAGUE,
        MAX_RESULTS
        }

    public enum ROUND_KNOCKOUT_INDEX
        {
        MIN_GROUP_INDEX = 0,
        NO_5TH_PLACE    = MIN_GROUP_INDEX,
        USING_5TH_PLACE,
        MAX_TABLE_LINES
        }

    [StructLayout(LayoutKind.Sequential, Pack = 4 , CharSet=CharSet.Ansi)]
    public struct RESULT_UPDATE_NOTIFICATION
        {
        public int          AgeIndex;
        public int          GroupIndex;
        public RESULT_TYPE  ResultType;
        public int          MatchIndex;
        public int          HomeScore;
        public int          AwayScore;
        }
    }
