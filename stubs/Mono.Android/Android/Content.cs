// Stands in for Mono.Android's Android.Content (Context, Intent, shared preferences), Android.Content.PM, Android.Content.Res and Android.Preferences.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Util;

namespace Android.Content
{
	public abstract class Context
	{
		// The installed app: the assembly of the first activity started.
		internal static Assembly package;

		public virtual Context ApplicationContext => Application.Context;
		public PackageManager PackageManager { get; } = new PackageManager ();
		public string PackageName => package.GetName ().Name;
		public ApplicationInfo ApplicationInfo => new ApplicationInfo {
			Flags = package.GetCustomAttribute<DebuggableAttribute> ()?.IsJITTrackingEnabled == true ? ApplicationInfoFlags.Debuggable : 0,
			Uid = 10000,
		};
		// A phone-sized display: 1080 x 2340 pixels at density 2.75.
		public Resources Resources { get; } = new Resources { DisplayMetrics = new DisplayMetrics { WidthPixels = 1080, HeightPixels = 2340, Density = 2.75f } };
		public AssetManager Assets { get; } = new AssetManager ();

		// An intent goes to the installed app's activity whose intent filter takes it (a new instance, created on the main thread once
		// the current work there is done); the app's web links count as verified (AutoVerify), so they open the app and not the browser.
		// Else this phone has a browser, a dialler, a mail app and a settings app: a view of an http(s), tel or mailto address or a
		// settings action finds an activity, nothing else does.
		public void StartActivity (Intent intent)
		{
			var activity = package?.GetTypes ().FirstOrDefault (type => typeof (Activity).IsAssignableFrom (type)
				&& type.GetCustomAttributes<IntentFilterAttribute> ().Any (filter => filter.Matches (intent)));
			if (activity != null) {
				SynchronizationContext.Current.Post (_ => ((Activity) Activator.CreateInstance (activity)).Create (intent), null);
				return;
			}
			if (intent.Action == Intent.ActionView ? !(intent.Data?.Scheme is "http" or "https" or "tel" or "mailto") : !intent.Action.StartsWith ("android.settings."))
				throw new ActivityNotFoundException ("No Activity found to handle " + intent);
			Application.OnStarted (intent);
		}

		// The activity is created on the main thread once the current work there is done.
		public void StartActivity (Type type) => SynchronizationContext.Current.Post (_ => ((Activity) Activator.CreateInstance (type)).Create (new Intent ()), null);
	}

	public class Intent
	{
		public const string ActionView = "android.intent.action.VIEW";
		public const string CategoryDefault = "android.intent.category.DEFAULT";
		public const string CategoryBrowsable = "android.intent.category.BROWSABLE";

		public Intent () { }
		public Intent (string action) { Action = action; }
		public Intent (string action, Android.Net.Uri uri) : this (action) { Data = uri; }

		public string Action { get; private set; }
		public Android.Net.Uri Data { get; }
		public string DataString => Data?.ToString ();
		public List<string> Categories { get; } = new List<string> ();
		public ActivityFlags Flags { get; private set; }
		public Dictionary<string, object> Extras { get; } = new Dictionary<string, object> ();

		public Intent SetFlags (ActivityFlags flags) { Flags = flags; return this; }
		public Intent AddCategory (string category) { Categories.Add (category); return this; }
		public Intent SetAction (string action) { Action = action; return this; }
		public Intent PutExtra (string name, string value) { Extras [name] = value; return this; }
		public Intent PutExtra (string name, int value) { Extras [name] = value; return this; }

		public override string ToString () => $"Intent {{ act={Action} dat={Data}{(Extras.Count > 0 ? " extras={" + string.Join (", ", Extras.Select (extra => extra.Key + "=" + extra.Value)) + "}" : "")} }}";
	}

	[Flags]
	public enum ActivityFlags { NewTask = 0x10000000 }

	public class ActivityNotFoundException : Exception
	{
		public ActivityNotFoundException (string message) : base (message) { }
	}

	public interface ISharedPreferences
	{
		bool GetBoolean (string key, bool defValue);
		ISharedPreferencesEditor Edit ();
	}

	public interface ISharedPreferencesEditor
	{
		ISharedPreferencesEditor PutBoolean (string key, bool value);
		void Apply ();
	}
}

namespace Android.Content.PM
{
	[Flags]
	public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400 }

	public enum ScreenOrientation { Portrait = 1 }

	[Flags]
	public enum ApplicationInfoFlags { Debuggable = 2 }

	public enum Permission { Denied = -1, Granted = 0 }

	[Flags]
	public enum PackageInfoFlags { }

	public class PackageManager
	{
		// The version the app was built with.
		public PackageInfo GetPackageInfo (string packageName, PackageInfoFlags flags) => new PackageInfo { VersionName = Context.package.GetName ().Version.ToString (3) };
	}

	public class PackageInfo
	{
		public string VersionName { get; set; }
	}

	public class ApplicationInfo
	{
		public ApplicationInfoFlags Flags { get; set; }
		public int Uid { get; set; }
	}
}

namespace Android.Content.Res
{
	public class AssetManager
	{
	}

	public class Resources
	{
		public DisplayMetrics DisplayMetrics { get; set; }
	}

	public class ColorStateList
	{
		public static ColorStateList ValueOf (Android.Graphics.Color color) => new ColorStateList { DefaultColor = color };
		public Android.Graphics.Color DefaultColor { get; private set; }
	}
}

namespace Android.Preferences
{
	public static class PreferenceManager
	{
		public static ISharedPreferences GetDefaultSharedPreferences (Context context) => new SharedPreferences ();

		// The values are kept in shared_prefs.txt under the app's data folder ($TELNETRA_DATA, else LocalApplicationData/TelneTra).
		class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
		{
			readonly Dictionary<string, string> edits = new Dictionary<string, string> ();

			static string Folder => Environment.GetEnvironmentVariable ("TELNETRA_DATA") is string dir && dir.Length > 0 ? dir
				: Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "TelneTra");

			static string FilePath => Path.Combine (Folder, "shared_prefs.txt");

			static Dictionary<string, string> Read () => File.Exists (FilePath)
				? File.ReadAllLines (FilePath).Select (line => line.Split (new [] { '=' }, 2)).ToDictionary (pair => pair [0], pair => pair [1])
				: new Dictionary<string, string> ();

			public bool GetBoolean (string key, bool defValue) => Read ().TryGetValue (key, out var value) ? bool.Parse (value) : defValue;

			public ISharedPreferencesEditor Edit () => new SharedPreferences ();

			public ISharedPreferencesEditor PutBoolean (string key, bool value)
			{
				edits [key] = value.ToString ();
				return this;
			}

			public void Apply ()
			{
				var values = Read ();
				foreach (var edit in edits)
					values [edit.Key] = edit.Value;
				Directory.CreateDirectory (Folder);
				File.WriteAllLines (FilePath, values.Select (pair => pair.Key + "=" + pair.Value));
			}
		}
	}
}
