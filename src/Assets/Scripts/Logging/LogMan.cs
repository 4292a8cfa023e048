/*
 * Sets up log4net, the logging library, from an XML config in two stages. The first stage reads a
 * text asset named "logConfig" from Resources, and falls back to log4net's basic setup if that
 * fails. The second stage looks for an editable file on disk, which replaces the first
 * configuration if it exists. If no such file was applied, the embedded text is written to that
 * path. Static flags carry state between the calls, so the embedded setup should run before the
 * external one. That order also registers the Unity log hook that copies Unity errors and warnings
 * into log4net.
 */
using System;
using System.IO;
using System.Reflection;
using log4net.Config;
using UnityEngine;
using ILog = log4net.ILog;
using LogManager = log4net.LogManager;
using LogType = UnityEngine.LogType;

namespace Assets.Scripts.Logging
{
    public class LogMan
    {
		/// <summary>
		/// Created when the class is first used, under the fixed name "Logging" rather than a type
		/// name.
		/// </summary>
		protected static ILog Logger = LogManager.GetLogger("Logging");

        public const string DEFAULT_LOG_CONFIG = "logConfig.xml";

        protected static bool isInitialized = false;

        /// <summary>
        /// Set only after XmlConfigurator accepted the disk file; SetupLoggingFromExternalFile
        /// reads it to decide whether to write the file out.
        /// </summary>
        protected static bool isLoggingConfiguredFromExternalFile = false;
        protected static bool isLoggingConfiguredFromEmbeddedFile = false;

        /// <summary>
        /// Guarded so the log handler is added only once; SetupLoggingFromEmbeddedConfig calls it.
        /// </summary>
        protected static void Initialize()
        {
            // Without this guard, each call would add another handler, and each Unity error would
            // be logged once per registration.
            if (!isInitialized)
            {
                Application.logMessageReceived += HandleException;
                isInitialized = true;
            }
        }

        public static void SetupInitialLogging()
        {
            Debug.Log("Configuring logging for " +
                      Assembly.GetAssembly(typeof(LogMan)));

            SetupLoggingFromEmbeddedConfig();

            Logger.Info("Logging start.");
        }

        public static void SetupLoggingFromEmbeddedConfig()
        {
            Debug.Log("Configuring logging from embedded logConfig asset.");
            Initialize();

            try
            {
                using (var memoryStream = new MemoryStream())
                {
                    // If the asset is missing or is not a TextAsset, ta is null and ta.text
                    // throws, which sends control to the catch and the basic fallback.
                    var ta = Resources.Load("logConfig") as TextAsset;
                    var writer = new StreamWriter(memoryStream);
                    writer.Write(ta.text);
                    writer.Flush();
                    // The writer leaves the stream positioned at its end, so it is rewound or
                    // XmlConfigurator would read nothing.
                    memoryStream.Position = 0;
                    XmlConfigurator.Configure(memoryStream);

                    isLoggingConfiguredFromEmbeddedFile = true;

                    Logger.Info(
                        "Logging successfully configured from embedded logConfig asset.");
                }
            }
            catch (Exception e)
            {
                Debug.Log(
                    "Log configuration from embedded logConfig failed! Using BasicConfigurator. Error:" +
                    e.Message);

                // Fallback: log4net's default setup, which logs to the console.
                BasicConfigurator.Configure();
            }
        }

        /// <summary>
        /// When the disk file is found and applied, it is left untouched. In every other case,
        /// including when configuring from it threw, the embedded text is written to the same path
        /// with FileMode.Create, replacing any existing file.
        /// </summary>
        public static void SetupLoggingFromExternalFile(string logConfigFilename = DEFAULT_LOG_CONFIG)
        {
            // Check for external log file
            ConfigureFromExternalFile(logConfigFilename);

            // Write out external log config
            if (!isLoggingConfiguredFromExternalFile)
            {
                WriteOutExternalLogConfigFile(logConfigFilename);
            }
        }

        private static void ConfigureFromExternalFile(string logConfigFilename)
        {
            try
            {
                // A relative name such as the default "logConfig.xml" is resolved against the
                // process's current working directory.
                var logConfigFile = new FileInfo(logConfigFilename);

                if (logConfigFile.Exists)
                {
                    Debug
                        .Log(string
                            .Format(
                                "Configuring using external log config file: {0}.",
                                logConfigFile.FullName));

                    // This replaces whatever configuration the embedded setup applied.
                    XmlConfigurator.Configure(logConfigFile);

                    isLoggingConfiguredFromExternalFile = true;

                    Logger.Info(
                        "Logging successfully configured from external file.");
                }
                else
                {
                    Debug
                        .Log(string
                            .Format(
                                "External log config file ({0}) does not exist. Using embedded config.",
                                logConfigFile.FullName));
                }
            }
            catch (Exception e)
            {
                // Failure is only reported; the flag stays false, so the caller goes on to write
                // the embedded config over this path.
                Debug.Log(
                    "External log configuration failed! Error:" + e.Message);
            }
        }

        private static void WriteOutExternalLogConfigFile(
            string logConfigFilename)
        {
            try
            {
                Debug.Log(string
                    .Format(
                        "Saving external log config file ({0}) for user editing.",
                        logConfigFilename));

                using (var memoryStream = new MemoryStream())
                {
                    // The same copy into memory as the embedded setup; a missing asset throws here
                    // and is caught below.
                    var ta = Resources.Load("logConfig") as TextAsset;
                    var writer = new StreamWriter(memoryStream);
                    
                    writer.Write(ta.text);
                    writer.Flush();
                    memoryStream.Position = 0;

                    using (var fileStream =
                        new FileStream(logConfigFilename, FileMode.Create,
                            FileAccess.Write))
                    {
                        // The entire rewound buffer is copied in one read; the length is cast to
                        // int for Stream.Read.
                        var bytes = new byte[memoryStream.Length];
                        memoryStream.Read(bytes, 0, (int) memoryStream.Length);
                        fileStream.Write(bytes, 0, bytes.Length);
                        memoryStream.Close();
                    }
                }
            }
            catch (Exception e)
            {
                Debug.Log(
                    "Saving external log configuration failed! Error:" +
                    e.Message);
            }
        }

        /// <summary>
        /// Only Exception, Assert and Error messages (logged as errors) and Warning messages
        /// (logged as warnings) are forwarded. Plain Log messages are dropped, so this class's own
        /// Debug.Log calls do not echo into log4net.
        /// </summary>
        private static void HandleException(string condition, string stackTrace,
            LogType type)
        {
            if (type == LogType.Exception || type == LogType.Assert ||
                type == LogType.Error)
            {
                // Example output: "Error: <message>" followed by a newline and Unity's stack
                // trace.
                Logger.ErrorFormat("{0}: {1}\n{2}", type, condition, stackTrace);
            }
            else if (type == LogType.Warning)
            {
                Logger.WarnFormat("{0}: {1}\n{2}", type, condition, stackTrace);
            }
        }
    }
}
