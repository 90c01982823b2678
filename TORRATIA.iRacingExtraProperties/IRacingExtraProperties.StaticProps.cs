/*
 * Registers with the SimHub plugin manager the properties the plugin exposes to dashboards and
 * overlays, each under the plugin's runtime type. Each property gets a type and, in most cases, a
 * starting value. Two forms of AddProperty are used. The generic form passes a concrete initial
 * value. The other form passes a System.Type built from a literal, so only the literal's type
 * matters there. Values taken from fields and settings are read at call time, so those members
 * need to be set before PropsDeclaredOnceOnly runs.
 */
using SimHub.Plugins;

namespace TORRATIA.iRacingExtraProperties
{
    public partial class IRacingExtraProperties
    {
        # region Static Properties
        /// <summary>
        /// Takes the manager handed in by the host. Everything in this method is registration only;
        /// none of these values is updated here afterwards.
        /// </summary>
        public void PropsDeclaredOnceOnly(PluginManager pluginManager)
        {
            //Plugin version visible in property PluginString[IRacingExtraProperties.PluginVersion]
            pluginManager.AddProperty<string>("PluginVersion", this.GetType(), Version.PluginVersion);
            // Set to true at registration, so it reads true once this method has run.
            pluginManager.AddProperty<bool>("PluginRunning", this.GetType(), true);

            // USDFI dash
            pluginManager.AddProperty<string>("USDFIDashTexture", this.GetType(), "");
            pluginManager.AddProperty<string>("USDFIDashFlagLights", this.GetType(), "");
            pluginManager.AddProperty<string>("USDFIDashLeftDisplayMode", this.GetType(), "");
            pluginManager.AddProperty<string>("USDFIDashBestLapMode", this.GetType(), "");
            // Page numbering starts at 1 here, unlike the layout values further down, which start
            // at 0.
            pluginManager.AddProperty<int>("USDFIDashCurrentPage", this.GetType(), 1, null);
            // Uses the current value of the pitScreen field, so the starting state follows that
            // field rather than a fixed literal.
            pluginManager.AddProperty<bool>("USDFIPitScreenVisible", this.GetType(), pitScreen, null);
            pluginManager.AddProperty<bool>("USDFITopDisplayToggle", this.GetType(), false);
            pluginManager.AddProperty<string>("FuelToAddMode", this.GetType(), "");

            // custom warnings
            pluginManager.AddProperty<string>("iRacingOP_TrackInfoFlagLightsEnabled", this.GetType(), "");
            pluginManager.AddProperty<string>("iRacingOP_EnableCarTracker", this.GetType(), "");

            // colors
            pluginManager.AddProperty<string>("FPS_Yellow_Threshold", this.GetType(), "");
            pluginManager.AddProperty<string>("FPS_Red_Threshold", this.GetType(), "");

            // single leaderboard (overlay)
            pluginManager.AddProperty<bool>("LeaderboardClassToggle", this.GetType(), false);
            pluginManager.AddProperty<bool>("LeaderboardPositionToggle", this.GetType(), false);
            pluginManager.AddProperty<bool>("LeaderboardClassToggleRelative", this.GetType(), false);
            // In this form, 0.GetType() is just typeof(int). The literal's value is not passed on,
            // and the trailing empty string fills the last argument.
            pluginManager.AddProperty("iRacing_LeaderboardLayout_SLBOffset1", this.GetType(), 0.GetType(), "");

            pluginManager.AddProperty("iRacing_LeaderboardLayout_SLBOffset1", this.GetType(), 0.GetType(), "");
            pluginManager.AddProperty("iRacing_LeaderboardLayout_SLBOffset2", this.GetType(), 0.GetType(), "");
            // 660.GetType() yields the same System.Int32 as 0.GetType(), so this call does not
            // register 660 as a starting width.
            pluginManager.AddProperty("iRacing_LeaderboardLayout_SLBWidth", this.GetType(), 660.GetType(), "");
            pluginManager.AddProperty("iRacing_LeaderboardLayout_SLBOffsetA", this.GetType(), 0.GetType(), "");
            // Likewise, the 5 here only selects the int type.
            pluginManager.AddProperty("iRacing_LeaderboardLayout_SLBVisibleLeaders", this.GetType(), 5.GetType(), "");
            pluginManager.AddProperty<bool>("iRacing_HandbrakeInputVisible", this.GetType(), false);
            pluginManager.AddProperty<string>("WheelImagePath", this.GetType(), "");

            // Background opacity starts at 66, passed as an actual int value through the generic
            // form.
            pluginManager.AddProperty<int>("iRacing_LeaderboardLayout_BackgroundOpacity", this.GetType(), 66);
            // Reads Settings.EnableVideo at this moment, so settings must be loaded before this
            // method runs. A later change in Settings is not carried over by this call.
            pluginManager.AddProperty<bool>("EnableVideo", this.GetType(), Settings.EnableVideo);
            
            // new Single leaderboard columns
            pluginManager.AddProperty("SLB_Position_Visible", this.GetType(), true.GetType(), "");
            pluginManager.AddProperty("SLB_PositionInClass_Visible", this.GetType(), true.GetType(), "");
            pluginManager.AddProperty("SLB_PositionGain_Visible", this.GetType(), true.GetType(), "");
            pluginManager.AddProperty("SLB_CarNumber_Visible", this.GetType(), true.GetType(), "");
            pluginManager.AddProperty("SLB_TireCompound_Visible", this.GetType(), true.GetType(), "");
            pluginManager.AddProperty("SLB_CarLogo_Visible", this.GetType(), true.GetType(), "");
            pluginManager.AddProperty("SLB_CarName_Visible", this.GetType(), true.GetType(), "");
            pluginManager.AddProperty("SLB_TeamName_Visible", this.GetType(), true.GetType(), "");
            pluginManager.AddProperty("SLB_Name_Visible", this.GetType(), true.GetType(), "");
            pluginManager.AddProperty("SLB_ClubName_Visible", this.GetType(), true.GetType(), "");
            pluginManager.AddProperty("SLB_Licence_Visible", this.GetType(), true.GetType(), "");
            pluginManager.AddProperty("SLB_SafetyRating_Visible", this.GetType(), true.GetType(), "");
            pluginManager.AddProperty("SLB_iRating_Visible", this.GetType(), true.GetType(), "");
            pluginManager.AddProperty("SLB_iRGainEstimation_Visible", this.GetType(), true.GetType(), "");
            pluginManager.AddProperty("SLB_BestLapTime_Visible", this.GetType(), true.GetType(), "");
            pluginManager.AddProperty("SLB_DeltaToBest_Visible", this.GetType(), true.GetType(), "");
            pluginManager.AddProperty("SLB_LastLapTime_Visible", this.GetType(), true.GetType(), "");
            pluginManager.AddProperty("SLB_GapChangeLastLap_Visible", this.GetType(), true.GetType(), "");
            pluginManager.AddProperty("SLB_GapToLeaderString_Visible", this.GetType(), true.GetType(), "");
            pluginManager.AddProperty("SLB_Interval_Visible", this.GetType(), true.GetType(), "");
            pluginManager.AddProperty("SLB_LapsSinceLastPit_Visible", this.GetType(), true.GetType(), "");
            pluginManager.AddProperty("SLB_LastPitStopDuration_Visible", this.GetType(), true.GetType(), "");
            pluginManager.AddProperty("SLB_P2P_Visible", this.GetType(), true.GetType(), "");
            // The font size shares the int type with the column positions that follow.
            pluginManager.AddProperty("SLB_RLB_FontSize", this.GetType(), 0.GetType(), "");
            // Each column's left position is registered as an int, in the same column order as the
            // visibility properties above.
            pluginManager.AddProperty("SLB_Position_Left", this.GetType(), 0.GetType(), "");
            pluginManager.AddProperty("SLB_PositionInClass_Left", this.GetType(), 0.GetType(), "");
            pluginManager.AddProperty("SLB_PositionGain_Left", this.GetType(), 0.GetType(), "");
            pluginManager.AddProperty("SLB_CarNumber_Left", this.GetType(), 0.GetType(), "");
            pluginManager.AddProperty("SLB_TireCompound_Left", this.GetType(), 0.GetType(), "");
            pluginManager.AddProperty("SLB_CarLogo_Left", this.GetType(), 0.GetType(), "");
            pluginManager.AddProperty("SLB_CarName_Left", this.GetType(), 0.GetType(), "");
            pluginManager.AddProperty("SLB_TeamName_Left", this.GetType(), 0.GetType(), "");
            pluginManager.AddProperty("SLB_Name_Left", this.GetType(), 0.GetType(), "");
            pluginManager.AddProperty("SLB_ClubName_Left", this.GetType(), 0.GetType(), "");
            pluginManager.AddProperty("SLB_Licence_Left", this.GetType(), 0.GetType(), "");
            
            pluginManager.AddProperty("SLB_Licence_Left", this.GetType(), 0.GetType(), "");
            pluginManager.AddProperty("SLB_SafetyRating_Left", this.GetType(), 0.GetType(), "");
            pluginManager.AddProperty("SLB_iRating_Left", this.GetType(), 0.GetType(), "");
            pluginManager.AddProperty("SLB_iRGainEstimation_Left", this.GetType(), 0.GetType(), "");
            pluginManager.AddProperty("SLB_BestLapTime_Left", this.GetType(), 0.GetType(), "");
            pluginManager.AddProperty("SLB_DeltaToBest_Left", this.GetType(), 0.GetType(), "");
            pluginManager.AddProperty("SLB_LastLapTime_Left", this.GetType(), 0.GetType(), "");
            pluginManager.AddProperty("SLB_GapChangeLastLap_Left", this.GetType(), 0.GetType(), "");
            pluginManager.AddProperty("SLB_GapToLeaderString_Left", this.GetType(), 0.GetType(), "");
            pluginManager.AddProperty("SLB_Interval_Left", this.GetType(), 0.GetType(), "");
            pluginManager.AddProperty("SLB_LapsSinceLastPit_Left", this.GetType(), 0.GetType(), "");
            pluginManager.AddProperty("SLB_LastPitStopDuration_Left", this.GetType(), 0.GetType(), "");
            

            // The P2P column closes the list of left positions, matching its place as the last
            // visibility property.
            pluginManager.AddProperty("SLB_P2P_Left", this.GetType(), 0.GetType(), "");
            // The four width properties cover only the name-like text columns and start at 0
            // through the generic form.
            pluginManager.AddProperty<int>("SLB_CarNameWidth", this.GetType(), 0);
            pluginManager.AddProperty<int>("SLB_TeamNameWidth", this.GetType(), 0);
            pluginManager.AddProperty<int>("SLB_NameWidth", this.GetType(), 0);
            pluginManager.AddProperty<int>("SLB_ClubNameWidth", this.GetType(), 0);
            
            // These are overall layout figures: the row count, the total width of the modular
            // layout and its right-align offset. All are int and start at 0.
            pluginManager.AddProperty<int>("SLB_TotalRows", this.GetType(), 0);
            pluginManager.AddProperty<int>("SLB_Modular_TotalWidth", this.GetType(), 0);
            pluginManager.AddProperty<int>("SLB_Modular_AlignRightOffset", this.GetType(), 0);
        }
        #endregion
    }

}
