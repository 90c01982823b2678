/*
 * Gives the assembly version to three parts, for example 1.2.3 from 1.2.3.4.
 */
using System.Reflection;

namespace TORRATIA.ExtraInputProperties
{
    public class Version
    {
        public static string PluginVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString(3);
    }
}
