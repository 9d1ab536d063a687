/*
 * Implements the IonyxSdk service contract that SdkProxy hosts on its named pipe, passing each
 * call to the matching Libs function of the native SDK. Every method has the same shape: start
 * from STATUS_UNKNOWN, call Libs inside a try, and on any exception log it through OnyxSdkProxyLog
 * and return STATUS_UNKNOWN, so the exception never reaches the caller. Getters read into a local
 * first and copy it to the ref parameter only after Libs returns. String outputs are new
 * StringBuilders sized by Constants.MaxSDKMessage, and block transfers pass a raw pointer and a
 * length through untouched.
 */
using System;
using System.Text;
using USDKDotNet;
using System.ServiceModel;


namespace OnyxSdkProxy
{
    public class onyxSdkInterface : IonyxSdk
    {
        //--------------------------------------------------------------------------------
        // Common routine                                                                   
        //--------------------------------------------------------------------------------
        public bool IsAlive()
        {
            // Does no work. SdkProxy.VerifyConnection calls this through the client channel, so a
            // returned true proves the pipe round trip works, and a broken channel shows up as an
            // exception on the calling side.
            return true;
        }

        //------------------------------------------------------
        public OnyxApiStatus OnyxGetLastError(out System.Text.StringBuilder output)
        {
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;
            // Created before the try so the out parameter is assigned on every path, including
            // when Libs throws; the builder has capacity 255 and is handed to Libs to receive the
            // text.
            output = new System.Text.StringBuilder(Constants.MaxSDKMessage);

            try
            {
                status = Libs.OnyxGetLastError(output);
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                // The method name in the message shows in the proxy log which SDK call threw; the
                // exception is passed along for its details.
                OnyxSdkProxyLog.Instance.Exception("OnyxGetLastError failed,", ex);
            }
            return status;
        }

        //------------------------------------------------------
        public OnyxApiStatus OnyxLogFunctionEnable(bool bEnable)
        {
            // bEnable is passed to Libs unchanged, and no logging state is kept in this class.
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;
            try
            {
                status = Libs.OnyxLogFunctionEnable(bEnable);
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxLogFunctionEnable failed,", ex);
            }
            return status;
        }

        //--------------------------------------------------------------------------------
        // Board routine                                                                   
        //--------------------------------------------------------------------------------
        //------------------------------------------------------
        public OnyxApiStatus OnyxBoardGetString(Libs.FUNCID_BOARD uFuncId, out System.Text.StringBuilder pStr)
        {
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;
            // Uses the same 255-capacity buffer as OnyxGetLastError; uFuncId selects the board
            // string. The builder is returned even when the call fails, so check the status before
            // reading it.
            pStr = new System.Text.StringBuilder(Constants.MaxSDKMessage);

            try
            {
                status = Libs.OnyxBoardGetString(uFuncId, pStr);
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxBoardGetString failed,", ex);
            }
            return status;
        }

        //--------------------------------------------------------------------------------
        // Device routine                                                                   
        //--------------------------------------------------------------------------------
        public OnyxApiStatus OnyxDeviceGetEnable(Libs.FUNCID_DEVICE_ENABLE uFuncId, ref bool pbEnable)
        {
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;
            // Libs writes into this local rather than into pbEnable. pbEnable is set only after
            // Libs returns, so an exception leaves the caller's value as it was passed in.
            bool result = false;

            try
            {
                status = Libs.OnyxDeviceGetEnable(uFuncId, ref result);
                pbEnable = result;
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxDeviceGetEnable failed,", ex);
            }
            return status;
        }

        /// <summary>
        /// Passes the flag for the feature chosen by uFuncId; the returned status is the only
        /// result the caller gets.
        /// </summary>
        public OnyxApiStatus OnyxDeviceSetEnable(Libs.FUNCID_DEVICE_ENABLE uFuncId, bool bEnable)
        {
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;

            try
            {
                status = Libs.OnyxDeviceSetEnable(uFuncId, bEnable);
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxDeviceSetEnable failed,", ex);
            }
            return status;
        }

        public OnyxApiStatus OnyxDeviceGetData(Libs.FUNCID_DEVICE_DATA uFuncId, ref byte pByValue)
        {
            // Reads one byte for the FUNCID_DEVICE_DATA item. pByValue is overwritten once Libs
            // returns, even when the returned status reports an error, and it gets 0 if Libs did
            // not write the local.
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;
            byte result = 0;

            try
            {
                status = Libs.OnyxDeviceGetData(uFuncId, ref result);
                pByValue = result;
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxDeviceGetData failed,", ex);
            }
            return status;
        }

        public OnyxApiStatus OnyxDeviceSetData(Libs.FUNCID_DEVICE_DATA uFuncId, byte byValue)
        {
            // Write counterpart of OnyxDeviceGetData, using the same FUNCID_DEVICE_DATA ids and
            // one byte value; no range check happens in this method.
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;

            try
            {
                status = Libs.OnyxDeviceSetData(uFuncId, byValue);
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxDeviceSetData failed,", ex);
            }
            return status;
        }

        //--------------------------------------------------------------------------------
        // Battery routine                                                                   
        //--------------------------------------------------------------------------------
        public OnyxApiStatus OnyxBatteryGetEnable(Libs.FUNCID_BATTERY uFuncId, uint uBatNum, ref bool pbEnable)
        {
            // Battery calls add uBatNum to pick the battery. It is passed on as given, with no
            // bounds check here.
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;
            bool result = false;

            try
            {
                status = Libs.OnyxBatteryGetEnable(uFuncId, uBatNum, ref result);
                pbEnable = result;
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxBatteryGetEnable failed,", ex);
            }
            return status;
        }

        public OnyxApiStatus OnyxBatterySetEnable(Libs.FUNCID_BATTERY uFuncId, uint uBatNum, bool bEnable)
        {
            // Pairs a FUNCID_BATTERY id with a battery index, like the getter; bEnable is passed
            // through unchanged.
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;

            try
            {
                status = Libs.OnyxBatterySetEnable(uFuncId, uBatNum, bEnable);
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxBatterySetEnable failed,", ex);
            }
            return status;
        }

        public OnyxApiStatus OnyxBatteryGetData(Libs.FUNCID_BATTERY uFuncId, uint uBatNum, ref uint pdwValue)
        {
            // Returns a 32-bit value, wider than the 16-bit ushort that OnyxBatterySetData
            // accepts, so a value read here may not fit back into the setter without narrowing.
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;
            uint result = 0;

            try
            {
                status = Libs.OnyxBatteryGetData(uFuncId, uBatNum, ref result);
                pdwValue = result;
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxBatteryGetData failed,", ex);
            }
            return status;
        }

        public OnyxApiStatus OnyxBatterySetData(Libs.FUNCID_BATTERY uFuncId, uint uBatNum, ushort wValue)
        {
            // Takes a ushort, so values are limited to 0..65535; a caller holding a uint from
            // OnyxBatteryGetData must narrow it before calling.
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;

            try
            {
                status = Libs.OnyxBatterySetData(uFuncId, uBatNum, wValue);
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxBatterySetData failed,", ex);
            }
            return status;
        }

        public OnyxApiStatus OnyxBatteryGetString(Libs.FUNCID_BATTERY uFuncId, uint uBatNum, out System.Text.StringBuilder pStr)
        {
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;
            // Allocated before the try, as in the board string getter, so pStr is never null when
            // this method returns, whatever the status.
            pStr = new System.Text.StringBuilder(Constants.MaxSDKMessage);

            try
            {
                status = Libs.OnyxBatteryGetString(uFuncId, uBatNum, pStr);
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxBatteryGetString failed,", ex);
            }
            return status;
        }

        //--------------------------------------------------------------------------------
        // Display routine                                                                   
        //--------------------------------------------------------------------------------
        public OnyxApiStatus OnyxDisplayGetData(Libs.FUNCID_DISPLAY uFuncId, ref byte pByValue)
        {
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;
            // Display reads use the byte-sized getter shape: uFuncId picks the display property,
            // and the local starts at 0, so pByValue becomes 0 if Libs returns without writing it.
            byte result = 0;

            try
            {
                status = Libs.OnyxDisplayGetData(uFuncId, ref result);
                pByValue = result;
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxDisplayGetData failed,", ex);
            }
            return status;
        }

        public OnyxApiStatus OnyxDisplaySetData(Libs.FUNCID_DISPLAY uFuncId, byte ByValue)
        {
            // Writes one byte for the display item chosen by uFuncId; when no exception occurs,
            // the status from Libs is returned unchanged.
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;

            try
            {
                status = Libs.OnyxDisplaySetData(uFuncId, ByValue);
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxDisplaySetData failed,", ex);
            }
            return status;
        }

        //--------------------------------------------------------------------------------
        // Thermal routine                                                                   
        //--------------------------------------------------------------------------------
        public OnyxApiStatus OnyxThermalGetData(uint uSource, ref uint pdwValue)
        {
            // Unlike the other getters, the source is a raw uint rather than a FUNCID enum, so any
            // value reaches Libs unchecked. The reading comes back as a 32-bit unsigned value.
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;
            uint result = 0;

            try
            {
                status = Libs.OnyxThermalGetData(uSource, ref result);
                pdwValue = result;
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxThermalGetData failed,", ex);
            }
            return status;
        }

        //--------------------------------------------------------------------------------
        // Fan routine                                                                   
        //--------------------------------------------------------------------------------
        public OnyxApiStatus OnyxFanGetData(Libs.FUNCID_FAN uFuncId, ref byte pbyValue)
        {
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;
            // Fan reads return a single byte. pbyValue is updated from the local only after Libs
            // returns, so the caller's value is kept if Libs throws.
            byte result = 0;

            try
            {
                status = Libs.OnyxFanGetData(uFuncId, ref result);
                pbyValue = result;
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxFanGetData failed,", ex);
            }
            return status;
        }

        public OnyxApiStatus OnyxFanSetData(Libs.FUNCID_FAN uFuncId, byte byValue)
        {
            // Writes one byte for the fan item chosen by uFuncId. Nothing is read back here, so
            // confirming the new value takes a separate OnyxFanGetData call.
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;

            try
            {
                status = Libs.OnyxFanSetData(uFuncId, byValue);
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxFanSetData failed,", ex);
            }
            return status;
        }

        //--------------------------------------------------------------------------------
        // IR routine                                                                   
        //--------------------------------------------------------------------------------
        public OnyxApiStatus OnyxIRGetEnable(Libs.FUNCID_IR uFuncId, ref bool pbEnable)
        {
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;
            // IR has a flag pair (GetEnable/SetEnable) and a 32-bit data pair, all keyed by
            // FUNCID_IR; this getter reads the flag into a local that starts at false.
            bool result = false;

            try
            {
                status = Libs.OnyxIRGetEnable(uFuncId, ref result);
                pbEnable = result;
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxIRGetEnable failed,", ex);
            }
            return status;
        }

        public OnyxApiStatus OnyxIRSetEnable(Libs.FUNCID_IR uFuncId, bool bEnable)
        {
            // Sets the IR flag for uFuncId; the bool is passed on unchanged.
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;

            try
            {
                status = Libs.OnyxIRSetEnable(uFuncId, bEnable);
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxIRSetEnable failed,", ex);
            }
            return status;
        }

        public OnyxApiStatus OnyxIRGetData(Libs.FUNCID_IR uFuncId, ref uint pdwValue)
        {
            // Reads a uint. If Libs returns without writing, pdwValue becomes 0 rather than
            // keeping its incoming value, because the local starts at 0 and is always copied out.
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;
            uint result = 0;

            try
            {
                status = Libs.OnyxIRGetData(uFuncId, ref result);
                pdwValue = result;
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxIRGetData failed,", ex);
            }
            return status;
        }

        public OnyxApiStatus OnyxIRSetData(Libs.FUNCID_IR uFuncId, uint dwValue)
        {
            // Writes a full 32-bit value, the same width OnyxIRGetData returns, so a value read
            // there can be written back without narrowing.
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;

            try
            {
                status = Libs.OnyxIRSetData(uFuncId, dwValue);
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxIRSetData failed,", ex);
            }
            return status;
        }

        //--------------------------------------------------------------------------------
        // GSensor routine                                                                   
        //--------------------------------------------------------------------------------
        public OnyxApiStatus OnyxGSensorGetData(Libs.FUNCID_GSENSOR uFuncId, ref ushort pwValue)
        {
            // Reads a 16-bit unsigned value; this class has no matching GSensor setter.
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;
            ushort result = 0;

            try
            {
                status = Libs.OnyxGSensorGetData(uFuncId, ref result);
                pwValue = result;
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxGSensorGetData failed,", ex);
            }
            return status;
        }

        //--------------------------------------------------------------------------------
        // Smbus routine                                                                   
        //--------------------------------------------------------------------------------
        public OnyxApiStatus OnyxSmbusSendByte(byte byChannel, byte bySlaveAddress, byte byData)
        {
            // SMBus calls address a device by byChannel and bySlaveAddress. SendByte writes a
            // single data byte with no command code, unlike OnyxSmbusWriteByte.
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;

            try
            {
                status = Libs.OnyxSmbusSendByte(byChannel, bySlaveAddress, byData);
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxSmbusSendByte failed,", ex);
            }
            return status;
        }

        public OnyxApiStatus OnyxSmbusReceiveByte(byte byChannel, byte bySlaveAddress, ref byte pbyData)
        {
            // Counterpart of SendByte that reads one byte with no command code; pbyData is
            // overwritten after any normal return from Libs, whatever the status.
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;
            byte result = 0;

            try
            {
                status = Libs.OnyxSmbusReceiveByte(byChannel, bySlaveAddress, ref result);
                pbyData = result;
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxSmbusReceiveByte failed,", ex);
            }
            return status;
        }

        public OnyxApiStatus OnyxSmbusWriteByte(byte byChannel, byte bySlaveAddress, byte byCommand, byte byData)
        {
            // Adds byCommand ahead of the data byte, so the command names the target register, as
            // in the SMBus write-byte protocol.
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;

            try
            {
                status = Libs.OnyxSmbusWriteByte(byChannel, bySlaveAddress, byCommand, byData);
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxSmbusWriteByte failed,", ex);
            }
            return status;
        }

        public OnyxApiStatus OnyxSmbusReadByte(byte byChannel, byte bySlaveAddress, byte byCommand, ref byte pbyData)
        {
            // Reads one byte from the register named by byCommand on the given channel and slave
            // address.
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;
            byte result = 0;

            try
            {
                status = Libs.OnyxSmbusReadByte(byChannel, bySlaveAddress, byCommand, ref result);
                pbyData = result;
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxSmbusReadByte failed,", ex);
            }
            return status;
        }

        public OnyxApiStatus OnyxSmbusWriteWord(byte byChannel, byte bySlaveAddress, byte byCommand, short wData)
        {
            // The word is a signed short, so values above 32767 must be passed in their negative
            // two's-complement form; for example, 0xFFFF is passed as -1.
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;

            try
            {
                status = Libs.OnyxSmbusWriteWord(byChannel, bySlaveAddress, byCommand, wData);
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxSmbusWriteWord failed,", ex);
            }
            return status;
        }

        public OnyxApiStatus OnyxSmbusReadWord(byte byChannel, byte bySlaveAddress, byte byCommand, ref short pwData)
        {
            // Returns a signed short, so a device value of 0x8000 or more comes back negative; for
            // example, 0xFFFF reads as -1. Cast to ushort to get the raw word.
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;
            short result = 0;

            try
            {
                status = Libs.OnyxSmbusReadWord(byChannel, bySlaveAddress, byCommand, ref result);
                pwData = result;
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxSmbusReadWord failed,", ex);
            }
            return status;
        }

        public OnyxApiStatus OnyxSmbusWriteBlock(byte byChannel, byte bySlaveAddress, byte byCommand, IntPtr pBuffer, int nBufferLength)
        {
            // pBuffer is a raw address passed on unchanged with nBufferLength. Nothing here copies
            // or bounds-checks it, so it must point to at least nBufferLength bytes that are valid
            // in the process running this service.
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;

            try
            {
                status = Libs.OnyxSmbusWriteBlock(byChannel, bySlaveAddress, byCommand, pBuffer, nBufferLength);
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxSmbusWriteBlock failed,", ex);
            }
            return status;
        }

        public OnyxApiStatus OnyxSmbusReadBlock(byte byChannel, byte bySlaveAddress, byte byCommand, IntPtr pBuffer, int nBufferLength)
        {
            // Only the status comes back as a value, so any data read can reach the caller only
            // through the memory at pBuffer. The caller must keep that memory allocated for
            // nBufferLength bytes until the call returns.
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;

            try
            {
                status = Libs.OnyxSmbusReadBlock(byChannel, bySlaveAddress, byCommand, pBuffer, nBufferLength);
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxSmbusReadBlock failed,", ex);
            }
            return status;
        }

        //--------------------------------------------------------------------------------
        // I2C routine                                                                   
        //--------------------------------------------------------------------------------
        public OnyxApiStatus OnyxI2CReadRaw(byte byChannel, byte bySlaveAddress, IntPtr pBuffer, int nBufferLength)
        {
            // Raw I2C calls take no command byte, only the channel, slave address and a buffer; as
            // with the SMBus block calls, the pointer and length go to Libs unchecked.
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;

            try
            {
                status = Libs.OnyxI2CReadRaw(byChannel, bySlaveAddress, pBuffer, nBufferLength);
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxI2CReadRaw failed,", ex);
            }
            return status;
        }

        public OnyxApiStatus OnyxI2CWriteRaw(byte byChannel, byte bySlaveAddress, IntPtr pBuffer, int nBufferLength)
        {
            // Write counterpart of OnyxI2CReadRaw, with the same pointer and length rules.
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;

            try
            {
                status = Libs.OnyxI2CWriteRaw(byChannel, bySlaveAddress, pBuffer, nBufferLength);
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxI2CWriteRaw failed,", ex);
            }
            return status;
        }

        public OnyxApiStatus OnyxI2CWriteToRead(byte byChannel, byte bySlaveAddress, byte byCommand, IntPtr pBuffer, int nBufferLength)
        {
            // Takes byCommand in addition to the raw-transfer parameters; pBuffer and
            // nBufferLength follow the same rules as the raw calls.
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;

            try
            {
                status = Libs.OnyxI2CWriteToRead(byChannel, bySlaveAddress, byCommand, pBuffer, nBufferLength);
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxI2CWriteToRead failed,", ex);
            }
            return status;
        }


        //--------------------------------------------------------------------------------
        // Led routine                                                                   
        //--------------------------------------------------------------------------------
        public OnyxApiStatus OnyxLEDGetData(Libs.FUNCID_LED uFuncId, uint nLEDIndex, byte byColor, ref byte pByValue)
        {
            // LED calls identify a light by nLEDIndex and a colour channel byColor in addition to
            // uFuncId. All three are passed on unchecked, and one byte is read back.
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;
            byte result = 0;

            try
            {
                status = Libs.OnyxLEDGetData(uFuncId, nLEDIndex, byColor, ref result);
                pByValue = result;
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxLEDGetData failed,", ex);
            }
            return status;
        }

        public OnyxApiStatus OnyxLEDSetData(Libs.FUNCID_LED uFuncId, uint nLEDIndex, byte byColor, byte byValue)
        {
            // Writes one byte for the given LED index and colour; neither the index nor the colour
            // is range-checked here.
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;

            try
            {
                status = Libs.OnyxLEDSetData(uFuncId, nLEDIndex, byColor, byValue);
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxLEDSetData failed,", ex);
            }
            return status;
        }

        //--------------------------------------------------------------------------------
        // Power routine                                                                   
        //--------------------------------------------------------------------------------
        public OnyxApiStatus OnyxPowerGetData(Libs.FUNCID_POWER uFuncId, ref byte pByValue)
        {
            // Reads one power property byte for uFuncId; it is copied to pByValue only after Libs
            // returns.
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;
            byte result = 0;

            try
            {
                status = Libs.OnyxPowerGetData(uFuncId, ref result);
                pByValue = result;
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxPowerGetData failed,", ex);
            }
            return status;
        }

        public OnyxApiStatus OnyxPowerSetData(Libs.FUNCID_POWER uFuncId, byte byValue)
        {
            // Writes one byte for the FUNCID_POWER item; the returned status is the caller's only
            // result.
            OnyxApiStatus status = OnyxApiStatus.STATUS_UNKNOWN;

            try
            {
                status = Libs.OnyxPowerSetData(uFuncId, byValue);
            }
            catch (Exception ex)
            {
                status = OnyxApiStatus.STATUS_UNKNOWN;
                OnyxSdkProxyLog.Instance.Exception("OnyxPowerSetData failed,", ex);
            }
            return status;
        }
    }
}
