using System;
using Android.Runtime;
using Java.Interop;

namespace ElnoNix.Json {

	[global::Android.Runtime.Register ("com/elnonix/json/JsonSerializable", "", "")]
	public partial interface IJsonSerializable : IJavaObject, IJavaPeerable {
	}
}
