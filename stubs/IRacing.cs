// Stand-in for the iRacing libraries that SimHub ships: the sample that SimHub's iRacing reader hands over
// (telemetry, session data) and the replay commands sent to the game. Only the members the plugin calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace IRacingReader
{
    public class DataSampleEx
    {
        public iRacingSDK.Telemetry Telemetry { get; set; } = new iRacingSDK.Telemetry();
        public iRacingSDK.SessionData SessionData { get; set; } = new iRacingSDK.SessionData();
        /// <summary>Session data by dotted path, such as "CarSetup.TiresControls.Controls.PowerMode".</summary>
        public Dictionary<string, object> SessionDataDict { get; set; } = new Dictionary<string, object>();
    }
}

namespace iRacingSDK
{
    public enum TrackLocation { NotInWorld = -1, OffTrack = 0, InPitStall = 1, AproachingPits = 2, OnTrack = 3 }

    [Flags]
    public enum SessionFlags : uint
    {
        checkered = 0x1, white = 0x2, green = 0x4, yellow = 0x8, red = 0x10, blue = 0x20, debris = 0x40, crossed = 0x80,
        yellowWaving = 0x100, oneLapToGreen = 0x200, greenHeld = 0x400, tenToGo = 0x800, fiveToGo = 0x1000,
        randomWaving = 0x2000, caution = 0x4000, cautionWaving = 0x8000, black = 0x10000, disqualify = 0x20000,
        servicible = 0x40000, furled = 0x80000, repair = 0x100000,
        startHidden = 0x10000000, startReady = 0x20000000, startSet = 0x40000000, startGo = 0x80000000
    }

    /// <summary>
    /// One telemetry sample, by variable name. Values may be plain (int, double, bool, arrays) or read from JSON;
    /// TryGetValue and the typed members answer in the types the game's variables have.
    /// </summary>
    public class Telemetry : Dictionary<string, object>
    {
        public new bool TryGetValue(string name, out object value)
        {
            if (!base.TryGetValue(name, out value)) return false;
            if (value is JArray array)
            {
                value = array.Any(v => v.Type == JTokenType.Boolean) ? array.ToObject<bool[]>()
                    : array.All(v => v.Type == JTokenType.Integer) ? (object)array.ToObject<int[]>() : array.ToObject<float[]>();
                this[name] = value;
            }
            else if (value is long number)
            {
                value = (int)number;
            }
            return true;
        }

        private object Value(string name) => TryGetValue(name, out object value) ? value : null;

        private T[] ArrayOf<T>(string name)
        {
            if (!base.TryGetValue(name, out object value)) return new T[0];
            if (!(value is T[] values))
            {
                // Converted once a sample: the plugin reads these arrays car by car.
                values = JArray.FromObject(value).ToObject<T[]>();
                this[name] = values;
            }
            return values;
        }

        public int SessionNum => Convert.ToInt32(Value("SessionNum"));
        public double SessionTime => Convert.ToDouble(Value("SessionTime"));
        public int CamCarIdx => Convert.ToInt32(Value("CamCarIdx"));
        public int RadioTransmitCarIdx => Value("RadioTransmitCarIdx") is object carIdx ? Convert.ToInt32(carIdx) : -1;
        public bool IsOnTrack => Convert.ToBoolean(Value("IsOnTrack"));
        public bool IsReplayPlaying => Convert.ToBoolean(Value("IsReplayPlaying"));
        public bool UnderPaceCar => Convert.ToBoolean(Value("UnderPaceCar"));
        public float PitSvFuel => Convert.ToSingle(Value("PitSvFuel"));
        public int EngineWarnings => Convert.ToInt32(Value("EngineWarnings"));
        public SessionFlags SessionFlags => (SessionFlags)Convert.ToUInt32(Value("SessionFlags"));
        public float[] CarIdxEstTime => ArrayOf<float>("CarIdxEstTime");
        public float[] CarIdxLapDistPct => ArrayOf<float>("CarIdxLapDistPct");
        public int[] CarIdxLap => ArrayOf<int>("CarIdxLap");
        public int[] CarIdxLapCompleted => ArrayOf<int>("CarIdxLapCompleted");
        public bool[] CarIdxOnPitRoad => ArrayOf<bool>("CarIdxOnPitRoad");
        public TrackLocation[] CarIdxTrackSurface => ArrayOf<int>("CarIdxTrackSurface").Select(v => (TrackLocation)v).ToArray();

        /// <summary>"Is&lt;flag&gt;" for each session flag, read from the SessionFlags bits.</summary>
        public Dictionary<string, bool> SessionFlagsDetails =>
            Enum.GetValues(typeof(SessionFlags)).Cast<SessionFlags>().ToDictionary(flag => "Is" + flag, flag => SessionFlags.HasFlag(flag));
    }

    public class SessionData
    {
        public int InfoUpdate { get; set; }
        public _WeekendInfo WeekendInfo { get; set; } = new _WeekendInfo();
        public _DriverInfo DriverInfo { get; set; } = new _DriverInfo();
        public _SessionInfo SessionInfo { get; set; } = new _SessionInfo();
        public _SplitTimeInfo SplitTimeInfo { get; set; } = new _SplitTimeInfo();

        public class _WeekendInfo
        {
            public long TeamRacing { get; set; }
            public string TrackPitSpeedLimit { get; set; } = "";
            public string Category { get; set; } = "";
        }

        public class _DriverInfo
        {
            /// <summary>Indexed by CarIdx.</summary>
            public _Drivers[] CompetingDrivers { get; set; } = new _Drivers[0];
            public double DriverCarEstLapTime { get; set; }
            public double DriverPitTrkPct { get; set; }
            public double DriverCarMaxFuelPct { get; set; }
            public double DriverCarFuelKgPerLtr { get; set; }

            public class _Drivers
            {
                public long CarIdx { get; set; }
                public string UserName { get; set; } = "";
                public string AbbrevName { get; set; } = "";
                public string TeamName { get; set; } = "";
                public long UserID { get; set; }
                public string CarNumber { get; set; } = "";
                public string CarScreenName { get; set; } = "";
                public string CarScreenNameShort { get; set; } = "";
                public long CarClassID { get; set; }
                public string CarClassShortName { get; set; } = "";
                public long CarClassRelSpeed { get; set; }
                public string CarClassColor { get; set; } = "0xffffff";
                public long CarIsAI { get; set; }
                public long IRating { get; set; }
                public string LicString { get; set; } = "";
                public string ClubName { get; set; } = "";
            }
        }

        public class _SessionInfo
        {
            public _Sessions[] Sessions { get; set; } = new _Sessions[0];

            public class _Sessions
            {
                public string SessionType { get; set; } = "";
                public bool IsLimitedSessionLaps { get; set; }
                public bool IsLimitedTime { get; set; }
                public long ResultsNumLeadChanges { get; set; }
                public long ResultsNumCautionFlags { get; set; }
                public long ResultsNumCautionLaps { get; set; }
                public string SessionTrackRubberState { get; set; } = "";
                public long ResultsOfficial { get; set; }
                public _ResultsPositions[] ResultsPositions { get; set; } = new _ResultsPositions[0];

                public class _ResultsPositions
                {
                    public long CarIdx { get; set; }
                    public long Position { get; set; }
                    public long ClassPosition { get; set; }
                }
            }
        }

        public class _SplitTimeInfo
        {
            public _Sectors[] Sectors { get; set; } = new _Sectors[0];

            public class _Sectors
            {
                public long SectorNum { get; set; }
                public double SectorStartPct { get; set; }
            }
        }
    }

    public static class iRacing
    {
        public static ReplayControl Replay { get; } = new ReplayControl();
    }

    /// <summary>Stands in for the replay commands sent to the game: it keeps the last command given.</summary>
    public class ReplayControl
    {
        public string LastCommand { get; private set; }

        public void MoveToPrevFrame() => LastCommand = nameof(MoveToPrevFrame);
        public void MoveToNextFrame() => LastCommand = nameof(MoveToNextFrame);
        public void MoveToNextSession() => LastCommand = nameof(MoveToNextSession);
        public void MoveToNextLap() => LastCommand = nameof(MoveToNextLap);
        public void MoveToPrevIncident() => LastCommand = nameof(MoveToPrevIncident);
        public void MoveToNextIncident() => LastCommand = nameof(MoveToNextIncident);
        public void MoveToStart() => LastCommand = nameof(MoveToStart);
        public void MoveToEnd() => LastCommand = nameof(MoveToEnd);
        public void MoveToStartOfRace() => LastCommand = nameof(MoveToStartOfRace);
    }
}
