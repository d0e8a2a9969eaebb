using System;
using System.IO;
using System.Reflection;

namespace StaticTools
{
    public class Tools
    {
        /// <summary>
        /// Appends one line (time, session id, message) to the log file beside the executable, named after it.
        /// </summary>
        public static void ShowLog(string message, string sessionId)
        {
            // An entry assembly at bin\SetTouchPadStatus.exe gives bin\SetTouchPadStatus.log. The
            // first append creates the file.
            string logPath = Path.ChangeExtension(Assembly.GetEntryAssembly().Location, ".log");
            File.AppendAllText(logPath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + sessionId + "] " + message + Environment.NewLine);
        }
    }
}
