using System;
using Android.Runtime;
using Java.Interop;

namespace ElnoNix.Automation {

	[global::Android.Runtime.Register ("com/elnonix/automation/AutomationDriver", "", "")]
	public partial interface IAutomationDriver : IJavaObject, IJavaPeerable {
	}
}
