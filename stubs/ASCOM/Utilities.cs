// Stand-in for the ASCOM Platform: the utility object and the driver profile store.
// Profile keeps its values in the current user's registry (Mono keeps it under ~/.mono/registry),
// so they outlast the process.
using System;
using Microsoft.Win32;

namespace ASCOM.Utilities
{
    public class Util : IDisposable
    {
        public void Dispose()
        {
        }
    }

    public class Profile : IDisposable
    {
        private const string Root = @"Software\ASCOM\";

        /// <summary>The device type, such as "Focuser" or "Rotator"; set before any other call.</summary>
        public string DeviceType { get; set; }

        private string DriverKey(string driverId)
        {
            return Root + DeviceType + @" Drivers\" + driverId;
        }

        public bool IsRegistered(string driverId)
        {
            using (var key = Registry.CurrentUser.OpenSubKey(DriverKey(driverId)))
            {
                return key != null;
            }
        }

        /// <summary>Registers the driver, with its description as the key's default value.</summary>
        public void Register(string driverId, string descriptiveName)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(DriverKey(driverId)))
            {
                key.SetValue(string.Empty, descriptiveName);
            }
        }

        /// <summary>Removes the driver and every value kept for it.</summary>
        public void Unregister(string driverId)
        {
            Registry.CurrentUser.DeleteSubKeyTree(DriverKey(driverId), false);
        }

        /// <summary>Returns the value, or an empty string when it was never written.</summary>
        public string GetValue(string driverId, string name, string subKey)
        {
            var path = string.IsNullOrEmpty(subKey) ? DriverKey(driverId) : DriverKey(driverId) + @"\" + subKey;
            using (var key = Registry.CurrentUser.OpenSubKey(path))
            {
                return key?.GetValue(name) as string ?? string.Empty;
            }
        }

        public void WriteValue(string driverId, string name, string value)
        {
            using (var key = Registry.CurrentUser.CreateSubKey(DriverKey(driverId)))
            {
                key.SetValue(name, value);
            }
        }

        public void Dispose()
        {
        }
    }
}
