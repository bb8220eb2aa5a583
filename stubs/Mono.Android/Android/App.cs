// Stands in for Mono.Android's Android.App: the activity attributes, Activity (created on the main thread for the intent that started it:
// OnCreate, then OnStart) and Application (the app's context).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.App
{
	[AttributeUsage (AttributeTargets.Class)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Theme { get; set; }
		public bool MainLauncher { get; set; }
		public ConfigChanges ConfigurationChanges { get; set; }
		public ScreenOrientation ScreenOrientation { get; set; }
		public string Icon { get; set; }
		public string RoundIcon { get; set; }
		public bool NoHistory { get; set; }
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public sealed class IntentFilterAttribute : Attribute
	{
		public IntentFilterAttribute (string [] actions) { Actions = actions; }
		public string [] Actions { get; }
		public string [] Categories { get; set; }
		public string DataScheme { get; set; }
		public string DataPathPrefix { get; set; }
		public string DataHost { get; set; }
		public bool AutoVerify { get; set; }

		// As Android matches a filter: the intent's action is one of the filter's, each of its categories (with DEFAULT, which
		// startActivity adds) is one of the filter's, and its data has the filter's scheme, host and path prefix; a filter
		// without a scheme takes no data.
		internal bool Matches (Intent intent)
		{
			var uri = intent.Data;
			return Actions.Contains (intent.Action)
				&& intent.Categories.Append (Intent.CategoryDefault).All (category => Categories?.Contains (category) == true)
				&& (DataScheme == null ? uri == null : uri != null && uri.Scheme == DataScheme
					&& (DataHost == null || string.Equals (uri.Host, DataHost, StringComparison.OrdinalIgnoreCase))
					&& (DataPathPrefix == null || (uri.Path ?? "").StartsWith (DataPathPrefix, StringComparison.Ordinal)));
		}
	}

	public class Activity : Context
	{
		// The task: the activities started and not yet finished, the newest last.
		static readonly List<Activity> task = new List<Activity> ();

		public bool IsFinishing { get; private set; }

		// The intent that started this activity.
		public Intent Intent { get; set; }

		protected virtual void OnCreate (Bundle savedInstanceState) { }

		protected virtual void OnStart () { }

		public virtual void OnRequestPermissionsResult (int requestCode, string [] permissions, Permission [] grantResults) { }

		public virtual void OnBackPressed () => Finish ();

		internal void Create (Intent intent)
		{
			Intent = intent;
			package = package ?? GetType ().Assembly;
			task.Add (this);
			Application.OnStarted (this);
			OnCreate (null);
			if (!IsFinishing)
				OnStart ();
		}

		public void Finish ()
		{
			IsFinishing = true;
			task.Remove (this);
		}

		public void FinishAffinity ()
		{
			foreach (var activity in task.ToArray ())
				activity.Finish ();
		}

		// Transitions are drawing, which this phone does not do.
		public void OverridePendingTransition (int enterAnim, int exitAnim) { }
	}

	public class Application : Context
	{
		public static Context Context { get; } = new Application ();

		// The device's record: each activity as it is created, each intent handed to another app.
		public static event Action<object> Started;

		internal static void OnStarted (object started) => Started?.Invoke (started);
	}
}
