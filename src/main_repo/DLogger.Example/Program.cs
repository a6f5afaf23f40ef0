/*
 * Logs one line at each level through the shared logger, then prints the three per-level counts.
 */
using System;
using DLogger;

ILogger logger = LogManager.GetLogger();
logger.Info("started");
logger.Warning("disk low");
logger.Error("failed", new InvalidOperationException("boom"));
Console.WriteLine("Info: {0}, Warning: {1}, Error: {2}", logger.GetInfoCount(), logger.GetWarningCount(), logger.GetErrorCount());
