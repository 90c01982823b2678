using System.Collections.Generic;

namespace TORRATIA.iRacingExtraProperties
{
    /// <summary>
    /// Settings of the plugin, saved as JSON under "GeneralSettings". The panel only raises flags,
    /// and the plugin pushes the values to its properties on the next update.
    /// </summary>
    public class IRacingExtraPropertiesSettings
    {
        // General
        public int FPS_Yellow { get; set; } = 50;
        public int FPS_Red { get; set; } = 30;
        public bool DontKeepFxRunning { get; set; } = false;
        public bool EnableVideo { get; set; } = false;
        public string LapQuality { get; set; } = "";

        /// <summary>
        /// Name of the wheel picture in the image library; null until one is chosen, then Init
        /// takes the last one listed.
        /// </summary>
        public string WheelImageName { get; set; }
        public string WheelImagePath { get; set; }
        public List<string> WheelImagelist { get; set; }

        // Universal dash: pages 1 to 10, and the index of the current one among the enabled pages
        public bool USDFIPageEnabled1 { get; set; } = true;
        public bool USDFIPageEnabled2 { get; set; } = true;
        public bool USDFIPageEnabled3 { get; set; } = true;
        public bool USDFIPageEnabled4 { get; set; } = true;
        public bool USDFIPageEnabled5 { get; set; } = true;
        public bool USDFIPageEnabled6 { get; set; } = true;
        public bool USDFIPageEnabled7 { get; set; } = true;
        public bool USDFIPageEnabled8 { get; set; } = true;
        public bool USDFIPageEnabled9 { get; set; } = true;
        public bool USDFIPageEnabled10 { get; set; } = true;
        public int USDFICurrentPage { get; set; } = 0;
        public bool USDFIDashTexture_1 { get; set; } = true;
        public bool USDFIDashLeftDisplayMode_0 { get; set; } = true;
        public bool USDFIDashLeftDisplayMode_1 { get; set; } = false;
        public bool USDFIDashBestLapMode_0 { get; set; } = true;
        public bool USDFIDashFlagLights { get; set; } = true;
        public bool USDFIDashScreenChangeAutomation { get; set; } = true;
        public bool USDFIDashTopDisplayMode_1 { get; set; } = false;

        // Fuel
        public double FuelCalcMarginLapSessionLaps { get; set; } = 1;
        public double FuelCalcMarginTimeSessionLaps { get; set; } = 1;
        public bool FuelToAddMode_0 { get; set; } = true;

        // Overlays
        public bool IRacingOP_EnableCarTracker { get; set; } = true;
        public bool IRacingOP_TrackInfoFlagLightsEnabled { get; set; } = true;
        public bool IRacingOP_LeaderboardDefaultClass_0 { get; set; } = true;
        public bool IRacingOP_LeaderboardDefaultPositionFocus_0 { get; set; } = true;
        public bool IRacingOP_LeaderboardDefaultClassRelative_0 { get; set; } = true;
        public bool IRacingOP_LeaderboardNames_0 { get; set; } = true;
        public bool IRacingOP_LeaderboardNames_1 { get; set; } = false;
        public bool IRacingOP_LeaderboardNames_2 { get; set; } = false;
        public bool IRacingOP_LeaderboardRelativeNames_0 { get; set; } = true;
        public bool IRacingOP_LeaderboardRelativeNames_1 { get; set; } = false;
        public bool IRacingOP_LeaderboardRelativeNames_2 { get; set; } = false;

        /// <summary>
        /// Get-only and created up front, so the panel and the plugin always find an object.
        /// </summary>
        public ControlName IRacingOP_LeaderboardToggleClassFocusButton { get; } = new ControlName();

        // Leaderboards: layout, and the columns shown in race and other sessions
        public int LBBackgroundOpacity { get; set; } = 66;
        public int LBFontSize { get; set; } = 12;
        public bool AlignSLBRight { get; set; } = false;
        public int SLBMaxRows { get; set; } = 20;
        public int SLBLeadSplit { get; set; } = 5;
        public bool SLB_PitTimer_1 { get; set; } = true;
        public bool SLB_iRatingFormat_1 { get; set; } = true;
        public bool DisplayLiveClassPosition { get; set; } = true;
        public int SLBColumn_CarNameWidth { get; set; } = 100;
        public int SLBColumn_TeamNameWidth { get; set; } = 120;
        public int SLBColumn_NameWidth { get; set; } = 120;
        public int SLBColumn_ClubNameWidth { get; set; } = 80;
        public bool SLBColumn_Race_GlobalPosition { get; set; } = true;
        public bool SLBColumn_Race_PositionInClass { get; set; } = true;
        public bool SLBColumn_Race_PositionGain { get; set; } = true;
        public bool SLBColumn_Race_CarNumber { get; set; } = true;
        public bool SLBColumn_Race_TireCompound { get; set; } = true;
        public bool SLBColumn_Race_CarLogo { get; set; } = true;
        public bool SLBColumn_Race_CarName { get; set; } = true;
        public bool SLBColumn_Race_TeamName { get; set; } = true;
        public bool SLBColumn_Race_Name { get; set; } = true;
        public bool SLBColumn_Race_ClubName { get; set; } = true;
        public bool SLBColumn_Race_Licence { get; set; } = true;
        public bool SLBColumn_Race_SafetyRating { get; set; } = true;
        public bool SLBColumn_Race_iRating { get; set; } = true;
        public bool SLBColumn_Race_iRGainEstimation { get; set; } = true;
        public bool SLBColumn_Race_BestLapTime { get; set; } = true;
        public bool SLBColumn_Race_LastLapTime { get; set; } = true;
        public bool SLBColumn_Race_Pace { get; set; } = true;
        public bool SLBColumn_Race_Gap { get; set; } = true;
        public bool SLBColumn_Race_Interval { get; set; } = true;
        public bool SLBColumn_Race_StintLenght { get; set; } = true;
        public bool SLBColumn_Race_StopLenght { get; set; } = true;
        public bool SLBColumn_Race_PushToPass { get; set; } = true;
        public bool SLBColumn_NonRace_GlobalPosition { get; set; } = true;
        public bool SLBColumn_NonRace_PositionInClass { get; set; } = true;
        public bool SLBColumn_NonRace_CarNumber { get; set; } = true;
        public bool SLBColumn_NonRace_TireCompound { get; set; } = true;
        public bool SLBColumn_NonRace_CarLogo { get; set; } = true;
        public bool SLBColumn_NonRace_CarName { get; set; } = true;
        public bool SLBColumn_NonRace_TeamName { get; set; } = true;
        public bool SLBColumn_NonRace_Name { get; set; } = true;
        public bool SLBColumn_NonRace_ClubName { get; set; } = true;
        public bool SLBColumn_NonRace_Licence { get; set; } = true;
        public bool SLBColumn_NonRace_SafetyRating { get; set; } = true;
        public bool SLBColumn_NonRace_iRating { get; set; } = true;
        public bool SLBColumn_NonRace_BestLapTime { get; set; } = true;
        public bool SLBColumn_NonRace_Delta { get; set; } = true;
        public bool SLBColumn_NonRace_LastLapTime { get; set; } = true;
        public bool SLBColumn_NonRace_Pace { get; set; } = true;
        public bool SLBColumn_NonRace_StintLenght { get; set; } = true;
        public bool SLBColumn_NonRace_StopLenght { get; set; } = true;
        public bool SLBColumn_NonRace_PushToPass { get; set; } = true;

        /// <summary>
        /// Chat messages, each a formula whose value is sent by its Chat_Send_Message_NN action.
        /// </summary>
        public string ChatMsg01 { get; set; } = "";
        public string ChatMsg02 { get; set; } = "";
        public string ChatMsg03 { get; set; } = "";
        public string ChatMsg04 { get; set; } = "";
        public string ChatMsg05 { get; set; } = "";
        public string ChatMsg06 { get; set; } = "";
        public string ChatMsg07 { get; set; } = "";
        public string ChatMsg08 { get; set; } = "";
        public string ChatMsg09 { get; set; } = "";
        public string ChatMsg10 { get; set; } = "";
    }
}
