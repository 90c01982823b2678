using System;
using System.Collections.Generic;
using System.IO;
using Example;
using SimHub.Plugins;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The example host over the sample session, with its settings and data files in a fresh
    /// folder. The plugins write some files beside the program, so those are removed too.
    /// </summary>
    public sealed class TestHost : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "plugins-" + Guid.NewGuid().ToString("N"));
        public SessionFile File { get; } = SessionFile.Read(Path.Combine(AppContext.BaseDirectory, "session.json"));
        public Host Host { get; private set; }

        public TestHost()
        {
            RemovePluginFiles();
            PluginExtensions.SettingsFolder = folder;
            // One DataUpdate a frame: the plugin's timed blocks then run on the first frame only,
            // whatever the pace of the machine.
            File.Frames.ForEach(frame => frame.Seconds = 0);
        }

        public Host Start(Dictionary<string, object> properties = null)
        {
            Host = new Host(File.Settings, properties);
            return Host;
        }

        public object this[string name] => Host.Manager.GetPropertyValue(name);

        public void Feed(int first = 0, int count = int.MaxValue)
        {
            for (int i = first; i < File.Frames.Count && i - first < count; i++)
            {
                Host.Feed(File.Frames[i], File.SessionData);
            }
        }

        public void Trigger(string action) => Host.Manager.TriggerAction(action);

        public string SavedSettings(string name) => System.IO.File.ReadAllText(Path.Combine(folder, name + ".GeneralSettings.json"));

        private static void RemovePluginFiles()
        {
            foreach (string path in Directory.GetFiles(AppContext.BaseDirectory, "\\PluginsData*"))
            {
                System.IO.File.Delete(path);
            }
        }

        public void Dispose()
        {
            RemovePluginFiles();
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }
    }
}
