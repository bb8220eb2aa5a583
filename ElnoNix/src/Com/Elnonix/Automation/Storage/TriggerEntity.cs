using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Elnonix.Automation.Storage {

	[global::Android.Runtime.Register ("com/elnonix/automation/storage/TriggerEntity", DoNotGenerateAcw=true)]
	public partial class TriggerEntity : global::Java.Lang.Object {
		/// <summary>
		/// Must name the same Java class as Register above. A mismatch would send lookups to a
		/// different class than the one being wrapped.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/elnonix/automation/storage/TriggerEntity", typeof (TriggerEntity));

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
		/// There is no public constructor. The runtime calls this one to wrap a Java TriggerEntity
		/// it already holds.
		/// </summary>
		protected TriggerEntity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
