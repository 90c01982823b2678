// Stand-in for SimHub's game data: one frame of the running game, as the host hands it to the data plugins.
using System;
using System.Collections.Generic;

namespace GameReaderCommon
{
    public class GameData
    {
        public bool GameRunning { get; set; }
        public string GameName { get; set; }
        public bool GameReplay { get; set; }
        public StatusDataBase NewData { get; set; }
        public StatusDataBase OldData { get; set; }
    }

    public class StatusDataBase
    {
        /// <summary>The game's own sample, as its reader produced it.</summary>
        public object RawData { get; set; }

        public object GetRawDataObject() => RawData;

        public string SessionTypeName { get; set; }
        public string TrackName { get; set; }
        public string CarModel { get; set; }
        public string ReplayMode { get; set; }
        public string FuelUnit { get; set; }
        public double TrackLength { get; set; }
        public double Fuel { get; set; }
        public double FuelPercent { get; set; }
        public double MaxFuel { get; set; }
        public double SpeedKmh { get; set; }
        /// <summary>Driver inputs in percent; steering is 50 at the centre.</summary>
        public double Steering { get; set; }
        public double Throttle { get; set; }
        public double Brake { get; set; }
        public double Clutch { get; set; }
        public double Handbrake { get; set; }
        public string Gear { get; set; }
        public double RoadTemperature { get; set; }
        public double AirTemperature { get; set; }
        public int IsInPitLane { get; set; }
        public int IsInPit { get; set; }
        public int EngineIgnitionOn { get; set; }
        public int EngineStarted { get; set; }
        public int TotalLaps { get; set; }
        public TimeSpan LastLapTime { get; set; }
        public TimeSpan BestLapTime { get; set; }
        public List<Opponent> Opponents { get; set; } = new List<Opponent>();
        public List<Opponent> OpponentsPlayerClass { get; set; } = new List<Opponent>();
        public List<Opponent> OpponentsAheadOnTrack { get; set; } = new List<Opponent>();
        public List<Opponent> OpponentsBehindOnTrack { get; set; } = new List<Opponent>();
        public List<Opponent> OpponentsAheadOnTrackPlayerClass { get; set; } = new List<Opponent>();
        public List<Opponent> OpponentsBehindOnTrackPlayerClass { get; set; } = new List<Opponent>();
    }

    public class Opponent
    {
        public string CarNumber { get; set; }
        public string Initials { get; set; }
        public int Position { get; set; }
        public int PositionInClass { get; set; }
        public int? CurrentLap { get; set; }
        public bool IsCarInPitLane { get; set; }
        public bool IsConnected { get; set; }
        public TimeSpan BestLapTime { get; set; }
        public TimeSpan LastLapTime { get; set; }
        public double? RelativeDistanceToPlayer { get; set; }
        public double? Speed { get; set; }
        public double? TrackPositionPercent { get; set; }
    }
}
