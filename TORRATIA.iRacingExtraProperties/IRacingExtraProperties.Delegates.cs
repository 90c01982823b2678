using SimHub.Plugins;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace TORRATIA.iRacingExtraProperties
{
    public partial class IRacingExtraProperties : IPlugin, IDataPlugin, IWPFSettingsV2
    {
        /// <summary>
        /// Flags raised by the settings panel. The page list and the settings are pushed once at
        /// start, and again after each change.
        /// </summary>
        public static bool updatePageList = true;
        public static bool updateSettingsGeneric = true;
        public static bool pushSettingsToggableOnce = true;

        private static bool propListCreated = false;
        private List<string> wheelImageFilesNameList;
        /// <summary>
        /// Null when the car logo folder is missing, so End skips the missing-logo check.
        /// </summary>
        private List<string> carModelFilesNameList = null;
        private readonly List<string> carModelSessionList = new List<string>();
        private readonly List<string> carModelMissingList = new List<string>();

        // Gap tracking reference lap, and the pit lane lines of each track, both reloaded from file
        private SortedDictionary<double, float> pTrackerLap = new SortedDictionary<double, float>();
        private Dictionary<string, double> pitEntryTrkPct = new Dictionary<string, double>();
        private Dictionary<string, double> pitExitTrkPct = new Dictionary<string, double>();

        /// <summary>
        /// Publishes the values that DataUpdate keeps in fields. Each one is read when a dash asks
        /// for it: the rows of the leaderboards (overall and player class 0 to 63, scrolling 1 to
        /// 64, per class 1 to 64 in each of 10 classes), the relative leaderboard, the car tracker,
        /// the last chat messages and a few single values.
        /// </summary>
        public void AttachDelegates(PluginManager pluginManager)
        {
            foreach (FieldInfo field in typeof(IRacingExtraProperties).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
            {
                string[] name = field.Name.Split(new[] { '_' }, 2);
                if (field.Name.EndsWith("Old"))
                {
                    continue;
                }
                for (int i = 0; i < 64; i++)
                {
                    int row = i;
                    switch (name[0])
                    {
                        case "lBDriver":
                            pluginManager.AttachDelegate($"iRacing_Leaderboard_Driver_{row + 1:00}_{name[1]}", GetType(), () => FieldValue(field, row));
                            break;
                        case "lBClass":
                            pluginManager.AttachDelegate($"iRacing_Leaderboard_Class_Driver_{row + 1:00}_{name[1]}", GetType(), () => FieldValue(field, row));
                            break;
                        case "lBSLB":
                            pluginManager.AttachDelegate($"SLB_Driver_{row + 1:00}_{name[1]}", GetType(), () => FieldValue(field, row + 1));
                            break;
                        case "lBPerClass":
                            for (int carClass = 0; carClass < 10; carClass++)
                            {
                                int classIndex = carClass;
                                pluginManager.AttachDelegate($"iRacing_Leaderboard_Class_{classIndex + 1:00}_Driver_{row + 1:00}_{name[1]}", GetType(), () => FieldValue(field, classIndex, row + 1));
                            }
                            break;
                        case "trackerLapdistPct":
                        case "trackerTopValue":
                        case "trackerLeftValue":
                        case "trackerLapperTopValue":
                        case "trackerLapperLeftValue":
                        case "trackerSizeValue":
                        case "trackerFontSizeValue":
                        case "trackerVisible":
                        case "trackerPositionInClass":
                        case "trackerLapperColor":
                        case "trackerLapperColorVisible":
                            pluginManager.AttachDelegate($"iRacing_CarTracker_Driver_{row + 1:00}_{field.Name.Substring(7)}", GetType(), () => FieldValue(field, row));
                            break;
                    }
                }
            }

            // Relative leaderboard, five cars ahead and behind
            for (int i = 0; i < 5; i++)
            {
                int row = i;
                pluginManager.AttachDelegate($"RLB_DriverAhead_{row:00}_CarIdx", GetType(), () => RLBCurrentopponentsAheadCarIdx[row]);
                pluginManager.AttachDelegate($"RLB_DriverBehind_{row:00}_CarIdx", GetType(), () => RLBCurrentopponentsBehindCarIdx[row]);
                pluginManager.AttachDelegate($"RLB_DriverAhead_{row:00}_RelativeGapToPlayer", GetType(), () => lBRLB_Ahead_RelativeGapToPlayer[row]);
                pluginManager.AttachDelegate($"RLB_DriverAhead_{row:00}_RelativeGapToPlayerColor", GetType(), () => lBRLB_Ahead_RelativeGapToPlayerColor[row]);
                pluginManager.AttachDelegate($"RLB_DriverBehind_{row:00}_RelativeGapToPlayer", GetType(), () => lBRLB_Behind_RelativeGapToPlayer[row]);
                pluginManager.AttachDelegate($"RLB_DriverBehind_{row:00}_RelativeGapToPlayerColor", GetType(), () => lBRLB_Behind_RelativeGapToPlayerColor[row]);
            }

            foreach (string key in chatMessagesLast.Keys)
            {
                pluginManager.AttachDelegate(key, GetType(), () => chatMessagesLast[key]);
            }

            // Sectors 1 to 10: time in the current sector, and delta of the last lap in each one
            pluginManager.AttachDelegate("Sector_CurrentTime", GetType(), () => currentSectorTime);
            for (int i = 1; i <= 10; i++)
            {
                int sector = i;
                pluginManager.AttachDelegate($"Sector_{sector:00}_LastDelta", GetType(), () => sectorLastDelta.ContainsKey(sector) ? sectorLastDelta[sector] : null);
            }

            pluginManager.AttachDelegate("iRacing_TrackTempDelta", GetType(), () => trackTempDelta);
            pluginManager.AttachDelegate("iRacing_AirTempDelta", GetType(), () => airTempDelta);
            pluginManager.AttachDelegate("iRacing_DistanceToPitBox", GetType(), () => distanceToPitBox);
            pluginManager.AttachDelegate("iRacing_DistanceToPitEntry", GetType(), () => distanceToPitEntry);
            pluginManager.AttachDelegate("iRacing_DistanceToPitExit", GetType(), () => distanceToPitExit);
            pluginManager.AttachDelegate("iRacing_DriverAhead_00_Distance", GetType(), () => driverAhead_Distance[0]);
            pluginManager.AttachDelegate("iRacing_DriverAhead_01_Distance", GetType(), () => driverAhead_Distance[1]);
            pluginManager.AttachDelegate("iRacing_DriverBehind_00_Distance", GetType(), () => driverBehind_Distance[0]);
            pluginManager.AttachDelegate("iRacing_DriverBehind_01_Distance", GetType(), () => driverBehind_Distance[1]);
            pluginManager.AttachDelegate("iRacing_EngineWarnings", GetType(), () => engineWarning);
            pluginManager.AttachDelegate("iRacing_SpectatedCarIdx", GetType(), () => spectatedCarIdx);
            pluginManager.AttachDelegate("iRacing_OverallBestLapTimeCarIdx", GetType(), () => overallBestLapTimeCarIdx);
            pluginManager.AttachDelegate("iRacing_PlayerClassBestLapTimeCarIdx", GetType(), () => playerClassBestLapTimeCarIdx);
            pluginManager.AttachDelegate("iRacing_Player_P2PCount", GetType(), () => myP2PCount);
            pluginManager.AttachDelegate("iRacing_Player_P2PStatus", GetType(), () => myP2PStatus);
            pluginManager.AttachDelegate("SLB_Top15DividerVisible", GetType(), () => SLB_Top15DividerVisible);
            pluginManager.AttachDelegate("DataUpdateFrametime", GetType(), () => lastExecutionTime);
        }

        /// <summary>
        /// The entry of a leaderboard field at the given keys (class, then row), or null while it
        /// has no such entry.
        /// </summary>
        private object FieldValue(FieldInfo field, params int[] keys)
        {
            object value = field.GetValue(this);
            foreach (int key in keys)
            {
                IDictionary rows = (IDictionary)value;
                object rowKey = rows.GetType().GetGenericArguments()[0] == typeof(long) ? (object)(long)key : key;
                if (!rows.Contains(rowKey))
                {
                    return null;
                }
                value = rows[rowKey];
            }
            return value;
        }
    }
}
