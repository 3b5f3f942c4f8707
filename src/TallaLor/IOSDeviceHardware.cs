/*
 * Identifies the iOS device model by asking the kernel for its machine string through
 * sysctlbyname, then maps that string to an IOSHardware value. The Version getter first reads
 * hw.pagesize into an 8-byte native buffer. It then calls hw.machine twice: once with no buffer,
 * so the length cell receives the size needed, and once into a buffer of that size. On the normal
 * path each native buffer is freed before the switch, and the page size only tells the two
 * simulator results apart.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TallaLor
{
	public sealed class IOSDeviceHardware
	{
		public enum IOSHardware
		{
			iPhone,
			iPhone3G,
			iPhone3GS,
			iPhone4,
			iPhone4RevA,
			iPhone4CDMA,
			iPhone4S,
			iPhone5GSM,
			iPhone5CDMAGSM,
			iPodTouch1G,
			iPodTouch2G,
			iPodTouch3G,
			iPodTouch4G,
			iPodTouch5G,
			iPad,
			iPad3G,
			iPad2,
			iPad2GSM,
			iPad2CDMA,
			iPad2RevA,
			iPadMini,
			iPadMiniGSM,
			iPadMiniCDMAGSM,
			iPad3,
			iPad3CDMA,
			iPad3GSM,
			iPad4,
			iPad4GSM,
			iPad4CDMAGSM,
			iPhoneSimulator,
			iPhoneRetinaSimulator,
			iPadSimulator,
			iPadRetinaSimulator,
			Unknown,
		}

		/// <summary>
		/// Computed again on every get; nothing is cached between calls.
		/// </summary>
		public static IOSHardware Version
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
        get
			{
				// The length cell is both input and output for sysctlbyname: it holds the buffer
				// size going in and receives the byte count coming out.
				IntPtr length = Marshal.AllocHGlobal(sizeof(long));
				IntPtr value = Marshal.AllocHGlobal(sizeof(long));
				// Pre-zeroed, so a failed page-size query leaves 0 here rather than leftover
				// memory.
				Marshal.WriteInt64(value, 0);
				Marshal.WriteInt64(length, sizeof(long));
				sysctlbyname("hw.pagesize", (nint)value.ToInt64(), (nint)length.ToInt64(), 0, 0);
				long pagesize = Marshal.ReadInt64(value);
				Marshal.FreeHGlobal(value);

				Marshal.WriteInt64(length, 0);
				// A zero buffer pointer makes the call report only the size the machine string
				// needs, written into the length cell.
				sysctlbyname("hw.machine", 0, (nint)length.ToInt64(), 0, 0);
				int size = (int)Marshal.ReadInt64(length);
				string model = "";
				// A size of zero or less leaves model empty, and the switch then returns Unknown.
				if (size > 0)
				{
					IntPtr machine = Marshal.AllocHGlobal(size);
					sysctlbyname("hw.machine", (nint)machine.ToInt64(), (nint)length.ToInt64(), 0, 0);
					// Reads the bytes up to the first zero byte as an ANSI string.
					model = Marshal.PtrToStringAnsi(machine);
					Marshal.FreeHGlobal(machine);
				}
				Marshal.FreeHGlobal(length);

				switch (model)
				{
					case "iPhone1,1": return IOSHardware.iPhone;
					case "iPhone1,2": return IOSHardware.iPhone3G;
					case "iPhone2,1": return IOSHardware.iPhone3GS;
					case "iPhone3,1": return IOSHardware.iPhone4;
					case "iPhone3,2": return IOSHardware.iPhone4RevA;
					case "iPhone3,3": return IOSHardware.iPhone4CDMA;
					case "iPhone4,1": return IOSHardware.iPhone4S;
					case "iPhone5,1": return IOSHardware.iPhone5GSM;
					case "iPhone5,2": return IOSHardware.iPhone5CDMAGSM;
					case "iPod1,1": return IOSHardware.iPodTouch1G;
					case "iPod2,1": return IOSHardware.iPodTouch2G;
					case "iPod3,1": return IOSHardware.iPodTouch3G;
					case "iPod4,1": return IOSHardware.iPodTouch4G;
					case "iPod5,1": return IOSHardware.iPodTouch5G;
					case "iPad1,1": return IOSHardware.iPad;
					case "iPad1,2": return IOSHardware.iPad3G;
					case "iPad2,1": return IOSHardware.iPad2;
					case "iPad2,2": return IOSHardware.iPad2GSM;
					case "iPad2,3": return IOSHardware.iPad2CDMA;
					case "iPad2,4": return IOSHardware.iPad2RevA;
					case "iPad2,5": return IOSHardware.iPadMini;
					case "iPad2,6": return IOSHardware.iPadMiniGSM;
					case "iPad2,7": return IOSHardware.iPadMiniCDMAGSM;
					case "iPad3,1": return IOSHardware.iPad3;
					case "iPad3,2": return IOSHardware.iPad3CDMA;
					case "iPad3,3": return IOSHardware.iPad3GSM;
					case "iPad3,4": return IOSHardware.iPad4;
					case "iPad3,5": return IOSHardware.iPad4GSM;
					case "iPad3,6": return IOSHardware.iPad4CDMAGSM;
					// Both simulator architectures are split by page size: 4096 gives
					// iPhoneSimulator, and any other value, including 0 from a failed query, gives
					// iPhoneRetinaSimulator.
					case "i386":
					case "x86_64":
						if (pagesize == 4096)
							return IOSHardware.iPhoneSimulator;
						else
							return IOSHardware.iPhoneRetinaSimulator;
					// Any model string not listed above, including an empty one, ends here.
					default:
						return IOSHardware.Unknown;
				}
			}
		}

		/// <summary>
		/// The name is marshaled as a C string, and the remaining arguments are raw pointers and
		/// sizes. Passing 0 for newValue and newLength makes each call a read-only query.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[DllImport("/usr/lib/libSystem.dylib", EntryPoint="sysctlbyname")]
		internal static extern int sysctlbyname([MarshalAs(UnmanagedType.LPStr)] string name, nint oldValue, nint oldLength, nint newValue, uint newLength);
	}
}
