/*
 * Serves as the iOS application delegate: it starts the game, registers the device for push
 * notifications through an Azure notification hub, and writes a crash log when the app's main loop
 * throws. Registration runs as a chain of system callbacks. DidRegisterUserNotificationSettings
 * asks for remote registration, RegisteredForRemoteNotifications stores the device token and calls
 * initChannel, and initChannel picks the channel name and hub before registering. onChannelChanged
 * repeats the registration with the current channelName and stored token. The language setter
 * saves the chosen language in the user defaults.
 */
namespace TallaLor
{
	using System;
	using System.IO;
	using System.Linq;
	
	using System.Xml.XPath;
	using System.Xml.Serialization;
	
	using CoreFoundation;
	using Foundation;
	using UIKit;
	using UserNotifications;
	
	using CoreGraphics;
	using CoreMedia;
	using AudioToolbox;
	using AVFoundation;
	
	using GLKit;
	using OpenGLES;
	using CoreAnimation;
	
	using WindowsAzure.Messaging;
	using HockeyApp;
	
	
	
	/// <summary>
	/// Registers the class with the Objective-C runtime under the name that Main passes to
	/// UIApplication.Main, which is how the system finds this delegate.
	/// </summary>
	[Register ("AppDelegate")]
	internal sealed class Program : UIApplicationDelegate
    {
		#region Game
		private	Microsoft.Xna.Framework.Game	game;
		public	static	Program					Instance;
		/// <summary>
		/// True only while a debugger is attached to the process.
		/// </summary>
		public	static	bool					Debugging	=> System.Diagnostics.Debugger.IsAttached;
		#endregion
		#region Notifications
		private SBNotificationHub			Hub
		{
			set
			{
				hub = value;
			}
		}
		private	SBNotificationHub			hub;
		#endregion
		#region Language
		private	static	string				_language;
		
		public static string				language
		{
			set
			{
				// Writes to the defaults only on a change, under the Localization key, and
				// synchronizes at once so the value is written out right away.
				if (_language != value)
				{
					_language = value;
					
					NSUserDefaults preferences = NSUserDefaults.StandardUserDefaults;
					preferences.SetString(_language, "Localization");
					preferences.Synchronize();
				}
			}
		}
		#endregion
		/// <summary>
		/// Channel the device is registered under; initChannel sets it and onChannelChanged reuses
		/// it.
		/// </summary>
		private	string						channelName;
		private	NSData						deviceToken;
		private	UIApplication				application;
		
		
		#region Notifications
		private void	initChannel(UIApplication application, NSData deviceToken)
		{
			// Without a token nothing is set up, and the channel name and hub keep their previous
			// values.
			if (deviceToken == null)
			{
				return;
			}
			
			bool						headerSet					= false;
			
			#region Headers
			// Splits the text of StatusBarHidden on spaces and takes the first word starting with
			// Debug_Notif: or Live_Notif:. The text after the prefix becomes the channel name, and
			// the prefix chooses the sandbox or the live hub data.
			foreach (string header in application.StatusBarHidden.ToString().Split(' '))
			{
				if (header.StartsWith("Debug_Notif:"))
				{
					headerSet			= true;
					// Only the local parameter is cleared here; the deviceToken field keeps the
					// stored token.
					deviceToken			= null;
					channelName			= header.Substring("Debug_Notif:".Length);
					
					foreach (string line in Azure_Notification_Hubs.data_extract(Azure_Notification_Hubs.iOS, Azure_Notification_Hubs.Status.Sandbox))
					{
						if (line.StartsWith("Listen-Only Connection Endpoint"))
						{
							// Takes the part after the first '=' in the endpoint line and splits
							// it on ';'. The hub is built from fixed-offset substrings of the
							// second and third pieces, so the line must yield at least three
							// pieces or the indexing throws.
							string[]		connection			= line.Split(new char[] { '=' }, StringSplitOptions.None)[1].Split(';');
							
							hub									= new SBNotificationHub(connection[2].Substring(16), connection[1].Substring(16).Split('/')[2]);
							break;
						}
					}
					// Stops at the first matching word.
					break;
				}
				else if (header.StartsWith("Live_Notif:"))
				{
					headerSet			= true;
					channelName			= header.Substring("Live_Notif:".Length);
					
					foreach (string line in Azure_Notification_Hubs.data_extract(Azure_Notification_Hubs.iOS, Azure_Notification_Hubs.Status.Live))
					{
						if (line.StartsWith("Listen-Only Connection Endpoint"))
						{
							string[]		connection			= line.Split(new char[] { '=' }, StringSplitOptions.None)[1].Split(';');
							
							hub									= new SBNotificationHub(connection[2].Substring(16), connection[1].Substring(16).Split('/')[2]);
							break;
						}
					}
					break;
				}
			}
			// Room: is tried only when neither notification prefix matched, and it uses the
			// sandbox hub data.
			if (!headerSet)
			{
				foreach (string header in application.StatusBarHidden.ToString().Split(' '))
				{
					if (header.StartsWith("Room:"))
					{
						headerSet			= true;
						deviceToken			= null;
						channelName			= header.Substring("Room:".Length);
						
						foreach (string line in Azure_Notification_Hubs.data_extract(Azure_Notification_Hubs.iOS, Azure_Notification_Hubs.Status.Sandbox))
						{
							if (line.StartsWith("Listen-Only Connection Endpoint"))
							{
								string[]		connection			= line.Split(new char[] { '=' }, StringSplitOptions.None)[1].Split(';');
								
								hub									= new SBNotificationHub(connection[2].Substring(16), connection[1].Substring(16).Split('/')[2]);
								break;
							}
						}
						break;
					}
				}
			}
			#endregion
			
			// In a 64-bit process the hub is rebuilt from the line starting with Shared Access Key
			// Name, and nothing is registered. Otherwise the device is registered on the channel.
			if (IntPtr.Size == 8)
			{
				#region Emulator
				foreach (string line in Azure_Notification_Hubs.data_extract(Azure_Notification_Hubs.iOS, Azure_Notification_Hubs.Status.Sandbox))
				{
					if (line.StartsWith("Shared Access Key Name"))
					{
						string[]		connection			= line.Split(new char[] { '=' }, StringSplitOptions.None)[1].Split(';');
						
						hub	= new SBNotificationHub(connection[2].Substring(16), connection[1].Substring(18).Split('/')[2]);
						break;
					}
				}
				#endregion
			}
			else
			{
				//Sanitize the DeviceToken by removing the <> and whitespaces
				string token = deviceToken.Description;
				
				if (token.StartsWith("<")) token = token.Substring (1);
				if (token.EndsWith(">")) token = token.Substring(0, token.Length - 1);
				
				token = token.Replace(" ", string.Empty);
				
				//Register the push notifications on the backend
				hub?.RegisterNativeAsync(deviceToken, new NSSet(channelName), (error) => {
					// The callback shows an alert only when registration fails; success is silent.
					if (error != null)
					{
						using (UIAlertView alert = new UIAlertView("Error registering Push Notifications", error.ToString(), null, "OK", null))
						{
							alert.Show();
						}
					}
				});
			}
		}
		
		public void	onChannelChanged()
		{
			// Needs a 32-bit process and a token from an earlier registration. It asks the system
			// to re-register, then registers the stored token on the current channelName.
			if (IntPtr.Size != 8 && deviceToken != null)
			{
				UIApplication.SharedApplication.UnregisterForRemoteNotifications();
				UIApplication.SharedApplication.RegisterForRemoteNotifications();
				
				//Sanitize the DeviceToken by removing the <> and whitespaces
				string token = deviceToken.Description;
				
				if (token.StartsWith("<")) token = token.Substring (1);
				if (token.EndsWith(">")) token = token.Substring(0, token.Length - 1);
				
				token = token.Replace(" ", string.Empty);
				
				//Register the push notifications on the backend
				hub?.RegisterNativeAsync(deviceToken, new NSSet(channelName), (error) => {
					if (error != null)
					{
						using (UIAlertView alert = new UIAlertView("Error registering Push Notifications", error.ToString(), null, "OK", null))
						{
							alert.Show();
						}
					}
				});
			}
		}



		public override void	DidRegisterUserNotificationSettings(UIApplication app, UIUserNotificationSettings notificationSettings)
		{
			application	= UIApplication.SharedApplication;
			
			// Newer systems need notification settings registered before remote registration.
			// Older ones fall back to the type-mask call. The system's answer to the registration
			// comes back here with its settings, which are then not registered again.
			if (application.RespondsToSelector(new ObjCRuntime.Selector("registerUserNotificationSettings:")))
			{
				if (notificationSettings == null) application.RegisterUserNotificationSettings(UIUserNotificationSettings.GetSettingsForTypes(UIUserNotificationType.Alert | UIUserNotificationType.Badge | UIUserNotificationType.Sound, new NSSet()));
				// Remote registration is requested on every call. Its result arrives in
				// RegisteredForRemoteNotifications or FailedToRegisterForRemoteNotifications.
				application.RegisterForRemoteNotifications();
			}
			else
			{
				UIRemoteNotificationType	notificationTypes = UIRemoteNotificationType.Alert | UIRemoteNotificationType.Sound | UIRemoteNotificationType.Badge;
				
				application.RegisterForRemoteNotificationTypes(notificationTypes);
			}
		}
		
		public override void	FailedToRegisterForRemoteNotifications(UIApplication app, NSError error)
		{
			// Shows the error in an alert; the token and channel stay as they were.
			using (UIAlertView alert = new UIAlertView("Error registering Push Notifications", error.ToString (), null, "OK", null))
			{
				alert.Show ();
			}
		}
		
		public override void	RegisteredForRemoteNotifications(UIApplication app, NSData token)
		{
			// The token is stored before initChannel runs, so onChannelChanged can reuse it later.
			deviceToken		= token;
			
			initChannel(app, deviceToken);

		}
		
		public override void	ReceivedRemoteNotification(UIApplication app, NSDictionary userInfo)
		{
		}
		
		private async void	ProcessNotification(NSDictionary options, bool fromFinishedLaunching)
		{
		}
		#endregion

		public override void	FinishedLaunching(UIApplication app)
		{
			// Instance is set before the game is constructed, so anything Game1 does on start-up
			// can already reach this delegate.
			Instance			= this;
			game				= new Game1();
			game.Run();
		}

		private static void	Main(string[] args)
		{
			try
			{
				// Everything the app does runs inside this call; any exception that escapes it is
				// logged below and then rethrown.
				UIApplication.Main(args, null, "AppDelegate");
			}
			catch (Exception exception)
			{
				string					path		= FileManager.DocumentsPath + "log.txt";
				
				// The crash log is created through FileManager when missing, then appended to.
				if (!File.Exists(path))
				{
					FileManager.CreateCrashLog(path);
				}
				
				bool					loggedFully	= false;
				StreamWriter			writer		= null;
				
				try
				{
					writer				= new StreamWriter(path, true);
					
					// Log order: the launch arguments, then the inner exception's message, stack
					// trace and first Data value, then the same for the outer exception.
					for (int i = 0; i < args.Length; ++i)
					{
						writer.WriteLine(args[i]);
					}
					
					string				line;
					if (exception.InnerException != null)
					{
						if (exception.InnerException.Message != string.Empty)
						{
							line			= exception.InnerException.Message;
							
							// Long text is cut into 80-character lines, so a 200-character message
							// gives lines of 80, 80 and 40.
							while (line.Length > 0)
							{
								if (line.Length < 80)
								{
									writer.WriteLine(line);
									line			= string.Empty;
								}
								else
								{
									writer.WriteLine(line.Substring(0, 80));
									line			= line.Substring(80);
								}
							}
						}
						
						if (exception.InnerException.StackTrace != null && exception.InnerException.StackTrace != string.Empty)
						{
							line			= exception.InnerException.StackTrace;
							
							while (line.Length > 0)
							{
								if (line.Length < 80)
								{
									writer.WriteLine(line);
									line			= string.Empty;
								}
								else
								{
									writer.WriteLine(line.Substring(0, 80));
									line			= line.Substring(80);
								}
							}
						}
						
						if (exception.InnerException.Data != null && exception.InnerException.Data.Count > 0)
						{
							// Only the first value in Data is written, cut to its first 80
							// characters rather than wrapped.
							line			= exception.InnerException.Data.Values.Cast<object>().First().ToString();
							
							if (line.Length < 80)
							{
								writer.WriteLine(line);
							}
							else
							{
								writer.WriteLine(line.Substring(0, 80));
							}
						}
					}
					if (exception.Message != null && exception.Message != string.Empty)
					{
						line			= exception.Message;
						
						while (line.Length > 0)
						{
							if (line.Length < 80)
							{
								writer.WriteLine(line);
								line			= string.Empty;
							}
							else
							{
								writer.WriteLine(line.Substring(0, 80));
								line			= line.Substring(80);
							}
						}
					}
					if (exception.StackTrace != null && exception.StackTrace != string.Empty)
					{
						line			= exception.StackTrace;
						
						while (line.Length > 0)
						{
							if (line.Length < 80)
							{
								writer.WriteLine(line);
								line			= string.Empty;
							}
							else
							{
								writer.WriteLine(line.Substring(0, 80));
								line			= line.Substring(80);
							}
						}
					}
					if (exception.Data != null && exception.Data.Count > 0)
					{
						line			= exception.Data.Values.Cast<object>().First().ToString();
						
						if (line.Length < 80)
						{
							writer.WriteLine(line);
						}
						else
						{
							writer.WriteLine(line.Substring(0, 80));
						}
					}
					
					// Set only when every part was written, so a failure midway leads to the
					// shorter retry below.
					loggedFully			= true;
					writer.Close();
				}
				catch (Exception e)
				{
					// Closes whatever was opened; the exception from writing is dropped.
					writer?.Close();
				}
				
				if (!loggedFully)
				{
					// The retry appends each part once, cut to its first 80 characters, and leaves
					// out the launch arguments.
					writer				= new StreamWriter(path, true);
					
					if (exception.InnerException != null)
					{
						if (exception.InnerException.Message != string.Empty)
						{
							writer.WriteLine(exception.InnerException.Message.Substring(0, Math.Min(80, exception.InnerException.Message.Length)));
						}
						if (exception.InnerException.StackTrace != null && exception.InnerException.StackTrace != string.Empty)
						{
							writer.WriteLine(exception.InnerException.StackTrace.Substring(0, Math.Min(80, exception.InnerException.StackTrace.Length)));
						}
						if (exception.InnerException.Data != null && exception.InnerException.Data.Count > 0)
						{
							writer.WriteLine(exception.InnerException.Data.Values.Cast<object>().First().ToString());
						}
					}
					if (exception.Message != null && exception.Message != string.Empty)
					{
						writer.WriteLine(exception.Message.Substring(0, Math.Min(80, exception.Message.Length)));
					}
					if (exception.StackTrace != null && exception.StackTrace != string.Empty)
					{
						writer.WriteLine(exception.StackTrace.Substring(0, Math.Min(80, exception.StackTrace.Length)));
					}
					if (exception.Data != null && exception.Data.Count > 0)
					{
						writer.WriteLine(exception.Data.Values.Cast<object>().First().ToString());
					}
					
					writer.Close();
				}
				
				// Rethrows the original exception with its stack trace intact, so it still leaves
				// Main after being logged.
				throw;
			}
		}
	}
}
