// Stand-in for Xamarin.iOS Foundation and ObjCRuntime: the Objective-C base object, strings, numbers, data, sets, dictionaries, URLs, errors and NSUserDefaults (kept in a file).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using ObjCRuntime;

namespace Foundation
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class RegisterAttribute : Attribute
	{
		public string Name;
		public RegisterAttribute(string name) { Name = name; }
	}

	public class NSObject : IDisposable
	{
		/// <summary>
		/// Runs the action at once on the calling thread, unlike Xamarin.iOS, which runs it on the
		/// main thread.
		/// </summary>
		public void InvokeOnMainThread(Action action) { action(); }

		// "registerUserNotificationSettings:" answers whether the object has RegisterUserNotificationSettings.
		public bool RespondsToSelector(Selector sel)
		{
			// Looks for a public .NET method by reflection, whereas the real call asks the
			// Objective-C runtime.
			string name = sel.Name.Split(':')[0];
			return GetType().GetMethod(char.ToUpperInvariant(name[0]) + name.Substring(1)) != null;
		}

		/// <summary>
		/// Releases nothing in this stub, unlike the real Dispose, which lets go of the native
		/// object.
		/// </summary>
		public void Dispose() { }
	}

	public class NSString : NSObject
	{
		readonly string value;
		public NSString(string str) { value = str; }
		public override string ToString() { return value; }
		public override bool Equals(object obj) { return obj is NSString s && s.value == value; }
		public override int GetHashCode() { return value == null ? 0 : value.GetHashCode(); }
	}

	public class NSNumber : NSObject
	{
		public NSNumber(bool value) { BoolValue = value; }
		public bool BoolValue { get; }
	}

	public class NSData : NSObject
	{
		readonly byte[] bytes;
		NSData(byte[] b) { bytes = b; }
		public static NSData FromArray(byte[] buffer) { return new NSData((byte[])buffer.Clone()); }

		// The classic form: hex in groups of four bytes inside angle brackets, e.g. "<0a1b2c3d 4e5f>".
		public string Description
		{
			get
			{
				var groups = new List<string>();
				for (int i = 0; i < bytes.Length; i += 4)
					groups.Add(Convert.ToHexString(bytes, i, Math.Min(4, bytes.Length - i)).ToLowerInvariant());
				return "<" + string.Join(" ", groups) + ">";
			}
		}
	}

	public class NSSet : NSObject
	{
		public readonly object[] Objects;
		public NSSet(params object[] objs) { Objects = objs; }
	}

	public class NSDictionary : NSObject
	{
	}

	public class NSMutableDictionary : NSDictionary
	{
		readonly Dictionary<NSObject, NSObject> items = new Dictionary<NSObject, NSObject>();
		public NSObject this[NSObject key]
		{
			get { NSObject value; items.TryGetValue(key, out value); return value; }
			set { items[key] = value; }
		}
	}

	public class NSError : NSObject
	{
	}

	public class NSUrl : NSObject
	{
		public NSUrl(string urlString) { AbsoluteString = urlString; }
		public string AbsoluteString { get; }
	}

	public class NSUserDefaults : NSObject
	{
		public static readonly NSUserDefaults StandardUserDefaults = new NSUserDefaults(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "TallaLor", "NSUserDefaults.json"));

		readonly string path;
		readonly Dictionary<string, string> values;

		NSUserDefaults(string file)
		{
			path = file;
			values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
		}

		public void SetString(string value, string defaultName)
		{
			values[defaultName] = value;
			// Every set rewrites the whole file at once, whereas the real NSUserDefaults saves on
			// its own schedule.
			Synchronize();
		}

		public void SetInt(int value, string defaultName)
		{
			SetString(value.ToString(System.Globalization.CultureInfo.InvariantCulture), defaultName);
		}

		public string StringForKey(string defaultName)
		{
			string value;
			values.TryGetValue(defaultName, out value);
			return value;
		}

		public NSObject ValueForKey(NSString key)
		{
			string value = StringForKey(key.ToString());
			return value == null ? null : new NSString(value);
		}

		public bool Synchronize()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, JsonSerializer.Serialize(values));
			return true;
		}
	}
}

namespace ObjCRuntime
{
	public sealed class Selector
	{
		public Selector(string name) { Name = name; }
		public string Name { get; }
	}
}
