/*
 * Exposes a Java abstract class to .NET through JNI, in both directions. Calls made from .NET on
 * the virtual members (insert, update and delete of one FullSchedule or a collection of them) are
 * marshalled into Java and run the Java method bodies. The abstract members have no Java body, so
 * a .NET subclass must supply them. When Java calls any registered method on a .NET-backed
 * instance, the runtime uses the Get...Handler named in that member's Register attribute, which
 * builds and caches a delegate over the matching n_ method. That method finds the managed peer for
 * the Java this, converts the JNI arguments, calls the managed member and hands any result back as
 * a JNI local reference. All lookups and Java-bound calls go through the one shared _members
 * table, which is tied to the Java class name.
 */
using Android.Runtime;
using Java.Interop;
using Java.Lang;
using System;
using System.Collections.Generic;

namespace Com.Elnonix.Automation.Storage {
	/// <summary>
	/// Binds this type to the Java class by its JNI name. DoNotGenerateAcw stops the build from
	/// emitting a Java wrapper class for this type, because the Java class it describes already
	/// exists.
	/// </summary>
	[global::Android.Runtime.Register("com/elnonix/automation/storage/AutomationDao", DoNotGenerateAcw=true)]
	public abstract class AutomationDao : global::Java.Lang.Object {

		/// <summary>
		/// Shared member table for the Java class. It resolves the class reference and the method
		/// IDs, keyed by name-plus-descriptor strings such as the __id constants below, and every
		/// Java-bound call and instance creation in this type goes through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/elnonix/automation/storage/AutomationDao", typeof (AutomationDao));

		/// <summary>
		/// Each cb_ field caches the delegate that its Get...Handler builds on first request, so
		/// later registrations reuse that instance. The field name adds the JNI parameter
		/// descriptor to the Java method name, which keeps the overloads of delete, insert, update,
		/// getActiveTriggers, getSchedule and getSchedules apart.
		/// </summary>
		static Delegate? cb_getActiveExpiredSchedules;

		static Delegate? cb_getScheduleCount;

		static Delegate? cb_getSchedules;

		static Delegate? cb_delete_Lcom_elnonix_automation_storage_FullSchedule_;

		static Delegate? cb_delete_Lcom_elnonix_automation_storage_ScheduleEntity_;

		static Delegate? cb_deleteSchedules_Ljava_util_Collection_;

		static Delegate? cb_getActiveTriggers_I;

		static Delegate? cb_getActiveTriggers_ILjava_lang_String_;

		static Delegate? cb_getSchedule_Ljava_lang_String_;

		static Delegate? cb_getSchedule_Ljava_lang_String_Ljava_lang_String_;

		static Delegate? cb_getSchedules_Ljava_util_Collection_;

		static Delegate? cb_getSchedules_Ljava_util_Collection_Ljava_lang_String_;

		static Delegate? cb_getSchedulesByType_Ljava_lang_String_;

		static Delegate? cb_getSchedulesWithGroup_Ljava_lang_String_;

		static Delegate? cb_getSchedulesWithGroup_Ljava_lang_String_Ljava_lang_String_;

		/// <summary>
		/// Backs the overload whose Java parameter is an int array (descriptor [I) rather than an
		/// object, which is why its n_ method converts and copies back an array.
		/// </summary>
		static Delegate? cb_getSchedulesWithStates_arrayI;

		static Delegate? cb_insert_Lcom_elnonix_automation_storage_FullSchedule_;

		static Delegate? cb_insert_Lcom_elnonix_automation_storage_ScheduleEntity_Ljava_util_List_;

		static Delegate? cb_insert_Ljava_util_Collection_;

		static Delegate? cb_update_Lcom_elnonix_automation_storage_FullSchedule_;

		static Delegate? cb_update_Lcom_elnonix_automation_storage_ScheduleEntity_Ljava_util_List_;

		static Delegate? cb_updateSchedules_Ljava_util_Collection_;

		static Delegate? cb_updateTriggers_Ljava_util_List_;
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Some optimizer / generated files are missing the necessary annotations.")]
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returns the shared table so the base class resolves method lookups and instance creation
		/// against this Java class rather than java.lang.Object.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Some optimizer / generated files are missing the necessary annotations.")]
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType give the base Java.Lang.Object the Java class and
		/// managed type that decide whether a call goes straight to this class's Java
		/// implementation or is dispatched virtually to a subclass override.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Some optimizer / generated files are missing the necessary annotations.")]
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Some optimizer / generated files are missing the necessary annotations.")]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java instance that already exists. The transfer argument
		/// says whether this object takes over the given JNI reference or leaves it with the
		/// caller.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Some optimizer / generated files are missing the necessary annotations.")]
		protected AutomationDao (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Creates a new Java instance through the Java no-argument constructor. Its descriptor ()V
		/// means no parameters and a void result.
		/// </summary>
		[Register (".ctor", "()V", "")]
		public unsafe AutomationDao () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "()V";

			// A non-zero handle means the Java object already exists, for example when Java
			// created it and the runtime then built this managed peer. Returning here keeps a
			// second Java instance from being made.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// Allocates a Java object for the runtime type of this, so a subclass gets an instance
			// of its own Java class rather than of the abstract class.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// Takes ownership of the local reference and binds it to this peer before the Java
			// constructor runs, so a callback made during construction can find this object.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs the ()V constructor on the instance allocated above, which completes creation.
			// The three calls must stay in this order.
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		/// <summary>
		/// Returns the delegate for getActiveExpiredSchedules, building it only while the cache is
		/// empty. JNINativeWrapper.CreateDelegate wraps n_GetActiveExpiredSchedules so that managed
		/// exceptions are handled at the JNI boundary instead of unwinding through Java frames.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2057:Unrecognized value passed to the parameter \'type\' of method \'System.Type.GetType(System.String)\'. It\'s not possible to guarantee the availability of the target type.", Justification = "Some optimizer / generated files are missing the necessary annotations.")]
		static Delegate GetGetActiveExpiredSchedulesHandler ()
		{
			if (cb_getActiveExpiredSchedules == null)
				cb_getActiveExpiredSchedules = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetActiveExpiredSchedules);
			return cb_getActiveExpiredSchedules;
		}

		/// <summary>
		/// Java entry point for getActiveExpiredSchedules. It resolves the managed object behind
		/// the Java this without taking ownership of that reference, reads the abstract property
		/// and returns the list as a new JNI local reference.
		/// </summary>
		static IntPtr n_GetActiveExpiredSchedules (IntPtr jnienv, IntPtr native__this)
		{
			// The ! only silences nullability analysis and adds no runtime check. The same holds
			// for every argument conversion below.
			global::Com.Elnonix.Automation.Storage.AutomationDao __this = global::Java.Lang.Object.GetObject<global::Com.Elnonix.Automation.Storage.AutomationDao> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JavaList<global::Com.Elnonix.Automation.Storage.FullSchedule>.ToLocalJniHandle (__this.ActiveExpiredSchedules);
		}

		/// <summary>
		/// A subclass implements this property. The Register on the getter maps it to the Java
		/// method getActiveExpiredSchedules, so Java callers reach the override through
		/// n_GetActiveExpiredSchedules.
		/// </summary>
		public abstract global::System.Collections.Generic.IList<global::Com.Elnonix.Automation.Storage.FullSchedule>? ActiveExpiredSchedules {
			[Register ("getActiveExpiredSchedules", "()Ljava/util/List;", "GetGetActiveExpiredSchedulesHandler")] get;
		}

		/// <summary>
		/// Builds the handler for getScheduleCount. Its marshal type PP_I returns an int instead of
		/// a reference.
		/// </summary>
		static Delegate GetGetScheduleCountHandler ()
		{
			if (cb_getScheduleCount == null)
				cb_getScheduleCount = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetScheduleCount);
			return cb_getScheduleCount;
		}

		/// <summary>
		/// An int result needs no conversion, so the property value goes back to Java as it is.
		/// </summary>
		static int n_GetScheduleCount (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Elnonix.Automation.Storage.AutomationDao __this = global::Java.Lang.Object.GetObject<global::Com.Elnonix.Automation.Storage.AutomationDao> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.ScheduleCount;
		}

		/// <summary>
		/// The getter is registered as the Java method getScheduleCount with descriptor ()I,
		/// meaning no arguments and an int result.
		/// </summary>
		public abstract int ScheduleCount {
			[Register ("getScheduleCount", "()I", "GetGetScheduleCountHandler")] get;
		}

		/// <summary>
		/// Caches the handler for the no-argument getSchedules. This is kept apart from the
		/// Collection overloads by its field and handler names.
		/// </summary>
		static Delegate GetGetSchedulesHandler ()
		{
			if (cb_getSchedules == null)
				cb_getSchedules = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSchedules);
			return cb_getSchedules;
		}

		/// <summary>
		/// Forwards a Java getSchedules() call to the Schedules property and returns the list as a
		/// JNI local reference.
		/// </summary>
		static IntPtr n_GetSchedules (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Elnonix.Automation.Storage.AutomationDao __this = global::Java.Lang.Object.GetObject<global::Com.Elnonix.Automation.Storage.AutomationDao> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JavaList<global::Com.Elnonix.Automation.Storage.FullSchedule>.ToLocalJniHandle (__this.Schedules);
		}

		/// <summary>
		/// This getter stands for the no-argument Java getSchedules. The overloads that take
		/// arguments are separate abstract methods named GetSchedules.
		/// </summary>
		public abstract global::System.Collections.Generic.IList<global::Com.Elnonix.Automation.Storage.FullSchedule>? Schedules {
			[Register ("getSchedules", "()Ljava/util/List;", "GetGetSchedulesHandler")] get;
		}

		/// <summary>
		/// Builds the delegate used when Java calls delete(FullSchedule) on a .NET-backed instance.
		/// Its marshal type PPL_V takes one reference and returns nothing.
		/// </summary>
		static Delegate GetDelete_Lcom_elnonix_automation_storage_FullSchedule_Handler ()
		{
			if (cb_delete_Lcom_elnonix_automation_storage_FullSchedule_ == null)
				cb_delete_Lcom_elnonix_automation_storage_FullSchedule_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Delete_Lcom_elnonix_automation_storage_FullSchedule_);
			return cb_delete_Lcom_elnonix_automation_storage_FullSchedule_;
		}

		/// <summary>
		/// Java entry point for delete(FullSchedule). It converts the argument to its managed
		/// wrapper and calls the virtual Delete, so a subclass override receives the call.
		/// </summary>
		static void n_Delete_Lcom_elnonix_automation_storage_FullSchedule_ (IntPtr jnienv, IntPtr native__this, IntPtr native_entry)
		{
			global::Com.Elnonix.Automation.Storage.AutomationDao __this = global::Java.Lang.Object.GetObject<global::Com.Elnonix.Automation.Storage.AutomationDao> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// DoNotTransfer leaves the argument's JNI reference owned by the Java caller.
			var entry = global::Java.Lang.Object.GetObject<global::Com.Elnonix.Automation.Storage.FullSchedule> (native_entry, JniHandleOwnership.DoNotTransfer)!;
			__this.Delete (entry);
		}

		/// <summary>
		/// Runs the Java delete(FullSchedule) body from .NET. It is virtual, so a subclass can
		/// override it, and n_Delete_Lcom_elnonix_automation_storage_FullSchedule_ forwards calls
		/// that start in Java to that override.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Some optimizer / generated files are missing the necessary annotations.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2057:Unrecognized value passed to the parameter \'type\' of method \'System.Type.GetType(System.String)\'. It\'s not possible to guarantee the availability of the target type.", Justification = "Some optimizer / generated files are missing the necessary annotations.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2067:UnrecognizedReflectionPattern", Justification = "Some optimizer / generated files are missing the necessary annotations.")]
		[global::Android.Runtime.Register ("delete", "(Lcom/elnonix/automation/storage/FullSchedule;)V", "GetDelete_Lcom_elnonix_automation_storage_FullSchedule_Handler")]
		public virtual unsafe void Delete (global::Com.Elnonix.Automation.Storage.FullSchedule? entry)
		{
			const string __id = "delete.(Lcom/elnonix/automation/storage/FullSchedule;)V";
			var __args = stackalloc JniArgumentValue [1];
			// A null entry becomes a zero handle, which JNI passes to Java as null.
			__args [0] = new JniArgumentValue ((entry == null) ? IntPtr.Zero : ((global::Java.Lang.Object) entry).Handle);
			// Looks up the method by name and descriptor through the shared table. When this is a
			// subclass instance, the call goes non-virtually to this class's Java implementation,
			// so a base.Delete call from an override reaches the Java body instead of looping back
			// into the override.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Caches the handler for the ScheduleEntity overload of delete. The FullSchedule overload
		/// has a handler of its own.
		/// </summary>
		static Delegate GetDelete_Lcom_elnonix_automation_storage_ScheduleEntity_Handler ()
		{
			if (cb_delete_Lcom_elnonix_automation_storage_ScheduleEntity_ == null)
				cb_delete_Lcom_elnonix_automation_storage_ScheduleEntity_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Delete_Lcom_elnonix_automation_storage_ScheduleEntity_);
			return cb_delete_Lcom_elnonix_automation_storage_ScheduleEntity_;
		}

		/// <summary>
		/// Java entry point for delete(ScheduleEntity). It converts p0 and calls the abstract
		/// overload.
		/// </summary>
		static void n_Delete_Lcom_elnonix_automation_storage_ScheduleEntity_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Elnonix.Automation.Storage.AutomationDao __this = global::Java.Lang.Object.GetObject<global::Com.Elnonix.Automation.Storage.AutomationDao> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var __p0 = global::Java.Lang.Object.GetObject<global::Com.Elnonix.Automation.Storage.ScheduleEntity> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.Delete (__p0);
		}

		/// <summary>
		/// This second Java delete overload is told apart from the FullSchedule one only by its
		/// descriptor. It has no Java body, so a subclass must supply it.
		/// </summary>
		[global::Android.Runtime.Register ("delete", "(Lcom/elnonix/automation/storage/ScheduleEntity;)V", "GetDelete_Lcom_elnonix_automation_storage_ScheduleEntity_Handler")]
		public abstract void Delete (global::Com.Elnonix.Automation.Storage.ScheduleEntity p0);

		/// <summary>
		/// Caches the handler for deleteSchedules. The Java parameter is a java.util.Collection
		/// reference.
		/// </summary>
		static Delegate GetDeleteSchedules_Ljava_util_Collection_Handler ()
		{
			if (cb_deleteSchedules_Ljava_util_Collection_ == null)
				cb_deleteSchedules_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_DeleteSchedules_Ljava_util_Collection_);
			return cb_deleteSchedules_Ljava_util_Collection_;
		}

		/// <summary>
		/// Java entry point for deleteSchedules. It presents the Java collection to the virtual
		/// DeleteSchedules as an ICollection.
		/// </summary>
		static void n_DeleteSchedules_Ljava_util_Collection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_entries)
		{
			global::Com.Elnonix.Automation.Storage.AutomationDao __this = global::Java.Lang.Object.GetObject<global::Com.Elnonix.Automation.Storage.AutomationDao> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The wrapper reads the caller's collection through its reference and does not take
			// ownership of it.
			var entries = global::Android.Runtime.JavaCollection<global::Com.Elnonix.Automation.Storage.FullSchedule>.FromJniHandle (native_entries, JniHandleOwnership.DoNotTransfer)!;
			__this.DeleteSchedules (entries);
		}

		/// <summary>
		/// Hands entries to the Java deleteSchedules body. A subclass override is also reached when
		/// Java calls deleteSchedules.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Some optimizer / generated files are missing the necessary annotations.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2057:Unrecognized value passed to the parameter \'type\' of method \'System.Type.GetType(System.String)\'. It\'s not possible to guarantee the availability of the target type.", Justification = "Some optimizer / generated files are missing the necessary annotations.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2067:UnrecognizedReflectionPattern", Justification = "Some optimizer / generated files are missing the necessary annotations.")]
		[global::Android.Runtime.Register ("deleteSchedules", "(Ljava/util/Collection;)V", "GetDeleteSchedules_Ljava_util_Collection_Handler")]
		public virtual unsafe void DeleteSchedules (global::System.Collections.Generic.ICollection<global::Com.Elnonix.Automation.Storage.FullSchedule> entries)
		{
			const string __id = "deleteSchedules.(Ljava/util/Collection;)V";
			// Produces a JNI local reference that stands for entries. This method owns that
			// reference and must release it.
			var native_entries = global::Android.Runtime.JavaCollection<global::Com.Elnonix.Automation.Storage.FullSchedule>.ToLocalJniHandle (entries);
			// The try ensures the local reference is released whether the Java call returns or
			// throws.
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_entries);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Frees the local reference's slot in the JNI local reference table. Without this,
				// repeated calls inside one long native frame could fill the table.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_entries);
			}
		}

		/// <summary>
		/// Caches the handler for the one-argument getActiveTriggers. Its marshal type PPI_L takes
		/// an int and returns a reference.
		/// </summary>
		static Delegate GetGetActiveTriggers_IHandler ()
		{
			if (cb_getActiveTriggers_I == null)
				cb_getActiveTriggers_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_GetActiveTriggers_I);
			return cb_getActiveTriggers_I;
		}

		/// <summary>
		/// Java entry point for getActiveTriggers(int). The int p0 needs no conversion and goes to
		/// the managed overload unchanged.
		/// </summary>
		static IntPtr n_GetActiveTriggers_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Elnonix.Automation.Storage.AutomationDao __this = global::Java.Lang.Object.GetObject<global::Com.Elnonix.Automation.Storage.AutomationDao> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Converts the returned IList of TriggerEntity to a Java List local reference.
			return JavaList<global::Com.Elnonix.Automation.Storage.TriggerEntity>.ToLocalJniHandle (__this.GetActiveTriggers (p0));
		}

		/// <summary>
		/// Descriptor (I)Ljava/util/List; means one int in and a java.util.List out. A subclass
		/// must implement this overload.
		/// </summary>
		[global::Android.Runtime.Register ("getActiveTriggers", "(I)Ljava/util/List;", "GetGetActiveTriggers_IHandler")]
		public abstract global::System.Collections.Generic.IList<global::Com.Elnonix.Automation.Storage.TriggerEntity>? GetActiveTriggers (int p0);

		/// <summary>
		/// Caches the handler for the overload that also takes a String. Its marshal type PPIL_L
		/// adds one reference after the int.
		/// </summary>
		static Delegate GetGetActiveTriggers_ILjava_lang_String_Handler ()
		{
			if (cb_getActiveTriggers_ILjava_lang_String_ == null)
				cb_getActiveTriggers_ILjava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPIL_L) n_GetActiveTriggers_ILjava_lang_String_);
			return cb_getActiveTriggers_ILjava_lang_String_;
		}

		/// <summary>
		/// Java entry point for getActiveTriggers(int, String). It converts p1 to a .NET string
		/// before calling the managed overload.
		/// </summary>
		static IntPtr n_GetActiveTriggers_ILjava_lang_String_ (IntPtr jnienv, IntPtr native__this, int p0, IntPtr native_p1)
		{
			global::Com.Elnonix.Automation.Storage.AutomationDao __this = global::Java.Lang.Object.GetObject<global::Com.Elnonix.Automation.Storage.AutomationDao> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Reads the Java String into a .NET string. The string's JNI reference stays with the
			// Java caller.
			var p1 = global::Android.Runtime.JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer)!;
			return JavaList<global::Com.Elnonix.Automation.Storage.TriggerEntity>.ToLocalJniHandle (__this.GetActiveTriggers (p0, p1));
		}

		/// <summary>
		/// The two-argument overload. Its descriptor adds Ljava/lang/String; after the int.
		/// </summary>
		[global::Android.Runtime.Register ("getActiveTriggers", "(ILjava/lang/String;)Ljava/util/List;", "GetGetActiveTriggers_ILjava_lang_String_Handler")]
		public abstract global::System.Collections.Generic.IList<global::Com.Elnonix.Automation.Storage.TriggerEntity>? GetActiveTriggers (int p0, string p1);

		/// <summary>
		/// Caches the handler for getSchedule(String). Its result is a single object, not a list.
		/// </summary>
		static Delegate GetGetSchedule_Ljava_lang_String_Handler ()
		{
			if (cb_getSchedule_Ljava_lang_String_ == null)
				cb_getSchedule_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetSchedule_Ljava_lang_String_);
			return cb_getSchedule_Ljava_lang_String_;
		}

		/// <summary>
		/// Java entry point for getSchedule(String). It converts p0 and calls the abstract lookup.
		/// </summary>
		static IntPtr n_GetSchedule_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Elnonix.Automation.Storage.AutomationDao __this = global::Java.Lang.Object.GetObject<global::Com.Elnonix.Automation.Storage.AutomationDao> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			// A single object result goes back through JNIEnv.ToLocalJniHandle instead of a list
			// conversion. The result is typed FullSchedule? and may be null.
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.GetSchedule (p0));
		}

		/// <summary>
		/// A subclass implements this. The descriptor returns
		/// Lcom/elnonix/automation/storage/FullSchedule;, one object.
		/// </summary>
		[global::Android.Runtime.Register ("getSchedule", "(Ljava/lang/String;)Lcom/elnonix/automation/storage/FullSchedule;", "GetGetSchedule_Ljava_lang_String_Handler")]
		public abstract global::Com.Elnonix.Automation.Storage.FullSchedule? GetSchedule (string p0);

		/// <summary>
		/// Caches the handler for the two-String getSchedule. Its marshal type PPLL_L takes two
		/// references.
		/// </summary>
		static Delegate GetGetSchedule_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_getSchedule_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_getSchedule_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_GetSchedule_Ljava_lang_String_Ljava_lang_String_);
			return cb_getSchedule_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Java entry point for getSchedule(String, String). Both strings are converted in order as
		/// p0 and p1 before the call.
		/// </summary>
		static IntPtr n_GetSchedule_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Elnonix.Automation.Storage.AutomationDao __this = global::Java.Lang.Object.GetObject<global::Com.Elnonix.Automation.Storage.AutomationDao> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			var p1 = global::Android.Runtime.JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer)!;
			return global::Android.Runtime.JNIEnv.ToLocalJniHandle (__this.GetSchedule (p0, p1));
		}

		/// <summary>
		/// The two-argument getSchedule overload. It is matched to Java by its two-String
		/// descriptor.
		/// </summary>
		[global::Android.Runtime.Register ("getSchedule", "(Ljava/lang/String;Ljava/lang/String;)Lcom/elnonix/automation/storage/FullSchedule;", "GetGetSchedule_Ljava_lang_String_Ljava_lang_String_Handler")]
		public abstract global::Com.Elnonix.Automation.Storage.FullSchedule? GetSchedule (string p0, string p1);

		/// <summary>
		/// Caches the handler for getSchedules(Collection). This shares the Java name getSchedules
		/// with the no-argument property.
		/// </summary>
		static Delegate GetGetSchedules_Ljava_util_Collection_Handler ()
		{
			if (cb_getSchedules_Ljava_util_Collection_ == null)
				cb_getSchedules_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetSchedules_Ljava_util_Collection_);
			return cb_getSchedules_Ljava_util_Collection_;
		}

		/// <summary>
		/// Java entry point for getSchedules(Collection). It passes a string collection view to the
		/// managed overload and returns the list result as a local reference.
		/// </summary>
		static IntPtr n_GetSchedules_Ljava_util_Collection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Elnonix.Automation.Storage.AutomationDao __this = global::Java.Lang.Object.GetObject<global::Com.Elnonix.Automation.Storage.AutomationDao> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Reads the Java collection as ICollection<string> without taking ownership of its
			// reference.
			var p0 = global::Android.Runtime.JavaCollection<string>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer)!;
			return JavaList<global::Com.Elnonix.Automation.Storage.FullSchedule>.ToLocalJniHandle (__this.GetSchedules (p0));
		}

		/// <summary>
		/// A subclass implements this. The descriptor takes a java.util.Collection and returns a
		/// java.util.List.
		/// </summary>
		[global::Android.Runtime.Register ("getSchedules", "(Ljava/util/Collection;)Ljava/util/List;", "GetGetSchedules_Ljava_util_Collection_Handler")]
		public abstract global::System.Collections.Generic.IList<global::Com.Elnonix.Automation.Storage.FullSchedule>? GetSchedules (global::System.Collections.Generic.ICollection<string> p0);

		/// <summary>
		/// Caches the handler for getSchedules(Collection, String).
		/// </summary>
		static Delegate GetGetSchedules_Ljava_util_Collection_Ljava_lang_String_Handler ()
		{
			if (cb_getSchedules_Ljava_util_Collection_Ljava_lang_String_ == null)
				cb_getSchedules_Ljava_util_Collection_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_GetSchedules_Ljava_util_Collection_Ljava_lang_String_);
			return cb_getSchedules_Ljava_util_Collection_Ljava_lang_String_;
		}

		/// <summary>
		/// Java entry point for the two-argument getSchedules. It converts the collection first and
		/// then the string.
		/// </summary>
		static IntPtr n_GetSchedules_Ljava_util_Collection_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Elnonix.Automation.Storage.AutomationDao __this = global::Java.Lang.Object.GetObject<global::Com.Elnonix.Automation.Storage.AutomationDao> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p0 = global::Android.Runtime.JavaCollection<string>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer)!;
			var p1 = global::Android.Runtime.JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer)!;
			return JavaList<global::Com.Elnonix.Automation.Storage.FullSchedule>.ToLocalJniHandle (__this.GetSchedules (p0, p1));
		}

		/// <summary>
		/// The overload that adds a String after the collection. Its descriptor is
		/// (Ljava/util/Collection;Ljava/lang/String;).
		/// </summary>
		[global::Android.Runtime.Register ("getSchedules", "(Ljava/util/Collection;Ljava/lang/String;)Ljava/util/List;", "GetGetSchedules_Ljava_util_Collection_Ljava_lang_String_Handler")]
		public abstract global::System.Collections.Generic.IList<global::Com.Elnonix.Automation.Storage.FullSchedule>? GetSchedules (global::System.Collections.Generic.ICollection<string> p0, string p1);

		/// <summary>
		/// Caches the handler for getSchedulesByType.
		/// </summary>
		static Delegate GetGetSchedulesByType_Ljava_lang_String_Handler ()
		{
			if (cb_getSchedulesByType_Ljava_lang_String_ == null)
				cb_getSchedulesByType_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetSchedulesByType_Ljava_lang_String_);
			return cb_getSchedulesByType_Ljava_lang_String_;
		}

		/// <summary>
		/// Java entry point for getSchedulesByType. It converts p0 to a .NET string and returns the
		/// list result as a local reference.
		/// </summary>
		static IntPtr n_GetSchedulesByType_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Elnonix.Automation.Storage.AutomationDao __this = global::Java.Lang.Object.GetObject<global::Com.Elnonix.Automation.Storage.AutomationDao> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			return JavaList<global::Com.Elnonix.Automation.Storage.FullSchedule>.ToLocalJniHandle (__this.GetSchedulesByType (p0));
		}

		/// <summary>
		/// A subclass implements this. One String in and a List out.
		/// </summary>
		[global::Android.Runtime.Register ("getSchedulesByType", "(Ljava/lang/String;)Ljava/util/List;", "GetGetSchedulesByType_Ljava_lang_String_Handler")]
		public abstract global::System.Collections.Generic.IList<global::Com.Elnonix.Automation.Storage.FullSchedule>? GetSchedulesByType (string p0);

		/// <summary>
		/// Caches the handler for the one-argument getSchedulesWithGroup.
		/// </summary>
		static Delegate GetGetSchedulesWithGroup_Ljava_lang_String_Handler ()
		{
			if (cb_getSchedulesWithGroup_Ljava_lang_String_ == null)
				cb_getSchedulesWithGroup_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetSchedulesWithGroup_Ljava_lang_String_);
			return cb_getSchedulesWithGroup_Ljava_lang_String_;
		}

		/// <summary>
		/// Java entry point for getSchedulesWithGroup(String). It converts p0 and forwards the call
		/// to the abstract overload.
		/// </summary>
		static IntPtr n_GetSchedulesWithGroup_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Elnonix.Automation.Storage.AutomationDao __this = global::Java.Lang.Object.GetObject<global::Com.Elnonix.Automation.Storage.AutomationDao> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			return JavaList<global::Com.Elnonix.Automation.Storage.FullSchedule>.ToLocalJniHandle (__this.GetSchedulesWithGroup (p0));
		}

		/// <summary>
		/// The one-String getSchedulesWithGroup. The two-String overload follows.
		/// </summary>
		[global::Android.Runtime.Register ("getSchedulesWithGroup", "(Ljava/lang/String;)Ljava/util/List;", "GetGetSchedulesWithGroup_Ljava_lang_String_Handler")]
		public abstract global::System.Collections.Generic.IList<global::Com.Elnonix.Automation.Storage.FullSchedule>? GetSchedulesWithGroup (string p0);

		/// <summary>
		/// Caches the handler for getSchedulesWithGroup(String, String).
		/// </summary>
		static Delegate GetGetSchedulesWithGroup_Ljava_lang_String_Ljava_lang_String_Handler ()
		{
			if (cb_getSchedulesWithGroup_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_getSchedulesWithGroup_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_GetSchedulesWithGroup_Ljava_lang_String_Ljava_lang_String_);
			return cb_getSchedulesWithGroup_Ljava_lang_String_Ljava_lang_String_;
		}

		/// <summary>
		/// Java entry point for the two-String getSchedulesWithGroup. It converts p0 then p1.
		/// </summary>
		static IntPtr n_GetSchedulesWithGroup_Ljava_lang_String_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Elnonix.Automation.Storage.AutomationDao __this = global::Java.Lang.Object.GetObject<global::Com.Elnonix.Automation.Storage.AutomationDao> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p0 = global::Android.Runtime.JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
			var p1 = global::Android.Runtime.JNIEnv.GetString (native_p1, JniHandleOwnership.DoNotTransfer)!;
			return JavaList<global::Com.Elnonix.Automation.Storage.FullSchedule>.ToLocalJniHandle (__this.GetSchedulesWithGroup (p0, p1));
		}

		/// <summary>
		/// The two-String overload, matched by its descriptor.
		/// </summary>
		[global::Android.Runtime.Register ("getSchedulesWithGroup", "(Ljava/lang/String;Ljava/lang/String;)Ljava/util/List;", "GetGetSchedulesWithGroup_Ljava_lang_String_Ljava_lang_String_Handler")]
		public abstract global::System.Collections.Generic.IList<global::Com.Elnonix.Automation.Storage.FullSchedule>? GetSchedulesWithGroup (string p0, string p1);

		/// <summary>
		/// Caches the handler for getSchedulesWithStates. The int array travels as a reference, so
		/// the marshal type is PPL_L.
		/// </summary>
		static Delegate GetGetSchedulesWithStates_arrayIHandler ()
		{
			if (cb_getSchedulesWithStates_arrayI == null)
				cb_getSchedulesWithStates_arrayI = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_GetSchedulesWithStates_arrayI);
			return cb_getSchedulesWithStates_arrayI;
		}

		/// <summary>
		/// Java entry point for getSchedulesWithStates. It converts the Java int[] to a managed
		/// int[], calls the implementation, then writes the array back into Java.
		/// </summary>
		static IntPtr n_GetSchedulesWithStates_arrayI (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Elnonix.Automation.Storage.AutomationDao __this = global::Java.Lang.Object.GetObject<global::Com.Elnonix.Automation.Storage.AutomationDao> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Fills a managed int[] from the Java array. The cast allows null, and the check below
			// handles it.
			var p0 = (int[]?) global::Android.Runtime.JNIEnv.GetArray (native_p0, JniHandleOwnership.DoNotTransfer, typeof (int));
			// The result is converted before the copy-back. The list Java receives is exactly what
			// the implementation returned.
			var __ret = JavaList<global::Com.Elnonix.Automation.Storage.FullSchedule>.ToLocalJniHandle (__this.GetSchedulesWithStates (p0));
			// Writes the managed array back into the Java array so that changes the implementation
			// made to p0 reach the Java caller. For example, if Java passes {1, 2} and the
			// override sets p0[0] = 5, the caller's array reads {5, 2} afterwards. A null array
			// skips this step.
			if (p0 != null)
				global::Android.Runtime.JNIEnv.CopyArray (p0, native_p0);
			return __ret;
		}

		/// <summary>
		/// The params keyword lets .NET callers list the states as separate ints. Java sees one
		/// int[] parameter with descriptor [I.
		/// </summary>
		[global::Android.Runtime.Register ("getSchedulesWithStates", "([I)Ljava/util/List;", "GetGetSchedulesWithStates_arrayIHandler")]
		public abstract global::System.Collections.Generic.IList<global::Com.Elnonix.Automation.Storage.FullSchedule>? GetSchedulesWithStates (params int[]? p0);

		/// <summary>
		/// Caches the handler for insert(FullSchedule).
		/// </summary>
		static Delegate GetInsert_Lcom_elnonix_automation_storage_FullSchedule_Handler ()
		{
			if (cb_insert_Lcom_elnonix_automation_storage_FullSchedule_ == null)
				cb_insert_Lcom_elnonix_automation_storage_FullSchedule_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Insert_Lcom_elnonix_automation_storage_FullSchedule_);
			return cb_insert_Lcom_elnonix_automation_storage_FullSchedule_;
		}

		/// <summary>
		/// Java entry point for insert(FullSchedule). It converts entry and calls the virtual
		/// Insert, so a subclass override receives the call.
		/// </summary>
		static void n_Insert_Lcom_elnonix_automation_storage_FullSchedule_ (IntPtr jnienv, IntPtr native__this, IntPtr native_entry)
		{
			global::Com.Elnonix.Automation.Storage.AutomationDao __this = global::Java.Lang.Object.GetObject<global::Com.Elnonix.Automation.Storage.AutomationDao> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var entry = global::Java.Lang.Object.GetObject<global::Com.Elnonix.Automation.Storage.FullSchedule> (native_entry, JniHandleOwnership.DoNotTransfer)!;
			__this.Insert (entry);
		}

		/// <summary>
		/// Runs the Java insert(FullSchedule) body from .NET. Overrides are reached both from .NET
		/// and through n_Insert_Lcom_elnonix_automation_storage_FullSchedule_.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Some optimizer / generated files are missing the necessary annotations.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2057:Unrecognized value passed to the parameter \'type\' of method \'System.Type.GetType(System.String)\'. It\'s not possible to guarantee the availability of the target type.", Justification = "Some optimizer / generated files are missing the necessary annotations.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2067:UnrecognizedReflectionPattern", Justification = "Some optimizer / generated files are missing the necessary annotations.")]
		[global::Android.Runtime.Register ("insert", "(Lcom/elnonix/automation/storage/FullSchedule;)V", "GetInsert_Lcom_elnonix_automation_storage_FullSchedule_Handler")]
		public virtual unsafe void Insert (global::Com.Elnonix.Automation.Storage.FullSchedule? entry)
		{
			const string __id = "insert.(Lcom/elnonix/automation/storage/FullSchedule;)V";
			var __args = stackalloc JniArgumentValue [1];
			// A null entry is passed to Java as a zero handle, which Java receives as null. The
			// call then dispatches as Delete does.
			__args [0] = new JniArgumentValue ((entry == null) ? IntPtr.Zero : ((global::Java.Lang.Object) entry).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Caches the handler for insert(ScheduleEntity, List). Its marshal type PPLL_V takes two
		/// references and returns nothing.
		/// </summary>
		static Delegate GetInsert_Lcom_elnonix_automation_storage_ScheduleEntity_Ljava_util_List_Handler ()
		{
			if (cb_insert_Lcom_elnonix_automation_storage_ScheduleEntity_Ljava_util_List_ == null)
				cb_insert_Lcom_elnonix_automation_storage_ScheduleEntity_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_Insert_Lcom_elnonix_automation_storage_ScheduleEntity_Ljava_util_List_);
			return cb_insert_Lcom_elnonix_automation_storage_ScheduleEntity_Ljava_util_List_;
		}

		/// <summary>
		/// Java entry point for the two-argument insert. It converts both arguments and calls the
		/// abstract overload.
		/// </summary>
		static void n_Insert_Lcom_elnonix_automation_storage_ScheduleEntity_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Elnonix.Automation.Storage.AutomationDao __this = global::Java.Lang.Object.GetObject<global::Com.Elnonix.Automation.Storage.AutomationDao> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p0 = global::Java.Lang.Object.GetObject<global::Com.Elnonix.Automation.Storage.ScheduleEntity> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			// Reads the Java List of TriggerEntity as an IList without taking ownership. The list
			// is handed to Insert together with p0.
			var p1 = global::Android.Runtime.JavaList<global::Com.Elnonix.Automation.Storage.TriggerEntity>.FromJniHandle (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.Insert (p0, p1);
		}

		/// <summary>
		/// This insert overload has no Java body, so a subclass supplies how p0 and the p1 list are
		/// stored.
		/// </summary>
		[global::Android.Runtime.Register ("insert", "(Lcom/elnonix/automation/storage/ScheduleEntity;Ljava/util/List;)V", "GetInsert_Lcom_elnonix_automation_storage_ScheduleEntity_Ljava_util_List_Handler")]
		public abstract void Insert (global::Com.Elnonix.Automation.Storage.ScheduleEntity p0, global::System.Collections.Generic.IList<global::Com.Elnonix.Automation.Storage.TriggerEntity> p1);

		/// <summary>
		/// Caches the handler for insert(Collection).
		/// </summary>
		static Delegate GetInsert_Ljava_util_Collection_Handler ()
		{
			if (cb_insert_Ljava_util_Collection_ == null)
				cb_insert_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Insert_Ljava_util_Collection_);
			return cb_insert_Ljava_util_Collection_;
		}

		/// <summary>
		/// Java entry point for insert(Collection). It presents the Java collection to the virtual
		/// Insert as an ICollection.
		/// </summary>
		static void n_Insert_Ljava_util_Collection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_entries)
		{
			global::Com.Elnonix.Automation.Storage.AutomationDao __this = global::Java.Lang.Object.GetObject<global::Com.Elnonix.Automation.Storage.AutomationDao> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var entries = global::Android.Runtime.JavaCollection<global::Com.Elnonix.Automation.Storage.FullSchedule>.FromJniHandle (native_entries, JniHandleOwnership.DoNotTransfer)!;
			__this.Insert (entries);
		}

		/// <summary>
		/// Hands entries to the Java insert(Collection) body. It follows the same reference
		/// handling as DeleteSchedules.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Some optimizer / generated files are missing the necessary annotations.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2057:Unrecognized value passed to the parameter \'type\' of method \'System.Type.GetType(System.String)\'. It\'s not possible to guarantee the availability of the target type.", Justification = "Some optimizer / generated files are missing the necessary annotations.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2067:UnrecognizedReflectionPattern", Justification = "Some optimizer / generated files are missing the necessary annotations.")]
		[global::Android.Runtime.Register ("insert", "(Ljava/util/Collection;)V", "GetInsert_Ljava_util_Collection_Handler")]
		public virtual unsafe void Insert (global::System.Collections.Generic.ICollection<global::Com.Elnonix.Automation.Storage.FullSchedule> entries)
		{
			const string __id = "insert.(Ljava/util/Collection;)V";
			// Creates a JNI local reference for entries. This method owns it until the finally
			// block.
			var native_entries = global::Android.Runtime.JavaCollection<global::Com.Elnonix.Automation.Storage.FullSchedule>.ToLocalJniHandle (entries);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_entries);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Releases the local reference even if the Java call throws.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_entries);
			}
		}

		/// <summary>
		/// Caches the handler for update(FullSchedule).
		/// </summary>
		static Delegate GetUpdate_Lcom_elnonix_automation_storage_FullSchedule_Handler ()
		{
			if (cb_update_Lcom_elnonix_automation_storage_FullSchedule_ == null)
				cb_update_Lcom_elnonix_automation_storage_FullSchedule_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Update_Lcom_elnonix_automation_storage_FullSchedule_);
			return cb_update_Lcom_elnonix_automation_storage_FullSchedule_;
		}

		/// <summary>
		/// Java entry point for update(FullSchedule). It forwards the call to the virtual Update.
		/// </summary>
		static void n_Update_Lcom_elnonix_automation_storage_FullSchedule_ (IntPtr jnienv, IntPtr native__this, IntPtr native_entry)
		{
			global::Com.Elnonix.Automation.Storage.AutomationDao __this = global::Java.Lang.Object.GetObject<global::Com.Elnonix.Automation.Storage.AutomationDao> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var entry = global::Java.Lang.Object.GetObject<global::Com.Elnonix.Automation.Storage.FullSchedule> (native_entry, JniHandleOwnership.DoNotTransfer)!;
			__this.Update (entry);
		}

		/// <summary>
		/// Runs the Java update(FullSchedule) body from .NET, or a subclass override when one
		/// exists.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Some optimizer / generated files are missing the necessary annotations.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2057:Unrecognized value passed to the parameter \'type\' of method \'System.Type.GetType(System.String)\'. It\'s not possible to guarantee the availability of the target type.", Justification = "Some optimizer / generated files are missing the necessary annotations.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2067:UnrecognizedReflectionPattern", Justification = "Some optimizer / generated files are missing the necessary annotations.")]
		[global::Android.Runtime.Register ("update", "(Lcom/elnonix/automation/storage/FullSchedule;)V", "GetUpdate_Lcom_elnonix_automation_storage_FullSchedule_Handler")]
		public virtual unsafe void Update (global::Com.Elnonix.Automation.Storage.FullSchedule? entry)
		{
			const string __id = "update.(Lcom/elnonix/automation/storage/FullSchedule;)V";
			var __args = stackalloc JniArgumentValue [1];
			// A null entry is passed as a zero handle, which Java receives as null.
			__args [0] = new JniArgumentValue ((entry == null) ? IntPtr.Zero : ((global::Java.Lang.Object) entry).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		/// <summary>
		/// Caches the handler for update(ScheduleEntity, List).
		/// </summary>
		static Delegate GetUpdate_Lcom_elnonix_automation_storage_ScheduleEntity_Ljava_util_List_Handler ()
		{
			if (cb_update_Lcom_elnonix_automation_storage_ScheduleEntity_Ljava_util_List_ == null)
				cb_update_Lcom_elnonix_automation_storage_ScheduleEntity_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_Update_Lcom_elnonix_automation_storage_ScheduleEntity_Ljava_util_List_);
			return cb_update_Lcom_elnonix_automation_storage_ScheduleEntity_Ljava_util_List_;
		}

		/// <summary>
		/// Java entry point for the two-argument update. It converts p0 and the TriggerEntity list
		/// before calling the abstract overload.
		/// </summary>
		static void n_Update_Lcom_elnonix_automation_storage_ScheduleEntity_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Elnonix.Automation.Storage.AutomationDao __this = global::Java.Lang.Object.GetObject<global::Com.Elnonix.Automation.Storage.AutomationDao> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var p0 = global::Java.Lang.Object.GetObject<global::Com.Elnonix.Automation.Storage.ScheduleEntity> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			var p1 = global::Android.Runtime.JavaList<global::Com.Elnonix.Automation.Storage.TriggerEntity>.FromJniHandle (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.Update (p0, p1);
		}

		/// <summary>
		/// This update overload has no Java body, so a subclass must supply it.
		/// </summary>
		[global::Android.Runtime.Register ("update", "(Lcom/elnonix/automation/storage/ScheduleEntity;Ljava/util/List;)V", "GetUpdate_Lcom_elnonix_automation_storage_ScheduleEntity_Ljava_util_List_Handler")]
		public abstract void Update (global::Com.Elnonix.Automation.Storage.ScheduleEntity p0, global::System.Collections.Generic.IList<global::Com.Elnonix.Automation.Storage.TriggerEntity> p1);

		/// <summary>
		/// Caches the handler for updateSchedules.
		/// </summary>
		static Delegate GetUpdateSchedules_Ljava_util_Collection_Handler ()
		{
			if (cb_updateSchedules_Ljava_util_Collection_ == null)
				cb_updateSchedules_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_UpdateSchedules_Ljava_util_Collection_);
			return cb_updateSchedules_Ljava_util_Collection_;
		}

		/// <summary>
		/// Java entry point for updateSchedules. It wraps the Java collection and calls the virtual
		/// UpdateSchedules.
		/// </summary>
		static void n_UpdateSchedules_Ljava_util_Collection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_entries)
		{
			global::Com.Elnonix.Automation.Storage.AutomationDao __this = global::Java.Lang.Object.GetObject<global::Com.Elnonix.Automation.Storage.AutomationDao> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var entries = global::Android.Runtime.JavaCollection<global::Com.Elnonix.Automation.Storage.FullSchedule>.FromJniHandle (native_entries, JniHandleOwnership.DoNotTransfer)!;
			__this.UpdateSchedules (entries);
		}

		/// <summary>
		/// Hands entries to the Java updateSchedules body.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Some optimizer / generated files are missing the necessary annotations.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2057:Unrecognized value passed to the parameter \'type\' of method \'System.Type.GetType(System.String)\'. It\'s not possible to guarantee the availability of the target type.", Justification = "Some optimizer / generated files are missing the necessary annotations.")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2067:UnrecognizedReflectionPattern", Justification = "Some optimizer / generated files are missing the necessary annotations.")]
		[global::Android.Runtime.Register ("updateSchedules", "(Ljava/util/Collection;)V", "GetUpdateSchedules_Ljava_util_Collection_Handler")]
		public virtual unsafe void UpdateSchedules (global::System.Collections.Generic.ICollection<global::Com.Elnonix.Automation.Storage.FullSchedule> entries)
		{
			const string __id = "updateSchedules.(Ljava/util/Collection;)V";
			// Creates a local reference that this method must release.
			var native_entries = global::Android.Runtime.JavaCollection<global::Com.Elnonix.Automation.Storage.FullSchedule>.ToLocalJniHandle (entries);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_entries);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Frees the local reference whether or not the Java call succeeded.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_entries);
			}
		}

		/// <summary>
		/// Caches the handler for updateTriggers. This is the last callback in the class.
		/// </summary>
		static Delegate GetUpdateTriggers_Ljava_util_List_Handler ()
		{
			if (cb_updateTriggers_Ljava_util_List_ == null)
				cb_updateTriggers_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_UpdateTriggers_Ljava_util_List_);
			return cb_updateTriggers_Ljava_util_List_;
		}

		/// <summary>
		/// Java entry point for updateTriggers. It wraps the Java List as an IList of TriggerEntity
		/// for the abstract method.
		/// </summary>
		static void n_UpdateTriggers_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Elnonix.Automation.Storage.AutomationDao __this = global::Java.Lang.Object.GetObject<global::Com.Elnonix.Automation.Storage.AutomationDao> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The list reference stays owned by the Java caller.
			var p0 = global::Android.Runtime.JavaList<global::Com.Elnonix.Automation.Storage.TriggerEntity>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.UpdateTriggers (p0);
		}

		/// <summary>
		/// A subclass implements this. Its descriptor takes a java.util.List and returns void.
		/// </summary>
		[global::Android.Runtime.Register ("updateTriggers", "(Ljava/util/List;)V", "GetUpdateTriggers_Ljava_util_List_Handler")]
		public abstract void UpdateTriggers (global::System.Collections.Generic.IList<global::Com.Elnonix.Automation.Storage.TriggerEntity> p0);

	}
}
