using System;
using Android.Runtime;
using Java.Interop;

namespace ElnoNix.Automation {

	[global::Android.Runtime.Register ("com/elnonix/automation/ScheduleEdits", DoNotGenerateAcw=true)]
	public partial class ScheduleEdits : global::Java.Lang.Object {
		/// <summary>
		/// One instance is shared by every ScheduleEdits peer, and its class name must stay
		/// identical to the Register attribute.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/elnonix/automation/ScheduleEdits", typeof (ScheduleEdits));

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
		/// Used when a Java object is wrapped instead of being created from managed code.
		/// </summary>
		protected ScheduleEdits (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
