// Stand-in for Xamarin.iOS UIKit: UIApplication (Main starts the [Register]ed delegate), its delegate, window, view controller, alert view and notification settings.
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using Foundation;

namespace UIKit
{
	public class UIApplication : NSObject
	{
		public static readonly UIApplication SharedApplication = new UIApplication();

		public UIApplicationDelegate Delegate;
		public UIWindow KeyWindow = new UIWindow();
		public bool StatusBarHidden;
		public bool NetworkActivityIndicatorVisible;
		public bool IdleTimerDisabled;
		public UIUserNotificationSettings CurrentUserNotificationSettings;
		NSData deviceToken;

		// Creates the class registered under delegateClassName in the program's assembly and hands it the launch.
		public static void Main(string[] args, string principalClassName, string delegateClassName)
		{
			Type type = typeof(UIApplication).Assembly.GetTypes().First(t => t.GetCustomAttribute<RegisterAttribute>()?.Name == delegateClassName);
			SharedApplication.Delegate = (UIApplicationDelegate)Activator.CreateInstance(type, true);
			// Main returns right after FinishedLaunching in this stub, unlike the real
			// UIApplication.Main, which runs the event loop and does not return.
			SharedApplication.Delegate.FinishedLaunching(SharedApplication);
		}

		public bool OpenUrl(NSUrl url)
		{
			try
			{
				Process.Start(new ProcessStartInfo(url.AbsoluteString) { UseShellExecute = true });
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public void RegisterUserNotificationSettings(UIUserNotificationSettings notificationSettings)
		{
			// Only stores the settings. There is no permission prompt and no
			// DidRegisterUserNotificationSettings call on the delegate, both of which the real
			// method brings about.
			CurrentUserNotificationSettings = notificationSettings;
		}

		// The device keeps one token until it unregisters.
		public void RegisterForRemoteNotifications()
		{
			// The token is random and reaches the delegate synchronously, with no request to
			// Apple's push service.
			if (deviceToken == null) deviceToken = NSData.FromArray(RandomNumberGenerator.GetBytes(32));
			Delegate.RegisteredForRemoteNotifications(this, deviceToken);
		}

		public void RegisterForRemoteNotificationTypes(UIRemoteNotificationType types)
		{
			RegisterForRemoteNotifications();
		}

		public void UnregisterForRemoteNotifications()
		{
			deviceToken = null;
		}
	}

	public class UIApplicationDelegate : NSObject
	{
		public virtual void FinishedLaunching(UIApplication application) { }
		public virtual void DidRegisterUserNotificationSettings(UIApplication application, UIUserNotificationSettings notificationSettings) { }
		public virtual void FailedToRegisterForRemoteNotifications(UIApplication application, NSError error) { }
		public virtual void RegisteredForRemoteNotifications(UIApplication application, NSData deviceToken) { }
		public virtual void ReceivedRemoteNotification(UIApplication application, NSDictionary userInfo) { }
	}

	public class UIWindow : NSObject
	{
		public UIViewController RootViewController = new UIViewController();
	}

	public class UIViewController : NSObject
	{
		public UIViewController PresentedViewController { get; private set; }

		public void PresentViewController(UIViewController viewControllerToPresent, bool animated, Action completionHandler)
		{
			PresentedViewController = viewControllerToPresent;
			completionHandler?.Invoke();
		}
	}

	public class UIAlertView : NSObject
	{
		readonly string title, message;

		public UIAlertView(string title, string message, object del, string cancelButtonTitle, params string[] otherButtons)
		{
			this.title = title;
			this.message = message;
		}

		public void Show()
		{
			// Only prints the title and message. Buttons and delegate are ignored, unlike a real
			// alert.
			Console.WriteLine(title + ": " + message);
		}
	}

	[Flags]
	public enum UIUserNotificationType : ulong
	{
		Badge = 1,
		Sound = 2,
		Alert = 4,
	}

	[Flags]
	public enum UIRemoteNotificationType : ulong
	{
		Badge = 1,
		Sound = 2,
		Alert = 4,
	}

	public class UIUserNotificationSettings : NSObject
	{
		public UIUserNotificationType Types { get; private set; }
		public NSSet Categories { get; private set; }

		public static UIUserNotificationSettings GetSettingsForTypes(UIUserNotificationType types, NSSet categories)
		{
			return new UIUserNotificationSettings { Types = types, Categories = categories };
		}
	}
}
