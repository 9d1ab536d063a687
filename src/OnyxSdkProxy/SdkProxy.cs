/*
 * Keeps one process-wide object that hosts the onyxSdkInterface service on a local named pipe and
 * also holds a client channel to that same pipe. OpenService starts the host and initializes the
 * native SDK library, and Release closes the host and uninitializes the library.
 * CheckConnectionValid builds the client channel when it is first needed and rebuilds it until an
 * IsAlive call succeeds. The host, factory and client fields are shared under _operateKey, so
 * callers should read Channel only after CheckConnectionValid returns true.
 */
using System;
using System.Threading;
using System.ServiceModel;
using System.ServiceModel.Channels;
using USDKDotNet;


namespace OnyxSdkProxy
{
    public class SdkProxy
    {
        /// <summary>
        /// Guards the host, factory and client fields across OpenService, Channel,
        /// CheckConnectionValid and Release.
        /// </summary>
        private static readonly object _operateKey = new object();

        private static SdkProxy instance = null;
        /// <summary>
        /// Separate lock for creating the singleton; RefreshConnection also takes it.
        /// </summary>
        private static readonly object _accessKey = new object();

        private ServiceHost m_serviceHost;
        private IonyxSdk m_client;
        private ChannelFactory<IonyxSdk> m_factory;

        /// <summary>
        /// Used for both the host endpoint and the client endpoint, so the client connects to the
        /// pipe the host listens on.
        /// </summary>
        private string ServiceUri = "net.pipe://localhost/onyx_sdk";

        private SdkProxy()
        {
        }

        public static SdkProxy Instance
        {
            get
            {
                // The lock is taken on every read, so only one instance is created even when
                // several threads ask for the first time at the same moment.
                lock (_accessKey)
                {
                    if (instance == null)
                    {
                        instance = new SdkProxy();
                    }
                    return instance;
                }
            }
        }

        //------------------------------------------------------
        public void OpenService()
        {
            lock (_operateKey)
            {
                // Closing any earlier host first lets OpenService be called again without leaving
                // the old pipe endpoint open.
                if (m_serviceHost != null)
                {
                    m_serviceHost.Close();
                }

                m_serviceHost = new ServiceHost(typeof(onyxSdkInterface));
                NetNamedPipeBinding bind = new NetNamedPipeBinding();
                // An infinite receive timeout stops the binding's default inactivity limit from
                // dropping an idle session.
                bind.ReceiveTimeout = TimeSpan.MaxValue;
                m_serviceHost.AddServiceEndpoint(typeof(IonyxSdk), bind, ServiceUri);
                m_serviceHost.Open();

                // Init the USDK.dll
                if (Libs.OnyxLibInitialize() != 0)
                {
                    // A non-zero return is only logged; the host stays open, so later calls still
                    // reach the service while the library may be uninitialized.
                    OnyxSdkProxyLog.Instance.Log(LogStatus.Critical, "Open USDK failed");
                }
            }
        }

        //------------------------------------------------------
        public IonyxSdk Channel
        {
            get
            {
                lock (_operateKey)
                {
                    return m_client;
                }
            }
        }

        //------------------------------------------------------
        public bool CheckConnectionValid()
        {
            lock (_operateKey)
            {
                try
                {
                    // The first check creates the channel; later checks reuse it until
                    // VerifyConnection clears it.
                    if (m_client == null)
                        ConnectService();

                    if (m_client != null)
                    {
                        int iCount = 0;

                        // Just simple checking count, while error count great than 5, stop check.
                        while (VerifyConnection() == false)
                        {
                            // Each failed IsAlive rebuilds the factory and channel and then waits
                            // 200 ms. With the count check below, a dead pipe costs six rebuilds
                            // and about 1.2 s before false is returned.
                            RefreshConnection();
                            Thread.Sleep(200);


                            iCount++;
                            if (iCount > 5)
                            {
                                OnyxSdkProxyLog.Instance.Log(LogStatus.Warning, "Onyx SDK proxy channel connect fail, stop check again, count: " + iCount);
                                return false;
                            }
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    // Errors while building the channel are logged and reported as false rather
                    // than thrown to the caller.
                    OnyxSdkProxyLog.Instance.Exception("Connect SDK service interface error, ", ex);
                    return false;
                }

                return true;
            }
        }

        //------------------------------------------------------
        private void ConnectService()
        {
            // Abort tears down the previous factory at once instead of waiting for a graceful
            // close.
            if (m_factory != null)
                m_factory.Abort();
            m_factory = new ChannelFactory<IonyxSdk>(new NetNamedPipeBinding { ReceiveTimeout = TimeSpan.MaxValue });
            EndpointAddress ep = new EndpointAddress(ServiceUri);
            // CreateChannel opens no connection yet; the pipe is first used when IsAlive is
            // called, so the success message below only means the proxy object exists.
            m_client = m_factory.CreateChannel(ep);
            OnyxSdkProxyLog.Instance.Log(LogStatus.Success, "Succeed to Binding Onyx SDK Net Named Pipe");
        }

        //------------------------------------------------------
        private bool VerifyConnection()
        {
            // Stays false unless the IsAlive round trip returns true; a null client also counts as
            // not alive.
            bool result = false;

            try
            {
                if (m_client != null)
                    result = m_client.IsAlive();
            }
            catch (Exception)
            {
                // Clear client instance if error is happened.
                m_client = null;
            }

            return result;
        }

        //------------------------------------------------------
        public void Release()
        {
            lock (_operateKey)
            {
                // Release the USDK.dll
                if (m_serviceHost != null)
                {
                    // Uninitializes only when a host exists, pairing this with the initialize in
                    // OpenService; a second Release finds no host and skips it.
                    Libs.OnyxLibUnInitialize();
                    m_serviceHost.Close();
                }
                // Nulling the client makes the next CheckConnectionValid build a fresh channel.
                m_client = null;
                m_serviceHost = null;
            }
        }

        //------------------------------------------------------
        private void RefreshConnection()
        {
            lock (_accessKey)
            {
                // Clearing the client first means that if ConnectService throws, VerifyConnection
                // sees no client instead of the stale one.
                m_client = null;
                ConnectService();
            }
        }
    }
}
