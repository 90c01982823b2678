using System.Reflection;

namespace TORRATIA.iRacingExtraProperties
{
    public class Version
    {
        public static string PluginVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString(3);
    }
}
