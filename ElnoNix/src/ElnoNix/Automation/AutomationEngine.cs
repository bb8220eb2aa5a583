using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace ElnoNix.Automation
{
	/// <summary>
	/// Wraps a Java class that already exists. DoNotGenerateAcw means no Java-side wrapper class is
	/// produced for it.
	/// </summary>
	[Register("com/elnonix/automation/AutomationEngine", DoNotGenerateAcw = true)]
	public class AutomationEngine : Java.Lang.Object
	{
		/// <summary>
		/// Peer lookup for this Java class. Every member key below ("name.signature") is resolved
		/// against it, so a key must match the Java method name and JNI signature exactly, or the
		/// lookup fails at run time.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers("com/elnonix/automation/AutomationEngine", typeof(AutomationEngine));

		static Delegate cb_getSchedules;
		static Delegate cb_applyEdits_Lcom_elnonix_automation_storage_FullSchedule_Lcom_elnonix_automation_ScheduleEdits_;
		static Delegate cb_cancel_Ljava_util_Collection_;
		static Delegate cb_cancelAll;
		static Delegate cb_cancelByType_Ljava_lang_String_;
		static Delegate cb_cancelGroup_Ljava_lang_String_;
		static Delegate cb_cancelGroups_Ljava_util_Collection_;
		static Delegate cb_checkPendingSchedules;
		static Delegate cb_editSchedule_Ljava_lang_String_Lcom_elnonix_automation_ScheduleEdits_;
		static Delegate cb_getSchedule_Ljava_lang_String_Ljava_lang_String_;
		static Delegate cb_getSchedules_Ljava_lang_String_Ljava_lang_String_;
		static Delegate cb_getSchedules_Ljava_util_Set_;
		static Delegate cb_getSchedulesByType_Ljava_lang_String_;
		static Delegate cb_schedule_Lcom_elnonix_automation_Schedule_;
		static Delegate cb_schedule_Ljava_util_List_;
		static Delegate cb_setPaused_Z;
		static Delegate cb_setScheduleListener_Lcom_elnonix_automation_AutomationEngine_ScheduleListener_;
		static Delegate cb_start_Lcom_elnonix_automation_AutomationDriver_;
		static Delegate cb_stop;

		/// <summary>
		/// One listener implementor is shared by all four events. The reference is weak, so the
		/// engine wrapper alone does not keep the implementor's managed side alive. The Java side
		/// holds the listener once it is registered through SetScheduleListener.
		/// </summary>
		WeakReference weak_implementor_SetScheduleListener;

		internal static IntPtr class_ref
		{
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		public override JniPeerMembers JniPeerMembers
		{
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType let the runtime tell a managed subclass apart from this
		/// exact type. This decides whether calls dispatch virtually or non-virtually.
		/// </summary>
		protected override IntPtr ThresholdClass
		{
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override Type ThresholdType
		{
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used by the runtime to wrap a Java instance that already exists. The transfer value says
		/// who owns the handle.
		/// </summary>
		protected AutomationEngine(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		static Delegate GetGetSchedulesHandler()
		{
			// The delegate is created on first use and cached in a static field. Keeping it
			// referenced stops the garbage collector from reclaiming a delegate that the runtime
			// has registered as a native callback.
			if (cb_getSchedules == null)
				cb_getSchedules = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_L(n_GetSchedules));
			return cb_getSchedules;
		}

		/// <summary>
		/// Entry point when Java calls getSchedules on an object backed by a managed subclass. It
		/// dispatches to the managed override.
		/// </summary>
		static IntPtr n_GetSchedules(IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer: the handle belongs to the JNI caller, so the wrapper must not delete
			// it.
			var engine = Java.Lang.Object.GetObject<AutomationEngine>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The result goes back to Java as a new local reference, which the JNI caller then
			// owns. A null result becomes a JNI null.
			return JNIEnv.ToLocalJniHandle(engine.Schedules);
		}

		public virtual unsafe PendingResult Schedules
		{
			[Register("getSchedules", "()Lcom/elnonix/PendingResult;", "GetGetSchedulesHandler")]
			get
			{
				var result = _members.InstanceMethods.InvokeVirtualObjectMethod("getSchedules.()Lcom/elnonix/PendingResult;", this, null);
				// TransferLocalRef: the returned local reference is owned by the wrapper from here
				// on, so it must not be deleted separately.
				return Java.Lang.Object.GetObject<PendingResult>(result.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate GetApplyEdits_Lcom_elnonix_automation_storage_FullSchedule_Lcom_elnonix_automation_ScheduleEdits_Handler()
		{
			if (cb_applyEdits_Lcom_elnonix_automation_storage_FullSchedule_Lcom_elnonix_automation_ScheduleEdits_ == null)
				cb_applyEdits_Lcom_elnonix_automation_storage_FullSchedule_Lcom_elnonix_automation_ScheduleEdits_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPLL_V(n_ApplyEdits_Lcom_elnonix_automation_storage_FullSchedule_Lcom_elnonix_automation_ScheduleEdits_));
			return cb_applyEdits_Lcom_elnonix_automation_storage_FullSchedule_Lcom_elnonix_automation_ScheduleEdits_;
		}

		static void n_ApplyEdits_Lcom_elnonix_automation_storage_FullSchedule_Lcom_elnonix_automation_ScheduleEdits_(IntPtr jnienv, IntPtr native__this, IntPtr native_entry, IntPtr native_edits)
		{
			var engine = Java.Lang.Object.GetObject<AutomationEngine>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var entry = Java.Lang.Object.GetObject<Com.Elnonix.Automation.Storage.FullSchedule>(native_entry, JniHandleOwnership.DoNotTransfer);
			var edits = Java.Lang.Object.GetObject<ScheduleEdits>(native_edits, JniHandleOwnership.DoNotTransfer);
			engine.ApplyEdits(entry, edits);
		}

		[Register("applyEdits", "(Lcom/elnonix/automation/storage/FullSchedule;Lcom/elnonix/automation/ScheduleEdits;)V", "GetApplyEdits_Lcom_elnonix_automation_storage_FullSchedule_Lcom_elnonix_automation_ScheduleEdits_Handler")]
		public virtual unsafe void ApplyEdits(Com.Elnonix.Automation.Storage.FullSchedule entry, ScheduleEdits edits)
		{
			JniArgumentValue* args = stackalloc JniArgumentValue[2];
			// A null managed argument is passed to Java as a JNI null, not as an error raised
			// here.
			args[0] = new JniArgumentValue(entry == null ? IntPtr.Zero : entry.Handle);
			args[1] = new JniArgumentValue(edits == null ? IntPtr.Zero : edits.Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod("applyEdits.(Lcom/elnonix/automation/storage/FullSchedule;Lcom/elnonix/automation/ScheduleEdits;)V", this, args);
			// Both arguments must stay reachable until the call returns. Otherwise a finalizer
			// could release their handles while Java is still reading them.
			GC.KeepAlive(entry);
			GC.KeepAlive(edits);
		}

		static Delegate GetCancel_Ljava_util_Collection_Handler()
		{
			if (cb_cancel_Ljava_util_Collection_ == null)
				cb_cancel_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_L(n_Cancel_Ljava_util_Collection_));
			return cb_cancel_Ljava_util_Collection_;
		}

		static IntPtr n_Cancel_Ljava_util_Collection_(IntPtr jnienv, IntPtr native__this, IntPtr native_ids)
		{
			var engine = Java.Lang.Object.GetObject<AutomationEngine>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var ids = JavaCollection<string>.FromJniHandle(native_ids, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle(engine.Cancel(ids));
		}

		[Register("cancel", "(Ljava/util/Collection;)Lcom/elnonix/PendingResult;", "GetCancel_Ljava_util_Collection_Handler")]
		public virtual unsafe PendingResult Cancel(ICollection<string> ids)
		{
			IntPtr native_ids = JavaCollection<string>.ToLocalJniHandle(ids);
			PendingResult pending;
			try
			{
				JniArgumentValue* args = stackalloc JniArgumentValue[1];
				args[0] = new JniArgumentValue(native_ids);
				var result = _members.InstanceMethods.InvokeVirtualObjectMethod("cancel.(Ljava/util/Collection;)Lcom/elnonix/PendingResult;", this, args);
				pending = Java.Lang.Object.GetObject<PendingResult>(result.Handle, JniHandleOwnership.TransferLocalRef);
			}
			finally
			{
				// Deleted in finally so the local reference is freed even when the Java call
				// throws. JNI local reference tables are limited, and repeated calls from a
				// long-lived native frame would otherwise fill them.
				JNIEnv.DeleteLocalRef(native_ids);
			}
			// Keeps the managed collection reachable until the Java call has returned, so it
			// cannot be collected while its converted copy is still in use.
			GC.KeepAlive(ids);
			return pending;
		}

		static Delegate GetCancelAllHandler()
		{
			if (cb_cancelAll == null)
				cb_cancelAll = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_L(n_CancelAll));
			return cb_cancelAll;
		}

		static IntPtr n_CancelAll(IntPtr jnienv, IntPtr native__this)
		{
			var engine = Java.Lang.Object.GetObject<AutomationEngine>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle(engine.CancelAll());
		}

		[Register("cancelAll", "()Lcom/elnonix/PendingResult;", "GetCancelAllHandler")]
		public virtual unsafe PendingResult CancelAll()
		{
			var result = _members.InstanceMethods.InvokeVirtualObjectMethod("cancelAll.()Lcom/elnonix/PendingResult;", this, null);
			// The PendingResult wraps the Java result and is completed on the Java side.
			return Java.Lang.Object.GetObject<PendingResult>(result.Handle, JniHandleOwnership.TransferLocalRef);
		}

		static Delegate GetCancelByType_Ljava_lang_String_Handler()
		{
			if (cb_cancelByType_Ljava_lang_String_ == null)
				cb_cancelByType_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_L(n_CancelByType_Ljava_lang_String_));
			return cb_cancelByType_Ljava_lang_String_;
		}

		static IntPtr n_CancelByType_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_type)
		{
			var engine = Java.Lang.Object.GetObject<AutomationEngine>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string type = JNIEnv.GetString(native_type, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle(engine.CancelByType(type));
		}

		[Register("cancelByType", "(Ljava/lang/String;)Lcom/elnonix/PendingResult;", "GetCancelByType_Ljava_lang_String_Handler")]
		public virtual unsafe PendingResult CancelByType(string type)
		{
			IntPtr native_type = JNIEnv.NewString(type);
			try
			{
				JniArgumentValue* args = stackalloc JniArgumentValue[1];
				args[0] = new JniArgumentValue(native_type);
				var result = _members.InstanceMethods.InvokeVirtualObjectMethod("cancelByType.(Ljava/lang/String;)Lcom/elnonix/PendingResult;", this, args);
				// The return value is wrapped before the finally block runs. Deleting the argument
				// string afterwards therefore does not affect the result.
				return Java.Lang.Object.GetObject<PendingResult>(result.Handle, JniHandleOwnership.TransferLocalRef);
			}
			finally
			{
				JNIEnv.DeleteLocalRef(native_type);
			}
		}

		static Delegate GetCancelGroup_Ljava_lang_String_Handler()
		{
			if (cb_cancelGroup_Ljava_lang_String_ == null)
				cb_cancelGroup_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_L(n_CancelGroup_Ljava_lang_String_));
			return cb_cancelGroup_Ljava_lang_String_;
		}

		static IntPtr n_CancelGroup_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_group)
		{
			var engine = Java.Lang.Object.GetObject<AutomationEngine>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string group = JNIEnv.GetString(native_group, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle(engine.CancelGroup(group));
		}

		[Register("cancelGroup", "(Ljava/lang/String;)Lcom/elnonix/PendingResult;", "GetCancelGroup_Ljava_lang_String_Handler")]
		public virtual unsafe PendingResult CancelGroup(string group)
		{
			IntPtr native_group = JNIEnv.NewString(group);
			try
			{
				JniArgumentValue* args = stackalloc JniArgumentValue[1];
				args[0] = new JniArgumentValue(native_group);
				var result = _members.InstanceMethods.InvokeVirtualObjectMethod("cancelGroup.(Ljava/lang/String;)Lcom/elnonix/PendingResult;", this, args);
				return Java.Lang.Object.GetObject<PendingResult>(result.Handle, JniHandleOwnership.TransferLocalRef);
			}
			finally
			{
				JNIEnv.DeleteLocalRef(native_group);
			}
		}

		static Delegate GetCancelGroups_Ljava_util_Collection_Handler()
		{
			if (cb_cancelGroups_Ljava_util_Collection_ == null)
				cb_cancelGroups_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_L(n_CancelGroups_Ljava_util_Collection_));
			return cb_cancelGroups_Ljava_util_Collection_;
		}

		static IntPtr n_CancelGroups_Ljava_util_Collection_(IntPtr jnienv, IntPtr native__this, IntPtr native_groups)
		{
			var engine = Java.Lang.Object.GetObject<AutomationEngine>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var groups = JavaCollection<string>.FromJniHandle(native_groups, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle(engine.CancelGroups(groups));
		}

		[Register("cancelGroups", "(Ljava/util/Collection;)Lcom/elnonix/PendingResult;", "GetCancelGroups_Ljava_util_Collection_Handler")]
		public virtual unsafe PendingResult CancelGroups(ICollection<string> groups)
		{
			IntPtr native_groups = JavaCollection<string>.ToLocalJniHandle(groups);
			PendingResult pending;
			try
			{
				JniArgumentValue* args = stackalloc JniArgumentValue[1];
				args[0] = new JniArgumentValue(native_groups);
				var result = _members.InstanceMethods.InvokeVirtualObjectMethod("cancelGroups.(Ljava/util/Collection;)Lcom/elnonix/PendingResult;", this, args);
				pending = Java.Lang.Object.GetObject<PendingResult>(result.Handle, JniHandleOwnership.TransferLocalRef);
			}
			finally
			{
				JNIEnv.DeleteLocalRef(native_groups);
			}
			GC.KeepAlive(groups);
			return pending;
		}

		static Delegate GetCheckPendingSchedulesHandler()
		{
			if (cb_checkPendingSchedules == null)
				cb_checkPendingSchedules = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_V(n_CheckPendingSchedules));
			return cb_checkPendingSchedules;
		}

		static void n_CheckPendingSchedules(IntPtr jnienv, IntPtr native__this)
		{
			var engine = Java.Lang.Object.GetObject<AutomationEngine>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			engine.CheckPendingSchedules();
		}

		[Register("checkPendingSchedules", "()V", "GetCheckPendingSchedulesHandler")]
		public virtual unsafe void CheckPendingSchedules()
		{
			// A void call with no arguments, so there is no handle lifetime to guard.
			_members.InstanceMethods.InvokeVirtualVoidMethod("checkPendingSchedules.()V", this, null);
		}

		static Delegate GetEditSchedule_Ljava_lang_String_Lcom_elnonix_automation_ScheduleEdits_Handler()
		{
			if (cb_editSchedule_Ljava_lang_String_Lcom_elnonix_automation_ScheduleEdits_ == null)
				cb_editSchedule_Ljava_lang_String_Lcom_elnonix_automation_ScheduleEdits_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPLL_L(n_EditSchedule_Ljava_lang_String_Lcom_elnonix_automation_ScheduleEdits_));
			return cb_editSchedule_Ljava_lang_String_Lcom_elnonix_automation_ScheduleEdits_;
		}

		static IntPtr n_EditSchedule_Ljava_lang_String_Lcom_elnonix_automation_ScheduleEdits_(IntPtr jnienv, IntPtr native__this, IntPtr native_scheduleId, IntPtr native_edits)
		{
			var engine = Java.Lang.Object.GetObject<AutomationEngine>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string scheduleId = JNIEnv.GetString(native_scheduleId, JniHandleOwnership.DoNotTransfer);
			var edits = Java.Lang.Object.GetObject<ScheduleEdits>(native_edits, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle(engine.EditSchedule(scheduleId, edits));
		}

		[Register("editSchedule", "(Ljava/lang/String;Lcom/elnonix/automation/ScheduleEdits;)Lcom/elnonix/PendingResult;", "GetEditSchedule_Ljava_lang_String_Lcom_elnonix_automation_ScheduleEdits_Handler")]
		public virtual unsafe PendingResult EditSchedule(string scheduleId, ScheduleEdits edits)
		{
			IntPtr native_scheduleId = JNIEnv.NewString(scheduleId);
			PendingResult pending;
			try
			{
				JniArgumentValue* args = stackalloc JniArgumentValue[2];
				args[0] = new JniArgumentValue(native_scheduleId);
				args[1] = new JniArgumentValue(edits == null ? IntPtr.Zero : edits.Handle);
				var result = _members.InstanceMethods.InvokeVirtualObjectMethod("editSchedule.(Ljava/lang/String;Lcom/elnonix/automation/ScheduleEdits;)Lcom/elnonix/PendingResult;", this, args);
				pending = Java.Lang.Object.GetObject<PendingResult>(result.Handle, JniHandleOwnership.TransferLocalRef);
			}
			finally
			{
				JNIEnv.DeleteLocalRef(native_scheduleId);
			}
			GC.KeepAlive(edits);
			return pending;
		}

		static Delegate GetGetSchedule_Ljava_lang_String_Ljava_lang_String_Handler()
		{
			if (cb_getSchedule_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_getSchedule_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPLL_L(n_GetSchedule_Ljava_lang_String_Ljava_lang_String_));
			return cb_getSchedule_Ljava_lang_String_Ljava_lang_String_;
		}

		static IntPtr n_GetSchedule_Ljava_lang_String_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_scheduleId, IntPtr native_type)
		{
			var engine = Java.Lang.Object.GetObject<AutomationEngine>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string scheduleId = JNIEnv.GetString(native_scheduleId, JniHandleOwnership.DoNotTransfer);
			string type = JNIEnv.GetString(native_type, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle(engine.GetSchedule(scheduleId, type));
		}

		[Register("getSchedule", "(Ljava/lang/String;Ljava/lang/String;)Lcom/elnonix/PendingResult;", "GetGetSchedule_Ljava_lang_String_Ljava_lang_String_Handler")]
		[JavaTypeParameters(new string[] { "T extends com.elnonix.automation.ScheduleData" })]
		public virtual unsafe PendingResult GetSchedule(string scheduleId, string type)
		{
			IntPtr native_scheduleId = JNIEnv.NewString(scheduleId);
			IntPtr native_type = JNIEnv.NewString(type);
			try
			{
				JniArgumentValue* args = stackalloc JniArgumentValue[2];
				args[0] = new JniArgumentValue(native_scheduleId);
				args[1] = new JniArgumentValue(native_type);
				var result = _members.InstanceMethods.InvokeVirtualObjectMethod("getSchedule.(Ljava/lang/String;Ljava/lang/String;)Lcom/elnonix/PendingResult;", this, args);
				return Java.Lang.Object.GetObject<PendingResult>(result.Handle, JniHandleOwnership.TransferLocalRef);
			}
			finally
			{
				// Both argument strings are local references and are released whether or not the
				// call succeeds.
				JNIEnv.DeleteLocalRef(native_scheduleId);
				JNIEnv.DeleteLocalRef(native_type);
			}
		}

		static Delegate GetGetSchedules_Ljava_lang_String_Ljava_lang_String_Handler()
		{
			if (cb_getSchedules_Ljava_lang_String_Ljava_lang_String_ == null)
				cb_getSchedules_Ljava_lang_String_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPLL_L(n_GetSchedules_Ljava_lang_String_Ljava_lang_String_));
			return cb_getSchedules_Ljava_lang_String_Ljava_lang_String_;
		}

		static IntPtr n_GetSchedules_Ljava_lang_String_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_group, IntPtr native_type)
		{
			var engine = Java.Lang.Object.GetObject<AutomationEngine>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string group = JNIEnv.GetString(native_group, JniHandleOwnership.DoNotTransfer);
			string type = JNIEnv.GetString(native_type, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle(engine.GetSchedules(group, type));
		}

		[Register("getSchedules", "(Ljava/lang/String;Ljava/lang/String;)Lcom/elnonix/PendingResult;", "GetGetSchedules_Ljava_lang_String_Ljava_lang_String_Handler")]
		[JavaTypeParameters(new string[] { "T extends com.elnonix.automation.ScheduleData" })]
		public virtual unsafe PendingResult GetSchedules(string group, string type)
		{
			IntPtr native_group = JNIEnv.NewString(group);
			IntPtr native_type = JNIEnv.NewString(type);
			try
			{
				JniArgumentValue* args = stackalloc JniArgumentValue[2];
				args[0] = new JniArgumentValue(native_group);
				args[1] = new JniArgumentValue(native_type);
				var result = _members.InstanceMethods.InvokeVirtualObjectMethod("getSchedules.(Ljava/lang/String;Ljava/lang/String;)Lcom/elnonix/PendingResult;", this, args);
				return Java.Lang.Object.GetObject<PendingResult>(result.Handle, JniHandleOwnership.TransferLocalRef);
			}
			finally
			{
				JNIEnv.DeleteLocalRef(native_group);
				JNIEnv.DeleteLocalRef(native_type);
			}
		}

		static Delegate GetGetSchedules_Ljava_util_Set_Handler()
		{
			if (cb_getSchedules_Ljava_util_Set_ == null)
				cb_getSchedules_Ljava_util_Set_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_L(n_GetSchedules_Ljava_util_Set_));
			return cb_getSchedules_Ljava_util_Set_;
		}

		static IntPtr n_GetSchedules_Ljava_util_Set_(IntPtr jnienv, IntPtr native__this, IntPtr native_scheduleIds)
		{
			var engine = Java.Lang.Object.GetObject<AutomationEngine>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The incoming Java set is wrapped as an ICollection for the managed override.
			ICollection<string> scheduleIds = JavaSet<string>.FromJniHandle(native_scheduleIds, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle(engine.GetSchedules(scheduleIds));
		}

		[Register("getSchedules", "(Ljava/util/Set;)Lcom/elnonix/PendingResult;", "GetGetSchedules_Ljava_util_Set_Handler")]
		public virtual unsafe PendingResult GetSchedules(ICollection<string> scheduleIds)
		{
			// The managed collection is handed to Java as a java.util.Set, matching the
			// (Ljava/util/Set;) signature in the member key.
			IntPtr native_scheduleIds = JavaSet<string>.ToLocalJniHandle(scheduleIds);
			PendingResult pending;
			try
			{
				JniArgumentValue* args = stackalloc JniArgumentValue[1];
				args[0] = new JniArgumentValue(native_scheduleIds);
				var result = _members.InstanceMethods.InvokeVirtualObjectMethod("getSchedules.(Ljava/util/Set;)Lcom/elnonix/PendingResult;", this, args);
				pending = Java.Lang.Object.GetObject<PendingResult>(result.Handle, JniHandleOwnership.TransferLocalRef);
			}
			finally
			{
				JNIEnv.DeleteLocalRef(native_scheduleIds);
			}
			GC.KeepAlive(scheduleIds);
			return pending;
		}

		static Delegate GetGetSchedulesByType_Ljava_lang_String_Handler()
		{
			if (cb_getSchedulesByType_Ljava_lang_String_ == null)
				cb_getSchedulesByType_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_L(n_GetSchedulesByType_Ljava_lang_String_));
			return cb_getSchedulesByType_Ljava_lang_String_;
		}

		static IntPtr n_GetSchedulesByType_Ljava_lang_String_(IntPtr jnienv, IntPtr native__this, IntPtr native_type)
		{
			var engine = Java.Lang.Object.GetObject<AutomationEngine>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			string type = JNIEnv.GetString(native_type, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle(engine.GetSchedulesByType(type));
		}

		[Register("getSchedulesByType", "(Ljava/lang/String;)Lcom/elnonix/PendingResult;", "GetGetSchedulesByType_Ljava_lang_String_Handler")]
		[JavaTypeParameters(new string[] { "T extends com.elnonix.automation.ScheduleData" })]
		public virtual unsafe PendingResult GetSchedulesByType(string type)
		{
			IntPtr native_type = JNIEnv.NewString(type);
			try
			{
				JniArgumentValue* args = stackalloc JniArgumentValue[1];
				args[0] = new JniArgumentValue(native_type);
				var result = _members.InstanceMethods.InvokeVirtualObjectMethod("getSchedulesByType.(Ljava/lang/String;)Lcom/elnonix/PendingResult;", this, args);
				return Java.Lang.Object.GetObject<PendingResult>(result.Handle, JniHandleOwnership.TransferLocalRef);
			}
			finally
			{
				JNIEnv.DeleteLocalRef(native_type);
			}
		}

		static Delegate GetSchedule_Lcom_elnonix_automation_Schedule_Handler()
		{
			if (cb_schedule_Lcom_elnonix_automation_Schedule_ == null)
				cb_schedule_Lcom_elnonix_automation_Schedule_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_L(n_Schedule_Lcom_elnonix_automation_Schedule_));
			return cb_schedule_Lcom_elnonix_automation_Schedule_;
		}

		static IntPtr n_Schedule_Lcom_elnonix_automation_Schedule_(IntPtr jnienv, IntPtr native__this, IntPtr native_schedule)
		{
			var engine = Java.Lang.Object.GetObject<AutomationEngine>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var schedule = Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule>(native_schedule, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle(engine.Schedule(schedule));
		}

		[Register("schedule", "(Lcom/elnonix/automation/Schedule;)Lcom/elnonix/PendingResult;", "GetSchedule_Lcom_elnonix_automation_Schedule_Handler")]
		public virtual unsafe PendingResult Schedule(global::ElnoNix.Automation.Schedule schedule)
		{
			JniArgumentValue* args = stackalloc JniArgumentValue[1];
			// A null schedule is sent to Java as a JNI null.
			args[0] = new JniArgumentValue(schedule == null ? IntPtr.Zero : schedule.Handle);
			var result = _members.InstanceMethods.InvokeVirtualObjectMethod("schedule.(Lcom/elnonix/automation/Schedule;)Lcom/elnonix/PendingResult;", this, args);
			var pending = Java.Lang.Object.GetObject<PendingResult>(result.Handle, JniHandleOwnership.TransferLocalRef);
			// Read after the call, so the schedule's handle stays valid for the whole Java
			// invocation.
			GC.KeepAlive(schedule);
			return pending;
		}

		static Delegate GetSchedule_Ljava_util_List_Handler()
		{
			if (cb_schedule_Ljava_util_List_ == null)
				cb_schedule_Ljava_util_List_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_L(n_Schedule_Ljava_util_List_));
			return cb_schedule_Ljava_util_List_;
		}

		static IntPtr n_Schedule_Ljava_util_List_(IntPtr jnienv, IntPtr native__this, IntPtr native_schedules)
		{
			var engine = Java.Lang.Object.GetObject<AutomationEngine>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The incoming Java list is wrapped as an IList for the managed override.
			var schedules = JavaList<global::ElnoNix.Automation.Schedule>.FromJniHandle(native_schedules, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle(engine.Schedule(schedules));
		}

		[Register("schedule", "(Ljava/util/List;)Lcom/elnonix/PendingResult;", "GetSchedule_Ljava_util_List_Handler")]
		public virtual unsafe PendingResult Schedule(IList<global::ElnoNix.Automation.Schedule> schedules)
		{
			IntPtr native_schedules = JavaList<global::ElnoNix.Automation.Schedule>.ToLocalJniHandle(schedules);
			PendingResult pending;
			try
			{
				JniArgumentValue* args = stackalloc JniArgumentValue[1];
				args[0] = new JniArgumentValue(native_schedules);
				var result = _members.InstanceMethods.InvokeVirtualObjectMethod("schedule.(Ljava/util/List;)Lcom/elnonix/PendingResult;", this, args);
				pending = Java.Lang.Object.GetObject<PendingResult>(result.Handle, JniHandleOwnership.TransferLocalRef);
			}
			finally
			{
				JNIEnv.DeleteLocalRef(native_schedules);
			}
			GC.KeepAlive(schedules);
			return pending;
		}

		static Delegate GetSetPaused_ZHandler()
		{
			if (cb_setPaused_Z == null)
				cb_setPaused_Z = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPZ_V(n_SetPaused_Z));
			return cb_setPaused_Z;
		}

		static void n_SetPaused_Z(IntPtr jnienv, IntPtr native__this, bool isPaused)
		{
			var engine = Java.Lang.Object.GetObject<AutomationEngine>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			engine.SetPaused(isPaused);
		}

		[Register("setPaused", "(Z)V", "GetSetPaused_ZHandler")]
		public virtual unsafe void SetPaused(bool isPaused)
		{
			JniArgumentValue* args = stackalloc JniArgumentValue[1];
			// The managed bool is passed as a JNI boolean, the Z in the signature.
			args[0] = new JniArgumentValue(isPaused);
			_members.InstanceMethods.InvokeVirtualVoidMethod("setPaused.(Z)V", this, args);
		}

		static Delegate GetSetScheduleListener_Lcom_elnonix_automation_AutomationEngine_ScheduleListener_Handler()
		{
			if (cb_setScheduleListener_Lcom_elnonix_automation_AutomationEngine_ScheduleListener_ == null)
				cb_setScheduleListener_Lcom_elnonix_automation_AutomationEngine_ScheduleListener_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_V(n_SetScheduleListener_Lcom_elnonix_automation_AutomationEngine_ScheduleListener_));
			return cb_setScheduleListener_Lcom_elnonix_automation_AutomationEngine_ScheduleListener_;
		}

		static void n_SetScheduleListener_Lcom_elnonix_automation_AutomationEngine_ScheduleListener_(IntPtr jnienv, IntPtr native__this, IntPtr native_scheduleListener)
		{
			var engine = Java.Lang.Object.GetObject<AutomationEngine>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The listener handle is resolved to a managed peer, or to an invoker when the
			// listener is a plain Java object.
			var scheduleListener = Java.Lang.Object.GetObject<IScheduleListener>(native_scheduleListener, JniHandleOwnership.DoNotTransfer);
			engine.SetScheduleListener(scheduleListener);
		}

		[Register("setScheduleListener", "(Lcom/elnonix/automation/AutomationEngine$ScheduleListener;)V", "GetSetScheduleListener_Lcom_elnonix_automation_AutomationEngine_ScheduleListener_Handler")]
		public virtual unsafe void SetScheduleListener(IScheduleListener scheduleListener)
		{
			JniArgumentValue* args = stackalloc JniArgumentValue[1];
			// The listener is cast to Java.Lang.Object to reach its handle. Any non-null
			// implementation must therefore be a Java-backed object.
			args[0] = new JniArgumentValue(scheduleListener == null ? IntPtr.Zero : ((Java.Lang.Object)scheduleListener).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod("setScheduleListener.(Lcom/elnonix/automation/AutomationEngine$ScheduleListener;)V", this, args);
			// Java keeps its own reference to a registered listener. This call only guards the
			// handle during the call itself.
			GC.KeepAlive(scheduleListener);
		}

		static Delegate GetStart_Lcom_elnonix_automation_AutomationDriver_Handler()
		{
			if (cb_start_Lcom_elnonix_automation_AutomationDriver_ == null)
				cb_start_Lcom_elnonix_automation_AutomationDriver_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_V(n_Start_Lcom_elnonix_automation_AutomationDriver_));
			return cb_start_Lcom_elnonix_automation_AutomationDriver_;
		}

		static void n_Start_Lcom_elnonix_automation_AutomationDriver_(IntPtr jnienv, IntPtr native__this, IntPtr native_driver)
		{
			var engine = Java.Lang.Object.GetObject<AutomationEngine>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			var driver = Java.Lang.Object.GetObject<IAutomationDriver>(native_driver, JniHandleOwnership.DoNotTransfer);
			engine.Start(driver);
		}

		[Register("start", "(Lcom/elnonix/automation/AutomationDriver;)V", "GetStart_Lcom_elnonix_automation_AutomationDriver_Handler")]
		public virtual unsafe void Start(IAutomationDriver driver)
		{
			JniArgumentValue* args = stackalloc JniArgumentValue[1];
			// Like the listener, a non-null driver must be a Java.Lang.Object to supply a handle.
			args[0] = new JniArgumentValue(driver == null ? IntPtr.Zero : ((Java.Lang.Object)driver).Handle);
			_members.InstanceMethods.InvokeVirtualVoidMethod("start.(Lcom/elnonix/automation/AutomationDriver;)V", this, args);
			GC.KeepAlive(driver);
		}

		static Delegate GetStopHandler()
		{
			if (cb_stop == null)
				cb_stop = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_V(n_Stop));
			return cb_stop;
		}

		static void n_Stop(IntPtr jnienv, IntPtr native__this)
		{
			var engine = Java.Lang.Object.GetObject<AutomationEngine>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			engine.Stop();
		}

		[Register("stop", "()V", "GetStopHandler")]
		public virtual unsafe void Stop()
		{
			// Stops the engine on the Java side. The managed wrapper and any registered listener
			// stay as they are.
			_members.InstanceMethods.InvokeVirtualVoidMethod("stop.()V", this, null);
		}

		public event EventHandler<NewScheduleEventArgs> NewSchedule
		{
			add
			{
				// The first handler added for any of the four events creates the implementor and
				// registers it with SetScheduleListener. Later additions reuse the same
				// implementor and only append to its delegate.
				EventHelper.AddEventHandler<IScheduleListener, IScheduleListenerImplementor>(
					ref weak_implementor_SetScheduleListener,
					__CreateIScheduleListenerImplementor,
					SetScheduleListener,
					__h => __h.OnNewScheduleHandler += value);
			}
			remove
			{
				// Removing a handler unregisters the Java listener, by passing null, only when
				// __IsEmpty reports that all four delegates are empty. Removing one event's last
				// handler leaves the other events working.
				EventHelper.RemoveEventHandler<IScheduleListener, IScheduleListenerImplementor>(
					ref weak_implementor_SetScheduleListener,
					IScheduleListenerImplementor.__IsEmpty,
					__v => SetScheduleListener(null),
					__h => __h.OnNewScheduleHandler -= value);
			}
		}

		public event EventHandler<ScheduleCancelledEventArgs> ScheduleCancelled
		{
			add
			{
				EventHelper.AddEventHandler<IScheduleListener, IScheduleListenerImplementor>(
					ref weak_implementor_SetScheduleListener,
					__CreateIScheduleListenerImplementor,
					SetScheduleListener,
					__h => __h.OnScheduleCancelledHandler += value);
			}
			remove
			{
				EventHelper.RemoveEventHandler<IScheduleListener, IScheduleListenerImplementor>(
					ref weak_implementor_SetScheduleListener,
					IScheduleListenerImplementor.__IsEmpty,
					__v => SetScheduleListener(null),
					__h => __h.OnScheduleCancelledHandler -= value);
			}
		}

		public event EventHandler<ScheduleExpiredEventArgs> ScheduleExpired
		{
			add
			{
				EventHelper.AddEventHandler<IScheduleListener, IScheduleListenerImplementor>(
					ref weak_implementor_SetScheduleListener,
					__CreateIScheduleListenerImplementor,
					SetScheduleListener,
					__h => __h.OnScheduleExpiredHandler += value);
			}
			remove
			{
				EventHelper.RemoveEventHandler<IScheduleListener, IScheduleListenerImplementor>(
					ref weak_implementor_SetScheduleListener,
					IScheduleListenerImplementor.__IsEmpty,
					__v => SetScheduleListener(null),
					__h => __h.OnScheduleExpiredHandler -= value);
			}
		}

		public event EventHandler<ScheduleLimitReachedEventArgs> ScheduleLimitReached
		{
			add
			{
				EventHelper.AddEventHandler<IScheduleListener, IScheduleListenerImplementor>(
					ref weak_implementor_SetScheduleListener,
					__CreateIScheduleListenerImplementor,
					SetScheduleListener,
					__h => __h.OnScheduleLimitReachedHandler += value);
			}
			remove
			{
				EventHelper.RemoveEventHandler<IScheduleListener, IScheduleListenerImplementor>(
					ref weak_implementor_SetScheduleListener,
					IScheduleListenerImplementor.__IsEmpty,
					__v => SetScheduleListener(null),
					__h => __h.OnScheduleLimitReachedHandler -= value);
			}
		}

		/// <summary>
		/// Factory passed to EventHelper. It runs only when no live implementor exists yet.
		/// </summary>
		IScheduleListenerImplementor __CreateIScheduleListenerImplementor()
		{
			return new IScheduleListenerImplementor(this);
		}

		/// <summary>
		/// The third Register argument names the invoker used to wrap Java objects that implement
		/// this interface but have no managed peer.
		/// </summary>
		[Register("com/elnonix/automation/AutomationEngine$ScheduleListener", "", "ElnoNix.Automation.AutomationEngine/IScheduleListenerInvoker")]
		public interface IScheduleListener : IJavaObject, IDisposable, IJavaPeerable
		{
			[Register("onNewSchedule", "(Lcom/elnonix/automation/Schedule;)V", "GetOnNewSchedule_Lcom_elnonix_automation_Schedule_Handler:ElnoNix.Automation.AutomationEngine/IScheduleListenerInvoker, ElnoNix")]
			void OnNewSchedule(global::ElnoNix.Automation.Schedule p0);

			[Register("onScheduleCancelled", "(Lcom/elnonix/automation/Schedule;)V", "GetOnScheduleCancelled_Lcom_elnonix_automation_Schedule_Handler:ElnoNix.Automation.AutomationEngine/IScheduleListenerInvoker, ElnoNix")]
			void OnScheduleCancelled(global::ElnoNix.Automation.Schedule p0);

			[Register("onScheduleExpired", "(Lcom/elnonix/automation/Schedule;)V", "GetOnScheduleExpired_Lcom_elnonix_automation_Schedule_Handler:ElnoNix.Automation.AutomationEngine/IScheduleListenerInvoker, ElnoNix")]
			void OnScheduleExpired(global::ElnoNix.Automation.Schedule p0);

			[Register("onScheduleLimitReached", "(Lcom/elnonix/automation/Schedule;)V", "GetOnScheduleLimitReached_Lcom_elnonix_automation_Schedule_Handler:ElnoNix.Automation.AutomationEngine/IScheduleListenerInvoker, ElnoNix")]
			void OnScheduleLimitReached(global::ElnoNix.Automation.Schedule p0);
		}

		/// <summary>
		/// Wraps listener objects that live in Java, so managed code can call them through
		/// IScheduleListener.
		/// </summary>
		[Register("com/elnonix/automation/AutomationEngine$ScheduleListener", DoNotGenerateAcw = true)]
		internal class IScheduleListenerInvoker : Java.Lang.Object, IScheduleListener
		{
			static readonly JniPeerMembers _members = new XAPeerMembers("com/elnonix/automation/AutomationEngine$ScheduleListener", typeof(IScheduleListenerInvoker));

			IntPtr class_ref;

			static Delegate cb_onNewSchedule_Lcom_elnonix_automation_Schedule_;
			IntPtr id_onNewSchedule_Lcom_elnonix_automation_Schedule_;
			static Delegate cb_onScheduleCancelled_Lcom_elnonix_automation_Schedule_;
			IntPtr id_onScheduleCancelled_Lcom_elnonix_automation_Schedule_;
			static Delegate cb_onScheduleExpired_Lcom_elnonix_automation_Schedule_;
			IntPtr id_onScheduleExpired_Lcom_elnonix_automation_Schedule_;
			static Delegate cb_onScheduleLimitReached_Lcom_elnonix_automation_Schedule_;
			IntPtr id_onScheduleLimitReached_Lcom_elnonix_automation_Schedule_;

			static IntPtr java_class_ref
			{
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			public override JniPeerMembers JniPeerMembers
			{
				get { return _members; }
			}

			protected override IntPtr ThresholdClass
			{
				// The per-instance class reference, not the interface's class, because method IDs
				// are resolved against the concrete class.
				get { return class_ref; }
			}

			protected override Type ThresholdType
			{
				get { return _members.ManagedPeerType; }
			}

			public static IScheduleListener GetObject(IntPtr handle, JniHandleOwnership transfer)
			{
				return Java.Lang.Object.GetObject<IScheduleListener>(handle, transfer);
			}

			/// <summary>
			/// Runs before the base constructor takes ownership of the handle. A handle whose
			/// object does not implement the Java listener interface is rejected with
			/// InvalidCastException instead of being wrapped.
			/// </summary>
			static IntPtr Validate(IntPtr handle)
			{
				if (!JNIEnv.IsInstanceOf(handle, java_class_ref))
					throw new InvalidCastException(string.Format("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance(handle), "com.elnonix.automation.AutomationEngine.ScheduleListener"));
				return handle;
			}

			protected override void Dispose(bool disposing)
			{
				// Frees the global class reference created in the constructor. It is zeroed so a
				// second Dispose does not delete it twice. This happens before base.Dispose
				// releases the instance handle.
				if (class_ref != IntPtr.Zero)
					JNIEnv.DeleteGlobalRef(class_ref);
				class_ref = IntPtr.Zero;
				base.Dispose(disposing);
			}

			public IScheduleListenerInvoker(IntPtr handle, JniHandleOwnership transfer) : base(Validate(handle), transfer)
			{
				// The class is taken from the actual object rather than the interface, so the
				// method IDs below resolve on the implementing class. It is promoted to a global
				// reference because the local one is invalid once this native frame returns.
				IntPtr local_ref = JNIEnv.GetObjectClass(Handle);
				class_ref = JNIEnv.NewGlobalRef(local_ref);
				// The local reference is no longer needed once the global one exists.
				JNIEnv.DeleteLocalRef(local_ref);
			}

			static Delegate GetOnNewSchedule_Lcom_elnonix_automation_Schedule_Handler()
			{
				if (cb_onNewSchedule_Lcom_elnonix_automation_Schedule_ == null)
					cb_onNewSchedule_Lcom_elnonix_automation_Schedule_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_V(n_OnNewSchedule_Lcom_elnonix_automation_Schedule_));
				return cb_onNewSchedule_Lcom_elnonix_automation_Schedule_;
			}

			/// <summary>
			/// Entry point when Java calls onNewSchedule on a listener backed by managed code.
			/// </summary>
			static void n_OnNewSchedule_Lcom_elnonix_automation_Schedule_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				var listener = Java.Lang.Object.GetObject<IScheduleListener>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var p0 = Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule>(native_p0, JniHandleOwnership.DoNotTransfer);
				listener.OnNewSchedule(p0);
			}

			public unsafe void OnNewSchedule(global::ElnoNix.Automation.Schedule p0)
			{
				// The method ID is looked up once per invoker instance and cached. It is only
				// valid together with class_ref, which this instance holds.
				if (id_onNewSchedule_Lcom_elnonix_automation_Schedule_ == IntPtr.Zero)
					id_onNewSchedule_Lcom_elnonix_automation_Schedule_ = JNIEnv.GetMethodID(class_ref, "onNewSchedule", "(Lcom/elnonix/automation/Schedule;)V");
				JValue* args = stackalloc JValue[1];
				// A null schedule is forwarded to Java as a JNI null.
				args[0] = new JValue(p0 == null ? IntPtr.Zero : p0.Handle);
				JNIEnv.CallVoidMethod(Handle, id_onNewSchedule_Lcom_elnonix_automation_Schedule_, args);
			}

			static Delegate GetOnScheduleCancelled_Lcom_elnonix_automation_Schedule_Handler()
			{
				if (cb_onScheduleCancelled_Lcom_elnonix_automation_Schedule_ == null)
					cb_onScheduleCancelled_Lcom_elnonix_automation_Schedule_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_V(n_OnScheduleCancelled_Lcom_elnonix_automation_Schedule_));
				return cb_onScheduleCancelled_Lcom_elnonix_automation_Schedule_;
			}

			static void n_OnScheduleCancelled_Lcom_elnonix_automation_Schedule_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				var listener = Java.Lang.Object.GetObject<IScheduleListener>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var p0 = Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule>(native_p0, JniHandleOwnership.DoNotTransfer);
				listener.OnScheduleCancelled(p0);
			}

			public unsafe void OnScheduleCancelled(global::ElnoNix.Automation.Schedule p0)
			{
				if (id_onScheduleCancelled_Lcom_elnonix_automation_Schedule_ == IntPtr.Zero)
					id_onScheduleCancelled_Lcom_elnonix_automation_Schedule_ = JNIEnv.GetMethodID(class_ref, "onScheduleCancelled", "(Lcom/elnonix/automation/Schedule;)V");
				JValue* args = stackalloc JValue[1];
				args[0] = new JValue(p0 == null ? IntPtr.Zero : p0.Handle);
				JNIEnv.CallVoidMethod(Handle, id_onScheduleCancelled_Lcom_elnonix_automation_Schedule_, args);
			}

			static Delegate GetOnScheduleExpired_Lcom_elnonix_automation_Schedule_Handler()
			{
				if (cb_onScheduleExpired_Lcom_elnonix_automation_Schedule_ == null)
					cb_onScheduleExpired_Lcom_elnonix_automation_Schedule_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_V(n_OnScheduleExpired_Lcom_elnonix_automation_Schedule_));
				return cb_onScheduleExpired_Lcom_elnonix_automation_Schedule_;
			}

			static void n_OnScheduleExpired_Lcom_elnonix_automation_Schedule_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				var listener = Java.Lang.Object.GetObject<IScheduleListener>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var p0 = Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule>(native_p0, JniHandleOwnership.DoNotTransfer);
				listener.OnScheduleExpired(p0);
			}

			public unsafe void OnScheduleExpired(global::ElnoNix.Automation.Schedule p0)
			{
				if (id_onScheduleExpired_Lcom_elnonix_automation_Schedule_ == IntPtr.Zero)
					id_onScheduleExpired_Lcom_elnonix_automation_Schedule_ = JNIEnv.GetMethodID(class_ref, "onScheduleExpired", "(Lcom/elnonix/automation/Schedule;)V");
				JValue* args = stackalloc JValue[1];
				args[0] = new JValue(p0 == null ? IntPtr.Zero : p0.Handle);
				JNIEnv.CallVoidMethod(Handle, id_onScheduleExpired_Lcom_elnonix_automation_Schedule_, args);
			}

			static Delegate GetOnScheduleLimitReached_Lcom_elnonix_automation_Schedule_Handler()
			{
				if (cb_onScheduleLimitReached_Lcom_elnonix_automation_Schedule_ == null)
					cb_onScheduleLimitReached_Lcom_elnonix_automation_Schedule_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_V(n_OnScheduleLimitReached_Lcom_elnonix_automation_Schedule_));
				return cb_onScheduleLimitReached_Lcom_elnonix_automation_Schedule_;
			}

			static void n_OnScheduleLimitReached_Lcom_elnonix_automation_Schedule_(IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
			{
				var listener = Java.Lang.Object.GetObject<IScheduleListener>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
				var p0 = Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule>(native_p0, JniHandleOwnership.DoNotTransfer);
				listener.OnScheduleLimitReached(p0);
			}

			public unsafe void OnScheduleLimitReached(global::ElnoNix.Automation.Schedule p0)
			{
				if (id_onScheduleLimitReached_Lcom_elnonix_automation_Schedule_ == IntPtr.Zero)
					id_onScheduleLimitReached_Lcom_elnonix_automation_Schedule_ = JNIEnv.GetMethodID(class_ref, "onScheduleLimitReached", "(Lcom/elnonix/automation/Schedule;)V");
				JValue* args = stackalloc JValue[1];
				args[0] = new JValue(p0 == null ? IntPtr.Zero : p0.Handle);
				JNIEnv.CallVoidMethod(Handle, id_onScheduleLimitReached_Lcom_elnonix_automation_Schedule_, args);
			}
		}

		/// <summary>
		/// Carries the schedule passed by the Java callback. P0 can be null if Java passed null.
		/// </summary>
		public class NewScheduleEventArgs : EventArgs
		{
			global::ElnoNix.Automation.Schedule p0;

			public NewScheduleEventArgs(global::ElnoNix.Automation.Schedule p0)
			{
				this.p0 = p0;
			}

			public global::ElnoNix.Automation.Schedule P0
			{
				get { return p0; }
			}
		}

		public class ScheduleCancelledEventArgs : EventArgs
		{
			global::ElnoNix.Automation.Schedule p0;

			public ScheduleCancelledEventArgs(global::ElnoNix.Automation.Schedule p0)
			{
				this.p0 = p0;
			}

			public global::ElnoNix.Automation.Schedule P0
			{
				get { return p0; }
			}
		}

		public class ScheduleExpiredEventArgs : EventArgs
		{
			global::ElnoNix.Automation.Schedule p0;

			public ScheduleExpiredEventArgs(global::ElnoNix.Automation.Schedule p0)
			{
				this.p0 = p0;
			}

			public global::ElnoNix.Automation.Schedule P0
			{
				get { return p0; }
			}
		}

		public class ScheduleLimitReachedEventArgs : EventArgs
		{
			global::ElnoNix.Automation.Schedule p0;

			public ScheduleLimitReachedEventArgs(global::ElnoNix.Automation.Schedule p0)
			{
				this.p0 = p0;
			}

			public global::ElnoNix.Automation.Schedule P0
			{
				get { return p0; }
			}
		}

		/// <summary>
		/// The Register name is the Java class that forwards the listener callbacks into this
		/// managed object.
		/// </summary>
		[Register("mono/com/elnonix/automation/AutomationEngine_ScheduleListenerImplementor")]
		internal sealed class IScheduleListenerImplementor : Java.Lang.Object, IScheduleListener
		{
			/// <summary>
			/// Stored as object so the event handlers receive the engine as their sender.
			/// </summary>
			object sender;

			public EventHandler<NewScheduleEventArgs> OnNewScheduleHandler;
			public EventHandler<ScheduleCancelledEventArgs> OnScheduleCancelledHandler;
			public EventHandler<ScheduleExpiredEventArgs> OnScheduleExpiredHandler;
			public EventHandler<ScheduleLimitReachedEventArgs> OnScheduleLimitReachedHandler;

			/// <summary>
			/// The Java object is created in two steps. The managed wrapper is bound to the handle
			/// before FinishCreateInstance runs the Java no-argument constructor, so any callback
			/// made during construction finds this managed peer.
			/// </summary>
			public IScheduleListenerImplementor(object sender)
				: base(JNIEnv.StartCreateInstance("mono/com/elnonix/automation/AutomationEngine_ScheduleListenerImplementor", "()V", Array.Empty<JValue>()), JniHandleOwnership.TransferLocalRef)
			{
				JNIEnv.FinishCreateInstance(Handle, "()V", Array.Empty<JValue>());
				// The sender passed to every event handler is the object given here, which is the
				// owning engine (see __CreateIScheduleListenerImplementor).
				this.sender = sender;
			}

			public void OnNewSchedule(global::ElnoNix.Automation.Schedule p0)
			{
				// The delegate is copied to a local first. A handler removed on another thread
				// between the null check and the call then cannot cause a NullReferenceException.
				var handler = OnNewScheduleHandler;
				if (handler != null)
					handler(sender, new NewScheduleEventArgs(p0));
			}

			public void OnScheduleCancelled(global::ElnoNix.Automation.Schedule p0)
			{
				var handler = OnScheduleCancelledHandler;
				if (handler != null)
					handler(sender, new ScheduleCancelledEventArgs(p0));
			}

			public void OnScheduleExpired(global::ElnoNix.Automation.Schedule p0)
			{
				var handler = OnScheduleExpiredHandler;
				if (handler != null)
					handler(sender, new ScheduleExpiredEventArgs(p0));
			}

			public void OnScheduleLimitReached(global::ElnoNix.Automation.Schedule p0)
			{
				var handler = OnScheduleLimitReachedHandler;
				if (handler != null)
					handler(sender, new ScheduleLimitReachedEventArgs(p0));
			}

			/// <summary>
			/// Decides when the shared Java listener can be dropped. If a new event is added to the
			/// implementor, its handler must be checked here too, or the listener would be
			/// unregistered while that event still has subscribers.
			/// </summary>
			internal static bool __IsEmpty(IScheduleListenerImplementor value)
			{
				return value.OnNewScheduleHandler == null
					&& value.OnScheduleCancelledHandler == null
					&& value.OnScheduleExpiredHandler == null
					&& value.OnScheduleLimitReachedHandler == null;
			}
		}
	}
}
