/*
 * Builds two log4net loggers in code when the class is first used: a regular logger that writes
 * one-line entries to a "Regular" folder, and an error logger that writes multi-line detailed
 * entries to an "Error" folder. Each file appender is wrapped in an asynchronous forwarding
 * appender. Info goes only to the regular log, while Error writes to both logs. Old or empty log
 * files are purged before the first appender opens its file.
 */
using System;
using System.IO;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using log4net.Repository;
using System.Text;
using Log4Net.Async;

namespace Zenlelix.Brabenix.FennoRix
{
    static class Logger
    {
        /// <summary>
        /// Declared above the logger fields on purpose: static initializers run in textual order,
        /// and GetLogFilePath reads this value. The file name therefore stays fixed to the start
        /// day, even if the process runs past midnight.
        /// </summary>
        private static readonly DateTime StartDate = DateTime.UtcNow;
        private static readonly ILog RegularLogger = GetRegularLogger();
        private static readonly ILog ErrorLogger = GetErrorLogger();

        /// <summary>
        /// Shuts down the whole log4net repository, closing every appender that GetLogger attached.
        /// </summary>
        public static void Shutdown()
        {
            LogManager.Shutdown();
        }

        public static void Info(Object msg)
        {
            RegularLogger.Info(msg);
        }

        public static void Error(Object msg, Exception ex = null)
        {
            // The error goes to the regular log so that log keeps the full sequence of events, and
            // to the error log for the detailed layout.
            RegularLogger.Error(msg, ex);
            ErrorLogger.Error(msg, ex);
        }

        private static void DeleteOldLogs()
        {
            if (!Directory.Exists(AppConstants.LogPath)) {
                return;
            }

            // AllDirectories lets a single pass cover both the Regular and Error subfolders.
            string[] files = Directory.GetFiles(AppConstants.LogPath, "*.txt", SearchOption.AllDirectories);
            foreach (string file in files)
            {
                FileInfo info = new FileInfo(file);
                // Both sides of the comparison use local time. A file last written eight days ago
                // is deleted, and an empty file is deleted whatever its age.
                if (info.LastWriteTime < DateTime.Now.AddDays(-7) || info.Length == 0)
                {
                    File.Delete(file);
                }
            }
        }

        private static string GetLogFilePath(string folderName)
        {
            // Produces LogPath\folderName\FennoRix_Log_yy-MM-dd.txt from the start date, joining
            // the parts with backslash separators.
            return String.Format("{0}\\{1}\\FennoRix_Log_{2:yy}-{2:MM}-{2:dd}.txt", AppConstants.LogPath, folderName, StartDate);
        }

        private static PatternLayout GetFullDetailsPattern()
        {
            StringBuilder layout = new StringBuilder("--------------------------------");
            layout.Append("%newline%level");
            layout.Append("%newlinePOS Version : " + AppConstants.Version);
            layout.Append("%newlineLocal Date: %date");
            layout.Append("%newlineUTC Date: %utcdate");
            layout.Append("%newline...%message");
            layout.Append("%newline...%exception");
            layout.Append("%newline");

            PatternLayout patternLayout = new PatternLayout {
                ConversionPattern = layout.ToString()
            };
            // log4net parses ConversionPattern only when ActivateOptions is called, so the layout
            // is inert without this call.
            patternLayout.ActivateOptions();

            return patternLayout;
        }

        private static FileAppender GetRegularAppender(string folderName = "Regular")
        {
            PatternLayout patternLayout = new PatternLayout {
                ConversionPattern = "%level-[" + AppConstants.Version + "]-[%date]----%message%newline%exception"
            };

            patternLayout.ActivateOptions();

            FileAppender appender = new FileAppender {
                Name = "regularAppender",
                AppendToFile = true,
                File = GetLogFilePath(folderName),
                Layout = patternLayout
            };
            appender.ActivateOptions();

            return appender;
        }

        private static FileAppender GetFullInfoAppender(string folderName)
        {
            FileAppender appender = new FileAppender {
                Name = "fullInfoAppender",
                AppendToFile = true,
                File = GetLogFilePath(folderName),
                Layout = GetFullDetailsPattern()
            };
            appender.ActivateOptions();

            return appender;
        }

        private static ILog GetLogger(string name, params IAppender[] appenders)
        {
            ILog logger = LogManager.GetLogger(name);
            // The cast to the hierarchy Logger exposes AddAppender and Level, which are needed for
            // configuration in code.
            log4net.Repository.Hierarchy.Logger castedLogger = logger.Logger as log4net.Repository.Hierarchy.Logger;

            foreach (IAppender appender in appenders)
            {
                var asyncForwarder = new AsyncForwardingAppender
                {
                    Name = "async" + name,
                };
                asyncForwarder.AddAppender(appender);
                asyncForwarder.ActivateOptions();
                castedLogger.AddAppender(asyncForwarder);
            }

            // Level.All lets every event through, and setting Configured marks the repository as
            // set up even though no config file is used.
            castedLogger.Level = Level.All;
            castedLogger.Hierarchy.Configured = true;

            return logger;
        }

        private static ILog GetRegularLogger()
        {
            // Runs before the regular appender opens its file, and ErrorLogger is initialized
            // after this, so the purge happens before either log file is opened.
            DeleteOldLogs();
            return GetLogger("RegularLogger", GetRegularAppender("Regular"));
        }

        private static ILog GetErrorLogger()
        {
            return GetLogger("ErrorLogger", GetFullInfoAppender("Error"));
        }
    }
}
