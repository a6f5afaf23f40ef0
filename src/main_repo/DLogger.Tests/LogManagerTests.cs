/*
 * Tests the logger from LogManager.GetLogger: repeated calls must return one instance, each level
 * must write a timestamped line to a debug_log_*.dbg file under debug_logs and to trace output,
 * ClearLog must delete that file, and each count must grow only with its own level. Every test
 * uses the same logger, so the tests compare against earlier counts and mark their lines with a
 * fresh id.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace DLogger.Tests
{
    public class LogManagerTests
    {
        [Fact]
        public void GetLoggerReturnsTheOneSharedLogger()
        {
            ILogger logger = LogManager.GetLogger();
            Assert.Same(logger, LogManager.GetLogger());
        }

        [Fact]
        public void LinesReachTheLogFileAndDebugOutputAndClearLogDeletesIt()
        {
            ILogger logger = LogManager.GetLogger();
            // A fresh GUID tags this test's lines so its file can be picked out from lines written
            // by other tests.
            string id = Guid.NewGuid().ToString();
            StringWriter debug = new StringWriter();
            TextWriterTraceListener listener = new TextWriterTraceListener(debug);
            // The listener captures trace output while the three lines are logged. It is removed
            // afterwards so it collects nothing later.
            Trace.Listeners.Add(listener);
            logger.Info("started " + id);
            logger.Warning("disk low " + id);
            logger.Error("failed " + id, new InvalidOperationException("boom"));
            Trace.Listeners.Remove(listener);

            // Single fails unless exactly one log file contains this test's id.
            string file = Directory.GetFiles("debug_logs", "debug_log_*.dbg").Single(f => File.ReadAllText(f).Contains(id));
            string text = File.ReadAllText(file);
            // Each line has the form **[stamp]**[LEVEL]**message followed by CRLF. An exception
            // adds " -> " and its Message.
            Assert.Matches(@"\*\*\[[^\]]+\]\*\*\[INFO\]\*\*started " + id + "\r\n", text);
            Assert.Matches(@"\*\*\[[^\]]+\]\*\*\[WARNING\]\*\*disk low " + id + "\r\n", text);
            Assert.Matches(@"\*\*\[[^\]]+\]\*\*\[ERROR\]\*\*failed " + id + " -> boom\r\n", text);
            Assert.Contains("]**[ERROR]**failed " + id + " -> boom", debug.ToString());

            logger.ClearLog();
            Assert.False(File.Exists(file));
            logger.Info("after clear " + id);
            // The anchored pattern checks that the same path is recreated after clearing and holds
            // only the new line.
            Assert.Matches(@"^\*\*\[[^\]]+\]\*\*\[INFO\]\*\*after clear " + id + "\r\n$", File.ReadAllText(file));
            logger.ClearLog();
        }

        [Fact]
        public void CountsGrowByTheirOwnType()
        {
            ILogger logger = LogManager.GetLogger();
            // The baselines are read first because earlier tests may already have raised the
            // shared counts.
            int info = logger.GetInfoCount(), warning = logger.GetWarningCount(), error = logger.GetErrorCount();
            logger.Info("one");
            logger.Warning("two", new Exception("w"));
            logger.Warning("two");
            logger.Error("three");
            logger.Error("three");
            logger.Error("three", new Exception("e"));
            // Calls with and without an exception both count, so the two Warning calls add 2 and
            // the three Error calls add 3.
            Assert.Equal(info + 1, logger.GetInfoCount());
            Assert.Equal(warning + 2, logger.GetWarningCount());
            Assert.Equal(error + 3, logger.GetErrorCount());
        }
    }
}
