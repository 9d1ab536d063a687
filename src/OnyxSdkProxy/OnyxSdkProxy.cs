/*
 * Keeps an in-memory runtime log for the SDK proxy service, mirrors it to a text file under the
 * common application data folder, and declares the WCF contract the proxy exposes. OnyxSdkProxyLog
 * is a lazily created singleton, and its static lock guards both instance creation and the log
 * lists and flags. InitialData must run before anything is recorded, because entries are dropped
 * until it fixes the file path and loads earlier entries. Log and Exception add entries to two
 * linked lists, one with all entries and one with those not yet written. A 10-second timer, or
 * SaveLog, flushes them by appending to or rewriting the file, and ExceptionLogger turns an
 * exception into an entry on its own thread.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Security;
using Microsoft.Win32;
using USDKDotNet;
using System.ServiceModel.Description;
using System.Globalization;
using System.Threading;
using System.IO.Compression;
using System.Linq;
using static USDKDotNet.Libs;
using System.Collections.Concurrent;

namespace OnyxSdkProxy
{
    /// <summary>
    /// Severity stored on each RuntimeLogItem through its Status property.
    /// </summary>
    public enum LogStatus
    {
        Default = 0,
        Success = 1,
        Warning = 2,
        Exception = 3,
        Critical = 4
    }

    public class OnyxSdkProxyLog
    {
        #region Cache data defined

        /// <summary>
        /// Created on first access to Instance; the same _accessKey lock also serializes every log
        /// operation below.
        /// </summary>
        private static OnyxSdkProxyLog instance = null;
        private static readonly object _accessKey = new object();

        /// <summary>
        /// False until InitialData runs; _Log, Exception and SaveLogFile do nothing while it is
        /// false, so entries logged earlier are lost.
        /// </summary>
        private bool m_bReady = false;
        private string m_logFilePath = String.Empty;
        /// <summary>
        /// Used as both the first timer delay and its period, so the first save attempt comes 10
        /// seconds after the singleton is built.
        /// </summary>
        private int m_saveInterval = 10; //seconds

        /// <summary>
        /// Both lists hold the same RuntimeLogItem objects: m_vAllLog is the full window returned
        /// by GetAllLog, m_vUnSavedLog only what was added since the last save pass.
        /// </summary>
        private LinkedList<RuntimeLogItem> m_vAllLog = new LinkedList<RuntimeLogItem>();
        private LinkedList<RuntimeLogItem> m_vUnSavedLog = new LinkedList<RuntimeLogItem>();
        
        private Timer m_saveTimer;
        /// <summary>
        /// Set by _Log and cleared after a save pass, so the timer skips disk work when nothing was
        /// logged.
        /// </summary>
        private bool m_bModify;
        
        private TimeSpan m_logLimitTime = new TimeSpan(Constants.LogTimeLimit, 0, 0, 0);
        /// <summary>
        /// Set when a line of the existing file fails to parse; the next save rewrites the file
        /// from m_vAllLog, which holds only the lines that parsed.
        /// </summary>
        private bool m_bLoadException;
        #endregion

        private OnyxSdkProxyLog()
        {
            // The timer starts before InitialData can run; SaveLogFile returns early until
            // m_bReady is set.
            m_saveTimer = new Timer(new TimerCallback(SaveLogFile), null, m_saveInterval * 1000, m_saveInterval * 1000);
        }
        
        // Singleton Instance
        public static OnyxSdkProxyLog Instance
        {
            get
            {

                // Locking on every access, not only on creation, keeps exactly one instance even
                // when two threads race on the first call.
                lock (_accessKey)
                {
                    if (instance == null)
                    {
                        instance = new OnyxSdkProxyLog();
                    }

                    return instance;
                }
            }
        }

        /// <summary>
        /// Only the first call takes effect; later calls return at once, even with a different
        /// scope. m_bReady is set before LoadLogFile so the start entry it writes through _Log is
        /// not dropped.
        /// </summary>
        public void InitialData(FunctionScope source)
        {
            lock (_accessKey)
            {
                if (m_bReady)
                {
                    return;
                }

                m_logFilePath = GetLogPath(source, true);
                m_bReady = true;
                LoadLogFile(m_logFilePath);
            }
        }

        /// <summary>
        /// Only FunctionScope.Service yields a file name; any other scope returns an empty string,
        /// which makes SaveLogFile skip writing. CheckFolder creates the data folder first.
        /// </summary>
        public string GetLogPath(FunctionScope source, bool CheckFolder = false)
        {
            string filePath = String.Empty;
            string csDataFolder = GetDataFolder(source);

            if (CheckFolder)
            {
                if (!Directory.Exists(csDataFolder))
                {
                    Directory.CreateDirectory(csDataFolder);
                }
            }
            if (source == FunctionScope.Service)
            {
                filePath = csDataFolder + @"\OnyxSdkService.log";
            }

            return filePath;
        }

        /// <summary>
        /// Trims each list from the front, so the oldest entries go first; for example, with
        /// LogItemLimit plus 3 entries the loop removes exactly 3. Callers hold _accessKey.
        /// </summary>
        private void CheckSize()
        {
            // runtime log limit count
            if (m_vAllLog.Count > Constants.LogItemLimit)
            {
                int nDiff = m_vAllLog.Count - Constants.LogItemLimit;

                for (int nIdx = 0; nIdx < nDiff; nIdx++)
                {
                    m_vAllLog.RemoveFirst();
                }
            }

            if (m_vUnSavedLog.Count > Constants.LogItemLimit)
            {
                int nDiff = m_vUnSavedLog.Count - Constants.LogItemLimit;
                for (int nIdx = 0; nIdx < nDiff; nIdx++)
                {
                    m_vUnSavedLog.RemoveFirst();
                }
            }
        }
        /// <summary>
        /// Takes the lock and delegates to _Log; code that already holds the lock calls _Log
        /// directly.
        /// </summary>
        public void Log(LogStatus status, String message)
        {
            lock (_accessKey)
            {
                _Log(status, message);
            }
        }

        private void _Log(LogStatus status, String message)
        {
            if (!m_bReady)
            {
                return;
            }
            // Only the first line of the message is kept, so each entry maps to one line of the
            // file; an empty message yields a null Message.
            string strMessage = string.Empty;
            using (System.IO.StringReader logTextReader = new System.IO.StringReader(message))
            {
                strMessage = logTextReader.ReadLine();
            }
            
            RuntimeLogItem pLogItem = new RuntimeLogItem();
            pLogItem.Status = status;
            pLogItem.Message = strMessage;
            m_vAllLog.AddLast(pLogItem);
            m_vUnSavedLog.AddLast(pLogItem);

            m_bModify = true;

            // Trimming runs after every add, so neither list grows past LogItemLimit between
            // saves.
            CheckSize();
        }

        /// <summary>
        /// Returns before the entry exists. A new thread with invariant culture and UI culture runs
        /// ExceptionLogger.TranslateLog, which calls Log and waits on _accessKey until this method
        /// releases it, so the entry may land after later Log calls.
        /// </summary>
        public void Exception(String message, Exception ex)
        {
            lock (_accessKey)
            {
                if (!m_bReady)
                {
                    return;
                }
                Thread pTranslator = new Thread(new ExceptionLogger(ex, message).TranslateLog);
                pTranslator.CurrentUICulture = CultureInfo.InvariantCulture;
                pTranslator.CurrentCulture = CultureInfo.InvariantCulture;
                pTranslator.Start();
            }
        }

        /// <summary>
        /// Returns a new list of the newest count entries, or of every entry when count is zero or
        /// negative. For example, 10 entries and count 3 give nDiff 7, so the first 7 nodes are
        /// skipped and the last 3 are returned.
        /// </summary>
        public List<RuntimeLogItem> GetAllLog(int count = 0)
        {
            lock (_accessKey)
            {
                List<RuntimeLogItem> vLog = new List<RuntimeLogItem>();
                if (count > 0) 
                {
                    if (m_vAllLog.Count > count)
                    {
                        int nDiff = m_vAllLog.Count - count;
                        for (LinkedListNode<RuntimeLogItem> lln = m_vAllLog.First; lln != null; lln = lln.Next)
                        {
                            if (nDiff > 0)
                            {
                                nDiff--;
                                continue;
                            }
                            vLog.Add(lln.Value);
                        }
                    }
                    else
                    {
                        vLog = new List<RuntimeLogItem>(m_vAllLog);
                    }
                }
                else
                {
                    vLog = new List<RuntimeLogItem>(m_vAllLog);
                }
                return vLog;
            }
        }

        /// <summary>
        /// Runs the same save pass as the timer, synchronously on the caller's thread.
        /// </summary>
        public void SaveLog()
        {
            SaveLogFile(null);
        }

        /// <summary>
        /// Called from InitialData with the lock held. Parsed lines go into m_vAllLog only, not
        /// m_vUnSavedLog, so the next append does not write them again.
        /// </summary>
        private void LoadLogFile(String csPath)
        {
            try
            {
                // The file exists
                if (File.Exists(csPath))
                {
                    String text;
                    using (StreamReader readerCS = new StreamReader(csPath))
                    {
                        while ((text = readerCS.ReadLine()) != null)
                        {
                            RuntimeLogItem aLogItem = new RuntimeLogItem();
                            if (aLogItem.Import(text))
                            {
                                m_vAllLog.AddLast(aLogItem);
                            }
                            else
                            {
                                // Some line wrong
                                m_bLoadException = true;
                            }
                        }
                    }

                    // Trims the loaded history to LogItemLimit before the start entry is added.
                    CheckSize();
                }
                // First of all log
                _Log(LogStatus.Success, String.Format("*** Start Orion runtime log, records:{0}. ***", m_vAllLog.Count.ToString()));
            }
            catch (Exception ex)
            {
                // A read failure is recorded in memory only, and the start entry is then not
                // added.
                _Log(LogStatus.Exception, "Load log file failed. " + ex.Message);
            }
        }

        /// <summary>
        /// Body of both the timer callback and SaveLog; state is not used. Chooses between
        /// rewriting the whole file and appending only the unsaved entries.
        /// </summary>
        private void SaveLogFile(object state)
        {
            lock (_accessKey)
            {
                if (!m_bReady)
                {
                    return;
                }

                if (!m_bModify)
                {
                    return;
                }
                // Check norma stuff
                if (String.IsNullOrEmpty(m_logFilePath))
                {
                    return;
                }

                if (m_vAllLog.Count == 0)
                {
                    return;
                }

                // Check for raw data
                if (m_bLoadException)
                {
                    // Rewriting from m_vAllLog replaces the file with the lines that parsed plus
                    // the new entries.
                    m_bLoadException = false;
                    WriteLogFile(m_vAllLog, false);
                }
                else if (m_vAllLog.Count >= Constants.LogItemLimit)
                {
                    // Limit
                    int nDiff = m_vAllLog.Count - 25000;
                    // nDiff keeps the newest 25000 entries, so 25010 entries lose the 10 oldest;
                    // with fewer than 25000, nDiff is negative and nothing is removed before the
                    // full rewrite.
                    for (int nIdx = 0; nIdx < nDiff; nIdx++)
                    {
                        m_vAllLog.RemoveFirst();
                    }
                    WriteLogFile(m_vAllLog, false);
                }
                else
                {
                    // In the normal case only entries added since the last pass are appended, and
                    // existing lines are left as they are.
                    WriteLogFile(m_vUnSavedLog, true);
                }

                // Cleared after every branch, since the rewrite branches have already written
                // every entry in m_vAllLog.
                m_vUnSavedLog.Clear();
                m_bModify = false;
            }
        }

        /// <summary>
        /// Writes one exported line per item, in list order; bAppend false truncates the file
        /// first. A failure is logged into memory instead of thrown.
        /// </summary>
        private void WriteLogFile(LinkedList<RuntimeLogItem> vLogs, bool bAppend)
        {
            try
            {
                using (StreamWriter sw = new StreamWriter(m_logFilePath, bAppend))
                {
                    for (LinkedListNode<RuntimeLogItem> lln = vLogs.First; lln != null; lln = lln.Next)
                    {
                        sw.WriteLine(lln.Value.Export());
                    }
                }
            }
            catch (Exception ex)
            {
                _Log(LogStatus.Exception, "Write log file failed. " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the gzip-compressed bytes of the log file as it is on disk, so entries not yet
        /// saved are left out.
        /// </summary>
        public byte[] CompressLog()
        {
            lock (_accessKey)
            {
                byte[] output = null;
                using (FileStream fileToBeZipped = new FileStream(m_logFilePath, FileMode.Open, FileAccess.Read))
                {
                    using (MemoryStream msZiped = new MemoryStream())
                    {
                        using (GZipStream dataZipStream = new GZipStream(msZiped, CompressionMode.Compress))
                        {
                            fileToBeZipped.CopyTo(dataZipStream);
                        }
                        // Read only after the GZipStream is disposed, which flushes the last
                        // compressed block and the gzip footer; ToArray still works even though
                        // that dispose also closes msZiped.
                        output = msZiped.ToArray();
                    }
                }
                return output;
            }
        }

        /// <summary>
        /// Reads any log file into vOutput, skipping lines that fail to parse. Unlike the private
        /// overload it does not take _accessKey while it reads.
        /// </summary>
        public void LoadLogFile(String csPath, List<RuntimeLogItem> vOutput)
        {
            try
            {
                // The file exists
                if (File.Exists(csPath))
                {
                    String text;
                    using (StreamReader readerCS = new StreamReader(csPath))
                    {
                        while ((text = readerCS.ReadLine()) != null)
                        {
                            RuntimeLogItem aLogItem = new RuntimeLogItem();
                            if (aLogItem.Import(text))
                            {
                                // Items are appended to the caller's list, which is not cleared
                                // first.
                                vOutput.Add(aLogItem);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors go through the locking Log, so they are kept only if InitialData has run.
                Log(LogStatus.Exception, "Parse log file failed. " + ex.Message);
            }
        }

        /// <summary>
        /// Starts from the machine-wide application data folder; Service appends
        /// onyx\OnyxSdkService, and any other scope returns the base folder unchanged.
        /// </summary>
        public static string GetDataFolder(FunctionScope source)
        {
            var dataFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData);
            if (source == FunctionScope.Service)
            {
                dataFolder = Path.Combine(dataFolder, @"onyx\OnyxSdkService");
            }
            return dataFolder;
        }
    }

    /// <summary>
    /// Carries an exception and a context message to the thread started by
    /// OnyxSdkProxyLog.Exception.
    /// </summary>
    class ExceptionLogger
    {
        private Exception _ex;
        private string m_csMessage;

        public ExceptionLogger(Exception ex, string message)
        {
            _ex = ex; m_csMessage = message;
        }

        public void TranslateLog()
        {
            string strMessage = string.Empty;

            // Exception is multi line, the first one is the main message.
            using (System.IO.StringReader logTextReader = new System.IO.StringReader(_ex.Message))
            {
                strMessage = logTextReader.ReadLine();
            }
            // Uses the public, locking Log because this runs on its own thread; the entry reads as
            // the message, a space, then the first line of the exception text.
            OnyxSdkProxyLog.Instance.Log(LogStatus.Exception, m_csMessage + " " + strMessage);
        }
    }

    /// <summary>
    /// WCF service contract for the proxy; each SDK operation returns an OnyxApiStatus and hands
    /// results back through out or ref parameters.
    /// </summary>
    [ServiceContract]
    public interface IonyxSdk
    {
        [OperationContract]
        bool IsAlive();

        // CoreSystemInfo
        [OperationContract]
        OnyxApiStatus OnyxGetLastError(out StringBuilder output);
        [OperationContract]
        OnyxApiStatus OnyxLogFunctionEnable(bool bEnable);

        // OembBoardInfo
        [OperationContract]
        OnyxApiStatus OnyxBoardGetString(FUNCID_BOARD uFuncId, out StringBuilder pStr);

        // OemDevice
        [OperationContract]
        OnyxApiStatus OnyxDeviceGetEnable(FUNCID_DEVICE_ENABLE uFuncId, ref bool pbEnable);
        [OperationContract]
        OnyxApiStatus OnyxDeviceSetEnable(FUNCID_DEVICE_ENABLE uFuncId, bool bEnable);
        [OperationContract]
        OnyxApiStatus OnyxDeviceGetData(FUNCID_DEVICE_DATA uFuncId, ref byte pByValue);
        [OperationContract]
        OnyxApiStatus OnyxDeviceSetData(FUNCID_DEVICE_DATA uFuncId, byte byValue);

        // OemBattery
        [OperationContract]
        OnyxApiStatus OnyxBatteryGetEnable(FUNCID_BATTERY uFuncId, UInt32 uBatNum, ref bool pbEnable);
        [OperationContract]
        OnyxApiStatus OnyxBatterySetEnable(FUNCID_BATTERY uFuncId, UInt32 uBatNum, bool bEnable);
        [OperationContract]
        OnyxApiStatus OnyxBatteryGetData(FUNCID_BATTERY uFuncId, UInt32 uBatNum, ref UInt32 pdwValue);
        [OperationContract]
        OnyxApiStatus OnyxBatterySetData(FUNCID_BATTERY uFuncId, UInt32 uBatNum, UInt16 wValue);
        [OperationContract]
        OnyxApiStatus OnyxBatteryGetString(FUNCID_BATTERY uFuncId, UInt32 uBatNum, out StringBuilder pStr);

        // OembDisplay
        [OperationContract]
        OnyxApiStatus OnyxDisplayGetData(FUNCID_DISPLAY uFuncId, ref byte pByValue);
        [OperationContract]
        OnyxApiStatus OnyxDisplaySetData(FUNCID_DISPLAY uFuncId, byte ByValue);

        // OemThermal
        [OperationContract]
        OnyxApiStatus OnyxThermalGetData(UInt32 uSource, ref UInt32 pdwValue);

        // OemFan
        [OperationContract]
        OnyxApiStatus OnyxFanGetData(FUNCID_FAN uFuncId, ref byte pbyValue);
        [OperationContract]
        OnyxApiStatus OnyxFanSetData(FUNCID_FAN uFuncId, byte byValue);

        // OemIR
        [OperationContract]
        OnyxApiStatus OnyxIRGetEnable(FUNCID_IR uFuncId, ref bool pbEnable);
        [OperationContract]
        OnyxApiStatus OnyxIRSetEnable(FUNCID_IR uFuncId, bool bEnable);
        [OperationContract]
        OnyxApiStatus OnyxIRGetData(FUNCID_IR uFuncId, ref UInt32 pdwValue);
        [OperationContract]
        OnyxApiStatus OnyxIRSetData(FUNCID_IR uFuncId, UInt32 dwValue);

        // OemGSensor
        [OperationContract]
        OnyxApiStatus OnyxGSensorGetData(FUNCID_GSENSOR uFuncId, ref UInt16 pwValue);

        // OemSMBus
        [OperationContract]
        OnyxApiStatus OnyxSmbusSendByte(byte byChannel, byte bySlaveAddress, byte byData);
        [OperationContract]
        OnyxApiStatus OnyxSmbusReceiveByte(byte byChannel, byte bySlaveAddress, ref byte pbyData);

        [OperationContract]
        OnyxApiStatus OnyxSmbusWriteByte(byte byChannel, byte bySlaveAddress, byte byCommand, byte byData);
        [OperationContract]
        OnyxApiStatus OnyxSmbusReadByte(byte byChannel, byte bySlaveAddress, byte byCommand, ref byte pbyData);

        [OperationContract]
        OnyxApiStatus OnyxSmbusWriteWord(byte byChannel, byte bySlaveAddress, byte byCommand, Int16 wData);
        [OperationContract]
        OnyxApiStatus OnyxSmbusReadWord(byte byChannel, byte bySlaveAddress, byte byCommand, ref Int16 pwData);

        /// <summary>
        /// The block and raw I2C operations take a buffer pointer plus a length instead of an
        /// array.
        /// </summary>
        [OperationContract]
        OnyxApiStatus OnyxSmbusWriteBlock(byte byChannel, byte bySlaveAddress, byte byCommand, IntPtr pBuffer, int nBufferLength);
        [OperationContract]
        OnyxApiStatus OnyxSmbusReadBlock(byte byChannel, byte bySlaveAddress, byte byCommand, IntPtr pBuffer, int nBufferLength);

        [OperationContract]
        OnyxApiStatus OnyxI2CReadRaw(byte byChannel, byte bySlaveAddress, IntPtr pBuffer, int nBufferLength);
        [OperationContract]
        OnyxApiStatus OnyxI2CWriteRaw(byte byChannel, byte bySlaveAddress, IntPtr pBuffer, int nBufferLength);
        [OperationContract]
        OnyxApiStatus OnyxI2CWriteToRead(byte byChannel, byte bySlaveAddress, byte byCommand, IntPtr pBuffer, int nBufferLength);

        // OemLed
        [OperationContract]
        OnyxApiStatus OnyxLEDGetData(FUNCID_LED uFuncId, UInt32 nLEDIndex, byte byColor, ref byte pByValue);
        [OperationContract]
        OnyxApiStatus OnyxLEDSetData(FUNCID_LED uFuncId, UInt32 nLEDIndex, byte byColor, byte byValue);

        // OemPower
        [OperationContract]
        OnyxApiStatus OnyxPowerGetData(FUNCID_POWER uFuncId, ref byte pByValue);
        [OperationContract]
        OnyxApiStatus OnyxPowerSetData(FUNCID_POWER uFuncId, byte byValue);
    }
    /// <summary>
    /// Selects where GetDataFolder and GetLogPath point; only Service gets its own subfolder and
    /// log file.
    /// </summary>
    public enum FunctionScope
    {
        Default = 0,
        Service = 1,
    }
}
