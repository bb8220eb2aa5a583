/*
 * Lets managed code call a Java object that implements the abstract AutomationDao class, with
 * every call going through JNI. Each member packs its arguments into a stack-allocated
 * JniArgumentValue array. Strings, collections, lists and int arrays become local JNI references
 * first, while ScheduleEntity arguments pass their existing handle. The member then invokes the
 * Java method through the static _members table, keyed by a "name.signature" string, and wraps the
 * returned reference as a managed list or object. Local references made for arguments are deleted
 * in finally blocks, and returned references are handed to the wrapper with TransferLocalRef. The
 * only state is the static member table plus the Java handle kept by the base class.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Elnonix.Automation.Storage {

	/// <java-name>
	/// com/elnonix/automation/storage/AutomationDao
	/// </java-name>
	[global::Android.Runtime.Register ("com/elnonix/automation/storage/AutomationDao", DoNotGenerateAcw=true)]
	internal class AutomationDaoInvoker : global::Com.Elnonix.Automation.Storage.AutomationDao {

		/// <summary>
		/// Shared by every instance, this table resolves instance methods on the Java class named
		/// here by their "name.signature" ids. The class name must match the Register attribute
		/// above, or method lookups will look in the wrong Java class.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/elnonix/automation/storage/AutomationDao", typeof (AutomationDaoInvoker));

		/// <summary>
		/// Hands the static table to the base-class interop machinery so that lookups made on this
		/// wrapper's behalf use the AutomationDao Java class.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java handle. The transfer argument tells the base class whether to
		/// take over, copy or leave the reference it was given, so it decides who must release it.
		/// </summary>
		public AutomationDaoInvoker (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer) : base (handle, transfer) {}

		public override unsafe global::System.Collections.Generic.IList<global::Com.Elnonix.Automation.Storage.FullSchedule> ActiveExpiredSchedules {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.elnonix.automation.storage']/class[@name='AutomationDao']/method[@name='getActiveExpiredSchedules' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getActiveExpiredSchedules", "()Ljava/util/List;", "GetGetActiveExpiredSchedulesHandler")]
			get {
				// The getter takes no arguments, so null is passed for the argument pointer. The
				// returned local reference is given to JavaList with TransferLocalRef, which makes
				// the list its owner, so this getter deletes nothing itself.
				return global::Android.Runtime.JavaList<global::Com.Elnonix.Automation.Storage.FullSchedule>.FromJniHandle (_members.InstanceMethods.InvokeAbstractObjectMethod ("getActiveExpiredSchedules.()Ljava/util/List;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		public override unsafe int ScheduleCount {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.elnonix.automation.storage']/class[@name='AutomationDao']/method[@name='getScheduleCount' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getScheduleCount", "()I", "GetGetScheduleCountHandler")]
			get {
				// A primitive int comes straight back from Java, so there is no reference to wrap
				// or release.
				return _members.InstanceMethods.InvokeAbstractInt32Method ("getScheduleCount.()I", this, null);
			}
		}

		public override unsafe global::System.Collections.Generic.IList<global::Com.Elnonix.Automation.Storage.FullSchedule> Schedules {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.elnonix.automation.storage']/class[@name='AutomationDao']/method[@name='getSchedules' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getSchedules", "()Ljava/util/List;", "GetGetSchedulesHandler")]
			get {
				return global::Android.Runtime.JavaList<global::Com.Elnonix.Automation.Storage.FullSchedule>.FromJniHandle (_members.InstanceMethods.InvokeAbstractObjectMethod ("getSchedules.()Ljava/util/List;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elnonix.automation.storage']/class[@name='AutomationDao']/method[@name='delete' and count(parameter)=1 and parameter[1][@type='com.elnonix.automation.storage.ScheduleEntity']]"
		[global::Android.Runtime.Register ("delete", "(Lcom/elnonix/automation/storage/ScheduleEntity;)V", "GetDelete_Lcom_elnonix_automation_storage_ScheduleEntity_Handler")]
		public override unsafe void Delete (global::Com.Elnonix.Automation.Storage.ScheduleEntity? p0)
		{
			// The id is the Java method name joined to its JNI signature by a dot. It must match
			// the Register attribute exactly, because a different name or signature would resolve
			// to no method.
			const string __id = "delete.(Lcom/elnonix/automation/storage/ScheduleEntity;)V";
			// One stack slot holds the single argument, so no heap allocation is needed. This is
			// why the method is marked unsafe.
			var __args = stackalloc JniArgumentValue [1];
			// A null p0 becomes a null Java reference. Otherwise p0's existing handle is passed as
			// is, and since no new reference is created, none has to be deleted afterwards.
			__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : p0.Handle);
			_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			// Keeps p0 reachable until the Java call has returned, so the collector cannot
			// finalize it and release its handle while Java is still using it.
			global::System.GC.KeepAlive (p0);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elnonix.automation.storage']/class[@name='AutomationDao']/method[@name='getActiveTriggers' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("getActiveTriggers", "(I)Ljava/util/List;", "GetGetActiveTriggers_IHandler")]
		public override unsafe global::System.Collections.Generic.IList<global::Com.Elnonix.Automation.Storage.TriggerEntity> GetActiveTriggers (int p0)
		{
			const string __id = "getActiveTriggers.(I)Ljava/util/List;";
			var __args = stackalloc JniArgumentValue [1];
			// The int is passed by value, so there is nothing to convert or clean up afterwards.
			__args [0] = new JniArgumentValue (p0);
			return global::Android.Runtime.JavaList<global::Com.Elnonix.Automation.Storage.TriggerEntity>.FromJniHandle (_members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args).Handle, JniHandleOwnership.TransferLocalRef);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elnonix.automation.storage']/class[@name='AutomationDao']/method[@name='getActiveTriggers' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("getActiveTriggers", "(ILjava/lang/String;)Ljava/util/List;", "GetGetActiveTriggers_ILjava_lang_String_Handler")]
		public override unsafe global::System.Collections.Generic.IList<global::Com.Elnonix.Automation.Storage.TriggerEntity> GetActiveTriggers (int p0, string p1)
		{
			// Creates a Java string holding a copy of p1 as a local reference. The finally block
			// below deletes it whether the call returns or throws.
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (p0);
				__args [1] = new JniArgumentValue (native_p1);
				// The returned list arrives as a local reference owned by this caller. It is
				// passed on to the wrapper in the next line.
				global::Java.Interop.JniObjectReference __rm = _members.InstanceMethods.InvokeAbstractObjectMethod ("getActiveTriggers.(ILjava/lang/String;)Ljava/util/List;", this, __args);
				return global::Android.Runtime.JavaList<global::Com.Elnonix.Automation.Storage.TriggerEntity>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Local references in a thread's table stay alive until they are deleted or the
				// native frame ends. Deleting them here keeps repeated calls from piling up
				// references.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elnonix.automation.storage']/class[@name='AutomationDao']/method[@name='getSchedule' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("getSchedule", "(Ljava/lang/String;)Lcom/elnonix/automation/storage/FullSchedule;", "GetGetSchedule_Ljava_lang_String_Handler")]
		public override unsafe global::Com.Elnonix.Automation.Storage.FullSchedule? GetSchedule (string p0)
		{
			// Makes a local Java copy of the lookup string, which the finally block deletes.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				global::Java.Interop.JniObjectReference __rm = _members.InstanceMethods.InvokeAbstractObjectMethod ("getSchedule.(Ljava/lang/String;)Lcom/elnonix/automation/storage/FullSchedule;", this, __args);
				// GetObject wraps the single returned reference, taking ownership of it. The
				// nullable return type allows for Java returning no schedule.
				return global::Java.Lang.Object.GetObject<global::Com.Elnonix.Automation.Storage.FullSchedule> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elnonix.automation.storage']/class[@name='AutomationDao']/method[@name='getSchedule' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("getSchedule", "(Ljava/lang/String;Ljava/lang/String;)Lcom/elnonix/automation/storage/FullSchedule;", "GetGetSchedule_Ljava_lang_String_Ljava_lang_String_Handler")]
		public override unsafe global::Com.Elnonix.Automation.Storage.FullSchedule? GetSchedule (string p0, string p1)
		{
			// Both strings are created before the try block. The finally block then deletes the
			// two of them, in the same order, after the call.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				global::Java.Interop.JniObjectReference __rm = _members.InstanceMethods.InvokeAbstractObjectMethod ("getSchedule.(Ljava/lang/String;Ljava/lang/String;)Lcom/elnonix/automation/storage/FullSchedule;", this, __args);
				// As in the one-argument overload, ownership of the result reference moves to the
				// managed wrapper.
				return global::Java.Lang.Object.GetObject<global::Com.Elnonix.Automation.Storage.FullSchedule> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elnonix.automation.storage']/class[@name='AutomationDao']/method[@name='getSchedules' and count(parameter)=1 and parameter[1][@type='java.util.Collection&lt;java.lang.String&gt;']]"
		[global::Android.Runtime.Register ("getSchedules", "(Ljava/util/Collection;)Ljava/util/List;", "GetGetSchedules_Ljava_util_Collection_Handler")]
		public override unsafe global::System.Collections.Generic.IList<global::Com.Elnonix.Automation.Storage.FullSchedule> GetSchedules (global::System.Collections.Generic.ICollection<string> p0)
		{
			// Builds a Java collection from the managed string collection as a local reference. It
			// is released in the finally block.
			IntPtr native_p0 = global::Android.Runtime.JavaCollection<string>.ToLocalJniHandle (p0);
			// The result is declared outside the try block so that the KeepAlive after the finally
			// block can still run before it is returned.
			global::System.Collections.Generic.IList<global::Com.Elnonix.Automation.Storage.FullSchedule> __ret;
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				global::Java.Interop.JniObjectReference __rm = _members.InstanceMethods.InvokeAbstractObjectMethod ("getSchedules.(Ljava/util/Collection;)Ljava/util/List;", this, __args);
				__ret = global::Android.Runtime.JavaList<global::Com.Elnonix.Automation.Storage.FullSchedule>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
			// Keeps p0 reachable until the call and its cleanup have finished.
			global::System.GC.KeepAlive (p0);
			return __ret;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elnonix.automation.storage']/class[@name='AutomationDao']/method[@name='getSchedules' and count(parameter)=2 and parameter[1][@type='java.util.Collection&lt;java.lang.String&gt;'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("getSchedules", "(Ljava/util/Collection;Ljava/lang/String;)Ljava/util/List;", "GetGetSchedules_Ljava_util_Collection_Ljava_lang_String_Handler")]
		public override unsafe global::System.Collections.Generic.IList<global::Com.Elnonix.Automation.Storage.FullSchedule> GetSchedules (global::System.Collections.Generic.ICollection<string> p0, string p1)
		{
			// The collection and the string are each turned into a local reference. The finally
			// block releases both after the call.
			IntPtr native_p0 = global::Android.Runtime.JavaCollection<string>.ToLocalJniHandle (p0);
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			global::System.Collections.Generic.IList<global::Com.Elnonix.Automation.Storage.FullSchedule> __ret;
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				global::Java.Interop.JniObjectReference __rm = _members.InstanceMethods.InvokeAbstractObjectMethod ("getSchedules.(Ljava/util/Collection;Ljava/lang/String;)Ljava/util/List;", this, __args);
				__ret = global::Android.Runtime.JavaList<global::Com.Elnonix.Automation.Storage.FullSchedule>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
			}
			// Keeps the managed collection reachable until the references derived from it have
			// been deleted.
			global::System.GC.KeepAlive (p0);
			return __ret;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elnonix.automation.storage']/class[@name='AutomationDao']/method[@name='getSchedulesByType' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("getSchedulesByType", "(Ljava/lang/String;)Ljava/util/List;", "GetGetSchedulesByType_Ljava_lang_String_Handler")]
		public override unsafe global::System.Collections.Generic.IList<global::Com.Elnonix.Automation.Storage.FullSchedule> GetSchedulesByType (string p0)
		{
			// Creates a local Java string holding the type value. It is deleted in finally once
			// the result list has been wrapped.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				global::Java.Interop.JniObjectReference __rm = _members.InstanceMethods.InvokeAbstractObjectMethod ("getSchedulesByType.(Ljava/lang/String;)Ljava/util/List;", this, __args);
				return global::Android.Runtime.JavaList<global::Com.Elnonix.Automation.Storage.FullSchedule>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elnonix.automation.storage']/class[@name='AutomationDao']/method[@name='getSchedulesWithGroup' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("getSchedulesWithGroup", "(Ljava/lang/String;)Ljava/util/List;", "GetGetSchedulesWithGroup_Ljava_lang_String_Handler")]
		public override unsafe global::System.Collections.Generic.IList<global::Com.Elnonix.Automation.Storage.FullSchedule> GetSchedulesWithGroup (string p0)
		{
			// This is the same string-to-list pattern as GetSchedulesByType, with the group string
			// as the only argument.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				global::Java.Interop.JniObjectReference __rm = _members.InstanceMethods.InvokeAbstractObjectMethod ("getSchedulesWithGroup.(Ljava/lang/String;)Ljava/util/List;", this, __args);
				return global::Android.Runtime.JavaList<global::Com.Elnonix.Automation.Storage.FullSchedule>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elnonix.automation.storage']/class[@name='AutomationDao']/method[@name='getSchedulesWithGroup' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("getSchedulesWithGroup", "(Ljava/lang/String;Ljava/lang/String;)Ljava/util/List;", "GetGetSchedulesWithGroup_Ljava_lang_String_Ljava_lang_String_Handler")]
		public override unsafe global::System.Collections.Generic.IList<global::Com.Elnonix.Automation.Storage.FullSchedule> GetSchedulesWithGroup (string p0, string p1)
		{
			// Both group-query strings become local references. Neither is released until the
			// wrapped result has been made.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewString (p0);
			IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_p0);
				__args [1] = new JniArgumentValue (native_p1);
				global::Java.Interop.JniObjectReference __rm = _members.InstanceMethods.InvokeAbstractObjectMethod ("getSchedulesWithGroup.(Ljava/lang/String;Ljava/lang/String;)Ljava/util/List;", this, __args);
				return global::Android.Runtime.JavaList<global::Com.Elnonix.Automation.Storage.FullSchedule>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elnonix.automation.storage']/class[@name='AutomationDao']/method[@name='getSchedulesWithStates' and count(parameter)=1 and parameter[1][@type='int[]']]"
		[global::Android.Runtime.Register ("getSchedulesWithStates", "([I)Ljava/util/List;", "GetGetSchedulesWithStates_arrayIHandler")]
		public override unsafe global::System.Collections.Generic.IList<global::Com.Elnonix.Automation.Storage.FullSchedule> GetSchedulesWithStates (params int[] p0)
		{
			// Copies the managed int array into a new Java int[] as a local reference. The params
			// modifier lets callers pass the states as separate values, such as
			// GetSchedulesWithStates(1, 2), which builds a two-element array.
			IntPtr native_p0 = global::Android.Runtime.JNIEnv.NewArray (p0);
			global::System.Collections.Generic.IList<global::Com.Elnonix.Automation.Storage.FullSchedule> __ret;
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				global::Java.Interop.JniObjectReference __rm = _members.InstanceMethods.InvokeAbstractObjectMethod ("getSchedulesWithStates.([I)Ljava/util/List;", this, __args);
				// The wrapped result is stored rather than returned, so the array copy-back in
				// finally runs before the method exits.
				__ret = global::Android.Runtime.JavaList<global::Com.Elnonix.Automation.Storage.FullSchedule>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// The copy-back and the delete run only when a managed array was supplied. A null
				// p0 skips both of them.
				if (p0 != null) {
					// Copies the Java array's contents back into p0, so any change Java made to it
					// shows in the caller's array. This has to happen before DeleteLocalRef,
					// because the handle is no longer valid after that.
					global::Android.Runtime.JNIEnv.CopyArray (native_p0, p0);
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				}
			}
			// Keeps the caller's array reachable through the copy-back and the cleanup.
			global::System.GC.KeepAlive (p0);
			return __ret;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elnonix.automation.storage']/class[@name='AutomationDao']/method[@name='insert' and count(parameter)=2 and parameter[1][@type='com.elnonix.automation.storage.ScheduleEntity'] and parameter[2][@type='java.util.List&lt;com.elnonix.automation.storage.TriggerEntity&gt;']]"
		[global::Android.Runtime.Register ("insert", "(Lcom/elnonix/automation/storage/ScheduleEntity;Ljava/util/List;)V", "GetInsert_Lcom_elnonix_automation_storage_ScheduleEntity_Ljava_util_List_Handler")]
		public override unsafe void Insert (global::Com.Elnonix.Automation.Storage.ScheduleEntity p0, global::System.Collections.Generic.IList<global::Com.Elnonix.Automation.Storage.TriggerEntity> p1)
		{
			// Only the trigger list is converted into a new local Java list. The schedule entity
			// passes its own handle, or null, on the next lines.
			IntPtr native_p1 = global::Android.Runtime.JavaList<global::Com.Elnonix.Automation.Storage.TriggerEntity>.ToLocalJniHandle (p1);
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : p0.Handle);
				__args [1] = new JniArgumentValue (native_p1);
				_members.InstanceMethods.InvokeAbstractVoidMethod ("insert.(Lcom/elnonix/automation/storage/ScheduleEntity;Ljava/util/List;)V", this, __args);
			} finally {
				// This finally block deletes the list reference and then keeps both arguments
				// alive. Because the KeepAlive calls are inside finally, they run even if insert
				// throws.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
				global::System.GC.KeepAlive (p0);
				global::System.GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elnonix.automation.storage']/class[@name='AutomationDao']/method[@name='update' and count(parameter)=2 and parameter[1][@type='com.elnonix.automation.storage.ScheduleEntity'] and parameter[2][@type='java.util.List&lt;com.elnonix.automation.storage.TriggerEntity&gt;']]"
		[global::Android.Runtime.Register ("update", "(Lcom/elnonix/automation/storage/ScheduleEntity;Ljava/util/List;)V", "GetUpdate_Lcom_elnonix_automation_storage_ScheduleEntity_Ljava_util_List_Handler")]
		public override unsafe void Update (global::Com.Elnonix.Automation.Storage.ScheduleEntity p0, global::System.Collections.Generic.IList<global::Com.Elnonix.Automation.Storage.TriggerEntity> p1)
		{
			// Works like Insert, but calls the Java update method. The trigger list is converted
			// to a local reference, and the entity passes its own handle.
			IntPtr native_p1 = global::Android.Runtime.JavaList<global::Com.Elnonix.Automation.Storage.TriggerEntity>.ToLocalJniHandle (p1);
			try {
				var __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((p0 == null) ? IntPtr.Zero : p0.Handle);
				__args [1] = new JniArgumentValue (native_p1);
				_members.InstanceMethods.InvokeAbstractVoidMethod ("update.(Lcom/elnonix/automation/storage/ScheduleEntity;Ljava/util/List;)V", this, __args);
			} finally {
				// This cleanup matches Insert. The list reference is deleted and both arguments
				// are held until after the call.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
				global::System.GC.KeepAlive (p0);
				global::System.GC.KeepAlive (p1);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.elnonix.automation.storage']/class[@name='AutomationDao']/method[@name='updateTriggers' and count(parameter)=1 and parameter[1][@type='java.util.List&lt;com.elnonix.automation.storage.TriggerEntity&gt;']]"
		[global::Android.Runtime.Register ("updateTriggers", "(Ljava/util/List;)V", "GetUpdateTriggers_Ljava_util_List_Handler")]
		public override unsafe void UpdateTriggers (global::System.Collections.Generic.IList<global::Com.Elnonix.Automation.Storage.TriggerEntity> p0)
		{
			// Converts the managed trigger list into a local Java list, which the finally block
			// releases.
			IntPtr native_p0 = global::Android.Runtime.JavaList<global::Com.Elnonix.Automation.Storage.TriggerEntity>.ToLocalJniHandle (p0);
			try {
				var __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_p0);
				_members.InstanceMethods.InvokeAbstractVoidMethod ("updateTriggers.(Ljava/util/List;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p0);
				// Keeps the managed list reachable until the call has finished and its Java copy
				// has been deleted.
				global::System.GC.KeepAlive (p0);
			}
		}

	}
}
