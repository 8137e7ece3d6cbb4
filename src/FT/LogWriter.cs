/*
 * Forwards four-value log entries to ErrorLog's shared log file.
 */
namespace FT
{
    public static class LogWriter
    {
        public static void WriteLog(string page, string method, string text, string module)
        {
            ErrorLog.Append(page, method, text, module);
        }
    }
}
