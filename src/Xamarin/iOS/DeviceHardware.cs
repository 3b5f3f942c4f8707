/*
 * Binds libSystem's sysctlbyname, which reads or sets a kernel value named by a string, passing
 * pointers as nint.
 */
using System;
using System.Runtime.InteropServices;

namespace Xamarin.iOS
{
    public static class DeviceHardware
    {
        [DllImport("/usr/lib/libSystem.dylib", EntryPoint = "sysctlbyname")]
        internal static extern int sysctlbyname([MarshalAs(UnmanagedType.LPStr)] string property, nint output, nint oldLen, nint newValue, uint newLen);
    }
}
