/*
 * Drives the iRacing plugin through TestHost: Start runs Init with the session file's settings and
 * any switch properties, Feed passes frames with the session data to DataUpdate, Trigger fires
 * named actions, and End saves the settings. Published values are read back by their prefixed name
 * after each step. Tests edit File.Frames or File.Settings before feeding or starting, so only
 * frames fed after an edit carry it; each test reads its frames afresh from session.json. Results
 * that are not published are checked through a log4net appender or the replay's LastCommand.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using log4net;
using log4net.Appender;
using log4net.Config;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The iRacing plugin as the host drives it: Init, then the frames of the sample race (four
    /// cars in two classes, the player in car 7), then actions.
    /// </summary>
    public class IRacingExtraPropertiesTests : IDisposable
    {
        private const string Plugin = "IRacingExtraProperties.";
        private readonly TestHost test = new TestHost();

        public void Dispose() => test.Dispose();

        [Fact]
        public void InitReadsTheSettingsAndDeclaresThePropertiesAndEndSavesThem()
        {
            // The stored page is one less than the published one: stored 3 is published as 4 after
            // the first frames, and after NextPage the saved page is 4.
            test.File.Settings["IRacingExtraProperties.GeneralSettings"]["USDFICurrentPage"] = 3;
            test.Start();

            Assert.Equal("2.2.5", test[Plugin + "PluginVersion"]);
            Assert.Equal(true, test[Plugin + "PluginRunning"]);
            test.Feed(0, 2);
            Assert.Equal(4, test[Plugin + "USDFIDashCurrentPage"]);

            test.Trigger(Plugin + "UniversalDash_NextPage");
            test.Host.End();
            Assert.Equal(4, (int)JObject.Parse(test.SavedSettings("IRacingExtraProperties"))["USDFICurrentPage"]);
        }

        [Fact]
        public void DataUpdatePublishesTheValuesOfTheFrames()
        {
            test.Start();
            test.Feed();

            Assert.Equal("7", test[Plugin + "iRacing_Player_CarNumber"]);
            // Assert.Equal compares against the boxed published value, so 2450.0 passes only for a
            // double; the pit speed limit is converted instead.
            Assert.Equal(2450.0, test[Plugin + "iRacing_Player_iRating"]);
            Assert.Equal("A 2.5k", test[Plugin + "iRacing_Player_LicenceString"]);
            Assert.Equal("GT4", test[Plugin + "iRacing_ClassInfo_02_Name"]);
            Assert.Equal(true, test[Plugin + "iRacing_CurrentSession_IsLimitedTime"]);
            Assert.Equal(80.0, Convert.ToDouble(test[Plugin + "iRacing_PitSpeedLimitKph"]));
            Assert.Equal(3, test[Plugin + "Sector_Count"]);
            Assert.Equal(65.0, test[Plugin + "Hybrid_SoC"]);
            Assert.True((TimeSpan)test[Plugin + "Stint_Current_Duration"] > TimeSpan.Zero);
            // False here because TestHost removes the plugin files, so no reference lap exists;
            // the discard test writes one first.
            Assert.Equal(false, test[Plugin + "GapTrackingReady"]);
            // The last frame turns the green flag into a yellow one.
            Assert.Equal(true, test[Plugin + "iRacing_Flags_Yellow"]);
            Assert.Equal(false, test[Plugin + "iRacing_Flags_Green"]);
        }

        [Fact]
        public void TheLeaderboardsArePublished()
        {
            test.Start();
            test.Feed();

            Assert.Equal("Ben Carter", test[Plugin + "iRacing_Leaderboard_Driver_01_Name"]);
            Assert.Equal("Chloe Dubois", test[Plugin + "iRacing_Leaderboard_Driver_03_Name"]);
            Assert.Equal("Ana Lima", test[Plugin + "iRacing_Leaderboard_Class_Driver_02_Name"]);
            Assert.Equal("33", test[Plugin + "iRacing_Leaderboard_Class_02_Driver_02_CarNumber"]);
            Assert.Equal("12", test[Plugin + "SLB_Driver_01_CarNumber"]);
            Assert.Equal(1, test[Plugin + "RLB_DriverAhead_00_CarIdx"]);
            // The race has four cars, so a fifth slot is published as an empty string.
            Assert.Equal("", test[Plugin + "iRacing_Leaderboard_Driver_05_Name"]);
        }

        [Fact]
        public void TheUniversalDashActionsChangeWhatIsPublished()
        {
            test.Start();
            test.Feed(0, 2);
            Assert.Equal(1, test[Plugin + "USDFIDashCurrentPage"]);

            test.Trigger(Plugin + "UniversalDash_NextPage");
            Assert.Equal(2, test[Plugin + "USDFIDashCurrentPage"]);
            test.Trigger(Plugin + "UniversalDash_PreviousPage");
            test.Trigger(Plugin + "UniversalDash_PreviousPage");
            // From page 2, going back twice reaches 10, so the pages wrap at ten, and NextPage
            // from 10 returns to 1.
            Assert.Equal(10, test[Plugin + "USDFIDashCurrentPage"]);
            test.Trigger(Plugin + "UniversalDash_NextPage");
            Assert.Equal(1, test[Plugin + "USDFIDashCurrentPage"]);

            // Each of these actions flips a flag that starts false.
            test.Trigger(Plugin + "UniversalDash_ChangeScreen");
            test.Trigger(Plugin + "UniversalDash_ToggleTopDisplay");
            Assert.Equal(true, test[Plugin + "USDFIPitScreenVisible"]);
            Assert.Equal(true, test[Plugin + "USDFITopDisplayToggle"]);
        }

        [Fact]
        public void TheLeaderboardTogglesChangeWhatIsPublished()
        {
            test.Start();
            test.Feed(0, 2);

            test.Trigger(Plugin + "Leaderboard_Standing_ToggleClass");
            test.Trigger(Plugin + "Leaderboard_Standing_ToggleFocus");
            test.Trigger(Plugin + "Leaderboard_Relative_ToggleClass");
            Assert.Equal(true, test[Plugin + "LeaderboardClassToggle"]);
            Assert.Equal(true, test[Plugin + "LeaderboardPositionToggle"]);
            Assert.Equal(true, test[Plugin + "LeaderboardClassToggleRelative"]);

            // A second trigger flips it back.
            test.Trigger(Plugin + "Leaderboard_Standing_ToggleClass");
            Assert.Equal(false, test[Plugin + "LeaderboardClassToggle"]);
        }

        [Fact]
        public void ChatActionsRecordAndPublishTheMessageSent()
        {
            test.Start();
            // No message is sent before iRacing runs.
            test.Trigger(Plugin + "Chat_Send_Message_01");
            Assert.Equal("", test[Plugin + "Chat_Send_Message_01_Last"]);

            test.Feed(0, 2);
            test.Trigger(Plugin + "Chat_Send_Message_02");
            // The same text is published as the last sent message and in slot 02's own property.
            Assert.Equal("Sorry, my fault", test[Plugin + "Chat_Message_LastSent"]);
            Assert.Equal("Sorry, my fault", test[Plugin + "Chat_Send_Message_02_Last"]);

            // Pit and admin actions publish their chat command as the last sent message too.
            test.Trigger(Plugin + "Pit_Request_Fuel_+5l");
            Assert.Equal("#fuel +5l", test[Plugin + "Chat_Message_LastSent"]);
            test.Trigger(Plugin + "Admin_Yellow");
            Assert.Equal("!yellow", test[Plugin + "Chat_Message_LastSent"]);
        }

        [Fact]
        public void PitToggleAllRequestsTheServiceAndTheFuelWhileRefuelIsOff()
        {
            // With refuelling off and 30 laps to race, the calculator has fuel to add.
            var log = new MemoryAppender();
            BasicConfigurator.Configure(LogManager.GetRepository(typeof(SimHub.Logging.Current).Assembly), log);
            // Applied to every frame before Start, so the whole run sees 30 laps and refuelling
            // off.
            test.File.Frames.ForEach(frame => { frame.Status.TotalLaps = 30; frame.Telemetry["dpFuelFill"] = 0; });
            test.Start();
            test.Feed(0, 3);

            test.Trigger(Plugin + "Pit_Toggle_All(FuelCalc)");
            // Only the last logged message is matched, and the fuel amount may be any whole number
            // of litres.
            Assert.Matches("not sent: #t ws fr fuel [0-9]+l$", log.GetEvents().Last().RenderedMessage);
        }

        [Fact]
        public void ReplayActionsReachTheReplayOnlyWhileOneIsPlaying()
        {
            test.Start();
            test.Feed(0, 2);
            test.Trigger(Plugin + "Replay_MoveTo_End");
            Assert.NotEqual("MoveToEnd", iRacingSDK.iRacing.Replay.LastCommand);

            // Frame 2 is marked as playing a replay and fed again, so the following actions see
            // it.
            test.File.Frames[2].Telemetry["IsReplayPlaying"] = true;
            test.Feed(2, 1);
            test.Trigger(Plugin + "Replay_MoveTo_End");
            Assert.Equal("MoveToEnd", iRacingSDK.iRacing.Replay.LastCommand);
            test.Trigger(Plugin + "Replay_MoveTo_Incident_Next");
            Assert.Equal("MoveToNextIncident", iRacingSDK.iRacing.Replay.LastCommand);
        }

        [Fact]
        public void DiscardPitEntryExitLinesDropsTheRecordedPitEntry()
        {
            test.Start();
            test.Feed(0, 2);
            // No pit lane has been entered yet, so no entry distance is published.
            Assert.Null(test[Plugin + "iRacing_DistanceToPitEntry"]);

            // The player turns into the pit lane at 40.8 % of the lap, which records the pit entry;
            // a frame later the entry is 0.4 % of the lap behind.
            test.File.Frames[2].Status.IsInPitLane = 1;
            test.Feed(2, 2);
            // The distance divided by 7004 is 0.996: the entry lies 99.6 % of that length ahead,
            // the 0.4 % behind counted forward round the lap.
            Assert.Equal(0.996, (double)test[Plugin + "iRacing_DistanceToPitEntry"] / 7004, 3);

            test.Trigger(Plugin + "Discard_PitEntryExitLines");
            // Feeding a frame after the discard lets DataUpdate publish the dropped entry as null.
            test.Feed(4, 1);
            Assert.Null(test[Plugin + "iRacing_DistanceToPitEntry"]);
        }

        [Fact]
        public void ThePitEntryIsRecordedFromAReplayWhenTheSwitchAsksForIt()
        {
            // The switch is given as a host property at Start, and every frame is marked as a
            // replay before feeding.
            test.Start(new Dictionary<string, object> { ["AAA.RecordPitLanesFromReplays"] = true });
            test.File.Frames.ForEach(frame => frame.GameReplay = true);
            test.Feed(0, 2);
            test.File.Frames[2].Status.IsInPitLane = 1;
            test.Feed(2, 2);
            Assert.NotNull(test[Plugin + "iRacing_DistanceToPitEntry"]);
        }

        [Fact]
        public void EachEndedStintMovesItsBestLapDownTheHistory()
        {
            test.Start();
            test.Feed(0, 2);
            // The player starts lap 4 after a 2:16.0 lap, which the stint records 3 s later.
            test.File.Frames[2].Telemetry["CarIdxLap"] = new[] { 4, 3, 3, 3 };
            test.File.Frames[2].Status.LastLapTime = TimeSpan.FromSeconds(136);
            test.File.Frames[2].Seconds = 3.2;
            test.Feed(2, 1);
            // Into the pit stall and out, twice: each time out of the stall ends a stint.
            test.File.Frames[3].Telemetry["CarIdxTrackSurface"] = new[] { 1, 3, 3, 3 };
            // Frame 3 puts the player's car in the stall and frame 4 takes it out, so each Feed(3,
            // 2) ends one stint.
            test.Feed(3, 2);
            test.Feed(3, 2);

            // The latest stint, which completed no lap, sits at 00 with zero; the stint with the
            // 2:16.0 lap has moved to 01.
            Assert.Equal(TimeSpan.Zero, test[Plugin + "Stint_Previous_00_BestLapTime"]);
            Assert.Equal(TimeSpan.FromSeconds(136), test[Plugin + "Stint_Previous_01_BestLapTime"]);
        }

        [Fact]
        public void DiscardReferenceLapDropsTheRecordedLap()
        {
            // A reference lap with a point every 14 m, as the plugin saves it.
            string lap = Path.Combine(AppContext.BaseDirectory, "\\PluginsData\\Common\\IRacingExtraPropertiesTrackedLaps\\Spa-Francorchamps.Porsche 911 GT3 R.json");
            // Keys run from 0 to 1 in steps of 0.002 and values from 0 to 137.5; the keys use the
            // current culture's number format.
            File.WriteAllText(lap, new JObject(Enumerable.Range(0, 501).Select(i => new JProperty((i / 500.0).ToString(), i * 0.275))).ToString());
            test.Start();
            test.Feed(0, 2);
            // The file is found at Init, so gap tracking is ready after the first frames.
            Assert.Equal(true, test[Plugin + "GapTrackingReady"]);

            test.Trigger(Plugin + "Discard_ReferenceLap");
            Assert.Equal(false, test[Plugin + "GapTrackingReady"]);
            // Discarding also deletes the file, not only the lap held in memory.
            Assert.False(File.Exists(lap));
        }
    }
}
