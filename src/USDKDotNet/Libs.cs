/*
 * Declares the managed entry points into the native onyx_sdk.dll. Every extern method here is a
 * P/Invoke using the cdecl calling convention and CharSet.Auto, and each one returns an
 * OnyxApiStatus. The methods are grouped by hardware area, and most areas pair a FUNCID enum with
 * Get/Set methods that take that enum. The enum's integer value is what the native side receives
 * as the selector. Read methods hand back their value through a ref parameter or by filling a
 * caller-supplied StringBuilder, so the status is the only direct return value. The class itself
 * holds no state.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Net.Sockets;
using System.Security.Cryptography;

namespace USDKDotNet
{
    /// <summary>
    /// The class has only static externs and nested enums, so it is never instantiated. The runtime
    /// loads the DLL on the first call to any of these methods. A missing DLL surfaces at that call
    /// as DllNotFoundException, and a missing export as EntryPointNotFoundException.
    /// </summary>
    public class Libs
    {
        /******************** basic functions ********************/
        #region Basic_Function
        [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern OnyxApiStatus OnyxLibInitialize();
        [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern OnyxApiStatus OnyxLibUnInitialize();
        /// <summary>
        /// A StringBuilder is marshaled as a writable character buffer sized by its Capacity, so
        /// allocate it with room for the text before calling, for example new StringBuilder(256).
        /// Under CharSet.Auto on Windows the characters are UTF-16. The same rule applies to every
        /// other StringBuilder output in this class.
        /// </summary>
        [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern OnyxApiStatus OnyxGetLastError(StringBuilder output);
        /// <summary>
        /// By default a managed bool is marshaled as a 4-byte Win32 BOOL, and the same holds for
        /// the other bool and System.Boolean parameters here.
        /// </summary>
        [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern OnyxApiStatus OnyxLogFunctionEnable(bool bEnable);
        #endregion

        /******************** Board functions  ********************/
        #region BOARD
        public enum FUNCID_BOARD
       {
        /// <summary>
        /// Numbering starts at 1 and each later member is one more than the one before, so
        /// FUNCID_BIOS_VENDOR is 2, FUNCID_SDK_VERSION is 13 and FUNCID_TOUCH_VERSION is 15. These
        /// integers cross to native code, so inserting a member mid-list would shift every later
        /// ID; add new ones at the end or give them explicit values.
        /// </summary>
        FUNCID_BOARD_ID = 1,
        FUNCID_BIOS_VENDOR,        
        FUNCID_BIOS_VERSION,        
        FUNCID_BIOS_RELEASE_DATE,        
        FUNCID_SYSTEM_MANUFACTURER,        
        FUNCID_SYSTEM_PRODUCT_NAME,        
        FUNCID_SYSTEM_VERSION,       
        FUNCID_SYSTEM_SERIAL_NUMBER,        
        FUNCID_BASE_BOARD_MANUFACTURER,
        FUNCID_BASE_BOARD_PRODUCT,
        FUNCID_BASE_BOARD_VERSION,
        FUNCID_BASE_BOARD_SERIAL_NUMBER,
        FUNCID_SDK_VERSION,
        FUNCID_EC_VERSION,
        FUNCID_TOUCH_VERSION,
        }

       /// <summary>
       /// Every board ID is read as text, and the caller-allocated StringBuilder rule described for
       /// OnyxGetLastError applies.
       /// </summary>
       [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
       public static extern OnyxApiStatus OnyxBoardGetString(FUNCID_BOARD uFuncId, StringBuilder output);
        #endregion

         /******************** Device functions  ********************/
        #region DEVICE
       public enum FUNCID_DEVICE_ENABLE
       {

        /// <summary>
        /// The values run from 1 to 22, ending with FUNCID_DEVICE_OSDSYNC at 22. Keeping this enum
        /// separate from FUNCID_DEVICE_DATA means an on/off ID cannot be passed to the byte-valued
        /// functions by accident.
        /// </summary>
        FUNCID_DEVICE_AUDIOJACK = 1,
        FUNCID_DEVICE_BACKLIGHT,
        FUNCID_DEVICE_LIGHT_SENSOR,
        FUNCID_DEVICE_FLASH_LIGHT,
        FUNCID_DEVICE_READING_LIGHT,
        FUNCID_DEVICE_SPEAKER,
        FUNCID_DEVICE_GSENSOR,
            FUNCID_DEVICE_TOUCH_PANEL,
        FUNCID_DEVICE_IR,
        FUNCID_DEVICE_LAN1,
        FUNCID_DEVICE_LAN2,
        FUNCID_DEVICE_WAN1,
        FUNCID_DEVICE_WAN2,
        FUNCID_DEVICE_LTE_POWER1,
        FUNCID_DEVICE_LTE_POWER2,
        FUNCID_DEVICE_LTE_RADIO1,
        FUNCID_DEVICE_LTE_RADIO2,
        FUNCID_DEVICE_DOCK,
        FUNCID_DEVICE_HEADPHONE,
        FUNCID_DEVICE_BLUETOOTH,
        FUNCID_DEVICE_AUTODIM,
        FUNCID_DEVICE_OSDSYNC
        }

        public enum FUNCID_DEVICE_DATA
       {
        /// <summary>
        /// These IDs also start at 1, so they overlap numerically with FUNCID_DEVICE_ENABLE; only
        /// the enum type tells them apart. FUNCID_DEVICE_WATCHDOG is 3.
        /// </summary>
        FUNCID_DEVICE_SWITCH_BUTTON1_MODE = 1,
        FUNCID_DEVICE_SWITCH_BUTTON2_MODE,
        FUNCID_DEVICE_WATCHDOG
        }

       /// <summary>
       /// A ref parameter is marshaled in both directions. The current value of pbEnable is passed
       /// in and replaced by whatever the native side writes.
       /// </summary>
       [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
       public static extern OnyxApiStatus OnyxDeviceGetEnable(FUNCID_DEVICE_ENABLE uFuncId, ref System.Boolean pbEnable);
       [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
       public static extern OnyxApiStatus OnyxDeviceSetEnable(FUNCID_DEVICE_ENABLE uFuncId, System.Boolean bEnable);
       /// <summary>
       /// Device data travels as a single byte, so readable and settable values are limited to
       /// 0–255.
       /// </summary>
       [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
       public static extern OnyxApiStatus OnyxDeviceGetData(FUNCID_DEVICE_DATA uFuncId, ref byte pByValue);
       [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
       public static extern OnyxApiStatus OnyxDeviceSetData(FUNCID_DEVICE_DATA uFuncId, byte byValue);
        #endregion

        /******************** Battery functions  ********************/
        #region BATTERY
        public enum FUNCID_BATTERY
       {
        /// <summary>
        /// The values run from 1 to 39, for example FUNCID_BAT_CYCLE_COUNT is 7, FUNCID_BAT_STATUS
        /// is 24 and FUNCID_BAT_SERIAL_NUMBER is 39. As with the other enums, append rather than
        /// insert.
        /// </summary>
        FUNCID_BAT_EXIST = 1,
        FUNCID_BAT_CHARGE,
        FUNCID_BAT_DISCHARGE,
        FUNCID_BAT_LED,
        FUNCID_BAT_PACKMODE,
        FUNCID_BAT_PROTECTIONMODE,
        FUNCID_BAT_CYCLE_COUNT,
        FUNCID_BAT_CURRENT,
        FUNCID_BAT_DESIGN_CAPACITY,
        FUNCID_BAT_DESIGN_VOLTAGE,
        FUNCID_BAT_FULL_CHARGE_CAPACITY,
        FUNCID_BAT_MANUFACTURE_DATE,
        FUNCID_BAT_PRESENT_VOLTAGE,
        FUNCID_BAT_REMAIN_PERCENTAGE,
        FUNCID_BAT_REMAIN_CAPACITY,
        FUNCID_BAT_REMAINING_USE_TIME,
        FUNCID_BAT_TEMPERATURE,
        FUNCID_BAT_SHIPMODE,
        FUNCID_BAT_CRITICAL_LEVEL,
        FUNCID_BAT_CELL_VOLTAGE1,
        FUNCID_BAT_CELL_VOLTAGE2,
        FUNCID_BAT_CELL_VOLTAGE3,
        FUNCID_BAT_CELL_VOLTAGE4,
        FUNCID_BAT_STATUS,
        FUNCID_BAT_INITIALIZE,
        FUNCID_BAT_CYCLE_COUNT_ITEM,
        FUNCID_BAT_CYCLE_COUNT_THRESHOLD,
        FUNCID_BAT_CYCLE_DATA_BUFFER,
        FUNCID_BAT_DATA_RECORD,
        FUNCID_BAT_FIRST_USE_TIME,
        FUNCID_BAT_FULL_CHARGE_VOLTAGE,
        FUNCID_BAT_FULL_CHARGE_CAPACITY_BACKUP,
        FUNCID_BAT_FULL_CHARGE_CAPACITY_THRESHOLD,
        FUNCID_BAT_LIFETIME_MAX_CURRENT,
        FUNCID_BAT_LIFETIME_MIN_CURRENT,
        FUNCID_BAT_LIFETIME_MAX_PACK_VOLTAGE,
        FUNCID_BAT_LIFETIME_MIN_PACK_VOLTAGE,
        FUNCID_BAT_TIME_RECORD,
        FUNCID_BAT_SERIAL_NUMBER,
        }
       /// <summary>
       /// Each battery call takes uBatNum as well as the ID, selecting which battery the operation
       /// targets.
       /// </summary>
       [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
       public static extern OnyxApiStatus OnyxBatteryGetEnable(FUNCID_BATTERY uFuncId, uint uBatNum, ref bool pbValue);
       [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
       public static extern OnyxApiStatus OnyxBatterySetEnable(FUNCID_BATTERY uFuncId, uint uBatNum, bool bValue);
       /// <summary>
       /// Reads return a 32-bit unsigned value.
       /// </summary>
       [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
       public static extern OnyxApiStatus OnyxBatteryGetData(FUNCID_BATTERY uFuncId, uint uBatNum, ref uint pdwValue);
       /// <summary>
       /// Writes carry only 16 bits. A value read through OnyxBatteryGetData that exceeds 65535
       /// must be narrowed before it can be written back; for example, 70000 does not fit in a
       /// ushort.
       /// </summary>
       [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
       public static extern OnyxApiStatus OnyxBatterySetData(FUNCID_BATTERY uFuncId, uint uBatNum, ushort pwValue);
       /// <summary>
       /// Returns battery text into a caller-allocated StringBuilder sized by its Capacity.
       /// </summary>
       [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
       public static extern OnyxApiStatus OnyxBatteryGetString(FUNCID_BATTERY uFuncId, uint uBatNum, StringBuilder output);
        #endregion
        
        /******************** Display functions  ********************/
        #region Display
        public enum FUNCID_DISPLAY
       {
        /// <summary>
        /// The values run from 1 to 4. Both get and set move a single byte, so brightness and the
        /// other settings are limited to 0–255 here.
        /// </summary>
        FUNCID_BRIGHTNESS = 1,            
        FUNCID_DISPLAY_SOURCE,                  
        FUNCID_DISPLAY_ORIENTATION,
            FUNCID_SCREEN_COLOR_TEMPERATURE,
        }
       [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
       public static extern OnyxApiStatus OnyxDisplayGetData(FUNCID_DISPLAY uFuncId, ref byte pByValue);
       [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
       public static extern OnyxApiStatus OnyxDisplaySetData(FUNCID_DISPLAY uFuncId, byte ByValue);
        #endregion

        /******************** Thermal functions  ********************/
        #region Thermal_Function
        [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern OnyxApiStatus OnyxThermalGetData(uint uSource,ref uint pdwValue);
        #endregion

        /******************** Fan functions  ********************/
        #region Fan
        public enum FUNCID_FAN
       {
        /// <summary>
        /// FUNCID_FAN_MODE is 1 and FUNCID_FAN_AUTO_TEMPERATURE is 2. Both are read and written as
        /// one byte.
        /// </summary>
        FUNCID_FAN_MODE = 1,
        FUNCID_FAN_AUTO_TEMPERATURE,
        }
        [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern OnyxApiStatus OnyxFanGetData(FUNCID_FAN uFuncId, ref byte pByValue);
        [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern OnyxApiStatus OnyxFanSetData(FUNCID_FAN uFuncId, byte byValue);
        #endregion

        /******************** IR functions  ********************/
        #region IR
        public enum FUNCID_IR
       {
        /// <summary>
        /// The values run from 1 to 11, ending with FUNCID_IR_VALUE at 11. The same ID set serves
        /// the enable and the data functions below.
        /// </summary>
        FUNCID_IR_SENSOR_EXIST = 1,
        FUNCID_IR_SENSOR,
        FUNCID_IR_LCD,
        FUNCID_IR_SHELTER,
        FUNCID_IR_LCD_ON_COUNT,
        FUNCID_IR_LCD_OFF_COUNT,
        FUNCID_IR_LCD_ON_TIME,
        FUNCID_IR_LCD_OFF_TIME,
        FUNCID_IR_SHELTER_ON_TIME,
        FUNCID_IR_THRESHOLD,
        FUNCID_IR_VALUE,
        }
        [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern OnyxApiStatus OnyxIRGetEnable(FUNCID_IR uFuncId, ref System.Boolean pbEnable);
        [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern OnyxApiStatus OnyxIRSetEnable(FUNCID_IR uFuncId, bool bEnable);
        /// <summary>
        /// Get and set both use 32-bit unsigned values, so a value read here can be written back
        /// without narrowing.
        /// </summary>
        [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern OnyxApiStatus OnyxIRGetData(FUNCID_IR uFuncId, ref uint pdwValue);
        [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern OnyxApiStatus OnyxIRSetData(FUNCID_IR uFuncId, UInt32 dwValue);

        #endregion   

        /******************** GSensor functions  ********************/
        #region GSensor
        public enum FUNCID_GSENSOR
       {
        /// <summary>
        /// FUNCID_GSENSOR_DIRECT is 1, and the X, Y and Z data IDs are 2, 3 and 4. There is no
        /// setter in this group.
        /// </summary>
        FUNCID_GSENSOR_DIRECT = 1,
        FUNCID_GSENSOR_DIRECT_X_DATA,
        FUNCID_GSENSOR_DIRECT_Y_DATA,
        FUNCID_GSENSOR_DIRECT_Z_DATA,
        }
       /// <summary>
       /// Each reading comes back as a 16-bit unsigned value.
       /// </summary>
       [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
       public static extern OnyxApiStatus OnyxGSensorGetData(FUNCID_GSENSOR uFuncId, ref ushort pwValue);
        #endregion


        /******************** I2C SMBUS functions  ********************/
        #region i2c SMBUS
        [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern OnyxApiStatus OnyxSmbusSendByte(byte byChannel, byte bySlaveAddress, byte byData);
        /// <summary>
        /// The byte read from the slave at byChannel/bySlaveAddress is returned through pbyData,
        /// which is marshaled in both directions.
        /// </summary>
        [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern OnyxApiStatus OnyxSmbusReceiveByte(byte byChannel, byte bySlaveAddress, ref byte pbyData);
        [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern OnyxApiStatus OnyxSmbusWriteByte(byte byChannel, byte bySlaveAddress, byte byCommand, byte byData);
        [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern OnyxApiStatus OnyxSmbusReadByte(byte byChannel, byte bySlaveAddress, byte byCommand, ref byte pbyData);
        /// <summary>
        /// The word is a signed Int16, so a word of 0x8000 or above must be passed as
        /// unchecked((short)0x8000).
        /// </summary>
        [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern OnyxApiStatus OnyxSmbusWriteWord(byte byChannel, byte bySlaveAddress, byte byCommand, Int16 wData);
        /// <summary>
        /// The word comes back signed, so raw words of 0x8000 or more read as negative numbers;
        /// cast to ushort to recover them.
        /// </summary>
        [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern OnyxApiStatus OnyxSmbusReadWord(byte byChannel, byte bySlaveAddress, byte byCommand, ref Int16 pwData);
        /// <summary>
        /// pBuffer must point to unmanaged memory or a pinned array of at least nBufferLength
        /// bytes, for example from Marshal.AllocHGlobal or GCHandle.Alloc with pinning. It must
        /// stay valid until the call returns, and the caller frees it. Use Marshal.Copy to move
        /// data between the buffer and managed arrays.
        /// </summary>
        [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern OnyxApiStatus OnyxSmbusWriteBlock(byte byChannel, byte bySlaveAddress, byte byCommand, IntPtr pBuffer, int nBufferLength);
        [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern OnyxApiStatus OnyxSmbusReadBlock(byte byChannel, byte bySlaveAddress, byte byCommand, IntPtr pBuffer, int nBufferLength);

        /// <summary>
        /// Unlike the SMBus calls, the raw calls take no command byte, and the buffer rule
        /// described for OnyxSmbusWriteBlock applies.
        /// </summary>
        [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern OnyxApiStatus OnyxI2CReadRaw(byte byChannel, byte bySlaveAddress, IntPtr pBuffer, int nBufferLength);
        [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern OnyxApiStatus OnyxI2CWriteRaw(byte byChannel, byte bySlaveAddress, IntPtr pBuffer, int nBufferLength);

        /// <summary>
        /// This call takes a command byte plus a buffer of nBufferLength bytes, with the same
        /// pinning and lifetime requirements as the block calls.
        /// </summary>
        [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern OnyxApiStatus OnyxI2CWriteToRead(byte byChannel, byte bySlaveAddress, byte byCommand, IntPtr pBuffer, int nBufferLength);
        #endregion

        /******************** LED functions  ********************/
        #region LEDs
        public enum FUNCID_LED
       {
        /// <summary>
        /// The values run from 1 to 3. FUNCID_BAT_LED_TEST is 3 here and is a different ID from
        /// FUNCID_BAT_LED in FUNCID_BATTERY, which is 4.
        /// </summary>
        FUNCID_LED_MODE = 1,
        FUNCID_LED_DATA,
        FUNCID_BAT_LED_TEST,
        }
        /// <summary>
        /// Besides the ID, each LED call is addressed by nLEDIndex and byColor, and the value
        /// itself is one byte.
        /// </summary>
        [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern OnyxApiStatus OnyxLEDGetData(FUNCID_LED uFuncId, UInt32 nLEDIndex, byte byColor, ref byte pByValue);
        [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern OnyxApiStatus OnyxLEDSetData(FUNCID_LED uFuncId, UInt32 nLEDIndex, byte byColor, byte byValue);
        #endregion

        /******************** PMC functions  ********************/
        #region PMC
        public enum FUNCID_POWER
       {
        /// <summary>
        /// Unlike every other enum here, numbering starts at 0, so FUNCID_POWER_SUPPLY is 0 and
        /// FUNCID_POWER_BATTERY_CHARGE_LIMIT is 3.
        /// </summary>
        FUNCID_POWER_SUPPLY = 0,
        FUNCID_POWER_CPU_PERFORMANCE,
        FUNCID_POWER_BATTERY_DISCHARGE,
        FUNCID_POWER_BATTERY_CHARGE_LIMIT
        }    
        /// <summary>
        /// Power values are read and written as a single byte, limited to 0–255.
        /// </summary>
        [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern OnyxApiStatus OnyxPowerGetData(FUNCID_POWER uFuncId, ref byte pByValue);
        [DllImport("onyx_sdk.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern OnyxApiStatus OnyxPowerSetData(FUNCID_POWER uFuncId, byte byValue);
        #endregion
    }
}
