using System;
using Android.Runtime;
using Java.Interop;

namespace ElnoNix.Automation {

	[global::Android.Runtime.Register ("com/elnonix/automation/Audience", DoNotGenerateAcw=true)]
	public partial class Audience : global::Java.Lang.Object {
		/// <summary>
		/// This JNI name must equal the Register name, since member resolution uses this string and
		/// not the attribute.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/elnonix/automation/Audience", typeof (Audience));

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
		/// Only the runtime constructs this, wrapping a Java Audience that already exists. Managed
		/// code cannot create one directly.
		/// </summary>
		protected Audience (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
