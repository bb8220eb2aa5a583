// Stands in for Mono.Android's Java.Lang.Object (a managed peer bound to an object of the Java side stand-in), Java.Lang.Class, IAnnotation and TimeUnit.
using System;
using System.Reflection;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
	[Register ("java/lang/Object", DoNotGenerateAcw = true)]
	public class Object : IJavaObject, IJavaPeerable
	{
		static readonly JniPeerMembers _members = new XAPeerMembers ("java/lang/Object", typeof (Object));

		// A managed subclass gets a Java object of its own class (its callable wrapper), as on Android.
		public Object ()
		{
			SetHandle (JNIEnv.StartCreateInstance (JavaSide.ClassName (GetType ()), "()V"), JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, "()V");
		}

		public Object (IntPtr handle, JniHandleOwnership transfer)
		{
			SetHandle (handle, transfer);
		}

		public IntPtr Handle { get; private set; }

		public virtual JniPeerMembers JniPeerMembers => _members;

		protected virtual IntPtr ThresholdClass => JniPeerMembers.JniPeerType.PeerReference.Handle;

		protected virtual Type ThresholdType => JniPeerMembers.ManagedPeerType;

		protected void SetHandle (IntPtr value, JniHandleOwnership transfer)
		{
			Handle = value;
			var obj = JavaSide.Get (value);
			if (obj != null && obj.Peer == null)
				obj.Peer = this;
		}

		public static T GetObject<T> (IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => (T) GetObject (handle, typeof (T));

		public static T GetObject<T> (IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => (T) GetObject (handle, typeof (T));

		// The managed peer bound to the Java object, else a new wrapper of the type asked for;
		// an interface is wrapped by the invoker its Register names, an abstract class by its "...Invoker".
		internal static object GetObject (IntPtr handle, Type type)
		{
			var obj = JavaSide.Get (handle);
			if (obj == null)
				return null;
			if (type.IsInstanceOfType (obj.Peer))
				return obj.Peer;
			if (type.IsInterface)
				type = type.Assembly.GetType (type.GetCustomAttribute<RegisterAttribute> ().Connector.Replace ('/', '+'), true);
			else if (type.IsAbstract)
				type = type.Assembly.GetType (type.FullName + "Invoker", true);
			return Activator.CreateInstance (type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object [] { handle, JniHandleOwnership.DoNotTransfer }, null);
		}

		public void Dispose ()
		{
			Dispose (true);
		}

		protected virtual void Dispose (bool disposing)
		{
			var obj = JavaSide.Get (Handle);
			if (obj != null && obj.Peer == this)
				obj.Peer = null;
			Handle = IntPtr.Zero;
		}
	}

	[Register ("java/lang/Class", DoNotGenerateAcw = true)]
	public sealed class Class : Object
	{
		internal Class (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { }
	}
}

namespace Java.Lang.Annotation
{
	public interface IAnnotation : IJavaObject, IJavaPeerable
	{
		Class AnnotationType ();
	}
}

namespace Java.Util.Concurrent
{
	[Register ("java/util/concurrent/TimeUnit", DoNotGenerateAcw = true)]
	public sealed class TimeUnit : Java.Lang.Object
	{
		internal TimeUnit (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) { }
	}
}
