/*
 * Defines the logging contract: info, warning and error messages, each with or without an
 * exception, plus clearing the log and per-level counts of messages logged.
 */
using System;

namespace DLogger
{
    /// <summary>
    /// Interface for different Loggers 
    /// </summary>
    public interface ILogger
    {
        
        void Info(string message);
        void Error(string message);
        void Warning(string message);


        void Info(string message, Exception e);

        void Error(string message, Exception e);

        void Warning(string message, Exception e);

        void ClearLog();

        int GetErrorCount();
        int GetWarningCount();
        int GetInfoCount();
    }
}
