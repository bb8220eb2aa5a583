using System;
using Android.Runtime;
using Java.Interop;

namespace ElnoNix.Automation.Actions {

	[global::Android.Runtime.Register ("com/elnonix/automation/actions/Actions", DoNotGenerateAcw=true)]
	public partial class Actions : global::Java.Lang.Object {
		/// <summary>
		/// Peer members for the Java Actions class. The name must stay identical to the Register
		/// attribute on this type.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/elnonix/automation/actions/Actions", typeof (Actions));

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
		/// Instances only arise by wrapping an existing Java object. The example gets one through
		/// JNI creation, not through this constructor.
		/// </summary>
		protected Actions (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
