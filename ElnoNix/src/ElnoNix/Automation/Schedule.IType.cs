/*
 * Wraps any Java object implementing the Schedule$Type interface so managed code can call it
 * through IType. The constructor first checks that the handle is an instance of that interface. It
 * then keeps a global reference to the object's own runtime class, which each method uses to look
 * up its method ID on first call and which Dispose releases. The four methods forward
 * annotationType, equals, hashCode and toString to Java. Static n_ callbacks with lazily built
 * delegates cover the opposite direction, from Java into a managed IType.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace ElnoNix.Automation;

public partial class Schedule
{
    [global::Android.Runtime.Register ("com/elnonix/automation/Schedule$Type", DoNotGenerateAcw=true)]
    internal partial class ITypeInvoker : global::Java.Lang.Object, IType {
        /// <summary>
        /// Keyed on the interface name. Its class handle serves only the instance check in
        /// Validate; the calls below go through the per-instance class_ref.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/elnonix/automation/Schedule$Type", typeof (ITypeInvoker));

        /// <summary>
        /// Global reference to the wrapped object's concrete class, which ThresholdClass returns;
        /// it is zero after Dispose.
        /// </summary>
        IntPtr class_ref;

        /// <summary>
        /// The interface class itself, used by Validate for the instance check.
        /// </summary>
        static IntPtr java_class_ref {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// Reports the object's concrete class rather than the interface, unlike the Builder and
        /// Schedule wrappers, which report their fixed class.
        /// </summary>
        protected override IntPtr ThresholdClass {
            get { return class_ref; }
        }

        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Construct a <see cref="global::ElnoNix.Automation.Schedule.IType"/> from the correctly-typed <paramref name="handle" />.
        /// </summary>
        /// <param name="handle">Must be a valid JNI local or global reference</param>
        /// <param name="transfer">The <see cref="JniHandleOwnership" /> transfer requested</param>
        new
        public static global::ElnoNix.Automation.Schedule.IType? GetObject (IntPtr handle, JniHandleOwnership transfer)
        {
            return global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.IType>(handle, transfer);
        }

        /// <summary>
        /// Runs before the base constructor takes the handle. A handle of the wrong kind, such as a
        /// java.lang.String, throws InvalidCastException naming its real Java class here rather
        /// than failing on a later method call.
        /// </summary>
        static IntPtr Validate (IntPtr handle)
        {
            if (!global::Android.Runtime.JNIEnv.IsInstanceOf (handle, java_class_ref))
                throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
                        global::Android.Runtime.JNIEnv.GetClassNameFromInstance (handle), "com.elnonix.automation.Schedule.Type"));
            return handle;
        }

        /// <summary>
        /// Deletes the class global reference and zeroes the field, so a second Dispose does not
        /// delete it twice; the base then releases the object handle.
        /// </summary>
        protected override void Dispose (bool disposing)
        {
            if (this.class_ref != IntPtr.Zero)
                global::Android.Runtime.JNIEnv.DeleteGlobalRef (this.class_ref);
            this.class_ref = IntPtr.Zero;
            base.Dispose (disposing);
        }

        /// <summary>
        /// Validate runs inside the base-constructor argument, so the check happens before the base
        /// takes ownership of the handle.
        /// </summary>
        public ITypeInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
        {
            // GetObjectClass returns a local reference to the object's class.
            IntPtr local_ref = global::Android.Runtime.JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
            // Promoting the class to a global reference keeps it valid after the current JNI frame
            // ends; the local reference is freed right after.
            this.class_ref = global::Android.Runtime.JNIEnv.NewGlobalRef (local_ref);
            global::Android.Runtime.JNIEnv.DeleteLocalRef (local_ref);
        }

        /// <summary>
        /// Delegate cache for the Java-to-managed path of annotationType.
        /// </summary>
        static Delegate? cb_annotationType;
        #pragma warning disable 0169
        static Delegate GetAnnotationTypeHandler ()
        {
            if (cb_annotationType == null)
                cb_annotationType = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_AnnotationType);
            return cb_annotationType;
        }

        /// <summary>
        /// Finds the managed IType for the Java receiver and returns its AnnotationType result to
        /// Java as a new local reference.
        /// </summary>
        static IntPtr n_AnnotationType (IntPtr jnienv, IntPtr native__this)
        {
            return global::Android.Runtime.JNIEnv.ToLocalJniHandle (global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.IType>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.AnnotationType ());
        }
#pragma warning restore 0169

        /// <summary>
        /// Method ID cached per instance; it stays zero until the first call and is looked up
        /// against this object's class_ref.
        /// </summary>
        IntPtr id_annotationType;
        public global::Java.Lang.Class AnnotationType ()
        {
            if (id_annotationType == IntPtr.Zero)
                id_annotationType = JNIEnv.GetMethodID (class_ref, "annotationType", "()Ljava/lang/Class;");
            // The returned Class reference is handed to the wrapper; the null-forgiving operator
            // assumes Java does not return null.
            return global::Java.Lang.Object.GetObject<global::Java.Lang.Class>(JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_annotationType), JniHandleOwnership.TransferLocalRef)!;
        }

        static Delegate? cb_equals_Ljava_lang_Object_;
        #pragma warning disable 0169
        static Delegate GetEquals_Ljava_lang_Object_Handler ()
        {
            if (cb_equals_Ljava_lang_Object_ == null)
                cb_equals_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, bool>) n_Equals_Ljava_lang_Object_);
            return cb_equals_Ljava_lang_Object_;
        }

        static bool n_Equals_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_obj)
        {
            global::ElnoNix.Automation.Schedule.IType __this = global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.IType>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            global::Java.Lang.Object? obj = global::Java.Lang.Object.GetObject<global::Java.Lang.Object>(native_obj, JniHandleOwnership.DoNotTransfer);
            // The cast routes the call to the annotation contract's Equals rather than to
            // object.Equals.
            return ((global::Java.Lang.Annotation.IAnnotation) __this).Equals (obj);
        }
#pragma warning restore 0169

        IntPtr id_equals_Ljava_lang_Object_;
        /// <summary>
        /// Sends obj, or Java null, to the Java equals method of the wrapped object.
        /// </summary>
        public unsafe bool Equals (global::Java.Lang.Object? obj)
        {
            if (id_equals_Ljava_lang_Object_ == IntPtr.Zero)
                id_equals_Ljava_lang_Object_ = JNIEnv.GetMethodID (class_ref, "equals", "(Ljava/lang/Object;)Z");
            JValue* __args = stackalloc JValue [1];
            __args [0] = new JValue (obj);
            return JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_equals_Ljava_lang_Object_, __args);
        }

        static Delegate? cb_hashCode;
        #pragma warning disable 0169
        static Delegate GetGetHashCodeHandler ()
        {
            if (cb_hashCode == null)
                cb_hashCode = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetHashCode);
            return cb_hashCode;
        }

        static int n_GetHashCode (IntPtr jnienv, IntPtr native__this)
        {
            global::ElnoNix.Automation.Schedule.IType __this = global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.IType>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return ((global::Java.Lang.Annotation.IAnnotation) __this).GetHashCode ();
        }
#pragma warning restore 0169

        IntPtr id_hashCode;
        /// <summary>
        /// new hides the inherited GetHashCode instead of overriding it, so which version runs
        /// depends on the static type of the reference used.
        /// </summary>
        public new int GetHashCode ()
        {
            if (id_hashCode == IntPtr.Zero)
                id_hashCode = JNIEnv.GetMethodID (class_ref, "hashCode", "()I");
            return JNIEnv.CallIntMethod (((global::Java.Lang.Object) this).Handle, id_hashCode);
        }

        static Delegate? cb_toString;
        #pragma warning disable 0169
        static Delegate GetToStringHandler ()
        {
            if (cb_toString == null)
                cb_toString = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_ToString);
            return cb_toString;
        }

        static IntPtr n_ToString (IntPtr jnienv, IntPtr native__this)
        {
            global::ElnoNix.Automation.Schedule.IType __this = global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.IType>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // The managed string becomes a new Java string local reference, which Java receives as
            // the return value.
            return JNIEnv.NewString (((global::Java.Lang.Annotation.IAnnotation) __this).ToString ());
        }
#pragma warning restore 0169

        IntPtr id_toString;
        /// <summary>
        /// new hides the inherited ToString in the same way as GetHashCode above.
        /// </summary>
        public new string? ToString ()
        {
            if (id_toString == IntPtr.Zero)
                id_toString = JNIEnv.GetMethodID (class_ref, "toString", "()Ljava/lang/String;");
            // TransferLocalRef frees the Java string reference once its contents have been read
            // into a managed string.
            return JNIEnv.GetString (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_toString), JniHandleOwnership.TransferLocalRef)!;
        }

    }
}
