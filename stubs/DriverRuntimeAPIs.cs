// Stand-in for the driver runtime that the host editor loads beside the driver: its MELSEC
// device parser, which the host hands to the tag file.
using System;
using System.Globalization;
using System.Linq;

namespace BradeVel.BaseClasses.EditDriver
{
    public class DriverRuntimeAPIs : IDriverAPIs
    {
        private static readonly string[] BitDevices = { "X", "Y", "M", "L", "F", "V", "B", "SM", "SB", "DX", "DY", "TS", "TC", "SS", "SC", "CS", "CC" };
        private static readonly string[] WordDevices = { "D", "W", "SD", "SW", "R", "ZR", "Z", "TN", "SN", "CN" };
        private static readonly string[] HexDevices = { "X", "Y", "B", "W", "SB", "SW", "DX", "DY" };

        /// <summary>
        /// NO_ERROR when DeviceName is a device letter (bit or word devices, as BitDevice picks)
        /// followed by its number, hexadecimal for X, Y, B, W, SB, SW, DX and DY; the number goes
        /// into DeviceInfo.
        /// </summary>
        public uint StringToDeviceItem(ushort Model, string DeviceName, ref byte[] DeviceInfo, bool BitDevice)
        {
            string name = DeviceName.ToUpperInvariant();
            for (int length = 1; length < name.Length && length <= 2; length++)
            {
                string device = name.Substring(0, length);
                bool hex = HexDevices.Contains(device);
                int number;
                if ((BitDevice ? BitDevices : WordDevices).Contains(device)
                    && int.TryParse(name.Substring(length), hex ? NumberStyles.AllowHexSpecifier : NumberStyles.None, CultureInfo.InvariantCulture, out number))
                {
                    if (DeviceInfo.Length >= 4) BitConverter.GetBytes(number).CopyTo(DeviceInfo, 0);
                    return UPIError.NO_ERROR;
                }
            }
            return UPIError.ERR_INVALID_DEVICE;
        }
    }
}
