/*
 * Helper members of the plugin class that share its fields: performance logging from stopwatch
 * samples, telemetry reads, chat message evaluation, licence colours, change detectors with a time
 * window, and iRating and strength-of-field maths. FillDictionnaries seeds every per-car, per-slot
 * and placeholder key with a default so later indexing finds an entry. OnSessionChange clears the
 * per-session collections, reseeds per-car defaults and then stops reference lap recording through
 * ResetGapLapTracking. RestartGapLapTracking starts a new recording, and ReferenceLapQuality
 * judges the recorded points, either restarting the recording or marking the lap ready and
 * possibly due for saving. The Increased, Decreased and Changed detectors keep state per name
 * between calls, so each must be called every update with the same name to give a meaningful
 * answer.
 */
using GameReaderCommon;
using iRacingSDK;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Forms;
using InputManagerCS;
using Newtonsoft.Json;
using SimHub.Plugins;
using SimHub.Plugins.OutputPlugins.Dash.TemplatingCommon;
using System.IO.Compression;
using System.Security.Cryptography;

namespace TORRATIA.iRacingExtraProperties
{
    public partial class IRacingExtraProperties : IPlugin, IDataPlugin, IWPFSettingsV2
    {
        /// <summary>
        /// Reports timing statistics for section i from the samples in stopwatch_List[i], labelled
        /// as milliseconds, then resets that stopwatch and empties its list so the next report
        /// covers only new calls. Nothing is logged or reset when i has no list or its list is
        /// empty.
        /// </summary>
        private void Stopwatch_LogPerf(int i)
        {
            // Someone is registered
            if (stopwatch_List.ContainsKey(i))
            {
                // These counts are computed before the emptiness check, which is harmless because
                // Where and Count work on an empty list; Average, Min and Max are only reached
                // inside the check because they throw on an empty sequence.
                int callsCount = stopwatch_List[i].Count;
                double above025 = stopwatch_List[i].Where(w => w >= 0.25).Count();
                double above05 = stopwatch_List[i].Where(w => w >= 0.5).Count();
                double above1 = stopwatch_List[i].Where(w => w >= 1).Count();
                double above2 = stopwatch_List[i].Where(w => w >= 2).Count();
                double above5 = stopwatch_List[i].Where(w => w >= 5).Count();
                double above10 = stopwatch_List[i].Where(w => w >= 10).Count();
                double above16 = stopwatch_List[i].Where(w => w >= 16).Count();
                // Size of each top slice: Count / 100 + 1, so 250 samples give the 3 largest for
                // the 1% figure and 1 sample each for the 0.1% and 0.01% figures. The +1 keeps
                // every slice at least one element long.
                int percentileCount1 = stopwatch_List[i].Count / 100 + 1;
                int percentileCount01 = stopwatch_List[i].Count / 1000 + 1;
                int percentileCount001 = stopwatch_List[i].Count / 10000 + 1;
                // OrderByDescending and Take are deferred, so the sorting runs only when Average
                // is called in the log lines below, which is still before the list is cleared.
                IEnumerable<double> percentile1 = stopwatch_List[i].OrderByDescending(w => w).Take(percentileCount1);
                IEnumerable<double> percentile01 = stopwatch_List[i].OrderByDescending(w => w).Take(percentileCount01);
                IEnumerable<double> percentile001 = stopwatch_List[i].OrderByDescending(w => w).Take(percentileCount001);

                // Data is available
                if (stopwatch_List[i].Count > 0)
                {
                    SimHub.Logging.Current.Info(pluginName + " - Section:            " + stopwatch_Names[i]);
                    SimHub.Logging.Current.Info(pluginName + " - Calls:              " + callsCount.ToString());
                    SimHub.Logging.Current.Info(pluginName + " - Execution time(ms): Avg " + stopwatch_List[i].Average().ToString("0.000") + "     Min " + stopwatch_List[i].Min().ToString("0.000") + "     Max " + stopwatch_List[i].Max().ToString("0.000"));
                    SimHub.Logging.Current.Info(pluginName + " - Percentile(ms):     1% " + percentile1.Average().ToString("0.000") + "      0.1% " + percentile01.Average().ToString("0.000") + "     0.01% " + percentile001.Average().ToString("0.000"));
                    SimHub.Logging.Current.Info(pluginName + " - Performance(calls): >0.25ms " + above025.ToString() + "      >0.5ms " + above05.ToString() + "      >1ms " + above1.ToString() + "      >2ms " + above2.ToString() + "      >5ms " + above5.ToString() + "      >10ms " + above10.ToString() + "      >16ms " + above16.ToString());
                    // These are ratios from 0 to 1 rather than values times 100: 50 of 1000 calls
                    // at or above 1 ms prints 0.05. The counts are doubles, so the division is not
                    // integer division.
                    SimHub.Logging.Current.Info(pluginName + " - Performance(%):     >>0.25ms " + (above025 / callsCount).ToString("0.00") + "     >>0.5ms " + (above05 / callsCount).ToString("0.00") + "     >1ms " + (above1 / callsCount).ToString("0.00") + "     >2ms " + (above2 / callsCount).ToString("0.00") + "     >5ms " + (above5 / callsCount).ToString("0.00") + "     >10ms " + (above10 / callsCount).ToString("0.00") + "     >16ms " + (above16 / callsCount).ToString("0.00"));
                    SimHub.Logging.Current.Info("-------------------------------------------------------------------------------------------------------------------------------------------------------------");

                    // Restart Monitoring
                    stopwatch[i].Reset();
                    // Cleared only after logging, because the deferred percentile queries read
                    // this same list.
                    stopwatch_List[i].Clear();
                }
            }
        }
        /// <summary>
        /// If the name is missing, TryGetValue leaves the value null and Convert.ToInt32(null)
        /// returns 0, so an absent channel reads as 0. A value that cannot be converted throws
        /// instead.
        /// </summary>
        private int TelemetryInt(string name)
        {
            object myvalue;
            irData.Telemetry.TryGetValue(name, out myvalue);
            return (Convert.ToInt32(myvalue));
        }

        /// <summary>
        /// Evaluates each of the ten chat message settings with a new formula engine and stores the
        /// results under ten fixed keys, overwriting earlier ones. Changed settings only take
        /// effect after this runs again.
        /// </summary>
        private void UpdateChatMessages()
        {
            IFormulaEngine engine = new NCalcEngineBase();
            chatCommands["Chat_Send_Message_01"] = engine.ParseValueOrDefault(Settings.ChatMsg01, "", null);
            chatCommands["Chat_Send_Message_02"] = engine.ParseValueOrDefault(Settings.ChatMsg02, "", null);
            chatCommands["Chat_Send_Message_03"] = engine.ParseValueOrDefault(Settings.ChatMsg03, "", null);
            chatCommands["Chat_Send_Message_04"] = engine.ParseValueOrDefault(Settings.ChatMsg04, "", null);
            chatCommands["Chat_Send_Message_05"] = engine.ParseValueOrDefault(Settings.ChatMsg05, "", null);
            chatCommands["Chat_Send_Message_06"] = engine.ParseValueOrDefault(Settings.ChatMsg06, "", null);
            chatCommands["Chat_Send_Message_07"] = engine.ParseValueOrDefault(Settings.ChatMsg07, "", null);
            chatCommands["Chat_Send_Message_08"] = engine.ParseValueOrDefault(Settings.ChatMsg08, "", null);
            chatCommands["Chat_Send_Message_09"] = engine.ParseValueOrDefault(Settings.ChatMsg09, "", null);
            chatCommands["Chat_Send_Message_10"] = engine.ParseValueOrDefault(Settings.ChatMsg10, "", null);
        }

        /// <summary>
        /// The first match wins in the order A, B, C, D, R, so a string with both A and C gets the
        /// A colour. Contains is case-sensitive, a string with none of these letters gets "Black",
        /// and a null string throws.
        /// </summary>
        private string LicColor(string licStringRaw)
        {
            string licColor = "Black";
            if (licStringRaw.Contains("A")) { licColor = "#FF0153db"; }
            else if (licStringRaw.Contains("B")) { licColor = "#FF00c702"; }
            else if (licStringRaw.Contains("C")) { licColor = "#FFfeec04"; }
            else if (licStringRaw.Contains("D")) { licColor = "#FFFC8A27"; }
            else if (licStringRaw.Contains("R")) { licColor = "#FFB40800"; }

            return (licColor);
        }


        /// <summary>
        /// Returns true while no more than duration milliseconds have passed since the value last
        /// rose above its previous reading for this name. DateTime ticks are 100 ns, so duration *
        /// 10000 converts milliseconds to ticks. The state lives in three dictionaries keyed by
        /// name and persists across calls.
        /// </summary>
        private bool Increased(string name, object myData, int duration)
        {
            if (!increasedNewData.ContainsKey(name))
            {
                increasedNewData.Add(name, Convert.ToDouble(myData));
            }
            if (!increasedOldData.ContainsKey(name))
            {
                increasedOldData.Add(name, Convert.ToDouble(myData));
            }
            if (!increasedTime.ContainsKey(name))
            {
                // Seeds the timestamp at now + duration − 1 s, so on the first call the elapsed
                // time is 1 s − duration. That first call therefore returns true only if duration
                // is at least 500 ms. With 2000 ms and no rise, the result stays true for 3 s
                // after the first call.
                increasedTime.Add(name, DateTime.Now.Ticks + (duration * 10000) - 10000000);
            }
            increasedNewData[name] = Convert.ToDouble(myData);
            // Compared with the reading from the previous call; on the first call the new and old
            // values are equal, so no rise is seen.
            if (increasedNewData[name] > increasedOldData[name])
            {
                increasedTime[name] = DateTime.Now.Ticks;
            }
            // The old value is replaced on every call, so a rise is measured against the last
            // reading rather than against a fixed baseline.
            increasedOldData[name] = (increasedNewData[name]);
            if ((DateTime.Now.Ticks - increasedTime[name]) <= (duration * 10000)) { return (true); } else { return (false); };
        }

        /// <summary>
        /// Mirror of Increased with separate dictionaries: true while within duration milliseconds
        /// of the latest strict drop. It uses the same first-call seeding, so a name shared with
        /// Increased does not interfere.
        /// </summary>
        private bool Decreased(string name, object myData, int duration)
        {
            if (!decreasedNewData.ContainsKey(name))
            {
                decreasedNewData.Add(name, Convert.ToDouble(myData));
            }
            if (!decreasedOldData.ContainsKey(name))
            {
                decreasedOldData.Add(name, Convert.ToDouble(myData));
            }
            if (!decreasedTime.ContainsKey(name))
            {
                decreasedTime.Add(name, DateTime.Now.Ticks + (duration * 10000) - 10000000);
            }
            decreasedNewData[name] = Convert.ToDouble(myData);
            if (decreasedNewData[name] < decreasedOldData[name])
            {
                decreasedTime[name] = DateTime.Now.Ticks;
            }
            decreasedOldData[name] = (decreasedNewData[name]);
            if ((DateTime.Now.Ticks - decreasedTime[name]) <= (duration * 10000)) { return (true); } else { return (false); };
        }

        /// <summary>
        /// Compares string forms, so any change in the text counts, including one caused by a
        /// change of type. A null value becomes an empty string through Convert.ToString. It uses
        /// the same time window and first-call seeding as Increased.
        /// </summary>
        private bool Changed(string name, object myData, int duration)
        {
            if (!changedNewData.ContainsKey(name))
            {
                changedNewData.Add(name, Convert.ToString(myData));
            }
            if (!changedOldData.ContainsKey(name))
            {
                changedOldData.Add(name, Convert.ToString(myData));
            }
            if (!changedTime.ContainsKey(name))
            {
                changedTime.Add(name, DateTime.Now.Ticks + (duration * 10000) - 10000000);
            }
            changedNewData[name] = Convert.ToString(myData);
            if (changedNewData[name] != changedOldData[name])
            {
                changedTime[name] = DateTime.Now.Ticks;
            }
            changedOldData[name] = (changedNewData[name]);
            if ((DateTime.Now.Ticks - changedTime[name]) <= (duration * 10000)) { return (true); } else { return (false); };
        }

        /// <summary>
        /// fudge and expectedScore are class fields, not locals, so every call overwrites them and
        /// they hold the values from the most recent estimate.
        /// </summary>
        private string IRGainLossEstimation(int positionInClass, double driverIRating, SortedDictionary<int, double> classOpponentsIRatings)
        {
            int classDriversCount = classOpponentsIRatings.Count;
            // With 9 drivers, P2 gives (4.5 - 2) / 100 = 0.025.
            fudge = (classDriversCount / 2d - positionInClass) / 100;
            expectedScore = 0;
            // Only keys 1 to Count are visited. A key outside that range is skipped, and a missing
            // number in the range is skipped while still counting in the divisor.
            for (int i = 1; i <= classDriversCount; i++)
            {
                if (classOpponentsIRatings.ContainsKey(i))
                {
                    double ri = classOpponentsIRatings[i];
                    double rk = driverIRating;
                    // Adds this entry's expected share against the driver. Equal ratings give
                    // exactly 0.5, so if the driver's own rating is in the dictionary it adds 0.5,
                    // which the − 0.5 in the final formula removes.
                    expectedScore = expectedScore + (1 - Math.Exp(-rk / weight)) * Math.Exp(-ri / weight) / ((1 - Math.Exp(-ri / weight)) * Math.Exp(-rk / weight) + (1 - Math.Exp(-rk / weight)) * Math.Exp(-ri / weight));
                }
            }
            // Example: 10 drivers, P3, expectedScore 4.5, fudge 0 gives (10 - 3 - 4.0) * 200 / 10 =
            // 60, shown as "+60". The divisor is the class count, so an empty dictionary divides
            // by zero. Math.Round on a double then gives NaN or infinity, not an exception.
            var tmpIRGain = Math.Round((classDriversCount - positionInClass - (expectedScore - 0.5) - fudge) * 200 / classDriversCount);
            return (tmpIRGain.ToString("+0;-#"));
        }

        /// <summary>
        /// Returns weight × ln(N / Σ 2^(−rating/1600)), rounded. With two drivers at 1600, each
        /// term is 0.5, the sum is 1 and the result is round(weight × ln 2). An empty list returns
        /// 0 instead of dividing by zero.
        /// </summary>
        private double ComputeSoF(List<double> iRatingList)
        {
            if (iRatingList.Count > 0)
            {
                double sumProbabilities = 0;
                for (int i = 0; i < iRatingList.Count; i++)
                {
                    sumProbabilities = sumProbabilities + Math.Pow(2, -iRatingList[i] / 1600);
                }
                // When all N ratings are the same r, N / sum equals 2^(r/1600), so the result
                // depends on r alone and not on how many drivers there are.
                return (Math.Round(weight * Math.Log(iRatingList.Count / sumProbabilities)));
            }
            else { return (0); }
        }

        /// <summary>
        /// Rounds to hundreds and shows thousands with one decimal: 2345 gives round(23.45) = 23,
        /// shown as "2.3k". Math.Round defaults to banker's rounding, so 2250 gives "2.2k" and 2350
        /// gives "2.4k". Convert.ToString uses the current culture's decimal separator.
        /// </summary>
        private string SoFk(double soF)
        {
            return (Convert.ToString(Math.Round(soF / 100) / 10) + "k");
        }

        // Update some settings when session change
        public void OnSessionChange(PluginManager pluginManager)
        {
            // Leaderboard Position
            pluginManager.SetPropertyValue("iRacing_LeaderboardLayout_SLBOffset1", this.GetType(), (isRace ? 0 : 25));
            pluginManager.SetPropertyValue("iRacing_LeaderboardLayout_SLBOffset2", this.GetType(), (isRace ? 0 : 110));
            // A race uses the wider layout with zero offsets. A non-race session with
            // AlignSLBRight gets the extra 150 offset on the next line, and & evaluates both
            // bools, which gives the same result as &&.
            pluginManager.SetPropertyValue("iRacing_LeaderboardLayout_SLBWidth", this.GetType(), (isRace ? 660 : 510));
            pluginManager.SetPropertyValue("iRacing_LeaderboardLayout_SLBOffsetA", this.GetType(), (!isRace & Settings.AlignSLBRight) ? 150 : 0);

            // Number of leaders displayed in leaderboard
            pluginManager.SetPropertyValue("iRacing_LeaderboardLayout_SLBVisibleLeaders", this.GetType(), Settings.SLBLeadSplit);

            // // Reset some Datas when initializing session

            updateSettingsGeneric = true;

            // Class, rating, position and pit data from the old session are dropped so they are
            // rebuilt from the new session's data.
            classSpeedToName.Clear();
            classSpeedToColor.Clear();
            classOpponentsCount.Clear();
            classNames.Clear();
            classSpeedToIRatings.Clear();
            classOpponentsIRatingsGlobal.Clear();
            orderedcarClassRelSpeedList.Clear();
            carClassRelSpeedList.Clear();
            carClassList.Clear();
            opponentsPerClassWithPosition.Clear();
            opponentsPerClassStartingPosition.Clear();
            leaderboardCoveredDistance.Clear();
            leaderboardLastPitInTime.Clear();
            leaderboardLastPitLaneInTime.Clear();
            leaderboardStintLength.Clear();
            // Re-seeded straight after the clear so a lookup with the placeholder index still
            // finds a stint length.
            leaderboardStintLength[Default_CarIdx] = default_StintLength;
            livePosition_Class0.Clear();
            livePosition_Class1.Clear();
            livePosition_Class2.Clear();
            livePosition_Class3.Clear();
            livePosition_Class4.Clear();
            livePosition_Class5.Clear();
            livePosition_Class6.Clear();
            livePosition_Class7.Clear();
            livePosition_Class8.Clear();
            livePosition_Class9.Clear();
            qualiPositions.Clear();
            qualiClassPositions.Clear();
            orderedLeaderboardLivePositionOnTrackList.Clear();
            orderedLivePosition_MyClassList.Clear();

            // Both flags are reset so the qualifying-session search state starts over for the new
            // session.
            qualiSessionNumFound = false;
            searchForQualiSessionDone = false;

            // // Reset some data on session change
            myBestCleanLap = new TimeSpan();
            sessionOverallFastestLapTime = new TimeSpan();
            sessionMyClassFastestLapTime = new TimeSpan();
            handbrakeInputVisibility = false;
            fuelToAddButtonValue = null;
            collectDriverDataDone = false;
            startTempsStored = false;
            resetSectorTimesDictionnaries = true;

            // // Split stint
            SLB_Top15DividerVisible = false;
            currentStintLaps.Clear();

            // // Empty some Dict

            for (int iCarIdx = 0; iCarIdx < 64; iCarIdx++)
            {
                // Restores defaults for car indexes 0 to 63. Several of these dictionaries were
                // cleared above, so this loop is what puts their keys back.
                lastPitLap[iCarIdx] = default_lastPitLap;
                leaderboardCurrentLap[iCarIdx] = default_CurrentLap;
                leaderboardCoveredDistance[iCarIdx] = 0;
                leaderCoveredDist[iCarIdx] = default_leaderCoveredDist;
                leaderLapDistPct[iCarIdx] = default_leaderLapDistPct;
                leaderFound[iCarIdx] = default_leaderFound;

                leaderboardLastPitInTime[iCarIdx] = default_leaderboardLastPitInTime;
                leaderboardLastPitLaneInTime[iCarIdx] = default_leaderboardLastPitLaneInTime;
                leaderboardLastPitStopDuration[iCarIdx] = default_leaderboardLastPitStopDuration;
                leaderboardLastPitLaneDuration[iCarIdx] = default_leaderboardLastPitLaneDuration;

                // Laps since
                leaderboardStintLength[iCarIdx] = default_StintLength;
                leaderboardTireCompound[iCarIdx] = default_TireCompound;

                leaderboardTireCompoundColor[iCarIdx] = default_TireCompoundColor;
            }
            Reset_PropsDictionnaries();


            // Must be checked before ResetGapLapTracking, which sets startLapTracking to false, or
            // an interrupted recording would never be logged.
            if (startLapTracking)
            {
                SimHub.Logging.Current.Info(pluginName + " - Reference lap recording stopped due to session change");
            }
            ResetGapLapTracking();
        }

        /// <summary>
        /// Stops reference lap recording and discards its points, lap quality text and flags.
        /// Unlike RestartGapLapTracking, it also clears loadedBestLap.
        /// </summary>
        public void ResetGapLapTracking()
        {
            myTrackedLapDistPctOld = 0;
            myTrackedEstTimeOld = 0;
            pTrackerLap.Clear();
            Settings.LapQuality = "";
            trackedLapReady = false;
            saveTrackedLap = false;
            endedLapTracking = false;
            startLapTracking = false;
            loadedBestLap = false;
        }

        /// <summary>
        /// Same clearing as ResetGapLapTracking, but it turns recording on and leaves loadedBestLap
        /// unchanged. ReferenceLapQuality calls it to re-record a lap it rejected.
        /// </summary>
        public void RestartGapLapTracking()
        {
            myTrackedLapDistPctOld = 0;
            myTrackedEstTimeOld = 0;
            pTrackerLap.Clear();
            Settings.LapQuality = "";
            trackedLapReady = false;
            saveTrackedLap = false;
            endedLapTracking = false;
            startLapTracking = true;
            SimHub.Logging.Current.Info(pluginName + " - Reference lap recording started");
        }

        /// <summary>
        /// Each gap is the difference between consecutive keys times trackLength, shown as metres.
        /// Keys 0.100 and 0.105 on a 5000 m track give 25 m, which counts as above 20.
        /// </summary>
        public void ReferenceLapQuality()
        {
            List<double> tmpDistance = new List<double> { };
            int distanceAbove = 0;
            for (int i = 1; i < pTrackerLapKeys.Count; i++)
            {
                double currentDistance = (pTrackerLapKeys[i] - pTrackerLapKeys[i - 1]) * trackLength;
                tmpDistance.Add(currentDistance);
                if (currentDistance > 20)
                {
                    distanceAbove++;
                }
            }
            // Needs at least two keys. With fewer, the gap list is empty and Average throws
            // InvalidOperationException.
            var tmpDistanceAvg = Math.Round(tmpDistance.Average(), 2);
            var tmpDistanceMax = Math.Round(tmpDistance.Max(), 2);
            var tmpLapQuality = "Average distance between points: " + tmpDistanceAvg.ToString() + "m" + " - >20m: " + distanceAbove.ToString() + "/" + tmpDistance.Count().ToString() + " - Max: " + tmpDistanceMax.ToString() + "m";
            Settings.LapQuality = tmpLapQuality + " - " + "Target: " + meterPrecision.ToString() + "m";
            SimHub.Logging.Current.Info(pluginName + " - Reference lap quality: " + tmpLapQuality);
            // The lap is rejected if any single gap exceeds 40 m or the average exceeds 20 m, and
            // recording restarts right away.
            if (tmpDistanceMax > 40 || tmpDistanceAvg > 20)
            {
                SimHub.Logging.Current.Info(pluginName + " - Reference lap discarded");
                RestartGapLapTracking();
            }
            else
            {
                // Marks the lap usable. If recording had ended, a save is requested once and
                // endedLapTracking is cleared so the save is not requested again.
                trackedLapReady = true;
                if (endedLapTracking)
                {
                    saveTrackedLap = true;
                    endedLapTracking = false;
                }
            }
        }

        // Initialize some Dict
        public void FillDictionnaries()
        {
            // Temp
            for (int i = 1; i <= 64; i++)
            {
                // This dictionary is keyed from 1 to 64, unlike the 0 to 63 loops below.
                lBSLB_LapIncreased[i] = false;
            }
            // Stop stint
            for (int i = 0; i <= 9; i++)
            {
                // Ten slots, keys 0 to 9, each starting at zero time and zero laps.
                previousStintDuration[i] = new TimeSpan();
                previousStintLaps[i] = 0;
                previousStintLapTimeAverage[i] = new TimeSpan();
                previousStintBestLapTime[i] = new TimeSpan();
            }

            // Driver Ahead/behind
            driverAhead_Distance[0] = 0.0;
            driverAhead_Distance[1] = 0.0;
            driverBehind_Distance[0] = 0.0;
            driverBehind_Distance[1] = 0.0;

            // Five ahead and five behind slots per list, each starting at the placeholder car
            // index and a transparent colour.
            for (int iDriver = 0; iDriver < 5; iDriver++)
            {
                opponentsAheadCarIdx[iDriver] = Default_CarIdx;
                opponentsBehindCarIdx[iDriver] = Default_CarIdx;
                opponentsAheadInClassCarIdx[iDriver] = Default_CarIdx;
                opponentsBehindInClassCarIdx[iDriver] = Default_CarIdx;
                RLBCurrentopponentsAheadCarIdx[iDriver] = Default_CarIdx;
                RLBCurrentopponentsBehindCarIdx[iDriver] = Default_CarIdx;

                relativeAheadGapToPlayer[iDriver] = default_GapToLeader;
                relativeAheadGapToPlayerColor[iDriver] = "Transparent";
                relativeBehindGapToPlayer[iDriver] = default_GapToLeader;
                relativeBehindGapToPlayerColor[iDriver] = "Transparent";
                relativeAheadInClassGapToPlayer[iDriver] = default_GapToLeader;
                relativeAheadInClassGapToPlayerColor[iDriver] = "Transparent";
                relativeBehindInClassGapToPlayer[iDriver] = default_GapToLeader;
                relativeBehindInClassGapToPlayerColor[iDriver] = "Transparent";
            }

            // Leaderboard
            for (int iDriver = 0; iDriver < 64; iDriver++)
            {
                // One entry per car index 0 to 63, covering every leaderboard field.
                opponentsCarIdx[iDriver] = Default_CarIdx;
                opponentsInClassCarIdx[iDriver] = Default_CarIdx;
                leaderboardCurrentLap[iDriver] = default_CurrentLap;
                leaderboardCoveredDistance[iDriver] = 0;
                leaderboardIRGainEstimation[iDriver] = default_IRGainEstimation;
                leaderboardClassColor[iDriver] = default_ClassColor;
                leaderboardClassName[iDriver] = default_ClassName;
                leaderboardLicColor[iDriver] = default_LicColor;
                leaderboardLicTextColor[iDriver] = default_LicTextColor;
                leaderboardLicString[iDriver] = default_LicString;
                leaderboardSafetyRating[iDriver] = default_SafetyRating;
                leaderboardClassArrayIndex[iDriver] = default_ClassArrayIndex;
                leaderboardIRating[iDriver] = default_IRating;
                // Licence starts as an empty string, not one of the default constants.
                leaderboardLicence[iDriver] = "";
                leaderboardCarName[iDriver] = default_CarName;
                leaderboardLastLapTime[iDriver] = default_LastLapTime;
                leaderboardGapToLeader[iDriver] = default_GapToLeader;
                leaderboardNonRelativeGapToLeader[iDriver] = default_NonRelativeGapToLeader;
                leaderboardCarNumber[iDriver] = default_CarNumber;
                leaderboardName[iDriver] = default_Name;
                leaderboardTeamName[iDriver] = default_Name;
                leaderboardAbbrevName[iDriver] = default_Name;
                leaderboardInitials[iDriver] = default_Name;
                leaderboardIsInPit[iDriver] = default_IsInPit;
                leaderboardIsConnected[iDriver] = default_IsConnected;
                leaderboardTrackPositionPercent[iDriver] = default_TrackPositionPercent;
                leaderboardBestLapTime[iDriver] = default_BestLapTime;
                leaderboardDeltaToBest[iDriver] = default_DeltaToBest;
                leaderboardGapChangeLastLap[iDriver] = default_GapChangeLastLap;
                leaderboardStintLength[iDriver] = default_StintLength;
                leaderboardTireCompound[iDriver] = default_TireCompound;
                leaderboardTireCompoundColor[iDriver] = default_TireCompoundColor;
                leaderboardClubName[iDriver] = default_ClubName;
                leaderboardLapDifference[iDriver] = default_LapDifference;
                leaderboardEstTime[iDriver] = default_EstTime;
                leaderboardGapToLeaderString[iDriver] = default_GapToLeaderString;
                leaderboardIntervalString[iDriver] = default_IntervalString;
                leaderboardPosition[iDriver] = default_Position;
                leaderboardPositionDisplayed[iDriver] = default_PositionDisplayed;
                leaderboardPositionInClass[iDriver] = default_PositionInClass;
                leaderboardPositionInClassDisplayed[iDriver] = default_PositionInClassDisplayed;
                leaderboardPositionInClassGain[iDriver] = default_PositionInClassGain;
                leaderboardPositionInClassGainColor[iDriver] = default_PositionInClassGainColor;
                leaderboardInterval[iDriver] = default_Interval;
                leaderboardIntervalString[iDriver] = default_IntervalString;
                leaderboardCarLogoPath[iDriver] = default_CarLogoPath;
                leaderboardCarClassID[iDriver] = default_CarClassID;
                leaderboardCarClassRelSpeed[iDriver] = default_CarClassRelSpeed;
                leaderboardLastPitStopDuration[iDriver] = default_LastPitStopDuration;
                leaderboardLastPitLaneDuration[iDriver] = default_LastPitLaneDuration;
                leaderboardLastLapColor[iDriver] = default_LastLapColor;
                leaderboardLapIncreased[iDriver] = false;
            }

            // Five relative ahead and behind slots, each starting at zero gap and the default gain
            // colour.
            for (int iDriver = 0; iDriver < 5; iDriver++)
            {
                lBRLB_Ahead_RelativeGapToPlayer[iDriver] = 0.0;
                lBRLB_Ahead_RelativeGapToPlayerColor[iDriver] = default_PositionInClassGainColor;
                lBRLB_Behind_RelativeGapToPlayer[iDriver] = 0.0;
                lBRLB_Behind_RelativeGapToPlayerColor[iDriver] = default_PositionInClassGainColor;
            }

            // CarIdx -1
            opponentsCarIdx[Default_CarIdx] = Default_CarIdx;
            opponentsInClassCarIdx[Default_CarIdx] = Default_CarIdx;
            leaderboardCurrentLap[Default_CarIdx] = default_CurrentLap;
            leaderboardCoveredDistance[Default_CarIdx] = 0;
            leaderboardIRGainEstimation[Default_CarIdx] = default_IRGainEstimation;
            leaderboardClassColor[Default_CarIdx] = default_ClassColor;
            leaderboardClassName[Default_CarIdx] = default_ClassName;
            leaderboardLicColor[Default_CarIdx] = default_LicColor;
            leaderboardLicTextColor[Default_CarIdx] = default_LicTextColor;
            leaderboardLicString[Default_CarIdx] = default_LicString;
            leaderboardSafetyRating[Default_CarIdx] = default_SafetyRating;
            leaderboardClassArrayIndex[Default_CarIdx] = default_ClassArrayIndex;
            leaderboardIRating[Default_CarIdx] = default_IRating;
            leaderboardLicence[Default_CarIdx] = "";
            leaderboardCarName[Default_CarIdx] = default_CarName;
            leaderboardLastLapTime[Default_CarIdx] = default_LastLapTime;
            leaderboardGapToLeader[Default_CarIdx] = default_GapToLeader;
            leaderboardNonRelativeGapToLeader[Default_CarIdx] = default_NonRelativeGapToLeader;
            leaderboardCarNumber[Default_CarIdx] = default_CarNumber;
            leaderboardName[Default_CarIdx] = default_Name;
            leaderboardTeamName[Default_CarIdx] = default_Name;
            leaderboardAbbrevName[Default_CarIdx] = default_Name;
            leaderboardInitials[Default_CarIdx] = default_Name;
            leaderboardIsInPit[Default_CarIdx] = default_IsInPit;
            leaderboardIsConnected[Default_CarIdx] = default_IsConnected;
            leaderboardTrackPositionPercent[Default_CarIdx] = default_TrackPositionPercent;
            leaderboardBestLapTime[Default_CarIdx] = default_BestLapTime;
            leaderboardDeltaToBest[Default_CarIdx] = default_DeltaToBest;
            leaderboardGapChangeLastLap[Default_CarIdx] = default_GapChangeLastLap;
            leaderboardStintLength[Default_CarIdx] = default_StintLength;
            leaderboardTireCompound[Default_CarIdx] = default_TireCompound;
            leaderboardTireCompoundColor[Default_CarIdx] = default_TireCompoundColor;
            leaderboardLastLapColor[Default_CarIdx] = default_LastLapColor;
            leaderboardClubName[Default_CarIdx] = default_ClubName;
            leaderboardLapDifference[Default_CarIdx] = default_LapDifference;
            leaderboardEstTime[Default_CarIdx] = default_EstTime;
            leaderboardGapToLeaderString[Default_CarIdx] = default_GapToLeaderString;
            leaderboardIntervalString[Default_CarIdx] = default_IntervalString;
            leaderboardPosition[Default_CarIdx] = default_Position;
            leaderboardPositionDisplayed[Default_CarIdx] = default_PositionDisplayed;
            leaderboardPositionInClass[Default_CarIdx] = default_PositionInClass;
            leaderboardPositionInClassDisplayed[Default_CarIdx] = default_PositionInClassDisplayed;
            leaderboardPositionInClassGain[Default_CarIdx] = default_PositionInClassGain;
            leaderboardPositionInClassGainColor[Default_CarIdx] = default_PositionInClassGainColor;
            leaderboardInterval[Default_CarIdx] = default_Interval;
            leaderboardIntervalString[Default_CarIdx] = default_IntervalString;
            leaderboardCarLogoPath[Default_CarIdx] = default_CarLogoPath;
            leaderboardCarClassID[Default_CarIdx] = default_CarClassID;
            leaderboardCarClassRelSpeed[Default_CarIdx] = default_CarClassRelSpeed;
            leaderboardLastPitStopDuration[Default_CarIdx] = default_LastPitStopDuration;
            leaderboardLastPitLaneDuration[Default_CarIdx] = default_LastPitLaneDuration;
            leaderboardLapIncreased[Default_CarIdx] = false;

            // Runs after all the defaults above are in place.
            Reset_PropsDictionnaries();
        }
    }
}
