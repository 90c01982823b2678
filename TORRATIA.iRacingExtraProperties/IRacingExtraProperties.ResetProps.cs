/*
 * Registers every SimHub property this plugin publishes and gives each one its starting value.
 * Properties are set up in two ways. AddProperty creates a stored value that stays at its default
 * until it is assigned elsewhere. AttachDelegate binds a lambda that SimHub runs on each read, so
 * that value comes live from plugin fields such as currentStintDuration, the leaderboard arrays
 * indexed by myCarIdx, the HYS fields and the per-class arrays. How many Sector_NN properties
 * exist depends on what sectorLastTime holds at the moment of the call, so calling it after sector
 * data has been collected declares more names.
 */
using SimHub.Plugins;
using System;
using System.Linq;

namespace TORRATIA.iRacingExtraProperties
{
    public partial class IRacingExtraProperties : IPlugin, IDataPlugin, IWPFSettingsV2
    {
        /// <summary>
        /// Declares properties in groups: stints, pit stops, session limits, hybrid, sectors,
        /// flags, fuel, player, classes, the cars ahead and behind, track events and pit lane data.
        /// Nothing is returned; the only lasting effects are the names, types, defaults and
        /// delegates handed to SimHub, and the delegates keep their links to this instance's
        /// fields.
        /// </summary>
        public void DeclareResetAllProps(PluginManager pluginManager)
        {
            // Stint
            for (int i = 0; i <= 9; i++)
            {
                // The {i:00} format pads the index to two digits, so the loop yields ten slots,
                // Stint_Previous_00_Duration through Stint_Previous_09_Duration, each with four
                // properties that start at zero.
                pluginManager.AddProperty<TimeSpan>($"Stint_Previous_{i:00}_Duration", GetType(), TimeSpan.Zero);
                pluginManager.AddProperty<int>($"Stint_Previous_{i:00}_TimedLaps", GetType(), 0);
                pluginManager.AddProperty<TimeSpan>($"Stint_Previous_{i:00}_LapTimeAverage", GetType(), TimeSpan.Zero);
                pluginManager.AddProperty<TimeSpan>($"Stint_Previous_{i:00}_BestLapTime", GetType(), TimeSpan.Zero);
            }
            pluginManager.AddProperty<int>("Stint_Current_TimedLaps", GetType(), 0);
            pluginManager.AddProperty<TimeSpan>("Stint_Current_LapTimeAverage", GetType(), TimeSpan.Zero);
            pluginManager.AddProperty<TimeSpan>("Stint_Current_BestLapTime", GetType(), TimeSpan.Zero);
            // Elapsed is read again on every evaluation, so the current stint duration keeps
            // moving without any code having to push a new value; the three stored Stint_Current
            // values above only change when they are assigned.
            pluginManager.AttachDelegate<TimeSpan>("Stint_Current_Duration", GetType(), () => currentStintDuration.Elapsed);

            // Last pit stop
            pluginManager.AttachDelegate<double?>("iRacing_Player_LastPitStopDuration", GetType(), () => leaderboardLastPitStopDuration[myCarIdx]);
            // Both pit delegates index their arrays with myCarIdx at read time rather than at
            // registration, so they follow whichever car index is current when SimHub reads them;
            // the double? type lets a null "no value yet" reach the dashboard.
            pluginManager.AttachDelegate<double?>("iRacing_Player_LastPitLaneDuration", GetType(), () => leaderboardLastPitLaneDuration[myCarIdx]);

            // Limited Session Laps or Time
            pluginManager.AddProperty<bool>("iRacing_CurrentSession_IsLimitedSessionLaps", GetType(), false);
            // The defaults assume a time-limited session (IsLimitedTime true, IsLimitedSessionLaps
            // false) until session data sets them.
            pluginManager.AddProperty<bool>("iRacing_CurrentSession_IsLimitedTime", GetType(), true);

            // Session results stats
            pluginManager.AddProperty<int>("iRacing_CurrentSession_ResultsNumLeadChanges", GetType(), 0);
            pluginManager.AddProperty<int>("iRacing_CurrentSession_ResultsNumCautionFlags", GetType(), 0);
            pluginManager.AddProperty<int>("iRacing_CurrentSession_ResultsNumCautionLaps", GetType(), 0);

            // Rubber level in the current session
            pluginManager.AddProperty<string>("iRacing_CurrentSession_SessionTrackRubberState", GetType(), "");

            // Hybrid cars
            PluginManager.AttachDelegate<string>("Hybrid_DeployMode", GetType(), () => HYSMode);
            // The live hybrid values (mode text, its two colours, state of charge and lap deploy)
            // come through delegates that read the HYS fields on each access. These lines register
            // through the class's PluginManager member, not through the pluginManager parameter.
            PluginManager.AttachDelegate<string>("Hybrid_DeployModeColor", GetType(), () => HYSModeColor);
            PluginManager.AttachDelegate<string>("Hybrid_DeployModeTextColor", GetType(), () => HYSModeTextColor);
            PluginManager.AttachDelegate<double>("Hybrid_SoC", GetType(), () => HYSSoc);
            PluginManager.AttachDelegate<double>("Hybrid_Deploy", GetType(), () => HYSLapDeploy);
            // The last-lap hybrid figures are stored ints starting at 0, while the live SoC and
            // deploy values above are doubles, so a dashboard reading both gets different numeric
            // types.
            PluginManager.AddProperty<int>("Hybrid_LastLap_SoC", GetType(), 0);
            PluginManager.AddProperty<int>("Hybrid_LastLap_Deploy", GetType(), 0);

            // Sector properties
            pluginManager.AddProperty<int>("Sector_Count", GetType(), 0);
            pluginManager.AddProperty<TimeSpan>("CurrentSector_BestTime", GetType(), TimeSpan.Zero);
            pluginManager.AddProperty<int>("CurrentSector_Index", GetType(), 0);
            pluginManager.AddProperty<int>("RecordedSectorTimes", GetType(), 0);
            pluginManager.AddProperty<TimeSpan>("OptimalLapTime", GetType(), TimeSpan.Zero);
            // Previous-sector slots use the same two-digit padding as the stint slots, giving ten
            // entries from PreviousSector_00 to PreviousSector_09; their delta and index are
            // strings that start empty.
            for (int i = 0; i <= 9; i++)
            {
                pluginManager.AddProperty<TimeSpan>($"PreviousSector_{i:00}_Time", GetType(), TimeSpan.Zero);
                pluginManager.AddProperty<TimeSpan>($"PreviousSector_{i:00}_BestTime", GetType(), TimeSpan.Zero);
                pluginManager.AddProperty<string>($"PreviousSector_{i:00}_DeltaToBest", GetType(), "");
                pluginManager.AddProperty<string>($"PreviousSector_{i:00}_Index", GetType(), "");
            }
            // maximum is the highest sector key seen so far, or 0 when sectorLastTime is empty;
            // the Count check matters because Max on an empty key set throws.
            int maximum = this.sectorLastTime.Count > 0 ? this.sectorLastTime.Keys.Max() : 0;
            int iSec = 1;
            // At least Sector_01 to Sector_03 are always declared, and more when higher keys
            // exist. Example: with no sector data maximum is 0, so iSec runs 1, 2, 3. With keys up
            // to 5 it runs 1 to 5 and declares 15 properties. Keys of 0 or below never produce a
            // name.
            while (iSec <= 3 || iSec <= maximum)
            {
                pluginManager.AddProperty<TimeSpan>($"Sector_{iSec:00}_LastTime", GetType(), TimeSpan.Zero);
                pluginManager.AddProperty<TimeSpan>($"Sector_{iSec:00}_BestTime", GetType(), TimeSpan.Zero);
                pluginManager.AddProperty<string>($"Sector_{iSec:00}_DeltaLastToBest", GetType(), "");
                iSec++;
            }

            // Flags
            pluginManager.AddProperty<string>("iRacing_Flags_AllActiveFlags", GetType(), "");
            // The flag properties use the untyped overload: the type is bool (taken from
            // false.GetType()), the starting value is null rather than false, and hideHiddenProps
            // goes in as the last argument, so all 25 flags share that setting.
            pluginManager.AddProperty("iRacing_Flags_Checkered", GetType(), false.GetType(), null, this.hideHiddenProps);
            pluginManager.AddProperty("iRacing_Flags_White", GetType(), false.GetType(), null, this.hideHiddenProps);
            pluginManager.AddProperty("iRacing_Flags_Green", GetType(), false.GetType(), null, this.hideHiddenProps);
            pluginManager.AddProperty("iRacing_Flags_Yellow", GetType(), false.GetType(), null, this.hideHiddenProps);
            pluginManager.AddProperty("iRacing_Flags_Red", GetType(), false.GetType(), null, this.hideHiddenProps);
            pluginManager.AddProperty("iRacing_Flags_Blue", GetType(), false.GetType(), null, this.hideHiddenProps);
            pluginManager.AddProperty("iRacing_Flags_Debris", GetType(), false.GetType(), null, this.hideHiddenProps);
            pluginManager.AddProperty("iRacing_Flags_Crossed", GetType(), false.GetType(), null, this.hideHiddenProps);
            pluginManager.AddProperty("iRacing_Flags_Yellowwaving", GetType(), false.GetType(), null, this.hideHiddenProps);
            pluginManager.AddProperty("iRacing_Flags_Onelaptogreen", GetType(), false.GetType(), null, this.hideHiddenProps);
            pluginManager.AddProperty("iRacing_Flags_Greenheld", GetType(), false.GetType(), null, this.hideHiddenProps);
            pluginManager.AddProperty("iRacing_Flags_Tentogo", GetType(), false.GetType(), null, this.hideHiddenProps);
            pluginManager.AddProperty("iRacing_Flags_Fivetogo", GetType(), false.GetType(), null, this.hideHiddenProps);
            pluginManager.AddProperty("iRacing_Flags_Randomwaving", GetType(), false.GetType(), null, this.hideHiddenProps);
            pluginManager.AddProperty("iRacing_Flags_Caution", GetType(), false.GetType(), null, this.hideHiddenProps);
            pluginManager.AddProperty("iRacing_Flags_Cautionwaving", GetType(), false.GetType(), null, this.hideHiddenProps);
            pluginManager.AddProperty("iRacing_Flags_Black", GetType(), false.GetType(), null, this.hideHiddenProps);
            pluginManager.AddProperty("iRacing_Flags_Disqualify", GetType(), false.GetType(), null, this.hideHiddenProps);
            pluginManager.AddProperty("iRacing_Flags_Servicible", GetType(), false.GetType(), null, this.hideHiddenProps);
            pluginManager.AddProperty("iRacing_Flags_Furled", GetType(), false.GetType(), null, this.hideHiddenProps);
            pluginManager.AddProperty("iRacing_Flags_Repair", GetType(), false.GetType(), null, this.hideHiddenProps);
            pluginManager.AddProperty("iRacing_Flags_Starthidden", GetType(), false.GetType(), null, this.hideHiddenProps);
            pluginManager.AddProperty("iRacing_Flags_Startready", GetType(), false.GetType(), null, this.hideHiddenProps);
            pluginManager.AddProperty("iRacing_Flags_Startset", GetType(), false.GetType(), null, this.hideHiddenProps);
            pluginManager.AddProperty("iRacing_Flags_Startgo", GetType(), false.GetType(), null, this.hideHiddenProps);

            // Trackmap additional
            pluginManager.AddProperty<int>("iRacing_Last0to100KphTime", GetType(), 0);
            pluginManager.AddProperty<int>("iRacing_Last0to60MphTime", GetType(), 0);
            pluginManager.AddProperty<int>("iRacing_Last0toPitSpeedTime", GetType(), 0);
            // The three lap-count properties start at -1 rather than 0, which keeps "not known
            // yet" apart from a real count of zero laps remaining.
            pluginManager.AddProperty<int>("iRacing_LapsRemainingFloat", GetType(), -1);
            pluginManager.AddProperty<int>("iRacing_LapsRemaining", GetType(), -1);
            pluginManager.AddProperty<int>("iRacing_TotalLaps", GetType(), -1);

            // Best lap for current session
            pluginManager.AddProperty<TimeSpan>("iRacing_Session_OverallBestLapTime", GetType(), TimeSpan.Zero);
            pluginManager.AddProperty<TimeSpan>("iRacing_Session_PlayerClassBestLapTime", GetType(), TimeSpan.Zero);

            // Fuel properties
            pluginManager.AddProperty<string>("iRacing_FuelToAdd", GetType(), "0");
            pluginManager.AddProperty<string>("iRacing_FuelToAddKg", GetType(), "N/A");
            pluginManager.AddProperty<string>("iRacing_FuelRefuelTarget", GetType(), "0");
            pluginManager.AddProperty<string>("iRacing_FuelMaxFuelPerLap", GetType(), "N/A");
            pluginManager.AddProperty<string>("iRacing_FuelToAddPushing", GetType(), "N/A");
            pluginManager.AddProperty<string>("iRacing_FuelToAddPushingKg", GetType(), "N/A");
            pluginManager.AddProperty<string>("iRacing_FuelPerLapTargetFuelAmount", GetType(), "N/A");
            pluginManager.AddProperty<string>("iRacing_FuelPerLapTargetType", GetType(), "N/A");

            // Pit properties
            pluginManager.AddProperty<bool>("iRacing_PitWindowIsOpen", GetType(), false);
            pluginManager.AddProperty<bool>("iRacing_PitWindowIsOpenPushing", GetType(), false);

            // Player properties
            pluginManager.AddProperty<string>("iRacing_Player_SafetyRating", GetType(), "R 0.00");
            pluginManager.AddProperty<int>("iRacing_Player_iRating", GetType(), 0);
            pluginManager.AddProperty<string>("iRacing_Player_ClubName", GetType(), "");
            pluginManager.AddProperty<string>("iRacing_Player_ClassColor", GetType(), "");
            pluginManager.AddProperty<string>("iRacing_Player_ClassName", GetType(), "");
            // The class index starts at 1, which matches the 1-based numbering of the
            // iRacing_ClassInfo_01 to _09 names below.
            pluginManager.AddProperty<int>("iRacing_Player_ClassIndex", GetType(), 1);
            pluginManager.AddProperty<string>("iRacing_Player_LicenceColor", GetType(), "");
            pluginManager.AddProperty<string>("iRacing_Player_LicenceString", GetType(), "R 0.0k");
            pluginManager.AddProperty<string>("iRacing_Player_LicenceTextColor", GetType(), "Black");
            pluginManager.AddProperty<TimeSpan>("iRacing_Player_SessionBestCleanLapTime", GetType(), new TimeSpan(0, 0, 0));
            pluginManager.AddProperty<bool>("iRacing_Player_CurrentLapIsClean", GetType(), true);
            pluginManager.AddProperty<string>("iRacing_Player_CarNumber", GetType(), "");
            pluginManager.AddProperty<string>("iRacing_Player_CarLogoPath", GetType(), "");
            pluginManager.AddProperty<int>("iRacing_Player_CurrentLap", GetType(), 0);
            pluginManager.AddProperty<string>("iRacing_Player_Initials", GetType(), "");
            // The player name is worked out on each read from the name settings, checked in order:
            // _0 gives the full leaderboard name, otherwise _1 gives the abbreviated name. If
            // neither is set, the result depends on _2. A null entry in the chosen array becomes
            // an empty string.
            pluginManager.AttachDelegate<string>("RLB_Player_Name", GetType(), () =>
            {
                if (this.Settings.IRacingOP_LeaderboardRelativeNames_0)
                {
                    return this.leaderboardName[myCarIdx] ?? "";
                }

                if (this.Settings.IRacingOP_LeaderboardRelativeNames_1)
                {
                    return this.leaderboardAbbrevName[myCarIdx] ?? "";
                }

                // The negation makes initials the fallback when all three settings are false. The
                // team name is returned only when _0 and _1 are false and _2 is true. Example: _0
                // false, _1 false, _2 false returns leaderboardInitials[myCarIdx].
                if (!this.Settings.IRacingOP_LeaderboardRelativeNames_2)
                {
                    return this.leaderboardInitials[myCarIdx] ?? "";
                }

                return this.leaderboardTeamName[myCarIdx] ?? "";
            });

            // SOF
            pluginManager.AddProperty<int>("iRacing_Class_SoF", GetType(), 0);
            // The "k" variant holds the strength of field as a formatted string, starting at
            // "0.0k", beside the integer value.
            pluginManager.AddProperty<string>("iRacing_Class_SoFk", GetType(), "0.0k");

            // All Class Info
            pluginManager.AddProperty<int>("iRacing_ClassInfo_All_SoF", GetType(), 0);
            pluginManager.AddProperty<string>("iRacing_ClassInfo_All_SoFk", GetType(), "0.0k");
            pluginManager.AddProperty<int>("iRacing_ClassInfo_All_OpponentsCount", GetType(), 0);
            // These totals cover all classes together, alongside the nine per-class blocks below.
            pluginManager.AddProperty<int>("iRacing_ClassInfo_All_Populated", GetType(), 0);

            // Classes up to 9
            for (int i = 0; i < 9; i++)
            {
                // The copy is needed because a C# for loop has one i shared by all iterations.
                // Lambdas that captured i would all see its final value, 9, after the loop and
                // would read past the nine class slots. Each tmpClassIndex is a new variable per
                // iteration, so the delegate for class 03 keeps index 2.
                int tmpClassIndex = i;
                // Property names use i + 1, so classes are numbered 01 to 09 while the backing
                // arrays are read at 0 to 8. This loop runs nine times, where the stint and
                // previous-sector loops run ten.
                pluginManager.AddProperty<string>($"iRacing_ClassInfo_{i + 1:00}_Name", GetType(), "");
                pluginManager.AddProperty<string>($"iRacing_ClassInfo_{i + 1:00}_Color", GetType(), "");
                pluginManager.AddProperty<int>($"iRacing_ClassInfo_{i + 1:00}_OpponentsCount", GetType(), 0);
                // The opponents-with-position and leader-position values are live delegates over
                // the per-class arrays, while name, colour, opponent count and strength of field
                // are stored values that must be assigned.
                pluginManager.AttachDelegate<int>($"iRacing_ClassInfo_{i + 1:00}_OpponentsWithPosition", GetType(), () =>
                    this.opponentsPerClassWithPosition[tmpClassIndex]);
                pluginManager.AttachDelegate<int>($"iRacing_ClassInfo_{i + 1:00}_LeaderPosition", GetType(), () =>
                    this.opponentsPerClassStartingPosition[tmpClassIndex]);
                pluginManager.AddProperty<int>($"iRacing_ClassInfo_{i + 1:00}_SoF", GetType(), 0);
                pluginManager.AddProperty<string>($"iRacing_ClassInfo_{i + 1:00}_SoFk", GetType(), "0.0k");
            }

            // Ahead driver
            pluginManager.AddProperty<int>("iRacing_NonRelativeDriverAheadInClass_00_GapToPlayer", GetType(), 0);
            // Only slot 00 exists for the non-relative car ahead in class. Its colour defaults are
            // fixed ARGB hex strings, and its gap and line colours start as "Transparent", so
            // nothing shows until data arrives.
            pluginManager.AddProperty<int>("iRacing_NonRelativeDriverAheadInClass_00_PositionInClass", GetType(), 0);
            pluginManager.AddProperty<TimeSpan>("iRacing_NonRelativeDriverAheadInClass_00_LastLapTime", GetType(), new TimeSpan(0, 0, 0));
            pluginManager.AddProperty<string>("iRacing_NonRelativeDriverAheadInClass_00_ClassColor", GetType(), "#FF33ceff");
            pluginManager.AddProperty<string>("iRacing_NonRelativeDriverAheadInClass_00_Name", GetType(), "");
            // GapChangeLastLap is a double for the car ahead but an int for the car behind, so
            // code that writes or reads both must treat them as different types.
            pluginManager.AddProperty<double>("iRacing_NonRelativeDriverAheadInClass_00_GapChangeLastLap", GetType(), 0.0);
            pluginManager.AddProperty<string>("iRacing_NonRelativeDriverAheadInClass_00_LicenceColor", GetType(), "#FF8800A0");
            pluginManager.AddProperty<string>("iRacing_NonRelativeDriverAheadInClass_00_LicenceString", GetType(), "R 0.0k");
            pluginManager.AddProperty<string>("iRacing_NonRelativeDriverAheadInClass_00_LicenceTextColor", GetType(), "Black");
            pluginManager.AddProperty<int>("iRacing_NonRelativeDriverAheadInClass_00_CarNumber", GetType(), 0);
            pluginManager.AddProperty<string>("iRacing_NonRelativeDriverAheadInClass_00_CarLogoPath", GetType(), "");
            pluginManager.AddProperty<string>("iRacing_NonRelativeDriverAheadInClass_00_GapToPlayerColor", GetType(), "Transparent");
            pluginManager.AddProperty<string>("iRacing_NonRelativeDriverAheadInClass_00_LineColor", GetType(), "Transparent");
            pluginManager.AddProperty<TimeSpan>("iRacing_NonRelativeDriverAheadInClass_00_BestLapTime", GetType(), new TimeSpan(0, 0, 0));
            pluginManager.AddProperty<int>("iRacing_NonRelativeDriverAheadInClass_00_LapsSinceLastPit", GetType(), 0);

            // Behind driver
            pluginManager.AddProperty<int>("iRacing_NonRelativeDriverBehindInClass_00_GapToPlayer", GetType(), 0);
            // The block for the car behind repeats the same fifteen names and defaults as the
            // block for the car ahead, apart from the type of GapChangeLastLap.
            pluginManager.AddProperty<int>("iRacing_NonRelativeDriverBehindInClass_00_PositionInClass", GetType(), 0);
            pluginManager.AddProperty<TimeSpan>("iRacing_NonRelativeDriverBehindInClass_00_LastLapTime", GetType(), new TimeSpan(0, 0, 0));
            pluginManager.AddProperty<string>("iRacing_NonRelativeDriverBehindInClass_00_ClassColor", GetType(), "#FF33ceff");
            pluginManager.AddProperty<string>("iRacing_NonRelativeDriverBehindInClass_00_Name", GetType(), "");
            pluginManager.AddProperty<int>("iRacing_NonRelativeDriverBehindInClass_00_GapChangeLastLap", GetType(), 0);
            pluginManager.AddProperty<string>("iRacing_NonRelativeDriverBehindInClass_00_LicenceColor", GetType(), "#FF8800A0");
            pluginManager.AddProperty<string>("iRacing_NonRelativeDriverBehindInClass_00_LicenceString", GetType(), "R 0.0k");
            pluginManager.AddProperty<string>("iRacing_NonRelativeDriverBehindInClass_00_LicenceTextColor", GetType(), "Black");
            pluginManager.AddProperty<int>("iRacing_NonRelativeDriverBehindInClass_00_CarNumber", GetType(), 0);
            pluginManager.AddProperty<string>("iRacing_NonRelativeDriverBehindInClass_00_CarLogoPath", GetType(), "");
            pluginManager.AddProperty<string>("iRacing_NonRelativeDriverBehindInClass_00_GapToPlayerColor", GetType(), "Transparent");
            pluginManager.AddProperty<string>("iRacing_NonRelativeDriverBehindInClass_00_LineColor", GetType(), "Transparent");
            pluginManager.AddProperty<TimeSpan>("iRacing_NonRelativeDriverBehindInClass_00_BestLapTime", GetType(), new TimeSpan(0, 0, 0));
            pluginManager.AddProperty<int>("iRacing_NonRelativeDriverBehindInClass_00_LapsSinceLastPit", GetType(), 0);

            // Track custom
            pluginManager.AddProperty<bool>("SpaIsPastBlanchimont", GetType(), true);
            pluginManager.AddProperty<bool>("iRacing_UnderPaceCar", GetType(), false);
            pluginManager.AddProperty<string>("RadioTransmitDriverName", GetType(), "");
            pluginManager.AddProperty<string>("RadioTransmitCarNumber", GetType(), "");
            pluginManager.AddProperty<bool>("iRacing_SlowCarAhead", GetType(), false);
            pluginManager.AddProperty<bool>("iRacing_StoppedCarAhead", GetType(), false);
            pluginManager.AddProperty<string>("iRacing_SlowStoppedCarAheadDistance", GetType(), "");

            // Pit lane data
            pluginManager.AddProperty<int?>("iRacing_PitEntryTrkPct", GetType(), null);
            // The pit lane values are nullable ints that start as null, so "not known for this
            // track" stays separate from a real value of 0.
            pluginManager.AddProperty<int?>("iRacing_PitExitTrkPct", GetType(), null);
            pluginManager.AddProperty<int?>("iRacing_PitLaneLength", GetType(), null);
            pluginManager.AddProperty<int?>("iRacing_PitDriveThroughDuration", GetType(), null);
            pluginManager.AddProperty<int?>("iRacing_PitSpeedLimitKph", GetType(), null);
            pluginManager.AddProperty<int?>("iRacing_PitSpeedLimitMph", GetType(), null);

            // GapTrackingReady starts false, so anything that reads it sees gap tracking as not
            // ready until it is set.
            pluginManager.AddProperty<bool>("GapTrackingReady", GetType(), false);

            // Chat messages
            pluginManager.AddProperty<string>("Chat_Message_LastSent", GetType(), "");
        }
    }
}
