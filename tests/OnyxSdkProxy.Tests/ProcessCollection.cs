using System.Collections.Generic;
using System.IO;
using OnyxSdkProxy;
using Xunit;

namespace OnyxSdkProxy.Tests
{
    /// <summary>
    /// The runtime log and the SDK stand-in are the process's, so every test shares one collection,
    /// run one at a time. The fixture writes the service log file, logs a record too early, then
    /// runs the only InitialData of the process and its first save.
    /// </summary>
    public class ProcessFixture
    {
        public const string BadLine = "not a log record";

        public string LogPath { get; private set; }
        public List<RuntimeLogItem> StartLog { get; private set; }
        public string[] FirstSavedLines { get; private set; }

        public ProcessFixture()
        {
            LogPath = OnyxSdkProxyLog.Instance.GetLogPath(FunctionScope.Service, true);
            File.WriteAllLines(LogPath, new[]
            {
                "2026-01-02 03:04:05,678 Success    earlier run",
                BadLine,
                "2026-01-02 03:04:06,000 Warning    earlier warning",
            });
            OnyxSdkProxyLog.Instance.Log(LogStatus.Success, "before InitialData");
            OnyxSdkProxyLog.Instance.InitialData(FunctionScope.Service);
            StartLog = OnyxSdkProxyLog.Instance.GetAllLog();
            OnyxSdkProxyLog.Instance.SaveLog();
            FirstSavedLines = File.ReadAllLines(LogPath);
        }
    }

    [CollectionDefinition("Process")]
    public class ProcessCollection : ICollectionFixture<ProcessFixture>
    {
    }
}
