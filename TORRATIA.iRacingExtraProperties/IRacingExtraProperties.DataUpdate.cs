/*
 * Runs once per SimHub data frame and turns SimHub's game data plus the raw iRacing sample into
 * many published plugin properties for dashboards and leaderboards. Layout values that depend on
 * settings are pushed only while updateSettingsGeneric is set. All other work runs only when
 * iRacing is the running game and both the old and new frames exist. Per-frame reads fill
 * per-carIdx dictionaries. The run10FPS, run5FPS, run1FPS and runEvery5Sec flags gate the slower
 * sections, and the end timestamps written at the bottom re-arm them. The carIdx mapping must be
 * built before the per-car loops, positions before gaps, and both before the leaderboard rows are
 * filled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using IRacingReader;
using iRacingSDK;
using Newtonsoft.Json;
using GameReaderCommon;
using SimHub.Plugins;
using SimHub.Logging;
using SimHub.Plugins.DataPlugins.PersistantTracker;
using SimHub.Plugins.DataPlugins.ShakeItV3.Settings;

using static SimHub.Plugins.DataPlugins.PersistantTracker.PersistantTrackerPlugin;

using SimHub.Plugins.Styles;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;

namespace TORRATIA.iRacingExtraProperties
{
    public partial class IRacingExtraProperties : IPlugin, IDataPlugin, IWPFSettingsV2, IWPFSettings
    {


        /// <summary>
        /// SimHub passes the current and previous frame in data. The wheel image and generic
        /// settings sections run for any game; everything after the iRacing check needs both
        /// frames. Many fields written here are read on the next call, so moving a section can
        /// change which call's value another section sees.
        /// </summary>
        public void DataUpdate(PluginManager pluginManager, ref GameData data)
        {
            //For timestamp debug
            Stopwatch_Start(0);
            // Numbered stopwatches bracket each section for timing. Stopwatch 0 spans the whole
            // call and its last entry becomes lastExecutionTime at the end. Stopwatch 1 covers
            // only the game-independent prelude before the iRacing check, and the other numbers
            // mark the sections below.
            Stopwatch_Start(1);

            //Wheel Images
            Stopwatch_Start(2);
            // When the AAA.MyWheelsOnly property is true, the path published as WheelImagePath
            // comes from the AAA.WheelImagePath property. Otherwise it is built as a library: path
            // from Settings.WheelImageName. Both are re-read every frame, but anything is
            // published only when the result differs from the last published value.
            if (Convert.ToBoolean(pluginManager.GetPropertyValue("AAA.MyWheelsOnly")))
            {
                WheelImagePathProp = Convert.ToString(pluginManager.GetPropertyValue("AAA.WheelImagePath"));
            }
            else
            {
                // The library form is what dashboards receive. For example, a WheelImageName of
                // "Formula" yields a path ending in Steering Wheels\Formula.png under the library
                // prefix.
                WheelImagePathProp = "library:Zenmetix\\Steering Wheels\\" + Settings.WheelImageName + ".png";
            }

            // Comparing with WheelImagePathPropOld keeps SetPropertyValue off the per-frame path,
            // so the property is written only on the frames where the chosen wheel image actually
            // changes, including the first frame after start if the initial stored value differs.
            if (WheelImagePathProp != WheelImagePathPropOld)
            {
                // Settings.WheelImagePath is always rebuilt from WheelImageName as an absolute
                // file under the SimHub base directory's ImageLibrary folder, even when the
                // published path came from the AAA property instead.
                Settings.WheelImagePath = AppDomain.CurrentDomain.BaseDirectory + "\\ImageLibrary\\Zenmetix\\Steering Wheels\\" + Settings.WheelImageName + ".png";
                pluginManager.SetPropertyValue("WheelImagePath", this.GetType(), WheelImagePathProp);
                WheelImagePathPropOld = WheelImagePathProp;
            }
            Stopwatch_Stop(2);

            #region Update Settings and set props accordingly
            // updateSettingsGeneric works as a one-shot request: the block clears it at its end,
            // so the whole layout below is recomputed only on frames after something sets the flag
            // again, not on every update.
            Stopwatch_Start(3);
            if (updateSettingsGeneric == true)
            {
                //General Settings
                pluginManager.SetPropertyValue("FPS_Yellow_Threshold", this.GetType(), Settings.FPS_Yellow);
                pluginManager.SetPropertyValue("FPS_Red_Threshold", this.GetType(), Settings.FPS_Red);

                //Generic IRURDash Settings
                int USDFIDashTexture = Settings.USDFIDashTexture_1 ? 1 : 2;
                // Texture setting 1 maps to 1 and anything else to 2, so USDFIDashTexture is never
                // published as 0.
                pluginManager.SetPropertyValue("USDFIDashTexture", this.GetType(), USDFIDashTexture);

                // Radio-style settings become an index from the first true flag: _0 gives 0,
                // otherwise _1 gives 1, otherwise 2, which is also the result when no flag is set
                // at all.
                int USDFIDashLeftDisplayMode = Settings.USDFIDashLeftDisplayMode_0 ? 0 : Settings.USDFIDashLeftDisplayMode_1 ? 1 : 2;
                pluginManager.SetPropertyValue("USDFIDashLeftDisplayMode", this.GetType(), USDFIDashLeftDisplayMode);

                // Best-lap mode is 0 when its _0 option is chosen and 1 otherwise; the flag-lights
                // toggle below likewise becomes 1 or 0 for dashboard bindings.
                int USDFIDashBestLapMode = Settings.USDFIDashBestLapMode_0 ? 0 : 1;
                pluginManager.SetPropertyValue("USDFIDashBestLapMode", this.GetType(), USDFIDashBestLapMode);

                int USDFIDashFlagLights = Settings.USDFIDashFlagLights ? 1 : 0;
                pluginManager.SetPropertyValue("USDFIDashFlagLights", this.GetType(), USDFIDashFlagLights);

                // fuelToAddMode is the value computed during the last 1FPS pass from
                // Settings.FuelToAddMode_0, so this publishes the mode as it stood at that pass,
                // not the settings value of this instant.
                pluginManager.SetPropertyValue("FuelToAddMode", this.GetType(), fuelToAddMode);

                //iRacingOP Flag Lights Settings
                int flagLightsEnabled = Settings.IRacingOP_TrackInfoFlagLightsEnabled ? 1 : 0;
                pluginManager.SetPropertyValue("iRacingOP_TrackInfoFlagLightsEnabled", this.GetType(), flagLightsEnabled);

                //iRacingOP Car Tracker Settings
                int carTrackerEnabled = Settings.IRacingOP_EnableCarTracker ? 1 : 0;
                pluginManager.SetPropertyValue("iRacingOP_EnableCarTracker", this.GetType(), carTrackerEnabled);

                //SL/RLB Background Opacity
                pluginManager.SetPropertyValue("iRacing_LeaderboardLayout_BackgroundOpacity", this.GetType(), Settings.LBBackgroundOpacity);

                //Modular Align Right Setting
                pluginManager.SetPropertyValue("iRacing_LeaderboardLayout_SLBOffsetA", this.GetType(), (!isRace & Settings.AlignSLBRight) ? 150 : 0);

                //SLB visible leaders for each Model
                if (Settings.SLBLeadSplit > Settings.SLBMaxRows)
                {
                    // Clamping writes back into Settings, so a lead split larger than the row
                    // count is lowered for good. For example, SLBLeadSplit 25 with SLBMaxRows 20
                    // becomes 20 and stays 20 after the settings are saved.
                    Settings.SLBLeadSplit = Settings.SLBMaxRows;
                }
                // The clamped split is also what the leaderboard fill loop later reads as
                // gridSplitSlotsLeaderPriority, so both the dashboard and the row allocation agree
                // on how many leader rows exist.
                pluginManager.SetPropertyValue("iRacing_LeaderboardLayout_SLBVisibleLeaders", this.GetType(), Settings.SLBLeadSplit);

                //iRacingOP Toggle Video
                pluginManager.SetPropertyValue("EnableVideo", this.GetType(), Settings.EnableVideo);

                //SLB and RLB text size
                pluginManager.SetPropertyValue("SLB_RLB_FontSize", this.GetType(), Settings.LBFontSize);

                //SLB and RLB columns being shown
                bool SLBColumn_GlobalPosition = false;
                // Every flag starts false so that columns assigned in only one branch stay hidden
                // in the other: position gain, iRating gain, gap and interval are set only for
                // races, and delta-to-best only outside races.
                bool SLBColumn_PositionInClass = false;
                bool SLBColumn_PositionGain = false;
                bool SLBColumn_CarNumber = false;
                bool SLBColumn_TireCompound = false;
                bool SLBColumn_CarLogo = false;
                bool SLBColumn_CarName = false;
                bool SLBColumn_TeamName = false;
                bool SLBColumn_Name = false;
                bool SLBColumn_ClubName = false;
                bool SLBColumn_Licence = false;
                bool SLBColumn_SafetyRating = false;
                bool SLBColumn_iRating = false;
                bool SLBColumn_iRGainEstimation = false;
                bool SLBColumn_BestLapTime = false;
                bool SLBColumn_DeltaToBest = false;
                bool SLBColumn_LastLapTime = false;
                bool SLBColumn_GapChangeLastLap = false;
                bool SLBColumn_GapToLeaderString = false;
                bool SLBColumn_Interval = false;
                bool SLBColumn_LapsSinceLastPit = false;
                bool SLBColumn_LastPitStopDuration = false;
                bool SLBColumn_P2P = false;


                // isRace, isTeamEvent and PushToPassAllowed are fields set later in this method
                // (the last only in the 5FPS block), so this block sees the values left by an
                // earlier call, not values read from this frame.
                if (isRace)
                {
                    SLBColumn_GlobalPosition = Settings.SLBColumn_Race_GlobalPosition;
                    SLBColumn_PositionInClass = Settings.SLBColumn_Race_PositionInClass;
                    SLBColumn_PositionGain = Settings.SLBColumn_Race_PositionGain;
                    SLBColumn_CarNumber = Settings.SLBColumn_Race_CarNumber;
                    SLBColumn_TireCompound = Settings.SLBColumn_Race_TireCompound;
                    SLBColumn_CarLogo = Settings.SLBColumn_Race_CarLogo;
                    SLBColumn_CarName = Settings.SLBColumn_Race_CarName;
                    // Team name needs both the race setting and a team event; in single-driver
                    // events it is hidden whatever the setting says.
                    SLBColumn_TeamName = Settings.SLBColumn_Race_TeamName && isTeamEvent;
                    SLBColumn_Name = Settings.SLBColumn_Race_Name;
                    SLBColumn_ClubName = Settings.SLBColumn_Race_ClubName;
                    SLBColumn_Licence = Settings.SLBColumn_Race_Licence;
                    SLBColumn_SafetyRating = Settings.SLBColumn_Race_SafetyRating;
                    SLBColumn_iRating = Settings.SLBColumn_Race_iRating;
                    SLBColumn_iRGainEstimation = Settings.SLBColumn_Race_iRGainEstimation;
                    SLBColumn_BestLapTime = Settings.SLBColumn_Race_BestLapTime;
                    SLBColumn_LastLapTime = Settings.SLBColumn_Race_LastLapTime;
                    SLBColumn_GapChangeLastLap = Settings.SLBColumn_Race_Pace;
                    SLBColumn_GapToLeaderString = Settings.SLBColumn_Race_Gap;
                    SLBColumn_Interval = Settings.SLBColumn_Race_Interval;
                    SLBColumn_LapsSinceLastPit = Settings.SLBColumn_Race_StintLenght;
                    SLBColumn_LastPitStopDuration = Settings.SLBColumn_Race_StopLenght;
                    // The push-to-pass column needs both the setting and PushToPassAllowed, which
                    // the 5FPS block sets only for Road category sessions other than Lone Qualify.
                    SLBColumn_P2P = Settings.SLBColumn_Race_PushToPass && PushToPassAllowed;
                }
                else
                {
                    // Outside races the same settings exist with a NonRace prefix, but there is no
                    // position gain, iRating gain, gap or interval column to choose.
                    SLBColumn_GlobalPosition = Settings.SLBColumn_NonRace_GlobalPosition;
                    SLBColumn_PositionInClass = Settings.SLBColumn_NonRace_PositionInClass;
                    SLBColumn_CarNumber = Settings.SLBColumn_NonRace_CarNumber;
                    SLBColumn_TireCompound = Settings.SLBColumn_NonRace_TireCompound;
                    SLBColumn_CarLogo = Settings.SLBColumn_NonRace_CarLogo;
                    SLBColumn_CarName = Settings.SLBColumn_NonRace_CarName;
                    SLBColumn_TeamName = Settings.SLBColumn_NonRace_TeamName && isTeamEvent;
                    SLBColumn_Name = Settings.SLBColumn_NonRace_Name;
                    SLBColumn_ClubName = Settings.SLBColumn_NonRace_ClubName;
                    SLBColumn_Licence = Settings.SLBColumn_NonRace_Licence;
                    SLBColumn_SafetyRating = Settings.SLBColumn_NonRace_SafetyRating;
                    SLBColumn_iRating = Settings.SLBColumn_NonRace_iRating;
                    SLBColumn_BestLapTime = Settings.SLBColumn_NonRace_BestLapTime;
                    SLBColumn_DeltaToBest = Settings.SLBColumn_NonRace_Delta;
                    SLBColumn_LastLapTime = Settings.SLBColumn_NonRace_LastLapTime;
                    SLBColumn_GapChangeLastLap = Settings.SLBColumn_NonRace_Pace;
                    SLBColumn_LapsSinceLastPit = Settings.SLBColumn_NonRace_StintLenght;
                    SLBColumn_LastPitStopDuration = Settings.SLBColumn_NonRace_StopLenght;
                    SLBColumn_P2P = Settings.SLBColumn_NonRace_PushToPass && PushToPassAllowed;
                }
                // Each visibility flag is published on its own so dashboard columns can bind to
                // it; the same flags then drive the width calculation below, so a hidden column
                // takes no width.
                pluginManager.SetPropertyValue("SLB_Position_Visible", this.GetType(), SLBColumn_GlobalPosition);
                pluginManager.SetPropertyValue("SLB_PositionInClass_Visible", this.GetType(), SLBColumn_PositionInClass);
                pluginManager.SetPropertyValue("SLB_PositionGain_Visible", this.GetType(), SLBColumn_PositionGain);
                pluginManager.SetPropertyValue("SLB_CarNumber_Visible", this.GetType(), SLBColumn_CarNumber);
                pluginManager.SetPropertyValue("SLB_TireCompound_Visible", this.GetType(), SLBColumn_TireCompound);
                pluginManager.SetPropertyValue("SLB_CarLogo_Visible", this.GetType(), SLBColumn_CarLogo);
                pluginManager.SetPropertyValue("SLB_CarName_Visible", this.GetType(), SLBColumn_CarName);
                pluginManager.SetPropertyValue("SLB_TeamName_Visible", this.GetType(), SLBColumn_TeamName);
                pluginManager.SetPropertyValue("SLB_Name_Visible", this.GetType(), SLBColumn_Name);
                pluginManager.SetPropertyValue("SLB_ClubName_Visible", this.GetType(), SLBColumn_ClubName);
                pluginManager.SetPropertyValue("SLB_Licence_Visible", this.GetType(), SLBColumn_Licence);
                pluginManager.SetPropertyValue("SLB_SafetyRating_Visible", this.GetType(), SLBColumn_SafetyRating);
                pluginManager.SetPropertyValue("SLB_iRating_Visible", this.GetType(), SLBColumn_iRating);
                pluginManager.SetPropertyValue("SLB_iRGainEstimation_Visible", this.GetType(), SLBColumn_iRGainEstimation);
                pluginManager.SetPropertyValue("SLB_BestLapTime_Visible", this.GetType(), SLBColumn_BestLapTime);
                pluginManager.SetPropertyValue("SLB_DeltaToBest_Visible", this.GetType(), SLBColumn_DeltaToBest);
                pluginManager.SetPropertyValue("SLB_LastLapTime_Visible", this.GetType(), SLBColumn_LastLapTime);
                pluginManager.SetPropertyValue("SLB_GapChangeLastLap_Visible", this.GetType(), SLBColumn_GapChangeLastLap);
                pluginManager.SetPropertyValue("SLB_GapToLeaderString_Visible", this.GetType(), SLBColumn_GapToLeaderString);
                pluginManager.SetPropertyValue("SLB_Interval_Visible", this.GetType(), SLBColumn_Interval);
                pluginManager.SetPropertyValue("SLB_LapsSinceLastPit_Visible", this.GetType(), SLBColumn_LapsSinceLastPit);
                pluginManager.SetPropertyValue("SLB_LastPitStopDuration_Visible", this.GetType(), SLBColumn_LastPitStopDuration);
                pluginManager.SetPropertyValue("SLB_P2P_Visible", this.GetType(), SLBColumn_P2P);

                //SLB Modular Positions

                int SLBColumn_GlobalPositionWidth = SLBColumn_GlobalPosition ? 25 : 0;
                // Fixed widths, in the dashboard's layout units, for the icon and number columns;
                // the four text columns take configured widths. A hidden column contributes 0 to
                // the chain, but the spacing constants between columns are still added.
                int SLBColumn_PositionInClassWidth = SLBColumn_PositionInClass ? 25 : 0;
                int SLBColumn_PositionGainWidth = SLBColumn_PositionGain ? 25 : 0;
                int SLBColumn_CarNumberWidth = SLBColumn_CarNumber ? 28 : 0;
                int SLBColumn_TireCompoundWidth = SLBColumn_TireCompound ? 18 : 0;
                int SLBColumn_CarLogoWidth = SLBColumn_CarLogo ? 28 : 0;
                int SLBColumn_CarNameWidth = SLBColumn_CarName ? Settings.SLBColumn_CarNameWidth : 0;
                int SLBColumn_TeamNameWidth = SLBColumn_TeamName ? Settings.SLBColumn_TeamNameWidth : 0;
                int SLBColumn_NameWidth = SLBColumn_Name ? Settings.SLBColumn_NameWidth : 0;
                int SLBColumn_ClubNameWidth = SLBColumn_ClubName ? Settings.SLBColumn_ClubNameWidth : 0;
                int SLBColumn_LicenceWidth = SLBColumn_Licence ? 16 : 0;
                int SLBColumn_SafetyRatingWidth = SLBColumn_SafetyRating ? 34 : 0;
                int SLBColumn_iRatingWidth = SLBColumn_iRating ? 39 : 0;
                int SLBColumn_iRGainEstimationWidth = SLBColumn_iRGainEstimation ? 38 : 0;
                int SLBColumn_BestLapTimeWidth = SLBColumn_BestLapTime ? 68 : 0;
                int SLBColumn_DeltaToBestWidth = SLBColumn_DeltaToBest ? 60 : 0;
                int SLBColumn_LastLapTimeWidth = SLBColumn_LastLapTime ? 68 : 0;
                int SLBColumn_GapChangeLastLapWidth = SLBColumn_GapChangeLastLap ? 43 : 0;
                int SLBColumn_GapToLeaderStringWidth = SLBColumn_GapToLeaderString ? 43 : 0;
                int SLBColumn_IntervalWidth = SLBColumn_Interval ? 47 : 0;
                int SLBColumn_LapsSinceLastPitWidth = SLBColumn_LapsSinceLastPit ? 26 : 0;
                int SLBColumn_LastPitStopDurationWidth = SLBColumn_LastPitStopDuration ? 46 : 0;
                int SLBColumn_P2PWidth = SLBColumn_P2P ? 22 : 0;

                // The configured text widths are published whether or not those columns are
                // visible, so dashboard text fields can size themselves independently of the
                // visibility flags.
                pluginManager.SetPropertyValue("SLB_CarNameWidth", this.GetType(), Settings.SLBColumn_CarNameWidth);
                pluginManager.SetPropertyValue("SLB_TeamNameWidth", this.GetType(), Settings.SLBColumn_TeamNameWidth);
                pluginManager.SetPropertyValue("SLB_NameWidth", this.GetType(), Settings.SLBColumn_NameWidth);
                pluginManager.SetPropertyValue("SLB_ClubNameWidth", this.GetType(), Settings.SLBColumn_ClubNameWidth);

                //Leader
                int SLB_Modular_Position_Left = 5;
                // Each left edge is the previous edge plus the previous column's width plus a
                // fixed spacing of -1, +2, +5 or +6. Example with only position, car number and a
                // 150-wide name shown: position 5, class position 30, gain 29, car number 35, tyre
                // 65, logo 67, car name, team and name 67, club 223, licence 222, safety rating
                // 221, iRating 220, iRating gain 219.
                int SLB_Modular_PositionInClass_Left = SLB_Modular_Position_Left + SLBColumn_GlobalPositionWidth;
                int SLB_Modular_PositionGain_Left = SLB_Modular_PositionInClass_Left + SLBColumn_PositionInClassWidth - 1;
                int SLB_Modular_CarNumber_Left = SLB_Modular_PositionGain_Left + SLBColumn_PositionGainWidth + 6;
                int SLB_Modular_TireCompound_Left = SLB_Modular_CarNumber_Left + SLBColumn_CarNumberWidth + 2;
                int SLB_Modular_CarLogo_Left = SLB_Modular_TireCompound_Left + SLBColumn_TireCompoundWidth + 2;
                int SLB_Modular_CarName_Left = SLB_Modular_CarLogo_Left + SLBColumn_CarLogoWidth;
                int SLB_Modular_TeamName_Left = SLB_Modular_CarName_Left + SLBColumn_CarNameWidth;
                int SLB_Modular_Name_Left = SLB_Modular_TeamName_Left + SLBColumn_TeamNameWidth;
                int SLB_Modular_ClubName_Left = SLB_Modular_Name_Left + SLBColumn_NameWidth + 6;
                int SLB_Modular_Licence_Left = SLB_Modular_ClubName_Left + SLBColumn_ClubNameWidth - 1;
                int SLB_Modular_SafetyRating_Left = SLB_Modular_Licence_Left + SLBColumn_LicenceWidth - 1;
                int SLB_Modular_iRating_Left = SLB_Modular_SafetyRating_Left + SLBColumn_SafetyRatingWidth - 1;
                int SLB_Modular_iRGainEstimation_Left = SLB_Modular_iRating_Left + SLBColumn_iRatingWidth - 1;
                // From best lap time onward each step adds 5 whether or not the previous column is
                // shown, so in the example best lap is 224, delta 229, last lap 234, pace 239, gap
                // 244, interval 249, stint 254 and pit stop 259.
                int SLB_Modular_BestLapTime_Left = SLB_Modular_iRGainEstimation_Left + SLBColumn_iRGainEstimationWidth + 5;
                int SLB_Modular_Delta_Left = SLB_Modular_BestLapTime_Left + SLBColumn_BestLapTimeWidth + 5;
                int SLB_Modular_LastLapTime_Left = SLB_Modular_Delta_Left + SLBColumn_DeltaToBestWidth + 5;
                int SLB_Modular_Pace_Left = SLB_Modular_LastLapTime_Left + SLBColumn_LastLapTimeWidth + 5;
                int SLB_Modular_Gap_Left = SLB_Modular_Pace_Left + SLBColumn_GapChangeLastLapWidth + 5;
                int SLB_Modular_Interval_Left = SLB_Modular_Gap_Left + SLBColumn_GapToLeaderStringWidth + 5;
                int SLB_Modular_Stint_Left = SLB_Modular_Interval_Left + SLBColumn_IntervalWidth + 5;
                int SLB_Modular_Stop_Left = SLB_Modular_Stint_Left + SLBColumn_LapsSinceLastPitWidth + 5;
                int SLB_Modular_P2P_Left = SLB_Modular_Stop_Left + SLBColumn_LastPitStopDurationWidth + 5;

                // The total width closes the chain after the push-to-pass column; continuing the
                // example, P2P sits at 264 and the total is 264 + 0 + 5 = 269.
                int SLB_Modular_TotalWidth = SLB_Modular_P2P_Left + SLBColumn_P2PWidth + 5;

                pluginManager.SetPropertyValue("SLB_Modular_TotalWidth", this.GetType(), SLB_Modular_TotalWidth);

                // Right alignment measures back from this fixed edge of 1816. With the example
                // total of 269 the offset is 1816 - 269 = 1547; with AlignSLBRight off the offset
                // is 0 and columns start from their chain values.
                int SLB_Modular_LeftTopAlignClickArea = 1816;

                int SLB_Modular_AlignRightOffset = Settings.AlignSLBRight ? SLB_Modular_LeftTopAlignClickArea - SLB_Modular_TotalWidth : 0;

                pluginManager.SetPropertyValue("SLB_Modular_AlignRightOffset", this.GetType(), SLB_Modular_AlignRightOffset);

                // Unlike its neighbours this goes through AddProperty; the row count is taken
                // straight from SLBMaxRows, which was not clamped, unlike the lead split above.
                pluginManager.AddProperty("SLB_TotalRows", this.GetType(), Settings.SLBMaxRows);

                // Every published left edge includes the alignment offset, so right alignment
                // moves all columns as one block while keeping their relative spacing.
                pluginManager.SetPropertyValue("SLB_Position_Left", this.GetType(), SLB_Modular_Position_Left + SLB_Modular_AlignRightOffset);
                pluginManager.SetPropertyValue("SLB_PositionInClass_Left", this.GetType(), SLB_Modular_PositionInClass_Left + SLB_Modular_AlignRightOffset);
                pluginManager.SetPropertyValue("SLB_PositionGain_Left", this.GetType(), SLB_Modular_PositionGain_Left + SLB_Modular_AlignRightOffset);
                pluginManager.SetPropertyValue("SLB_CarNumber_Left", this.GetType(), SLB_Modular_CarNumber_Left + SLB_Modular_AlignRightOffset);
                pluginManager.SetPropertyValue("SLB_TireCompound_Left", this.GetType(), SLB_Modular_TireCompound_Left + SLB_Modular_AlignRightOffset);
                pluginManager.SetPropertyValue("SLB_CarLogo_Left", this.GetType(), SLB_Modular_CarLogo_Left + SLB_Modular_AlignRightOffset);
                pluginManager.SetPropertyValue("SLB_CarName_Left", this.GetType(), SLB_Modular_CarName_Left + SLB_Modular_AlignRightOffset);
                pluginManager.SetPropertyValue("SLB_TeamName_Left", this.GetType(), SLB_Modular_TeamName_Left + SLB_Modular_AlignRightOffset);
                pluginManager.SetPropertyValue("SLB_Name_Left", this.GetType(), SLB_Modular_Name_Left + SLB_Modular_AlignRightOffset);
                pluginManager.SetPropertyValue("SLB_ClubName_Left", this.GetType(), SLB_Modular_ClubName_Left + SLB_Modular_AlignRightOffset);
                pluginManager.SetPropertyValue("SLB_Licence_Left", this.GetType(), SLB_Modular_Licence_Left + SLB_Modular_AlignRightOffset);
                pluginManager.SetPropertyValue("SLB_SafetyRating_Left", this.GetType(), SLB_Modular_SafetyRating_Left + SLB_Modular_AlignRightOffset);
                pluginManager.SetPropertyValue("SLB_iRating_Left", this.GetType(), SLB_Modular_iRating_Left + SLB_Modular_AlignRightOffset);
                pluginManager.SetPropertyValue("SLB_iRGainEstimation_Left", this.GetType(), SLB_Modular_iRGainEstimation_Left + SLB_Modular_AlignRightOffset);
                pluginManager.SetPropertyValue("SLB_BestLapTime_Left", this.GetType(), SLB_Modular_BestLapTime_Left + SLB_Modular_AlignRightOffset);
                pluginManager.SetPropertyValue("SLB_DeltaToBest_Left", this.GetType(), SLB_Modular_Delta_Left + SLB_Modular_AlignRightOffset);
                pluginManager.SetPropertyValue("SLB_LastLapTime_Left", this.GetType(), SLB_Modular_LastLapTime_Left + SLB_Modular_AlignRightOffset);
                pluginManager.SetPropertyValue("SLB_GapChangeLastLap_Left", this.GetType(), SLB_Modular_Pace_Left + SLB_Modular_AlignRightOffset);
                pluginManager.SetPropertyValue("SLB_GapToLeaderString_Left", this.GetType(), SLB_Modular_Gap_Left + SLB_Modular_AlignRightOffset);
                pluginManager.SetPropertyValue("SLB_Interval_Left", this.GetType(), SLB_Modular_Interval_Left + SLB_Modular_AlignRightOffset);
                pluginManager.SetPropertyValue("SLB_LapsSinceLastPit_Left", this.GetType(), SLB_Modular_Stint_Left + SLB_Modular_AlignRightOffset);
                pluginManager.SetPropertyValue("SLB_LastPitStopDuration_Left", this.GetType(), SLB_Modular_Stop_Left + SLB_Modular_AlignRightOffset);
                pluginManager.SetPropertyValue("SLB_P2P_Left", this.GetType(), SLB_Modular_P2P_Left + SLB_Modular_AlignRightOffset);

                //Update SLB Dictionnaries
                UpdateChatMessages();

                // Clearing the flag last means the layout is not rebuilt next frame; anything that
                // changes these settings, or the race/team/P2P state they depend on, has to set
                // updateSettingsGeneric again for dashboards to see it.
                updateSettingsGeneric = false;
            }
            Stopwatch_Stop(3);
            #endregion

            Stopwatch_Stop(1);

            // iRacingRunningOld captures the previous call's state before this call overwrites it,
            // so the first iRacing frame after a stop compares true against false and counts as a
            // session change.
            iRacingRunningOld = iRacingRunning;

            // All iRacing work needs both frames; when iRacing is not running, the else branch at
            // the end only clears iRacingRunning and every other field keeps its last value.
            if (data.GameRunning && data.GameName == "IRacing" && data.OldData != null && data.NewData != null)
            {
                iRacingRunning = true;
                
                // The raw object is taken only when it really is a DataSampleEx; otherwise irData
                // keeps the sample from an earlier frame, and the code below reads that sample as
                // this frame's data.
                if (data?.NewData?.GetRawDataObject() is DataSampleEx)
                {
                    irData = data.NewData.GetRawDataObject() as DataSampleEx;
                }
                

                if (data?.OldData?.GetRawDataObject() is DataSampleEx)
                {
                    irOldData = data.OldData.GetRawDataObject() as DataSampleEx;
                }

                //TimeStamp just to be sure to update each variable only 1 time per DataUpdate
                time = DateTime.Now.Ticks;

                //debug
                run1FPS = (time - endTime1FPS) >= fps1;
                // Each rate flag turns true once the ticks elapsed since that rate's last
                // completed pass reach its interval (DateTime ticks are 100 ns, ten million per
                // second). The end timestamps are written only at the bottom of this branch, so
                // after a pass the flag is false again until the interval has elapsed anew.
                run5FPS = (time - endTime5FPS) >= fps5;
                run10FPS = (time - endTime10FPS) >= fps10;
                runEvery5Sec = (time - endTime5Sec) >= every5sec;

                // used for simple Car number and Class Name
                iRacingSDK.SessionData._DriverInfo._Drivers[] driverInfoDrivers = irData.SessionData.DriverInfo.CompetingDrivers;

                //Some neither IRSDK or RawData variable needed update
                opponents = data.NewData.Opponents;        // CarIdx

                // The previous frame's opponent list is used only for its Count, which the
                // pit-timing loop compares with the opponent slot before reading per-car data.
                opponentsOld = data.OldData.Opponents;        // CarIdx

                // These lists are in SimHub's own order. Their indices are converted to iRacing
                // carIdx by matching car numbers into opponentsCarIdx, opponentsInClassCarIdx and
                // the ahead/behind arrays, and every later per-car loop goes through those arrays.
                opponentsClass = data.NewData.OpponentsPlayerClass; // CarIdx

                opponentsAhead = data.NewData.OpponentsAheadOnTrack; // CarIdx

                opponentsBehind = data.NewData.OpponentsBehindOnTrack;// CarIdx

                opponentsAheadInClass = data.NewData.OpponentsAheadOnTrackPlayerClass; // CarIdx

                opponentsBehindInClass = data.NewData.OpponentsBehindOnTrackPlayerClass; // CarIdx

                // A change in opponent count forces the driver-data rebuild further down, which
                // also rebuilds the slot-to-carIdx mapping so that loops never use a mapping built
                // for a different list length.
                opponentsCountChanged = data.NewData.Opponents.Count != data.OldData.Opponents.Count;

                // sessionChanged is true for a new session number, a switch between live and
                // replay, or iRacing appearing; it triggers OnSessionChange and the driver-data
                // rebuild in this same call.
                sessionChanged = irData.Telemetry.SessionNum != irOldData.Telemetry.SessionNum || data.GameReplay != gameReplayOld || iRacingRunning != iRacingRunningOld;

                // InfoUpdate changes whenever iRacing rewrites its session string; comparing old
                // and new frames catches that edge once and triggers the driver-data rebuild and
                // the session-info section.
                sessionStringUpdated = irData.SessionData.InfoUpdate != irOldData.SessionData.InfoUpdate;
                
                // Determine if race or not
                isRaceOld = isRace;

                // Keeping isRaceOld lets a switch between race and non-race sessions also run
                // OnSessionChange, even if the session number did not change.
                isRace = data.NewData.SessionTypeName == "Race";

                // Determine use of live position or not

                irData.Telemetry.TryGetValue("SessionState", out object sessionStateData);
                // Convert.ToInt32 turns a missing value (null) into 0, so an absent SessionState
                // reads as 0 and live positions stay off.
                sessionState = Convert.ToInt32(sessionStateData);

                irOldData.Telemetry.TryGetValue("SessionState", out object sessionStateOldData);
                sessionStateOld = Convert.ToInt32(sessionStateOldData);
                

                // Live positions are used only in races with session state 1 to 4; from state 5
                // on, positions come from SimHub's opponent Position fields again, as they do in
                // all non-race sessions.
                useLivePosition = isRace && sessionState > 0 && sessionState < 5;

                // check if it is a team event

                isTeamEvent = irData.SessionData.WeekendInfo.TeamRacing == 1;

                //EnterExitReset
                irData.Telemetry.TryGetValue("EnterExitReset", out object enterExitResetData);
                // enterExitReset equal to 1 blocks pit line recording and freezes the refuel
                // target further down.
                enterExitReset = Convert.ToInt32(enterExitResetData);

                // Get player cardIdx
                myCarIdx = TelemetryInt("PlayerCarIdx");

                spectatedCarIdx = irData.Telemetry.CamCarIdx;

                // update telemetry info, may switch those to raw data if needed
                myClassEstLap = irData.SessionData.DriverInfo.DriverCarEstLapTime;

                // The player's estimated time at the current lap position; 0 means iRacing has no
                // estimate yet, and reference-lap recording waits until it is non-zero.
                myEstTime = irData.Telemetry.CarIdxEstTime[myCarIdx];


                currentLapOld = currentLap;
                // Math.Max turns negative lap numbers into 0, and the property is republished only
                // on frames where that clamped lap number changes.
                currentLap = Math.Max(0, irData.Telemetry.CarIdxLap[myCarIdx]);

                if (currentLap != currentLapOld)
                {
                    pluginManager.SetPropertyValue("iRacing_Player_CurrentLap", this.GetType(), currentLap);
                }
                completedLaps = irData.Telemetry.CarIdxLapCompleted[myCarIdx];

                myLapDistPctOld = myLapDistPct;
                // Old and new lap fractions are both kept: sector timing interpolates between them
                // to place a sector crossing inside the frame, and the hybrid block uses them to
                // detect the start/finish crossing.
                myLapDistPct = irData.Telemetry.CarIdxLapDistPct[myCarIdx];

                myTrkLocOld = myTrkLoc;
                // The surface is cast to int so it can be compared with TrackLocation both by
                // equality and by order; in the iRacing enum NotInWorld is lowest, then off track,
                // pit stall, approaching pits and on track.
                myTrkLoc = (int)irData.Telemetry.CarIdxTrackSurface[myCarIdx];

                // The arithmetic below treats trackLength as metres: lap fractions times
                // trackLength give distances, and dividing by the pit speed limit gives seconds.
                trackLength = data.NewData.TrackLength;

                #region Startup setting check and set gap tracker
                // Stopwatch 4 runs from here to the end of the hybrid section and so covers most
                // of the per-frame work.
                Stopwatch_Start(4);

                //Session/on Track startup
                if (sessionChanged || isRace != isRaceOld)
                {
                    // OnSessionChange runs before every later section of this call, so whatever it
                    // resets is already reset when those sections run in the same frame.
                    OnSessionChange(pluginManager);
                }

                //Keep iRacingUI/FX running in background
                if (!Settings.DontKeepFxRunning)
                {
                    // Unless DontKeepFxRunning is set, UpdateChatMessages runs every frame here,
                    // in addition to the call made whenever the generic settings block runs.
                    UpdateChatMessages();
                }

                // Load reference lap if exists on load
                trackName = data.NewData.TrackName;
                carModel = data.NewData.CarModel;

                // The reference lap is read once per loadedBestLap cycle. The file name joins
                // track and car with a dot, e.g. track "T" and car "C" give T.C.json in the
                // IRacingExtraPropertiesTrackedLaps folder under PluginsData\Common.
                if (!loadedBestLap)
                {
                    pathPTrackerLap = AppDomain.CurrentDomain.BaseDirectory + "\\PluginsData\\Common\\IRacingExtraPropertiesTrackedLaps\\" + trackName + "." + carModel + ".json";

                    if (File.Exists(pathPTrackerLap))
                    {
                        Current.Info(pluginName + " - Reference lap file found: " + trackName + "." + carModel + ".json");
                        // The file holds lap fraction to estimated time pairs; a SortedDictionary
                        // keeps keys ordered for the BinarySearch interpolation, and a file that
                        // deserializes to null becomes an empty map instead of leaving pTrackerLap
                        // null.
                        pTrackerLap = JsonConvert.DeserializeObject<SortedDictionary<double, float>>(File.ReadAllText(pathPTrackerLap));
                        if (pTrackerLap == null)
                        {
                            pTrackerLap = new SortedDictionary<double, float>();
                        }
                        // pTrackerLapKeys is a List copy of the keys so List.BinarySearch can be
                        // used; it has to be rebuilt whenever pTrackerLap changes, as happens
                        // again when a recording completes.
                        pTrackerLapKeys = new List<double>(pTrackerLap.Keys);

                        ReferenceLapQuality();
                    }
                    else
                    {
                        Current.Info(pluginName + " - Reference lap file not found: " + trackName + "." + carModel + ".json");
                        // Without a file a fresh recording is started through
                        // RestartGapLapTracking, except in replays unless recordRefLapFromReplays
                        // is set.
                        if (data.NewData.ReplayMode != "Replay" || recordRefLapFromReplays)
                        {
                            RestartGapLapTracking();
                        }
                    }

                    // GapTrackingReady is published from trackedLapReady once per load, and again
                    // after each save further down.
                    pluginManager.SetPropertyValue("GapTrackingReady", this.GetType(), trackedLapReady);

                    loadedBestLap = true;
                }

                // Recording runs only while startLapTracking is set and switches itself off once
                // enough points exist.
                if (startLapTracking)
                {
                    //Brings tracking only if IRSDK reads speed and EstTime
                    if ((data.NewData.ReplayMode != "Replay" || recordRefLapFromReplays) && myEstTime != 0)
                    {
                        //stopping lap recording when exiting car
                        if (myTrkLoc == (int)TrackLocation.NotInWorld && myTrkLocOld != (int)TrackLocation.NotInWorld)
                        {
                            // Leaving the world (surface turning NotInWorld) or entering the pit
                            // lane (IsInPitLane going 0 to 1) restarts recording through
                            // RestartGapLapTracking and logs the reason.
                            Current.Info(pluginName + " - Reference lap recording stopped due to exiting the car");
                            RestartGapLapTracking();
                        }
                        //stopping lap recording when entering pitlane
                        else if (data.NewData.IsInPitLane == 1 && data.OldData.IsInPitLane == 0)
                        {
                            Current.Info(pluginName + " - Reference lap recording stopped due to pit entry");
                            RestartGapLapTracking();
                        }
                        //Recording if not in pitlane
                        else if (data.NewData.IsInPitLane == 0)
                        {
                            //reset for new out lap
                            myTrackedLapDistPctOld = (myTrackedLapDistPctOld > myLapDistPct) ? myLapDistPct : myTrackedLapDistPctOld;
                            // If the lap fraction or the estimated time has gone backwards, as
                            // happens when a new lap starts at the line, the stored baseline is
                            // pulled down to the current value so the next point is measured from
                            // here.
                            myTrackedEstTimeOld = (myTrackedEstTimeOld > myEstTime) ? myEstTime : myTrackedEstTimeOld;

                            // A point is stored only when the estimated time has risen and the car
                            // has moved at least meterPrecision metres since the last stored
                            // point; e.g. with meterPrecision 10 on a 5000 m track, fractions must
                            // differ by at least 0.002.
                            if (myTrackedEstTimeOld < myEstTime && ((myLapDistPct - myTrackedLapDistPctOld) * trackLength >= meterPrecision))
                            {
                                // Keys are lap fractions and values iRacing's estimated time at
                                // that fraction; a fraction already present is overwritten with
                                // the newer time.
                                pTrackerLap[myLapDistPct] = myEstTime;
                                myTrackedLapDistPctOld = myLapDistPct;
                                myTrackedEstTimeOld = myEstTime;
                            }
                            // The lap counts as complete when the map holds trackLength /
                            // meterPrecision points, e.g. 500 points for 5000 m at 10 m spacing;
                            // points kept from earlier passes count toward this total.
                            if (pTrackerLap.Count >= trackLength / meterPrecision)
                            {
                                // Fixed end points, fraction 0 with time 0 and fraction 1 with the
                                // class estimated lap time, anchor interpolation at both ends of
                                // the lap.
                                pTrackerLap[0] = 0;
                                pTrackerLap[1] = (float)myClassEstLap;
                                pTrackerLapKeys = new List<double>(pTrackerLap.Keys);
                                Current.Info(pluginName + " - Reference lap recording complete");
                                // endedLapTracking marks the completed recording and
                                // startLapTracking stops further points; the file itself is
                                // written only when saveTrackedLap is set.
                                endedLapTracking = true;
                                startLapTracking = false;

                                ReferenceLapQuality();
                            }
                        }
                    }
                }

                if (saveTrackedLap)
                {

                    Current.Info(pluginName + " - Reference lap saved to: " + trackName + "." + carModel + ".json");
                    // Saving serializes the whole map to pathPTrackerLap, the path computed in the
                    // load step above for the current track and car.
                    var json = JsonConvert.SerializeObject(pTrackerLap, Formatting.Indented);
                    // The target folder is created first, so the first save into an empty data
                    // folder does not fail on a missing directory.
                    new FileInfo(pathPTrackerLap).Directory.Create();
                    if (json != null)
                    {
                        File.WriteAllText(pathPTrackerLap, json);
                    }

                    pluginManager.SetPropertyValue("GapTrackingReady", this.GetType(), trackedLapReady);

                    // Clearing the flag makes each save request write exactly once.
                    saveTrackedLap = false;
                }

                #endregion

                #region startermotor/engine stopped and Pit Speed Limiter

                engineWarning = Convert.ToUInt64(irData.Telemetry.EngineWarnings);

                if (irData.Telemetry.IsOnTrack)
                {
                    // WindowHook is told each frame whether the car is on track; off track,
                    // starterInput is simply cleared.
                    WindowHook.isOnTrack = true;
                    // StarterMotorWhileEngineRunning
                    if (starterButton &&
                        data.NewData.EngineIgnitionOn == 1 &&
                        data.NewData.EngineStarted == 0)
                    {
                        // starterButton is a one-frame request (cleared after this block); it arms
                        // starterInput only when the ignition is on and the engine has not yet
                        // started.
                        starterInput = true;
                    }
                    if (data.NewData.EngineStarted == 1 && data.OldData.EngineStarted == 0)
                    {
                        // The stopwatch restarts on the frame the engine is first seen running, so
                        // the starter stays held for about 500 ms after start and is then released
                        // by the check below.
                        enginestartedStopwatch.Restart();
                    }
                    else if (starterInput)
                    {
                        // Stop if turned off or excessive starter Motor duration
                        if (data.NewData.EngineIgnitionOn == 0 || enginestartedStopwatch.ElapsedMilliseconds > 500)
                        {
                            enginestartedStopwatch.Reset();
                            starterInput = false;
                            WindowHook.SendToGame(Keys.S, "up"); // releasing needed to unstuck
                        }
                    }

                    if (starterInput)
                    {
                        // While starterInput stays true the key-down is sent on every frame, not
                        // only once.
                        WindowHook.SendToGame(Keys.S, "down");
                    }
                }
                else
                {
                    WindowHook.isOnTrack = false;
                    starterInput = false;
                }
                // starterButton is cleared on every iRacing frame, so a new press is needed for
                // each start attempt.
                starterButton = false;

                #endregion

                #region dash stuff

                // Universal/FI3 Dash activated pages and set first on Dash Init
                Stopwatch_Start(5);

                // The list holds the page numbers (1 to 10) of the enabled pages, in order.
                // currentPageIndex indexes into it, not into page numbers.
                if (updatePageList)
                {
                    enabledPages.Clear();
                    
                    if (Settings.USDFIPageEnabled1) { enabledPages.Add(1); }
                    if (Settings.USDFIPageEnabled2) { enabledPages.Add(2); }
                    if (Settings.USDFIPageEnabled3) { enabledPages.Add(3); }
                    if (Settings.USDFIPageEnabled4) { enabledPages.Add(4); }
                    if (Settings.USDFIPageEnabled5) { enabledPages.Add(5); }
                    if (Settings.USDFIPageEnabled6) { enabledPages.Add(6); }
                    if (Settings.USDFIPageEnabled7) { enabledPages.Add(7); }
                    if (Settings.USDFIPageEnabled8) { enabledPages.Add(8); }
                    if (Settings.USDFIPageEnabled9) { enabledPages.Add(9); }
                    if (Settings.USDFIPageEnabled10) { enabledPages.Add(10); }

                    // With no page enabled nothing is published and currentPageIndex keeps its
                    // value; the flag is still cleared so the list is not rebuilt next frame.
                    if (enabledPages.Count > 0)
                    {
                        if (currentPageIndex >= enabledPages.Count)
                        {
                            // An index past the rebuilt list falls back to the first enabled page,
                            // e.g. index 4 after pages are disabled so that only 3 remain.
                            currentPageIndex = 0;
                        }

                        // Settings keep the index into enabledPages, while the property carries
                        // the page number, e.g. enabled pages 2, 5 and 7 with index 1 publish page
                        // 5.
                        Settings.USDFICurrentPage = currentPageIndex;
                        pluginManager.SetPropertyValue("USDFIDashCurrentPage", this.GetType(), enabledPages[currentPageIndex]);
                    }

                    updatePageList = false;
                }

                // Page change on enter/exit pit or spa turn
                Stopwatch_Start(5);
                // Automatic screen changes depend on pitScreen: in that mode they fire on replay
                // start and after pit exit, otherwise on Spa past Blanchimont they fire on
                // arriving at the stall or approaching pits.
                if (Settings.USDFIDashScreenChangeAutomation)
                {
                    if (pitScreen) 
                    {
                        // Fires on the frame a replay starts, found by comparing IsReplayPlaying
                        // in the old and new samples.
                        if (irData.Telemetry.IsReplayPlaying && !irOldData.Telemetry.IsReplayPlaying)
                        {
                            pluginManager.TriggerAction("IRacingExtraProperties.UniversalDash_ChangeScreen");
                        }

                        // Decreased is given keys naming its tracked state; the inner call watches
                        // IsInPitLane and the outer one watches the inner result, and the action
                        // fires when that chain reports a drop while the car is not in its pit
                        // stall.
                        if (Decreased("pitExitScreenChange10SecLater", Decreased("pitExitScreenChange", data.NewData.IsInPitLane, 10000), 1) && pitScreen && myTrkLoc != (int)TrackLocation.InPitStall)
                        {
                            pluginManager.TriggerAction("IRacingExtraProperties.UniversalDash_ChangeScreen");
                        }
                    }

                    // spaIsPastBlanchimont is refreshed only in the 1FPS block and only on the Spa
                    // layouts, so on other tracks this reads the last value it was given.
                    if (!pitScreen && spaIsPastBlanchimont)
                    {
                        // Checks run when replay playback stops or the surface changes; the inner
                        // test then fires only for arrival in the stall or at the pit approach.
                        if ((!irData.Telemetry.IsReplayPlaying && irOldData.Telemetry.IsReplayPlaying) || myTrkLoc != myTrkLocOld)
                        {
                            if (myTrkLoc == (int)TrackLocation.InPitStall || myTrkLoc == (int)TrackLocation.AproachingPits)
                            {
                                pluginManager.TriggerAction("IRacingExtraProperties.UniversalDash_ChangeScreen");
                            }
                        }
                    }
                }
                Stopwatch_Stop(5);

                // Leaderboard variables setting 
                Stopwatch_Start(6);
                // Defaults for the toggles are applied once: the flag is cleared on every frame
                // after this block, so later changes to these fields are not overwritten here.
                if (pushSettingsToggableOnce)
                {
                    //Should switch remaining non toggable props to Toggable ones
                    leaderboardClassToggle = !Settings.IRacingOP_LeaderboardDefaultClass_0;
                    leaderboardPositionToggle = !Settings.IRacingOP_LeaderboardDefaultPositionFocus_0;
                    leaderboardClassToggleRelative = !Settings.IRacingOP_LeaderboardDefaultClassRelative_0;
                    // Each toggle holds the opposite of its default setting, e.g.
                    // LeaderboardDefaultClass_0 true gives leaderboardClassToggle false, which
                    // later makes the leaderboard show only the player's class.
                    USDFIDashTopDisplayMode = !Settings.USDFIDashTopDisplayMode_1;

                    pluginManager.SetPropertyValue("LeaderboardClassToggle", this.GetType(), leaderboardClassToggle);
                    pluginManager.SetPropertyValue("LeaderboardPositionToggle", this.GetType(), leaderboardPositionToggle);
                    pluginManager.SetPropertyValue("LeaderboardClassToggleRelative", this.GetType(), leaderboardClassToggleRelative);
                    pluginManager.SetPropertyValue("USDFITopDisplayToggle", this.GetType(), USDFIDashTopDisplayMode);
                }
                pushSettingsToggableOnce = false;
                Stopwatch_Stop(6);
                #endregion

                #region Pit Settings navigation on wheel
                //not to risk holding the pit stop button with the wheel
                Stopwatch_Start(7);
                refuelEnabled = TelemetryInt("dpFuelFill");

                // refuelToggle is true when dpFuelFill is 1, before lap 2, or when there is
                // nothing to add (fuelToAdd null or not positive); fuelToAdd here is from the last
                // 1FPS pass.
                refuelToggle = (refuelEnabled == 1 || currentLap < 2 || fuelToAdd == null || fuelToAdd <= 0);

                Stopwatch_Stop(7);
                #endregion

                #region Flags
                Stopwatch_Start(8);
                // The flags are also kept as text, which is what the all-active-flags property
                // carries.
                sessionFlagsData = Convert.ToString(irData.Telemetry.SessionFlags);

                irData.Telemetry.TryGetValue("SessionFlags", out object sessionFlags);
                irOldData.Telemetry.TryGetValue("SessionFlags", out object sessionFlagsOld);

                // When the flags differ, each detail flag is copied from DataCorePlugin's
                // SessionFlagsDetails properties; the (bool) casts require those properties to be
                // present and boolean.
                if (sessionFlagsOld != sessionFlags)
                {
                    pluginManager.SetPropertyValue("iRacing_Flags_AllActiveFlags", this.GetType(), sessionFlagsData);
                    pluginManager.SetPropertyValue("iRacing_Flags_Checkered", this.GetType(), (bool)pluginManager.GetPropertyValue("DataCorePlugin.GameRawData.Telemetry.SessionFlagsDetails.Ischeckered"));
                    pluginManager.SetPropertyValue("iRacing_Flags_White", this.GetType(), (bool)pluginManager.GetPropertyValue("DataCorePlugin.GameRawData.Telemetry.SessionFlagsDetails.Iswhite"));
                    pluginManager.SetPropertyValue("iRacing_Flags_Green", this.GetType(), (bool)pluginManager.GetPropertyValue("DataCorePlugin.GameRawData.Telemetry.SessionFlagsDetails.Isgreen"));
                    pluginManager.SetPropertyValue("iRacing_Flags_Yellow", this.GetType(), (bool)pluginManager.GetPropertyValue("DataCorePlugin.GameRawData.Telemetry.SessionFlagsDetails.Isyellow"));
                    pluginManager.SetPropertyValue("iRacing_Flags_Red", this.GetType(), (bool)pluginManager.GetPropertyValue("DataCorePlugin.GameRawData.Telemetry.SessionFlagsDetails.Isred"));
                    pluginManager.SetPropertyValue("iRacing_Flags_Blue", this.GetType(), (bool)pluginManager.GetPropertyValue("DataCorePlugin.GameRawData.Telemetry.SessionFlagsDetails.Isblue"));
                    pluginManager.SetPropertyValue("iRacing_Flags_Debris", this.GetType(), (bool)pluginManager.GetPropertyValue("DataCorePlugin.GameRawData.Telemetry.SessionFlagsDetails.Isdebris"));
                    pluginManager.SetPropertyValue("iRacing_Flags_Crossed", this.GetType(), (bool)pluginManager.GetPropertyValue("DataCorePlugin.GameRawData.Telemetry.SessionFlagsDetails.Iscrossed"));
                    pluginManager.SetPropertyValue("iRacing_Flags_Yellowwaving", this.GetType(), (bool)pluginManager.GetPropertyValue("DataCorePlugin.GameRawData.Telemetry.SessionFlagsDetails.IsyellowWaving"));
                    pluginManager.SetPropertyValue("iRacing_Flags_Onelaptogreen", this.GetType(), (bool)pluginManager.GetPropertyValue("DataCorePlugin.GameRawData.Telemetry.SessionFlagsDetails.IsoneLapToGreen"));
                    pluginManager.SetPropertyValue("iRacing_Flags_Greenheld", this.GetType(), (bool)pluginManager.GetPropertyValue("DataCorePlugin.GameRawData.Telemetry.SessionFlagsDetails.IsgreenHeld"));
                    pluginManager.SetPropertyValue("iRacing_Flags_Tentogo", this.GetType(), (bool)pluginManager.GetPropertyValue("DataCorePlugin.GameRawData.Telemetry.SessionFlagsDetails.IstenToGo"));
                    pluginManager.SetPropertyValue("iRacing_Flags_Fivetogo", this.GetType(), (bool)pluginManager.GetPropertyValue("DataCorePlugin.GameRawData.Telemetry.SessionFlagsDetails.IsfiveToGo"));
                    pluginManager.SetPropertyValue("iRacing_Flags_Randomwaving", this.GetType(), (bool)pluginManager.GetPropertyValue("DataCorePlugin.GameRawData.Telemetry.SessionFlagsDetails.IsrandomWaving"));
                    pluginManager.SetPropertyValue("iRacing_Flags_Caution", this.GetType(), (bool)pluginManager.GetPropertyValue("DataCorePlugin.GameRawData.Telemetry.SessionFlagsDetails.Iscaution"));
                    pluginManager.SetPropertyValue("iRacing_Flags_Cautionwaving", this.GetType(), (bool)pluginManager.GetPropertyValue("DataCorePlugin.GameRawData.Telemetry.SessionFlagsDetails.IscautionWaving"));
                    pluginManager.SetPropertyValue("iRacing_Flags_Black", this.GetType(), (bool)pluginManager.GetPropertyValue("DataCorePlugin.GameRawData.Telemetry.SessionFlagsDetails.Isblack"));
                    pluginManager.SetPropertyValue("iRacing_Flags_Disqualify", this.GetType(), (bool)pluginManager.GetPropertyValue("DataCorePlugin.GameRawData.Telemetry.SessionFlagsDetails.Isdisqualify"));
                    pluginManager.SetPropertyValue("iRacing_Flags_Servicible", this.GetType(), (bool)pluginManager.GetPropertyValue("DataCorePlugin.GameRawData.Telemetry.SessionFlagsDetails.Isservicible"));
                    pluginManager.SetPropertyValue("iRacing_Flags_Furled", this.GetType(), (bool)pluginManager.GetPropertyValue("DataCorePlugin.GameRawData.Telemetry.SessionFlagsDetails.Isfurled"));
                    pluginManager.SetPropertyValue("iRacing_Flags_Repair", this.GetType(), (bool)pluginManager.GetPropertyValue("DataCorePlugin.GameRawData.Telemetry.SessionFlagsDetails.Isrepair"));
                    pluginManager.SetPropertyValue("iRacing_Flags_Starthidden", this.GetType(), (bool)pluginManager.GetPropertyValue("DataCorePlugin.GameRawData.Telemetry.SessionFlagsDetails.IsstartHidden"));
                    pluginManager.SetPropertyValue("iRacing_Flags_Startready", this.GetType(), (bool)pluginManager.GetPropertyValue("DataCorePlugin.GameRawData.Telemetry.SessionFlagsDetails.IsstartReady"));
                    pluginManager.SetPropertyValue("iRacing_Flags_Startset", this.GetType(), (bool)pluginManager.GetPropertyValue("DataCorePlugin.GameRawData.Telemetry.SessionFlagsDetails.IsstartSet"));
                    pluginManager.SetPropertyValue("iRacing_Flags_Startgo", this.GetType(), (bool)pluginManager.GetPropertyValue("DataCorePlugin.GameRawData.Telemetry.SessionFlagsDetails.IsstartGo"));
                }
                Stopwatch_Stop(8);
                #endregion

                #region New Leaderboard
                //SL and RLB doesnt call for new SimHub action as there are too many toggle, check it to change
                Convert.ToBoolean(pluginManager.GetPropertyValue("InputStatus." + Settings.IRacingOP_LeaderboardToggleClassFocusButton.Name));
                #endregion

                #region Misc

                //PIT SPEED LIMIT
                Stopwatch_Start(9);
                // The pit speed limit is parsed once per pitspeedlimitDone cycle from the first
                // space-separated token of TrackPitSpeedLimit, e.g. "72.00 kph" gives 72.00,
                // rounded to two decimals.
                if (!pitspeedlimitDone)
                {
                    pitspeedlimitRaw = irData.SessionData.WeekendInfo.TrackPitSpeedLimit.Split(' ')[0];
                    pitspeedlimit = Math.Round(Convert.ToDouble(pitspeedlimitRaw), 2);

                    pluginManager.SetPropertyValue("iRacing_PitSpeedLimitKph", this.GetType(), pitspeedlimit);
                    // Miles per hour are kph times 0.621371192, e.g. 72 kph gives about 44.74 mph.
                    pluginManager.SetPropertyValue("iRacing_PitSpeedLimitMph", this.GetType(), pitspeedlimit * 0.621371192);

                    pitspeedlimitDone = true; // Some tracks may have a slower pitspeedlimit in pit (Rd Mexico?)
                }



                //DISTANCES AND PIT ENTRY AND PIT EXIT

                driverPitTrkPct = irData.SessionData.DriverInfo.DriverPitTrkPct;

                // Distance to the box is the forward fraction difference in metres, kept negative
                // for up to 100 m after passing the box and otherwise wrapped by a full lap. E.g.
                // box at 0.10 on 5000 m: car at 0.11 gives -50, car at 0.90 gives -4000 + 5000 =
                // 1000.
                if (((driverPitTrkPct - myLapDistPct) * trackLength) > -100)
                {
                    distanceToPitBox = ((driverPitTrkPct - myLapDistPct) * trackLength);
                }
                else
                {
                    distanceToPitBox = ((driverPitTrkPct - myLapDistPct) * trackLength) + trackLength;
                }




                // Pit entry and exit fractions are kept per track name in two JSON files, read
                // once per loadedPitDistances cycle; a file that deserializes to null becomes an
                // empty dictionary.
                if (!loadedPitDistances)
                {
                    // on load set dictionnaries if exists
                    if (File.Exists(pathPitEntryTrkPct))
                    {
                        pitEntryTrkPct = JsonConvert.DeserializeObject<Dictionary<string, double>>(File.ReadAllText(pathPitEntryTrkPct));
                        if (pitEntryTrkPct == null)
                        {
                            pitEntryTrkPct = new Dictionary<string, double>();
                        }
                    }

                    if (File.Exists(pathPitExitTrkPct))
                    {
                        pitExitTrkPct = JsonConvert.DeserializeObject<Dictionary<string, double>>(File.ReadAllText(pathPitExitTrkPct));
                        if (pitExitTrkPct == null)
                        {
                            pitExitTrkPct = new Dictionary<string, double>();
                        }
                    }

                    // Initial disrance set
                    if (pitEntryTrkPct.ContainsKey(data.NewData.TrackName))
                    {
                        // Publishing stored values at load lets dashboards show known pit lines
                        // before any new crossing happens.
                        pluginManager.SetPropertyValue("iRacing_PitEntryTrkPct", this.GetType(), pitEntryTrkPct[data.NewData.TrackName]);
                    }

                    if (pitExitTrkPct.ContainsKey(data.NewData.TrackName))
                    {
                        pluginManager.SetPropertyValue("iRacing_PitExitTrkPct", this.GetType(), pitExitTrkPct[data.NewData.TrackName]);
                    }

                    loadedPitDistances = true;
                }

                //Pit Entry and Exit given by Advanced DC

                if (!pitEntryTrkPct.ContainsKey(data.NewData.TrackName))
                {
                    // With no stored entry for this track the distance is null, and the first
                    // qualifying pit lane entry records the current lap fraction as this track's
                    // entry line.
                    distanceToPitEntry = null;

                    // Recording needs a live session (or recordPitLanesFromReplays), no enter/exit
                    // reset, an IsInPitLane 0 to 1 edge and speedkph above 1; speedkph here is
                    // from the previous call, as it is refreshed later in this method.
                    if ((!data.GameReplay || recordPitLanesFromReplays) && enterExitReset != 1 && data.NewData.IsInPitLane != data.OldData.IsInPitLane && data.NewData.IsInPitLane == 1 && speedkph > 1)
                    {
                        // The ContainsKey test above guards Add, so each track gets one entry that
                        // this code never overwrites; the whole dictionary is rewritten to file.
                        pitEntryTrkPct.Add(data.NewData.TrackName, myLapDistPct);
                        var json = JsonConvert.SerializeObject(pitEntryTrkPct, Formatting.Indented);
                        if (json != null)
                        {
                            File.WriteAllText(pathPitEntryTrkPct, json);
                        }
                        pluginManager.SetPropertyValue("iRacing_PitEntryTrkPct", this.GetType(), myLapDistPct);
                    }
                }
                else if (pitEntryTrkPct[data.NewData.TrackName] - myLapDistPct > 0)
                {
                    // With the entry still ahead on this lap, distance is the fraction difference
                    // in metres, e.g. entry 0.92 and car 0.80 on 5000 m give 600.
                    distanceToPitEntry = (pitEntryTrkPct[data.NewData.TrackName] - myLapDistPct) * trackLength;
                }
                else
                {
                    // With the entry already passed, distance wraps through the line, e.g. entry
                    // 0.20 and car 0.90 on 5000 m give 5000 - 0.70 × 5000 = 1500.
                    distanceToPitEntry = trackLength - (myLapDistPct - pitEntryTrkPct[data.NewData.TrackName]) * trackLength;
                }


                if (!pitExitTrkPct.ContainsKey(data.NewData.TrackName))
                {
                    distanceToPitExit = null;

                    // The exit line is recorded on the IsInPitLane 1 to 0 edge under the same
                    // conditions as the entry line.
                    if ((!data.GameReplay || recordPitLanesFromReplays) && enterExitReset != 1 && data.NewData.IsInPitLane != data.OldData.IsInPitLane && data.NewData.IsInPitLane == 0 && speedkph > 1)
                    {
                        pitExitTrkPct.Add(data.NewData.TrackName, myLapDistPct);
                        var json = JsonConvert.SerializeObject(pitExitTrkPct, Formatting.Indented);
                        if (json != null)
                        {
                            File.WriteAllText(pathPitExitTrkPct, json);
                        }
                        pluginManager.SetPropertyValue("iRacing_PitExitTrkPct", this.GetType(), myLapDistPct);
                    }
                }
                else if (pitExitTrkPct[data.NewData.TrackName] - myLapDistPct > 0)
                {
                    distanceToPitExit = (pitExitTrkPct[data.NewData.TrackName] - myLapDistPct) * trackLength;
                }
                else
                {
                    // As for entry, a passed exit line is measured through the start/finish line;
                    // at exactly the exit fraction the difference is 0, which is not above 0, so
                    // the distance is a full lap.
                    distanceToPitExit = trackLength - (myLapDistPct - pitExitTrkPct[data.NewData.TrackName]) * trackLength;
                }


                //Driver through pit lane time

                if (pitEntryTrkPct.ContainsKey(data.NewData.TrackName) && 
                    pitExitTrkPct.ContainsKey(data.NewData.TrackName) && 
                    !pitLaneLengthCalculated && 
                    pitspeedlimit != 0)
                {
                    // The lane runs from the entry to the exit, through the start/finish line when
                    // the entry lies after the exit. For example, entry 0.95 and exit 0.05 gives
                    // 1-0.95+0.05 = 0.10 of the lap, which is 500 m on a 5000 m track.
                    double pitLanePct = pitExitTrkPct[data.NewData.TrackName] - pitEntryTrkPct[data.NewData.TrackName];
                    pitLanePct = pitLanePct < 0 ? pitLanePct + 1 : pitLanePct;

                    pitLaneLength = pitLanePct * trackLength;
                    // Lane length over speed gives time: metres divided by kph and multiplied by
                    // 3.6 give seconds, e.g. a 500 m lane at 72 kph gives 500 / 72 × 3.6 = 25 s.
                    driveThroughDuration = pitLaneLength / pitspeedlimit * 3.6; //3.6 to go from m/s to kph
                    pluginManager.SetPropertyValue("iRacing_PitLaneLength", this.GetType(), pitLaneLength);
                    pluginManager.SetPropertyValue("iRacing_PitDriveThroughDuration", this.GetType(), driveThroughDuration);

                    // Computed once per pitLaneLengthCalculated cycle, so new stored lines or a
                    // new limit take effect only after that flag is cleared.
                    pitLaneLengthCalculated = true;
                }
                Stopwatch_Stop(9);

                #endregion

                #region Sectors

                Stopwatch_Start(10);

                // A reset clears the ten-slot previous-sector history and every per-sector map,
                // zeroes the counters, then re-arms collectSectors so the per-sector properties
                // are created again below.
                if (resetSectorTimesDictionnaries)
                {
                    for (int i = 0; i <= 9; i++)
                    {
                        previousSectorTime[i] = TimeSpan.Zero;
                        previousSectorIndex[i] = 0;
                        previousSectorBestTime[i] = TimeSpan.Zero;
                        previousSectorDeltaToBestSector[i] = null;
                    }
                    sectorStarttime.Clear();
                    sectorEndtime.Clear();
                    sectorLastTime.Clear();
                    sectorBestTime.Clear();
                    sectorLastDelta.Clear();

                    recordedSectorTimes = 0;
                    timeOffset = 0;
                    // After the reset, index 0 holds a zero last time so it has an entry, and the
                    // optimal lap starts from zero.
                    sectorLastTime[0] = TimeSpan.Zero;
                    optimalLapTime = TimeSpan.Zero;

                    collectSectors = true;
                    resetSectorTimesDictionnaries = false;
                }

                // Sector number update
                iRacingSDK.SessionData._SplitTimeInfo._Sectors[] sectors = irData.SessionData.SplitTimeInfo.Sectors;
                int sectorsNumber = sectors.Length;

                // Frame times are kept in milliseconds (SessionTime seconds × 1000); the old and
                // new values let the code place a sector crossing inside the frame.
                sectorindexOld = sectorindexNew;
                oldframeTime = newframeTime;
                newframeTime = irData.Telemetry.SessionTime * 1000;

                if (collectSectors)
                {
                    // sector number
                    pluginManager.SetPropertyValue("Sector_Count", this.GetType(), sectors.Count());
                    // Properties are numbered from 01, e.g. three sectors create Sector_01 to
                    // Sector_03, each with its start fraction and zero times.
                    for (int i = 1; i < sectorsNumber + 1; i++)
                    {
                        pluginManager.AddProperty($"Sector_{i:00}_SectorStartPct", this.GetType(), sectors[i - 1].SectorStartPct);
                        pluginManager.AddProperty($"Sector_{i:00}_LastTime", this.GetType(), TimeSpan.Zero);
                        pluginManager.AddProperty($"Sector_{i:00}_BestTime", this.GetType(), TimeSpan.Zero);
                        pluginManager.AddProperty($"Sector_{i:00}_DeltaLastToBest", this.GetType(), 0);
                    }
                    collectSectors = false;
                }

                // currentSectorIndex ends as SectorNum + 1 of the last sector whose start is
                // strictly below the lap fraction, so indices are 1-based; e.g. starts 0, 0.3, 0.6
                // with fraction 0.45 give 2. At a fraction of exactly 0 nothing matches and the
                // previous index stays.
                for (int i = 0; i < sectorsNumber; i++)
                {
                    if (myLapDistPct > sectors[i].SectorStartPct)
                    {
                        currentSectorIndex = sectors[i].SectorNum + 1;
                    }
                    sectorindexNew = Convert.ToInt32(currentSectorIndex);
                }

                //Update timeOffset in case of sector change
                if (sectorindexNew != sectorindexOld)
                {
                    // diffLapDist is the fraction travelled this frame; a jump below -0.5 means
                    // the line was crossed and is unwrapped, e.g. 0.99 to 0.01 gives -0.98 + 1 =
                    // 0.02.
                    float diffLapDist = (float)(myLapDistPct - myLapDistPctOld);
                    float lapDistDev = diffLapDist < -0.5 ? 1 + diffLapDist : diffLapDist;
                    double sessionTimeDev = newframeTime - oldframeTime;

                    // realLapDist is how far past the new sector's start the car is now;
                    // sectorindexNew - 1 selects the sector because indices are 1-based.
                    double realLapDist = myLapDistPct - sectors[sectorindexNew - 1].SectorStartPct;

                    // timeOffset is how long ago within this frame the line was crossed, assuming
                    // constant speed: e.g. 0.29 to 0.31 in a 16 ms frame across a line at 0.30
                    // gives 0.01 / 0.02 × 16 = 8 ms.
                    timeOffset = (realLapDist / lapDistDev) * sessionTimeDev;
                }

                //Set some sectors invalid when furled pilot awaits position, or when incident was made during the sector
                if (Convert.ToString(irData.Telemetry.SessionFlags).Contains("furled") || myIncidentCount != myOldIncidentCount || myTrkLocOld < (int)TrackLocation.AproachingPits || myTrkLoc < (int)TrackLocation.AproachingPits)
                {
                    // The sector is marked invalid by a furled flag, a new incident, or either the
                    // previous or the current surface ranking below AproachingPits (off track, pit
                    // stall or not in world); it becomes valid again only at the next sector
                    // change after startTracking is set.
                    sectorValid = false;
                }

                //IRacing_CurrentSectorTime

                if (sectorindexNew != sectorindexOld)
                {
                    // The old sector's end is backdated by timeOffset and the same instant becomes
                    // the new sector's start, so consecutive sector times join without a gap.
                    sectorEndtime[sectorindexOld] = newframeTime - timeOffset;
                    sectorStarttime[sectorindexNew] = sectorEndtime[sectorindexOld];

                    // The ten-slot history shifts one place so slot 0 can take the sector just
                    // finished; the entry in slot 9 is dropped.
                    for (int i = 9; i >= 1; i--)
                    {
                        previousSectorTime[i] = (previousSectorTime[i - 1]);
                        previousSectorIndex[i] = (previousSectorIndex[i - 1]);
                        previousSectorDeltaToBestSector[i] = (previousSectorDeltaToBestSector[i - 1]);
                    }

                    // A time is produced only when the old sector has a recorded start, which the
                    // first boundary after a reset does not have, and never for index 0.
                    if (sectorStarttime.ContainsKey(sectorindexOld) && !(sectorindexOld == 0))
                    {
                        previousSectorIndex[0] = sectorindexOld;

                        // Invalid sectors store TimeSpan.Zero; valid ones store end minus start
                        // minus 0.5 ms.
                        sectorLastTime[sectorindexOld] = sectorValid ? TimeSpan.FromMilliseconds(sectorEndtime[sectorindexOld] - sectorStarttime[sectorindexOld] - 0.5) : TimeSpan.Zero;

                        if (sectorBestTime.ContainsKey(sectorindexOld))
                        {
                            previousSectorTime[0] = (sectorLastTime[sectorindexOld]);
                            // The delta is last minus best, taken before the best is updated, e.g.
                            // last 31.2 s and best 30.9 s give +0.3 s; it is zero for an invalid
                            // sector or while the best is zero.
                            previousSectorDeltaToBestSector[0] = sectorValid && sectorBestTime[sectorindexOld].TotalMilliseconds != 0 ? TimeSpan.FromMilliseconds(sectorLastTime[sectorindexOld].TotalMilliseconds - sectorBestTime[sectorindexOld].TotalMilliseconds) : TimeSpan.Zero;
                            sectorLastDelta[sectorindexOld] = previousSectorDeltaToBestSector[0];

                            if (sectorValid)
                            {
                                double sectorLastTimeMilliseconds = sectorLastTime[sectorindexOld].TotalMilliseconds;

                                // The best is replaced when it is zero or beaten by this valid
                                // time; an invalid sector leaves the best as it was.
                                sectorBestTime[sectorindexOld] = sectorBestTime[sectorindexOld].TotalMilliseconds == 0 || sectorLastTimeMilliseconds < sectorBestTime[sectorindexOld].TotalMilliseconds ? sectorLastTime[sectorindexOld] : sectorBestTime[sectorindexOld];
                            }


                            previousSectorBestTime[0] = sectorBestTime[sectorindexOld];
                        }
                        else
                        {
                            // The first time seen for a sector becomes its best, even a zero from
                            // an invalid sector, and its delta is zero.
                            previousSectorBestTime[0] = sectorLastTime[sectorindexOld];
                            sectorBestTime[sectorindexOld] = sectorLastTime[sectorindexOld];
                            previousSectorDeltaToBestSector[0] = TimeSpan.Zero;
                        }

                        previousSectorTime[0] = sectorLastTime[sectorindexOld];

                        // current sector best
                        if (sectorBestTime.ContainsKey(sectorindexNew))//avoid returning error if dictionnary doesnt contain key
                        {
                            currentSectorBestTime = sectorBestTime[sectorindexNew];
                        }
                        else
                        {
                            currentSectorBestTime = TimeSpan.Zero;
                        }
                        // recordedSectorTimes counts every sector for which a last time was
                        // produced, valid or not.
                        recordedSectorTimes += 1;
                    }
                    else
                    {
                        // With no start recorded, the old sector's last time is set to zero.
                        sectorLastTime[sectorindexOld] = TimeSpan.Zero;
                    }

                    // Slots 1 to 9 re-read their best from sectorBestTime, since a sector's best
                    // may have improved after the slot was filled; an index of 0 marks an empty
                    // slot and is skipped.
                    for (int i = 9; i >= 1; i--)
                    {
                        if (previousSectorIndex[i] != 0)
                        {
                            if (sectorBestTime.ContainsKey(previousSectorIndex[i]))
                            {
                                previousSectorBestTime[i] = sectorBestTime[previousSectorIndex[i]];
                            }
                            else
                            {
                                previousSectorBestTime[i] = TimeSpan.Zero;
                            }
                        }
                    }

                    pluginManager.SetPropertyValue("CurrentSector_Index", this.GetType(), sectorindexNew);
                    pluginManager.SetPropertyValue("CurrentSector_BestTime", this.GetType(), currentSectorBestTime);

                    // optimal lap
                    if (currentLap > 1 && sectorBestTime.Count == sectorsNumber && !(sectorBestTime.ContainsValue(new TimeSpan(0))))
                    {
                        // The optimal lap is the sum of sector bests once every sector has a
                        // non-zero best and the player is past lap 1, e.g. 30.1 + 40.2 + 29.8 s
                        // gives 1:40.1; otherwise the previous optimal, zero after a reset, is
                        // republished.
                        optimalLapTime = sectorBestTime.Values.Aggregate(new TimeSpan(0), (p, v) => p.Add(v));
                    }
                    pluginManager.SetPropertyValue("OptimalLapTime", this.GetType(), optimalLapTime);

                    // Inside the if to save processing
                    if (sectorindexOld > 0)
                    {
                        // Index 0 is the state before any sector was seen, so only real sectors
                        // publish their per-sector properties.
                        pluginManager.SetPropertyValue($"Sector_{sectorindexOld:00}_LastTime", this.GetType(), sectorLastTime[sectorindexOld]); // It slow the overall processing a bit
                        pluginManager.SetPropertyValue($"Sector_{sectorindexOld:00}_BestTime", this.GetType(), previousSectorBestTime[0]);
                        pluginManager.SetPropertyValue($"Sector_{sectorindexOld:00}_DeltaLastToBest", this.GetType(), previousSectorDeltaToBestSector[0]);
                    }

                    for (int i = 9; i >= 1; i--)
                    {
                        // The whole history is republished at each sector change, slots 9 down to
                        // 1 here and slot 0 after the loop.
                        pluginManager.SetPropertyValue($"PreviousSector_{i:00}_Time", this.GetType(), previousSectorTime[i]);
                        pluginManager.SetPropertyValue($"PreviousSector_{i:00}_Index", this.GetType(), previousSectorIndex[i]);
                        pluginManager.SetPropertyValue($"PreviousSector_{i:00}_BestTime", this.GetType(), previousSectorBestTime[i]);
                        pluginManager.SetPropertyValue($"PreviousSector_{i:00}_DeltaToBest", this.GetType(), previousSectorDeltaToBestSector[i]);
                    }

                    pluginManager.SetPropertyValue($"PreviousSector_00_Index", this.GetType(), previousSectorIndex[0]);
                    pluginManager.SetPropertyValue($"PreviousSector_00_Time", this.GetType(), previousSectorTime[0]);
                    pluginManager.SetPropertyValue($"PreviousSector_00_BestTime", this.GetType(), previousSectorBestTime[0]);
                    pluginManager.SetPropertyValue($"PreviousSector_00_DeltaToBest", this.GetType(), previousSectorDeltaToBestSector[0]);
                    pluginManager.SetPropertyValue($"RecordedSectorTimes", this.GetType(), recordedSectorTimes);
                }

                // Set sectors to true when new sector reached
                if (sectorindexNew != sectorindexOld && startTracking == true)
                {
                    // Every sector change after tracking has started validates the sector that
                    // begins now.
                    sectorValid = true;
                }


                // Detect out lap and start tracking/storing sectors, for clean start

                // Skip first recording to keep out lap validity only
                if (sectorindexNew != sectorindexOld && startTracking == false)
                {
                    // The first sector change after start only arms startTracking and zeroes the
                    // current sector time, so the partial sector the session began in is not
                    // timed; afterwards the time runs from the current sector's start.
                    startTracking = true;

                    currentSectorTime = TimeSpan.Zero;
                }
                else if (sectorStarttime.ContainsKey(sectorindexNew))
                {
                    // currentSectorTime uses the frame time without the offset, in milliseconds
                    // since the stored start of the current sector.
                    currentSectorTime = TimeSpan.FromMilliseconds(newframeTime - sectorStarttime[sectorindexNew]);
                }

                Stopwatch_Stop(10);
                #endregion

                #region Stint and fuel tracking
                // Stint tracking

                if ((myTrkLoc > (int)TrackLocation.InPitStall && (myTrkLocOld == (int)TrackLocation.InPitStall || myTrkLocOld == (int)TrackLocation.NotInWorld)) || (sessionStateOld < 4 && sessionState >= 4))
                {

                    // A new stint starts when the car goes from its stall or from outside the
                    // world to any surface above InPitStall, or when session state rises to 4 or
                    // more; the ten-stint history then shifts so slot 0 takes the stint just
                    // ended.
                    for (int i = 9; i >= 1; i--)
                    {
                        previousStintDuration[i] = (previousStintDuration[i - 1]);
                        previousStintLaps[i] = (previousStintLaps[i - 1]);
                        previousStintLapTimeAverage[i] = (previousStintLapTimeAverage[i - 1]);
                        previousStintBestLapTime[i] = (previousStintBestLapTime[i - 1]);
                        PluginManager.AddProperty($"Stint_Previous_{i:00}_Duration", this.GetType(), previousStintDuration[i]);
                        PluginManager.AddProperty($"Stint_Previous_{i:00}_TimedLaps", this.GetType(), previousStintLaps[i]);
                        PluginManager.AddProperty($"Stint_Previous_{i:00}_LapTimeAverage", this.GetType(), previousStintLapTimeAverage[i]);
                        PluginManager.AddProperty($"Stint_Previous_{i:00}_BestLapTime", this.GetType(), previousStintBestLapTime[i]);
                    }

                    // The duration is the stopwatch's elapsed time; it was stopped on entering the
                    // stall, so time parked there is excluded, and Restart begins timing the new
                    // stint.
                    previousStintDuration[0] = currentStintDuration.Elapsed;
                    pluginManager.SetPropertyValue($"Stint_Previous_{0:00}_Duration", this.GetType(), previousStintDuration[0]);
                    currentStintDuration.Restart();

                    previousStintLaps[0] = currentStintLaps.Count;
                    pluginManager.SetPropertyValue($"Stint_Previous_{0:00}_TimedLaps", this.GetType(), previousStintLaps[0]);
                    // Average and best come from the lap times in currentStintLaps, in seconds,
                    // zero for a stint with no laps; e.g. laps 92.0, 91.5 and 92.5 give 92.0
                    // average and 91.5 best.
                    previousStintLapTimeAverage[0] = currentStintLaps.Count > 0 ? TimeSpan.FromSeconds(currentStintLaps.Average()) : TimeSpan.Zero;
                    pluginManager.SetPropertyValue($"Stint_Previous_{0:00}_LapTimeAverage", this.GetType(), previousStintLapTimeAverage[0]);
                    previousStintBestLapTime[0] = currentStintLaps.Count > 0 ? TimeSpan.FromSeconds(currentStintLaps.Min()) : TimeSpan.Zero;
                    pluginManager.SetPropertyValue($"Stint_Previous_{0:00}_BestLapTime", this.GetType(), previousStintBestLapTime[0]);

                    currentStintLaps.Clear();
                    pluginManager.SetPropertyValue($"Stint_Current_TimedLaps", this.GetType(), currentStintLaps.Count);
                    pluginManager.SetPropertyValue($"Stint_Current_LapTimeAverage", this.GetType(), TimeSpan.Zero);
                    pluginManager.SetPropertyValue($"Stint_Current_BestLapTime", this.GetType(), TimeSpan.Zero);
                }

                // Arriving in the stall stops the stint clock, so the next stint start records the
                // time up to this moment.
                if (myTrkLoc == (int)TrackLocation.InPitStall && myTrkLocOld != (int)TrackLocation.InPitStall)
                {
                    currentStintDuration.Stop();
                }

                //Current stint

                //Specific to stint tracking, in order to avoid in/picked up laps slow signal
                if (data.NewData.IsInPit == 1)
                {
                    // Any frame in the pit marks the lap in progress unusable for stint
                    // statistics; it is re-armed after the next lap-time capture.
                    stintLapValid = false;
                }

                //Restart a stopwatch on cross s/f line to add the last lap time
                if (currentLap > currentLapOld && currentLapOld != -10)
                {
                    // A lap increase starts a delay before the last lap time is read, as the
                    // comment below explains; a currentLapOld of -10 is excluded from counting as
                    // a lap change.
                    lapChanged = true;
                    lapChangedStopwatch.Start();
                }
                //3s after lap change it gets the last lap time, avoiding having 0:19:29.9 in stints
                if (lapChanged && lapChangedStopwatch.ElapsedMilliseconds > 3000)
                {
                    // Only laps that stayed usable and have a positive time are added;
                    // stintLapValid is then re-armed for the lap in progress and the current-stint
                    // properties are republished.
                    if (stintLapValid && data.NewData.LastLapTime.TotalSeconds > 0)
                    {
                        currentStintLaps.Add(data.NewData.LastLapTime.TotalSeconds);
                    }
                    stintLapValid = true;

                    pluginManager.SetPropertyValue($"Stint_Current_TimedLaps", this.GetType(), currentStintLaps.Count);
                    pluginManager.SetPropertyValue($"Stint_Current_LapTimeAverage", this.GetType(), currentStintLaps.Count > 0 ? TimeSpan.FromSeconds(currentStintLaps.Average()) : TimeSpan.Zero);
                    pluginManager.SetPropertyValue($"Stint_Current_BestLapTime", this.GetType(), currentStintLaps.Count > 0 ? TimeSpan.FromSeconds(currentStintLaps.Min()) : TimeSpan.Zero);

                    lapChanged = false;
                    lapChangedStopwatch.Reset();
                }

                #endregion

                #region SpeedKM and 0-100 Time
                Stopwatch_Start(11);

                // A missing speed property reads as 10, not 0, so it counts neither as a stop nor
                // as passing 100; speeds are rounded to whole units.
                speedkph = pluginManager.GetPropertyValue("DataCorePlugin.GameData.SpeedKmh") == null ? 10 : Math.Round(Convert.ToDouble(pluginManager.GetPropertyValue("DataCorePlugin.GameData.SpeedKmh")));
                speedmph = pluginManager.GetPropertyValue("DataCorePlugin.GameData.Speedmph") == null ? 10 : Math.Round(Convert.ToDouble(pluginManager.GetPropertyValue("DataCorePlugin.GameData.Speedmph")));

                // A time0 of 1000 triggers seeding, which sets all three timestamps to now and
                // clears the last result.
                if (time0 == 1000)
                {
                    time0 = DateTime.Now.Ticks;
                    time60 = DateTime.Now.Ticks;
                    time100 = DateTime.Now.Ticks;
                    time0To100 = 0;
                }
                // Every stationary frame moves time0 forward and re-arms both measurements, so a
                // run is timed from the last stopped frame.
                if (speedkph == 0)
                {
                    time0 = DateTime.Now.Ticks;
                    hasStopped100 = true;
                    hasStopped60 = true;
                }

                // time100 follows the last frame still below 100 km/h, so the result ends at that
                // frame rather than at the first frame above.
                if (speedkph > 0 && speedkph < 100)
                {
                    time100 = DateTime.Now.Ticks;
                }

                if (speedmph > 0 && speedmph < 60)
                {
                    time60 = DateTime.Now.Ticks;
                }

                if (speedkph > 100 && hasStopped100)
                {
                    // The time is taken only on the first frame above 100 after a stop: e.g.
                    // stopped at 12.0 s and last below 100 at 16.4 s gives 4.4 s.
                    time0To100 = Math.Round((time100 - time0) / TimeSpan.TicksPerSecond, 3);
                    hasStopped100 = false;
                }

                if (speedmph > 60 && hasStopped60)
                {
                    time0To60 = Math.Round((time60 - time0) / TimeSpan.TicksPerSecond, 3);
                    hasStopped60 = false;
                }




                if (time0To100 != time0To100Old)
                {
                    // Republished only when the value changed, with negatives shown as 0; the old
                    // values are then updated for the next call.
                    pluginManager.SetPropertyValue("iRacing_Last0to100KphTime", this.GetType(), Math.Max(0, time0To100));
                }

                if (time0To60 != time0To60Old)
                {
                    pluginManager.SetPropertyValue("iRacing_Last0to60MphTime", this.GetType(), Math.Max(0, time0To60));
                }
                time0To100Old = time0To100;
                time0To60Old = time0To60;

                Stopwatch_Stop(11);
                #endregion

                #region pit speed limit 0-pit speed limit Time

                Stopwatch_Start(12);

                // The pit launch target sits 2 km/h below the limit, e.g. above 70 for a 72 kph
                // limit; timing otherwise mirrors the 0-100 measurement.
                var pitSpeedTolerance = 2;

                if (time0Pit == 1000)
                {
                    time0Pit = DateTime.Now.Ticks;
                    timePitSpeed = DateTime.Now.Ticks;
                    time0ToPitSpeed = 0;
                }

                if (speedkph == 0)
                {
                    time0Pit = DateTime.Now.Ticks;
                    hasStoppedPit = true;
                }

                if (speedkph > 0 && speedkph < pitspeedlimit - pitSpeedTolerance)
                {
                    timePitSpeed = DateTime.Now.Ticks;
                }

                // Until the limit has been parsed it reads 0, so any speed above -2 counts as
                // reaching it after a stop.
                if (speedkph > pitspeedlimit - pitSpeedTolerance && hasStoppedPit)
                {
                    time0ToPitSpeed = Math.Round((timePitSpeed - time0Pit) / TimeSpan.TicksPerSecond, 3);
                    hasStoppedPit = false;
                }

                if (time0ToPitSpeed != time0ToPitSpeedOld)
                {
                    pluginManager.SetPropertyValue("iRacing_Last0toPitSpeedTime", this.GetType(), Math.Max(0, time0ToPitSpeed));
                }
                time0ToPitSpeedOld = time0ToPitSpeed;
                Stopwatch_Stop(12);
                #endregion

                #region Clean lap
                Stopwatch_Start(13);

                //Clean track 


                myLastLap = data.NewData.LastLapTime; //No change in seconds, as DataCorePlugin.Computed.Lap_Delta gives number not time
                myOldLastLap = data.OldData.LastLapTime;

                irData.Telemetry.TryGetValue("PlayerCarTeamIncidentCount", out object driverIncidentData);
                // The team incident count of the player's car; comparing old and new frames
                // catches a new incident on the frame it happens.
                myIncidentCount = Convert.ToInt32(driverIncidentData);

                irOldData.Telemetry.TryGetValue("PlayerCarTeamIncidentCount", out object driverOldIncidentData);
                myOldIncidentCount = Convert.ToInt32(driverOldIncidentData);


                // A furled flag or a new incident marks the current lap unclean until the next lap
                // time arrives.
                if (Convert.ToString(irData.Telemetry.SessionFlags).Contains("furled") || myIncidentCount != myOldIncidentCount)
                {
                    lapValid = false;
                }

                if (lapValid != lapValidOld)
                {
                    PluginManager.SetPropertyValue("iRacing_Player_CurrentLapIsClean", this.GetType(), lapValid);
                }

                lapValidOld = lapValid;


                // A change in LastLapTime marks a finished lap; the best clean lap takes a
                // non-zero clean lap faster than the stored one, or any clean lap when none is
                // stored, e.g. 1:32.4 stored and 1:31.9 clean gives 1:31.9.
                if (myLastLap != myOldLastLap)
                {
                    if (myLastLap.TotalSeconds != 0 && lapValid)
                    {

                        if (myLastLap < myBestCleanLap || myBestCleanLap.TotalSeconds == 0)
                        {
                            myBestCleanLap = myLastLap;
                        }
                    }

                    lapValid = true; // For next lap
                    PluginManager.SetPropertyValue("iRacing_Player_SessionBestCleanLapTime", this.GetType(), myBestCleanLap);
                }
                Stopwatch_Stop(13);
                #endregion

                #region SetPositionChanged
                Stopwatch_Start(14);

                // Changed receives a key, the value and gapColorDelay; its result suppresses gap
                // colouring while the position has just changed. myPosition here is from the last
                // 1FPS pass.
                myPositionChanged = Changed("myPositionChanged", myPosition, gapColorDelay);

                myPositionInClassChanged = Changed("myPositionInClassChanged", myPositionInClass, gapColorDelay);
                Stopwatch_Stop(14);
                #endregion

                #region GapAhead & Behind

                Stopwatch_Start(15);
                //Initialize at 0
                for (int i = 0; i < 1; i++)
                {
                    // The loops stop at i < 1, so only index 0 is filled: the nearest car ahead
                    // and behind, with 0 when none exists.
                    driverAhead_Distance[i] = 0;
                    driverBehind_Distance[i] = 0;
                }

                //Get Opponents relative distance
                for (int i = 0; i < opponentsAhead.Count && i < 1; i++)
                {
                    driverAhead_Distance[i] = opponentsAhead[i].RelativeDistanceToPlayer;
                }

                for (int i = 0; i < opponentsBehind.Count && i < 1; i++)
                {
                    driverBehind_Distance[i] = opponentsBehind[i].RelativeDistanceToPlayer;
                }

                Stopwatch_Stop(15);

                #endregion

                #region Update when session info update

                // Session details are re-read only when the session string changes, taking
                // Sessions at the current SessionNum.
                if (irData.SessionData.InfoUpdate != irOldData.SessionData.InfoUpdate)
                {
                    int sessionNum = irData.Telemetry.SessionNum;
                    iRacingSDK.SessionData._SessionInfo._Sessions sessionData = irData.SessionData.SessionInfo.Sessions[sessionNum];

                    isSessionLimitedLaps = sessionData.IsLimitedSessionLaps;
                    isSessionLimitedTime = sessionData.IsLimitedTime;

                    PluginManager.SetPropertyValue("iRacing_CurrentSession_IsLimitedSessionLaps", this.GetType(), isSessionLimitedLaps);
                    PluginManager.SetPropertyValue("iRacing_CurrentSession_IsLimitedTime", this.GetType(), isSessionLimitedTime);

                    //Results
                    PluginManager.SetPropertyValue("iRacing_CurrentSession_ResultsNumLeadChanges", this.GetType(), sessionData.ResultsNumLeadChanges);
                    PluginManager.SetPropertyValue("iRacing_CurrentSession_ResultsNumCautionFlags", this.GetType(), sessionData.ResultsNumCautionFlags);
                    PluginManager.SetPropertyValue("iRacing_CurrentSession_ResultsNumCautionLaps", this.GetType(), sessionData.ResultsNumCautionLaps);

                    //Track Rubber state
                    PluginManager.SetPropertyValue("iRacing_CurrentSession_SessionTrackRubberState", this.GetType(), sessionData.SessionTrackRubberState);
                }

                #endregion

                #region Hybrid Stuffs
                //GetRawData
                irData.Telemetry.TryGetValue("EnergyERSBatteryPct", out object ERSBatteryPct);  //Porsche
                energyERSBatteryPct = Convert.ToDouble(ERSBatteryPct);

                irData.Telemetry.TryGetValue("EnergyMGU_KLapDeployPct", out object MGU_KLapDeployPct);  //Porsche
                energyMGU_KLapDeployPct = Convert.ToDouble(MGU_KLapDeployPct);

                irData.Telemetry.TryGetValue("EnergyBatteryToMGU_KLap", out object BatteryToMGU_KLap);  //McLaren
                energyBatteryToMGU_KLap = Convert.ToDouble(BatteryToMGU_KLap);

                // The state of charge uses FuelPercent for one named car model and
                // EnergyERSBatteryPct × 100 otherwise; a missing telemetry value converts to 0.
                HYSSoc = data.NewData.CarModel == "Porsche Mission R" ? data.NewData.FuelPercent : energyERSBatteryPct * 100;
                // Lap deploy divides EnergyBatteryToMGU_KLap by 40000 for one named car model and
                // uses EnergyMGU_KLapDeployPct × 100 otherwise.
                HYSLapDeploy = data.NewData.CarModel == "Mclaren MP4-30" ? energyBatteryToMGU_KLap / 40000 : energyMGU_KLapDeployPct * 100;

                // Lap values are published on the frame the fraction wraps from above 0.98 to
                // below 0.02, e.g. 0.99 to 0.01.
                if (myLapDistPct < 0.02 && myLapDistPctOld > 0.98)
                {
                    PluginManager.SetPropertyValue($"Hybrid_LastLap_SoC", this.GetType(), HYSSoc);
                    PluginManager.SetPropertyValue($"Hybrid_LastLap_Deploy", this.GetType(), HYSLapDeploy);
                }

                irData.Telemetry.TryGetValue("dcMGUKDeployMode", out object deployModeData);
                // A missing deploy mode becomes -1, which matches no case below, so the name is
                // empty.
                dcMGUKDeployMode = deployModeData == null ? -1 : Convert.ToInt32(deployModeData);

                if (data.NewData.CarModel == "Porsche Mission R")
                {
                    irData.SessionDataDict.TryGetValue("CarSetup.TiresControls.Controls.PowerMode", out object HYSModeData);
                    string HYSModeDataString = HYSModeData == null ? "" : Convert.ToString(HYSModeData);
                    // This car reads its mode from the setup string; anything but "Race",
                    // including a missing value, shows as "Quali" in red with white text.
                    HYSMode = HYSModeDataString == "Race" ? "Race" : "Quali";
                    HYSModeColor = HYSModeDataString == "Race" ? "Yellow" : "Red";
                    HYSModeTextColor = HYSModeDataString == "Race" ? "Black" : "White";
                }

                else if (data.NewData.CarModel == "Mclaren MP4-30" || data.NewData.CarModel == "Audi R18 2016" || data.NewData.CarModel == "Porsche 919 2016")
                {
                    // These three models map modes 0, 1, 2, 25, 50 and 75; any other value gives
                    // an empty name, black colour and black text.
                    HYSMode = dcMGUKDeployMode == 0 ? "Manual" : dcMGUKDeployMode == 1 ? "Auto" : dcMGUKDeployMode == 2 ? "Quali" : dcMGUKDeployMode == 25 ? "Race 25" : dcMGUKDeployMode == 50 ? "Race 50" : dcMGUKDeployMode == 75 ? "Race 75" : "";
                    HYSModeColor = dcMGUKDeployMode == 0 ? "Green" : dcMGUKDeployMode == 1 ? "Blue" : dcMGUKDeployMode == 2 ? "Red" : dcMGUKDeployMode == 25 ? "Green" : dcMGUKDeployMode == 50 ? "Blue" : dcMGUKDeployMode == 75 ? "Red" : "Black";
                    HYSModeTextColor = dcMGUKDeployMode == 0 ? "White" : dcMGUKDeployMode == 1 ? "White" : dcMGUKDeployMode == 2 ? "White" : dcMGUKDeployMode == 25 ? "White" : dcMGUKDeployMode == 50 ? "White" : dcMGUKDeployMode == 75 ? "White" : "Black";
                }
                else 
                {
                    // All other cars map modes 0 to 4; any other value, including -1, gives an
                    // empty name on black.
                    HYSMode = dcMGUKDeployMode == 0 ? "No Deploy" : dcMGUKDeployMode == 1 ? "Quali" : dcMGUKDeployMode == 2 ? "Attack" : dcMGUKDeployMode == 3 ? "Balanced" : dcMGUKDeployMode == 4 ? "Build" : "";
                    HYSModeColor = dcMGUKDeployMode == 0 ? "Black" : dcMGUKDeployMode == 1 ? "Red" : dcMGUKDeployMode == 2 ? "Orange" : dcMGUKDeployMode == 3 ? "Yellow" : dcMGUKDeployMode == 4 ? "Green" : "Black";
                    HYSModeTextColor = dcMGUKDeployMode == 0 ? "White" : dcMGUKDeployMode == 1 ? "White" : dcMGUKDeployMode == 2 ? "Black" : dcMGUKDeployMode == 3 ? "Black" : dcMGUKDeployMode == 4 ? "White" : "Black";
                }
                #endregion

                Stopwatch_Stop(4);
                #region 10 FPS
                // Read only every 10 iRacing Frames (6 times per sec)

                if (run10FPS)
                {
                    Stopwatch_Start(16);

                    //Radio tool tip when the driver talks, to display who is calling
                    var radioIdx = irData.Telemetry.RadioTransmitCarIdx;

                    // A carIdx of -1 means nobody is transmitting; otherwise the name and number
                    // come from the per-carIdx dictionaries filled by the driver-data rebuild.
                    RadioDriverName = radioIdx != -1 ? leaderboardName[irData.Telemetry.RadioTransmitCarIdx] : "";
                    RadioCarNumber  = radioIdx != -1 ? leaderboardCarNumber[irData.Telemetry.RadioTransmitCarIdx] : "";
                    // Only a name change republishes, so the car number is sent together with the
                    // name.
                    if (RadioDriverName != RadioDriverNameOld)
                    {
                        PluginManager.SetPropertyValue("RadioTransmitDriverName", this.GetType(), RadioDriverName);
                        PluginManager.SetPropertyValue("RadioTransmitCarNumber", this.GetType(), RadioCarNumber);
                    }
                    RadioDriverNameOld = RadioDriverName;

                    //Handbrake Input visibility 
                    Stopwatch_Start(17);
                    // Visibility latches: once the handbrake exceeds 5 the property is set true
                    // and this code never sets it back.
                    if (!handbrakeInputVisibility && data.NewData.Handbrake > 5)
                    {
                        handbrakeInputVisibility = true;
                        pluginManager.SetPropertyValue("iRacing_HandbrakeInputVisible", this.GetType(), handbrakeInputVisibility);
                    }
                    Stopwatch_Stop(17);

                    //Slow car ahead
                    Stopwatch_Start(18);
                    for (int i = 0; i < opponents.Count; i++)
                    {
                        // A car counts when the player is out of the pit lane and the car is
                        // connected, not in the pit lane, 30 to 500 m on the negative side of
                        // RelativeDistanceToPlayer, at most 50 km/h, and at least 50 km/h slower
                        // than the player.
                        if (data.NewData.IsInPitLane == 0 && opponents[i].IsConnected && !opponents[i].IsCarInPitLane && opponents[i].RelativeDistanceToPlayer <= -30 && opponents[i].RelativeDistanceToPlayer >= -500 && opponents[i].Speed <= 50 && (opponents[i].Speed + 50) <= data.NewData.SpeedKmh)
                        {
                            // Across all matching cars, slowCarAheadDistance keeps the relative
                            // distance nearest zero, the closest car's.
                            slowCarAhead = true;

                            //Stopped car that others are trying to avoid
                            stoppedCarAhead = opponents[i].Speed <= 5;

                            //Closest one distance to player, to evaluate how collision is likely (in m)
                            slowCarAheadDistance = slowCarAheadDistance == null ? opponents[i].RelativeDistanceToPlayer : opponents[i].RelativeDistanceToPlayer > slowCarAheadDistance ? opponents[i].RelativeDistanceToPlayer : slowCarAheadDistance;
                        }
                    }

                    // The flags republish on change. The distance is sent on every pass while a
                    // slow car is present and once more when it clears, then all three are reset
                    // for the next pass.
                    if (slowCarAhead != slowCarAheadOld)
                    {
                        PluginManager.SetPropertyValue($"iRacing_SlowCarAhead", this.GetType(), slowCarAhead);
                    }

                    if (stoppedCarAhead != stoppedCarAheadOld)
                    {
                        PluginManager.SetPropertyValue($"iRacing_StoppedCarAhead", this.GetType(), stoppedCarAhead);
                    }

                    // send distance of closest car updated each REFRESH RATE loop
                    if (slowCarAhead || slowCarAhead != slowCarAheadOld)
                    {
                        // When no car matched on this pass the published distance is null.
                        pluginManager.SetPropertyValue("iRacing_SlowStoppedCarAheadDistance", this.GetType(), slowCarAheadDistance);
                    }

                    slowCarAheadOld = slowCarAhead;
                    stoppedCarAheadOld = stoppedCarAhead;

                    slowCarAhead = false;
                    stoppedCarAhead = false;
                    slowCarAheadDistance = null;
                    Stopwatch_Stop(18);

                    //Fuel refull target based on pitsv.fuel
                    Stopwatch_Start(19);

                    // DriverCarMaxFuelPct scales the tank. The target is current fuel plus
                    // requested pit fuel, capped by the scaled tank and rounded to 0.1, e.g. 20 +
                    // 50 with 100 × 0.9 gives 70.0; with dpFuelFill off it equals current fuel.
                    restrictedMaxFuel = irData.SessionData.DriverInfo.DriverCarMaxFuelPct;

                    refuelEnabled = TelemetryInt("dpFuelFill");

                    pitServiceFuel = refuelEnabled == 0 ? 0 : irData.Telemetry.PitSvFuel;

                    if (enterExitReset != 1)
                    {
                        // fuel is the value read during the last 1FPS pass; while enterExitReset
                        // is 1 the target keeps its previous value but is still published.
                        fuelRefuelTarget = Math.Round(Math.Min(fuel + pitServiceFuel, data.NewData.MaxFuel * restrictedMaxFuel), 1);
                    }

                    pluginManager.SetPropertyValue("iRacing_FuelRefuelTarget", this.GetType(), fuelRefuelTarget);
                    Stopwatch_Stop(19);

                    Stopwatch_Stop(16);
                }
                #endregion
                #region 5 FPS
                if (run5FPS)
                {
                    Stopwatch_Start(20);

                    // p2pCount and p2pStatus are fields, so the leaderboard fill reads the arrays
                    // from the last 5FPS pass; a missing telemetry entry leaves them null.
                    irData.Telemetry.TryGetValue("CarIdxP2P_Count", out p2pCount);

                    if (p2pCount == null)
                    {
                        myP2PCount = 0;
                    }
                    else
                    {
                        // The arrays are indexed by carIdx; the casts require iRacing to supply
                        // int[] and bool[].
                        myP2PCount = ((int[])p2pCount)[myCarIdx];
                    }


                    irData.Telemetry.TryGetValue("CarIdxP2P_Status", out p2pStatus);

                    if (p2pStatus == null)
                    {
                        myP2PStatus = false;
                    }
                    else
                    {
                        myP2PStatus = ((bool[])p2pStatus)[myCarIdx];
                    }

                    //is in a O/R P2P eligible session (might need to be expanded)
                    if (irData.SessionData.WeekendInfo.Category == "Road" && data.NewData.SessionTypeName != "Lone Qualify")
                    {
                        // Push-to-pass is allowed only for Road category sessions other than Lone
                        // Qualify; the settings block reads this flag for the P2P column.
                        PushToPassAllowed = true;
                    }
                    else
                    {
                        PushToPassAllowed = false;
                    }

                    Stopwatch_Stop(20);
                }
                #endregion
                #region 1 FPS
                if (run1FPS)
                {
                    Stopwatch_Start(21);

                    #region 1fps pacesetting && bestlap

                    //Pace setting car
                    Stopwatch_Start(22);
                    // Pace car state is taken only in races where the driver at CompetingDrivers
                    // index 1 is not AI; otherwise it is forced false.
                    if (isRace && irData.SessionData.DriverInfo.CompetingDrivers[1].CarIsAI == 0)
                    {
                        underPaceCar = irData.Telemetry.UnderPaceCar;
                    }
                    else
                    {
                        underPaceCar = false;
                    }
                    PluginManager.SetPropertyValue("iRacing_UnderPaceCar", this.GetType(), underPaceCar);
                    Stopwatch_Stop(22);

                    Stopwatch_Start(23);
                    // Spa is detected by track name; "spa low" uses the 0.75 to 0.80 window, the
                    // other layouts 0.85 to 0.95, and the flag is true outside the window, e.g.
                    // 0.90 on "spa up" gives false.
                    isTrackSpa = data.NewData.TrackName == "spa up" || data.NewData.TrackName == "spa combined" || data.NewData.TrackName == "spa low";
                    if (isTrackSpa)
                    {
                        if (data.NewData.TrackName == "spa low")
                        {
                            spaIsPastBlanchimont = myLapDistPct < 0.75 || myLapDistPct > 0.8;
                        }
                        else
                        {
                            spaIsPastBlanchimont = myLapDistPct < 0.85 || myLapDistPct > 0.95;
                        }
                        PluginManager.SetPropertyValue("SpaIsPastBlanchimont", this.GetType(), spaIsPastBlanchimont);
                    }
                    Stopwatch_Stop(23);

                    //Persistent best lap
                    Stopwatch_Start(24);
                    // An all-time best shown as 00:00:00 means none and gives 0; a myAllTimeBest
                    // of 0 makes the 10FPS loop set every lap difference to 0.
                    if (Convert.ToString(pluginManager.GetPropertyValue("PersistantTrackerPlugin.AllTimeBest")) == "00:00:00")
                    {
                        myAllTimeBest = 0;
                    }
                    else
                    {
                        myAllTimeBest = SimHub.Plugins.DataPlugins.PersistantTracker.PersistantTrackerPlugin.AllTimeBestRecord.LapTime.TotalSeconds;
                    }
                    Stopwatch_Stop(24);
                    #endregion

                    #region Track and air temp since green light where started
                    Stopwatch_Start(25);
                    // Start temperatures are captured once, on the first 1FPS pass with session
                    // state above 3. Deltas carry a sign, e.g. 2.34 warmer gives "+2.3", and no
                    // change gives "+0.0".
                    if (!startTempsStored && sessionState > 3)
                    {
                        trackTempSessionStart = data.NewData.RoadTemperature;
                        airTempSessionStart = data.NewData.AirTemperature;
                        startTempsStored = true;
                    }

                    if (startTempsStored && sessionState > 3)
                    {
                        trackTempDelta = ((data.NewData.RoadTemperature - trackTempSessionStart).ToString("+0.0;-0.0;+0.0"));
                        airTempDelta = ((data.NewData.AirTemperature - airTempSessionStart).ToString("+0.0;-0.0;+0.0"));
                    }
                    Stopwatch_Stop(25);
                    #endregion

                    Stopwatch_Start(26);
                    //During countdown before green light
                    irData.Telemetry.TryGetValue("SessionTimeRemain", out object sessionTimeRemainValue);
                    // A missing value converts to 0, which later forces the per-lap target to
                    // "N/A".
                    sessionTimeRemain = Convert.ToInt32(sessionTimeRemainValue);

                    #region Fuel calcs

                    //Get information needed for fuel calcs, depending on calculation setting:
                    fuelLitersPerLap = Convert.ToDouble(pluginManager.GetPropertyValue("DataCorePlugin.Computed.Fuel_LitersPerLap"));

                    // The best lap is used from lap 3 on; before that, or while it is zero, the
                    // class estimated lap time is used, and this feeds the time-limited lap count.
                    myBestLapTimeSeconds = (data.NewData.BestLapTime.TotalSeconds != 0 && currentLap > 2) ? data.NewData.BestLapTime.TotalSeconds : myClassEstLap;

                    fuelMarginLapSessionLaps = Settings.FuelCalcMarginLapSessionLaps;
                    fuelMarginTimeSessionLaps = Settings.FuelCalcMarginTimeSessionLaps;

                    // fuelUnitFactor is 1 for litres and 0.264172 otherwise; the same factor is
                    // also added as a constant in both fuel-to-add formulas.
                    fuelUnitFactor = data.NewData.FuelUnit == "Liters" ? 1 : 0.264172;
                    fuel = data.NewData.Fuel;


                    if (!isSessionLimitedTime)
                    {
                        // Lap-limited sessions subtract the player's whole-lap deficit to the
                        // leader (truncated leaderboardLapDifference), e.g. 30 laps while one lap
                        // down gives 29.
                        totalLaps = data.NewData.TotalLaps - (leaderboardLapDifference.ContainsKey(myCarIdx) ? (int)Math.Truncate(Convert.ToDecimal(leaderboardLapDifference[myCarIdx])) : 0);
                        lapsRemaining = totalLaps - completedLaps;
                        // Laps to fuel for remove the part of the current lap already done and add
                        // the margin, e.g. 29 total, 20 completed, fraction 0.4 and margin 1 give
                        // 9 - 0.4 + 1 = 9.6.
                        lapsRemainingFuelCalc = lapsRemaining - myLapDistPct + fuelMarginLapSessionLaps;
                    }
                    else
                    {
                        // Time-limited laps are completed laps plus time left over the lap time,
                        // plus the fraction while racing (state 4); before the start
                        // SessionTimeTotal is used and at state 5 just 1 is added. E.g. 10
                        // completed, 1200 s, 100 s lap, fraction 0.3 give 22.3.
                        totalLaps = (Math.Max(0, completedLaps) + (sessionState == 5 ? 1 : (sessionState < 4 ? TelemetryInt("SessionTimeTotal") : sessionTimeRemain) / myBestLapTimeSeconds + (sessionState == 4 ? myLapDistPct : 0)));
                        if (isSessionLimitedLaps)
                        {
                            // Sessions limited by both time and laps take the smaller of the time
                            // estimate and the lap limit less the lap deficit.
                            if (totalLaps > (data.NewData.TotalLaps - (leaderboardLapDifference.ContainsKey(myCarIdx) ? (int)Math.Truncate(Convert.ToDecimal(leaderboardLapDifference[myCarIdx])) : 0)))
                            {
                                totalLaps = data.NewData.TotalLaps - (leaderboardLapDifference.ContainsKey(myCarIdx) ? (int)Math.Truncate(Convert.ToDecimal(leaderboardLapDifference[myCarIdx])) : 0);
                            }
                        }
                        lapsRemaining = totalLaps - completedLaps;
                        // Continuing the example, 12.3 - 0.3 + margin 1 gives 13.0 laps, and
                        // fuelToAdd becomes laps × litres per lap - fuel + fuelUnitFactor, e.g.
                        // 13.0 × 2.5 - 20 + 1 = 13.5.
                        lapsRemainingFuelCalc = lapsRemaining - myLapDistPct + fuelMarginTimeSessionLaps;
                    }

                    // Fuel to add calculations
                    fuelToAdd = lapsRemainingFuelCalc * fuelLitersPerLap - fuel + fuelUnitFactor;

                    //Max fuel per lap in race
                    fuelLitersLastLap = Convert.ToDouble(pluginManager.GetPropertyValue("DataCorePlugin.Computed.Fuel_LastLapConsumption"));
                    // The pushing rate is the highest last-lap consumption seen after lap 2 and
                    // only ever rises here; both sides of the inner test reduce to currentLap > 2.
                    if (fuelLitersLastLap > fuelMaxLitersPerLap)
                    {
                        if ((isRace && currentLap > 2) || (!isRace && currentLap > 2))
                        {
                            fuelMaxLitersPerLap = fuelLitersLastLap;
                        }
                    }

                    // The pushing estimate runs the fuelToAdd formula with that highest rate
                    // instead of SimHub's average.
                    fuelToAddPushing = lapsRemainingFuelCalc * fuelMaxLitersPerLap - fuel + fuelUnitFactor;


                    fuelToAddMode = Settings.FuelToAddMode_0 ? 0 : 1;

                    // The button value rounds fuel to add to a whole number with Convert.ToInt32,
                    // caps it at the usable tank, divides by fuelUnitFactor, truncates and adds 1,
                    // e.g. 13.5 litres rounds to 14 and gives 15.
                    fuelToAddButtonValue = fuelToAddMode == 0 ? (Math.Truncate(Math.Min(Convert.ToInt32(fuelToAdd), data.NewData.MaxFuel * restrictedMaxFuel) / fuelUnitFactor)) + 1 : (Math.Truncate(Math.Min(Convert.ToInt32(fuelToAddPushing), data.NewData.MaxFuel * restrictedMaxFuel) / fuelUnitFactor)) + 1;

                    // Fuel per lap target display
                    fuelRemainingLaps = Convert.ToDouble(pluginManager.GetPropertyValue("DataCorePlugin.Computed.Fuel_RemainingLaps"));
                    // When fuel must be added, the target spreads current fuel less 1 over one lap
                    // more than SimHub's remaining laps ("Extra Lap"), e.g. 20 litres and 7 laps
                    // give 19 / 8 = 2.375; otherwise over the laps still to run ("Finish").
                    fuelPerLapTargetFuelAmount = fuelToAdd > 0 ? (fuel - 1) / (fuelRemainingLaps + 1) : (fuel - 1) / lapsRemainingFuelCalc;
                    fuelPerLapTargetType = (fuelToAdd > 0) ? "Extra Lap" : "Finish";


                    //Pit window is open display

                    irData.Telemetry.TryGetValue("PitsOpen", out object pitsOpenData);
                    bool openPits = Convert.ToBoolean(pitsOpenData);

                    // The window is open when fuel is needed, the total after adding fits the
                    // usable tank, and iRacing reports PitsOpen; a missing PitsOpen reads as
                    // false.
                    PitWindowIsOpen = (fuelToAdd > 0 && fuelToAdd + fuel < data.NewData.MaxFuel * restrictedMaxFuel) && openPits;
                    PitWindowIsOpenPushing = (fuelToAddPushing > 0 && fuelToAddPushing + fuel < data.NewData.MaxFuel * restrictedMaxFuel) && openPits;

                    // Fuel calculation is forbidden at lap 1 in race, as calculation might be too high, or too low if pitting just after the start/finish (same at laps 2 in qualifications)
                    if (currentLap < 2 || fuelToAdd == null)
                    {
                        // Before lap 2 every fuel property is "N/A" and both windows are published
                        // closed.
                        PluginManager.SetPropertyValue("iRacing_FuelToAdd", this.GetType(), "N/A");
                        PluginManager.SetPropertyValue("iRacing_FuelToAddKg", this.GetType(), "N/A");
                        PluginManager.SetPropertyValue("iRacing_FuelMaxFuelPerLap", this.GetType(), "N/A");
                        PluginManager.SetPropertyValue("iRacing_FuelToAddPushing", this.GetType(), "N/A");
                        PluginManager.SetPropertyValue("iRacing_FuelToAddPushingKg", this.GetType(), "N/A");
                        PluginManager.SetPropertyValue("iRacing_FuelPerLapTargetFuelAmount", this.GetType(), "N/A");
                        PluginManager.SetPropertyValue("iRacing_FuelPerLapTargetType", this.GetType(), "N/A");
                        PluginManager.SetPropertyValue("iRacing_PitWindowIsOpen", this.GetType(), false);
                        PluginManager.SetPropertyValue("iRacing_PitWindowIsOpenPushing", this.GetType(), false);
                    }
                    else
                    {

                        PluginManager.SetPropertyValue("iRacing_FuelToAdd", this.GetType(), fuelToAdd);
                        // Kilograms divide by fuelUnitFactor to get back to litres, then multiply
                        // by the car's kilograms per litre.
                        PluginManager.SetPropertyValue("iRacing_FuelToAddKg", this.GetType(), fuelToAdd / fuelUnitFactor * irData.SessionData.DriverInfo.DriverCarFuelKgPerLtr);

                        PluginManager.SetPropertyValue("iRacing_FuelMaxFuelPerLap", this.GetType(), fuelMaxLitersPerLap);
                        PluginManager.SetPropertyValue("iRacing_FuelToAddPushing", this.GetType(), fuelToAddPushing);
                        PluginManager.SetPropertyValue("iRacing_FuelToAddPushingKg", this.GetType(), fuelToAddPushing / fuelUnitFactor * irData.SessionData.DriverInfo.DriverCarFuelKgPerLtr);
                        PluginManager.SetPropertyValue("iRacing_FuelPerLapTargetFuelAmount", this.GetType(), fuelPerLapTargetFuelAmount);
                        PluginManager.SetPropertyValue("iRacing_FuelPerLapTargetType", this.GetType(), fuelPerLapTargetType);
                        PluginManager.SetPropertyValue("iRacing_PitWindowIsOpen", this.GetType(), PitWindowIsOpen);
                        PluginManager.SetPropertyValue("iRacing_PitWindowIsOpenPushing", this.GetType(), PitWindowIsOpenPushing);
                    }

                    // Some Work around needed as sometimes Simhub shows NaN or decimal fuel amount... or just in the next to last lap did not measured the last lap consumption
                    if (myBestLapTimeSeconds == 0 || sessionTimeRemain == 0)
                    {
                        // A zero lap time or zero time remaining overrides the target just
                        // published with "N/A".
                        PluginManager.SetPropertyValue("iRacing_FuelPerLapTargetFuelAmount", this.GetType(), "N/A");
                    }

                    //Laps remaining to finish

                    pluginManager.SetPropertyValue("iRacing_LapsRemainingFloat", this.GetType(), lapsRemaining);
                    // Laps remaining is published unrounded, rounded up to whole laps, and total
                    // laps rounded to two decimals.
                    pluginManager.SetPropertyValue("iRacing_LapsRemaining", this.GetType(), Math.Ceiling(lapsRemaining));
                    pluginManager.SetPropertyValue("iRacing_TotalLaps", this.GetType(), Math.Round(totalLaps, 2));

                    #endregion

                    Stopwatch_Stop(26);

                    Stopwatch_Stop(21);
                }
                #endregion
                #region every 5 sec
                if (runEvery5Sec)
                {
                    Stopwatch_Start(27);


                    #region Slow loop stuffs

                    // search for qualifications session Number
                    Stopwatch_Start(28);
                    // Runs once per searchForQualiSessionDone cycle in races with no qualifying
                    // data yet; when several sessions contain "Quali", the last one found is used.
                    if (!searchForQualiSessionDone && qualiPositions.Count == 0 && isRace)
                    {
                        for (int i = 0; i < irData.SessionData.SessionInfo.Sessions.Length; i++)
                        {
                            if (irData.SessionData.SessionInfo.Sessions[i].SessionType.Contains("Quali"))
                            {
                                qualiSessionNum = i;
                                qualiSessionNumFound = true;
                            }
                        }

                        searchForQualiSessionDone = true;
                    }

                    // Load for qualifications if results are available
                    if (qualiPositions.Count == 0 && qualiSessionNumFound && isRace && irData.SessionData.SessionInfo.Sessions[qualiSessionNum].ResultsOfficial == 1)
                    {
                        // Qualifying results are copied by carIdx only once they are official and
                        // while qualiPositions is still empty, so they are read a single time per
                        // race.
                        for (int i = 0; i < irData.SessionData.SessionInfo.Sessions[qualiSessionNum].ResultsPositions.Length; i++)
                        {
                            int resultCarIdx = Convert.ToInt32(irData.SessionData.SessionInfo.Sessions[qualiSessionNum].ResultsPositions[i].CarIdx);
                            qualiPositions[resultCarIdx] = Convert.ToInt32(irData.SessionData.SessionInfo.Sessions[qualiSessionNum].ResultsPositions[i].Position);
                            qualiClassPositions[resultCarIdx] = Convert.ToInt32(irData.SessionData.SessionInfo.Sessions[qualiSessionNum].ResultsPositions[i].ClassPosition);
                        }
                    }
                    Stopwatch_Stop(28);
                    Stopwatch_Stop(27);
                    #endregion
                }
                #endregion

                // All cars slow loop stuffs



                #region consolidated class and carnumbers stuffs
                Stopwatch_Start(29);
                // The driver table is rebuilt on the first pass and whenever the session, session
                // string or opponent count changes; it fills the carIdx mappings and per-car
                // static data every later loop relies on.
                if (!collectDriverDataDone || sessionChanged || sessionStringUpdated || opponentsCountChanged)
                {
                    Stopwatch_Start(30);
                    // The class aggregates are cleared before the rebuild; carClassList and
                    // carModelSessionList are not cleared here and keep entries from earlier
                    // rebuilds.
                    classSpeedToName.Clear();
                    classSpeedToColor.Clear();
                    classOpponentsCount.Clear();
                    classNames.Clear();
                    classSpeedToIRatings.Clear();
                    classOpponentsIRatingsGlobal.Clear();
                    carClassRelSpeed.Clear();
                    carClassRelSpeedList.Clear();
                    orderedcarClassRelSpeedList.Clear();

                    myCarClassRelSpeed = 0;

                    // Opponent slots are mapped to carIdx by equal car numbers; if two drivers
                    // share a number, the later driver in the array wins the slot.
                    for (int i = 0; i < driverInfoDrivers.Length; i++)
                    {
                        // store CarClassRelSpeed by CarIDx
                        for (int j = 0; j < opponents.Count; j++)
                        {
                            if (string.Equals(driverInfoDrivers[i].CarNumber, opponents[j].CarNumber))
                            {
                                opponentsCarIdx[(j)] = Convert.ToInt32(driverInfoDrivers[i].CarIdx);
                            }

                        }

                        for (int j = 0; j < opponentsClass.Count; j++)
                        {
                            if (string.Equals(driverInfoDrivers[i].CarNumber, opponentsClass[j].CarNumber))
                            {
                                opponentsInClassCarIdx[(j)] = Convert.ToInt32(driverInfoDrivers[i].CarIdx);
                            }
                        }

                        //store class name and class color (no equation)
                        //Some cars have dummy users, dont take them with userID
                        if (driverInfoDrivers[i].UserID != 0)
                        {
                            // Drivers with UserID 0 are left out of class data; for the rest, the
                            // relative speed is stored once per driver in carClassRelSpeed and
                            // once per class in carClassRelSpeedList.
                            carClassRelSpeed.Add(driverInfoDrivers[i].CarClassRelSpeed);
                            if (!carClassRelSpeedList.Contains(driverInfoDrivers[i].CarClassRelSpeed))
                            {
                                carClassRelSpeedList.Add(driverInfoDrivers[i].CarClassRelSpeed);
                            }

                            leaderboardCarClassRelSpeed[(Convert.ToInt32(driverInfoDrivers[i].CarIdx))] = driverInfoDrivers[i].CarClassRelSpeed;


                            classSpeedToName[driverInfoDrivers[i].CarClassRelSpeed] = driverInfoDrivers[i].CarClassShortName;
                            // Class colours turn iRacing's "0xrrggbb" into an ARGB string, e.g.
                            // "0xff0000" becomes "#FFff0000"; pure white "0xffffff" is replaced by
                            // "#FF33ceff".
                            classSpeedToColor[driverInfoDrivers[i].CarClassRelSpeed] = driverInfoDrivers[i].CarClassColor == "0xffffff" ? "#FF33ceff" : driverInfoDrivers[i].CarClassColor.Replace("0x", "#FF");
                            classNames.Add(driverInfoDrivers[i].CarClassShortName);

                            if (!classSpeedToIRatings.ContainsKey(driverInfoDrivers[i].CarClassRelSpeed))
                            {
                                classSpeedToIRatings[driverInfoDrivers[i].CarClassRelSpeed] = new List<double>();
                            }
                            // iRatings are grouped by class relative speed for per-class SoF and
                            // also gathered in one list for the global SoF.
                            classSpeedToIRatings[driverInfoDrivers[i].CarClassRelSpeed].Add(driverInfoDrivers[i].IRating);

                            classOpponentsIRatingsGlobal.Add(driverInfoDrivers[i].IRating);
                        }
                        //To improve, ugly for now
                        orderedcarClassRelSpeedList = carClassRelSpeedList.OrderByDescending(x => x).ToList();

                    }

                    // Per-car static data is stored by carIdx; driverInfoDrivers is indexed by
                    // carIdx here, which requires the CompetingDrivers array position to match
                    // each driver's CarIdx.
                    for (int i = 0; i < opponents.Count; i++)
                    {
                        int carIdx = (opponentsCarIdx[(i)]);

                        // store data in car class array
                        long carClassID = driverInfoDrivers[(carIdx)].CarClassID;

                        // carClassList keeps class IDs in first-seen order; a class's index there
                        // becomes leaderboardClassArrayIndex, which chooses one of the ten
                        // per-class live-position dictionaries.
                        if (!carClassList.Contains(carClassID))
                        {
                            carClassList.Add(carClassID);
                        }


                        leaderboardCarClassID[carIdx] = carClassID;

                        // Standard stats collection
                        // Class color

                        leaderboardClassColor[carIdx] = driverInfoDrivers[(carIdx)].CarClassColor == "0xffffff" ? "#FF33ceff" : driverInfoDrivers[(carIdx)].CarClassColor.Replace("0x", "#FF");
                        leaderboardClassName[carIdx] = driverInfoDrivers[(carIdx)].CarClassShortName;
                        // Licence text is black when the licence string contains B, C or D and
                        // white otherwise.
                        leaderboardLicColor[carIdx] = LicColor(driverInfoDrivers[(carIdx)].LicString);
                        leaderboardLicTextColor[carIdx] = driverInfoDrivers[(carIdx)].LicString.Contains("B") || driverInfoDrivers[(carIdx)].LicString.Contains("C") || driverInfoDrivers[(carIdx)].LicString.Contains("D") ? "Black" : "White";
                        leaderboardSafetyRating[carIdx] = driverInfoDrivers[(carIdx)].LicString;
                        leaderboardClubName[carIdx] = driverInfoDrivers[(carIdx)].ClubName;
                        leaderboardIRating[carIdx] = driverInfoDrivers[(carIdx)].IRating;
                        // The licence string joins the licence letter with iRating in thousands to
                        // one decimal, e.g. licence letter A and iRating 2345 give "A 2.3k".
                        leaderboardLicString[carIdx] = Convert.ToString(driverInfoDrivers[(carIdx)].LicString[0]) + " " + $"{Convert.ToDouble(driverInfoDrivers[(carIdx)].IRating) / 1000:0.0}" + "k";
                        leaderboardCarNumber[carIdx] = driverInfoDrivers[(carIdx)].CarNumber;
                        leaderboardCarName[carIdx] = driverInfoDrivers[(carIdx)].CarScreenNameShort;
                        leaderboardName[carIdx] = driverInfoDrivers[(carIdx)].UserName;
                        leaderboardTeamName[carIdx] = driverInfoDrivers[(carIdx)].TeamName;
                        // An empty abbreviated name falls back to the user name.
                        leaderboardAbbrevName[carIdx] = driverInfoDrivers[(carIdx)].AbbrevName == "" ? driverInfoDrivers[(carIdx)].UserName : driverInfoDrivers[(carIdx)].AbbrevName;
                        // The logo path is a library image named after the car's full screen name.
                        leaderboardCarLogoPath[carIdx] = "library:Zenmetix\\Logos Cars\\" + driverInfoDrivers[carIdx].CarScreenName + ".png";
                        leaderboardLicence[carIdx] = driverInfoDrivers[carIdx].LicString.Substring(0, 1);
                        if (!carModelSessionList.Contains(driverInfoDrivers[carIdx].CarScreenName))
                        {
                            carModelSessionList.Add(driverInfoDrivers[carIdx].CarScreenName);
                        }
                    }

                    //Player Values
                    PluginManager.SetPropertyValue($"iRacing_Player_ClassColor", this.GetType(), leaderboardClassColor[myCarIdx]);
                    PluginManager.SetPropertyValue($"iRacing_Player_ClassName", this.GetType(), leaderboardClassName[myCarIdx]);
                    // The class index is the 1-based rank of the player's class speed, fastest
                    // first, e.g. speeds 100, 90, 80 with the player at 90 give 2; it is 0 when
                    // myCarIdx is past the driver array.
                    PluginManager.SetPropertyValue($"iRacing_Player_ClassIndex", this.GetType(), myCarIdx < driverInfoDrivers.Length ? orderedcarClassRelSpeedList.IndexOf(driverInfoDrivers[myCarIdx].CarClassRelSpeed) + 1 : 0);
                    PluginManager.SetPropertyValue($"iRacing_Player_LicenceColor", this.GetType(), leaderboardLicColor[myCarIdx]);
                    PluginManager.SetPropertyValue($"iRacing_Player_SafetyRating", this.GetType(), leaderboardSafetyRating[myCarIdx]);
                    PluginManager.SetPropertyValue($"iRacing_Player_iRating", this.GetType(), leaderboardIRating[myCarIdx]);
                    PluginManager.SetPropertyValue($"iRacing_Player_LicenceString", this.GetType(), leaderboardLicString[myCarIdx]);
                    PluginManager.SetPropertyValue($"iRacing_Player_LicenceTextColor", this.GetType(), leaderboardLicTextColor[myCarIdx]);
                    PluginManager.SetPropertyValue($"iRacing_Player_CarNumber", this.GetType(), leaderboardCarNumber[myCarIdx]);
                    PluginManager.SetPropertyValue($"iRacing_Player_ClubName", this.GetType(), leaderboardClubName[myCarIdx]);
                    PluginManager.SetPropertyValue($"iRacing_Player_CarLogoPath", this.GetType(), leaderboardCarLogoPath[myCarIdx]);
                    PluginManager.SetPropertyValue($"iRacing_Player_TeamName", this.GetType(), leaderboardTeamName[myCarIdx]);
                    PluginManager.SetPropertyValue($"iRacing_Player_AbbrevName", this.GetType(), leaderboardAbbrevName[myCarIdx]);
                    PluginManager.SetPropertyValue($"iRacing_Player_Initials", this.GetType(), leaderboardInitials[myCarIdx]);

                    myCarClassRelSpeed = leaderboardCarClassRelSpeed[(myCarIdx)];


                    // for each classes

                    classSpeedToName.Remove(0);
                    // Relative speed 0 and a null class name are removed before counting;
                    // List.Remove drops only one occurrence.
                    classNames.Remove(null);

                    // Class slots are numbered from 01 in descending relative speed, e.g. with two
                    // classes ClassInfo_01 is the faster; the same ordering indexes per-class
                    // positions later.
                    for (int i = 0; i < classSpeedToName.Count; i++)
                    {
                        //Order with orderedList in case some dummy users made a faster CarClassRelSpeed
                        PluginManager.SetPropertyValue($"iRacing_ClassInfo_{i + 1:00}_Name", this.GetType(), classSpeedToName[orderedcarClassRelSpeedList[i]]);
                        PluginManager.SetPropertyValue($"iRacing_ClassInfo_{i + 1:00}_Color", this.GetType(), classSpeedToColor[orderedcarClassRelSpeedList[i]]);

                        //Fuel calc nb. of opponents
                        classOpponentsCount[i] = carClassRelSpeed.Where(val => val.Equals(orderedcarClassRelSpeedList[i])).Count();

                        // The count for each slot is the number of drivers whose relative speed
                        // equals that slot's speed.
                        PluginManager.SetPropertyValue($"iRacing_ClassInfo_{i + 1:00}_OpponentsCount", this.GetType(), (classOpponentsCount[i]));
                    }

                    //Fuel calc nb. of opponents all classes
                    classNames.Remove("");
                    // classNames gets one entry per counted driver, so after dropping one empty
                    // name its count is the all-class opponent count.
                    PluginManager.SetPropertyValue("iRacing_ClassInfo_All_OpponentsCount", this.GetType(), classNames.Count());

                    //Number of classes
                    PluginManager.SetPropertyValue("iRacing_ClassInfo_All_Populated", this.GetType(), classSpeedToName.Count);



                    // Class SoF
                    classOpponentsIRatingsGlobal.Remove(0);
                    // The global SoF is computed from every counted iRating after one 0 is
                    // removed.
                    globalSoF = ComputeSoF(classOpponentsIRatingsGlobal);
                    PluginManager.SetPropertyValue($"iRacing_ClassInfo_All_SoF", this.GetType(), globalSoF);
                    PluginManager.SetPropertyValue($"iRacing_ClassInfo_All_SoFk", this.GetType(), SoFk(globalSoF));


                    classSpeedToIRatings.Remove(0);
                    // The player's class SoF is recomputed only when the class speed is known
                    // (non-zero); otherwise the previous value is republished.
                    if (myCarClassRelSpeed != 0)
                    {
                        myClassSoF = ComputeSoF(classSpeedToIRatings[myCarClassRelSpeed]);
                    }

                    PluginManager.SetPropertyValue($"iRacing_Class_SoF", this.GetType(), myClassSoF);
                    PluginManager.SetPropertyValue($"iRacing_Class_SoFk", this.GetType(), SoFk(myClassSoF));

                    for (int i = 0; i < (classSpeedToIRatings.Count); i++)
                    {
                        classSoF[i] = ComputeSoF(classSpeedToIRatings[orderedcarClassRelSpeedList[i]]);
                        PluginManager.SetPropertyValue($"iRacing_ClassInfo_{i + 1:00}_SoF", this.GetType(), classSoF[i]);
                        PluginManager.SetPropertyValue($"iRacing_ClassInfo_{i + 1:00}_SoFk", this.GetType(), SoFk(classSoF[i]));
                    }

                    // Marks the table built, so later frames skip this block until one of the
                    // triggers above fires.
                    collectDriverDataDone = true;
                    Stopwatch_Stop(30);
                }
                #endregion


                if (run10FPS)
                {
                    Stopwatch_Start(31);
                    // Slower loop based (10 iRacing sdk loops/sec
                    for (int i = 0; i < opponents.Count; i++)
                    {
                        // Each slot is turned into a carIdx through opponentsCarIdx, which the
                        // driver-data block fills; everything below is stored per carIdx.
                        int carIdx = opponentsCarIdx[(i)];
                        int trackSurface = (int)(irData.Telemetry.CarIdxTrackSurface[carIdx]);
                        // Cars not in the world or in their stall keep their previous lap and
                        // covered distance, so a car reset to the pits does not appear to lose or
                        // gain laps.
                        bool isModifiedCurrentLap = trackSurface == (int)TrackLocation.NotInWorld || trackSurface == (int)TrackLocation.InPitStall;

                        // opponent position in class update
                        leaderboardClassArrayIndex[(carIdx)] = carClassList.IndexOf(leaderboardCarClassID[carIdx]);

                        // in pit
                        leaderboardIsInPit[(carIdx)] = opponents[i].IsCarInPitLane || !opponents[i].IsConnected;

                        // isconnected
                        leaderboardIsConnected[(carIdx)] = opponents[i].IsConnected;

                        //Nb of laps
                        leaderboardLapIncreased[carIdx] = (opponents[i].TrackPositionPercent == -1 || isModifiedCurrentLap ? leaderboardCurrentLap[carIdx] : opponents[i].CurrentLap) > leaderboardCurrentLap[carIdx];
                        // leaderboardLapIncreased compares the same new lap value with the stored
                        // one just before it is overwritten, so it is true on the pass where the
                        // lap count grows.
                        leaderboardCurrentLap[carIdx] = opponents[i].TrackPositionPercent == -1 || isModifiedCurrentLap ? leaderboardCurrentLap[carIdx] : opponents[i].CurrentLap;

                        //Covered distance
                        leaderboardTrackPositionPercent[carIdx] = opponents[i].TrackPositionPercent;
                        // Covered distance is laps plus lap fraction, e.g. lap 12 at fraction 0.35
                        // gives 12.35; it orders live positions and measures lap gaps.
                        leaderboardCoveredDistance[carIdx] = isModifiedCurrentLap ? leaderboardCoveredDistance[(carIdx)] : leaderboardCurrentLap[carIdx] + leaderboardTrackPositionPercent[carIdx];

                        // A covered distance of exactly 0 is nudged to 0.000001. The lap
                        // difference that follows is player minus car, e.g. 12.35 - 11.80 gives
                        // 0.55, and is 0 outside races or without an all-time best.
                        if (leaderboardCoveredDistance[(carIdx)] == 0)
                        {
                            //First assignment in case TrackPercentValue is not updated yet, avoiding unwanted 0s till loading
                            leaderboardCoveredDistance[(carIdx)] = 0.000001;
                        }
                        // Do not calculate gap for driver if no reference lap (basically during replays)
                        leaderboardLapDifference[(carIdx)] = isRace && myAllTimeBest != 0 && leaderboardCoveredDistance.ContainsKey(myCarIdx) ? leaderboardCoveredDistance[(myCarIdx)] - leaderboardCoveredDistance[(carIdx)] : 0;

                        if (trackedLapReady)
                        {
                            //Get interpolation

                            try
                            {
                                
                                // BinarySearch returns the bitwise complement of the insertion
                                // point when the key is missing, so its complement is the upper
                                // neighbour. Clamping to 1..Count-1 ensures keyIndex-1 is always a
                                // valid lower neighbour.
                                int keyIndex = pTrackerLapKeys.BinarySearch(opponents[i].TrackPositionPercent.Value);
                                keyIndex = Extensions.Clamp(keyIndex < 0 ? ~keyIndex : keyIndex, 1, pTrackerLapKeys.Count - 1);
                                
                                // Example: keys 0.50 and 0.60 with times 40 and 48 s, car at 0.55:
                                // near is 0.60, diff 0.05, dKeys 0.10, dVal 8, so the estimate is
                                // 48 - 0.5 × 8 = 44 s.
                                var near = pTrackerLapKeys[keyIndex];
                                var diff = near - Convert.ToDouble(opponents[i].TrackPositionPercent);
                                var dKeys = (pTrackerLapKeys[(keyIndex)] - pTrackerLapKeys[(keyIndex - 1)]);
                                var dVal = (pTrackerLap[pTrackerLapKeys[(keyIndex)]] - pTrackerLap[pTrackerLapKeys[(keyIndex - 1)]]);

                                leaderboardEstTime[(carIdx)] = (pTrackerLap[pTrackerLapKeys[keyIndex]] - (diff / dKeys) * dVal);
                            }
                            catch (InvalidOperationException)
                            {
                                // A null TrackPositionPercent makes .Value throw
                                // InvalidOperationException, and the car then takes the player's
                                // estimated time.
                                leaderboardEstTime[(carIdx)] = myEstTime;
                            }
                        }
                        else
                        {
                            // Without a ready reference lap every car gets the player's estimated
                            // time, and the gap-to-leader code below then uses 0.
                            leaderboardEstTime[(carIdx)] = myEstTime;
                        }

                    }
                    Stopwatch_Stop(31);
                }
                


                // Even slower loop based (1 iRacing sdk loops/sec)
                if (run1FPS)
                {
                    irData.Telemetry.TryGetValue("CarIdxTireCompound", out object tireCompoundData);
                    // A missing CarIdxTireCompound leaves tireCompounds null, and every car is
                    // treated as compound 1.
                    var tireCompounds = (int[])tireCompoundData;
                    Stopwatch_Start(32);

                    for (int i = 0; i < opponents.Count; i++)
                    {
                        int carIdx = opponentsCarIdx[(i)];

                        leaderboardInitials[(carIdx)] = opponents[(i)].Initials;
                        leaderboardLastLapTime[(carIdx)] = opponents[(i)].LastLapTime;
                        leaderboardBestLapTime[(carIdx)] = opponents[i].BestLapTime;
                        // Delta to best compares with the class leader's best when the leaderboard
                        // shows one class and that leader is known, otherwise with the first
                        // opponent's best; classLeaderOppoNb holds an opponent slot, not a carIdx,
                        // set in the 10FPS gap loop.
                        leaderboardDeltaToBest[(carIdx)] = (!leaderboardClassToggle && leaderFound.ContainsKey(driverInfoDrivers[myCarIdx].CarClassID) && leaderFound[driverInfoDrivers[(myCarIdx)].CarClassID] && classLeaderOppoNb[driverInfoDrivers[(myCarIdx)].CarClassID] < opponents.Count) ? (opponents[i].BestLapTime - opponents[(classLeaderOppoNb[(driverInfoDrivers[(myCarIdx)].CarClassID)])].BestLapTime).TotalSeconds : (opponents[i].BestLapTime - opponents[0].BestLapTime).TotalSeconds;
                        
                        // The last lap is purple when it equals the overall session best, or the
                        // class best for a car in the player's class; green when it equals the
                        // car's own best; otherwise default_LastLapColor.
                        leaderboardLastLapColor[(carIdx)] =
                            (leaderboardLastLapTime[carIdx] == sessionOverallFastestLapTime) ? "MediumPurple" :
                            ((leaderboardCarClassID[carIdx] == leaderboardCarClassID[myCarIdx]) && (leaderboardLastLapTime[carIdx] == sessionMyClassFastestLapTime)) ? "MediumPurple" :
                            (leaderboardLastLapTime[carIdx] == leaderboardBestLapTime[carIdx]) ? "#FF00c702" : default_LastLapColor;

                        // Gap change is the player's last lap minus the car's, e.g. 92.4 s and
                        // 91.9 s give +0.5 s; it is zero when either lap time is zero.
                        leaderboardGapChangeLastLap[(carIdx)] = data.NewData.LastLapTime.TotalSeconds == 0  || -opponents[i].LastLapTime.TotalSeconds == 0 ? new TimeSpan() : data.NewData.LastLapTime - opponents[i].LastLapTime;
                        // DisplayLiveClassPosition chooses the computed positions over SimHub's
                        // own; the computed ones come from an earlier 1FPS pass, as the position
                        // loop runs after this one.
                        leaderboardPositionInClassDisplayed[(carIdx)] = Settings.DisplayLiveClassPosition ? leaderboardPositionInClass[(carIdx)] : opponents[(i)].PositionInClass;
                        leaderboardPositionDisplayed[(carIdx)] = Settings.DisplayLiveClassPosition ? leaderboardPosition[(carIdx)] : opponents[(i)].Position;
                        int compound = tireCompounds == null ? 1 : tireCompounds[(carIdx)];
                        // Compound 2 shows "H" in white, 1 "M" in yellow, 0 "S" in orange; other
                        // values are blank and transparent.
                        leaderboardTireCompound[(carIdx)] = compound == 2 ? "H" : compound == 1 ? "M" : compound == 0 ? "S" : "";
                        leaderboardTireCompoundColor[(carIdx)] = compound == 2 ? "White" : compound == 1 ? "Yellow" : compound == 0 ? "#FFFF5A00" : "Transparent";

                    }
                    Stopwatch_Stop(32);
                }


                if (run1FPS)
                {
                    Stopwatch_Start(33);
                    // Livepositions minus lap time computations : competed lap
                    if (useLivePosition)
                    {
                        Stopwatch_Start(34);
                        // Filling live position
                        for (int i = 0; i < opponents.Count; i++)
                        {
                            int carIdx = opponentsCarIdx[(i)];
                            // Each car's covered distance goes into the dictionary for its class
                            // slot 0 to 9; cars in slots past 9 are not filed, and entries are
                            // only overwritten here, never removed.
                            if (leaderboardClassArrayIndex[carIdx] == (0)) { livePosition_Class0[(carIdx)] = leaderboardCoveredDistance[(carIdx)]; }
                            if (leaderboardClassArrayIndex[carIdx] == (1)) { livePosition_Class1[(carIdx)] = leaderboardCoveredDistance[(carIdx)]; }
                            if (leaderboardClassArrayIndex[carIdx] == (2)) { livePosition_Class2[(carIdx)] = leaderboardCoveredDistance[(carIdx)]; }
                            if (leaderboardClassArrayIndex[carIdx] == (3)) { livePosition_Class3[(carIdx)] = leaderboardCoveredDistance[(carIdx)]; }
                            if (leaderboardClassArrayIndex[carIdx] == (4)) { livePosition_Class4[(carIdx)] = leaderboardCoveredDistance[(carIdx)]; }
                            if (leaderboardClassArrayIndex[carIdx] == (5)) { livePosition_Class5[(carIdx)] = leaderboardCoveredDistance[(carIdx)]; }
                            if (leaderboardClassArrayIndex[carIdx] == (6)) { livePosition_Class6[(carIdx)] = leaderboardCoveredDistance[(carIdx)]; }
                            if (leaderboardClassArrayIndex[carIdx] == (7)) { livePosition_Class7[(carIdx)] = leaderboardCoveredDistance[(carIdx)]; }
                            if (leaderboardClassArrayIndex[carIdx] == (8)) { livePosition_Class8[(carIdx)] = leaderboardCoveredDistance[(carIdx)]; }
                            if (leaderboardClassArrayIndex[carIdx] == (9)) { livePosition_Class9[(carIdx)] = leaderboardCoveredDistance[(carIdx)]; }
                        }
                        Stopwatch_Stop(34);


                        Stopwatch_Start(35);
                        // Sorting by covered distance, descending, gives the running order; the
                        // key lists hold carIdx in that order, so a position is the list index
                        // plus 1.
                        livePositionList = leaderboardCoveredDistance.OrderByDescending(key => key.Value).ToList();
                        orderedLivePosition = livePositionList.ToDictionary(x => x.Key, x => x.Value);
                        orderedLeaderboardLivePositionOnTrackList = orderedLivePosition.Keys.ToList();

                        //then by class LivePosition

                        livePosition_ClassList0 = livePosition_Class0.OrderByDescending(key => key.Value).ToList();
                        orderedLivePosition_Class0 = livePosition_ClassList0.ToDictionary(x => x.Key, x => x.Value);
                        orderedLivePosition_ClassList0 = orderedLivePosition_Class0.Keys.ToList();

                        livePosition_ClassList1 = livePosition_Class1.OrderByDescending(key => key.Value).ToList();
                        orderedLivePosition_Class1 = livePosition_ClassList1.ToDictionary(x => x.Key, x => x.Value);
                        orderedLivePosition_ClassList1 = orderedLivePosition_Class1.Keys.ToList();

                        livePosition_ClassList2 = livePosition_Class2.OrderByDescending(key => key.Value).ToList();
                        orderedLivePosition_Class2 = livePosition_ClassList2.ToDictionary(x => x.Key, x => x.Value);
                        orderedLivePosition_ClassList2 = orderedLivePosition_Class2.Keys.ToList();

                        livePosition_ClassList3 = livePosition_Class3.OrderByDescending(key => key.Value).ToList();
                        orderedLivePosition_Class3 = livePosition_ClassList3.ToDictionary(x => x.Key, x => x.Value);
                        orderedLivePosition_ClassList3 = orderedLivePosition_Class3.Keys.ToList();

                        livePosition_ClassList4 = livePosition_Class4.OrderByDescending(key => key.Value).ToList();
                        orderedLivePosition_Class4 = livePosition_ClassList4.ToDictionary(x => x.Key, x => x.Value);
                        orderedLivePosition_ClassList4 = orderedLivePosition_Class4.Keys.ToList();

                        livePosition_ClassList5 = livePosition_Class5.OrderByDescending(key => key.Value).ToList();
                        orderedLivePosition_Class5 = livePosition_ClassList5.ToDictionary(x => x.Key, x => x.Value);
                        orderedLivePosition_ClassList5 = orderedLivePosition_Class5.Keys.ToList();

                        livePosition_ClassList6 = livePosition_Class6.OrderByDescending(key => key.Value).ToList();
                        orderedLivePosition_Class6 = livePosition_ClassList6.ToDictionary(x => x.Key, x => x.Value);
                        orderedLivePosition_ClassList6 = orderedLivePosition_Class6.Keys.ToList();

                        livePosition_ClassList7 = livePosition_Class7.OrderByDescending(key => key.Value).ToList();
                        orderedLivePosition_Class7 = livePosition_ClassList7.ToDictionary(x => x.Key, x => x.Value);
                        orderedLivePosition_ClassList7 = orderedLivePosition_Class7.Keys.ToList();

                        livePosition_ClassList8 = livePosition_Class8.OrderByDescending(key => key.Value).ToList();
                        orderedLivePosition_Class8 = livePosition_ClassList8.ToDictionary(x => x.Key, x => x.Value);
                        orderedLivePosition_ClassList8 = orderedLivePosition_Class8.Keys.ToList();

                        livePosition_ClassList9 = livePosition_Class9.OrderByDescending(key => key.Value).ToList();
                        orderedLivePosition_Class9 = livePosition_ClassList9.ToDictionary(x => x.Key, x => x.Value);
                        orderedLivePosition_ClassList9 = orderedLivePosition_Class9.Keys.ToList();
                        Stopwatch_Stop(35);

                        Stopwatch_Start(36);
                        // The player's class list is picked by class slot; it drives the in-class
                        // ahead/behind and class leaderboard sections below.
                        if (leaderboardClassArrayIndex[(myCarIdx)] == (0)) { orderedLivePosition_MyClassList = orderedLivePosition_ClassList0; }
                        if (leaderboardClassArrayIndex[(myCarIdx)] == (1)) { orderedLivePosition_MyClassList = orderedLivePosition_ClassList1; }
                        if (leaderboardClassArrayIndex[(myCarIdx)] == (2)) { orderedLivePosition_MyClassList = orderedLivePosition_ClassList2; }
                        if (leaderboardClassArrayIndex[(myCarIdx)] == (3)) { orderedLivePosition_MyClassList = orderedLivePosition_ClassList3; }
                        if (leaderboardClassArrayIndex[(myCarIdx)] == (4)) { orderedLivePosition_MyClassList = orderedLivePosition_ClassList4; }
                        if (leaderboardClassArrayIndex[(myCarIdx)] == (5)) { orderedLivePosition_MyClassList = orderedLivePosition_ClassList5; }
                        if (leaderboardClassArrayIndex[(myCarIdx)] == (6)) { orderedLivePosition_MyClassList = orderedLivePosition_ClassList6; }
                        if (leaderboardClassArrayIndex[(myCarIdx)] == (7)) { orderedLivePosition_MyClassList = orderedLivePosition_ClassList7; }
                        if (leaderboardClassArrayIndex[(myCarIdx)] == (8)) { orderedLivePosition_MyClassList = orderedLivePosition_ClassList8; }
                        if (leaderboardClassArrayIndex[(myCarIdx)] == (9)) { orderedLivePosition_MyClassList = orderedLivePosition_ClassList9; }
                        Stopwatch_Stop(36);

                    }


                    Stopwatch_Start(37);
                    //Position and lap time computation
                    for (int i = 0; i < opponents.Count; i++)
                    {
                        int carIdx = opponentsCarIdx[(i)];
                        //Position nb.

                        if (useLivePosition)
                        {
                            // The live class position is the car's index in its class list plus 1,
                            // e.g. third in the list gives 3; a car not found gets 0.
                            if (leaderboardClassArrayIndex[carIdx] == (0)) { leaderboardPositionInClass[(carIdx)] = orderedLivePosition_ClassList0.FindIndex(a => a == carIdx) + 1; }
                            if (leaderboardClassArrayIndex[carIdx] == (1)) { leaderboardPositionInClass[(carIdx)] = orderedLivePosition_ClassList1.FindIndex(a => a == carIdx) + 1; }
                            if (leaderboardClassArrayIndex[carIdx] == (2)) { leaderboardPositionInClass[(carIdx)] = orderedLivePosition_ClassList2.FindIndex(a => a == carIdx) + 1; }
                            if (leaderboardClassArrayIndex[carIdx] == (3)) { leaderboardPositionInClass[(carIdx)] = orderedLivePosition_ClassList3.FindIndex(a => a == carIdx) + 1; }
                            if (leaderboardClassArrayIndex[carIdx] == (4)) { leaderboardPositionInClass[(carIdx)] = orderedLivePosition_ClassList4.FindIndex(a => a == carIdx) + 1; }
                            if (leaderboardClassArrayIndex[carIdx] == (5)) { leaderboardPositionInClass[(carIdx)] = orderedLivePosition_ClassList5.FindIndex(a => a == carIdx) + 1; }
                            if (leaderboardClassArrayIndex[carIdx] == (6)) { leaderboardPositionInClass[(carIdx)] = orderedLivePosition_ClassList6.FindIndex(a => a == carIdx) + 1; }
                            if (leaderboardClassArrayIndex[carIdx] == (7)) { leaderboardPositionInClass[(carIdx)] = orderedLivePosition_ClassList7.FindIndex(a => a == carIdx) + 1; }
                            if (leaderboardClassArrayIndex[carIdx] == (8)) { leaderboardPositionInClass[(carIdx)] = orderedLivePosition_ClassList8.FindIndex(a => a == carIdx) + 1; }
                            if (leaderboardClassArrayIndex[carIdx] == (9)) { leaderboardPositionInClass[(carIdx)] = orderedLivePosition_ClassList9.FindIndex(a => a == carIdx) + 1; }

                            // The overall live position is set only when the ordered list covers
                            // all opponents; otherwise it is 0.
                            leaderboardPosition[(carIdx)] = orderedLeaderboardLivePositionOnTrackList.Count >= opponents.Count ? orderedLeaderboardLivePositionOnTrackList.FindIndex(a => a == carIdx) + 1 : 0;
                        }
                        else
                        {
                            // Without live positions, races take SimHub's positions; outside races
                            // a car with no timed lap gets the default positions.
                            if (isRace || leaderboardBestLapTime[(carIdx)].TotalSeconds != 0)
                            {
                                leaderboardPosition[(carIdx)] = opponents[i].Position;
                                leaderboardPositionInClass[(carIdx)] = opponents[i].PositionInClass;
                            }
                            else
                            {
                                leaderboardPosition[(carIdx)] = default_Position;
                                leaderboardPositionInClass[(carIdx)] = default_PositionInClass;
                            }

                        }

                        // The player's positions are refreshed on every iteration, so the value
                        // after the last car is the one kept.
                        myPosition = leaderboardPosition[(myCarIdx)];
                        myPositionInClass = leaderboardPositionInClass[(myCarIdx)];

                        if (isRace && qualiClassPositions.ContainsKey(carIdx))

                        {
                            // Gain is the qualifying class value minus the displayed class
                            // position plus 1, e.g. 4 and 3 give 2, shown "+2"; zero shows "=" in
                            // gray, gains green and losses orange.
                            int gain = qualiClassPositions[carIdx] - leaderboardPositionInClassDisplayed[carIdx] + 1;
                            leaderboardPositionInClassGain[carIdx] = gain == 0 ? "=" : (gain.ToString("+0;-#"));
                            leaderboardPositionInClassGainColor[carIdx] = gain == 0 ? "Gray" : gain > 0 ? "#FF00c702" : "#FFFF5A00";
                        }
                    }

                    for (int i = 0; i < opponents.Count; i++)
                    {
                        int carIdx = opponentsCarIdx[(i)];
                        // This maps class slot (by relative speed) and class position to carIdx,
                        // which the per-class leaderboard fill reads back.
                        classSpeedClassPositionToCarIdx[orderedcarClassRelSpeedList.IndexOf(leaderboardCarClassRelSpeed[(carIdx)])][leaderboardPositionInClass[(carIdx)]] = carIdx;
                    }
                    Stopwatch_Stop(37);
                    Stopwatch_Stop(33);
                }



                // Leader behind may not be P1 in class anymore after lap completed
                if (run1FPS)
                {
                    Stopwatch_Start(38);
                    for (int i = 0; i < opponents.Count; i++)
                    {
                        int carIdx = opponentsCarIdx[(i)];


                        if (leaderboardCurrentLap[(carIdx)] != null)
                        {
                            // Cleaning out data if car is out

                            if (irData.Telemetry.CarIdxTrackSurface[carIdx] == TrackLocation.NotInWorld || irData.Telemetry.CarIdxTrackSurface[carIdx] == TrackLocation.InPitStall || leaderboardCurrentLap[(carIdx)] == 0)
                            {
                                // While a car is in its stall, out of the world or on lap 0, its
                                // last pit lap follows its current lap minus one (0 on lap 0), so
                                // its stint length stays at 1 (0 on lap 0) until it leaves.
                                lastPitLap[(carIdx)] = (leaderboardCurrentLap[(carIdx)] == 0) ? 0 : leaderboardCurrentLap[(carIdx)] - 1;
                            }



                            // Removing 10000 magical number for never pitted car on lap one (might need rework)

                            leaderboardStintLength[(carIdx)] = (lastPitLap[(carIdx)] == default_lastPitLap) ? default_StintLength : (leaderboardCurrentLap[(carIdx)] - lastPitLap[(carIdx)]);

                        }
                        else
                        {
                            // A car with no lap value gets the default stint length.
                            leaderboardStintLength[(carIdx)] = default_StintLength;
                        }

                    }


                    Stopwatch_Stop(38);
                }

                // Relative Iratings/SR/last/best/fastest lap
                if (runEvery5Sec && isRace)
                {
                    Stopwatch_Start(39);


                    for (int i = 0; i < opponents.Count; i++)
                    {
                        int carIdx = opponentsCarIdx[(i)];
                        // Per-class maps of class position to iRating are filled for the iRating
                        // estimate; positions no longer held keep their old entries.
                        if (leaderboardClassArrayIndex[(carIdx)] == (0)) { classOpponentsIRatings0[leaderboardPositionInClass[(carIdx)]] = leaderboardIRating[carIdx]; }
                        if (leaderboardClassArrayIndex[(carIdx)] == (1)) { classOpponentsIRatings1[leaderboardPositionInClass[(carIdx)]] = leaderboardIRating[carIdx]; }
                        if (leaderboardClassArrayIndex[(carIdx)] == (2)) { classOpponentsIRatings2[leaderboardPositionInClass[(carIdx)]] = leaderboardIRating[carIdx]; }
                        if (leaderboardClassArrayIndex[(carIdx)] == (3)) { classOpponentsIRatings3[leaderboardPositionInClass[(carIdx)]] = leaderboardIRating[carIdx]; }
                        if (leaderboardClassArrayIndex[(carIdx)] == (4)) { classOpponentsIRatings4[leaderboardPositionInClass[(carIdx)]] = leaderboardIRating[carIdx]; }
                        if (leaderboardClassArrayIndex[(carIdx)] == (5)) { classOpponentsIRatings5[leaderboardPositionInClass[(carIdx)]] = leaderboardIRating[carIdx]; }
                        if (leaderboardClassArrayIndex[(carIdx)] == (6)) { classOpponentsIRatings6[leaderboardPositionInClass[(carIdx)]] = leaderboardIRating[carIdx]; }
                        if (leaderboardClassArrayIndex[(carIdx)] == (7)) { classOpponentsIRatings7[leaderboardPositionInClass[(carIdx)]] = leaderboardIRating[carIdx]; }
                        if (leaderboardClassArrayIndex[(carIdx)] == (8)) { classOpponentsIRatings8[leaderboardPositionInClass[(carIdx)]] = leaderboardIRating[carIdx]; }
                        if (leaderboardClassArrayIndex[(carIdx)] == (9)) { classOpponentsIRatings9[leaderboardPositionInClass[(carIdx)]] = leaderboardIRating[carIdx]; }
                    }

                    for (int i = 0; i < opponents.Count; i++)
                    {
                        int carIdx = opponentsCarIdx[(i)];
                        // The map for each car is chosen by its class slot, and the estimate
                        // receives a sorted copy of it.
                        if (leaderboardClassArrayIndex[(carIdx)] == (0)) { classOpponentsIRatingsCurrent = classOpponentsIRatings0; }
                        if (leaderboardClassArrayIndex[(carIdx)] == (1)) { classOpponentsIRatingsCurrent = classOpponentsIRatings1; }
                        if (leaderboardClassArrayIndex[(carIdx)] == (2)) { classOpponentsIRatingsCurrent = classOpponentsIRatings2; }
                        if (leaderboardClassArrayIndex[(carIdx)] == (3)) { classOpponentsIRatingsCurrent = classOpponentsIRatings3; }
                        if (leaderboardClassArrayIndex[(carIdx)] == (4)) { classOpponentsIRatingsCurrent = classOpponentsIRatings4; }
                        if (leaderboardClassArrayIndex[(carIdx)] == (5)) { classOpponentsIRatingsCurrent = classOpponentsIRatings5; }
                        if (leaderboardClassArrayIndex[(carIdx)] == (6)) { classOpponentsIRatingsCurrent = classOpponentsIRatings6; }
                        if (leaderboardClassArrayIndex[(carIdx)] == (7)) { classOpponentsIRatingsCurrent = classOpponentsIRatings7; }
                        if (leaderboardClassArrayIndex[(carIdx)] == (8)) { classOpponentsIRatingsCurrent = classOpponentsIRatings8; }
                        if (leaderboardClassArrayIndex[(carIdx)] == (9)) { classOpponentsIRatingsCurrent = classOpponentsIRatings9; }


                        // The estimate takes the car's class position, its iRating and that sorted
                        // copy of its class map.
                        leaderboardIRGainEstimation[(carIdx)] = IRGainLossEstimation(leaderboardPositionInClass[(carIdx)], leaderboardIRating[(carIdx)], new SortedDictionary<int, double>(classOpponentsIRatingsCurrent));
                    }

                    Stopwatch_Stop(39);
                }


                // Distance to gap
                if (run10FPS)
                {
                    Stopwatch_Start(41);


                    // Carn X is in class CarClassSpeedKey leader CarN=leaderboardClassPosition[carIdx][Y] where Y=1
                    for (int i = 0; i < opponents.Count; i++)
                    {
                        int carIdx = opponentsCarIdx[(i)];

                        // The class key is the CarClassID, the same ID that leaderFound and
                        // classLeaderOppoNb use in the delta-to-best calculation.
                        long carClassSpeedKey = driverInfoDrivers[(carIdx)].CarClassID;

                        // The class leader (class position 1) stores its fraction, covered
                        // distance, slot, estimated time and a found flag; cars processed before
                        // it in this loop use the leader data stored on an earlier pass.
                        if (leaderboardPositionInClass[carIdx] == 1)
                        {
                            leaderLapDistPct[carClassSpeedKey] = irData.Telemetry.CarIdxLapDistPct[carIdx];
                            leaderCoveredDist[carClassSpeedKey] = leaderboardCoveredDistance[(carIdx)];
                            classLeaderOppoNb[carClassSpeedKey] = i;
                            leaderEstTime[carClassSpeedKey] = leaderboardEstTime[(carIdx)];
                            leaderFound[carClassSpeedKey] = true;
                        }



                        if (leaderFound.ContainsKey(carClassSpeedKey) && leaderFound[carClassSpeedKey])
                        {

                            if (trackedLapReady)
                            {
                                var carLapDistPct = irData.Telemetry.CarIdxLapDistPct[carIdx];

                                // A class P2 level with or past its leader's fraction gets a gap
                                // of 0.
                                if (leaderboardPositionInClass[carIdx] == 2 && carLapDistPct >= leaderLapDistPct[carClassSpeedKey])
                                {
                                    leaderboardGapToLeader[(carIdx)] = 0;
                                }
                                else
                                {
                                    // Leader ahead on the same lap: leader estimate minus car
                                    // estimate, e.g. 50 - 45 = 5 s. Car past the leader's
                                    // fraction: the gap wraps with the class lap, e.g. lap 100,
                                    // car 95, leader 5 gives (100 - 95) + 5 = 10 s.
                                    leaderboardGapToLeader[(carIdx)] =
                                        !(carLapDistPct <= leaderLapDistPct[carClassSpeedKey])
                                        ? (myClassEstLap - leaderboardEstTime[(carIdx)]) + leaderEstTime[(carClassSpeedKey)] //checkpoint trick
                                        : leaderEstTime[(carClassSpeedKey)] - leaderboardEstTime[(carIdx)];

                                }
                            }
                            else
                            {
                                leaderboardGapToLeader[(carIdx)] = 0;
                            }
                            var lapsToLeader = leaderCoveredDist[(carClassSpeedKey)] - leaderboardCoveredDistance[(carIdx)];
                            // Lap gaps above one show in laps, e.g. 1.6 laps gives "1.6L";
                            // otherwise the time gap to one decimal, floored at 0, and blank
                            // without a reference lap.
                            var lapsToLeaderString = $"{lapsToLeader:0.0}" + "L";

                            leaderboardGapToLeaderString[(carIdx)] = trackedLapReady ? (lapsToLeader > 1 ? lapsToLeaderString : $"{(leaderboardGapToLeader[(carIdx)] < 0 ? 0 : leaderboardGapToLeader[(carIdx)]):0.0}") : "";

                            // The non-relative gap adds whole laps times the class lap, e.g. 2.4
                            // laps with a 30 s gap and 100 s lap give 2 × 100 + 30 = 230 s.
                            leaderboardNonRelativeGapToLeader[(carIdx)] = lapsToLeader <= 1 ? leaderboardGapToLeader[(carIdx)] : Math.Truncate(Convert.ToDouble(lapsToLeader)) * myClassEstLap + leaderboardGapToLeader[(carIdx)];


                        }


                        //Similar calc for interval
                        if (useLivePosition && leaderboardPositionInClass[(carIdx)] > 1)
                        {
                            // Intervals need a complete live order and a session state above 1;
                            // otherwise the defaults below apply.
                            if (orderedLeaderboardLivePositionOnTrackList.Count >= opponents.Count && sessionState > 1)
                            {
                                double? carAheadIdx = null;
                                // The car directly ahead in class sits at list index position - 2,
                                // e.g. P4 reads index 2, which holds the P3 car.
                                if (leaderboardClassArrayIndex[(carIdx)] == (0)) { carAheadIdx = orderedLivePosition_ClassList0[leaderboardPositionInClass[(carIdx)] - 2]; }
                                if (leaderboardClassArrayIndex[(carIdx)] == (1)) { carAheadIdx = orderedLivePosition_ClassList1[leaderboardPositionInClass[(carIdx)] - 2]; }
                                if (leaderboardClassArrayIndex[(carIdx)] == (2)) { carAheadIdx = orderedLivePosition_ClassList2[leaderboardPositionInClass[(carIdx)] - 2]; }
                                if (leaderboardClassArrayIndex[(carIdx)] == (3)) { carAheadIdx = orderedLivePosition_ClassList3[leaderboardPositionInClass[(carIdx)] - 2]; }
                                if (leaderboardClassArrayIndex[(carIdx)] == (4)) { carAheadIdx = orderedLivePosition_ClassList4[leaderboardPositionInClass[(carIdx)] - 2]; }
                                if (leaderboardClassArrayIndex[(carIdx)] == (5)) { carAheadIdx = orderedLivePosition_ClassList5[leaderboardPositionInClass[(carIdx)] - 2]; }
                                if (leaderboardClassArrayIndex[(carIdx)] == (6)) { carAheadIdx = orderedLivePosition_ClassList6[leaderboardPositionInClass[(carIdx)] - 2]; }
                                if (leaderboardClassArrayIndex[(carIdx)] == (7)) { carAheadIdx = orderedLivePosition_ClassList7[leaderboardPositionInClass[(carIdx)] - 2]; }
                                if (leaderboardClassArrayIndex[(carIdx)] == (8)) { carAheadIdx = orderedLivePosition_ClassList8[leaderboardPositionInClass[(carIdx)] - 2]; }
                                if (leaderboardClassArrayIndex[(carIdx)] == (9)) { carAheadIdx = orderedLivePosition_ClassList9[leaderboardPositionInClass[(carIdx)] - 2]; }
                                // The interval is the difference of non-relative gaps rounded to
                                // 0.1, e.g. 230.0 - 212.3 = 17.7 s.
                                leaderboardInterval[(carIdx)] = Math.Round(Convert.ToDouble(leaderboardNonRelativeGapToLeader[(carIdx)] - leaderboardNonRelativeGapToLeader[Convert.ToInt32(carAheadIdx)].GetValueOrDefault()), 1);

                                if (trackedLapReady)
                                {
                                    // More than one lap of covered distance to the car ahead shows
                                    // laps, e.g. "1.2L"; otherwise the interval to one decimal.
                                    double? intervalOnTrack = leaderboardCoveredDistance[Convert.ToInt32(carAheadIdx)] - leaderboardCoveredDistance[(carIdx)];
                                    leaderboardIntervalString[(carIdx)] = intervalOnTrack > 1 ? $"{intervalOnTrack:0.0}" + "L" : $"{leaderboardInterval[(carIdx)]:0.0}";
                                }
                                else
                                {
                                    leaderboardIntervalString[(carIdx)] = "";
                                }

                            }
                            else
                            {
                                leaderboardInterval[(carIdx)] = default_Interval;
                                leaderboardIntervalString[(carIdx)] = "";
                            }

                        }
                        else
                        {
                            leaderboardInterval[(carIdx)] = default_Interval;
                            leaderboardIntervalString[(carIdx)] = "";
                        }
                    }

                    Stopwatch_Stop(41);
                }

                // Relative gap to player
                if (run10FPS)
                {
                    Stopwatch_Start(42);

                    // The five ahead/behind slots are reset to Default_CarIdx each pass, then
                    // refilled by matching car numbers.
                    for (int i = 0; i < 5; i++)
                    {
                        opponentsAheadCarIdx[i] = Default_CarIdx;
                        opponentsBehindCarIdx[i] = Default_CarIdx;
                        opponentsAheadInClassCarIdx[i] = Default_CarIdx;
                        opponentsBehindInClassCarIdx[i] = Default_CarIdx;
                    }

                    for (int i = 0; i < driverInfoDrivers.Length; i++)
                    {

                        for (int j = 0; j < opponentsAhead.Count && j < 5; j++)
                        {
                            if (string.Equals(driverInfoDrivers[i].CarNumber, opponentsAhead[j].CarNumber))
                            {
                                opponentsAheadCarIdx[(j)] = Convert.ToInt32(driverInfoDrivers[i].CarIdx);
                            }

                        }

                        for (int j = 0; j < opponentsBehind.Count && j < 5; j++)
                        {
                            if (string.Equals(driverInfoDrivers[i].CarNumber, opponentsBehind[j].CarNumber))
                            {
                                opponentsBehindCarIdx[(j)] = Convert.ToInt32(driverInfoDrivers[i].CarIdx);
                            }

                        }

                        // not only cars around but in class

                        for (int j = 0; j < opponentsAheadInClass.Count && j < 5; j++)
                        {
                            if (string.Equals(driverInfoDrivers[i].CarNumber, opponentsAheadInClass[j].CarNumber))
                            {
                                opponentsAheadInClassCarIdx[(j)] = Convert.ToInt32(driverInfoDrivers[i].CarIdx);
                            }

                        }

                        for (int j = 0; j < opponentsBehindInClass.Count && j < 5; j++)
                        {
                            if (string.Equals(driverInfoDrivers[i].CarNumber, opponentsBehindInClass[j].CarNumber))
                            {
                                opponentsBehindInClassCarIdx[(j)] = Convert.ToInt32(driverInfoDrivers[i].CarIdx);
                            }

                        }
                    }

                    //Ahead-Behind
                    for (int i = 0; i < opponentsAhead.Count && i < 5; i++)
                    {
                        // If the car ahead already crossed the line (lower fraction than the
                        // player), the player's remaining lap time is added, e.g. lap 100, player
                        // 95, car 2 give 5 + 2 = 7 s; otherwise car estimate minus player
                        // estimate.
                        relativeAheadGapToPlayer[i] = myLapDistPct > irData.Telemetry.CarIdxLapDistPct[opponentsAheadCarIdx[i]] ? (myClassEstLap - leaderboardEstTime[myCarIdx]) + leaderboardEstTime[opponentsAheadCarIdx[i]] : leaderboardEstTime[opponentsAheadCarIdx[i]] - leaderboardEstTime[myCarIdx];
                        bool gapIncreased = Increased($"relativeAheadGapToPlayerColorInc_{i:00}", Math.Round(Convert.ToDouble(relativeAheadGapToPlayer[i]), gapColorRoundingDecimal), gapColorDelay);
                        bool gapDecreased = Decreased($"relativeAheadGapToPlayerColorDec_{i:00}", Math.Round(Convert.ToDouble(relativeAheadGapToPlayer[i]), gapColorRoundingDecimal), gapColorDelay);
                        // The gap is green when the rounded gap shrank and orange when it grew, as
                        // Decreased and Increased report over gapColorDelay; transparent while
                        // myPositionChanged is set.
                        relativeAheadGapToPlayerColor[i] = !myPositionChanged & gapDecreased ? "#FF00c702" : !myPositionChanged & gapIncreased ? "#FFFF5A00" : "Transparent";
                    }

                    for (int i = 0; i < opponentsBehind.Count && i < 5; i++)
                    {

                        // Gaps behind are negative: a car behind that has not crossed the line yet
                        // (higher fraction) subtracts a lap, e.g. car 98, lap 100, player 3 give
                        // -5 s; otherwise car estimate minus player estimate.
                        relativeBehindGapToPlayer[i] = myLapDistPct < irData.Telemetry.CarIdxLapDistPct[opponentsBehindCarIdx[i]] ? leaderboardEstTime[opponentsBehindCarIdx[i]] - myClassEstLap - leaderboardEstTime[myCarIdx] : leaderboardEstTime[opponentsBehindCarIdx[i]] - leaderboardEstTime[myCarIdx];
                        bool gapIncreased = Increased($"relativeBehindGapToPlayerColorInc_{i:00}", Math.Round(Convert.ToDouble(relativeBehindGapToPlayer[i]), gapColorRoundingDecimal), gapColorDelay);
                        bool gapDecreased = Decreased($"relativeBehindGapToPlayerColorDec_{i:00}", Math.Round(Convert.ToDouble(relativeBehindGapToPlayer[i]), gapColorRoundingDecimal), gapColorDelay);
                        relativeBehindGapToPlayerColor[i] = !myPositionChanged & gapDecreased ? "#FF00c702" : !myPositionChanged & gapIncreased ? "#FFFF5A00" : "Transparent";
                    }

                    // Same for ahead/behind class
                    for (int i = 0; i < opponentsAheadInClass.Count && i < 5; i++)
                    {
                        relativeAheadInClassGapToPlayer[i] = myLapDistPct > irData.Telemetry.CarIdxLapDistPct[opponentsAheadInClassCarIdx[i]] ? (myClassEstLap - leaderboardEstTime[myCarIdx]) + leaderboardEstTime[opponentsAheadInClassCarIdx[i]] : leaderboardEstTime[opponentsAheadInClassCarIdx[i]] - leaderboardEstTime[myCarIdx];
                        bool gapIncreased = Increased($"relativeAheadInClassGapToPlayerColorInc_{i:00}", Math.Round(Convert.ToDouble(relativeAheadInClassGapToPlayer[i]), gapColorRoundingDecimal), gapColorDelay);
                        bool gapDecreased = Decreased($"relativeAheadInClassGapToPlayerColorDec_{i:00}", Math.Round(Convert.ToDouble(relativeAheadInClassGapToPlayer[i]), gapColorRoundingDecimal), gapColorDelay);
                        relativeAheadInClassGapToPlayerColor[i] = !myPositionChanged & gapDecreased ? "#FF00c702" : !myPositionChanged & gapIncreased ? "#FFFF5A00" : "Transparent";
                    }

                    for (int i = 0; i < opponentsBehindInClass.Count && i < 5; i++)
                    {

                        relativeBehindInClassGapToPlayer[i] = myLapDistPct < irData.Telemetry.CarIdxLapDistPct[opponentsBehindInClassCarIdx[i]] ? leaderboardEstTime[opponentsBehindInClassCarIdx[i]] - myClassEstLap - leaderboardEstTime[myCarIdx] : leaderboardEstTime[opponentsBehindInClassCarIdx[i]] - leaderboardEstTime[myCarIdx];
                        bool gapIncreased = Increased($"relativeBehindInClassGapToPlayerColorInc_{i:00}", Math.Round(Convert.ToDouble(relativeBehindInClassGapToPlayer[i]), gapColorRoundingDecimal), gapColorDelay);
                        bool gapDecreased = Decreased($"relativeBehindInClassGapToPlayerColorDec_{i:00}", Math.Round(Convert.ToDouble(relativeBehindInClassGapToPlayer[i]), gapColorRoundingDecimal), gapColorDelay);
                        relativeBehindInClassGapToPlayerColor[i] = !myPositionChanged & gapDecreased ? "#FF00c702" : !myPositionChanged & gapIncreased ? "#FFFF5A00" : "Transparent";
                    }


                    //Work around for when browser IRURDash needs a circular for ahead/behind
                    // Extracting values before toggling with EVA so it can distinctively assign Ahead_00 to first ahead car for the two relative mode + style toggles
                    for (int i = 0; i < 5; i++)
                    {
                        // leaderboardClassToggleRelative picks all-car or in-class values for the
                        // five relative leaderboard slots.
                        lBRLB_Ahead_RelativeGapToPlayer[i] = leaderboardClassToggleRelative ? relativeAheadGapToPlayer[i] : relativeAheadInClassGapToPlayer[i];
                        lBRLB_Ahead_RelativeGapToPlayerColor[i] = leaderboardClassToggleRelative ? relativeAheadGapToPlayerColor[i] : relativeAheadInClassGapToPlayerColor[i];
                        lBRLB_Behind_RelativeGapToPlayer[i] = leaderboardClassToggleRelative ? relativeBehindGapToPlayer[i] : relativeBehindInClassGapToPlayer[i];
                        lBRLB_Behind_RelativeGapToPlayerColor[i] = leaderboardClassToggleRelative ? relativeBehindGapToPlayerColor[i] : relativeBehindInClassGapToPlayerColor[i];
                    }


                    Stopwatch_Stop(42);
                }


                // Non relative gap to car ahead and behind
                if (isRace && useLivePosition)
                {
                    if (run10FPS)
                    {
                        Stopwatch_Start(43);
                        nonRelativeGapToPLayerAhead00 = 0;
                        nonRelativeGapToPlayerColorAhead00 = "Transparent";

                        nonRelativeGapToPLayerBehind00 = 0;
                        nonRelativeGapToPlayerColorBehind00 = "Transparent";

                        // A car ahead in class exists when the player is not class leader and the
                        // class list is long enough; its gap is the player's own interval.
                        if (myPositionInClass > 1 && orderedLivePosition_MyClassList.Count >= myPositionInClass)
                        {
                            nonRelativeGapToPLayerAhead00 = leaderboardInterval[myCarIdx];
                            bool gapIncreased = Increased($"nonrelativeAheadGapToPlayerColorInc00", Math.Round(Convert.ToDouble(nonRelativeGapToPLayerAhead00), gapColorRoundingDecimal), gapColorDelay);
                            bool gapDecreased = Decreased($"nonrelativeAheadGapToPlayerColorDec00", Math.Round(Convert.ToDouble(nonRelativeGapToPLayerAhead00), gapColorRoundingDecimal), gapColorDelay);
                            // The shrink colour is suppressed by an overall position change and
                            // the growth colour by a class position change.
                            nonRelativeGapToPlayerColorAhead00 = !myPositionChanged & gapDecreased ? "#FF00c702" : !myPositionInClassChanged & gapIncreased ? "#FFFF5A00" : "Transparent";
                        }

                        // Behind uses the next carIdx in the class list and negates that car's
                        // interval, so gaps behind read negative.
                        if (myPositionInClass < opponentsClass.Count && orderedLivePosition_MyClassList.Count > myPositionInClass)
                        {
                            carBehindInClassCarIdx = orderedLivePosition_MyClassList[myPositionInClass];
                            nonRelativeGapToPLayerBehind00 = -leaderboardInterval[carBehindInClassCarIdx];
                            bool gapIncreased = Increased($"nonrelativeBehindGapToPlayerColorInc00", Math.Round(Convert.ToDouble(nonRelativeGapToPLayerBehind00), gapColorRoundingDecimal), gapColorDelay);
                            bool gapDecreased = Decreased($"nonrelativeBehindGapToPlayerColorDec00", Math.Round(Convert.ToDouble(nonRelativeGapToPLayerBehind00), gapColorRoundingDecimal), gapColorDelay);
                            nonRelativeGapToPlayerColorBehind00 = !myPositionChanged & gapDecreased ? "#FF00c702" : !myPositionInClassChanged & gapIncreased ? "#FFFF5A00" : "Transparent";
                        }

                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverAheadInClass_00_GapToPlayer", this.GetType(), nonRelativeGapToPLayerAhead00);
                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverAheadInClass_00_GapToPlayerColor", this.GetType(), nonRelativeGapToPlayerColorAhead00);
                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverBehindInClass_00_GapToPlayer", this.GetType(), nonRelativeGapToPLayerBehind00);
                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverBehindInClass_00_GapToPlayerColor", this.GetType(), nonRelativeGapToPlayerColorBehind00);
                        Stopwatch_Stop(43);
                    }

                    if (run1FPS)
                    {
                        Stopwatch_Start(44);


                        // Every ahead/behind field is reset to defaults each pass, so an empty
                        // slot shows blanks rather than the last car shown.
                        nonRelativePositionInClassAhead00 = 0;
                        nonRelativeLastLapTimeAhead00 = new TimeSpan(0, 0, 0);
                        nonRelativeClassColorAhead00 = "#FF33ceff";
                        nonRelativeNameAhead00 = "";
                        nonRelativeGapChangeLastLapAhead00 = 0;
                        nonRelativeLapDifferenceAhead00 = 0;
                        nonRelativeLicenceColorAhead00 = "#FF8800A0";
                        nonRelativeLicenceStringAhead00 = "R 0.0k";
                        nonRelativeLicenceTextColorAhead00 = "Black";
                        nonRelativeCarLogoPathAhead00 = "";
                        nonRelativeTeamNameAhead00 = "";
                        nonRelativeAbbrevNameAhead00 = "";
                        nonRelativeInitialsAhead00 = "";
                        nonRelativeBestLapTimeAhead00 = new TimeSpan(0, 0, 0);
                        nonRelativeLapsSinceLastPitAhead00 = 0;



                        nonRelativePositionInClassBehind00 = 0;
                        nonRelativeLastLapTimeBehind00 = new TimeSpan(0, 0, 0);
                        nonRelativeClassColorBehind00 = "#FF33ceff";
                        nonRelativeNameBehind00 = "";
                        nonRelativeGapChangeLastLapBehind00 = 0;
                        nonRelativeLapDifferenceBehind00 = 0;
                        nonRelativeLicenceColorBehind00 = "#FF8800A0";
                        nonRelativeLicenceStringBehind00 = "R 0.0k";
                        nonRelativeLicenceTextColorBehind00 = "Black";
                        nonRelativeCarLogoPathBehind00 = "";
                        nonRelativeTeamNameBehind00 = "";
                        nonRelativeAbbrevNameBehind00 = "";
                        nonRelativeInitialsBehind00 = "";
                        nonRelativeBestLapTimeBehind00 = new TimeSpan(0, 0, 0);
                        nonRelativeLapsSinceLastPitBehind00 = 0;


                        if (myPositionInClass > 1 && orderedLivePosition_MyClassList.Count >= myPositionInClass)
                        {
                            // The car ahead in class sits at index myPositionInClass - 2 of the
                            // class list.
                            carAheadInClassCarIdx = orderedLivePosition_MyClassList[myPositionInClass - 2];
                            nonRelativePositionInClassAhead00 = leaderboardPositionInClassDisplayed[(carAheadInClassCarIdx)];
                            nonRelativeLastLapTimeAhead00 = leaderboardLastLapTime[(carAheadInClassCarIdx)];
                            nonRelativeClassColorAhead00 = leaderboardClassColor[(carAheadInClassCarIdx)];
                            nonRelativeNameAhead00 = leaderboardName[(carAheadInClassCarIdx)];
                            nonRelativeGapChangeLastLapAhead00 = leaderboardGapChangeLastLap[carAheadInClassCarIdx].TotalSeconds;
                            nonRelativeLapDifferenceAhead00 = leaderboardLapDifference[(carAheadInClassCarIdx)];
                            nonRelativeLicenceColorAhead00 = leaderboardLicColor[(carAheadInClassCarIdx)];
                            nonRelativeLicenceStringAhead00 = leaderboardLicString[(carAheadInClassCarIdx)];
                            nonRelativeCarNumberInClassAhead00 = leaderboardCarNumber[(carAheadInClassCarIdx)];
                            nonRelativeLicenceTextColorAhead00 = leaderboardLicTextColor[(carAheadInClassCarIdx)];
                            nonRelativeCarLogoPathAhead00 = leaderboardCarLogoPath[(carAheadInClassCarIdx)];
                            nonRelativeTeamNameAhead00 = leaderboardTeamName[(carAheadInClassCarIdx)];
                            nonRelativeAbbrevNameAhead00 = leaderboardAbbrevName[(carAheadInClassCarIdx)];
                            nonRelativeInitialsAhead00 = leaderboardInitials[(carAheadInClassCarIdx)];
                            nonRelativeBestLapTimeAhead00 = leaderboardBestLapTime[(carAheadInClassCarIdx)];
                            // A null stint length stays null; otherwise it is converted to double.
                            nonRelativeLapsSinceLastPitAhead00 = leaderboardStintLength[(carAheadInClassCarIdx)] == null ? (double?)null : Convert.ToDouble(leaderboardStintLength[(carAheadInClassCarIdx)]);
                        }
                        if (myPositionInClass < opponentsClass.Count && orderedLivePosition_MyClassList.Count > myPositionInClass)
                        {
                            carBehindInClassCarIdx = orderedLivePosition_MyClassList[myPositionInClass];
                            nonRelativePositionInClassBehind00 = leaderboardPositionInClassDisplayed[carBehindInClassCarIdx];
                            nonRelativeLastLapTimeBehind00 = leaderboardLastLapTime[carBehindInClassCarIdx];
                            nonRelativeClassColorBehind00 = leaderboardClassColor[carBehindInClassCarIdx];
                            nonRelativeNameBehind00 = leaderboardName[carBehindInClassCarIdx];
                            nonRelativeGapChangeLastLapBehind00 = leaderboardGapChangeLastLap[carBehindInClassCarIdx].TotalSeconds;
                            nonRelativeLapDifferenceBehind00 = leaderboardLapDifference[carBehindInClassCarIdx];
                            nonRelativeLicenceColorBehind00 = leaderboardLicColor[carBehindInClassCarIdx];
                            nonRelativeLicenceStringBehind00 = leaderboardLicString[carBehindInClassCarIdx];
                            nonRelativeCarNumberInClassBehind00 = leaderboardCarNumber[carBehindInClassCarIdx];
                            nonRelativeLicenceTextColorBehind00 = leaderboardLicTextColor[carBehindInClassCarIdx];
                            nonRelativeCarLogoPathBehind00 = leaderboardCarLogoPath[carBehindInClassCarIdx];
                            nonRelativeTeamNameBehind00 = leaderboardTeamName[carBehindInClassCarIdx];
                            nonRelativeAbbrevNameBehind00 = leaderboardAbbrevName[carBehindInClassCarIdx];
                            nonRelativeInitialsBehind00 = leaderboardInitials[carBehindInClassCarIdx];
                            nonRelativeTeamNameBehind00 = leaderboardTeamName[carBehindInClassCarIdx];
                            nonRelativeAbbrevNameBehind00 = leaderboardAbbrevName[carBehindInClassCarIdx];
                            nonRelativeInitialsBehind00 = leaderboardInitials[carBehindInClassCarIdx];
                            nonRelativeBestLapTimeBehind00 = leaderboardBestLapTime[carBehindInClassCarIdx];
                            nonRelativeLapsSinceLastPitBehind00 = leaderboardStintLength[carBehindInClassCarIdx] == null ? (double?)null : Convert.ToDouble(leaderboardStintLength[(carBehindInClassCarIdx)]);
                        }

                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverAheadInClass_00_PositionInClass", this.GetType(), nonRelativePositionInClassAhead00);
                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverAheadInClass_00_LastLapTime", this.GetType(), nonRelativeLastLapTimeAhead00);
                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverAheadInClass_00_ClassColor", this.GetType(), nonRelativeClassColorAhead00);
                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverAheadInClass_00_Name", this.GetType(), nonRelativeNameAhead00);
                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverAheadInClass_00_GapChangeLastLap", this.GetType(), nonRelativeGapChangeLastLapAhead00);
                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverAheadInClass_00_LicenceColor", this.GetType(), nonRelativeLicenceColorAhead00);
                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverAheadInClass_00_LicenceString", this.GetType(), nonRelativeLicenceStringAhead00);
                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverAheadInClass_00_LicenceTextColor", this.GetType(), nonRelativeLicenceTextColorAhead00);
                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverAheadInClass_00_CarNumber", this.GetType(), nonRelativeCarNumberInClassAhead00);
                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverAheadInClass_00_CarLogoPath", this.GetType(), nonRelativeCarLogoPathAhead00);
                        // The line colour marks lap difference: player ahead by half a lap or more
                        // gives Blue, behind by half a lap or more Red, otherwise Transparent.
                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverAheadInClass_00_LineColor", this.GetType(), nonRelativeLapDifferenceAhead00 >= 0.5 ? "Blue" : nonRelativeLapDifferenceAhead00 <= -0.5 ? "Red" : "Transparent");
                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverAheadInClass_00_TeamName", this.GetType(), nonRelativeTeamNameAhead00);
                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverAheadInClass_00_AbbrevName", this.GetType(), nonRelativeAbbrevNameAhead00);
                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverAheadInClass_00_Initials", this.GetType(), nonRelativeInitialsAhead00);
                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverAheadInClass_00_BestLapTime", this.GetType(), nonRelativeBestLapTimeAhead00);
                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverAheadInClass_00_LapsSinceLastPit", this.GetType(), nonRelativeLapsSinceLastPitAhead00);

                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverBehindInClass_00_PositionInClass", this.GetType(), nonRelativePositionInClassBehind00);
                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverBehindInClass_00_LastLapTime", this.GetType(), nonRelativeLastLapTimeBehind00);
                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverBehindInClass_00_ClassColor", this.GetType(), nonRelativeClassColorBehind00);
                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverBehindInClass_00_Name", this.GetType(), nonRelativeNameBehind00);
                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverBehindInClass_00_GapChangeLastLap", this.GetType(), nonRelativeGapChangeLastLapBehind00);
                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverBehindInClass_00_LicenceColor", this.GetType(), nonRelativeLicenceColorBehind00);
                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverBehindInClass_00_LicenceString", this.GetType(), nonRelativeLicenceStringBehind00);
                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverBehindInClass_00_LicenceTextColor", this.GetType(), nonRelativeLicenceTextColorBehind00);
                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverBehindInClass_00_CarNumber", this.GetType(), nonRelativeCarNumberInClassBehind00);
                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverBehindInClass_00_CarLogoPath", this.GetType(), nonRelativeCarLogoPathBehind00);
                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverBehindInClass_00_LineColor", this.GetType(), nonRelativeLapDifferenceBehind00 >= 0.5 ? "Blue" : nonRelativeLapDifferenceBehind00 <= -0.5 ? "Red" : "Transparent");
                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverBehindInClass_00_TeamName", this.GetType(), nonRelativeTeamNameBehind00);
                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverBehindInClass_00_AbbrevName", this.GetType(), nonRelativeAbbrevNameBehind00);
                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverBehindInClass_00_Initials", this.GetType(), nonRelativeInitialsBehind00);
                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverBehindInClass_00_BestLapTime", this.GetType(), nonRelativeBestLapTimeBehind00);
                        PluginManager.SetPropertyValue($"iRacing_NonRelativeDriverBehindInClass_00_LapsSinceLastPit", this.GetType(), nonRelativeLapsSinceLastPitBehind00);
                        Stopwatch_Stop(44);
                    }
                }

                // pit in/pit out lap time OpponentsWithPosition[carIdx].IsInPit doesnt read when in pit stall
                Stopwatch_Start(45);
                for (int i = 0; i < opponents.Count; i++)
                {
                    int carIdx = opponentsCarIdx[(i)];

                    int currSurface = (int)irData.Telemetry.CarIdxTrackSurface[carIdx];
                    int oldSurface = (int)irOldData.Telemetry.CarIdxTrackSurface[carIdx];
                    float currLapDistPct = irData.Telemetry.CarIdxLapDistPct[carIdx];
                    float oldLapDistPct = irOldData.Telemetry.CarIdxLapDistPct[carIdx];
                    bool currOnPitRoad = irData.Telemetry.CarIdxOnPitRoad[carIdx];
                    bool oldOnPitRoad = irOldData.Telemetry.CarIdxOnPitRoad[carIdx];

                    // Pit timing runs only while racing (state 4), for connected cars whose slot
                    // also existed in the previous frame's list.
                    if (sessionState == 4 && opponents[i].IsConnected && opponentsOld.Count > i) //In race and opponent is in current opponent section
                    {
                        //In pit stall
                        if (currSurface == (int)TrackLocation.InPitStall)
                        {
                            // Stall time starts when the car is in the stall and its lap fraction
                            // is unchanged. It stops on movement or when leaving the
                            // stall.
                            if (currLapDistPct == oldLapDistPct && leaderboardLastPitInTime[carIdx] == 0)
                            {
                                leaderboardLastPitInTime[carIdx] = irData.Telemetry.SessionTime;
                            }

                            if (currLapDistPct != oldLapDistPct && leaderboardLastPitInTime[carIdx] != 0)
                            {
                                leaderboardLastPitInTime[carIdx] = 0;
                            }

                            if (leaderboardLastPitInTime[carIdx] != 0)
                            {
                                // The duration is session time since the car came to rest, rounded
                                // to 0.1 s; it keeps its last value after the car leaves.
                                leaderboardLastPitStopDuration[(carIdx)] = Math.Round(irData.Telemetry.SessionTime - leaderboardLastPitInTime[carIdx],1);
                            }
                        }
                        else if (currSurface > (int)TrackLocation.InPitStall)
                        {
                            leaderboardLastPitInTime[carIdx] = 0;
                        }

                        //In pit lane
                        if (currOnPitRoad)
                        {
                            // Pit lane time starts on the pit-road entry edge, and only when the
                            // car came from a surface above InPitStall, so spawning in the stall
                            // starts no timer.
                            if (!oldOnPitRoad && oldSurface > (int)TrackLocation.InPitStall)
                            {
                                leaderboardLastPitLaneInTime[carIdx] = irData.Telemetry.SessionTime;
                            }

                            if (leaderboardLastPitLaneInTime[carIdx] != 0)
                            {
                                leaderboardLastPitLaneDuration[(carIdx)] = Math.Round(irData.Telemetry.SessionTime - leaderboardLastPitLaneInTime[carIdx],1);
                            }
                        }
                        else if (currSurface != (int)TrackLocation.NotInWorld)
                        {
                            // Leaving pit road resets the start but keeps the last duration; a car
                            // out of the world keeps its start.
                            leaderboardLastPitLaneInTime[carIdx] = 0;
                        }
                    }
                }
                Stopwatch_Stop(45);


                // Car Tracker position
                Stopwatch_Start(46);
                //Both leader and non leader cars

                for (int i = 0; i < opponents.Count; i++)
                {
                    // carIdx is driver position non relative to player current position (players car is carIdx zero)
                    int carIdx = opponentsCarIdx[(i)];

                    //Anticlock are out cars, status 0 = pit(stall), 1 = tech /alt tab, -1 = other (at trainsfer), 2= pitlane

                    //TrackerAngularPosition = 360 * laps percentage of track (value between 0 and 1 with 0.5 being start finish line, furthest point on track)

                    double trackerRadius = opponents[i].IsCarInPitLane || !opponents[i].IsConnected ? 80 : 97.5;

                    //Car tracker needs independentant array
                    trackerLapdistPct[i] = opponents[i].TrackPositionPercent;

                    // Coordinates lie on a circle centred at (139, 139): angle (fraction + 0.5) ×
                    // 2π, top = 139 + r cos, left = 139 - r sin. E.g. fraction 0 with r 97.5 gives
                    // top 41.5, left 139; fraction 0.25 gives top 139, left 236.5.
                    trackerTopValue[i] = 139 + trackerRadius * Math.Cos(((Convert.ToDouble(opponents[i].TrackPositionPercent) + 0.5) * 2 * 3.141592));
                    trackerLeftValue[i] = 139 - trackerRadius * Math.Sin(((Convert.ToDouble(opponents[i].TrackPositionPercent) + 0.5) * 2 * 3.141592));

                    trackerLapperTopValue[i] = trackerTopValue[i] - 9;
                    trackerLapperLeftValue[i] = trackerLeftValue[i] - 9;

                    // Pit or disconnected cars get the inner radius of 80 and the smaller marker
                    // and font sizes.
                    trackerSizeValue[i] = opponents[i].IsCarInPitLane || !opponents[i].IsConnected ? 16 : 22;
                    trackerFontSizeValue[i] = opponents[i].IsCarInPitLane || !opponents[i].IsConnected ? 8 : 11;

                    // Tracker arrays are indexed by opponent slot i while the lookups use carIdx;
                    // the player's own car is hidden.
                    trackerVisible[i] = leaderboardIsConnected[carIdx] && carIdx != myCarIdx;

                    trackerPositionInClass[(i)] = leaderboardPositionInClassDisplayed[(carIdx)];
                    trackerLapperColor[(i)] = leaderboardLapDifference[(carIdx)] < -0.5 ? "Tracker Lapper Light Red" : leaderboardLapDifference[carIdx] > 0.5 ? "Tracker Lapper Light Blue" : "";
                    // The lapper highlight shows in races past state 1 for connected cars out of
                    // the pit that are more than half a lap apart from the player.
                    trackerLapperColorVisible[(i)] = (isRace && sessionState > 1 && leaderboardIsConnected[carIdx] && !leaderboardIsInPit[carIdx]) && (leaderboardLapDifference[carIdx] < -0.5 || leaderboardLapDifference[carIdx] > 0.5);
                }

                Stopwatch_Stop(46);

                // Best laps
                if (run1FPS)
                {
                    Stopwatch_Start(47);
                    for (int i = 0; i < opponents.Count; i++)
                    {
                        if (opponents[i].BestLapTime.TotalSeconds != 0)
                        {
                            // Session bests only ever improve here: the first non-zero best, or
                            // any faster one, replaces the stored value and its carIdx.
                            if (sessionOverallFastestLapTime.TotalSeconds == 0 || (opponents[i].BestLapTime < sessionOverallFastestLapTime))
                            {
                                sessionOverallFastestLapTime = opponents[i].BestLapTime;
                                overallBestLapTimeCarIdx = opponentsCarIdx[(i)];
                            }

                        }
                    }
                    PluginManager.SetPropertyValue("iRacing_Session_OverallBestLapTime", this.GetType(), sessionOverallFastestLapTime);


                    Stopwatch_Stop(47);
                }

                if (run1FPS)
                {
                    Stopwatch_Start(48);
                    for (int i = 0; i < opponentsClass.Count; i++)
                    {
                        if (opponentsClass[i].BestLapTime.TotalSeconds != 0)
                        {

                            if (sessionMyClassFastestLapTime.TotalSeconds == 0 || (opponentsClass[i].BestLapTime < sessionMyClassFastestLapTime))
                            {
                                sessionMyClassFastestLapTime = opponentsClass[i].BestLapTime;
                                playerClassBestLapTimeCarIdx = opponentsInClassCarIdx[(i)];
                            }

                        }
                    }
                    PluginManager.SetPropertyValue("iRacing_Session_PlayerClassBestLapTime", this.GetType(), sessionMyClassFastestLapTime);
                    Stopwatch_Stop(48);
                }

                Stopwatch_Stop(29);

                Stopwatch_Start(49);

                //Fill SL and RLB properties in respective dictionnaries, only if triggered
                if (run10FPS)
                {
                    // The 10FPS and 1FPS passes arm the fill flags; slow fields (names, colours,
                    // lap times) are refilled only with the slow flag, while gaps and pit times
                    // update on every fast fill.
                    updateLBFastPropDictionnaries = true;
                }
                if (run1FPS)
                {
                    updateLBSlowPropDictionnaries = true;
                }

                if (updateLBFastPropDictionnaries)
                {
                    //SLB

                    int numberOfOpponentsForSLB = leaderboardClassToggle ? opponents.Count : opponentsClass.Count;
                    // leaderboardClassToggle true shows all cars with overall positions; false
                    // shows only the player's class with class positions.
                    int playerPositionInCurrentLBMode = leaderboardClassToggle ? myPosition : myPositionInClass;
                    List<int> positionsInCurrentLBMode = (leaderboardClassToggle) ? orderedLeaderboardLivePositionOnTrackList : orderedLivePosition_MyClassList;

                    //Cleaning every 1 sec arrays, to make it lighter on a weaker PC
                    if (updateLBSlowPropDictionnaries)
                    {
                        // Reset_SLBPropsDictionnaries runs before each slow refill, so rows not
                        // filled on this pass stay as reset.
                        Reset_SLBPropsDictionnaries();
                    }

                    // Rows available shrink with more classes: up to 3 classes use SLBMaxRows, up
                    // to 6 one fewer, more than 6 two fewer.
                    int gridSplitSlots = (classSpeedToName.Count <= 3) ? Settings.SLBMaxRows : (classSpeedToName.Count <= 6) ? Settings.SLBMaxRows - 1 : Settings.SLBMaxRows - 2;

                    int gridSplitSlotsLeaderPriority = Settings.SLBLeadSplit;

                    for (int i = 0; i < numberOfOpponentsForSLB; i++)
                    {
                        int carFillIdx;
                        if (useLivePosition && positionsInCurrentLBMode.Count > i)
                        {
                            carFillIdx = positionsInCurrentLBMode[i];
                        }
                        else
                        {
                            carFillIdx = leaderboardClassToggle ? opponentsCarIdx[i] : opponentsInClassCarIdx[i];
                        }

                        //Calculate priority settings

                        int gridSplitSlotsRacePositionPriority = gridSplitSlots - gridSplitSlotsLeaderPriority;
                        // Worked case, 20 rows, lead split 3, 40 cars, player 25th: 17 rows remain
                        // and gridRacePositionStart = 3 + ceil(8.5) = 12. Cars 1 to 3 take rows 1
                        // to 3 and cars 17 to 33 fill rows 4 to 20, with the player on row 12.
                        int gridRacePositionStart = gridSplitSlotsLeaderPriority + (int)Math.Ceiling(gridSplitSlotsRacePositionPriority / 2d);

                        int gridArrayPosition = 0;
                        // A row follows plain list order when everyone fits, for leader rows, or
                        // when the player is high enough (or position focus is off) for the top
                        // rows to include them.
                        if (numberOfOpponentsForSLB <= gridSplitSlots || i < gridSplitSlotsLeaderPriority || (playerPositionInCurrentLBMode <= gridRacePositionStart || !leaderboardPositionToggle) && i < gridSplitSlots)
                        {
                            gridArrayPosition = i + 1;
                            SLB_Top15DividerVisible = false;
                        }

                        // The max term shifts the window up near the back of the field so rows
                        // stay full, e.g. player 38th of 40 adds 8 - 2 = 6 and lands on row 18.
                        int gridArrayPositionRacePositionPriority = (i + 1) - playerPositionInCurrentLBMode + gridRacePositionStart + (int)Math.Max(0, (Math.Floor(gridSplitSlotsRacePositionPriority / 2d) - (numberOfOpponentsForSLB - playerPositionInCurrentLBMode)));

                        if (numberOfOpponentsForSLB > gridSplitSlots && gridArrayPositionRacePositionPriority > gridSplitSlotsLeaderPriority && playerPositionInCurrentLBMode > gridRacePositionStart && leaderboardPositionToggle && (i < playerPositionInCurrentLBMode + Math.Floor(gridSplitSlotsRacePositionPriority / 2d)))
                        {
                            gridArrayPosition = gridArrayPositionRacePositionPriority;
                            SLB_Top15DividerVisible = gridSplitSlotsLeaderPriority > 0;
                        }

                        bool isResultsOfficial = irData.SessionData.SessionInfo.Sessions[irData.Telemetry.SessionNum].ResultsOfficial == 1;

                        //Fill dictionnary
                        if (gridArrayPosition > 0)
                        {
                            if (updateLBSlowPropDictionnaries)
                            {
                                lBSLB_ClassColor[gridArrayPosition] = leaderboardClassColor[carFillIdx];
                                lBSLB_LicColor[gridArrayPosition] = leaderboardLicColor[carFillIdx];
                                lBSLB_LicString[gridArrayPosition] = leaderboardLicString[carFillIdx];
                                lBSLB_Licence[gridArrayPosition] = leaderboardLicence[carFillIdx];
                                // The safety rating text drops the first two characters of the
                                // licence string.
                                lBSLB_SafetyRating[gridArrayPosition] = leaderboardSafetyRating[carFillIdx].Substring(2);
                                lBSLB_iRating[gridArrayPosition] = Settings.SLB_iRatingFormat_1 ? $"{leaderboardIRating[carFillIdx] / 1000:0.0}" + "k" : leaderboardIRating[carFillIdx] + "";
                                lBSLB_LastLapTime[gridArrayPosition] = leaderboardLastLapTime[carFillIdx];
                                lBSLB_LastLapColor[gridArrayPosition] = leaderboardLastLapColor[carFillIdx];
                                lBSLB_CarNumber[gridArrayPosition] = leaderboardCarNumber[carFillIdx];
                                // The name column follows the names setting: full name,
                                // abbreviated name, team name or initials, each falling back to an
                                // empty string.
                                lBSLB_Name[gridArrayPosition] = Settings.IRacingOP_LeaderboardNames_0 ? leaderboardName[carFillIdx] ?? "": Settings.IRacingOP_LeaderboardNames_1 ? leaderboardAbbrevName[carFillIdx] ?? "": Settings.IRacingOP_LeaderboardNames_2 ? leaderboardTeamName[carFillIdx] ?? "" : leaderboardInitials[carFillIdx] ?? "";
                                lBSLB_CarName[gridArrayPosition] = leaderboardCarName[carFillIdx];
                                lBSLB_TeamName[gridArrayPosition] = leaderboardTeamName[carFillIdx];
                                lBSLB_ClubName[gridArrayPosition] = leaderboardClubName[carFillIdx];
                                // The pit marker is off in Lone Qualify and once results are
                                // official.
                                lBSLB_IsInPit[gridArrayPosition] = data.NewData.SessionTypeName != "Lone Qualify" && !isResultsOfficial && leaderboardIsInPit[carFillIdx];
                                lBSLB_BestLapTime[gridArrayPosition] = leaderboardBestLapTime[carFillIdx];
                                lBSLB_BestLapColor[gridArrayPosition] = isRace && (leaderboardBestLapTime[carFillIdx] == sessionOverallFastestLapTime || ((leaderboardCarClassID[carFillIdx] == leaderboardCarClassID[myCarIdx]) && leaderboardBestLapTime[carFillIdx] == sessionMyClassFastestLapTime)) ? "MediumPurple" : default_LastLapColor;
                                lBSLB_GapChangeLastLap[gridArrayPosition] = leaderboardGapChangeLastLap[carFillIdx];
                                lBSLB_PositionDisplayed[gridArrayPosition] = leaderboardPositionDisplayed[carFillIdx];
                                lBSLB_PositionInClassDisplayed[gridArrayPosition] = leaderboardPositionInClassDisplayed[carFillIdx];
                                // A car in the pit shows a stint length of 0.
                                lBSLB_StintLength[gridArrayPosition] = leaderboardIsInPit[carFillIdx] ? 0 : leaderboardStintLength[carFillIdx];
                                lBSLB_TireCompound[gridArrayPosition] = leaderboardTireCompound[carFillIdx];
                                lBSLB_TireCompoundColor[gridArrayPosition] = leaderboardTireCompoundColor[carFillIdx];
                                lBSLB_PositionInClassGain[gridArrayPosition] = leaderboardPositionInClassGain[carFillIdx];
                                lBSLB_PositionInClassGainColor[gridArrayPosition] = leaderboardPositionInClassGainColor[carFillIdx];
                                lBSLB_IRGainEstimation[gridArrayPosition] = leaderboardIRGainEstimation[carFillIdx];
                                lBSLB_DeltaToBest[gridArrayPosition] = leaderboardBestLapTime[carFillIdx].TotalSeconds == 0 ? 0 : leaderboardDeltaToBest[carFillIdx];

                                lBSLB_LicTextColor[gridArrayPosition] = leaderboardLicTextColor[carFillIdx];
                                lBSLB_CarLogoPath[gridArrayPosition] = leaderboardCarLogoPath[carFillIdx];
                                // P2P cells use the arrays from the last 5FPS pass; with no array
                                // the count is -1 and the status false.
                                lBSLB_P2PCount[gridArrayPosition] = p2pCount == null ? -1 : ((int[])p2pCount)[carFillIdx];
                                lBSLB_P2PStatus[gridArrayPosition] = p2pStatus != null && ((bool[])p2pStatus)[carFillIdx];
                            }
                            // The class leader's gap cell shows its lap as "L" plus the lap
                            // number, e.g. "L12".
                            lBSLB_GapToLeaderString[gridArrayPosition] = leaderboardPositionInClassDisplayed[carFillIdx] == 1 ? "L" + leaderboardCurrentLap[(carFillIdx)] : leaderboardGapToLeaderString[carFillIdx];
                            lBSLB_Interval[gridArrayPosition] = trackedLapReady && leaderboardPositionInClassDisplayed[carFillIdx] != 1 ? leaderboardIntervalString[carFillIdx] : "";

                            // SLB_PitTimer_1 chooses stall time; otherwise the pit lane time is
                            // shown, each with its default when no value is stored.
                            if (Settings.SLB_PitTimer_1)
                            {
                                if (leaderboardLastPitStopDuration.ContainsKey(carFillIdx))
                                {
                                    lBSLB_LastPitStopDuration[gridArrayPosition] = leaderboardLastPitStopDuration[carFillIdx];
                                }
                                else
                                {
                                    lBSLB_LastPitStopDuration[gridArrayPosition] = default_LastPitStopDuration;
                                }
                            }
                            else
                            {
                                if (leaderboardLastPitLaneDuration.ContainsKey(carFillIdx))
                                {
                                    lBSLB_LastPitStopDuration[gridArrayPosition] = leaderboardLastPitLaneDuration[carFillIdx];
                                }
                                else
                                {
                                    lBSLB_LastPitStopDuration[gridArrayPosition] = default_LastPitLaneDuration;
                                }
                            }

                            lBSLB_LapIncreased[gridArrayPosition] = leaderboardLapIncreased[carFillIdx];

                            bool carNumberChanged = false;
                            bool carInTrouble = false;
                            bool isCarIdxSessionFlags = false;
                            irData.Telemetry.TryGetValue("CarIdxSessionFlags", out object CarIdxSessionFlags);

                            if (CarIdxSessionFlags == null)
                            {
                                isCarIdxSessionFlags = false;
                            }
                            else
                            {
                                // A car's row is in trouble when its CarIdxSessionFlags carry the
                                // furled, repair, black, disqualify or checkered bit, or it is off
                                // track.
                                isCarIdxSessionFlags = ((((int[])CarIdxSessionFlags)[carFillIdx] & (int)SessionFlags.furled) > 0 || (((int[])CarIdxSessionFlags)[carFillIdx] & (int)SessionFlags.repair) > 0 || (((int[])CarIdxSessionFlags)[carFillIdx] & (int)SessionFlags.black) > 0 || (((int[])CarIdxSessionFlags)[carFillIdx] & (int)SessionFlags.disqualify) > 0 || (((int[])CarIdxSessionFlags)[carFillIdx] & (int)SessionFlags.checkered) > 0);
                            }

                            carInTrouble = irData.Telemetry.CarIdxTrackSurface[carFillIdx] == TrackLocation.OffTrack | isCarIdxSessionFlags;

                            // Changed, keyed by row number with 1000 passed as its delay, detects
                            // a new car number on that row; the row shows white while it reports a
                            // change, red for trouble, else transparent.
                            carNumberChanged = Changed("SLBCarNb" + gridArrayPosition, lBSLB_CarNumber[gridArrayPosition], 1000);

                            lBSLB_RowColor[gridArrayPosition] = carNumberChanged ? "white" : (carInTrouble) ? "red" : "transparent";

                        }
                    }

                    //processing positions for driverAhead/driverBehind on relative leaderboard

                    RLBCurrentopponentsAheadCarIdx = leaderboardClassToggleRelative ? opponentsAheadCarIdx : opponentsAheadInClassCarIdx;
                    // The relative leaderboard sources switch between all cars and class cars by
                    // the relative toggle.
                    RLBCurrentopponentsBehindCarIdx = leaderboardClassToggleRelative ? opponentsBehindCarIdx : opponentsBehindInClassCarIdx;

                    // The driver list fills in live order when available, otherwise in SimHub's
                    // opponent order.
                    for (int i = 0; i < opponents.Count; i++)
                    {
                        int carFillIdx;
                        if (useLivePosition && orderedLeaderboardLivePositionOnTrackList.Count > i)
                        {
                            carFillIdx = orderedLeaderboardLivePositionOnTrackList[i];
                        }
                        else
                        {
                            carFillIdx = opponentsCarIdx[i];
                        }

                        //Fast Fill temp dictionnaries
                        if (updateLBSlowPropDictionnaries)
                        {

                            lBDriver_ClassColor[i] = leaderboardClassColor[carFillIdx];
                            lBDriver_ClassName[i] = leaderboardClassName[carFillIdx];
                            lBDriver_LicColor[i] = leaderboardLicColor[carFillIdx];
                            lBDriver_SafetyRating[i] = leaderboardSafetyRating[carFillIdx];
                            lBDriver_IRating[i] = leaderboardIRating[carFillIdx];
                            lBDriver_LicString[i] = leaderboardLicString[carFillIdx];
                            lBDriver_CarName[i] = leaderboardCarName[carFillIdx];
                            lBDriver_LastLapTime[i] = leaderboardLastLapTime[carFillIdx];
                            lBDriver_CarNumber[i] = leaderboardCarNumber[carFillIdx];
                            lBDriver_Name[i] = leaderboardName[carFillIdx];
                            lBDriver_IsInPit[i] = leaderboardIsInPit[carFillIdx];
                            lBDriver_IsConnected[i] = leaderboardIsConnected[carFillIdx];
                            lBDriver_BestLapTime[i] = leaderboardBestLapTime[carFillIdx];
                            lBDriver_GapChangeLastLap[i] = leaderboardGapChangeLastLap[carFillIdx];
                            lBDriver_PositionDisplayed[i] = leaderboardPositionDisplayed[carFillIdx];
                            lBDriver_PositionInClassDisplayed[i] = leaderboardPositionInClassDisplayed[carFillIdx];
                            lBDriver_StintLength[i] = leaderboardStintLength[carFillIdx];
                            lBDriver_TireCompound[i] = leaderboardTireCompound[carFillIdx];
                            lBDriver_TireCompoundColor[i] = leaderboardTireCompoundColor[carFillIdx];
                            lBDriver_ClubName[i] = leaderboardClubName[carFillIdx];
                            lBDriver_LapDifference[i] = leaderboardLapDifference[carFillIdx];
                            lBDriver_CurrentLap[i] = leaderboardCurrentLap[carFillIdx];

                            lBDriver_DeltaToBest[i] = leaderboardDeltaToBest[carFillIdx];
                            lBDriver_PositionInClassGain[i] = leaderboardPositionInClassGain[carFillIdx];
                            lBDriver_PositionInClassGainColor[i] = leaderboardPositionInClassGainColor[carFillIdx];
                            lBDriver_IRGainEstimation[i] = leaderboardIRGainEstimation[carFillIdx];
                            lBDriver_TeamName[i] = leaderboardTeamName[carFillIdx];

                            lBDriver_AbbrevName[i] = leaderboardAbbrevName[carFillIdx];
                            lBDriver_Initials[i] = leaderboardInitials[carFillIdx];
                        }

                        // Pit durations fall back to their defaults for cars with no stored value.
                        if (leaderboardLastPitStopDuration.ContainsKey(carFillIdx))
                        {
                            lBDriver_LastPitStopDuration[i] = leaderboardLastPitStopDuration[carFillIdx];
                        }
                        else
                        {
                            lBDriver_LastPitStopDuration[i] = default_LastPitStopDuration;
                        }

                        if (leaderboardLastPitLaneDuration.ContainsKey(carFillIdx))
                        {
                            lBDriver_LastPitLaneDuration[i] = leaderboardLastPitLaneDuration[carFillIdx];
                        }
                        else
                        {
                            lBDriver_LastPitLaneDuration[i] = default_LastPitLaneDuration;
                        }

                        lBDriver_GapToLeader[i] = leaderboardGapToLeader[carFillIdx];
                        lBDriver_GapToLeaderString[i] = leaderboardGapToLeaderString[carFillIdx];
                        lBDriver_Interval[i] = leaderboardInterval[carFillIdx];
                        lBDriver_IntervalString[i] = leaderboardIntervalString[carFillIdx];
                        lBDriver_TrackPositionPercent[i] = leaderboardTrackPositionPercent[carFillIdx];
                    }

                    int previousClassNumberOpponentCount = 0;

                    for (int i = 0; i < classSpeedToName.Count; i++)
                    {
                        // j runs from 0 to the class count inclusive, reading carIdx by class slot
                        // and class position; slot 0 holds whichever car last had class position
                        // 0.
                        for (int j = 0; j <= classOpponentsCount[i]; j++)
                        {
                            int carIdx = (classSpeedClassPositionToCarIdx[i][j]);

                            if (updateLBSlowPropDictionnaries)
                            {
                                lBPerClass_ClassColor[i][j] = leaderboardClassColor[carIdx];
                                lBPerClass_ClassName[i][j] = leaderboardClassName[carIdx];
                                lBPerClass_LicColor[i][j] = leaderboardLicColor[carIdx];
                                lBPerClass_SafetyRating[i][j] = leaderboardSafetyRating[carIdx];
                                lBPerClass_IRating[i][j] = leaderboardIRating[carIdx];
                                lBPerClass_LicString[i][j] = leaderboardLicString[carIdx];
                                lBPerClass_CarName[i][j] = leaderboardCarName[carIdx];
                                lBPerClass_LastLapTime[i][j] = leaderboardLastLapTime[carIdx];
                                lBPerClass_CarNumber[i][j] = leaderboardCarNumber[carIdx];
                                lBPerClass_Name[i][j] = leaderboardName[carIdx];
                                lBPerClass_IsInPit[i][j] = leaderboardIsInPit[carIdx];
                                lBPerClass_IsConnected[i][j] = leaderboardIsConnected[carIdx];
                                lBPerClass_BestLapTime[i][j] = leaderboardBestLapTime[carIdx];
                                lBPerClass_GapChangeLastLap[i][j] = leaderboardGapChangeLastLap[carIdx];
                                lBPerClass_PositionDisplayed[i][j] = leaderboardPositionDisplayed[carIdx];
                                lBPerClass_PositionInClassDisplayed[i][j] = leaderboardPositionInClassDisplayed[carIdx];
                                lBPerClass_StintLength[i][j] = leaderboardStintLength[carIdx];
                                lBPerClass_TireCompound[i][j] = leaderboardTireCompound[carIdx];
                                lBPerClass_TireCompoundColor[i][j] = leaderboardTireCompoundColor[carIdx];
                                lBPerClass_ClubName[i][j] = leaderboardClubName[carIdx];
                                lBPerClass_LapDifference[i][j] = leaderboardLapDifference[carIdx];
                                lBPerClass_CurrentLap[i][j] = leaderboardCurrentLap[carIdx];

                                lBPerClass_DeltaToBest[i][j] = leaderboardDeltaToBest[carIdx];
                                lBPerClass_PositionInClassGain[i][j] = leaderboardPositionInClassGain[carIdx];
                                lBPerClass_PositionInClassGainColor[i][j] = leaderboardPositionInClassGainColor[carIdx];
                                lBPerClass_IRGainEstimation[i][j] = leaderboardIRGainEstimation[carIdx];
                                lBPerClass_TeamName[i][j] = leaderboardTeamName[carIdx];

                                lBPerClass_AbbrevName[i][j] = leaderboardAbbrevName[carIdx];
                                lBPerClass_Initials[i][j] = leaderboardInitials[carIdx];
                            }

                            if (leaderboardLastPitStopDuration.ContainsKey(carIdx))
                            {
                                lBPerClass_LastPitStopDuration[i][j] = leaderboardLastPitStopDuration[carIdx];
                            }
                            else
                            {
                                lBPerClass_LastPitStopDuration[i][j] = default_LastPitStopDuration;
                            }

                            if (leaderboardLastPitLaneDuration.ContainsKey(carIdx))
                            {
                                lBPerClass_LastPitLaneDuration[i][j] = leaderboardLastPitLaneDuration[carIdx];
                            }
                            else
                            {
                                lBPerClass_LastPitLaneDuration[i][j] = default_LastPitLaneDuration;
                            }

                            lBPerClass_GapToLeader[i][j] = leaderboardGapToLeader[(carIdx)];
                            lBPerClass_GapToLeaderString[i][j] = leaderboardGapToLeaderString[(carIdx)];
                            lBPerClass_Interval[i][j] = leaderboardInterval[(carIdx)];
                            lBPerClass_IntervalString[i][j] = leaderboardIntervalString[(carIdx)];

                        }
                        // Each class's car count is its highest displayed class position, and the
                        // running total gives each class's cumulative end position, e.g. 12 and 8
                        // give 12 and 20.
                        opponentsPerClassWithPosition[i] = lBPerClass_PositionInClassDisplayed[i].Values.Max();
                        previousClassNumberOpponentCount += opponentsPerClassWithPosition[i];
                        opponentsPerClassStartingPosition[i] = previousClassNumberOpponentCount;
                    }

                    for (int i = 0; i < opponentsClass.Count; i++)
                    {

                        int carIdx;
                        // The class list fills in live class order when available, otherwise in
                        // SimHub's class order.
                        if (useLivePosition && orderedLivePosition_MyClassList.Count > i)
                        {
                            carIdx = orderedLivePosition_MyClassList[i];
                        }
                        else
                        {
                            carIdx = opponentsInClassCarIdx[i];
                        }

                        //Fast Fill temp dictionnaries
                        if (updateLBSlowPropDictionnaries)
                        {
                            lBClass_ClassColor[i] = leaderboardClassColor[carIdx];
                            lBClass_ClassName[i] = leaderboardClassName[carIdx];
                            lBClass_LicColor[i] = leaderboardLicColor[carIdx];
                            lBClass_SafetyRating[i] = leaderboardSafetyRating[carIdx];
                            lBClass_IRating[i] = leaderboardIRating[carIdx];
                            lBClass_LicString[i] = leaderboardLicString[carIdx];
                            lBClass_CarName[i] = leaderboardCarName[carIdx];
                            lBClass_LastLapTime[i] = leaderboardLastLapTime[carIdx];
                            lBClass_CarNumber[i] = leaderboardCarNumber[carIdx];
                            lBClass_Name[i] = leaderboardName[carIdx];
                            lBClass_IsInPit[i] = leaderboardIsInPit[carIdx];
                            lBClass_IsConnected[i] = leaderboardIsConnected[carIdx];
                            lBClass_BestLapTime[i] = leaderboardBestLapTime[carIdx];
                            lBClass_GapChangeLastLap[i] = leaderboardGapChangeLastLap[carIdx];
                            lBClass_PositionDisplayed[i] = leaderboardPositionDisplayed[carIdx];
                            lBClass_PositionInClassDisplayed[i] = leaderboardPositionInClassDisplayed[carIdx];
                            lBClass_StintLength[i] = leaderboardStintLength[carIdx];
                            lBClass_TireCompound[i] = leaderboardTireCompound[carIdx];
                            lBClass_TireCompoundColor[i] = leaderboardTireCompoundColor[carIdx];
                            lBClass_ClubName[i] = leaderboardClubName[carIdx];

                            lBClass_DeltaToBest[i] = leaderboardDeltaToBest[carIdx];
                            lBClass_PositionInClassGain[i] = leaderboardPositionInClassGain[carIdx];
                            lBClass_PositionInClassGainColor[i] = leaderboardPositionInClassGainColor[carIdx];
                            lBClass_IRGainEstimation[i] = leaderboardIRGainEstimation[carIdx];
                            lBClass_TeamName[i] = leaderboardTeamName[carIdx];

                            lBClass_AbbrevName[i] = leaderboardAbbrevName[carIdx];
                            lBClass_Initials[i] = leaderboardInitials[carIdx];
                        }

                        if (leaderboardLastPitStopDuration.ContainsKey(carIdx))
                        {
                            lBClass_LastPitStopDuration[i] = leaderboardLastPitStopDuration[carIdx];
                        }
                        else
                        {
                            lBClass_LastPitStopDuration[i] = default_LastPitStopDuration;
                        }

                        if (leaderboardLastPitLaneDuration.ContainsKey(carIdx))
                        {
                            lBClass_LastPitLaneDuration[i] = leaderboardLastPitLaneDuration[carIdx];
                        }
                        else
                        {
                            lBClass_LastPitLaneDuration[i] = default_LastPitLaneDuration;
                        }

                        lBClass_GapToLeader[i] = leaderboardGapToLeader[carIdx];
                        lBClass_GapToLeaderString[i] = leaderboardGapToLeaderString[carIdx];
                        lBClass_Interval[i] = leaderboardInterval[carIdx];
                        lBClass_IntervalString[i] = leaderboardIntervalString[carIdx];
                    }


                    // Both flags are cleared, so the next fill waits for the next 10FPS or 1FPS
                    // pass.
                    updateLBSlowPropDictionnaries = false;
                    updateLBFastPropDictionnaries = false;
                }

                Stopwatch_Stop(49);

                #region post 10 FPS variables update gestion for run1FPS only

                if (run1FPS)
                {
                    // End timestamps are taken after the work, so each interval counts from the
                    // end of the last pass.
                    endTime1FPS = DateTime.Now.Ticks;
                }
                if (run5FPS)
                {
                    endTime5FPS = DateTime.Now.Ticks;
                }
                if (run10FPS)
                {
                    endTime10FPS = DateTime.Now.Ticks;
                }
                if (runEvery5Sec)
                {
                    endTime5Sec = DateTime.Now.Ticks;
                }
                #endregion

                // gameReplayOld feeds the replay part of sessionChanged on the next call.
                gameReplayOld = data.GameReplay;

                #region for debug only

                Stopwatch_Stop(0);
                
                // lastExecutionTime takes the latest timing of stopwatch 0, or 0 when none is
                // recorded.
                lastExecutionTime = stopwatch_List.ContainsKey(0) ? stopwatch_List[0].Last() : 0;

                #endregion

            }
            #region iRacingNotRunning

            else
            {
                // Only the running flag changes; the next iRacing frame then differs from
                // iRacingRunningOld and counts as a session change.
                iRacingRunning = false;
            }

            #endregion

        }
    }
}
