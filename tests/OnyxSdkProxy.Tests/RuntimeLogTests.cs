/*
 * Checks the process-wide runtime log after the shared fixture has loaded the service log file and
 * saved it once. Every test in the collection writes to the same log, so most checks compare the
 * newest records, or the file before and after a step, rather than absolute counts. The exception
 * is the test that first fills the log to its limit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using OnyxSdkProxy;
using Xunit;

namespace OnyxSdkProxy.Tests
{
    [Collection("Process")]
    public class RuntimeLogTests
    {
        private readonly ProcessFixture m_fixture;
        private readonly OnyxSdkProxyLog m_log = OnyxSdkProxyLog.Instance;

        public RuntimeLogTests(ProcessFixture fixture)
        {
            m_fixture = fixture;
        }

        [Fact]
        public void RecordsBeforeInitialDataAreDroppedAndLaterOnesKeepTheirFirstLine()
        {
            // The fixture logged this before InitialData, so its absence shows such records are
            // dropped.
            Assert.DoesNotContain(m_fixture.StartLog, item => item.Message == "before InitialData");

            m_log.Log(LogStatus.Warning, "first line\r\nsecond line");

            RuntimeLogItem last = m_log.GetAllLog(1).Single();
            Assert.Equal(LogStatus.Warning, last.Status);
            // The message keeps only the text before the first line break.
            Assert.Equal("first line", last.Message);
        }

        [Fact]
        public void GetAllLogGivesTheNewestRecordsOldestFirst()
        {
            for (int nIdx = 0; nIdx < 4; nIdx++)
            {
                m_log.Log(LogStatus.Success, "newest " + nIdx);
            }

            List<RuntimeLogItem> newest = m_log.GetAllLog(3);
            // A count of 0 returns every record in memory.
            List<RuntimeLogItem> all = m_log.GetAllLog(0);

            // Of the four records just logged, the newest three are newest 1 to newest 3, listed
            // oldest first.
            Assert.Equal(new[] { "newest 1", "newest 2", "newest 3" }, newest.Select(item => item.Message));
            Assert.True(all.Count > 4);
            Assert.Equal(newest, all.Skip(all.Count - 3));
        }

        [Fact]
        public void InitialDataLoadsTheFileAndTheNextSaveRewritesItWithoutTheBadLine()
        {
            // The fixture's file had three lines. The bad one is skipped and two records load, so
            // the start record that InitialData adds reports records:2.
            Assert.Equal(
                new[] { "earlier run", "earlier warning", "*** Start Orion runtime log, records:2. ***" },
                m_fixture.StartLog.Select(item => item.Message));
            // The first save rewrites the file from memory, so the bad line is gone.
            Assert.Equal(m_fixture.StartLog.Select(item => item.Export()), m_fixture.FirstSavedLines);
        }

        [Fact]
        public void SaveLogAppendsTheRecordsNotYetSaved()
        {
            // Flushes records other tests left unsaved, so before holds everything saved so far.
            m_log.SaveLog();
            string[] before = File.ReadAllLines(m_fixture.LogPath);

            m_log.Log(LogStatus.Critical, "appended");
            m_log.SaveLog();

            string[] after = File.ReadAllLines(m_fixture.LogPath);
            Assert.Equal(before.Concat(new[] { m_log.GetAllLog(1).Single().Export() }), after);
        }

        [Fact]
        public void MemoryKeepsFiftyThousandRecordsAndTheSaveThenKeepsTheNewestHalf()
        {
            // 50001 records exceed the 50000 kept in memory, so record 1 and everything older are
            // pushed out and all[0] is record 2.
            for (int nIdx = 1; nIdx <= 50001; nIdx++)
            {
                m_log.Log(LogStatus.Success, "record " + nIdx);
            }
            List<RuntimeLogItem> all = m_log.GetAllLog();

            m_log.SaveLog();

            Assert.Equal(50000, all.Count);
            Assert.Equal("record 2", all[0].Message);
            // The save writes only the newest 25000 of those 50000 records and leaves just those
            // in memory.
            Assert.Equal(all.Skip(25000).Select(item => item.Export()), File.ReadAllLines(m_fixture.LogPath));
            Assert.Equal(25000, m_log.GetAllLog().Count);
        }

        [Fact]
        public void CompressLogGivesTheGzipOfTheFile()
        {
            m_log.Log(LogStatus.Success, "compressed");
            m_log.SaveLog();

            MemoryStream unzipped = new MemoryStream();
            // CompressLog returns gzip bytes; decompressed, they must equal the saved file byte
            // for byte.
            using (GZipStream zip = new GZipStream(new MemoryStream(m_log.CompressLog()), CompressionMode.Decompress))
            {
                zip.CopyTo(unzipped);
            }

            Assert.Equal(File.ReadAllBytes(m_fixture.LogPath), unzipped.ToArray());
        }

        [Fact]
        public void LoadLogFileReadsAnotherFileAndSkipsBadLines()
        {
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, new[]
            {
                "2026-02-03 04:05:06,007 Critical   lost power",
                ProcessFixture.BadLine,
                "2026-02-03 04:05:07,008 Exception  bus error",
            });
            List<RuntimeLogItem> items = new List<RuntimeLogItem>();

            m_log.LoadLogFile(path, items);
            File.Delete(path);

            Assert.Equal(new[] { "lost power", "bus error" }, items.Select(item => item.Message));
            Assert.Equal(new[] { LogStatus.Critical, LogStatus.Exception }, items.Select(item => item.Status).ToArray());
            // The digits after the comma are milliseconds: 007 gives 7 ms.
            Assert.Equal(new DateTime(2026, 2, 3, 4, 5, 6, 7), items[0].Time);
        }

        [Fact]
        public void ExportAndImportAgreeOnTheLineFormat()
        {
            foreach (LogStatus status in new[] { LogStatus.Success, LogStatus.Warning, LogStatus.Exception, LogStatus.Critical })
            {
                RuntimeLogItem item = new RuntimeLogItem { Status = status, Message = "message of " + status };
                RuntimeLogItem copy = new RuntimeLogItem();

                // Import returns true for a line made by Export, and exporting the copy gives the
                // same line again.
                Assert.True(copy.Import(item.Export()));
                Assert.Equal(status, copy.Status);
                Assert.Equal(item.Message, copy.Message);
                Assert.Equal(item.Export(), copy.Export());
            }
        }

        [Fact]
        public void ImportRefusesShortLinesAndBadTimes()
        {
            // A line with a time and status but no message is refused, as is month 13.
            Assert.False(new RuntimeLogItem().Import("2026-01-02 03:04:05,678 Success"));
            Assert.False(new RuntimeLogItem().Import("2026-13-02 03:04:05,678 Success    bad month"));
        }

        [Fact]
        public void ExceptionLandsAsAnExceptionRecordAfterTheCall()
        {
            m_log.Exception("Board call failed,", new InvalidOperationException("first line\nsecond line"));

            RuntimeLogItem record = null;
            // Polls up to 100 times at 20 ms, about two seconds, rather than expecting the record
            // as soon as Exception returns. The expected message is the prefix, a space and the
            // exception's first line.
            for (int nTry = 0; nTry < 100 && record == null; nTry++)
            {
                Thread.Sleep(20);
                record = m_log.GetAllLog(10).LastOrDefault(item => item.Message == "Board call failed, first line");
            }

            Assert.NotNull(record);
            Assert.Equal(LogStatus.Exception, record.Status);
        }
    }
}
