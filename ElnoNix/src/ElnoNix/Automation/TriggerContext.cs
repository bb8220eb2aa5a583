/*
 * Exposes the Java class com/elnonix/automation/TriggerContext to managed code, pairing a Trigger
 * with a JsonValue event. Every constructor, property read and JSON conversion here forwards
 * through JNI to the Java object, using method IDs looked up by name and signature in one static
 * member table shared by all instances. The n_ methods are the reverse path: Java calls them to
 * reach a managed override of getEvent, getTrigger or toJsonValue, and the Get…Handler methods
 * build and cache their delegates. FromJson and ToJsonValue convert between a context and its JSON
 * form.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace ElnoNix.Automation
{
    [global::Android.Runtime.Register("com/elnonix/automation/TriggerContext", DoNotGenerateAcw = true)]
    public class TriggerContext : global::Java.Lang.Object, global::ElnoNix.Json.IJsonSerializable
    {
        /// <summary>
        /// Holds the Java class reference and caches method IDs for every call below;
        /// ThresholdClass and ThresholdType read from it too.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("com/elnonix/automation/TriggerContext", typeof(TriggerContext));

        internal new static IntPtr class_ref
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get
            {
                return _members;
            }
        }

        protected override IntPtr ThresholdClass
        {
            get
            {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        protected override global::System.Type ThresholdType
        {
            get
            {
                return _members.ManagedPeerType;
            }
        }

        /// <summary>
        /// Used when the runtime wraps a Java object that already exists; transfer tells this peer
        /// whether it takes over the given reference.
        /// </summary>
        protected TriggerContext(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        [Register(".ctor", "(Lcom/elnonix/automation/Trigger;Lcom/elnonix/json/JsonValue;)V", "")]
        public unsafe TriggerContext(global::ElnoNix.Automation.Trigger trigger, global::ElnoNix.Json.JsonValue e) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A non-zero handle means the Java object already exists and only its managed peer is
            // being built, so creating a second Java instance is skipped.
            if (((global::Java.Lang.Object)this).Handle != IntPtr.Zero)
                return;

            const string __id = "(Lcom/elnonix/automation/Trigger;Lcom/elnonix/json/JsonValue;)V";
            JniArgumentValue* __args = stackalloc JniArgumentValue[2];
            __args[0] = new JniArgumentValue((trigger == null) ? IntPtr.Zero : ((global::Java.Lang.Object)trigger).Handle);
            __args[1] = new JniArgumentValue((e == null) ? IntPtr.Zero : ((global::Java.Lang.Object)e).Handle);
            // Passing the runtime type rather than TriggerContext lets a managed subclass get a
            // Java object of its own class.
            var __r = _members.InstanceMethods.StartCreateInstance(__id, ((object)this).GetType(), __args);
            // The handle is adopted between the two calls so that FinishCreateInstance works on
            // this peer, and the local reference from JNI becomes owned by it.
            SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance(__id, this, __args);
            // Keeps both argument peers alive until the JNI call has finished reading their
            // handles.
            GC.KeepAlive(trigger);
            GC.KeepAlive(e);
        }

        static Delegate cb_getEvent;
        /// <summary>
        /// Named by the Register attribute on the Event getter; the delegate is created on first
        /// request and then reused.
        /// </summary>
        static Delegate GetGetEventHandler()
        {
            if (cb_getEvent == null)
                cb_getEvent = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetEvent);
            return cb_getEvent;
        }

        static IntPtr n_GetEvent(IntPtr jnienv, IntPtr native__this)
        {
            // Resolves the Java this-pointer to its managed peer without taking ownership. It then
            // reads Event, so a managed override runs, and returns a fresh local reference for
            // Java to consume.
            return JNIEnv.ToLocalJniHandle(((TriggerContext)Java.Lang.Object.GetObject<TriggerContext>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)).Event);
        }

        public virtual unsafe global::ElnoNix.Json.JsonValue Event
        {
            [Register("getEvent", "()Lcom/elnonix/json/JsonValue;", "GetGetEventHandler")]
            get
            {
                const string __id = "getEvent.()Lcom/elnonix/json/JsonValue;";
                try
                {
                    // Dispatches virtually on the Java side, so a Java override of getEvent is
                    // honored; null means no arguments.
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
                    // The returned local reference is handed to the wrapper; a null handle yields
                    // null.
                    return global::Java.Lang.Object.GetObject<global::ElnoNix.Json.JsonValue>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }
        }

        static Delegate cb_getTrigger;
        static Delegate GetGetTriggerHandler()
        {
            if (cb_getTrigger == null)
                cb_getTrigger = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetTrigger);
            return cb_getTrigger;
        }

        static IntPtr n_GetTrigger(IntPtr jnienv, IntPtr native__this)
        {
            // Same path as n_GetEvent: it reads the Trigger property on the resolved peer and
            // returns a new local reference.
            return JNIEnv.ToLocalJniHandle(((TriggerContext)Java.Lang.Object.GetObject<TriggerContext>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)).Trigger);
        }

        public virtual unsafe global::ElnoNix.Automation.Trigger Trigger
        {
            [Register("getTrigger", "()Lcom/elnonix/automation/Trigger;", "GetGetTriggerHandler")]
            get
            {
                const string __id = "getTrigger.()Lcom/elnonix/automation/Trigger;";
                try
                {
                    // Uses the same virtual JNI dispatch and reference handoff as the Event
                    // getter.
                    var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
                    return global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Trigger>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
                }
                finally
                {
                }
            }
        }


        [Register("fromJson", "(Lcom/elnonix/json/JsonValue;)Lcom/elnonix/automation/TriggerContext;", "")]
        public static unsafe global::ElnoNix.Automation.TriggerContext FromJson(global::ElnoNix.Json.JsonValue jsonValue)
        {
            const string __id = "fromJson.(Lcom/elnonix/json/JsonValue;)Lcom/elnonix/automation/TriggerContext;";
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // A null jsonValue is sent as a null handle; how it is handled is left to the Java
                // method.
                __args[0] = new JniArgumentValue((jsonValue == null) ? IntPtr.Zero : ((global::Java.Lang.Object)jsonValue).Handle);
                // Static call on the class, so no instance handle is involved.
                var __rm = _members.StaticMethods.InvokeObjectMethod(__id, __args);
                return global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.TriggerContext>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
                // Runs in finally, so jsonValue stays alive through the JNI call even when it
                // throws.
                GC.KeepAlive(jsonValue);
            }
        }

        static Delegate cb_toJsonValue;
        static Delegate GetToJsonValueHandler()
        {
            if (cb_toJsonValue == null)
                cb_toJsonValue = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_ToJsonValue);
            return cb_toJsonValue;
        }

        static IntPtr n_ToJsonValue(IntPtr jnienv, IntPtr native__this)
        {
            // Lets Java reach a managed override of ToJsonValue; the result goes back as a new
            // local reference.
            return JNIEnv.ToLocalJniHandle(((TriggerContext)Java.Lang.Object.GetObject<TriggerContext>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)).ToJsonValue());
        }

        [Register("toJsonValue", "()Lcom/elnonix/json/JsonValue;", "GetToJsonValueHandler")]
        public virtual unsafe global::ElnoNix.Json.JsonValue ToJsonValue()
        {
            const string __id = "toJsonValue.()Lcom/elnonix/json/JsonValue;";
            try
            {
                // Virtual dispatch means a Java subclass's toJsonValue is the one that produces
                // the JSON.
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
                return global::Java.Lang.Object.GetObject<global::ElnoNix.Json.JsonValue>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
            }
            finally
            {
            }
        }

    }
}
