using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using GameReaderCommon;
using IRacingReader;
using iRacingSDK;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SimHub.Plugins;
using TORRATIA.ExtraInputProperties;
using TORRATIA.iRacingExtraProperties;

namespace Example
{
    /// <summary>A frames file: the session data, then one game frame after another.</summary>
    public class SessionFile
    {
        /// <summary>Settings of the plugins as a user saved them, by name ("ExtraInputProperties.GeneralSettings").</summary>
        public Dictionary<string, JObject> Settings { get; set; } = new Dictionary<string, JObject>();
        public SessionData SessionData { get; set; }
        public List<Frame> Frames { get; set; } = new List<Frame>();

        public static SessionFile Read(string path) => JsonConvert.DeserializeObject<SessionFile>(File.ReadAllText(path));
    }

    public class Frame
    {
        public bool GameRunning { get; set; } = true;
        public string GameName { get; set; } = "IRacing";
        public bool GameReplay { get; set; }
        public StatusDataBase Status { get; set; }
        public Telemetry Telemetry { get; set; } = new Telemetry();
        public Dictionary<string, object> SessionDataDict { get; set; } = new Dictionary<string, object>();
        /// <summary>Properties that the host publishes: device readings, control states, computed values.</summary>
        public Dictionary<string, object> Properties { get; set; } = new Dictionary<string, object>();
        /// <summary>Actions triggered after the frame, by full name.</summary>
        public List<string> Actions { get; set; } = new List<string>();
        /// <summary>How long the game stays on this frame; 0 gives one DataUpdate.</summary>
        public double Seconds { get; set; }
    }

    /// <summary>Does SimHub's part: creates the plugins, starts them, feeds them frames and ends them.</summary>
    public class Host
    {
        public PluginManager Manager { get; } = new PluginManager();
        public ExtraInputProperties Input { get; } = new ExtraInputProperties();
        public IRacingExtraProperties IRacing { get; } = new IRacingExtraProperties();
        private IDataPlugin[] Plugins => new IDataPlugin[] { Input, IRacing };
        private StatusDataBase previous;

        /// <param name="properties">Properties that other plugins publish before these start, such as
        /// the switches that the iRacing plugin reads once ("AAA.RecordPitLanesFromReplays").</param>
        public Host(Dictionary<string, JObject> settings, Dictionary<string, object> properties = null)
        {
            foreach (var property in properties ?? new Dictionary<string, object>())
            {
                Manager.SetHostPropertyValue(property.Key, property.Value);
            }
            Directory.CreateDirectory(PluginExtensions.SettingsFolder);
            foreach (var entry in settings)
            {
                File.WriteAllText(Path.Combine(PluginExtensions.SettingsFolder, entry.Key + ".json"), entry.Value.ToString());
            }
            foreach (IDataPlugin plugin in Plugins)
            {
                plugin.PluginManager = Manager;
                plugin.Init(Manager);
            }
        }

        /// <summary>Calls DataUpdate on the frame, triggers its actions, then calls DataUpdate
        /// at SimHub's pace (60 times a second) until the frame's Seconds have passed.</summary>
        public void Feed(Frame frame, SessionData sessionData)
        {
            Update(frame, sessionData);
            foreach (string action in frame.Actions)
            {
                Manager.TriggerAction(action);
            }
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed.TotalSeconds < frame.Seconds)
            {
                Thread.Sleep(TimeSpan.FromSeconds(1 / 60.0));
                Update(frame, sessionData);
            }
        }

        private void Update(Frame frame, SessionData sessionData)
        {
            foreach (var property in frame.Properties)
            {
                Manager.SetHostPropertyValue(property.Key, property.Value);
            }
            StatusDataBase status = frame.GameRunning ? frame.Status ?? new StatusDataBase() : null;
            if (status != null)
            {
                status.RawData = new DataSampleEx { Telemetry = frame.Telemetry, SessionData = sessionData, SessionDataDict = frame.SessionDataDict };
            }
            var data = new GameData { GameRunning = frame.GameRunning, GameName = frame.GameName, GameReplay = frame.GameReplay, NewData = status, OldData = previous };
            previous = status;
            Manager.SetGameData(data);
            foreach (IDataPlugin plugin in Plugins)
            {
                plugin.DataUpdate(Manager, ref data);
            }
        }

        public void Feed(SessionFile file)
        {
            foreach (Frame frame in file.Frames)
            {
                Feed(frame, file.SessionData);
            }
        }

        /// <summary>Every property of the two plugins, one "name = value" a line.</summary>
        public IEnumerable<string> Properties() => Manager.GetAllPropertiesNames()
            .Where(name => name.StartsWith(nameof(ExtraInputProperties) + ".") || name.StartsWith(nameof(IRacingExtraProperties) + "."))
            .OrderBy(name => name, StringComparer.Ordinal)
            .Select(name => name + " = " + Manager.GetPropertyValue(name));

        public void End()
        {
            foreach (IDataPlugin plugin in Plugins)
            {
                plugin.End(Manager);
            }
        }
    }
}
