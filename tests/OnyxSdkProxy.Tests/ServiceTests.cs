/*
 * Drives onyxSdkInterface directly, as the service host would, and checks the status each call
 * returns. Values come back from ONYX_ environment variables or from an earlier set call on the
 * same device, battery, register or LED. The test class constructor initialises the SDK library,
 * and a few tests uninitialise it to check refusals and the OpenService and Release pair.
 * Environment variables are process-wide, so each test sets or clears the ones it reads before
 * making its calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using OnyxSdkProxy;
using USDKDotNet;
using Xunit;
using static USDKDotNet.Libs;

namespace OnyxSdkProxy.Tests
{
    /// <summary>
    /// The service's jobs through onyxSdkInterface, as the service host runs them, over the SDK
    /// stand-in; the device's values are the process environment's ONYX_ variables.
    /// </summary>
    [Collection("Process")]
    public class ServiceTests
    {
        private const OnyxApiStatus Success = OnyxApiStatus.STATUS_SUCCESS;
        /// <summary>
        /// xUnit makes a new instance for every test, so the constructor below re-initialises the
        /// library even after a test has uninitialised it.
        /// </summary>
        private readonly onyxSdkInterface m_service = new onyxSdkInterface();

        public ServiceTests()
        {
            Libs.OnyxLibInitialize();
        }

        [Fact]
        public void BoardStringsComeFromTheBoard()
        {
            // The test pairs ONYX_BOARD_2 with FUNCID_BIOS_VENDOR; the string read back is the
            // variable's value.
            Environment.SetEnvironmentVariable("ONYX_BOARD_2", "Board Vendor");
            StringBuilder value;

            Assert.Equal(Success, m_service.OnyxBoardGetString(FUNCID_BOARD.FUNCID_BIOS_VENDOR, out value));
            Assert.Equal("Board Vendor", value.ToString());
        }

        [Fact]
        public void DeviceSwitchesAndDataAreSetAndRead()
        {
            bool enable = false;
            byte data = 0;

            Assert.Equal(Success, m_service.OnyxDeviceSetEnable(FUNCID_DEVICE_ENABLE.FUNCID_DEVICE_BACKLIGHT, true));
            Assert.Equal(Success, m_service.OnyxDeviceGetEnable(FUNCID_DEVICE_ENABLE.FUNCID_DEVICE_BACKLIGHT, ref enable));
            Assert.Equal(Success, m_service.OnyxDeviceSetData(FUNCID_DEVICE_DATA.FUNCID_DEVICE_WATCHDOG, 30));
            Assert.Equal(Success, m_service.OnyxDeviceGetData(FUNCID_DEVICE_DATA.FUNCID_DEVICE_WATCHDOG, ref data));
            Assert.True(enable);
            Assert.Equal(30, data);
        }

        [Fact]
        public void BatteryValuesAreKeptByBatteryNumber()
        {
            // Cleared so battery 2 gets no charge value from the environment. The read for battery
            // 2 below then fails, even though battery 1's charge was just set.
            Environment.SetEnvironmentVariable("ONYX_BATTERY_2_2", null);
            // Battery 1's serial number is read from this variable.
            Environment.SetEnvironmentVariable("ONYX_BATTERY_1_39", "BAT-0001");
            bool charge = false;
            uint capacity = 0;
            StringBuilder serial;

            Assert.Equal(Success, m_service.OnyxBatterySetEnable(FUNCID_BATTERY.FUNCID_BAT_CHARGE, 1, true));
            Assert.Equal(Success, m_service.OnyxBatteryGetEnable(FUNCID_BATTERY.FUNCID_BAT_CHARGE, 1, ref charge));
            Assert.True(charge);
            Assert.Equal(OnyxApiStatus.STATUS_FAILED, m_service.OnyxBatteryGetEnable(FUNCID_BATTERY.FUNCID_BAT_CHARGE, 2, ref charge));
            Assert.Equal(Success, m_service.OnyxBatterySetData(FUNCID_BATTERY.FUNCID_BAT_DESIGN_CAPACITY, 2, 4800));
            Assert.Equal(Success, m_service.OnyxBatteryGetData(FUNCID_BATTERY.FUNCID_BAT_DESIGN_CAPACITY, 2, ref capacity));
            Assert.Equal(4800u, capacity);
            Assert.Equal(Success, m_service.OnyxBatteryGetString(FUNCID_BATTERY.FUNCID_BAT_SERIAL_NUMBER, 1, out serial));
            Assert.Equal("BAT-0001", serial.ToString());
        }

        [Fact]
        public void DisplayFanAndPowerSettingsAreSetAndRead()
        {
            byte brightness = 0;
            byte fanMode = 0;
            byte supply = 0;

            Assert.Equal(Success, m_service.OnyxDisplaySetData(FUNCID_DISPLAY.FUNCID_BRIGHTNESS, 80));
            Assert.Equal(Success, m_service.OnyxFanSetData(FUNCID_FAN.FUNCID_FAN_MODE, 2));
            Assert.Equal(Success, m_service.OnyxPowerSetData(FUNCID_POWER.FUNCID_POWER_SUPPLY, 1));
            Assert.Equal(Success, m_service.OnyxDisplayGetData(FUNCID_DISPLAY.FUNCID_BRIGHTNESS, ref brightness));
            Assert.Equal(Success, m_service.OnyxFanGetData(FUNCID_FAN.FUNCID_FAN_MODE, ref fanMode));
            Assert.Equal(Success, m_service.OnyxPowerGetData(FUNCID_POWER.FUNCID_POWER_SUPPLY, ref supply));
            // Three different device groups set and read their own values: 80, 2 and 1.
            Assert.Equal(new byte[] { 80, 2, 1 }, new[] { brightness, fanMode, supply });
        }

        [Fact]
        public void ThermalAndGSensorReadingsComeFromTheBoard()
        {
            Environment.SetEnvironmentVariable("ONYX_THERMAL_1", "47");
            // 40000 fits the ushort x-axis reading, which tops out at 65535.
            Environment.SetEnvironmentVariable("ONYX_GSENSOR_2", "40000");
            uint temperature = 0;
            ushort x = 0;

            Assert.Equal(Success, m_service.OnyxThermalGetData(1, ref temperature));
            Assert.Equal(Success, m_service.OnyxGSensorGetData(FUNCID_GSENSOR.FUNCID_GSENSOR_DIRECT_X_DATA, ref x));
            Assert.Equal(47u, temperature);
            Assert.Equal(40000, x);
        }

        [Fact]
        public void IRSwitchesAndDataAreSetAndRead()
        {
            bool lcd = false;
            uint threshold = 0;

            Assert.Equal(Success, m_service.OnyxIRSetEnable(FUNCID_IR.FUNCID_IR_LCD, true));
            Assert.Equal(Success, m_service.OnyxIRGetEnable(FUNCID_IR.FUNCID_IR_LCD, ref lcd));
            // 70000 is above 65535, so the threshold needs the uint the call takes.
            Assert.Equal(Success, m_service.OnyxIRSetData(FUNCID_IR.FUNCID_IR_THRESHOLD, 70000));
            Assert.Equal(Success, m_service.OnyxIRGetData(FUNCID_IR.FUNCID_IR_THRESHOLD, ref threshold));
            Assert.True(lcd);
            Assert.Equal(70000u, threshold);
        }

        [Fact]
        public void SmbusAndI2CTransfersReachTheDeviceRegisters()
        {
            byte value = 0;
            short word = 0;
            byte[] bytes = new byte[3];
            // Unmanaged 3-byte buffer shared by the block and raw transfers, freed in the finally
            // block whatever the asserts do.
            IntPtr buffer = Marshal.AllocHGlobal(bytes.Length);
            try
            {
                Assert.Equal(Success, m_service.OnyxSmbusSendByte(1, 0x50, 7));
                Assert.Equal(Success, m_service.OnyxSmbusReceiveByte(1, 0x50, ref value));
                Assert.Equal(7, value);
                Assert.Equal(Success, m_service.OnyxSmbusWriteByte(1, 0x50, 0x10, 0xAB));
                Assert.Equal(Success, m_service.OnyxSmbusReadByte(1, 0x50, 0x10, ref value));
                Assert.Equal(0xAB, value);
                // 0xBEEF does not fit a positive short, so unchecked wraps it to a negative value
                // with the same bits.
                Assert.Equal(Success, m_service.OnyxSmbusWriteWord(1, 0x50, 0x20, unchecked((short)0xBEEF)));
                Assert.Equal(Success, m_service.OnyxSmbusReadWord(1, 0x50, 0x20, ref word));
                Assert.Equal(unchecked((short)0xBEEF), word);
                // Reading one byte at 0x20 after the word write gives 0xEF, the word's low byte,
                // so the word is stored low byte first at its register.
                Assert.Equal(Success, m_service.OnyxSmbusReadByte(1, 0x50, 0x20, ref value));
                Assert.Equal(0xEF, value);

                Marshal.Copy(new byte[] { 1, 2, 3 }, 0, buffer, 3);
                // The same three bytes go to the SMBus block at register 0x30 and to the raw data
                // of I2C address 0x60.
                Assert.Equal(Success, m_service.OnyxSmbusWriteBlock(1, 0x50, 0x30, buffer, 3));
                Assert.Equal(Success, m_service.OnyxI2CWriteRaw(2, 0x60, buffer, 3));
                // Zeroing the buffer makes the block read prove the bytes came back from the
                // device.
                Marshal.Copy(new byte[3], 0, buffer, 3);
                Assert.Equal(Success, m_service.OnyxSmbusReadBlock(1, 0x50, 0x30, buffer, 3));
                Marshal.Copy(buffer, bytes, 0, 3);
                Assert.Equal(new byte[] { 1, 2, 3 }, bytes);
                // With 1 as the third argument, the two bytes read are 2 and 3, the raw data from
                // its second byte on. Only two bytes are written, so the buffer's last byte keeps
                // the 3 from the block read.
                Assert.Equal(Success, m_service.OnyxI2CWriteToRead(2, 0x60, 1, buffer, 2));
                Marshal.Copy(buffer, bytes, 0, 3);
                Assert.Equal(new byte[] { 2, 3, 3 }, bytes);
                // A raw read still starts at the first byte, so the earlier write-to-read left the
                // stored data unchanged.
                Assert.Equal(Success, m_service.OnyxI2CReadRaw(2, 0x60, buffer, 3));
                Marshal.Copy(buffer, bytes, 0, 3);
                Assert.Equal(new byte[] { 1, 2, 3 }, bytes);
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        [Fact]
        public void LedsAreKeptByIndexAndColour()
        {
            byte red = 0;
            byte green = 0;

            // Index 1 keeps a separate value per colour argument: 0 holds 200 and 1 holds 10.
            Assert.Equal(Success, m_service.OnyxLEDSetData(FUNCID_LED.FUNCID_LED_DATA, 1, 0, 200));
            Assert.Equal(Success, m_service.OnyxLEDSetData(FUNCID_LED.FUNCID_LED_DATA, 1, 1, 10));
            Assert.Equal(Success, m_service.OnyxLEDGetData(FUNCID_LED.FUNCID_LED_DATA, 1, 0, ref red));
            Assert.Equal(Success, m_service.OnyxLEDGetData(FUNCID_LED.FUNCID_LED_DATA, 1, 1, ref green));
            Assert.Equal(new byte[] { 200, 10 }, new[] { red, green });
        }

        [Fact]
        public void LastErrorNamesTheValueThatIsNotSet()
        {
            // Cleared so the touch version read fails and leaves an error to fetch.
            Environment.SetEnvironmentVariable("ONYX_BOARD_15", null);
            StringBuilder value;
            StringBuilder error;

            Assert.Equal(OnyxApiStatus.STATUS_FAILED, m_service.OnyxBoardGetString(FUNCID_BOARD.FUNCID_TOUCH_VERSION, out value));
            Assert.Equal(Success, m_service.OnyxGetLastError(out error));
            // The last error text names the environment variable that was missing.
            Assert.Contains("ONYX_BOARD_15", error.ToString());
        }

        [Fact]
        public void CallsBeforeInitializeAreRefused()
        {
            // Uninitialise first; the next test's constructor initialises the library again.
            Libs.OnyxLibUnInitialize();

            Assert.Equal(OnyxApiStatus.STATUS_LIBRARY_UNINITIALIZED, m_service.OnyxLogFunctionEnable(true));
        }

        [Fact]
        public void OpenServiceInitializesTheSdkAndReleaseUninitializesIt()
        {
            Environment.SetEnvironmentVariable("ONYX_BOARD_1", "OX-100");
            // Uninitialising first means a successful read below can only come from OpenService
            // initialising the library.
            Libs.OnyxLibUnInitialize();
            StringBuilder value;

            SdkProxy.Instance.OpenService();
            OnyxApiStatus opened = m_service.OnyxBoardGetString(FUNCID_BOARD.FUNCID_BOARD_ID, out value);
            SdkProxy.Instance.Release();

            Assert.Equal(Success, opened);
            Assert.Equal("OX-100", value.ToString());
            // After Release the same read is refused as uninitialised.
            Assert.Equal(OnyxApiStatus.STATUS_LIBRARY_UNINITIALIZED, m_service.OnyxBoardGetString(FUNCID_BOARD.FUNCID_BOARD_ID, out value));
        }

        [Fact]
        public void ConnectionCheckFailsWhenNoChannelCanBeMade()
        {
            // Here no channel can be made, so the check fails and Channel stays null. That is the
            // case in which the example program falls back to a local object.
            Assert.False(SdkProxy.Instance.CheckConnectionValid());
            Assert.Null(SdkProxy.Instance.Channel);
        }
    }
}
