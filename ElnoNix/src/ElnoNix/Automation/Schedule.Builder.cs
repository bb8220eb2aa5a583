/*
 * Exposes a Java schedule builder to managed code by forwarding each managed call through JNI to
 * the Java method of the same name and wrapping the Builder or Schedule that Java returns. Every
 * setter returns a Builder, so calls can be chained, and Build ends the chain with a Schedule.
 * Each method also has three callback members: a static delegate cache, a handler factory named in
 * its Register attribute, and an n_ callback. Together they let Java call into a managed override
 * by resolving the managed peer and its arguments, calling the virtual method and returning a new
 * local reference. The static _members, keyed on the Java class name, resolves every Java method
 * from a "name.(signature)" string. Object arguments passed as raw handles are kept alive until
 * the call returns. Temporary Java strings and lists are freed in finally blocks.
 */
using Android.Runtime;
using Java.Interop;
using System;
using System.Collections.Generic;

using ElnoNix.Automation.Actions;
using ElnoNix.Json;
using Java.Util.Concurrent;
using ElnoNix.Iam;

namespace ElnoNix.Automation;

public partial class Schedule
{
    [global::Android.Runtime.Register ("com/elnonix/automation/Schedule$Builder", DoNotGenerateAcw=true)]
    [global::Java.Interop.JavaTypeParameters (new global::System.String [] {"T extends com.elnonix.automation.ScheduleData"})]
    public partial class Builder : global::Java.Lang.Object
    {
        // Shared by every instance and every method below. It binds the Java class name to this
        // managed type, and its InstanceMethods resolve each Java method from a key such as
        // "setLimit.(I)Lcom/elnonix/automation/Schedule$Builder;". Because the key is a plain
        // string, a mistyped key fails only when that method is called.
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/elnonix/automation/Schedule$Builder", typeof (Builder));

        // Raw JNI handle of the Java class behind _members, for code in this assembly that needs
        // the class reference itself.
        internal static IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        // Reports the Java class for this wrapper type to the Java.Lang.Object base. It reads the
        // same _members as class_ref, so the two always name the same class.
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        // _members was built with typeof (Builder), so this reports Builder itself even when the
        // instance is a managed subclass.
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        // Wraps an existing Java builder handle. transfer says whether the wrapper takes over the
        // reference (TransferLocalRef, as on every return value below) or leaves it with its owner
        // (DoNotTransfer). The constructor is protected, so outside code gets builders from
        // Schedule.NewBuilder or from the methods below.
        protected Builder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        // Delegate for the Java-to-managed path of addTrigger; it is null until the handler below
        // first runs and is reused afterwards.
        static Delegate? cb_addTrigger_Lcom_elnonix_automation_Trigger_;
#pragma warning disable 0169
        // Reached by the name given as the third Register argument on AddTrigger, not by direct
        // calls. It wraps n_AddTrigger with JNINativeWrapper.CreateDelegate once and returns the
        // cached delegate from then on.
        static Delegate GetAddTrigger_Lcom_elnonix_automation_Trigger_Handler ()
        {
            if (cb_addTrigger_Lcom_elnonix_automation_Trigger_ == null)
                cb_addTrigger_Lcom_elnonix_automation_Trigger_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_AddTrigger_Lcom_elnonix_automation_Trigger_);
            return cb_addTrigger_Lcom_elnonix_automation_Trigger_;
        }

        // Runs when Java calls addTrigger on an object whose managed type overrides AddTrigger.
        // Every handle here belongs to Java, hence DoNotTransfer throughout.
        static IntPtr n_AddTrigger_Lcom_elnonix_automation_Trigger_ (IntPtr jnienv, IntPtr native__this, IntPtr native_trigger)
        {
            // Finds or creates the managed peer of the Java receiver; the null-forgiving operator
            // assumes Java never calls with a null receiver.
            var __this = global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // A null Java trigger stays null and is passed on as null, despite the non-nullable
            // parameter.
            var trigger = global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Trigger> (native_trigger, JniHandleOwnership.DoNotTransfer);
            // The managed result is turned into a fresh local reference, which Java takes over as
            // the method's return value.
            return JNIEnv.ToLocalJniHandle (__this.AddTrigger (trigger!));
        }
#pragma warning restore 0169

        // Binds this method to Java addTrigger, which takes a Trigger and returns a Builder. The
        // method is virtual so subclasses can override it; Java then reaches the override through
        // n_AddTrigger.
        [global::Android.Runtime.Register ("addTrigger", "(Lcom/elnonix/automation/Trigger;)Lcom/elnonix/automation/Schedule$Builder;", "GetAddTrigger_Lcom_elnonix_automation_Trigger_Handler")]
        public virtual unsafe global::ElnoNix.Automation.Schedule.Builder AddTrigger (global::ElnoNix.Automation.Trigger trigger)
        {
            // One argument slot allocated on the stack, which is why the method is marked unsafe.
            var __args = stackalloc JniArgumentValue [1];
            // A null trigger is sent as IntPtr.Zero, which is Java null; the Java side decides
            // whether it accepts that.
            __args [0] = new JniArgumentValue ((trigger == null) ? IntPtr.Zero : ((global::Java.Lang.Object) trigger).Handle);
            // A virtual call, so if the receiver is an instance of a Java subclass, that
            // subclass's addTrigger runs.
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("addTrigger.(Lcom/elnonix/automation/Trigger;)Lcom/elnonix/automation/Schedule$Builder;", this, __args);
            // TransferLocalRef hands the returned local reference to the wrapper, which then
            // releases it.
            global::ElnoNix.Automation.Schedule.Builder __retVal = global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            // Only the trigger's raw handle was passed, so this keeps the managed trigger, and
            // with it its Java reference, from being collected before Java returns.
            global::System.GC.KeepAlive (trigger);
            return __retVal;
        }

        // Same lazily built delegate cache, here for addTriggers.
        static Delegate? cb_addTriggers_Ljava_util_List_;
#pragma warning disable 0169
        static Delegate GetAddTriggers_Ljava_util_List_Handler ()
        {
            if (cb_addTriggers_Ljava_util_List_ == null)
                cb_addTriggers_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_AddTriggers_Ljava_util_List_);
            return cb_addTriggers_Ljava_util_List_;
        }

        // Java-to-managed path for addTriggers; the incoming Java list is wrapped without taking
        // ownership of its reference.
        static IntPtr n_AddTriggers_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_triggers)
        {
            var __this = global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // FromJniHandle presents the Java list to the managed override as an IList of Trigger.
            var triggers = global::Android.Runtime.JavaList<global::ElnoNix.Automation.Trigger>.FromJniHandle (native_triggers, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.AddTriggers (triggers));
        }
#pragma warning restore 0169

        // Binds to Java addTriggers(List). The managed IList is first turned into a Java list,
        // because JNI can pass only Java objects.
        [global::Android.Runtime.Register ("addTriggers", "(Ljava/util/List;)Lcom/elnonix/automation/Schedule$Builder;", "GetAddTriggers_Ljava_util_List_Handler")]
        public virtual unsafe global::ElnoNix.Automation.Schedule.Builder AddTriggers (global::System.Collections.Generic.IList<global::ElnoNix.Automation.Trigger> triggers)
        {
            // Produces a Java list local reference that this method owns and must free.
            IntPtr native_triggers = global::Android.Runtime.JavaList<global::ElnoNix.Automation.Trigger>.ToLocalJniHandle (triggers);
            // try/finally releases the local reference even when the Java call throws.
            try {
                var __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_triggers);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("addTriggers.(Ljava/util/List;)Lcom/elnonix/automation/Schedule$Builder;", this, __args);
                return global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Keeps the managed list reachable until Java has finished with the handle made
                // from it.
                global::System.GC.KeepAlive (triggers);
                // Frees the list's local reference. JNI local references are limited per frame, so
                // leaking one per call could exhaust them when this runs in a long loop.
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_triggers);
            }
        }

        // Delegate cache for the Java-to-managed path of build.
        static Delegate? cb_build;
#pragma warning disable 0169
        static Delegate GetBuildHandler ()
        {
            if (cb_build == null)
                cb_build = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Build);
            return cb_build;
        }

        // Java-to-managed path for build. It takes no arguments beyond the receiver and returns
        // the managed Build result as a new local reference.
        static IntPtr n_Build (IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return JNIEnv.ToLocalJniHandle (__this.Build ());
        }
#pragma warning restore 0169

        // Binds to Java build(), which returns a Schedule; this ends a chain of setter calls.
        [global::Android.Runtime.Register ("build", "()Lcom/elnonix/automation/Schedule;", "GetBuildHandler")]
        public virtual unsafe global::ElnoNix.Automation.Schedule Build ()
        {
            // The argument pointer is null because build takes no parameters.
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("build.()Lcom/elnonix/automation/Schedule;", this, null);
            // The new Schedule wrapper takes ownership of the returned reference; a null Java
            // result comes back as null.
            return global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Delegate cache for the Java-to-managed path of setAudience.
        static Delegate? cb_setAudience_Lcom_elnonix_automation_Audience_;
#pragma warning disable 0169
        static Delegate GetSetAudience_Lcom_elnonix_automation_Audience_Handler ()
        {
            if (cb_setAudience_Lcom_elnonix_automation_Audience_ == null)
                cb_setAudience_Lcom_elnonix_automation_Audience_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetAudience_Lcom_elnonix_automation_Audience_);
            return cb_setAudience_Lcom_elnonix_automation_Audience_;
        }

        static IntPtr n_SetAudience_Lcom_elnonix_automation_Audience_ (IntPtr jnienv, IntPtr native__this, IntPtr native_audience)
        {
            var __this = global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // As with addTrigger, a null Java audience arrives as null and is passed on unchanged.
            var audience = global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Audience> (native_audience, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.SetAudience (audience!));
        }
#pragma warning restore 0169

        // Binds to Java setAudience(Audience) and marshals like AddTrigger: the handle or
        // IntPtr.Zero goes in, a Builder wrapper comes out, and the argument is kept alive across
        // the call.
        [global::Android.Runtime.Register ("setAudience", "(Lcom/elnonix/automation/Audience;)Lcom/elnonix/automation/Schedule$Builder;", "GetSetAudience_Lcom_elnonix_automation_Audience_Handler")]
        public virtual unsafe global::ElnoNix.Automation.Schedule.Builder SetAudience (global::ElnoNix.Automation.Audience audience)
        {
            var __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue ((audience == null) ? IntPtr.Zero : ((global::Java.Lang.Object) audience).Handle);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setAudience.(Lcom/elnonix/automation/Audience;)Lcom/elnonix/automation/Schedule$Builder;", this, __args);
            global::ElnoNix.Automation.Schedule.Builder __retVal = global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            global::System.GC.KeepAlive (audience);
            return __retVal;
        }

        // Delegate cache for the Java-to-managed path of setDelay.
        static Delegate? cb_setDelay_Lcom_elnonix_automation_ScheduleDelay_;
#pragma warning disable 0169
        static Delegate GetSetDelay_Lcom_elnonix_automation_ScheduleDelay_Handler ()
        {
            if (cb_setDelay_Lcom_elnonix_automation_ScheduleDelay_ == null)
                cb_setDelay_Lcom_elnonix_automation_ScheduleDelay_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetDelay_Lcom_elnonix_automation_ScheduleDelay_);
            return cb_setDelay_Lcom_elnonix_automation_ScheduleDelay_;
        }

        // Callback for setDelay. The managed parameter is nullable, so a null from Java needs no
        // null-forgiving operator here.
        static IntPtr n_SetDelay_Lcom_elnonix_automation_ScheduleDelay_ (IntPtr jnienv, IntPtr native__this, IntPtr native_delay)
        {
            var __this = global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var delay = global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.ScheduleDelay> (native_delay, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.SetDelay (delay));
        }
#pragma warning restore 0169

        // Binds to Java setDelay(ScheduleDelay). The parameter is declared nullable, and a null is
        // forwarded as Java null.
        [global::Android.Runtime.Register ("setDelay", "(Lcom/elnonix/automation/ScheduleDelay;)Lcom/elnonix/automation/Schedule$Builder;", "GetSetDelay_Lcom_elnonix_automation_ScheduleDelay_Handler")]
        public virtual unsafe global::ElnoNix.Automation.Schedule.Builder SetDelay (global::ElnoNix.Automation.ScheduleDelay? delay)
        {
            var __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue ((delay == null) ? IntPtr.Zero : ((global::Java.Lang.Object) delay).Handle);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setDelay.(Lcom/elnonix/automation/ScheduleDelay;)Lcom/elnonix/automation/Schedule$Builder;", this, __args);
            global::ElnoNix.Automation.Schedule.Builder __retVal = global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            global::System.GC.KeepAlive (delay);
            return __retVal;
        }

        // Delegate cache for setEditGracePeriod; its delegate type carries a long between the
        // receiver and the TimeUnit handle.
        static Delegate? cb_setEditGracePeriod_JLjava_util_concurrent_TimeUnit_;
#pragma warning disable 0169
        static Delegate GetSetEditGracePeriod_JLjava_util_concurrent_TimeUnit_Handler ()
        {
            if (cb_setEditGracePeriod_JLjava_util_concurrent_TimeUnit_ == null)
                cb_setEditGracePeriod_JLjava_util_concurrent_TimeUnit_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, IntPtr, IntPtr>) n_SetEditGracePeriod_JLjava_util_concurrent_TimeUnit_);
            return cb_setEditGracePeriod_JLjava_util_concurrent_TimeUnit_;
        }

        // Callback for setEditGracePeriod. The duration arrives as a plain long, so only the
        // receiver and the TimeUnit need a peer lookup.
        static IntPtr n_SetEditGracePeriod_JLjava_util_concurrent_TimeUnit_ (IntPtr jnienv, IntPtr native__this, long duration, IntPtr native_timeUnit)
        {
            var __this = global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var timeUnit = global::Java.Lang.Object.GetObject<global::Java.Util.Concurrent.TimeUnit> (native_timeUnit, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.SetEditGracePeriod (duration, timeUnit));
        }
#pragma warning restore 0169

        // Binds to Java setEditGracePeriod(long, TimeUnit); J in the signature is Java long. The
        // pair is passed as given with no conversion to one unit, so (5, TimeUnit.Minutes) reaches
        // Java as 5 and MINUTES.
        [global::Android.Runtime.Register ("setEditGracePeriod", "(JLjava/util/concurrent/TimeUnit;)Lcom/elnonix/automation/Schedule$Builder;", "GetSetEditGracePeriod_JLjava_util_concurrent_TimeUnit_Handler")]
        public virtual unsafe global::ElnoNix.Automation.Schedule.Builder SetEditGracePeriod (long duration, global::Java.Util.Concurrent.TimeUnit? timeUnit)
        {
            // Two slots in the order the Java signature declares: duration first, then unit.
            var __args = stackalloc JniArgumentValue [2];
            __args [0] = new JniArgumentValue (duration);
            __args [1] = new JniArgumentValue ((timeUnit == null) ? IntPtr.Zero : ((global::Java.Lang.Object) timeUnit).Handle);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setEditGracePeriod.(JLjava/util/concurrent/TimeUnit;)Lcom/elnonix/automation/Schedule$Builder;", this, __args);
            global::ElnoNix.Automation.Schedule.Builder __retVal = global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            // Only the unit is an object; the primitive duration needs no keep-alive.
            global::System.GC.KeepAlive (timeUnit);
            return __retVal;
        }

        // Delegate cache for the Java-to-managed path of setEnd.
        static Delegate? cb_setEnd_J;
#pragma warning disable 0169
        static Delegate GetSetEnd_JHandler ()
        {
            if (cb_setEnd_J == null)
                cb_setEnd_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, IntPtr>) n_SetEnd_J);
            return cb_setEnd_J;
        }

        // Callback for setEnd. The long arrives by value, so only the receiver needs a lookup.
        static IntPtr n_SetEnd_J (IntPtr jnienv, IntPtr native__this, long end)
        {
            var __this = global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return JNIEnv.ToLocalJniHandle (__this.SetEnd (end));
        }
#pragma warning restore 0169

        // Binds to Java setEnd(long). The value goes to Java unchanged, with no range check on
        // this side.
        [global::Android.Runtime.Register ("setEnd", "(J)Lcom/elnonix/automation/Schedule$Builder;", "GetSetEnd_JHandler")]
        public virtual unsafe global::ElnoNix.Automation.Schedule.Builder SetEnd (long end)
        {
            var __args = stackalloc JniArgumentValue [1];
            // A primitive argument, so there is no handle to free and no GC.KeepAlive in this
            // method.
            __args [0] = new JniArgumentValue (end);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setEnd.(J)Lcom/elnonix/automation/Schedule$Builder;", this, __args);
            return global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Delegate cache for the Java-to-managed path of setGroup.
        static Delegate? cb_setGroup_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetSetGroup_Ljava_lang_String_Handler ()
        {
            if (cb_setGroup_Ljava_lang_String_ == null)
                cb_setGroup_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetGroup_Ljava_lang_String_);
            return cb_setGroup_Ljava_lang_String_;
        }

        // Callback for setGroup; the Java string is read into a managed string before the managed
        // method runs.
        static IntPtr n_SetGroup_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_group)
        {
            var __this = global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            // DoNotTransfer leaves the Java string's reference with Java, which owns it.
            var group = JNIEnv.GetString (native_group, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.SetGroup (group!));
        }
#pragma warning restore 0169

        // Binds to Java setGroup(String). A temporary Java string is created for the call and
        // freed afterwards.
        [global::Android.Runtime.Register ("setGroup", "(Ljava/lang/String;)Lcom/elnonix/automation/Schedule$Builder;", "GetSetGroup_Ljava_lang_String_Handler")]
        public virtual unsafe global::ElnoNix.Automation.Schedule.Builder SetGroup (string group)
        {
            // Creates a Java string as a local reference owned by this method.
            IntPtr native_group = global::Android.Runtime.JNIEnv.NewString (group);
            try {
                var __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_group);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setGroup.(Ljava/lang/String;)Lcom/elnonix/automation/Schedule$Builder;", this, __args);
                return global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Releases the temporary string whether or not the call succeeded. The managed
                // string needs no keep-alive because Java received its own string object.
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_group);
            }
        }

        // Delegate cache for the Java-to-managed path of setId.
        static Delegate? cb_setId_Ljava_lang_String_;
#pragma warning disable 0169
        static Delegate GetSetId_Ljava_lang_String_Handler ()
        {
            if (cb_setId_Ljava_lang_String_ == null)
                cb_setId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetId_Ljava_lang_String_);
            return cb_setId_Ljava_lang_String_;
        }

        // Callback for setId, with the same string handling as setGroup.
        static IntPtr n_SetId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_id)
        {
            var __this = global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var id = JNIEnv.GetString (native_id, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.SetId (id!));
        }
#pragma warning restore 0169

        // Binds to Java setId(String), using the same create, call and free pattern as SetGroup.
        [global::Android.Runtime.Register ("setId", "(Ljava/lang/String;)Lcom/elnonix/automation/Schedule$Builder;", "GetSetId_Ljava_lang_String_Handler")]
        public virtual unsafe global::ElnoNix.Automation.Schedule.Builder SetId (string id)
        {
            IntPtr native_id = global::Android.Runtime.JNIEnv.NewString (id);
            try {
                var __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_id);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setId.(Ljava/lang/String;)Lcom/elnonix/automation/Schedule$Builder;", this, __args);
                return global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_id);
            }
        }

        // Delegate cache for the Java-to-managed path of setInterval.
        static Delegate? cb_setInterval_JLjava_util_concurrent_TimeUnit_;
#pragma warning disable 0169
        static Delegate GetSetInterval_JLjava_util_concurrent_TimeUnit_Handler ()
        {
            if (cb_setInterval_JLjava_util_concurrent_TimeUnit_ == null)
                cb_setInterval_JLjava_util_concurrent_TimeUnit_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, IntPtr, IntPtr>) n_SetInterval_JLjava_util_concurrent_TimeUnit_);
            return cb_setInterval_JLjava_util_concurrent_TimeUnit_;
        }

        // Callback for setInterval, with the same long-plus-TimeUnit marshalling as
        // setEditGracePeriod.
        static IntPtr n_SetInterval_JLjava_util_concurrent_TimeUnit_ (IntPtr jnienv, IntPtr native__this, long duration, IntPtr native_timeUnit)
        {
            var __this = global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var timeUnit = global::Java.Lang.Object.GetObject<global::Java.Util.Concurrent.TimeUnit> (native_timeUnit, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.SetInterval (duration, timeUnit));
        }
#pragma warning restore 0169

        // Binds to Java setInterval(long, TimeUnit). Duration and unit reach Java as given, so (1,
        // TimeUnit.Hours) arrives as 1 and HOURS.
        [global::Android.Runtime.Register ("setInterval", "(JLjava/util/concurrent/TimeUnit;)Lcom/elnonix/automation/Schedule$Builder;", "GetSetInterval_JLjava_util_concurrent_TimeUnit_Handler")]
        public virtual unsafe global::ElnoNix.Automation.Schedule.Builder SetInterval (long duration, global::Java.Util.Concurrent.TimeUnit? timeUnit)
        {
            // The duration slot comes before the unit slot, matching the order in the signature
            // string.
            var __args = stackalloc JniArgumentValue [2];
            __args [0] = new JniArgumentValue (duration);
            __args [1] = new JniArgumentValue ((timeUnit == null) ? IntPtr.Zero : ((global::Java.Lang.Object) timeUnit).Handle);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setInterval.(JLjava/util/concurrent/TimeUnit;)Lcom/elnonix/automation/Schedule$Builder;", this, __args);
            global::ElnoNix.Automation.Schedule.Builder __retVal = global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            global::System.GC.KeepAlive (timeUnit);
            return __retVal;
        }

        static Delegate? cb_setLimit_I;
#pragma warning disable 0169
        static Delegate GetSetLimit_IHandler ()
        {
            if (cb_setLimit_I == null)
                cb_setLimit_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_SetLimit_I);
            return cb_setLimit_I;
        }

        // Callback for setLimit, with the int passed by value.
        static IntPtr n_SetLimit_I (IntPtr jnienv, IntPtr native__this, int limit)
        {
            var __this = global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return JNIEnv.ToLocalJniHandle (__this.SetLimit (limit));
        }
#pragma warning restore 0169

        // Binds to Java setLimit(int). No range check is made here, so 0 or a negative value
        // reaches Java as given.
        [global::Android.Runtime.Register ("setLimit", "(I)Lcom/elnonix/automation/Schedule$Builder;", "GetSetLimit_IHandler")]
        public virtual unsafe global::ElnoNix.Automation.Schedule.Builder SetLimit (int limit)
        {
            var __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (limit);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setLimit.(I)Lcom/elnonix/automation/Schedule$Builder;", this, __args);
            return global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Delegate cache for the Java-to-managed path of setMetadata.
        static Delegate? cb_setMetadata_Lcom_elnonix_json_JsonMap_;
#pragma warning disable 0169
        static Delegate GetSetMetadata_Lcom_elnonix_json_JsonMap_Handler ()
        {
            if (cb_setMetadata_Lcom_elnonix_json_JsonMap_ == null)
                cb_setMetadata_Lcom_elnonix_json_JsonMap_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetMetadata_Lcom_elnonix_json_JsonMap_);
            return cb_setMetadata_Lcom_elnonix_json_JsonMap_;
        }

        // Callback for setMetadata; a null JsonMap from Java is passed on as null.
        static IntPtr n_SetMetadata_Lcom_elnonix_json_JsonMap_ (IntPtr jnienv, IntPtr native__this, IntPtr native_metadata)
        {
            var __this = global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var metadata = global::Java.Lang.Object.GetObject<global::ElnoNix.Json.JsonMap> (native_metadata, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.SetMetadata (metadata));
        }
#pragma warning restore 0169

        // Binds to Java setMetadata(JsonMap). The parameter is nullable, and an absent map is
        // forwarded as Java null.
        [global::Android.Runtime.Register ("setMetadata", "(Lcom/elnonix/json/JsonMap;)Lcom/elnonix/automation/Schedule$Builder;", "GetSetMetadata_Lcom_elnonix_json_JsonMap_Handler")]
        public virtual unsafe global::ElnoNix.Automation.Schedule.Builder SetMetadata (global::ElnoNix.Json.JsonMap? metadata)
        {
            var __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue ((metadata == null) ? IntPtr.Zero : ((global::Java.Lang.Object) metadata).Handle);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setMetadata.(Lcom/elnonix/json/JsonMap;)Lcom/elnonix/automation/Schedule$Builder;", this, __args);
            global::ElnoNix.Automation.Schedule.Builder __retVal = global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            global::System.GC.KeepAlive (metadata);
            return __retVal;
        }

        // Delegate cache for the Java-to-managed path of setPriority.
        static Delegate? cb_setPriority_I;
#pragma warning disable 0169
        static Delegate GetSetPriority_IHandler ()
        {
            if (cb_setPriority_I == null)
                cb_setPriority_I = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int, IntPtr>) n_SetPriority_I);
            return cb_setPriority_I;
        }

        static IntPtr n_SetPriority_I (IntPtr jnienv, IntPtr native__this, int priority)
        {
            var __this = global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return JNIEnv.ToLocalJniHandle (__this.SetPriority (priority));
        }
#pragma warning restore 0169

        // Binds to Java setPriority(int). The value is forwarded unchanged; nothing here defines
        // how priorities are ordered.
        [global::Android.Runtime.Register ("setPriority", "(I)Lcom/elnonix/automation/Schedule$Builder;", "GetSetPriority_IHandler")]
        public virtual unsafe global::ElnoNix.Automation.Schedule.Builder SetPriority (int priority)
        {
            var __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (priority);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setPriority.(I)Lcom/elnonix/automation/Schedule$Builder;", this, __args);
            return global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Delegate cache for the Java-to-managed path of setStart.
        static Delegate? cb_setStart_J;
#pragma warning disable 0169
        static Delegate GetSetStart_JHandler ()
        {
            if (cb_setStart_J == null)
                cb_setStart_J = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long, IntPtr>) n_SetStart_J);
            return cb_setStart_J;
        }

        static IntPtr n_SetStart_J (IntPtr jnienv, IntPtr native__this, long start)
        {
            var __this = global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            return JNIEnv.ToLocalJniHandle (__this.SetStart (start));
        }
#pragma warning restore 0169

        // Binds to Java setStart(long). As with SetEnd, nothing here checks that the start comes
        // before the end.
        [global::Android.Runtime.Register ("setStart", "(J)Lcom/elnonix/automation/Schedule$Builder;", "GetSetStart_JHandler")]
        public virtual unsafe global::ElnoNix.Automation.Schedule.Builder SetStart (long start)
        {
            var __args = stackalloc JniArgumentValue [1];
            __args [0] = new JniArgumentValue (start);
            var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setStart.(J)Lcom/elnonix/automation/Schedule$Builder;", this, __args);
            return global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
        }

        // Delegate cache for the Java-to-managed path of setTriggers.
        static Delegate? cb_setTriggers_Ljava_util_List_;
#pragma warning disable 0169
        static Delegate GetSetTriggers_Ljava_util_List_Handler ()
        {
            if (cb_setTriggers_Ljava_util_List_ == null)
                cb_setTriggers_Ljava_util_List_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_SetTriggers_Ljava_util_List_);
            return cb_setTriggers_Ljava_util_List_;
        }

        // Callback for setTriggers, with the same list wrapping as addTriggers.
        static IntPtr n_SetTriggers_Ljava_util_List_ (IntPtr jnienv, IntPtr native__this, IntPtr native_triggers)
        {
            var __this = global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var triggers = global::Android.Runtime.JavaList<global::ElnoNix.Automation.Trigger>.FromJniHandle (native_triggers, JniHandleOwnership.DoNotTransfer);
            return JNIEnv.ToLocalJniHandle (__this.SetTriggers (triggers));
        }
#pragma warning restore 0169

        // Binds to Java setTriggers(List), a separate Java method from addTriggers. How each one
        // treats triggers added earlier is decided on the Java side.
        [global::Android.Runtime.Register ("setTriggers", "(Ljava/util/List;)Lcom/elnonix/automation/Schedule$Builder;", "GetSetTriggers_Ljava_util_List_Handler")]
        public virtual unsafe global::ElnoNix.Automation.Schedule.Builder SetTriggers (global::System.Collections.Generic.IList<global::ElnoNix.Automation.Trigger> triggers)
        {
            // As in AddTriggers, the list becomes a local reference that the finally block
            // releases.
            IntPtr native_triggers = global::Android.Runtime.JavaList<global::ElnoNix.Automation.Trigger>.ToLocalJniHandle (triggers);
            try {
                var __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_triggers);
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod ("setTriggers.(Ljava/util/List;)Lcom/elnonix/automation/Schedule$Builder;", this, __args);
                return global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                global::System.GC.KeepAlive (triggers);
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_triggers);
            }
        }
    }

}
