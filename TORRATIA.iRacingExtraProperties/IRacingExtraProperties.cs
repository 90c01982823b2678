/*
 * Holds the state of a SimHub plugin for iRacing, which implements SimHub's IPlugin, IDataPlugin
 * and IWPFSettingsV2 interfaces. Because the class is partial, every other part of it reads and
 * writes these same fields. The fields are grouped under headings for session data, fuel
 * calculation, pit info, track recording, acceleration timing, leaderboard, relative gaps, sectors
 * and loop timing. Many fields have an Old twin that can keep an earlier value beside the current
 * one. Apart from plain fields and one auto-property, the only members are the menu icon and the
 * menu title.
 */
using System;
using System.Windows;
using System.Windows.Media;
using Newtonsoft.Json;
using System.Windows.Controls;
using GameReaderCommon;
using SimHub.Plugins;
using System.Collections.Generic;
using iRSDKSharp;
using System.Runtime.InteropServices.ComTypes;
using System.Windows.Media.Animation;
using System.Runtime.CompilerServices;
using TORRATIA.iRacingExtraProperties.Properties;

namespace TORRATIA.iRacingExtraProperties
{
    [PluginDescription("Settings and properties for various iRacing dashes and overlays")]
    [PluginAuthor("Example Author")]
    [PluginName("TORRATIA - iRacing Extra Properties")]
    public partial class IRacingExtraProperties : IPlugin, IDataPlugin, IWPFSettingsV2
    {
        /// <summary>
        /// Auto-property with a public setter, so code outside the class can assign it; it stays
        /// null until then.
        /// </summary>
        public PluginManager PluginManager { get; set; }

        /// <summary>
        /// A public field rather than a property, so any code holding the plugin instance can read
        /// or replace it directly; it is null until assigned.
        /// </summary>
        public IRacingExtraPropertiesSettings Settings;

        /// <summary>
        /// These three switches start false and have no setter here, so they change only if another
        /// part of this partial class assigns them.
        /// </summary>
        private bool logPerf = false;
        private bool recordRefLapFromReplays = false;
        private bool recordPitLanesFromReplays = false;

        // Common
        private double lastExecutionTime = 0;
        /// <summary>
        /// iRacingRunningOld and gameReplayOld sit beside the current value, so a comparison
        /// between an earlier and a later reading is possible.
        /// </summary>
        private bool iRacingRunning;
        private bool iRacingRunningOld;
        private bool gameReplayOld;
        /// <summary>
        /// Both samples use the DataSampleEx type nested in IRacingReader; irOldData is a second
        /// field of the same type, so an earlier frame can be held beside the current one.
        /// </summary>
        private IRacingReader.DataSampleEx irData;
        private IRacingReader.DataSampleEx irOldData;
        /// <summary>
        /// The seven opponent lists share one element type and start null, so each must be assigned
        /// before it is read or enumerated.
        /// </summary>
        private List<Opponent> opponents;
        private List<Opponent> opponentsOld;
        private List<Opponent> opponentsClass;
        private List<Opponent> opponentsAhead;
        private List<Opponent> opponentsBehind;
        private List<Opponent> opponentsAheadInClass;
        private List<Opponent> opponentsBehindInClass;
        /// <summary>
        /// Expression-bodied, so every read calls ToIcon on the resource again instead of returning
        /// a cached ImageSource.
        /// </summary>
        public System.Windows.Media.ImageSource PictureIcon => this.ToIcon(Resources.MenuIconiRacing);
        /// <summary>
        /// Returns the same fixed literal on every read.
        /// </summary>
        public string LeftMenuTitle => "iRacing Extras";
        private bool isSessionLimitedLaps = false;
        private bool isSessionLimitedTime = false;
        private bool opponentsCountChanged = false;
        /// <summary>
        /// Unsigned 64-bit, so it cannot hold a negative value.
        /// </summary>
        private ulong engineWarning = 0;
        private string RadioDriverName;
        private string RadioDriverNameOld;
        private string RadioCarNumber;
        private bool ignitionInput = false;
        private bool starterInput = false;
        private bool starterButton;
        private double energyERSBatteryPct = 0d;
        private double energyMGU_KLapDeployPct = 0d;
        private double energyBatteryToMGU_KLap = 0d;
        private int dcMGUKDeployMode;
        private double HYSSoc;
        private double HYSLapDeploy;
        private bool lapChanged;
        private bool startTempsStored;
        private double trackTempSessionStart;
        private double airTempSessionStart;
        private bool isRace;
        private bool isRaceOld;
        private bool sessionChanged;
        private bool sessionStringUpdated;
        private int enterExitReset;
        private int sessionState;
        private int sessionStateOld;
        private int currentLapOld;
        private int completedLaps;
        private bool isTeamEvent;
        private bool leaderboardClassToggle;
        private bool leaderboardPositionToggle;
        private bool leaderboardClassToggleRelative;


        // USDFI
        private bool USDFIDashTopDisplayMode = false;
        private int currentPageIndex;

        // FUEL CALC
        private bool pitScreen = false;
        /// <summary>
        /// Nullable, so null stays distinct from a real amount of zero; the default is null.
        /// </summary>
        private double? fuelToAdd;
        private int sessionTimeRemain;
        private double fuel;
        private double fuelLitersPerLap;
        private double myBestLapTimeSeconds;
        private double fuelMarginLapSessionLaps;
        private double fuelMarginTimeSessionLaps;
        private double lapsRemainingFuelCalc;
        private double fuelUnitFactor;
        private double fuelLitersLastLap;
        private double fuelMaxLitersPerLap;
        private double fuelToAddPushing;
        private double fuelRemainingLaps;
        private double fuelPerLapTargetFuelAmount;
        private string fuelPerLapTargetType;
        private int fuelToAddMode;
        /// <summary>
        /// Explicitly null at the start, which is the same as the default for a nullable double.
        /// </summary>
        private double? fuelToAddButtonValue = null;
        private bool PitWindowIsOpen = false;
        private bool PitWindowIsOpenPushing = false;
        private double fuelRefuelTarget;
        private double pitServiceFuel;
        private bool refuelToggle;

        // PIT INFO
        private double? distanceToPitBox = null;
        private double driverPitTrkPct = 0.0;
        private double trackLength = 0.0;
        private float myLapDistPct;
        private float myLapDistPctOld;
        /// <summary>
        /// Both track location fields start at -1 instead of the int default of 0.
        /// </summary>
        private int myTrkLocOld = -1;
        private int myTrkLoc = -1;
        private double? distanceToPitEntry = null;
        private double? distanceToPitExit = null;
        private bool loadedPitDistances = false;
        private bool pitLaneLengthCalculated = false;
        private bool pitspeedlimitDone = false;
        /// <summary>
        /// Static, so one value is shared by every instance of the class, and code outside the
        /// class can reach it through the class name.
        /// </summary>
        public static string trackName;
        /// <summary>
        /// Nullable and null until assigned, like the pit distances above.
        /// </summary>
        private double? pitLaneLength = null;
        private double? driveThroughDuration = null;

        // TRACK RECORDER
        private bool loadedBestLap = false;
        private bool startLapTracking = false;
        private bool endedLapTracking = false;
        private bool saveTrackedLap = false;
        private bool trackedLapReady = false;
        private string carModel;
        /// <summary>
        /// Starts as an empty string rather than null, so string calls on it do not throw before a
        /// path is set.
        /// </summary>
        private string pathPTrackerLap = "";
        private double myTrackedLapDistPctOld = 0;
        private float myTrackedEstTimeOld = 0;

        // TOP GEAR
        private bool underPaceCar;
        private string WheelImagePathProp;
        private string WheelImagePathPropOld;
        private bool handbrakeInputVisibility;

        // ACCEL METER //
        private double? speedkph = null;
        private double? speedmph = null;
        /// <summary>
        /// The timers and results for the 0-100 and 0-60 runs start at 0; each result has an Old
        /// copy and a hasStopped flag beside it.
        /// </summary>
        private double time100 = 0;
        private double time60 = 0;
        private double time0To100 = 0;
        private double time0To60 = 0;
        private double time0To100Old = 0;
        private double time0To60Old = 0;
        private bool hasStopped100 = false;
        private bool hasStopped60 = false;

        // PIT SPEED //
        private string pitspeedlimitRaw = "NONE";
        private double pitspeedlimit;
        private double timePitSpeed;
        private double time0ToPitSpeed = 0;
        private double time0ToPitSpeedOld = 0;
        private bool hasStoppedPit = false;

        // Radar, TIMER STACK //
        private double myAllTimeBest;
        /// <summary>
        /// TimeSpan fields default to TimeSpan.Zero until assigned.
        /// </summary>
        private TimeSpan myLastLap;
        private TimeSpan myOldLastLap;
        private int myIncidentCount;
        private int myOldIncidentCount;
        private float myEstTime;
        private double myClassEstLap;
        private bool collectDriverDataDone;
        private bool useLivePosition;
        private int myPosition;
        private bool myPositionChanged;
        private bool myPositionInClassChanged;
        private int myPositionInClass;


        // LEADERBOARD //
        // COMMON PROPERTIES
        private readonly double? default_leaderCoveredDist = null;
        private readonly double? default_leaderLapDistPct = null;
        private readonly bool default_leaderFound = false;
        private readonly double default_leaderboardLastPitInTime = 0;
        private readonly double default_leaderboardLastPitLaneInTime = 0;
        private readonly double default_leaderboardLastPitStopDuration = 0;
        private readonly double default_leaderboardLastPitLaneDuration = 0;
        /// <summary>
        /// The nullable defaults are null, so a missing class lap time or class index stays
        /// distinct from 0.
        /// </summary>
        private readonly double? default_CarClassEstLapTime = null;
        private readonly int? default_ClassArrayIndex = null;
        private readonly double default_IRating = 0;
        private readonly bool default_IsInPit = false;
        private readonly bool default_IsConnected = false;
        private readonly double default_DeltaToBest = 0d;
        private readonly int default_Position = 0;
        private readonly int default_PositionDisplayed = 0;
        private readonly int default_PositionInClass = 0;
        private readonly int default_PositionInClassDisplayed = 0;
        private readonly long default_CarClassID = 0;
        private readonly int default_CarClassRelSpeed = 0;


        // LEADERBOARD // SLB
        private bool SLB_Top15DividerVisible;
        private bool updateLBFastPropDictionnaries;
        private bool updateLBSlowPropDictionnaries;

        // CAR AHEAD
        private bool slowCarAhead;
        private bool slowCarAheadOld;
        private bool stoppedCarAhead;
        private bool stoppedCarAheadOld;
        /// <summary>
        /// Nullable, so having no distance stays distinct from a distance of 0.
        /// </summary>
        private double? slowCarAheadDistance;
        private int carAheadInClassCarIdx;
        private int carBehindInClassCarIdx;

        // NON-RELATIVE
        private double? nonRelativeGapToPLayerAhead00;
        private int nonRelativePositionInClassAhead00;
        private TimeSpan nonRelativeLastLapTimeAhead00;
        private string nonRelativeClassColorAhead00;
        private string nonRelativeNameAhead00;
        private double? nonRelativeGapChangeLastLapAhead00;
        private double? nonRelativeLapDifferenceAhead00;
        private string nonRelativeLicenceColorAhead00;
        private string nonRelativeLicenceStringAhead00;
        private string nonRelativeLicenceTextColorAhead00;
        private string nonRelativeCarNumberInClassAhead00;
        private string nonRelativeCarLogoPathAhead00;
        private string nonRelativeGapToPlayerColorAhead00;
        private string nonRelativeTeamNameAhead00;
        private string nonRelativeAbbrevNameAhead00;
        private string nonRelativeInitialsAhead00;
        private TimeSpan nonRelativeBestLapTimeAhead00;
        private double? nonRelativeLapsSinceLastPitAhead00;
        /// <summary>
        /// Mirrors the Ahead00 block above field for field: 18 fields each.
        /// </summary>
        private double? nonRelativeGapToPLayerBehind00;
        private int nonRelativePositionInClassBehind00;
        private TimeSpan nonRelativeLastLapTimeBehind00;
        private string nonRelativeClassColorBehind00;
        private string nonRelativeNameBehind00;
        private double? nonRelativeGapChangeLastLapBehind00;
        private double? nonRelativeLapDifferenceBehind00;
        private string nonRelativeLicenceColorBehind00;
        private string nonRelativeLicenceStringBehind00;
        private string nonRelativeLicenceTextColorBehind00;
        private string nonRelativeCarNumberInClassBehind00;
        private string nonRelativeCarLogoPathBehind00;
        private string nonRelativeGapToPlayerColorBehind00;
        private string nonRelativeTeamNameBehind00;
        private string nonRelativeAbbrevNameBehind00;
        private string nonRelativeInitialsBehind00;
        private TimeSpan nonRelativeBestLapTimeBehind00;
        private double? nonRelativeLapsSinceLastPitBehind00;

        private double globalSoF;
        private double myClassSoF;
        private double fudge;
        private double expectedScore;

        // Actual per-loop values
        private string sessionFlagsData;
        private int myCarIdx;
        private int spectatedCarIdx;
        private int overallBestLapTimeCarIdx;
        private int playerClassBestLapTimeCarIdx;
        private long myCarClassRelSpeed;
        // P2P
        private object p2pCount;
        private int myP2PCount;
        private object p2pStatus;
        private bool myP2PStatus;
        private bool PushToPassAllowed;
        // SECTORS
        private TimeSpan currentSectorTime;
        private TimeSpan currentSectorBestTime;
        private bool startTracking;
        private int recordedSectorTimes;
        private double timeOffset;
        private int sectorindexNew;
        private int sectorindexOld;
        /// <summary>
        /// currentSectorIndex is a long, while sectorindexNew and sectorindexOld are int.
        /// </summary>
        private long currentSectorIndex;
        /// <summary>
        /// Both frame times start at 0.
        /// </summary>
        private double newframeTime = 0;
        private double oldframeTime = 0;
        private TimeSpan optimalLapTime;
        private TimeSpan sessionOverallFastestLapTime;
        private TimeSpan sessionMyClassFastestLapTime;
        /// <summary>
        /// Both flags start false, and qualiSessionNum keeps the int default of 0 until it is set,
        /// so a value of 0 alone does not show that a session was found.
        /// </summary>
        private bool searchForQualiSessionDone = false;
        private bool qualiSessionNumFound = false;
        private int qualiSessionNum;

        // CUSTOM TRACKS
        // Spa-Francorchamps
        private bool isTrackSpa;

        // Used for events with different loop speed.
        long time;
        long endTime5Sec;
        long endTime1FPS;
        long endTime5FPS;
        long endTime10FPS;
        /// <summary>
        /// The four run flags default to false until assigned.
        /// </summary>
        bool runEvery5Sec;
        bool run1FPS;
        bool run5FPS;
        bool run10FPS;
    }
}
