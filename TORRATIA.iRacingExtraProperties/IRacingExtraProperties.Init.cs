/*
 * Wires the plugin into SimHub and keeps its per-session state consistent. Init loads the saved
 * settings, builds name lists from the wheel and car-logo PNG folders, and reads the "AAA." switch
 * properties. It then registers the button actions, resets state and writes text files listing the
 * plugin's property names. The game-state handler repeats the reset whenever iRacing starts or
 * stops. End merges car models that had no logo into a log file, prints the timings that
 * Stopwatch_Start and Stopwatch_Stop collected when performance logging is on, and saves the
 * settings.
 */
using GameReaderCommon;
using iRacingSDK;
using log4net.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SimHub.Plugins;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.ExceptionServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media;
using Application = System.Windows.Forms.Application;
using Color = System.Windows.Media.Color;
using Control = System.Windows.Controls.Control;
using Label = System.Windows.Controls.Label;
using MessageBox = System.Windows.Forms.MessageBox;
using Path = System.IO.Path;
using ProgressBar = System.Windows.Controls.ProgressBar;
using TabControl = System.Windows.Controls.TabControl;
using TextBox = System.Windows.Controls.TextBox;
using Trace = System.Diagnostics.Trace;
using UserControl = System.Windows.Controls.UserControl;

namespace TORRATIA.iRacingExtraProperties
{
    public partial class IRacingExtraProperties : IPlugin, IDataPlugin, IWPFSettingsV2
    {
        /// <summary>
        /// Shutdown step. The missing-logo report runs only when carModelFilesNameList is non-null;
        /// in this code it is assigned only in Init, when the "Logos Cars" folder exists.
        /// </summary>
        public void End(PluginManager pluginManager)
        {
            if (carModelFilesNameList != null)
            {
                // Logo names are bare file names with no folder and no ".png", so session car
                // models compare against them directly. A model seen twice in the session is added
                // and warned about twice; the merge below keeps only one copy.
                foreach (var e in carModelSessionList)
                {
                    if (!carModelFilesNameList.Contains(e))
                    {
                        carModelMissingList.Add(e);
                    }

                }

                foreach (var m in carModelMissingList)
                {

                    SimHub.Logging.Current.Warn(pluginName + " - Car logo missing : " + m);

                }


                // The report sits in the Logs folder under SimHub's base directory and is
                // rewritten on every shutdown.
                string appDirectory = AppDomain.CurrentDomain.BaseDirectory;

                string missingCarModelsPath = appDirectory + "\\Logs\\TORRATIA.MissingLogos.txt";
                string[] missingCarModels_File;
                // On the first run there is no file yet, so the merge starts from an empty array.
                if (System.IO.File.Exists(missingCarModelsPath))
                {
                    missingCarModels_File = File.ReadAllLines(missingCarModelsPath);
                }
                else
                {
                    missingCarModels_File = new string[0];
                }

                List<string> carModelFinalMissingList = new List<string>();
                // Names from earlier runs are kept only if a logo for them is still missing, so
                // adding a PNG removes the name at the next shutdown. Example: the file holds "A"
                // and "B", a "B.png" now exists, and this session missed "C" and "A"; the final
                // list is "A", "C".
                foreach (var e in missingCarModels_File)
                {
                    if (!carModelFilesNameList.Contains(e))
                    {
                        carModelFinalMissingList.Add(e);
                    }

                }

                // Appends this session's misses after the kept names and skips any name already
                // present, so each run adds no duplicate.
                foreach (var m in carModelMissingList)
                {
                    if (!carModelFinalMissingList.Contains(m))
                    {
                        carModelFinalMissingList.Add(m);
                    }

                }

                // WriteAllLines replaces the whole file with the merged list; it does not append.
                File.WriteAllLines(missingCarModelsPath, carModelFinalMissingList);


            }

            // logPerf comes from the AAA.LogPluginPerformance property read in Init.
            if (logPerf)
            {
                SimHub.Logging.Current.Info(pluginName + " - Performance:");
                SimHub.Logging.Current.Info("-------------------------------------------------------------------------------------------------------------------------------------------------------------");
                // One performance line is logged for each entry in stopwatch_Names, by index from
                // 0.
                for (int i = 0; i < stopwatch_Names.Count; i++)
                {
                    Stopwatch_LogPerf(i);
                }

            }
            // Uses the same "GeneralSettings" key that Init reads, so changes made during the
            // session load on the next start.
            this.SaveCommonSettings("GeneralSettings", Settings);
        }
        /// <summary>
        /// Settings must already be loaded by Init, because the control binds to it as its
        /// DataContext.
        /// </summary>
        public Control GetWPFSettingsControl(PluginManager pluginManager)
        {

            return new SettingsControlDemo(this)
            {
                DataContext = this.Settings,
                PluginManager = pluginManager
            };
        }

        public void Init(PluginManager pluginManager)
        {


            SimHub.Logging.Current.Info("Starting plugin : TORRATIA - iRacing Extra Properties " + Version.PluginVersion);

            // Load settings
            Settings = this.ReadCommonSettings<IRacingExtraPropertiesSettings>("GeneralSettings", () => new IRacingExtraPropertiesSettings());



            // LapQuality is cleared at each start so a value saved in a previous session does not
            // carry over.
            Settings.LapQuality = "";


            string appDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // The trailing backslash matters: Replace at the loop below removes the folder and its
            // separator, leaving only the file name.
            string wheelImagePath = appDirectory + "\\ImageLibrary\\Zenmetix\\Steering Wheels\\";


            if (Directory.Exists(wheelImagePath))
            {
                // Each full path is reduced to a bare name. For example,
                // "...\ImageLibrary\Zenmetix\Steering Wheels\GT3.png" becomes "GT3". Replace removes
                // ".png" anywhere in the name, not only at the end.
                wheelImageFilesNameList = Directory.GetFiles(wheelImagePath, "*.png", SearchOption.TopDirectoryOnly).ToList();

                for (var i = 0; i < wheelImageFilesNameList.Count; i++)
                {
                    wheelImageFilesNameList[i] = wheelImageFilesNameList[i].Replace(wheelImagePath, "");
                    wheelImageFilesNameList[i] = wheelImageFilesNameList[i].Replace(".png", "");
                }

                Settings.WheelImagelist = wheelImageFilesNameList;

                // A default is picked only when no wheel image was ever saved; an existing choice
                // is kept even if that file is gone.
                if (Settings.WheelImageName == null)
                {
                    Settings.WheelImageName = wheelImageFilesNameList.Last();
                }



            }
            else
            {
                // When the folder is missing, neither the wheel list nor Settings.WheelImagelist
                // is set here.
                SimHub.Logging.Current.Warn(pluginName + " - Failed to list the .png files in " + wheelImagePath);
            }


            string carModelImagePath = appDirectory + "\\ImageLibrary\\Zenmetix\\Logos Cars\\";


            if (Directory.Exists(carModelImagePath))
            {
                // Car-logo names are reduced the same way as the wheel names. If the folder is
                // missing the list stays unset, and End then skips its missing-logo report.
                carModelFilesNameList = Directory.GetFiles(carModelImagePath, "*.png", SearchOption.TopDirectoryOnly).ToList();

                for (var i = 0; i < carModelFilesNameList.Count; i++)
                {
                    carModelFilesNameList[i] = carModelFilesNameList[i].Replace(carModelImagePath, "");
                    carModelFilesNameList[i] = carModelFilesNameList[i].Replace(".png", "");
                }



            }
            else
            {
                SimHub.Logging.Current.Warn(pluginName + " - Failed to list the .png files in " + carModelImagePath);
            }

            // The handler reruns the session reset each time the game starts or stops.
            pluginManager.GameStateChanged += PluginManager_GameStateChanged;


            // Convert.ToBoolean turns a null value into false, so hidden properties stay hidden
            // unless AAA.ShowAllProps is true.
            hideHiddenProps = !Convert.ToBoolean(pluginManager.GetPropertyValue("AAA.ShowAllProps"));

            logPerf = Convert.ToBoolean(pluginManager.GetPropertyValue("AAA.LogPluginPerformance"));
            recordRefLapFromReplays = Convert.ToBoolean(pluginManager.GetPropertyValue("AAA.RecordRefLapFromReplays"));
            recordPitLanesFromReplays = Convert.ToBoolean(pluginManager.GetPropertyValue("AAA.RecordPitLanesFromReplays"));


            PropsDeclaredOnceOnly(pluginManager);

            // Chat commands
            foreach (var entry in chatCommands)
            {
                // If the key is numeric, the action name is zero-padded to two digits, so 3
                // becomes "03". The lambda reads chatCommands[entry.Key] when pressed, not at
                // registration, so it picks up later changes to the text.
                pluginManager.AddAction(string.Format("{0:00}", entry.Key), GetType(), (a, b) =>
                {
                    if (iRacingRunning)
                    {
                        // Runs before the dictionary is read, so the text sent is whatever this
                        // call leaves in chatCommands.
                        UpdateChatMessages();
                        // An empty command sends nothing, but the bookkeeping below still runs and
                        // records "" as the last message sent.
                        if (chatCommands[entry.Key] != "")
                        {
                            WindowHook.SendToChat(chatCommands[entry.Key]);
                        }
                        chatMessagesLast[entry.Key + "_Last"] = chatCommands[entry.Key];
                        pluginManager.SetPropertyValue("Chat_Message_LastSent", GetType(), chatCommands[entry.Key]);
                    }
                });
            }

            pluginManager.AddAction("Pit_Request_Fuel(FuelCalc)", GetType(), (a, b) =>
            {
                if (iRacingRunning)
                {
                    // The litres value is written with the current culture's ToString, followed by
                    // "l"; a value of 20 sends "#fuel 20l".
                    WindowHook.SendToChat("#fuel " + fuelToAddButtonValue.ToString() + "l");
                }
            });
            pluginManager.AddAction("Pit_Toggle_Fuel(FuelCalc)", GetType(), (a, b) =>
            {
                if (iRacingRunning)
                {
                    // refuelToggle is only read here, never flipped. When it is true the button
                    // sends the clear command; otherwise it sends the same request as
                    // Pit_Request_Fuel.
                    if (refuelToggle)
                    {
                        WindowHook.SendToChat("#!fuel");
                    }
                    else
                    {
                        WindowHook.SendToChat("#fuel " + fuelToAddButtonValue.ToString() + "l");
                    }
                }

            });
            pluginManager.AddAction("Pit_Request_All(FuelCalc)", GetType(), (a, b) =>
            {
                if (iRacingRunning)
                {
                    // Asks for the extra pit services and the fuel amount in one chat line, with
                    // the same litre formatting as the fuel-only action.
                    WindowHook.SendToChat("#t ws fr fuel " + fuelToAddButtonValue.ToString() + "l");
                }

            });
            pluginManager.AddAction("Pit_Toggle_All(FuelCalc)", GetType(), (a, b) =>
            {
                if (iRacingRunning)
                {
                    if (refuelToggle)
                    {
                        // Clear form of the combined request, sent when refuelToggle is true.
                        WindowHook.SendToChat("#!t !ws !fr !fuel");
                    }
                    else
                    {
                        WindowHook.SendToChat("#t ws fr fuel " + fuelToAddButtonValue.ToString() + "l");
                    }
                }

            });

            // Replay

            pluginManager.AddAction("Replay_Speed_PlayPause", GetType(), (a, b) =>
            {
                // Every replay action requires both the game to be running and a replay to be
                // playing, so no keystrokes reach the game during live driving.
                if (iRacingRunning && irData.Telemetry.IsReplayPlaying)
                {

                    // Sends a key-down and then a key-up to make one full key press.
                    WindowHook.SendToGame(Keys.NumPad5, "down");

                    WindowHook.SendToGame(Keys.NumPad5, "up");

                }
            });
            pluginManager.AddAction("Replay_Speed_Rewind", GetType(), (a, b) =>
            {
                if (iRacingRunning && irData.Telemetry.IsReplayPlaying)
                {

                    // Shift held with NumPad4. Fast-forward uses the same pattern with NumPad6.
                    WindowHook.SendToGameModified(Keys.NumPad4, Keys.ShiftKey);

                }
            });
            pluginManager.AddAction("Replay_Speed_FastForward", GetType(), (a, b) =>
            {
                if (iRacingRunning && irData.Telemetry.IsReplayPlaying)
                {

                    WindowHook.SendToGameModified(Keys.NumPad6, Keys.ShiftKey);

                }
            });
            pluginManager.AddAction("Replay_Speed_SlowMotion", GetType(), (a, b) =>
            {
                if (iRacingRunning && irData.Telemetry.IsReplayPlaying)
                {
                    WindowHook.SendToGame(Keys.NumPad8, "down");

                    WindowHook.SendToGame(Keys.NumPad8, "up");

                }
            });
            pluginManager.AddAction("Replay_MoveTo_Frame_Previous", GetType(), (a, b) =>
            {
                if (iRacingRunning && irData.Telemetry.IsReplayPlaying)
                {

                    // Frame, lap, incident, start and end moves go through the SDK's replay
                    // commands instead of simulated keys.
                    iRacingSDK.iRacing.Replay.MoveToPrevFrame();

                }
            });
            pluginManager.AddAction("Replay_MoveTo_Frame_Next", GetType(), (a, b) =>
            {
                if (iRacingRunning && irData.Telemetry.IsReplayPlaying)
                {

                    iRacingSDK.iRacing.Replay.MoveToNextFrame();

                }
            });
            pluginManager.AddAction("Replay_MoveTo_Session_Previous", GetType(), (a, b) =>
            {
                if (iRacingRunning && irData.Telemetry.IsReplayPlaying)
                {

                    // Previous session uses Ctrl+NumPad4 through the targetted key helper, while
                    // next session uses the SDK command.
                    WindowHook.SendToGameModifiedTargetted(Keys.NumPad4, Keys.ControlKey);

                }
            });
            pluginManager.AddAction("Replay_MoveTo_Session_Next", GetType(), (a, b) =>
            {
                if (iRacingRunning && irData.Telemetry.IsReplayPlaying)
                {

                    iRacingSDK.iRacing.Replay.MoveToNextSession();

                }
            });
            pluginManager.AddAction("Replay_MoveTo_Lap_Previous", GetType(), (a, b) =>
            {
                if (iRacingRunning && irData.Telemetry.IsReplayPlaying)
                {

                    WindowHook.SendToGameModified(Keys.NumPad1, Keys.ShiftKey);

                }
            });
            pluginManager.AddAction("Replay_MoveTo_Lap_Next", GetType(), (a, b) =>
            {
                if (iRacingRunning && irData.Telemetry.IsReplayPlaying)
                {

                    iRacingSDK.iRacing.Replay.MoveToNextLap();

                }
            });
            pluginManager.AddAction("Replay_MoveTo_Incident_Previous", GetType(), (a, b) =>
            {
                if (iRacingRunning && irData.Telemetry.IsReplayPlaying)
                {

                    iRacingSDK.iRacing.Replay.MoveToPrevIncident();

                }
            });
            pluginManager.AddAction("Replay_MoveTo_Incident_Next", GetType(), (a, b) =>
            {
                if (iRacingRunning && irData.Telemetry.IsReplayPlaying)
                {

                    iRacingSDK.iRacing.Replay.MoveToNextIncident();

                }

            });
            pluginManager.AddAction("Replay_MoveTo_Start", GetType(), (a, b) =>
            {
                if (iRacingRunning && irData.Telemetry.IsReplayPlaying)
                {

                    iRacingSDK.iRacing.Replay.MoveToStart();

                }
            });
            pluginManager.AddAction("Replay_MoveTo_End", GetType(), (a, b) =>
            {
                if (iRacingRunning && irData.Telemetry.IsReplayPlaying)
                {

                    iRacingSDK.iRacing.Replay.MoveToEnd();

                }
            });
            pluginManager.AddAction("Replay_MoveTo_StartOfRace", GetType(), (a, b) =>
            {
                if (iRacingRunning && irData.Telemetry.IsReplayPlaying)
                {

                    iRacingSDK.iRacing.Replay.MoveToStartOfRace();

                }
            });

            pluginManager.AddAction("Replay_Camera_Previous", GetType(), (a, b) =>
            {
                if (iRacingRunning && irData.Telemetry.IsReplayPlaying)
                {

                    WindowHook.SendToGameModified(Keys.C, Keys.ShiftKey);

                }
            });
            pluginManager.AddAction("Replay_Camera_Next", GetType(), (a, b) =>
            {
                if (iRacingRunning && irData.Telemetry.IsReplayPlaying)
                {

                    WindowHook.SendToGame(Keys.C, "down");

                    WindowHook.SendToGame(Keys.C, "up");
                }
            });
            pluginManager.AddAction("Replay_Car_Previous", GetType(), (a, b) =>
            {
                if (iRacingRunning && irData.Telemetry.IsReplayPlaying)
                {

                    WindowHook.SendToGameModifiedTargetted(Keys.V, Keys.ShiftKey);

                }
            });
            pluginManager.AddAction("Replay_Car_Next", GetType(), (a, b) =>
            {
                if (iRacingRunning && irData.Telemetry.IsReplayPlaying)
                {
                    WindowHook.SendToGame(Keys.V, "down");

                    WindowHook.SendToGame(Keys.V, "up");
                }
            });
            pluginManager.AddAction("Replay_Car_Player", GetType(), (a, b) =>
            {
                if (iRacingRunning && irData.Telemetry.IsReplayPlaying)
                {

                    WindowHook.SendToGameModifiedTargetted(Keys.V, Keys.ControlKey);
                }
            });
            // Like the telemetry actions below, this needs only the game running, not a replay.
            pluginManager.AddAction("Reload_Textures", GetType(), (a, b) =>
            {
                if (iRacingRunning)
                {

                    WindowHook.SendToGameModifiedTargetted(Keys.R, Keys.ControlKey);
                }

            });
            pluginManager.AddAction("Telemetry_Toggle", GetType(), (a, b) =>
            {
                if (iRacingRunning)
                {
                    WindowHook.SendToGameModifiedTargetted(Keys.L, Keys.Menu);
                }

            });
            pluginManager.AddAction("Telemetry_Marker", GetType(), (a, b) =>
            {
                if (iRacingRunning)
                {
                    WindowHook.SendToGame(Keys.M, "down");
                    WindowHook.SendToGame(Keys.M, "up");
                }

            });
            // Not guarded by iRacingRunning: the dash screen flag flips and is published even when
            // the game is closed.
            pluginManager.AddAction("UniversalDash_ChangeScreen", GetType(), (a, b) =>
            {

                pitScreen = !pitScreen;
                pluginManager.SetPropertyValue("USDFIPitScreenVisible", this.GetType(), pitScreen);

            });
            pluginManager.AddAction("UniversalDash_NextPage", GetType(), (a, b) =>
            {

                // The Count check stops enabledPages from being indexed when it is empty.
                if (enabledPages.Count > 0)
                {

                    currentPageIndex++;
                    // Wraps forward. With 3 pages, index 2 becomes 3 and wraps to 0.
                    if (currentPageIndex >= enabledPages.Count)
                    {
                        currentPageIndex = 0;
                    }

                    // The index is stored in Settings because the game-state handler restores
                    // currentPageIndex from it.
                    Settings.USDFICurrentPage = currentPageIndex;

                    pluginManager.SetPropertyValue("USDFIDashCurrentPage", GetType(), enabledPages[currentPageIndex]);
                }
            });
            pluginManager.AddAction("UniversalDash_PreviousPage", GetType(), (a, b) =>
            {

                if (enabledPages.Count > 0)
                {
                    currentPageIndex--;
                    // Wraps backward. Index 0 becomes -1 and wraps to Count - 1, for example 2
                    // with 3 pages.
                    if (currentPageIndex < 0)
                    {
                        currentPageIndex = enabledPages.Count - 1;
                    }

                    Settings.USDFICurrentPage = currentPageIndex;
                    pluginManager.SetPropertyValue("USDFIDashCurrentPage", GetType(), enabledPages[currentPageIndex]);
                }
            });
            pluginManager.AddAction("UniversalDash_ToggleTopDisplay", GetType(), (a, b) =>
            {

                USDFIDashTopDisplayMode = !USDFIDashTopDisplayMode;
                pluginManager.SetPropertyValue("USDFITopDisplayToggle", this.GetType(), USDFIDashTopDisplayMode);

            });

            pluginManager.AddAction("Leaderboard_Standing_ToggleClass", GetType(), (a, b) =>
            {
                leaderboardClassToggle = !leaderboardClassToggle;
                pluginManager.SetPropertyValue("LeaderboardClassToggle", this.GetType(), leaderboardClassToggle);

            });
            pluginManager.AddAction("Leaderboard_Standing_ToggleFocus", GetType(), (a, b) =>
            {
                leaderboardPositionToggle = !leaderboardPositionToggle;
                pluginManager.SetPropertyValue("LeaderboardPositionToggle", this.GetType(), leaderboardPositionToggle);

            });
            pluginManager.AddAction("Leaderboard_Relative_ToggleClass", GetType(), (a, b) =>
            {
                leaderboardClassToggleRelative = !leaderboardClassToggleRelative;
                pluginManager.SetPropertyValue("LeaderboardClassToggleRelative", this.GetType(), leaderboardClassToggleRelative);

            });



            pluginManager.AddAction("Discard_PitEntryExitLines", GetType(), (a, b) =>
            {
                // With no track name known, the lines stored under the "FillerTrackName" key are
                // discarded instead.
                string trkName = trackName == null ? "FillerTrackName" : trackName;
                // Only the in-memory entries for the current track are removed, entry and exit
                // separately, so either may exist alone.
                if (pitEntryTrkPct.ContainsKey(trkName))
                {
                    pitEntryTrkPct.Remove(trkName);
                }
                if (pitExitTrkPct.ContainsKey(trkName))
                {
                    pitExitTrkPct.Remove(trkName);
                }



            });

            pluginManager.AddAction("Discard_ReferenceLap", GetType(), (a, b) =>
            {
                SimHub.Logging.Current.Info(pluginName + " - Reference lap manually discarded");
                // The in-memory tracking is restarted before the saved lap file is deleted. The
                // ready flag is published last, so dashboards see the state that results.
                RestartGapLapTracking();

                if (File.Exists(pathPTrackerLap))
                {
                    File.Delete(pathPTrackerLap);
                }
                pluginManager.SetPropertyValue("GapTrackingReady", GetType(), trackedLapReady);



            });

            pluginManager.AddAction("Ignition", GetType(), (a, b) =>
            {
                if (irData.Telemetry.IsOnTrack)
                {
                    if (!ignitionInput)
                    {
                        WindowHook.SendToGame(Keys.I, "down");
                        WindowHook.SendToGame(Keys.I, "up");
                    }
                    ignitionInput = !ignitionInput;
                }
                else
                {
                    ignitionInput = false;
                }

            });
            pluginManager.AddAction("Starter", GetType(), (a, b) =>
            {
                // Only raises starterButton; nothing in this method clears it.
                starterButton = true;

            });



            // The game-state handler calls DeclareResetAllProps, OnSessionChange and
            // FillDictionnaries in a different order and does not call AttachDelegates, which runs
            // only here.
            DeclareResetAllProps(pluginManager);


            FillDictionnaries();
            AttachDelegates(pluginManager);

            OnSessionChange(pluginManager);

            // Runs only while propListCreated is false, and sets it at the end, so later runs of
            // this code skip the dump.
            if (!propListCreated)
            {
                var propList = pluginManager.GetAllPropertiesNames();
                // Keeps only names that start with this class's name, then sorts them.
                propList.RemoveAll(a => !a.StartsWith(this.GetType().Name));
                propList.Sort();
                if (!hideHiddenProps)
                {
                    // A relative path, so the full list goes to the process's working directory,
                    // and only when AAA.ShowAllProps is true.
                    File.WriteAllLines(this.GetType().Namespace + "FullList.txt", propList);
                }

                // The count is one more than the list, which was taken before PropertyCount itself
                // existed.
                pluginManager.AddProperty("PropertyCount", this.GetType(), propList.Count + 1);

                // From here the list is cut down to representative names and then written to the
                // shorter file.
                propList.RemoveAll(a => a.Contains("_Flags_") || a.Contains("_Left") || a.Contains("_Visible") || a.Contains("DataUpdateFrametime"));

                // RemoveAll runs at once for each i, so capturing i is harmless. Matching is by
                // substring: i = 2 removes any name with a "2" anywhere, for example "Car_12_Gap".
                for (int i = 2; i <= 11; i++)
                {
                    propList.RemoveAll(a => a.Contains(i.ToString()));
                }
                // Drops non-class names containing "Driver" or "Previous" together with a "1".
                propList.RemoveAll(a => ((a.Contains("Driver") || a.Contains("Previous")) && !a.Contains("_Class_") && a.Contains("1")));
                // Drops class names for driver 1, written either as "Driver_1" or "Driver_01".
                propList.RemoveAll(a => ((a.Contains("_Class_")) && (a.Contains("Driver_1") || a.Contains("Driver_01"))));

                // Always written, also to the working directory, and named after the namespace
                // with ".txt".
                File.WriteAllLines(this.GetType().Namespace + ".txt", propList);

                propListCreated = true;
            }

        }

        /// <summary>
        /// Both branches run the same steps, so starting and stopping the game reset the session
        /// state in the same way.
        /// </summary>
        private void PluginManager_GameStateChanged(bool running, PluginManager pluginManager)
        {
            if (running)
            {

                // Restores the dash page that the page actions saved in Settings.
                currentPageIndex = Settings.USDFICurrentPage;
                updatePageList = true;
                updateSettingsGeneric = true;
                loadedPitDistances = false;
                pitLaneLengthCalculated = false;
                pitspeedlimitDone = false;
                resetSectorTimesDictionnaries = true;
                startTracking = false;
                // The opponent list and per-session fuel and speed values are emptied, and the
                // ignition and starter inputs are cleared, before the properties are redeclared.
                opponentsCarIdx.Clear();
                fuelMaxLitersPerLap = 0;
                myCarClassRelSpeed = 0;
                ignitionInput = false;
                starterInput = false;
                currentStintDuration.Reset();

                DeclareResetAllProps(pluginManager);
                OnSessionChange(pluginManager);
                FillDictionnaries();


            }
            else
            {

                currentPageIndex = Settings.USDFICurrentPage;
                updatePageList = true;
                updateSettingsGeneric = true;
                loadedPitDistances = false;
                pitLaneLengthCalculated = false;
                pitspeedlimitDone = false;
                resetSectorTimesDictionnaries = true;
                startTracking = false;
                opponentsCarIdx.Clear();
                fuelMaxLitersPerLap = 0;
                myCarClassRelSpeed = 0;
                ignitionInput = false;
                starterInput = false;
                currentStintDuration.Reset();

                DeclareResetAllProps(pluginManager);
                OnSessionChange(pluginManager);
                FillDictionnaries();
            }



        }

        /// <summary>
        /// Does nothing unless logPerf is true. Each call puts a new Stopwatch under key i,
        /// replacing any earlier one.
        /// </summary>
        private void Stopwatch_Start(int i)
        {
            if (logPerf)
            {
                stopwatch[i] = new Stopwatch();
                stopwatch[i].Start();
            }
        }
        private void Stopwatch_Stop(int i)
        {
            // The ContainsKey check skips a Stop with no matching Start; the sample list for index
            // i is created on its first sample.
            if (logPerf && stopwatch.ContainsKey(i))
            {
                stopwatch[i].Stop();
                if (!stopwatch_List.ContainsKey(i))
                {
                    stopwatch_List[i] = new List<double>();
                }
                stopwatch_List[i].Add(stopwatch[i].Elapsed.TotalMilliseconds);
                // Reset zeroes the stopwatch once its milliseconds have been appended, so each
                // sample covers only one Start–Stop span.
                stopwatch[i].Reset();
            }
        }



    }


}
