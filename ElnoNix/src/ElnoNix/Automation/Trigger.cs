using System;
using Android.Runtime;
using Java.Interop;

namespace ElnoNix.Automation {

	[global::Android.Runtime.Register ("com/elnonix/automation/Trigger", DoNotGenerateAcw=true)]
	public partial class Trigger : global::Java.Lang.Object {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/elnonix/automation/Trigger", typeof (Trigger));

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// The runtime compares an instance's type with this to tell a direct Trigger from a
		/// managed subclass.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wrapping constructor; transfer decides who owns the passed handle.
		/// </summary>
		protected Trigger (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
