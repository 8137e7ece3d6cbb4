/*
 * Writes tab-separated, time-stamped lines to one log file under the site's App_Data folder, both
 * for page/step messages and for LogWriter's four-value entries.
 */
using System;
using System.IO;
using System.Web;

namespace FT
{
    public static class ErrorLog
    {
        /// <summary>
        /// Serializes appends within this AppDomain so lines from concurrent requests do not
        /// interleave.
        /// </summary>
        private static readonly object fileLock = new object();

        public static void WriteLog(string page, string step, string text)
        {
            Append(page, step, text);
        }

        /// <summary>
        /// Appends one time-stamped line of the values to App_Data/Log.txt; LogWriter writes here too.
        /// </summary>
        internal static void Append(params string[] values)
        {
            string folder = Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data");
            lock (fileLock)
            {
                // Creates App_Data if absent and does nothing when it exists.
                Directory.CreateDirectory(folder);
                File.AppendAllText(Path.Combine(folder, "Log.txt"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + string.Join("\t", values) + Environment.NewLine);
            }
        }
    }
}
