/*
 * Stand-in for the board's device SDK (onyx_sdk.dll). It is not the real SDK and drives no device:
 * it exports the functions that USDKDotNet.Libs declares and keeps the device's values in the
 * process environment, one variable each (ONYX_BOARD_<id>, ONYX_BATTERY_<battery>_<id>,
 * ONYX_SMBUS_<channel>_<address>_<register>, ...). A Get reads its variable, a Set writes it, and a
 * value that is not set makes the Get fail. Built with gcc into libonyx_sdk.so by onyx_sdk.targets.
 */
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>

#define STATUS_SUCCESS 0
#define STATUS_FAILED 1
#define STATUS_LIBRARY_UNINITIALIZED 4
#define MAX_SDK_MESSAGE 255

static int m_bInitialized = 0;
static char m_lastError[MAX_SDK_MESSAGE] = "";
static char m_name[64];

static const char *Name(const char *format, ...)
{
    va_list args;

    va_start(args, format);
    vsnprintf(m_name, sizeof m_name, format, args);
    va_end(args);
    return m_name;
}

static int CheckInitialized(void)
{
    int status = STATUS_SUCCESS;

    if (!m_bInitialized)
    {
        snprintf(m_lastError, sizeof m_lastError, "The library is not initialized");
        status = STATUS_LIBRARY_UNINITIALIZED;
    }
    return status;
}

static int GetText(const char *name, char *output)
{
    int status = CheckInitialized();
    const char *value = getenv(name);

    if (status == STATUS_SUCCESS && value == NULL)
    {
        snprintf(m_lastError, sizeof m_lastError, "%s is not set", name);
        status = STATUS_FAILED;
    }
    if (status == STATUS_SUCCESS)
    {
        snprintf(output, MAX_SDK_MESSAGE, "%s", value);
    }
    return status;
}

/* Stores the number in the caller's 1, 2 or 4 byte value. */
static int GetNumber(const char *name, void *pValue, size_t size)
{
    char text[MAX_SDK_MESSAGE] = "";
    int status = GetText(name, text);
    unsigned long value = strtoul(text, NULL, 10);

    if (status == STATUS_SUCCESS)
    {
        if (size == 1)
        {
            *(unsigned char *)pValue = (unsigned char)value;
        }
        else if (size == 2)
        {
            *(unsigned short *)pValue = (unsigned short)value;
        }
        else
        {
            *(unsigned int *)pValue = (unsigned int)value;
        }
    }
    return status;
}

static int SetNumber(const char *name, unsigned long value)
{
    int status = CheckInitialized();
    char text[32];

    if (status == STATUS_SUCCESS)
    {
        snprintf(text, sizeof text, "%lu", value);
        setenv(name, text, 1);
    }
    return status;
}

/* Registers from the first on, wrapping past 255. */
static int ReadRegisters(int channel, int address, int first, unsigned char *buffer, int length)
{
    int status = CheckInitialized();
    int index;

    for (index = 0; index < length && status == STATUS_SUCCESS; index++)
    {
        status = GetNumber(Name("ONYX_SMBUS_%d_%d_%d", channel, address, (first + index) % 256), &buffer[index], 1);
    }
    return status;
}

static int WriteRegisters(int channel, int address, int first, const unsigned char *buffer, int length)
{
    int status = CheckInitialized();
    int index;

    for (index = 0; index < length && status == STATUS_SUCCESS; index++)
    {
        status = SetNumber(Name("ONYX_SMBUS_%d_%d_%d", channel, address, (first + index) % 256), buffer[index]);
    }
    return status;
}

/******************** basic functions ********************/
int OnyxLibInitialize(void)
{
    m_bInitialized = 1;
    return STATUS_SUCCESS;
}

int OnyxLibUnInitialize(void)
{
    m_bInitialized = 0;
    return STATUS_SUCCESS;
}

int OnyxGetLastError(char *output)
{
    int status = CheckInitialized();

    if (status == STATUS_SUCCESS)
    {
        snprintf(output, MAX_SDK_MESSAGE, "%s", m_lastError);
    }
    return status;
}

int OnyxLogFunctionEnable(int bEnable)
{
    return SetNumber("ONYX_LOG_FUNCTION", bEnable);
}

/******************** board, device and battery ********************/
int OnyxBoardGetString(int uFuncId, char *output)
{
    return GetText(Name("ONYX_BOARD_%d", uFuncId), output);
}

int OnyxDeviceGetEnable(int uFuncId, int *pbEnable)
{
    return GetNumber(Name("ONYX_DEVICE_ENABLE_%d", uFuncId), pbEnable, sizeof *pbEnable);
}

int OnyxDeviceSetEnable(int uFuncId, int bEnable)
{
    return SetNumber(Name("ONYX_DEVICE_ENABLE_%d", uFuncId), bEnable);
}

int OnyxDeviceGetData(int uFuncId, unsigned char *pByValue)
{
    return GetNumber(Name("ONYX_DEVICE_DATA_%d", uFuncId), pByValue, sizeof *pByValue);
}

int OnyxDeviceSetData(int uFuncId, unsigned char byValue)
{
    return SetNumber(Name("ONYX_DEVICE_DATA_%d", uFuncId), byValue);
}

int OnyxBatteryGetEnable(int uFuncId, unsigned int uBatNum, int *pbValue)
{
    return GetNumber(Name("ONYX_BATTERY_%u_%d", uBatNum, uFuncId), pbValue, sizeof *pbValue);
}

int OnyxBatterySetEnable(int uFuncId, unsigned int uBatNum, int bValue)
{
    return SetNumber(Name("ONYX_BATTERY_%u_%d", uBatNum, uFuncId), bValue);
}

int OnyxBatteryGetData(int uFuncId, unsigned int uBatNum, unsigned int *pdwValue)
{
    return GetNumber(Name("ONYX_BATTERY_%u_%d", uBatNum, uFuncId), pdwValue, sizeof *pdwValue);
}

int OnyxBatterySetData(int uFuncId, unsigned int uBatNum, unsigned short wValue)
{
    return SetNumber(Name("ONYX_BATTERY_%u_%d", uBatNum, uFuncId), wValue);
}

int OnyxBatteryGetString(int uFuncId, unsigned int uBatNum, char *output)
{
    return GetText(Name("ONYX_BATTERY_%u_%d", uBatNum, uFuncId), output);
}

/******************** display, thermal, fan, IR and G-sensor ********************/
int OnyxDisplayGetData(int uFuncId, unsigned char *pByValue)
{
    return GetNumber(Name("ONYX_DISPLAY_%d", uFuncId), pByValue, sizeof *pByValue);
}

int OnyxDisplaySetData(int uFuncId, unsigned char byValue)
{
    return SetNumber(Name("ONYX_DISPLAY_%d", uFuncId), byValue);
}

int OnyxThermalGetData(unsigned int uSource, unsigned int *pdwValue)
{
    return GetNumber(Name("ONYX_THERMAL_%u", uSource), pdwValue, sizeof *pdwValue);
}

int OnyxFanGetData(int uFuncId, unsigned char *pByValue)
{
    return GetNumber(Name("ONYX_FAN_%d", uFuncId), pByValue, sizeof *pByValue);
}

int OnyxFanSetData(int uFuncId, unsigned char byValue)
{
    return SetNumber(Name("ONYX_FAN_%d", uFuncId), byValue);
}

int OnyxIRGetEnable(int uFuncId, int *pbEnable)
{
    return GetNumber(Name("ONYX_IR_%d", uFuncId), pbEnable, sizeof *pbEnable);
}

int OnyxIRSetEnable(int uFuncId, int bEnable)
{
    return SetNumber(Name("ONYX_IR_%d", uFuncId), bEnable);
}

int OnyxIRGetData(int uFuncId, unsigned int *pdwValue)
{
    return GetNumber(Name("ONYX_IR_%d", uFuncId), pdwValue, sizeof *pdwValue);
}

int OnyxIRSetData(int uFuncId, unsigned int dwValue)
{
    return SetNumber(Name("ONYX_IR_%d", uFuncId), dwValue);
}

int OnyxGSensorGetData(int uFuncId, unsigned short *pwValue)
{
    return GetNumber(Name("ONYX_GSENSOR_%d", uFuncId), pwValue, sizeof *pwValue);
}

/******************** SMBus and I2C ********************/
int OnyxSmbusSendByte(unsigned char byChannel, unsigned char bySlaveAddress, unsigned char byData)
{
    return SetNumber(Name("ONYX_SMBUS_%d_%d", byChannel, bySlaveAddress), byData);
}

int OnyxSmbusReceiveByte(unsigned char byChannel, unsigned char bySlaveAddress, unsigned char *pbyData)
{
    return GetNumber(Name("ONYX_SMBUS_%d_%d", byChannel, bySlaveAddress), pbyData, 1);
}

int OnyxSmbusWriteByte(unsigned char byChannel, unsigned char bySlaveAddress, unsigned char byCommand, unsigned char byData)
{
    return WriteRegisters(byChannel, bySlaveAddress, byCommand, &byData, 1);
}

int OnyxSmbusReadByte(unsigned char byChannel, unsigned char bySlaveAddress, unsigned char byCommand, unsigned char *pbyData)
{
    return ReadRegisters(byChannel, bySlaveAddress, byCommand, pbyData, 1);
}

/* A word is the command's register and the next one, low byte first. */
int OnyxSmbusWriteWord(unsigned char byChannel, unsigned char bySlaveAddress, unsigned char byCommand, short wData)
{
    unsigned char bytes[2] = { (unsigned char)(wData & 0xFF), (unsigned char)((wData >> 8) & 0xFF) };

    return WriteRegisters(byChannel, bySlaveAddress, byCommand, bytes, 2);
}

int OnyxSmbusReadWord(unsigned char byChannel, unsigned char bySlaveAddress, unsigned char byCommand, short *pwData)
{
    unsigned char bytes[2];
    int status = ReadRegisters(byChannel, bySlaveAddress, byCommand, bytes, 2);

    if (status == STATUS_SUCCESS)
    {
        *pwData = (short)(bytes[0] | (bytes[1] << 8));
    }
    return status;
}

int OnyxSmbusWriteBlock(unsigned char byChannel, unsigned char bySlaveAddress, unsigned char byCommand, unsigned char *pBuffer, int nBufferLength)
{
    return WriteRegisters(byChannel, bySlaveAddress, byCommand, pBuffer, nBufferLength);
}

int OnyxSmbusReadBlock(unsigned char byChannel, unsigned char bySlaveAddress, unsigned char byCommand, unsigned char *pBuffer, int nBufferLength)
{
    return ReadRegisters(byChannel, bySlaveAddress, byCommand, pBuffer, nBufferLength);
}

int OnyxI2CReadRaw(unsigned char byChannel, unsigned char bySlaveAddress, unsigned char *pBuffer, int nBufferLength)
{
    return ReadRegisters(byChannel, bySlaveAddress, 0, pBuffer, nBufferLength);
}

int OnyxI2CWriteRaw(unsigned char byChannel, unsigned char bySlaveAddress, unsigned char *pBuffer, int nBufferLength)
{
    return WriteRegisters(byChannel, bySlaveAddress, 0, pBuffer, nBufferLength);
}

int OnyxI2CWriteToRead(unsigned char byChannel, unsigned char bySlaveAddress, unsigned char byCommand, unsigned char *pBuffer, int nBufferLength)
{
    return ReadRegisters(byChannel, bySlaveAddress, byCommand, pBuffer, nBufferLength);
}

/******************** LED and power ********************/
int OnyxLEDGetData(int uFuncId, unsigned int nLEDIndex, unsigned char byColor, unsigned char *pByValue)
{
    return GetNumber(Name("ONYX_LED_%d_%u_%d", uFuncId, nLEDIndex, byColor), pByValue, sizeof *pByValue);
}

int OnyxLEDSetData(int uFuncId, unsigned int nLEDIndex, unsigned char byColor, unsigned char byValue)
{
    return SetNumber(Name("ONYX_LED_%d_%u_%d", uFuncId, nLEDIndex, byColor), byValue);
}

int OnyxPowerGetData(int uFuncId, unsigned char *pByValue)
{
    return GetNumber(Name("ONYX_POWER_%d", uFuncId), pByValue, sizeof *pByValue);
}

int OnyxPowerSetData(int uFuncId, unsigned char byValue)
{
    return SetNumber(Name("ONYX_POWER_%d", uFuncId), byValue);
}
