// Stands in for Mono.Android's Android.Runtime.JNIEnv: every call goes to the Java side stand-in (JavaSide).
using System;
using Java.Interop;

namespace Android.Runtime
{
	public static class JNIEnv
	{
		/// <summary>
		/// The ownership argument is ignored, unlike Android, which releases a transferred local
		/// reference after reading the string.
		/// </summary>
		public static string GetString (IntPtr value, JniHandleOwnership transfer) => JavaSide.Get (value)?.Value as string;
		public static IntPtr NewString (string text) => text == null ? IntPtr.Zero : JavaSide.New ("java/lang/String", text);
		public static IntPtr ToLocalJniHandle (IJavaObject value) => value == null ? IntPtr.Zero : value.Handle;

		public static bool IsInstanceOf (IntPtr obj, IntPtr clazz) => JavaSide.Get (obj).Class == (string) JavaSide.Get (clazz).Value;
		public static string GetClassNameFromInstance (IntPtr obj) => JavaSide.Get (obj).Class;
		public static IntPtr GetObjectClass (IntPtr obj) => JavaSide.ClassRef (JavaSide.Get (obj).Class);

		// A reference here is the object's own handle; objects stay in the table (no collector runs), so nothing is freed.
		public static IntPtr NewGlobalRef (IntPtr obj) => obj;
		public static void DeleteGlobalRef (IntPtr obj) { }
		public static void DeleteLocalRef (IntPtr obj) { }

		public static IntPtr GetMethodID (IntPtr clazz, string name, string sig) => JavaSide.MethodId (clazz, name, sig);
		public static unsafe IntPtr CallObjectMethod (IntPtr obj, IntPtr method) => (IntPtr) JavaSide.CallMethod (obj, method, null);
		public static unsafe int CallIntMethod (IntPtr obj, IntPtr method) => (int) JavaSide.CallMethod (obj, method, null);
		public static unsafe bool CallBooleanMethod (IntPtr obj, IntPtr method, JValue* args) => JavaSide.CallMethod (obj, method, (long*) args) != 0;
		public static unsafe void CallVoidMethod (IntPtr obj, IntPtr method, JValue* args) => JavaSide.CallMethod (obj, method, (long*) args);

		public static IntPtr StartCreateInstance (string jniClassName, string signature, params JValue [] args) => JavaSide.New (jniClassName);

		public static unsafe void FinishCreateInstance (IntPtr instance, string signature, params JValue [] args)
		{
			fixed (JValue* p = args)
				JavaSide.Call (instance, JavaSide.Get (instance).Class, "<init>." + signature, (long*) p);
		}

		public static IntPtr NewArray (int [] array) => array == null ? IntPtr.Zero : JavaSide.New ("[I", array.Clone ());
		public static void CopyArray (IntPtr src, int [] dest) => ((int []) JavaSide.Get (src).Value).CopyTo (dest, 0);
		public static void CopyArray (int [] src, IntPtr dest) => src.CopyTo ((int []) JavaSide.Get (dest).Value, 0);
		public static Array GetArray (IntPtr array, JniHandleOwnership transfer, Type elementType) => (Array) ((Array) JavaSide.Get (array)?.Value)?.Clone ();
	}
}
