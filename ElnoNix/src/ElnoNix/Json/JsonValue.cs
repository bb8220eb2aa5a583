using System;
using Android.Runtime;
using Java.Interop;

namespace ElnoNix.Json {

	[global::Android.Runtime.Register ("com/elnonix/json/JsonValue", DoNotGenerateAcw=true)]
	public partial class JsonValue : global::Java.Lang.Object {
		/// <summary>
		/// Binds this wrapper to the Java class com/elnonix/json/JsonValue; DoNotGenerateAcw means
		/// that Java class already exists and no wrapper is generated for it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/elnonix/json/JsonValue", typeof (JsonValue));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The runtime uses this to wrap an existing Java reference; transfer states who owns the
		/// handle.
		/// </summary>
		protected JsonValue (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
