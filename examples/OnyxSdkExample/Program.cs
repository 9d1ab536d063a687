/*
 * Runs the service side and the client side of the SDK in one process. It starts the service-scope
 * runtime log before anything is logged and opens the service. Calls then go through the proxy's
 * channel when one exists, or else through a local onyxSdkInterface object. Every FUNCID_BOARD
 * value is read in turn, then the service is released and the log is saved and shown.
 */
using System;
using System.Text;
using OnyxSdkProxy;
using USDKDotNet;

namespace OnyxSdkExample
{
    /// <summary>
    /// Does a service's part and a client's part in one process: opens the SDK service, reads every
    /// board string through it and prints the runtime log.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            OnyxSdkProxyLog.Instance.InitialData(FunctionScope.Service);
            SdkProxy.Instance.OpenService();

            // Its result is not used; only the Channel read next decides which object serves the
            // calls.
            SdkProxy.Instance.CheckConnectionValid();
            IonyxSdk sdk = SdkProxy.Instance.Channel;
            if (sdk == null)
            {
                Console.WriteLine("The named pipe carries no calls here: calling the service class onyxSdkInterface in-process.");
                sdk = new onyxSdkInterface();
            }

            foreach (Libs.FUNCID_BOARD funcId in Enum.GetValues(typeof(Libs.FUNCID_BOARD)))
            {
                StringBuilder value;
                OnyxApiStatus status = sdk.OnyxBoardGetString(funcId, out value);
                if (status == OnyxApiStatus.STATUS_SUCCESS)
                {
                    Console.WriteLine("{0}: {1} {2}", funcId, status, value);
                }
                else
                {
                    StringBuilder error;
                    // Read straight after the failed call, so the text belongs to that funcId.
                    sdk.OnyxGetLastError(out error);
                    Console.WriteLine("{0}: {1} ({2})", funcId, status, error);
                }
            }

            SdkProxy.Instance.Release();
            OnyxSdkProxyLog.Instance.SaveLog();
            Console.WriteLine("Log file: " + OnyxSdkProxyLog.Instance.GetLogPath(FunctionScope.Service));
            foreach (RuntimeLogItem item in OnyxSdkProxyLog.Instance.GetAllLog(5))
            {
                Console.WriteLine(item.Export());
            }
        }
    }
}
