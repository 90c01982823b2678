// Stand-ins for the rest of SimHub that the plugins use: the formula engine, the persistent lap tracker,
// and the namespaces that the plugins name only in usings.
using System;
using NCalc;

namespace SimHub.Plugins.OutputPlugins.Dash.TemplatingCommon
{
    public interface IFormulaEngine
    {
        string ParseValueOrDefault(string formula, string defaultValue, object context);
    }

    /// <summary>Evaluates a formula with NCalc; the default when it does not parse or evaluate.</summary>
    public class NCalcEngineBase : IFormulaEngine
    {
        public string ParseValueOrDefault(string formula, string defaultValue, object context)
        {
            try
            {
                return Convert.ToString(new Expression(formula).Evaluate());
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }
}

namespace SimHub.Plugins.DataPlugins.PersistantTracker
{
    public class PersistantTrackerPlugin
    {
        /// <summary>The best lap ever recorded on this car and track.</summary>
        public static LapRecord AllTimeBestRecord { get; set; } = new LapRecord();

        public class LapRecord
        {
            public TimeSpan LapTime { get; set; }
        }
    }
}

namespace SimHub.Plugins.DataPlugins.ShakeItV3.Settings { internal class Namespace { } }
namespace SimHub.Plugins.OutputPlugins.Dash.WPFUI { internal class Namespace { } }
namespace iRacingSDK.Support { internal class Namespace { } }
namespace iRSDKSharp { internal class Namespace { } }
namespace InputManagerCS { internal class Namespace { } }
