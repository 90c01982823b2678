/*
 * Puts the plugin's leaderboard and tracker lookup tables back to default values by writing a
 * fixed default into every slot of a fixed key range. The lBDriver_ and lBClass_ tables and the
 * tracker values use keys 0 to 63, the lBSLB_ tables use keys 1 to 64, and the lBPerClass_ tables
 * hold one inner map per class 0 to 9 with positions 0 to 64. Reset_PropsDictionnaries does the
 * full reset: it calls Reset_SLBPropsDictionnaries, resets the driver, class and tracker tables
 * itself, calls Reset_lBPerClassPropsDictionnaries, and then writes defaults under Default_CarIdx
 * in the lBDriver_, lBClass_ and lBSLB_ tables. All state lives in instance fields of the partial
 * class, and no method returns a value.
 */
namespace TORRATIA.iRacingExtraProperties
{
    using GameReaderCommon;
    using iRacingSDK;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using log4net;
    using log4net.Config;
    using log4net.Appender;
    using log4net.Layout;
    using SimHub.Plugins;


    public partial class IRacingExtraProperties : IPlugin, IDataPlugin, IWPFSettingsV2, IWPFSettings
    {
        /// <summary>
        /// Overwrites keys 1 through 64 of every lBSLB_ table with a default value. The loop never
        /// touches key 0, and keys outside that range keep whatever they held. Only
        /// Reset_PropsDictionnaries writes the Default_CarIdx entry of these tables, so calling
        /// this method alone leaves that entry as it was.
        /// </summary>
        public void Reset_SLBPropsDictionnaries()
        {
            // The loop is inclusive at both ends, which gives 64 iterations. Key 1 is the first
            // one written and key 64 the last, unlike the 0 to 63 range that
            // Reset_PropsDictionnaries uses for the driver and class tables.
            for (int i = 1; i <= 64; i++)
            {
                lBSLB_IRGainEstimation[i] = default_IRGainEstimation;
                lBSLB_ClassColor[i] = default_ClassColor;
                lBSLB_LicColor[i] = default_LicColor;
                lBSLB_LicTextColor[i] = default_LicTextColor;
                lBSLB_LicString[i] = default_LicString;
                lBSLB_LastLapTime[i] = default_LastLapTime;
                lBSLB_CarNumber[i] = default_CarNumber;
                // The previous car number gets the same default as the current one. After a reset
                // the two compare equal until a new car number is written.
                lBSLB_CarNumberOld[i] = default_CarNumber;
                lBSLB_Name[i] = default_Name;
                lBSLB_IsInPit[i] = default_IsInPit;
                lBSLB_BestLapTime[i] = default_BestLapTime;
                lBSLB_DeltaToBest[i] = default_DeltaToBest;
                lBSLB_GapChangeLastLap[i] = default_GapChangeLastLap;
                lBSLB_StintLength[i] = default_StintLength;
                lBSLB_TireCompound[i] = default_TireCompound;
                lBSLB_TireCompoundColor[i] = default_TireCompoundColor;
                lBSLB_GapToLeaderString[i] = default_GapToLeaderString;
                lBSLB_PositionDisplayed[i] = default_Position;
                lBSLB_PositionInClassDisplayed[i] = default_PositionInClass;
                lBSLB_PositionInClassGain[i] = default_PositionInClassGain;
                lBSLB_PositionInClassGainColor[i] = default_PositionInClassGainColor;
                lBSLB_Interval[i] = default_IntervalString;
                lBSLB_CarLogoPath[i] = default_CarLogoPath;
                lBSLB_LastPitStopDuration[i] = default_LastPitStopDuration;
                lBSLB_LastLapColor[i] = default_LastLapColor;
                // The best-lap color has no default of its own here and takes
                // default_LastLapColor, so after a reset both lap color tables hold the same
                // value.
                lBSLB_BestLapColor[i] = default_LastLapColor;
                // Car, team and club name all get default_Name rather than separate defaults. All
                // three text cells of a row therefore start out with the same value.
                lBSLB_CarName[i] = default_Name;
                lBSLB_TeamName[i] = default_Name;
                lBSLB_ClubName[i] = default_Name;
                // These entries are written as literals, not as default_ fields. The literals are
                // -1 for the count, false for the two flags, "white" for the row color, and empty
                // strings for the licence, safety rating and rating text. Any change to them must
                // also be made in the matching Default_CarIdx block at the end of
                // Reset_PropsDictionnaries.
                lBSLB_P2PCount[i] = -1;
                lBSLB_P2PStatus[i] = false;
                lBSLB_LapIncreased[i] = false;
                lBSLB_RowColor[i] = "white";
                lBSLB_Licence[i] = "";
                lBSLB_SafetyRating[i] = "";
                lBSLB_iRating[i] = "";
            }
        }

        /// <summary>
        /// For each class 0 to 9, resets the two per-class counters and fills positions 0 to 64 of
        /// every per-class inner map with defaults. Any inner map that does not exist yet is
        /// created first. Existing inner maps are reused rather than replaced, so the method can
        /// run repeatedly; entries under position keys above 64 stay untouched.
        /// </summary>
        public void Reset_lBPerClassPropsDictionnaries()
        {
            // There are 10 class slots, 0 through 9. Each one gets 65 position entries in each of
            // the 36 per-class tables, which makes 650 writes per table on every call.
            for (int i = 0; i < 10; i++)
            {
                // Both per-class counters go back to 0 for each of the 10 class slots.
                opponentsPerClassWithPosition[i] = 0;
                opponentsPerClassStartingPosition[i] = 0;
                // The position-to-car map for a class is created lazily, in its own check. Because
                // of that it does not depend on whether the lBPerClass_ maps already exist for
                // that class.
                if (!classSpeedClassPositionToCarIdx.ContainsKey(i))
                {
                    classSpeedClassPositionToCarIdx[i] = new Dictionary<int, int>();
                }
                // A single check on lBPerClass_CurrentLap decides whether all the other
                // lBPerClass_ inner maps get created. This relies on all of these outer tables
                // always gaining class key i together. If lBPerClass_CurrentLap had key i while
                // another table lacked it, the indexed writes in the loop below would look up a
                // missing key and fail.
                if (!lBPerClass_CurrentLap.ContainsKey(i))
                {
                    lBPerClass_CurrentLap[i] = new Dictionary<int, int?>();
                    lBPerClass_IRGainEstimation[i] = new Dictionary<int, string>();
                    lBPerClass_ClassColor[i] = new Dictionary<int, string>();
                    lBPerClass_ClassName[i] = new Dictionary<int, string>();
                    lBPerClass_LicColor[i] = new Dictionary<int, string>();
                    lBPerClass_LicString[i] = new Dictionary<int, string>();
                    lBPerClass_SafetyRating[i] = new Dictionary<int, string>();
                    lBPerClass_IRating[i] = new Dictionary<int, double>();
                    lBPerClass_CarName[i] = new Dictionary<int, string>();
                    lBPerClass_LastLapTime[i] = new Dictionary<int, TimeSpan>();
                    lBPerClass_GapToLeader[i] = new Dictionary<int, double?>();
                    lBPerClass_CarNumber[i] = new Dictionary<int, string>();
                    lBPerClass_Name[i] = new Dictionary<int, string>();
                    lBPerClass_TeamName[i] = new Dictionary<int, string>();
                    lBPerClass_AbbrevName[i] = new Dictionary<int, string>();
                    lBPerClass_Initials[i] = new Dictionary<int, string>();
                    lBPerClass_IsInPit[i] = new Dictionary<int, bool>();
                    lBPerClass_IsConnected[i] = new Dictionary<int, bool>();
                    lBPerClass_BestLapTime[i] = new Dictionary<int, TimeSpan>();
                    lBPerClass_DeltaToBest[i] = new Dictionary<int, double>();
                    lBPerClass_GapChangeLastLap[i] = new Dictionary<int, TimeSpan>();
                    lBPerClass_StintLength[i] = new Dictionary<int, int?>();
                    lBPerClass_TireCompound[i] = new Dictionary<int, string>();
                    lBPerClass_TireCompoundColor[i] = new Dictionary<int, string>();
                    lBPerClass_ClubName[i] = new Dictionary<int, string>();
                    lBPerClass_LapDifference[i] = new Dictionary<int, double?>();
                    lBPerClass_GapToLeaderString[i] = new Dictionary<int, string>();
                    lBPerClass_PositionDisplayed[i] = new Dictionary<int, int>();
                    lBPerClass_PositionInClassDisplayed[i] = new Dictionary<int, int>();
                    lBPerClass_PositionInClassGain[i] = new Dictionary<int, string>();
                    lBPerClass_PositionInClassGainColor[i] = new Dictionary<int, string>();
                    lBPerClass_Interval[i] = new Dictionary<int, double?>();
                    lBPerClass_IntervalString[i] = new Dictionary<int, string>();
                    lBPerClass_LastPitStopDuration[i] = new Dictionary<int, double?>();
                    lBPerClass_LastPitLaneDuration[i] = new Dictionary<int, double?>();
                }
                // Positions run from 0 to 64 inclusive, which is 65 entries. This range is one
                // wider than the 0 to 63 loop in Reset_PropsDictionnaries and also covers key 0,
                // which the lBSLB_ loop skips.
                for (int j = 0; j < 65; j++)
                {
                    // An empty class position points at Default_CarIdx instead of a real car. For
                    // example, after a reset, classSpeedClassPositionToCarIdx[3][0] through
                    // [3][64] all hold Default_CarIdx. That is why Reset_PropsDictionnaries writes
                    // defaults under that key in the lBDriver_, lBClass_ and lBSLB_ tables.
                    classSpeedClassPositionToCarIdx[i][j] = Default_CarIdx;
                    // Each inner map has its own value type: int? for lap, double for rating,
                    // TimeSpan for lap times, double? for gaps and intervals. The default_ field
                    // assigned to each one has to fit that type.
                    lBPerClass_CurrentLap[i][j] = default_CurrentLap;
                    lBPerClass_IRGainEstimation[i][j] = default_IRGainEstimation;
                    lBPerClass_ClassColor[i][j] = default_ClassColor;
                    lBPerClass_ClassName[i][j] = default_ClassName;
                    lBPerClass_LicColor[i][j] = default_LicColor;
                    lBPerClass_LicString[i][j] = default_LicString;
                    lBPerClass_SafetyRating[i][j] = default_SafetyRating;
                    lBPerClass_IRating[i][j] = default_IRating;
                    lBPerClass_CarName[i][j] = default_CarName;
                    lBPerClass_LastLapTime[i][j] = default_LastLapTime;
                    lBPerClass_GapToLeader[i][j] = default_GapToLeader;
                    lBPerClass_CarNumber[i][j] = default_CarNumber;
                    lBPerClass_Name[i][j] = default_Name;
                    // Team name, abbreviated name and initials all reuse default_Name, just as
                    // they do in the lBDriver_ and lBClass_ tables.
                    lBPerClass_TeamName[i][j] = default_Name;
                    lBPerClass_AbbrevName[i][j] = default_Name;
                    lBPerClass_Initials[i][j] = default_Name;
                    lBPerClass_IsInPit[i][j] = default_IsInPit;
                    lBPerClass_IsConnected[i][j] = default_IsConnected;
                    lBPerClass_BestLapTime[i][j] = default_BestLapTime;
                    lBPerClass_DeltaToBest[i][j] = default_DeltaToBest;
                    lBPerClass_GapChangeLastLap[i][j] = default_GapChangeLastLap;
                    lBPerClass_StintLength[i][j] = default_StintLength;
                    lBPerClass_TireCompound[i][j] = default_TireCompound;
                    lBPerClass_TireCompoundColor[i][j] = default_TireCompoundColor;
                    lBPerClass_ClubName[i][j] = default_ClubName;
                    lBPerClass_LapDifference[i][j] = default_LapDifference;
                    lBPerClass_GapToLeaderString[i][j] = default_GapToLeaderString;
                    lBPerClass_PositionDisplayed[i][j] = default_PositionDisplayed;
                    lBPerClass_PositionInClassDisplayed[i][j] = default_PositionInClassDisplayed;
                    lBPerClass_PositionInClassGain[i][j] = default_PositionInClassGain;
                    lBPerClass_PositionInClassGainColor[i][j] = default_PositionInClassGainColor;
                    lBPerClass_Interval[i][j] = default_Interval;
                    lBPerClass_IntervalString[i][j] = default_IntervalString;
                    lBPerClass_LastPitStopDuration[i][j] = default_LastPitStopDuration;
                    lBPerClass_LastPitLaneDuration[i][j] = default_LastPitLaneDuration;
                }
            }
        }

        /// <summary>
        /// Runs the complete reset of all leaderboard state in four steps. First it resets the
        /// lBSLB_ tables, then the tracker, lBDriver_ and lBClass_ tables on keys 0 to 63, then the
        /// per-class tables. Last, it writes defaults under the Default_CarIdx key of the
        /// lBDriver_, lBClass_ and lBSLB_ tables. The tracker tables get no Default_CarIdx entry.
        /// </summary>
        public void Reset_PropsDictionnaries()
        {
            // The lBSLB_ reset runs before the Default_CarIdx block at the end. As a result, if
            // Default_CarIdx lies within 1 to 64, the later block's values for that key are the
            // ones left in place.
            Reset_SLBPropsDictionnaries();
            // This range covers keys 0 to 63, 64 slots in all, and is shared by the tracker,
            // lBDriver_ and lBClass_ tables. Key 64 and Default_CarIdx get no write here unless
            // Default_CarIdx falls inside that range.
            for (int i = 0; i < 64; i++)
            {
                // The tracker values get literal defaults: zero for the lap fraction, the
                // positions, the sizes and the class position, false for visibility, and an empty
                // string for the lapper color. These tables are not written again for
                // Default_CarIdx.
                trackerLapdistPct[i] = 0;
                trackerTopValue[i] = 0;
                trackerLeftValue[i] = 0;
                trackerLapperTopValue[i] = 0;
                trackerLapperLeftValue[i] = 0;
                trackerSizeValue[i] = 0;
                trackerFontSizeValue[i] = 0;
                trackerVisible[i] = false;
                trackerPositionInClass[i] = 0;
                trackerLapperColor[i] = "";
                trackerLapperColorVisible[i] = false;
                // The lBDriver_ and lBClass_ tables hold the same set of fields and receive the
                // same defaults. The one exception is CarClassRelSpeed, which only the driver
                // table has.
                lBDriver_CurrentLap[i] = default_CurrentLap;
                lBDriver_IRGainEstimation[i] = default_IRGainEstimation;
                lBDriver_CarClassEstLapTime[i] = default_CarClassEstLapTime;
                lBDriver_ClassColor[i] = default_ClassColor;
                lBDriver_ClassName[i] = default_ClassName;
                lBDriver_CarClassRelSpeed[i] = default_CarClassRelSpeed;
                lBDriver_LicColor[i] = default_LicColor;
                lBDriver_LicTextColor[i] = default_LicTextColor;
                lBDriver_LicString[i] = default_LicString;
                lBDriver_SafetyRating[i] = default_SafetyRating;
                lBDriver_ClassArrayIndex[i] = default_ClassArrayIndex;
                lBDriver_IRating[i] = default_IRating;
                lBDriver_CarName[i] = default_CarName;
                lBDriver_LastLapTime[i] = default_LastLapTime;
                lBDriver_GapToLeader[i] = default_GapToLeader;
                lBDriver_NonRelativeGapToLeader[i] = default_NonRelativeGapToLeader;
                lBDriver_CarNumber[i] = default_CarNumber;
                lBDriver_Name[i] = default_Name;
                // Team name, abbreviated name and initials take default_Name, so every name-like
                // field of a driver slot starts out with the same value.
                lBDriver_TeamName[i] = default_Name;
                lBDriver_AbbrevName[i] = default_Name;
                lBDriver_Initials[i] = default_Name;
                lBDriver_IsInPit[i] = default_IsInPit;
                lBDriver_IsConnected[i] = default_IsConnected;
                lBDriver_TrackPositionPercent[i] = default_TrackPositionPercent;
                lBDriver_BestLapTime[i] = default_BestLapTime;
                lBDriver_DeltaToBest[i] = default_DeltaToBest;
                lBDriver_GapChangeLastLap[i] = default_GapChangeLastLap;
                lBDriver_StintLength[i] = default_StintLength;
                lBDriver_TireCompound[i] = default_TireCompound;
                lBDriver_TireCompoundColor[i] = default_TireCompoundColor;
                lBDriver_ClubName[i] = default_ClubName;
                lBDriver_LapDifference[i] = default_LapDifference;
                lBDriver_GapToLeaderString[i] = default_GapToLeaderString;
                lBDriver_Position[i] = default_Position;
                lBDriver_PositionDisplayed[i] = default_PositionDisplayed;
                lBDriver_PositionInClass[i] = default_PositionInClass;
                lBDriver_PositionInClassDisplayed[i] = default_PositionInClassDisplayed;
                lBDriver_PositionInClassGain[i] = default_PositionInClassGain;
                lBDriver_PositionInClassGainColor[i] = default_PositionInClassGainColor;
                lBDriver_Interval[i] = default_Interval;
                lBDriver_IntervalString[i] = default_IntervalString;
                lBDriver_CarLogoPath[i] = default_CarLogoPath;
                lBDriver_CarClassID[i] = default_CarClassID;
                lBDriver_LastPitStopDuration[i] = default_LastPitStopDuration;
                lBDriver_LastPitLaneDuration[i] = default_LastPitLaneDuration;
                // The lBClass_ tables repeat the lBDriver_ list field by field. This keeps both
                // tables' entries for the same key in step after a reset.
                lBClass_CurrentLap[i] = default_CurrentLap;
                lBClass_IRGainEstimation[i] = default_IRGainEstimation;
                lBClass_CarClassEstLapTime[i] = default_CarClassEstLapTime;
                lBClass_ClassColor[i] = default_ClassColor;
                lBClass_ClassName[i] = default_ClassName;
                lBClass_LicColor[i] = default_LicColor;
                lBClass_LicTextColor[i] = default_LicTextColor;
                lBClass_LicString[i] = default_LicString;
                lBClass_SafetyRating[i] = default_SafetyRating;
                lBClass_ClassArrayIndex[i] = default_ClassArrayIndex;
                lBClass_IRating[i] = default_IRating;
                lBClass_CarName[i] = default_CarName;
                lBClass_LastLapTime[i] = default_LastLapTime;
                lBClass_GapToLeader[i] = default_GapToLeader;
                lBClass_NonRelativeGapToLeader[i] = default_NonRelativeGapToLeader;
                lBClass_CarNumber[i] = default_CarNumber;
                lBClass_Name[i] = default_Name;
                lBClass_TeamName[i] = default_Name;
                lBClass_AbbrevName[i] = default_Name;
                lBClass_Initials[i] = default_Name;
                lBClass_IsInPit[i] = default_IsInPit;
                lBClass_IsConnected[i] = default_IsConnected;
                lBClass_TrackPositionPercent[i] = default_TrackPositionPercent;
                lBClass_BestLapTime[i] = default_BestLapTime;
                lBClass_DeltaToBest[i] = default_DeltaToBest;
                lBClass_GapChangeLastLap[i] = default_GapChangeLastLap;
                lBClass_StintLength[i] = default_StintLength;
                lBClass_TireCompound[i] = default_TireCompound;
                lBClass_TireCompoundColor[i] = default_TireCompoundColor;
                lBClass_ClubName[i] = default_ClubName;
                lBClass_LapDifference[i] = default_LapDifference;
                lBClass_GapToLeaderString[i] = default_GapToLeaderString;
                lBClass_Position[i] = default_Position;
                lBClass_PositionDisplayed[i] = default_PositionDisplayed;
                lBClass_PositionInClass[i] = default_PositionInClass;
                lBClass_PositionInClassDisplayed[i] = default_PositionInClassDisplayed;
                lBClass_PositionInClassGain[i] = default_PositionInClassGain;
                lBClass_PositionInClassGainColor[i] = default_PositionInClassGainColor;
                lBClass_Interval[i] = default_Interval;
                lBClass_IntervalString[i] = default_IntervalString;
                lBClass_CarLogoPath[i] = default_CarLogoPath;
                lBClass_CarClassID[i] = default_CarClassID;
                lBClass_LastPitStopDuration[i] = default_LastPitStopDuration;
                lBClass_LastPitLaneDuration[i] = default_LastPitLaneDuration;

            }
            // The per-class reset runs after the 0 to 63 loop, and its inner maps for classes 0 to
            // 9 exist once it returns. Any code that indexes classSpeedClassPositionToCarIdx or an
            // lBPerClass_ table by class needs this call to have happened at least once.
            Reset_lBPerClassPropsDictionnaries();
            // Default_CarIdx gets its own block because the per-class maps store it for every
            // empty position. A lookup through such a position therefore lands on this key in the
            // driver, class and row tables. These writes come after both loops, so for this key
            // they decide the final values even if Default_CarIdx overlaps a loop range.
            lBDriver_CurrentLap[Default_CarIdx] = default_CurrentLap;
            lBDriver_IRGainEstimation[Default_CarIdx] = default_IRGainEstimation;
            lBDriver_CarClassEstLapTime[Default_CarIdx] = default_CarClassEstLapTime;
            lBDriver_ClassColor[Default_CarIdx] = default_ClassColor;
            lBDriver_ClassName[Default_CarIdx] = default_ClassName;
            // Only the lBDriver_ table has a CarClassRelSpeed entry, so the lBClass_ block below
            // has no line matching this one.
            lBDriver_CarClassRelSpeed[Default_CarIdx] = default_CarClassRelSpeed;
            lBDriver_LicColor[Default_CarIdx] = default_LicColor;
            lBDriver_LicTextColor[Default_CarIdx] = default_LicTextColor;
            lBDriver_LicString[Default_CarIdx] = default_LicString;
            lBDriver_SafetyRating[Default_CarIdx] = default_SafetyRating;
            lBDriver_ClassArrayIndex[Default_CarIdx] = default_ClassArrayIndex;
            lBDriver_IRating[Default_CarIdx] = default_IRating;
            lBDriver_CarName[Default_CarIdx] = default_CarName;

            lBDriver_LastLapTime[Default_CarIdx] = default_LastLapTime;

            lBDriver_GapToLeader[Default_CarIdx] = default_GapToLeader;

            lBDriver_NonRelativeGapToLeader[Default_CarIdx] = default_NonRelativeGapToLeader;

            lBDriver_CarNumber[Default_CarIdx] = default_CarNumber;
            lBDriver_Name[Default_CarIdx] = default_Name;
            lBDriver_TeamName[Default_CarIdx] = default_Name;
            lBDriver_AbbrevName[Default_CarIdx] = default_Name;
            lBDriver_Initials[Default_CarIdx] = default_Name;
            lBDriver_IsInPit[Default_CarIdx] = default_IsInPit;
            lBDriver_IsConnected[Default_CarIdx] = default_IsConnected;
            lBDriver_TrackPositionPercent[Default_CarIdx] = default_TrackPositionPercent;

            lBDriver_BestLapTime[Default_CarIdx] = default_BestLapTime;

            lBDriver_DeltaToBest[Default_CarIdx] = default_DeltaToBest;

            lBDriver_GapChangeLastLap[Default_CarIdx] = default_GapChangeLastLap;

            lBDriver_StintLength[Default_CarIdx] = default_StintLength;
            lBDriver_TireCompound[Default_CarIdx] = default_TireCompound;
            lBDriver_TireCompoundColor[Default_CarIdx] = default_TireCompoundColor;
            lBDriver_ClubName[Default_CarIdx] = default_ClubName;
            lBDriver_LapDifference[Default_CarIdx] = default_LapDifference;

            lBDriver_GapToLeaderString[Default_CarIdx] = default_GapToLeaderString;
            lBDriver_Position[Default_CarIdx] = default_Position;
            lBDriver_PositionDisplayed[Default_CarIdx] = default_PositionDisplayed;
            lBDriver_PositionInClass[Default_CarIdx] = default_PositionInClass;
            lBDriver_PositionInClassDisplayed[Default_CarIdx] = default_PositionInClassDisplayed;
            lBDriver_PositionInClassGain[Default_CarIdx] = default_PositionInClassGain;
            lBDriver_PositionInClassGainColor[Default_CarIdx] = default_PositionInClassGainColor;

            lBDriver_Interval[Default_CarIdx] = default_Interval;
            lBDriver_IntervalString[Default_CarIdx] = default_IntervalString;

            lBDriver_CarLogoPath[Default_CarIdx] = default_CarLogoPath;
            lBDriver_CarClassID[Default_CarIdx] = default_CarClassID;

            lBDriver_LastPitStopDuration[Default_CarIdx] = default_LastPitStopDuration;
            lBDriver_LastPitLaneDuration[Default_CarIdx] = default_LastPitLaneDuration;
            // The class table's Default_CarIdx entry gets the same defaults as the driver table's
            // entry above. This keeps both consistent for lookups made through an empty class
            // position.
            lBClass_CurrentLap[Default_CarIdx] = default_CurrentLap;
            lBClass_IRGainEstimation[Default_CarIdx] = default_IRGainEstimation;
            lBClass_CarClassEstLapTime[Default_CarIdx] = default_CarClassEstLapTime;
            lBClass_ClassColor[Default_CarIdx] = default_ClassColor;
            lBClass_ClassName[Default_CarIdx] = default_ClassName;
            lBClass_LicColor[Default_CarIdx] = default_LicColor;
            lBClass_LicTextColor[Default_CarIdx] = default_LicTextColor;
            lBClass_LicString[Default_CarIdx] = default_LicString;
            lBClass_SafetyRating[Default_CarIdx] = default_SafetyRating;
            lBClass_ClassArrayIndex[Default_CarIdx] = default_ClassArrayIndex;
            lBClass_IRating[Default_CarIdx] = default_IRating;
            lBClass_CarName[Default_CarIdx] = default_CarName;

            lBClass_LastLapTime[Default_CarIdx] = default_LastLapTime;

            lBClass_GapToLeader[Default_CarIdx] = default_GapToLeader;

            lBClass_NonRelativeGapToLeader[Default_CarIdx] = default_NonRelativeGapToLeader;

            lBClass_CarNumber[Default_CarIdx] = default_CarNumber;
            lBClass_Name[Default_CarIdx] = default_Name;
            lBClass_TeamName[Default_CarIdx] = default_Name;
            lBClass_AbbrevName[Default_CarIdx] = default_Name;
            lBClass_Initials[Default_CarIdx] = default_Name;
            lBClass_IsInPit[Default_CarIdx] = default_IsInPit;
            lBClass_IsConnected[Default_CarIdx] = default_IsConnected;
            lBClass_TrackPositionPercent[Default_CarIdx] = default_TrackPositionPercent;

            lBClass_BestLapTime[Default_CarIdx] = default_BestLapTime;

            lBClass_DeltaToBest[Default_CarIdx] = default_DeltaToBest;

            lBClass_GapChangeLastLap[Default_CarIdx] = default_GapChangeLastLap;

            lBClass_StintLength[Default_CarIdx] = default_StintLength;
            lBClass_TireCompound[Default_CarIdx] = default_TireCompound;
            lBClass_TireCompoundColor[Default_CarIdx] = default_TireCompoundColor;
            lBClass_ClubName[Default_CarIdx] = default_ClubName;
            lBClass_LapDifference[Default_CarIdx] = default_LapDifference;

            lBClass_GapToLeaderString[Default_CarIdx] = default_GapToLeaderString;
            lBClass_Position[Default_CarIdx] = default_Position;
            lBClass_PositionDisplayed[Default_CarIdx] = default_PositionDisplayed;
            lBClass_PositionInClass[Default_CarIdx] = default_PositionInClass;
            lBClass_PositionInClassDisplayed[Default_CarIdx] = default_PositionInClassDisplayed;
            lBClass_PositionInClassGain[Default_CarIdx] = default_PositionInClassGain;
            lBClass_PositionInClassGainColor[Default_CarIdx] = default_PositionInClassGainColor;

            lBClass_Interval[Default_CarIdx] = default_Interval;
            lBClass_IntervalString[Default_CarIdx] = default_IntervalString;

            lBClass_CarLogoPath[Default_CarIdx] = default_CarLogoPath;
            lBClass_CarClassID[Default_CarIdx] = default_CarClassID;

            lBClass_LastPitStopDuration[Default_CarIdx] = default_LastPitStopDuration;
            lBClass_LastPitLaneDuration[Default_CarIdx] = default_LastPitLaneDuration;
            // The row tables' Default_CarIdx entry mirrors the lBSLB_ loop above, with one
            // difference. Position displayed here takes default_PositionDisplayed, while the loop
            // writes default_Position.
            lBSLB_IRGainEstimation[Default_CarIdx] = default_IRGainEstimation;
            lBSLB_ClassColor[Default_CarIdx] = default_ClassColor;
            lBSLB_LicColor[Default_CarIdx] = default_LicColor;
            lBSLB_LicTextColor[Default_CarIdx] = default_LicTextColor;
            lBSLB_LicString[Default_CarIdx] = default_LicString;
            lBSLB_LastLapTime[Default_CarIdx] = default_LastLapTime;
            lBSLB_CarNumber[Default_CarIdx] = default_CarNumber;
            lBSLB_CarNumberOld[Default_CarIdx] = default_CarNumber;
            lBSLB_Name[Default_CarIdx] = default_Name;
            lBSLB_IsInPit[Default_CarIdx] = default_IsInPit;
            lBSLB_BestLapTime[Default_CarIdx] = default_BestLapTime;
            lBSLB_DeltaToBest[Default_CarIdx] = default_DeltaToBest;
            lBSLB_GapChangeLastLap[Default_CarIdx] = default_GapChangeLastLap;
            lBSLB_StintLength[Default_CarIdx] = default_StintLength;
            lBSLB_TireCompound[Default_CarIdx] = default_TireCompound;
            lBSLB_TireCompoundColor[Default_CarIdx] = default_TireCompoundColor;
            lBSLB_GapToLeaderString[Default_CarIdx] = default_GapToLeaderString;
            lBSLB_PositionDisplayed[Default_CarIdx] = default_PositionDisplayed;
            lBSLB_PositionInClassDisplayed[Default_CarIdx] = default_PositionInClassDisplayed;
            lBSLB_PositionInClassGain[Default_CarIdx] = default_PositionInClassGain;
            lBSLB_PositionInClassGainColor[Default_CarIdx] = default_PositionInClassGainColor;
            // As in the lBSLB_ loop, the row interval table stores the interval string default,
            // not the numeric default_Interval used by the driver and class tables.
            lBSLB_Interval[Default_CarIdx] = default_IntervalString;
            lBSLB_CarLogoPath[Default_CarIdx] = default_CarLogoPath;
            lBSLB_LastPitStopDuration[Default_CarIdx] = default_LastPitStopDuration;
            lBSLB_LastLapColor[Default_CarIdx] = default_LastLapColor;
            lBSLB_BestLapColor[Default_CarIdx] = default_LastLapColor;
            lBSLB_CarName[Default_CarIdx] = default_Name;
            lBSLB_TeamName[Default_CarIdx] = default_Name;
            lBSLB_ClubName[Default_CarIdx] = default_Name;
            // These literals repeat the values the lBSLB_ loop writes for keys 1 to 64. If one set
            // changes, the other has to change with it, or the Default_CarIdx row will show
            // different values from the other rows.
            lBSLB_P2PCount[Default_CarIdx] = -1;
            lBSLB_P2PStatus[Default_CarIdx] = false;
            lBSLB_LapIncreased[Default_CarIdx] = false;
            lBSLB_RowColor[Default_CarIdx] = "white";
            lBSLB_Licence[Default_CarIdx] = "";
            lBSLB_SafetyRating[Default_CarIdx] = "";
            lBSLB_iRating[Default_CarIdx] = "";
        }
    }
}
