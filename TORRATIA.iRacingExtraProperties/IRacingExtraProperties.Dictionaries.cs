/*
 * Holds the state and fixed lookup tables that the rest of the partial IRacingExtraProperties
 * class reads and writes; nothing here runs beyond field initializers. Opponent data is spread
 * over many parallel dictionaries, one property per map, so the same key (an int, or a long for
 * the class-level maps) gathers one row across all of them. Several layers repeat much of the same
 * property set: leaderboard maps, lBDriver_ and lBClass_ maps, lBPerClass_ maps nested under a
 * long key, and lBSLB_ maps, with default_ fallback values of matching types. Fixed tables give
 * labels for 50 profiling stopwatch slots and a chat command string per action name, and interval
 * constants at the end set the update cadences.
 */
using System.Collections.Generic;
using System.Diagnostics;
using SimHub.Plugins;
using System;
using System.Windows.Forms;
using Newtonsoft.Json;
using iRacingSDK;
using iRacingSDK.Support;
using log4net.Repository.Hierarchy;

namespace TORRATIA.iRacingExtraProperties
{
    public partial class IRacingExtraProperties : IPlugin, IDataPlugin, IWPFSettingsV2, IWPFSettings
    {
        /// <summary>
        /// Readonly text identical to the enclosing namespace name, fixed once the object is built.
        /// </summary>
        private readonly string pluginName = "TORRATIA.iRacingExtraProperties";
        /// <summary>
        /// Starts true and is not readonly, so other members of the class can switch it while the
        /// plugin runs.
        /// </summary>
        private bool hideHiddenProps = true;

        #region Stopwatches
        /// <summary>
        /// Empty at construction and keyed by int; stopwatch_Names below gives labels for keys 0
        /// through 49. Being readonly, this map stays the same instance while entries are added or
        /// removed.
        /// </summary>
        private readonly Dictionary<int, Stopwatch> stopwatch = new Dictionary<int, Stopwatch>();
        /// <summary>
        /// Keyed by int like stopwatch, with a list of doubles per key; a List grows without limit,
        /// so each per-key list keeps every value added until something removes entries.
        /// </summary>
        private readonly Dictionary<int, List<double>> stopwatch_List = new Dictionary<int, List<double>>();
        /// <summary>
        /// Gives a label for each of 50 keys, 0 through 49 with no gaps; the prefix before a dash
        /// names the group (dataUpdate, Settings, FullSpeed, 10FPS, 5FPS, 1FPS, 5Sec, Leaderboard,
        /// Delegates) and the text after it a sub-part. Reading a key outside 0–49 with the indexer
        /// throws KeyNotFoundException, so a new slot needs an entry added here.
        /// </summary>
        private readonly Dictionary<int, string> stopwatch_Names = new Dictionary<int, string>() {
            {0, "dataUpdate" },
            {1, "Settings" },
            {2, "Settings - Steering Wheel Image" },
            {3, "Settings - Other Setting to Props" },
            {4, "FullSpeed" },
            {5, "FullSpeed - USDFI Page Controls" },
            {6, "FullSpeed - Dash/Overlay Controls" },
            {7, "FullSpeed - Refuel button logic" },
            {8, "FullSpeed - Flags" },
            {9, "FullSpeed - Pit Distances" },
            {10, "FullSpeed - Sector Times" },
            {11, "FullSpeed - 0 - 100 Kph Time + 0 - 60 Mph Time" },
            {12, "FullSpeed - 0 - Pit Speed Time" },
            {13, "FullSpeed - Best Clean Lap" },
            {14, "FullSpeed - Player Dynamic Values" },
            {15, "FullSpeed - Drivers Ahead/Behind Distance" },
            {16, "10FPS" },
            {17, "10FPS - Handbrake Input Visibility" },
            {18, "10FPS - Slow Car Ahead" },
            {19, "10FPS - Refuel Target" },
            {20, "5FPS - Push To Pass" },
            {21, "1FPS" },
            {22, "1FPS - Under Pace Car" },
            {23, "1FPS - Auto Pit Screen Blachimont workaround" },
            {24, "1FPS - My All Time Best Lap" },
            {25, "1FPS - Temperature delta" },
            {26, "5Sec - Fuel Calculator " },
            {27, "5Sec" },
            {28, "5Sec - Qualification Results" },
            {29, "Leaderboard" },
            {30, "Leaderboard - Static data collection" },
            {31, "Leaderboard - Dynamic data collection 10FPS" },
            {32, "Leaderboard - Dynamic data collection 1FPS" },
            {33, "Leaderboard - Live Positions 1FPS" },
            {34, "Leaderboard - Live Positions - Collect" },
            {35, "Leaderboard - Live Positions - Process" },
            {36, "Leaderboard - Live Positions - Find my class" },
            {37, "Leaderboard - Live Positions - Find all opponents" },
            {38, "Leaderboard - Opponents Current Stint Length 1FPS" },
            {39, "Leaderboard - iRating Gain Loss 5Sec" },
            {40, "Leaderboard - Class SoF" },
            {41, "Leaderboard - Gap to class leader and intevals 10FPS" },
            {42, "Leaderboard - Drivers Ahead/Behind Gaps 10FPS" },
            {43, "Leaderboard - Non Relative Gaps previous/next in class 10FPS" },
            {44, "Leaderboard - Non Relative Gaps previous/next in class 1FPS" },
            {45, "Leaderboard - Opponents Last Pit Stop Duration" },
            {46, "Leaderboard - Opponent Tracker Dots Values Full Speed" },
            {47, "Leaderboard - Session Overall Fatest Lap Time 1FPS" },
            {48, "Leaderboard - Session CLASS Overall Fatest Lap Time 1FPS" },
            {49, "Delegates Dynamic mapping" }
        };

        #endregion
        #region Chat

        /// <summary>
        /// Maps each action name to a chat command string. Pit entries start with #, and across the
        /// Request, Toggle and Clear key groups a bare code, a code with a ! before it and a code
        /// with a - before it are used in turn, while Pit_Clear_All uses #clear. Admin entries
        /// start with ! and some carry an argument, as in !trackstate 50 or !gridset 3. Fuel steps
        /// come in 1, 5 and 10 with the unit letters l, g and k, each as + and -. The ten
        /// Chat_Send_Message values are empty at construction; the map is readonly but its values
        /// can still be replaced by key.
        /// </summary>
        private readonly Dictionary<string, string> chatCommands = new Dictionary<string, string>() {
            {"Pit_Request_All", "#t ws fr fuel" },
            {"Pit_Request_Tires_All", "#t" },
            {"Pit_Request_Tires_Front", "#lf rf" },
            {"Pit_Request_Tires_Rear", "#lr rr" },
            {"Pit_Request_Tires_Left", "#l" },
            {"Pit_Request_Tires_Right", "#r" },
            {"Pit_Request_Tires_LeftFront", "#lf" },
            {"Pit_Request_Tires_LeftRear", "#lr" },
            {"Pit_Request_Tires_RightFront", "#rf" },
            {"Pit_Request_Tires_RightRear", "#rr" },
            {"Pit_Request_WindshieldTearOff", "#ws" },
            {"Pit_Request_FastRepair", "#fr" },
            {"Pit_Request_Fuel", "#fuel" },
            {"Pit_Request_Fuel_+1l", "#fuel +1l" },
            {"Pit_Request_Fuel_+5l", "#fuel +5l" },
            {"Pit_Request_Fuel_+10l", "#fuel +10l" },
            {"Pit_Request_Fuel_+1g", "#fuel +1g" },
            {"Pit_Request_Fuel_+5g", "#fuel +5g" },
            {"Pit_Request_Fuel_+10g", "#fuel +10g" },
            {"Pit_Request_Fuel_+1k", "#fuel +1k" },
            {"Pit_Request_Fuel_+5k", "#fuel +5k" },
            {"Pit_Request_Fuel_+10k", "#fuel +10k" },
            {"Pit_Request_Fuel_-1l", "#fuel -1l" },
            {"Pit_Request_Fuel_-5l", "#fuel -5l" },
            {"Pit_Request_Fuel_-10l", "#fuel -10l" },
            {"Pit_Request_Fuel_-1g", "#fuel -1g" },
            {"Pit_Request_Fuel_-5g", "#fuel -5g" },
            {"Pit_Request_Fuel_-10g", "#fuel -10g" },
            {"Pit_Request_Fuel_-1k", "#fuel -1k" },
            {"Pit_Request_Fuel_-5k", "#fuel -5k" },
            {"Pit_Request_Fuel_-10k", "#fuel -10k" },
            {"Pit_Toggle_All", "#!t !ws !fr !fuel" },
            {"Pit_Toggle_Tires_All", "#!t" },
            {"Pit_Toggle_Tires_Front", "#!lf !rf" },
            {"Pit_Toggle_Tires_Rear", "#!lr !rr" },
            {"Pit_Toggle_Tires_Left", "#!l" },
            {"Pit_Toggle_Tires_Right", "#!r" },
            {"Pit_Toggle_Tires_LeftFront", "#!lf" },
            {"Pit_Toggle_Tires_LeftRear", "#!lr" },
            {"Pit_Toggle_Tires_RightFront", "#!rf" },
            {"Pit_Toggle_Tires_RightRear", "#!rr" },
            {"Pit_Toggle_WindshieldTearOff", "#!ws" },
            {"Pit_Toggle_FastRepair", "#!fr" },
            {"Pit_Toggle_Fuel", "#!fuel" },
            {"Pit_Clear_All", "#clear" },
            {"Pit_Clear_Tires_All", "#-t" },
            {"Pit_Clear_Tires_Front", "#-lf -rf" },
            {"Pit_Clear_Tires_Rear", "#-lr -rr" },
            {"Pit_Clear_Tires_Left", "#-l" },
            {"Pit_Clear_Tires_Right", "#-r" },
            {"Pit_Clear_Tires_LeftFront", "#-lf" },
            {"Pit_Clear_Tires_LeftRear", "#-lr" },
            {"Pit_Clear_Tires_RightFront", "#-rf" },
            {"Pit_Clear_Tires_RightRear", "#-rr" },
            {"Pit_Clear_WindshieldTearOff", "#-ws" },
            {"Pit_Clear_FastRepair", "#-fr" },
            {"Pit_Clear_Fuel", "#-fuel" },
            {"Admin_Advance", "!advance" },
            {"Admin_Track_State", "!trackstate" },
            {"Admin_Track_State_Carry_Over", "!trackstate -1" },
            {"Admin_Track_State_0", "!trackstate 0" },
            {"Admin_Track_State_5", "!trackstate 5" },
            {"Admin_Track_State_10", "!trackstate 10" },
            {"Admin_Track_State_15", "!trackstate 15" },
            {"Admin_Track_State_20", "!trackstate 20" },
            {"Admin_Track_State_25", "!trackstate 25" },
            {"Admin_Track_State_30", "!trackstate 30" },
            {"Admin_Track_State_35", "!trackstate 35" },
            {"Admin_Track_State_40", "!trackstate 40" },
            {"Admin_Track_State_45", "!trackstate 45" },
            {"Admin_Track_State_50", "!trackstate 50" },
            {"Admin_Track_State_55", "!trackstate 55" },
            {"Admin_Track_State_60", "!trackstate 60" },
            {"Admin_Track_State_65", "!trackstate 65" },
            {"Admin_Track_State_70", "!trackstate 70" },
            {"Admin_Track_State_75", "!trackstate 75" },
            {"Admin_Track_State_80", "!trackstate 80" },
            {"Admin_Track_State_85", "!trackstate 85" },
            {"Admin_Track_State_90", "!trackstate 90" },
            {"Admin_Track_State_95", "!trackstate 95" },
            {"Admin_Track_State_100", "!trackstate 100" },
            {"Admin_Grid_Set_1", "!gridset 1" },
            {"Admin_Grid_Set_2", "!gridset 2" },
            {"Admin_Grid_Set_3", "!gridset 3" },
            {"Admin_Grid_Set_4", "!gridset 4" },
            {"Admin_Grid_Set_5", "!gridset 5" },
            {"Admin_Grid_Set_6", "!gridset 6" },
            {"Admin_Grid_Set_7", "!gridset 7" },
            {"Admin_Grid_Set_8", "!gridset 8" },
            {"Admin_Grid_Set_9", "!gridset 9" },
            {"Admin_Grid_Set_10", "!gridset 10" },
            {"Admin_Grid_Start", "!gridstart" },
            {"Admin_Chat", "!chat" },
            {"Admin_Nchat", "!nchat" },
            {"Admin_Yellow", "!yellow" },
            {"Admin_Clear_All", "!clearall" },
            {"Admin_Restart_Single", "!restart single" },
            {"Admin_Restart_Double", "!restart double" },
            {"Admin_Pit_Close", "!pitclose" },
            {"Admin_Pit_Open", "!pitopen" },
            {"Admin_Pace_Laps_+1", "!pacelaps +1" },
            {"Admin_Pace_Laps_-1", "!pacelaps -1" },
            {"Chat_Send_Message_01",  "" },
            {"Chat_Send_Message_02",  "" },
            {"Chat_Send_Message_03",  "" },
            {"Chat_Send_Message_04",  "" },
            {"Chat_Send_Message_05",  "" },
            {"Chat_Send_Message_06",  "" },
            {"Chat_Send_Message_07",  "" },
            {"Chat_Send_Message_08",  "" },
            {"Chat_Send_Message_09",  "" },
            {"Chat_Send_Message_10",  "" },
        };

        /// <summary>
        /// Holds one entry for each Chat_Send_Message key in chatCommands, named with a _Last
        /// suffix, so the two maps pair up by stem: Chat_Send_Message_03 goes with
        /// Chat_Send_Message_03_Last. All ten keys exist from construction, so indexer reads on
        /// them find an entry unless one is removed.
        /// </summary>
        private readonly Dictionary<string, string> chatMessagesLast = new Dictionary<string, string>() {
            {"Chat_Send_Message_01_Last",  "" },
            {"Chat_Send_Message_02_Last",  "" },
            {"Chat_Send_Message_03_Last",  "" },
            {"Chat_Send_Message_04_Last",  "" },
            {"Chat_Send_Message_05_Last",  "" },
            {"Chat_Send_Message_06_Last",  "" },
            {"Chat_Send_Message_07_Last",  "" },
            {"Chat_Send_Message_08_Last",  "" },
            {"Chat_Send_Message_09_Last",  "" },
            {"Chat_Send_Message_10_Last",  "" }
        };
        #endregion
        #region DashController

        /// <summary>
        /// The increased, decreased and changed groups each pair a long time value with a new and
        /// an old value under the same string key. The increased and decreased groups store
        /// doubles, and the changed group stores strings; all nine maps start empty.
        /// </summary>
        private readonly Dictionary<string, long> increasedTime = new Dictionary<string, long>();
        private readonly Dictionary<string, double> increasedNewData = new Dictionary<string, double>();
        private readonly Dictionary<string, double> increasedOldData = new Dictionary<string, double>();

        /// <summary>
        /// Same layout as the increased group but in separate maps, so one key can carry its own
        /// time and value records for both directions at once.
        /// </summary>
        private readonly Dictionary<string, long> decreasedTime = new Dictionary<string, long>();
        private readonly Dictionary<string, double> decreasedNewData = new Dictionary<string, double>();
        private readonly Dictionary<string, double> decreasedOldData = new Dictionary<string, double>();

        /// <summary>
        /// Both new and old data are strings here, so a value has to be turned into text before it
        /// is stored, and the same number formatted two ways would be stored as two different
        /// strings.
        /// </summary>
        private readonly Dictionary<string, long> changedTime = new Dictionary<string, long>();
        private readonly Dictionary<string, string> changedNewData = new Dictionary<string, string>();
        private readonly Dictionary<string, string> changedOldData = new Dictionary<string, string>();

        /// <summary>
        /// Created stopped with zero elapsed time, as every new Stopwatch is; being readonly it can
        /// only be started, stopped, reset or restarted in place, never replaced.
        /// </summary>
        private readonly Stopwatch enginestartedStopwatch = new Stopwatch();

        /// <summary>
        /// Plain strings that are not readonly, so they can be reassigned on any update; the two
        /// color fields hold color names as text, starting as Black.
        /// </summary>
        private string HYSMode = "";
        private string HYSModeColor = "Black";
        private string HYSModeTextColor = "Black";
        #endregion

        #region Page 20 - Fuel calculator

        /// <summary>
        /// The four previousStint maps share int keys and hold nullable values, so a key can be
        /// present while its value is still null; reading .Value on such an entry throws
        /// InvalidOperationException, so HasValue has to be checked first.
        /// </summary>
        private readonly Dictionary<int, TimeSpan?> previousStintDuration = new Dictionary<int, TimeSpan?>();
        private readonly Dictionary<int, TimeSpan?> previousStintLapTimeAverage = new Dictionary<int, TimeSpan?>();
        private readonly Dictionary<int, TimeSpan?> previousStintBestLapTime = new Dictionary<int, TimeSpan?>();
        private readonly Dictionary<int, int?> previousStintLaps = new Dictionary<int, int?>();
        /// <summary>
        /// A List keeps insertion order and allows repeats, and this one starts empty, so any
        /// average or sum over it must handle a count of zero; LINQ Average on an empty
        /// List&lt;double&gt; throws InvalidOperationException.
        /// </summary>
        private readonly List<double> currentStintLaps = new List<double>();
        /// <summary>
        /// Starts true; it is one flag, not a value per lap, so it applies to whichever lap is
        /// current until something sets it again.
        /// </summary>
        private bool stintLapValid = true;

        #endregion

        /// <summary>
        /// Also created stopped at zero and readonly, so only its own Start, Stop, Reset and
        /// Restart calls change it.
        /// </summary>
        private readonly Stopwatch lapChangedStopwatch = new Stopwatch();

        #region Delta Track temperature & Air temperature
        /// <summary>
        /// This stopwatch and timeInPitBox both start stopped at zero and accumulate elapsed time
        /// across Start/Stop pairs until Reset or Restart sets them back to zero.
        /// </summary>
        private readonly Stopwatch currentStintDuration = new Stopwatch();

        private readonly Stopwatch timeInPitBox = new Stopwatch();

        /// <summary>
        /// Kept as preformatted text with an explicit sign and one decimal, starting at +0.0, so a
        /// value stored here later should use the same format to keep the shown text consistent.
        /// </summary>
        private string trackTempDelta = "+0.0";
        private string airTempDelta = "+0.0";
        #endregion

        #region Figuring out if the player is in the top ahead/behind of everyone
        /// <summary>
        /// A fixed int default for car-index values; being readonly it cannot change after
        /// construction.
        /// </summary>
        private readonly int Default_CarIdx = 1000;
        /// <summary>
        /// The six opponent maps map int to int and start empty; the general and the in-class sets
        /// each come in ahead and behind versions, so a caller picks a map by both direction and
        /// class scope.
        /// </summary>
        private readonly Dictionary<int, int> opponentsCarIdx = new Dictionary<int, int>();
        private readonly Dictionary<int, int> opponentsInClassCarIdx = new Dictionary<int, int>();
        private readonly Dictionary<int, int> opponentsAheadCarIdx = new Dictionary<int, int>();
        private readonly Dictionary<int, int> opponentsBehindCarIdx = new Dictionary<int, int>();
        private readonly Dictionary<int, int> opponentsAheadInClassCarIdx = new Dictionary<int, int>();
        private readonly Dictionary<int, int> opponentsBehindInClassCarIdx = new Dictionary<int, int>();

        /// <summary>
        /// Unlike the readonly opponent maps above, these two RLB maps can be reassigned, so code
        /// elsewhere may swap in a whole new dictionary instead of clearing this one; anything
        /// still holding the old reference keeps the old contents.
        /// </summary>
        private Dictionary<int, int> RLBCurrentopponentsAheadCarIdx = new Dictionary<int, int>();
        private Dictionary<int, int> RLBCurrentopponentsBehindCarIdx = new Dictionary<int, int>();
        /// <summary>
        /// Mutable int that starts at -10 rather than 0.
        /// </summary>
        private int currentLap = -10;
        #endregion

        #region Enabled pages
        /// <summary>
        /// Holds page numbers and starts with page 1 already in it; a List allows duplicates, so
        /// adding a page that is present adds a second copy unless the caller checks Contains
        /// first.
        /// </summary>
        private readonly List<int> enabledPages = new List<int>() { 1 };
        #endregion

        #region Drivers Ahead/Behind
        /// <summary>
        /// Nullable double per int key, so a car can have an entry whose distance is null; ahead
        /// and behind are separate maps, so one side can hold a value while the other holds null.
        /// </summary>
        private readonly Dictionary<int, double?> driverAhead_Distance = new Dictionary<int, double?>();
        private readonly Dictionary<int, double?> driverBehind_Distance = new Dictionary<int, double?>();
        /// <summary>
        /// Covered distance per int key, with the same nullable double value type as the two
        /// distance maps above.
        /// </summary>
        private readonly Dictionary<int, double?> leaderboardCoveredDistance = new Dictionary<int, double?>();
        #endregion

        #region Leaderboard - Live Positions
        /// <summary>
        /// The live-position data is kept in three forms: a map from int to nullable double, a list
        /// of key/value pairs, and an ordered list of the int keys alone. None of the three is
        /// readonly, so each can be replaced by a newly built collection instead of being cleared.
        /// </summary>
        private Dictionary<int, double?> orderedLivePosition = new Dictionary<int, double?>();
        private List<KeyValuePair<int, double?>> livePositionList = new List<KeyValuePair<int, double?>>();
        private List<int> orderedLeaderboardLivePositionOnTrackList = new List<int>();
        #endregion

        #region Leaderboard - Qualification
        /// <summary>
        /// Class values are stored as long, the same key type the per-class maps further down use;
        /// being a List, carClassList can hold the same class more than once unless additions are
        /// filtered.
        /// </summary>
        private readonly List<long> carClassList = new List<long>();
        /// <summary>
        /// List of ints for the player's class, not readonly, so it can be replaced whole.
        /// </summary>
        private List<int> orderedLivePosition_MyClassList = new List<int>();
        /// <summary>
        /// carClassRelSpeed, carClassRelSpeedList and orderedcarClassRelSpeedList all hold long
        /// values; only the ordered one can be reassigned.
        /// </summary>
        private readonly List<long> carClassRelSpeed = new List<long>();
        private readonly List<long> carClassRelSpeedList = new List<long>();
        private List<long> orderedcarClassRelSpeedList = new List<long>();

        /// <summary>
        /// Ten class slots, numbered 0 to 9, each get the same four collections: a readonly map
        /// from int to nullable double, then an ordered map, a list of pairs and an ordered list of
        /// ints, the last three reassignable. With ten fixed slots, an eleventh class index has no
        /// slot here.
        /// </summary>
        private readonly Dictionary<int, double?> livePosition_Class0 = new Dictionary<int, double?>();
        private Dictionary<int, double?> orderedLivePosition_Class0 = new Dictionary<int, double?>();
        private List<KeyValuePair<int, double?>> livePosition_ClassList0 = new List<KeyValuePair<int, double?>>();
        private List<int> orderedLivePosition_ClassList0 = new List<int>();

        private readonly Dictionary<int, double?> livePosition_Class1 = new Dictionary<int, double?>();
        private Dictionary<int, double?> orderedLivePosition_Class1 = new Dictionary<int, double?>();
        private List<KeyValuePair<int, double?>> livePosition_ClassList1 = new List<KeyValuePair<int, double?>>();
        private List<int> orderedLivePosition_ClassList1 = new List<int>();

        private readonly Dictionary<int, double?> livePosition_Class2 = new Dictionary<int, double?>();
        private Dictionary<int, double?> orderedLivePosition_Class2 = new Dictionary<int, double?>();
        private List<KeyValuePair<int, double?>> livePosition_ClassList2 = new List<KeyValuePair<int, double?>>();
        private List<int> orderedLivePosition_ClassList2 = new List<int>();

        private readonly Dictionary<int, double?> livePosition_Class3 = new Dictionary<int, double?>();
        private Dictionary<int, double?> orderedLivePosition_Class3 = new Dictionary<int, double?>();
        private List<KeyValuePair<int, double?>> livePosition_ClassList3 = new List<KeyValuePair<int, double?>>();
        private List<int> orderedLivePosition_ClassList3 = new List<int>();

        private readonly Dictionary<int, double?> livePosition_Class4 = new Dictionary<int, double?>();
        private Dictionary<int, double?> orderedLivePosition_Class4 = new Dictionary<int, double?>();
        private List<KeyValuePair<int, double?>> livePosition_ClassList4 = new List<KeyValuePair<int, double?>>();
        private List<int> orderedLivePosition_ClassList4 = new List<int>();

        private readonly Dictionary<int, double?> livePosition_Class5 = new Dictionary<int, double?>();
        private Dictionary<int, double?> orderedLivePosition_Class5 = new Dictionary<int, double?>();
        private List<KeyValuePair<int, double?>> livePosition_ClassList5 = new List<KeyValuePair<int, double?>>();
        private List<int> orderedLivePosition_ClassList5 = new List<int>();

        private readonly Dictionary<int, double?> livePosition_Class6 = new Dictionary<int, double?>();
        private Dictionary<int, double?> orderedLivePosition_Class6 = new Dictionary<int, double?>();
        private List<KeyValuePair<int, double?>> livePosition_ClassList6 = new List<KeyValuePair<int, double?>>();
        private List<int> orderedLivePosition_ClassList6 = new List<int>();

        private readonly Dictionary<int, double?> livePosition_Class7 = new Dictionary<int, double?>();
        private Dictionary<int, double?> orderedLivePosition_Class7 = new Dictionary<int, double?>();
        private List<KeyValuePair<int, double?>> livePosition_ClassList7 = new List<KeyValuePair<int, double?>>();
        private List<int> orderedLivePosition_ClassList7 = new List<int>();

        private readonly Dictionary<int, double?> livePosition_Class8 = new Dictionary<int, double?>();
        private Dictionary<int, double?> orderedLivePosition_Class8 = new Dictionary<int, double?>();
        private List<KeyValuePair<int, double?>> livePosition_ClassList8 = new List<KeyValuePair<int, double?>>();
        private List<int> orderedLivePosition_ClassList8 = new List<int>();

        private readonly Dictionary<int, double?> livePosition_Class9 = new Dictionary<int, double?>();
        private Dictionary<int, double?> orderedLivePosition_Class9 = new Dictionary<int, double?>();
        private List<KeyValuePair<int, double?>> livePosition_ClassList9 = new List<KeyValuePair<int, double?>>();
        private List<int> orderedLivePosition_ClassList9 = new List<int>();

        /// <summary>
        /// Not readonly, unlike the ten numbered iRating maps below, so it can be pointed at one of
        /// them or at a new map; writes through such a reference reach whichever map it refers to.
        /// </summary>
        private Dictionary<int, double> classOpponentsIRatingsCurrent = new Dictionary<int, double>();
        /// <summary>
        /// One int-to-double map per class slot 0 to 9, matching the ten livePosition_Class slots
        /// above.
        /// </summary>
        private readonly Dictionary<int, double> classOpponentsIRatings0 = new Dictionary<int, double>();
        private readonly Dictionary<int, double> classOpponentsIRatings1 = new Dictionary<int, double>();
        private readonly Dictionary<int, double> classOpponentsIRatings2 = new Dictionary<int, double>();
        private readonly Dictionary<int, double> classOpponentsIRatings3 = new Dictionary<int, double>();
        private readonly Dictionary<int, double> classOpponentsIRatings4 = new Dictionary<int, double>();
        private readonly Dictionary<int, double> classOpponentsIRatings5 = new Dictionary<int, double>();
        private readonly Dictionary<int, double> classOpponentsIRatings6 = new Dictionary<int, double>();
        private readonly Dictionary<int, double> classOpponentsIRatings7 = new Dictionary<int, double>();
        private readonly Dictionary<int, double> classOpponentsIRatings8 = new Dictionary<int, double>();
        private readonly Dictionary<int, double> classOpponentsIRatings9 = new Dictionary<int, double>();
        #endregion

        #region Session Info YAML

        /// <summary>
        /// Both start at -1 and are doubles rather than ints.
        /// </summary>
        private double lapsRemaining = -1;
        private double totalLaps = -1;
        #endregion

        #region Push To Pass

        /// <summary>
        /// Starts at 1 rather than 0; if used as a divisor before any update, that start value
        /// leaves the dividend unchanged.
        /// </summary>
        private double restrictedMaxFuel = 1;
        /// <summary>
        /// Nullable int starting at 0, so null is a third state besides the numbers; in C#, a
        /// comparison such as == 1 on a null int? is false.
        /// </summary>
        private int? refuelEnabled = 0;

        /// <summary>
        /// Both paths are built once, when the object is created, from the application's base
        /// directory rather than the current working directory, and point at JSON files under
        /// PluginsData\Common.
        /// </summary>
        private readonly string pathPitEntryTrkPct = AppDomain.CurrentDomain.BaseDirectory + @"\PluginsData\Common\IRacingExtraProperties.pitEntryTrkPct.json";
        private readonly string pathPitExitTrkPct = AppDomain.CurrentDomain.BaseDirectory + @"\PluginsData\Common\IRacingExtraProperties.pitExitTrkPct.json";
        /// <summary>
        /// List of doubles that is not readonly, so the whole list can be swapped out; it starts
        /// empty.
        /// </summary>
        private List<double> pTrackerLapKeys = new List<double>();
        #endregion

        #region My All Time Best Lap

        private readonly int meterPrecision = 10;
        /// <summary>
        /// time0 and time0Pit both start at 1000 and are mutable doubles.
        /// </summary>
        private double time0 = 1000;
        private double time0Pit = 1000;

        /// <summary>
        /// lapValid and lapValidOld both start true; holding a current and a previous value lets a
        /// change between updates be seen by comparing the two.
        /// </summary>
        private bool lapValid = true;
        private bool lapValidOld = true;

        /// <summary>
        /// Starts at zero length, equal to TimeSpan.Zero; any code that keeps the shorter of two
        /// times has to treat zero as empty, since no real lap is shorter.
        /// </summary>
        private TimeSpan myBestCleanLap = new TimeSpan(0, 0, 0);
        #endregion

        #region Leaderboard Stuff
        /// <summary>
        /// Readonly nullable int set to 10000, with the same int? type as the values of lastPitLap
        /// below.
        /// </summary>
        private readonly int? default_lastPitLap = 10000;
        private readonly Dictionary<int, int?> lastPitLap = new Dictionary<int, int?>();
        /// <summary>
        /// leaderCoveredDist, leaderLapDistPct, leaderEstTime and leaderFound are keyed by long
        /// rather than int; an int passes to them by implicit conversion, but a long key needs a
        /// cast to use the int-keyed maps.
        /// </summary>
        private readonly Dictionary<long, double?> leaderCoveredDist = new Dictionary<long, double?>();
        private readonly Dictionary<long, double?> leaderLapDistPct = new Dictionary<long, double?>();

        private readonly Dictionary<long, double?> leaderEstTime = new Dictionary<long, double?>();
        private readonly Dictionary<long, bool> leaderFound = new Dictionary<long, bool>();
        /// <summary>
        /// Pit-in and pit-lane-in times are plain doubles, not nullable, so a missing key has to be
        /// checked with TryGetValue or ContainsKey rather than read as null.
        /// </summary>
        private readonly Dictionary<long, double> leaderboardLastPitInTime = new Dictionary<long, double>();
        private readonly Dictionary<long, double> leaderboardLastPitLaneInTime = new Dictionary<long, double>();
        /// <summary>
        /// Long key to int value; starts empty like the other leader maps.
        /// </summary>
        private readonly Dictionary<long, int> classLeaderOppoNb = new Dictionary<long, int>();

        /// <summary>
        /// Each default_ field has the same type as the values of the leaderboard map with the
        /// matching name: default_StintLength is int? like leaderboardStintLength and
        /// default_LastLapTime is a TimeSpan like leaderboardLastLapTime, so a default can go into
        /// that map without conversion. All are readonly.
        /// </summary>
        private readonly int? default_CurrentLap = 0;
        private readonly string default_IRGainEstimation = "";
        /// <summary>
        /// Color defaults are text: this one and the licence and gain colors are eight-digit hex
        /// strings starting with FF, while others use color names such as Black, White and
        /// Transparent, so both forms appear among the defaults.
        /// </summary>
        private readonly string default_ClassColor = "#FF33ceff";
        private readonly string default_ClassName = "";
        private readonly string default_LicColor = "#FF8800A0";
        private readonly string default_LicTextColor = "Black";
        /// <summary>
        /// The licence and safety-rating defaults are placeholder texts with a letter, a space,
        /// then a number.
        /// </summary>
        private readonly string default_LicString = "R 0.0k";
        private readonly string default_SafetyRating = "R 0.00";
        private readonly string default_CarName = "";
        /// <summary>
        /// The TimeSpan defaults are built with new TimeSpan(0, 0, 0), which equals TimeSpan.Zero.
        /// </summary>
        private readonly TimeSpan default_LastLapTime = new TimeSpan(0, 0, 0);
        private readonly double? default_GapToLeader = 0.0;
        private readonly double? default_NonRelativeGapToLeader = 0.0;
        private readonly string default_CarNumber = "";
        private readonly string default_Name = "";
        private readonly double? default_TrackPositionPercent = 0.0;
        private readonly TimeSpan default_BestLapTime = new TimeSpan(0, 0, 0);
        private readonly TimeSpan default_GapChangeLastLap = new TimeSpan(0, 0, 0);
        private readonly int? default_StintLength = 0;
        private readonly string default_TireCompound = "";
        private readonly string default_TireCompoundColor = "Transparent";
        private readonly string default_ClubName = "";
        private readonly double? default_LapDifference = 0.0;
        private readonly double? default_EstTime = 0.0;
        private readonly string default_GapToLeaderString = "";
        private readonly string default_IntervalString = "";
        private readonly string default_PositionInClassGain = "";
        private readonly string default_PositionInClassGainColor = "#FF8800A0";
        private readonly double? default_Interval = 0.0;
        private readonly string default_CarLogoPath = "";
        private readonly double? default_LastPitStopDuration = 0.0;
        private readonly double? default_LastPitLaneDuration = 0.0;
        private readonly string default_LastLapColor = "White";

        /// <summary>
        /// The tracker maps share int keys and describe one dot each: lap fraction, a normal and a
        /// lapper pair of top/left values, size, font size, visibility, class position, and a
        /// lapper color with its own visibility flag. Only trackerLapdistPct allows null; the
        /// others hold plain values, so an absent key must be handled at lookup rather than as
        /// null.
        /// </summary>
        private readonly Dictionary<int, double?> trackerLapdistPct = new Dictionary<int, double?>();
        private readonly Dictionary<int, double> trackerTopValue = new Dictionary<int, double>();
        private readonly Dictionary<int, double> trackerLeftValue = new Dictionary<int, double>();
        private readonly Dictionary<int, double> trackerLapperTopValue = new Dictionary<int, double>();
        private readonly Dictionary<int, double> trackerLapperLeftValue = new Dictionary<int, double>();
        private readonly Dictionary<int, double> trackerSizeValue = new Dictionary<int, double>();
        private readonly Dictionary<int, double> trackerFontSizeValue = new Dictionary<int, double>();
        private readonly Dictionary<int, bool> trackerVisible = new Dictionary<int, bool>();
        private readonly Dictionary<int, double> trackerPositionInClass = new Dictionary<int, double>();
        private readonly Dictionary<int, string> trackerLapperColor = new Dictionary<int, string>();
        private readonly Dictionary<int, bool> trackerLapperColorVisible = new Dictionary<int, bool>();

        // Will contain the latest updated dynamic values
        private readonly Dictionary<int, int?> leaderboardCurrentLap = new Dictionary<int, int?>();
        /// <summary>
        /// Bool per int key; a missing key gives false through TryGetValue's out value but throws
        /// KeyNotFoundException through the indexer.
        /// </summary>
        private readonly Dictionary<int, bool> leaderboardLapIncreased = new Dictionary<int, bool>();
        private readonly Dictionary<int, string> leaderboardIRGainEstimation = new Dictionary<int, string>();
        private readonly Dictionary<int, string> leaderboardClassColor = new Dictionary<int, string>();
        private readonly Dictionary<int, string> leaderboardClassName = new Dictionary<int, string>();
        private readonly Dictionary<int, string> leaderboardLicColor = new Dictionary<int, string>();
        private readonly Dictionary<int, string> leaderboardLicTextColor = new Dictionary<int, string>();
        private readonly Dictionary<int, string> leaderboardLicString = new Dictionary<int, string>();
        private readonly Dictionary<int, string> leaderboardSafetyRating = new Dictionary<int, string>();
        /// <summary>
        /// Nullable int per key, so a driver can be listed with no class index yet.
        /// </summary>
        private readonly Dictionary<int, int?> leaderboardClassArrayIndex = new Dictionary<int, int?>();
        private readonly Dictionary<int, double> leaderboardIRating = new Dictionary<int, double>();

        private readonly Dictionary<int, string> leaderboardCarName = new Dictionary<int, string>();
        private readonly Dictionary<int, TimeSpan> leaderboardLastLapTime = new Dictionary<int, TimeSpan>();
        private readonly Dictionary<int, double?> leaderboardGapToLeader = new Dictionary<int, double?>();
        private readonly Dictionary<int, double?> leaderboardNonRelativeGapToLeader = new Dictionary<int, double?>();
        private readonly Dictionary<int, string> leaderboardCarNumber = new Dictionary<int, string>();
        private readonly Dictionary<int, string> leaderboardName = new Dictionary<int, string>();
        private readonly Dictionary<int, string> leaderboardTeamName = new Dictionary<int, string>();
        private readonly Dictionary<int, string> leaderboardAbbrevName = new Dictionary<int, string>();
        private readonly Dictionary<int, string> leaderboardInitials = new Dictionary<int, string>();
        private readonly Dictionary<int, bool> leaderboardIsInPit = new Dictionary<int, bool>();
        private readonly Dictionary<int, bool> leaderboardIsConnected = new Dictionary<int, bool>();
        private readonly Dictionary<int, double?> leaderboardTrackPositionPercent = new Dictionary<int, double?>();
        private readonly Dictionary<int, TimeSpan> leaderboardBestLapTime = new Dictionary<int, TimeSpan>();
        /// <summary>
        /// Delta to best is a plain double while the lap times around it are TimeSpans.
        /// </summary>
        private readonly Dictionary<int, double> leaderboardDeltaToBest = new Dictionary<int, double>();
        private readonly Dictionary<int, string> leaderboardLastLapColor = new Dictionary<int, string>();
        private readonly Dictionary<int, TimeSpan> leaderboardGapChangeLastLap = new Dictionary<int, TimeSpan>();
        private readonly Dictionary<int, int?> leaderboardStintLength = new Dictionary<int, int?>();
        private readonly Dictionary<int, string> leaderboardTireCompound = new Dictionary<int, string>();
        private readonly Dictionary<int, string> leaderboardTireCompoundColor = new Dictionary<int, string>();
        private readonly Dictionary<int, string> leaderboardClubName = new Dictionary<int, string>();
        private readonly Dictionary<int, double?> leaderboardLapDifference = new Dictionary<int, double?>();
        private readonly Dictionary<int, double?> leaderboardEstTime = new Dictionary<int, double?>();
        private readonly Dictionary<int, string> leaderboardGapToLeaderString = new Dictionary<int, string>();
        private readonly Dictionary<int, string> leaderboardIntervalString = new Dictionary<int, string>();
        /// <summary>
        /// Position, position in class and their Displayed versions are separate maps, so the shown
        /// value can differ from the computed one for the same key.
        /// </summary>
        private readonly Dictionary<int, int> leaderboardPosition = new Dictionary<int, int>();
        private readonly Dictionary<int, int> leaderboardPositionInClass = new Dictionary<int, int>();
        private readonly Dictionary<int, int> leaderboardPositionDisplayed = new Dictionary<int, int>();
        private readonly Dictionary<int, int> leaderboardPositionInClassDisplayed = new Dictionary<int, int>();
        /// <summary>
        /// Gain text and its color sit in parallel string maps under the same key.
        /// </summary>
        private readonly Dictionary<int, string> leaderboardPositionInClassGain = new Dictionary<int, string>();
        private readonly Dictionary<int, string> leaderboardPositionInClassGainColor = new Dictionary<int, string>();
        private readonly Dictionary<int, double?> leaderboardInterval = new Dictionary<int, double?>();
        private readonly Dictionary<int, string> leaderboardCarLogoPath = new Dictionary<int, string>();
        private readonly Dictionary<int, long> leaderboardCarClassID = new Dictionary<int, long>();
        private readonly Dictionary<int, long> leaderboardCarClassRelSpeed = new Dictionary<int, long>();
        private readonly Dictionary<int, double?> leaderboardLastPitStopDuration = new Dictionary<int, double?>();
        private readonly Dictionary<int, double?> leaderboardLastPitLaneDuration = new Dictionary<int, double?>();
        private readonly Dictionary<int, string> leaderboardLicence = new Dictionary<int, string>();

        // Linked to Leaderboard
        // Used in case LBOpponentValues of a highly dynamic data is required between different processes such as in 1-2-5-10FPS updates
        // Class | Driver - Create - Read - Update - Delete
        private readonly Dictionary<int, int?> lBDriver_CurrentLap = new Dictionary<int, int?>();
        /// <summary>
        /// The lBDriver_ maps repeat most of the leaderboard property set under int keys, add
        /// lBDriver_CarClassEstLapTime, and have no LapIncreased, EstTime, LastLapColor or Licence
        /// map.
        /// </summary>
        private readonly Dictionary<int, string> lBDriver_IRGainEstimation = new Dictionary<int, string>();
        private readonly Dictionary<int, double?> lBDriver_CarClassEstLapTime = new Dictionary<int, double?>();
        private readonly Dictionary<int, string> lBDriver_ClassColor = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBDriver_ClassName = new Dictionary<int, string>();
        private readonly Dictionary<int, long> lBDriver_CarClassRelSpeed = new Dictionary<int, long>();
        private readonly Dictionary<int, string> lBDriver_LicColor = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBDriver_LicTextColor = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBDriver_LicString = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBDriver_SafetyRating = new Dictionary<int, string>();
        private readonly Dictionary<int, int?> lBDriver_ClassArrayIndex = new Dictionary<int, int?>();
        private readonly Dictionary<int, double> lBDriver_IRating = new Dictionary<int, double>();
        private readonly Dictionary<int, string> lBDriver_CarName = new Dictionary<int, string>();
        private readonly Dictionary<int, TimeSpan> lBDriver_LastLapTime = new Dictionary<int, TimeSpan>();
        private readonly Dictionary<int, double?> lBDriver_GapToLeader = new Dictionary<int, double?>();
        private readonly Dictionary<int, double?> lBDriver_NonRelativeGapToLeader = new Dictionary<int, double?>();
        private readonly Dictionary<int, string> lBDriver_CarNumber = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBDriver_Name = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBDriver_TeamName = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBDriver_AbbrevName = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBDriver_Initials = new Dictionary<int, string>();
        private readonly Dictionary<int, bool> lBDriver_IsInPit = new Dictionary<int, bool>();
        private readonly Dictionary<int, bool> lBDriver_IsConnected = new Dictionary<int, bool>();
        private readonly Dictionary<int, double?> lBDriver_TrackPositionPercent = new Dictionary<int, double?>();
        private readonly Dictionary<int, TimeSpan> lBDriver_BestLapTime = new Dictionary<int, TimeSpan>();
        private readonly Dictionary<int, double> lBDriver_DeltaToBest = new Dictionary<int, double>();
        private readonly Dictionary<int, TimeSpan> lBDriver_GapChangeLastLap = new Dictionary<int, TimeSpan>();
        private readonly Dictionary<int, int?> lBDriver_StintLength = new Dictionary<int, int?>();
        private readonly Dictionary<int, string> lBDriver_TireCompound = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBDriver_TireCompoundColor = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBDriver_ClubName = new Dictionary<int, string>();
        private readonly Dictionary<int, double?> lBDriver_LapDifference = new Dictionary<int, double?>();
        private readonly Dictionary<int, string> lBDriver_GapToLeaderString = new Dictionary<int, string>();
        private readonly Dictionary<int, int> lBDriver_Position = new Dictionary<int, int>();
        private readonly Dictionary<int, int> lBDriver_PositionInClass = new Dictionary<int, int>();
        private readonly Dictionary<int, int> lBDriver_PositionDisplayed = new Dictionary<int, int>();
        private readonly Dictionary<int, int> lBDriver_PositionInClassDisplayed = new Dictionary<int, int>();
        private readonly Dictionary<int, string> lBDriver_PositionInClassGain = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBDriver_PositionInClassGainColor = new Dictionary<int, string>();
        private readonly Dictionary<int, double?> lBDriver_Interval = new Dictionary<int, double?>();
        private readonly Dictionary<int, string> lBDriver_IntervalString = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBDriver_CarLogoPath = new Dictionary<int, string>();
        private readonly Dictionary<int, long> lBDriver_CarClassID = new Dictionary<int, long>();
        private readonly Dictionary<int, double?> lBDriver_LastPitStopDuration = new Dictionary<int, double?>();
        private readonly Dictionary<int, double?> lBDriver_LastPitLaneDuration = new Dictionary<int, double?>();

        /// <summary>
        /// The lBClass_ maps mirror the lBDriver_ set with the same key and value types, except
        /// that there is no lBClass_CarClassRelSpeed.
        /// </summary>
        private readonly Dictionary<int, int?> lBClass_CurrentLap = new Dictionary<int, int?>();
        private readonly Dictionary<int, string> lBClass_IRGainEstimation = new Dictionary<int, string>();
        private readonly Dictionary<int, double?> lBClass_CarClassEstLapTime = new Dictionary<int, double?>();
        private readonly Dictionary<int, string> lBClass_ClassColor = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBClass_ClassName = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBClass_LicColor = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBClass_LicTextColor = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBClass_LicString = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBClass_SafetyRating = new Dictionary<int, string>();
        private readonly Dictionary<int, int?> lBClass_ClassArrayIndex = new Dictionary<int, int?>();
        private readonly Dictionary<int, double> lBClass_IRating = new Dictionary<int, double>();
        private readonly Dictionary<int, string> lBClass_CarName = new Dictionary<int, string>();
        private readonly Dictionary<int, TimeSpan> lBClass_LastLapTime = new Dictionary<int, TimeSpan>();
        private readonly Dictionary<int, double?> lBClass_GapToLeader = new Dictionary<int, double?>();
        private readonly Dictionary<int, double?> lBClass_NonRelativeGapToLeader = new Dictionary<int, double?>();
        private readonly Dictionary<int, string> lBClass_CarNumber = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBClass_Name = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBClass_TeamName = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBClass_AbbrevName = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBClass_Initials = new Dictionary<int, string>();
        private readonly Dictionary<int, bool> lBClass_IsInPit = new Dictionary<int, bool>();
        private readonly Dictionary<int, bool> lBClass_IsConnected = new Dictionary<int, bool>();
        private readonly Dictionary<int, double?> lBClass_TrackPositionPercent = new Dictionary<int, double?>();
        private readonly Dictionary<int, TimeSpan> lBClass_BestLapTime = new Dictionary<int, TimeSpan>();
        private readonly Dictionary<int, double> lBClass_DeltaToBest = new Dictionary<int, double>();
        private readonly Dictionary<int, TimeSpan> lBClass_GapChangeLastLap = new Dictionary<int, TimeSpan>();
        private readonly Dictionary<int, int?> lBClass_StintLength = new Dictionary<int, int?>();
        private readonly Dictionary<int, string> lBClass_TireCompound = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBClass_TireCompoundColor = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBClass_ClubName = new Dictionary<int, string>();
        private readonly Dictionary<int, double?> lBClass_LapDifference = new Dictionary<int, double?>();
        private readonly Dictionary<int, string> lBClass_GapToLeaderString = new Dictionary<int, string>();
        private readonly Dictionary<int, int> lBClass_Position = new Dictionary<int, int>();
        private readonly Dictionary<int, int> lBClass_PositionInClass = new Dictionary<int, int>();
        private readonly Dictionary<int, int> lBClass_PositionDisplayed = new Dictionary<int, int>();
        private readonly Dictionary<int, int> lBClass_PositionInClassDisplayed = new Dictionary<int, int>();
        private readonly Dictionary<int, string> lBClass_PositionInClassGain = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBClass_PositionInClassGainColor = new Dictionary<int, string>();
        private readonly Dictionary<int, double?> lBClass_Interval = new Dictionary<int, double?>();
        private readonly Dictionary<int, string> lBClass_IntervalString = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBClass_CarLogoPath = new Dictionary<int, string>();
        private readonly Dictionary<int, long> lBClass_CarClassID = new Dictionary<int, long>();
        private readonly Dictionary<int, double?> lBClass_LastPitStopDuration = new Dictionary<int, double?>();
        private readonly Dictionary<int, double?> lBClass_LastPitLaneDuration = new Dictionary<int, double?>();

        /// <summary>
        /// Two-level map in which a long key picks an inner int-to-int map. Reading an absent outer
        /// key with the indexer throws KeyNotFoundException, so an inner dictionary has to be added
        /// for a key before it is read that way; the same holds for every lBPerClass_ map below.
        /// </summary>
        private readonly Dictionary<long, Dictionary<int, int>> classSpeedClassPositionToCarIdx = new Dictionary<long, Dictionary<int, int>>();
        /// <summary>
        /// opponentsPerClassWithPosition and opponentsPerClassStartingPosition are flat int-to-int
        /// maps, not nested under a class key.
        /// </summary>
        private readonly Dictionary<int, int> opponentsPerClassWithPosition = new Dictionary<int, int>();
        private readonly Dictionary<int, int> opponentsPerClassStartingPosition = new Dictionary<int, int>();
        /// <summary>
        /// classSpeedToName and classSpeedToColor use the same long key type as classOpponentsCount
        /// and classSpeedToIRatings, so one long value can look up a name, a color, a count and a
        /// list of ratings.
        /// </summary>
        private readonly Dictionary<long, string> classSpeedToName = new Dictionary<long, string>();
        private readonly Dictionary<long, string> classSpeedToColor = new Dictionary<long, string>();
        private readonly Dictionary<long, int> classOpponentsCount = new Dictionary<long, int>();
        /// <summary>
        /// A List keeps insertion order and allows duplicates, so keeping one entry per name needs
        /// a Contains check before adding.
        /// </summary>
        private readonly List<string> classNames = new List<string>();
        /// <summary>
        /// Each long key owns its own List&lt;double&gt;; that list has to be created and added
        /// before ratings are appended through the indexer.
        /// </summary>
        private readonly Dictionary<long, List<double>> classSpeedToIRatings = new Dictionary<long, List<double>>();
        /// <summary>
        /// One flat list of doubles, not split by key like classSpeedToIRatings.
        /// </summary>
        private readonly List<double> classOpponentsIRatingsGlobal = new List<double>();

        /// <summary>
        /// The lBPerClass_ maps nest per-driver values under a long key and cover part of the
        /// lBClass_ set: no CarClassEstLapTime, LicTextColor, ClassArrayIndex,
        /// NonRelativeGapToLeader, TrackPositionPercent, Position, PositionInClass, CarLogoPath or
        /// CarClassID map appears among them.
        /// </summary>
        private readonly Dictionary<long, Dictionary<int, int?>> lBPerClass_CurrentLap = new Dictionary<long, Dictionary<int, int?>>();
        private readonly Dictionary<long, Dictionary<int, string>> lBPerClass_IRGainEstimation = new Dictionary<long, Dictionary<int, string>>();
        private readonly Dictionary<long, Dictionary<int, string>> lBPerClass_ClassColor = new Dictionary<long, Dictionary<int, string>>();
        private readonly Dictionary<long, Dictionary<int, string>> lBPerClass_ClassName = new Dictionary<long, Dictionary<int, string>>();
        private readonly Dictionary<long, Dictionary<int, string>> lBPerClass_LicColor = new Dictionary<long, Dictionary<int, string>>();
        private readonly Dictionary<long, Dictionary<int, string>> lBPerClass_LicString = new Dictionary<long, Dictionary<int, string>>();
        private readonly Dictionary<long, Dictionary<int, string>> lBPerClass_SafetyRating = new Dictionary<long, Dictionary<int, string>>();
        private readonly Dictionary<long, Dictionary<int, double>> lBPerClass_IRating = new Dictionary<long, Dictionary<int, double>>();
        private readonly Dictionary<long, Dictionary<int, string>> lBPerClass_CarName = new Dictionary<long, Dictionary<int, string>>();
        private readonly Dictionary<long, Dictionary<int, TimeSpan>> lBPerClass_LastLapTime = new Dictionary<long, Dictionary<int, TimeSpan>>();
        private readonly Dictionary<long, Dictionary<int, double?>> lBPerClass_GapToLeader = new Dictionary<long, Dictionary<int, double?>>();
        private readonly Dictionary<long, Dictionary<int, string>> lBPerClass_CarNumber = new Dictionary<long, Dictionary<int, string>>();
        private readonly Dictionary<long, Dictionary<int, string>> lBPerClass_Name = new Dictionary<long, Dictionary<int, string>>();
        private readonly Dictionary<long, Dictionary<int, string>> lBPerClass_TeamName = new Dictionary<long, Dictionary<int, string>>();
        private readonly Dictionary<long, Dictionary<int, string>> lBPerClass_AbbrevName = new Dictionary<long, Dictionary<int, string>>();
        private readonly Dictionary<long, Dictionary<int, string>> lBPerClass_Initials = new Dictionary<long, Dictionary<int, string>>();
        private readonly Dictionary<long, Dictionary<int, bool>> lBPerClass_IsInPit = new Dictionary<long, Dictionary<int, bool>>();
        private readonly Dictionary<long, Dictionary<int, bool>> lBPerClass_IsConnected = new Dictionary<long, Dictionary<int, bool>>();
        private readonly Dictionary<long, Dictionary<int, TimeSpan>> lBPerClass_BestLapTime = new Dictionary<long, Dictionary<int, TimeSpan>>();
        private readonly Dictionary<long, Dictionary<int, double>> lBPerClass_DeltaToBest = new Dictionary<long, Dictionary<int, double>>();
        private readonly Dictionary<long, Dictionary<int, TimeSpan>> lBPerClass_GapChangeLastLap = new Dictionary<long, Dictionary<int, TimeSpan>>();
        private readonly Dictionary<long, Dictionary<int, int?>> lBPerClass_StintLength = new Dictionary<long, Dictionary<int, int?>>();
        private readonly Dictionary<long, Dictionary<int, string>> lBPerClass_TireCompound = new Dictionary<long, Dictionary<int, string>>();
        private readonly Dictionary<long, Dictionary<int, string>> lBPerClass_TireCompoundColor = new Dictionary<long, Dictionary<int, string>>();
        private readonly Dictionary<long, Dictionary<int, string>> lBPerClass_ClubName = new Dictionary<long, Dictionary<int, string>>();
        private readonly Dictionary<long, Dictionary<int, double?>> lBPerClass_LapDifference = new Dictionary<long, Dictionary<int, double?>>();
        private readonly Dictionary<long, Dictionary<int, string>> lBPerClass_GapToLeaderString = new Dictionary<long, Dictionary<int, string>>();
        private readonly Dictionary<long, Dictionary<int, int>> lBPerClass_PositionDisplayed = new Dictionary<long, Dictionary<int, int>>();
        private readonly Dictionary<long, Dictionary<int, int>> lBPerClass_PositionInClassDisplayed = new Dictionary<long, Dictionary<int, int>>();
        private readonly Dictionary<long, Dictionary<int, string>> lBPerClass_PositionInClassGain = new Dictionary<long, Dictionary<int, string>>();
        private readonly Dictionary<long, Dictionary<int, string>> lBPerClass_PositionInClassGainColor = new Dictionary<long, Dictionary<int, string>>();
        private readonly Dictionary<long, Dictionary<int, double?>> lBPerClass_Interval = new Dictionary<long, Dictionary<int, double?>>();
        private readonly Dictionary<long, Dictionary<int, string>> lBPerClass_IntervalString = new Dictionary<long, Dictionary<int, string>>();
        private readonly Dictionary<long, Dictionary<int, double?>> lBPerClass_LastPitStopDuration = new Dictionary<long, Dictionary<int, double?>>();
        private readonly Dictionary<long, Dictionary<int, double?>> lBPerClass_LastPitLaneDuration = new Dictionary<long, Dictionary<int, double?>>();


        // Linked to Side Left Board
        // Used in case LBOpponentValues of a highly dynamic data is required between different processes such as in 1-2-5-10FPS updates
        // SLB - Create - Read - Update - Delete
        private readonly Dictionary<int, string> lBSLB_ClassColor = new Dictionary<int, string>();
        /// <summary>
        /// The lBSLB_ maps are keyed by int but type some values differently from the leaderboard
        /// maps: lBSLB_Interval and lBSLB_iRating hold strings where leaderboardInterval and
        /// leaderboardIRating hold numbers, and the set adds P2P count and status, row color and
        /// best-lap color maps.
        /// </summary>
        private readonly Dictionary<int, string> lBSLB_LicColor = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBSLB_LicString = new Dictionary<int, string>();
        private readonly Dictionary<int, TimeSpan> lBSLB_LastLapTime = new Dictionary<int, TimeSpan>();
        private readonly Dictionary<int, string> lBSLB_CarNumber = new Dictionary<int, string>();
        /// <summary>
        /// Has the same key and value types as lBSLB_CarNumber, so the two can be compared entry by
        /// entry.
        /// </summary>
        private readonly Dictionary<int, string> lBSLB_CarNumberOld = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBSLB_Name = new Dictionary<int, string>();
        private readonly Dictionary<int, bool> lBSLB_IsInPit = new Dictionary<int, bool>();
        private readonly Dictionary<int, TimeSpan> lBSLB_BestLapTime = new Dictionary<int, TimeSpan>();
        private readonly Dictionary<int, TimeSpan> lBSLB_GapChangeLastLap = new Dictionary<int, TimeSpan>();
        private readonly Dictionary<int, int> lBSLB_PositionDisplayed = new Dictionary<int, int>();
        private readonly Dictionary<int, int> lBSLB_PositionInClassDisplayed = new Dictionary<int, int>();
        private readonly Dictionary<int, string> lBSLB_PositionInClassGain = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBSLB_PositionInClassGainColor = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBSLB_IRGainEstimation = new Dictionary<int, string>();
        private readonly Dictionary<int, double> lBSLB_DeltaToBest = new Dictionary<int, double>();
        private readonly Dictionary<int, int?> lBSLB_StintLength = new Dictionary<int, int?>();
        private readonly Dictionary<int, string> lBSLB_TireCompound = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBSLB_TireCompoundColor = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBSLB_LicTextColor = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBSLB_CarLogoPath = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBSLB_GapToLeaderString = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBSLB_Interval = new Dictionary<int, string>();
        private readonly Dictionary<int, double?> lBSLB_LastPitStopDuration = new Dictionary<int, double?>();
        private readonly Dictionary<int, string> lBSLB_LastLapColor = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBSLB_BestLapColor = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBSLB_CarName = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBSLB_TeamName = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBSLB_ClubName = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBSLB_Licence = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBSLB_SafetyRating = new Dictionary<int, string>();
        private readonly Dictionary<int, string> lBSLB_iRating = new Dictionary<int, string>();
        /// <summary>
        /// Nullable int count per key, so a car can be listed with no count, beside a plain bool
        /// status map.
        /// </summary>
        private readonly Dictionary<int, int?> lBSLB_P2PCount = new Dictionary<int, int?>();
        private readonly Dictionary<int, bool> lBSLB_P2PStatus = new Dictionary<int, bool>();
        private readonly Dictionary<int, string> lBSLB_RowColor = new Dictionary<int, string>();
        private readonly Dictionary<int, bool> lBSLB_LapIncreased = new Dictionary<int, bool>();

        /// <summary>
        /// Ahead and behind RLB gaps are nullable doubles, each paired with a color string map
        /// under the same int key.
        /// </summary>
        private readonly Dictionary<int, double?> lBRLB_Ahead_RelativeGapToPlayer = new Dictionary<int, double?>();
        private readonly Dictionary<int, string> lBRLB_Ahead_RelativeGapToPlayerColor = new Dictionary<int, string>();
        private readonly Dictionary<int, double?> lBRLB_Behind_RelativeGapToPlayer = new Dictionary<int, double?>();
        private readonly Dictionary<int, string> lBRLB_Behind_RelativeGapToPlayerColor = new Dictionary<int, string>();

        /// <summary>
        /// Both are readonly ints; the rounding value 2, if passed as the digits count to
        /// Math.Round, turns a gap of 1.2345 into 1.23.
        /// </summary>
        private readonly int gapColorDelay = 500;
        private readonly int gapColorRoundingDecimal = 2;
        /// <summary>
        /// Four gap groups (ahead, behind, ahead in class, behind in class) each pair a nullable
        /// gap with a color string under the same int key; the in-class groups are separate maps,
        /// so one car can hold a value in both.
        /// </summary>
        private readonly Dictionary<int, double?> relativeAheadGapToPlayer = new Dictionary<int, double?>();
        private readonly Dictionary<int, string> relativeAheadGapToPlayerColor = new Dictionary<int, string>();

        private readonly Dictionary<int, double?> relativeBehindGapToPlayer = new Dictionary<int, double?>();
        private readonly Dictionary<int, string> relativeBehindGapToPlayerColor = new Dictionary<int, string>();

        private readonly Dictionary<int, double?> relativeAheadInClassGapToPlayer = new Dictionary<int, double?>();
        private readonly Dictionary<int, string> relativeAheadInClassGapToPlayerColor = new Dictionary<int, string>();

        private readonly Dictionary<int, double?> relativeBehindInClassGapToPlayer = new Dictionary<int, double?>();
        private readonly Dictionary<int, string> relativeBehindInClassGapToPlayerColor = new Dictionary<int, string>();
        #endregion

        #region Class Strenght Of Field
        private readonly Dictionary<int, double> classSoF = new Dictionary<int, double>();
        /// <summary>
        /// Computed once at construction as 1600 divided by the natural log of 2, about 1600 /
        /// 0.6931 ≈ 2308.3; dividing a difference of 1600 by this weight gives exactly ln 2, so exp
        /// of its negative is one half.
        /// </summary>
        private readonly double weight = 1600 / Math.Log(2);
        #endregion

        #region Leaderboard - Sector Times
        /// <summary>
        /// Start and end times per int key as plain doubles; a missing key throws on indexer reads.
        /// </summary>
        private readonly Dictionary<int, double> sectorStarttime = new Dictionary<int, double>();
        private readonly Dictionary<int, double> sectorEndtime = new Dictionary<int, double>();

        /// <summary>
        /// sectorLastTime is keyed by int, while sectorBestTime and sectorLastDelta use int? keys;
        /// a Dictionary rejects a null key with ArgumentNullException, so callers must pass a value
        /// even though the key type is nullable.
        /// </summary>
        private readonly Dictionary<int, TimeSpan> sectorLastTime = new Dictionary<int, TimeSpan>();
        private readonly Dictionary<int?, TimeSpan> sectorBestTime = new Dictionary<int?, TimeSpan>();
        private readonly Dictionary<int?, TimeSpan?> sectorLastDelta = new Dictionary<int?, TimeSpan?>();

        /// <summary>
        /// The four previousSector maps share int keys and store nullable values, so an entry can
        /// exist with no time or index yet.
        /// </summary>
        private readonly Dictionary<int, TimeSpan?> previousSectorTime = new Dictionary<int, TimeSpan?>();
        private readonly Dictionary<int, int?> previousSectorIndex = new Dictionary<int, int?>();
        private readonly Dictionary<int, TimeSpan?> previousSectorBestTime = new Dictionary<int, TimeSpan?>();
        private readonly Dictionary<int, TimeSpan?> previousSectorDeltaToBestSector = new Dictionary<int, TimeSpan?>();

        /// <summary>
        /// All three flags start true and are mutable.
        /// </summary>
        private bool resetSectorTimesDictionnaries = true;
        private bool collectSectors = true;
        private bool sectorValid = true;
        #endregion

        #region Leaderboard Qualification Results
        /// <summary>
        /// Overall and in-class positions are kept in two separate int-to-int maps, so each key can
        /// have both values.
        /// </summary>
        private readonly Dictionary<int, int> qualiPositions = new Dictionary<int, int>();
        private readonly Dictionary<int, int> qualiClassPositions = new Dictionary<int, int>();
        #endregion

        #region Spa Blanchimont
        /// <summary>
        /// Starts true and is mutable.
        /// </summary>
        private bool spaIsPastBlanchimont = true;
        #endregion

        #region Loops and Timers
        /// <summary>
        /// Taking fps1's 10,000,000 as one second, as its comment says, matches the 100-nanosecond
        /// tick of .NET's DateTime and TimeSpan; on that scale every5sec at 50,000,000 is five
        /// seconds, fps5 at 2,000,000 is 0.2 s and fps10 at 1,000,000 is 0.1 s.
        /// </summary>
        private readonly int every5sec = 50000000;
        private readonly int fps1 = 10000000;  // 1 FPS
        private readonly int fps5 = 2000000;   // 5 FPS
        private readonly int fps10 = 1000000;  // 10 FPS
        #endregion

        /// <summary>
        /// All state comes from the field initializers above, which run before this empty body, so
        /// every collection and stopwatch exists as soon as the object is constructed.
        /// </summary>
        public IRacingExtraProperties() { }
    }
}
