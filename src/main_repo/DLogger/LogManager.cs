/*
 * Provides one shared logger that timestamps each message, tags it by level and counts it. It
 * echoes every message to the debug output and appends it to a log file when one could be created.
 * All public overloads go through GetFormattedString, then AppendLog.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Diagnostics;

namespace DLogger
{
    /// <summary>
    /// The values are passed around as ints and cast back in GetFormattedString.
    /// </summary>
    enum MESSAGE_TYPE { INFO = 0,WARNING = 1, ERROR = 2};
    public class LogManager: ILogger
    {
        private static LogManager _logger;       
        FileStream fs = null;
        /// <summary>
        /// Cleared only when the constructor creates the file; any later write failure sets it
        /// again for the rest of the process.
        /// </summary>
        bool isReadonly = true;
        string fullPath = "";        
        int _errorCount = 0;
        int _infoCount = 0;
        int _warningCount = 0;
        /// <summary>
        /// The file name comes from the current time, with colons and slashes replaced by
        /// underscores, and sits under debug_logs in the working directory. If that file already
        /// exists, no stream is opened and output stays debug-only.
        /// </summary>
        private LogManager()
        {
            string filename = "debug_log_" + DateTime.Now.ToString() + ".dbg";
            filename = filename.Replace(':', '_').Replace('/', '_');
            string currentPath = Directory.GetCurrentDirectory();
            string logFolder = currentPath + System.IO.Path.DirectorySeparatorChar + "debug_logs";
            fullPath = logFolder + Path.DirectorySeparatorChar + filename;
            try
            {
                if (!Directory.Exists(logFolder))
                    Directory.CreateDirectory(logFolder);

                if (!File.Exists(fullPath))
                    fs = File.Create(fullPath);

                if (fs != null)
                    isReadonly = false;
            }
            catch (Exception)
            {
                isReadonly = true;
            }
        }
        /// <summary>
        /// Writes to Debug first, so the line is seen even when file output is off. A stream that
        /// can no longer write, such as one closed by ClearLog, is replaced by recreating the file
        /// at the same path. Always returns true.
        /// </summary>
        private bool  AppendLog(string message, Exception e = null)
        {
            StringBuilder sb = new StringBuilder(message);
            if (e != null)
                sb.Append(" -> " + e.Message);            

            Debug.WriteLine(sb.ToString());
            if (!isReadonly)
            {
                try
                {
                    byte[] info = new UTF8Encoding(true).GetBytes(sb.ToString() +"\r\n");
                    if (fs != null && !fs.CanWrite)
                        fs = File.Create(fullPath);
                    if (fs != null)
                    {
                        fs.Write(info, 0, info.Length);
                        fs.Flush();
                    }
                }
                catch (Exception)
                {
                    isReadonly = true;
                }
            }
            return true;
        }
        /// <summary>
        /// Counters are bumped here, so a message is counted whether or not the file write
        /// succeeds. Any unknown type value falls to INFO.
        /// </summary>
        private string GetFormattedString(string message, int messageType = (int)MESSAGE_TYPE.INFO)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format("**[{0}]**", DateTime.Now));

            switch ((MESSAGE_TYPE)messageType)
            {
                case MESSAGE_TYPE.ERROR:
                    sb.Append("[ERROR]");
                    _errorCount++;
                    break;
                case MESSAGE_TYPE.WARNING:
                    sb.Append("[WARNING]");
                    _warningCount++;
                    break;
                case MESSAGE_TYPE.INFO:
                default:
                    sb.Append("[INFO]");
                    _infoCount++;
                    break;
            }
            sb.Append("**" + message);
            return sb.ToString();
        }
        /// <summary>
        /// Creates the instance on first call; later calls return that same object.
        /// </summary>
        public static LogManager GetLogger()
        {
            if (_logger == null)
                _logger = new LogManager();
            return _logger;
        }
        /// <summary>
        /// Closes and deletes the file but keeps the closed stream, so the next AppendLog starts a
        /// new file. Counts are not reset, and exceptions are swallowed.
        /// </summary>
        public void ClearLog()
        {
            try
            {
                if (fs != null)
                {
                    fs.Close();
                    if (File.Exists(fullPath))
                        File.Delete(fullPath);
                }
            }
            catch (Exception)
            {
            }
        }
        public void Error(string message)
        {
           Error(message,null);
        }

        public void Error(string message, Exception e)
        {
            AppendLog(GetFormattedString(message, (int)MESSAGE_TYPE.ERROR), e);
        }

        public void Info(string message)
        {
                Info(message, null);
            
            
        }

        public void Info(string message, Exception e)
        {
            AppendLog(GetFormattedString(message, (int)MESSAGE_TYPE.INFO),e);
        }

        public void Warning(string message)
        {
            Warning(message, null);
        }

        public void Warning(string message, Exception e)
        {
            AppendLog(GetFormattedString(message, (int)MESSAGE_TYPE.WARNING),e);
        }

        public int GetErrorCount()
        {
            return _errorCount;
        }

        public int GetWarningCount()
        {
            return _warningCount;
        }

        public int GetInfoCount()
        {
            return _infoCount;
        }
    }
}
