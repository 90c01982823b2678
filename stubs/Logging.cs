// Stand-in for SimHub's log, written through log4net.
using log4net;

namespace SimHub.Logging
{
    public static class Current
    {
        private static readonly ILog log = LogManager.GetLogger("SimHub");

        public static void Info(string message) => log.Info(message);

        public static void Warn(string message) => log.Warn(message);
    }
}
