// Stands in for the JNI types of Mono.Android's Android.Runtime that ElnoNix's binding uses (Register, IJavaObject, JValue, JavaList...).
using System;
using System.Collections.Generic;
using Java.Interop;

namespace Android.Runtime
{
	[AttributeUsage (AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Constructor | AttributeTargets.Field)]
	public sealed class RegisterAttribute : Attribute
	{
		public RegisterAttribute (string name) { Name = name; }
		public RegisterAttribute (string name, string signature, string connector) : this (name) { Signature = signature; Connector = connector; }
		public string Name { get; }
		public string Signature { get; }
		public string Connector { get; }
		public bool DoNotGenerateAcw { get; set; }
	}

	public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1 }

	public interface IJavaObject : IDisposable
	{
		IntPtr Handle { get; }
	}

	// One 64-bit slot, as JniArgumentValue: the Java side reads it as the method's signature says.
	public struct JValue
	{
		readonly long value;
		public JValue (IntPtr handle) { value = (long) handle; }
		public JValue (IJavaObject value) { this.value = value == null ? 0 : (long) value.Handle; }
	}

	public static class JNINativeWrapper
	{
		// Android wraps the handler to pass managed exceptions on to Java; here it is called as it is.
		public static Delegate CreateDelegate (Delegate dlg) => dlg;
	}

	public class XAPeerMembers : JniPeerMembers
	{
		public XAPeerMembers (string jniPeerTypeName, Type managedPeerType) : base (jniPeerTypeName, managedPeerType) { }
	}

	// A managed collection goes to Java as a list object of the Java side; a Java list comes back as a managed list of its items.
	public static class JavaList<T>
	{
		public static IList<T> FromJniHandle (IntPtr handle, JniHandleOwnership transfer) => JavaSide.Items<T> (handle);
		public static IntPtr ToLocalJniHandle (IList<T> items) => JavaSide.NewList ("java/util/ArrayList", items);
	}

	public static class JavaCollection<T>
	{
		public static ICollection<T> FromJniHandle (IntPtr handle, JniHandleOwnership transfer) => JavaSide.Items<T> (handle);
		public static IntPtr ToLocalJniHandle (ICollection<T> items) => JavaSide.NewList ("java/util/ArrayList", items);
	}

	public static class JavaSet<T>
	{
		public static ICollection<T> FromJniHandle (IntPtr handle, JniHandleOwnership transfer) => JavaSide.Items<T> (handle);
		public static IntPtr ToLocalJniHandle (ICollection<T> items) => JavaSide.NewList ("java/util/HashSet", items);
	}
}
