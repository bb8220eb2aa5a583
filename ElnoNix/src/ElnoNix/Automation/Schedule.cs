/*
 * Exposes a Java schedule object to managed code as a sealed, read-only wrapper. Each property
 * getter calls the matching Java getter through the shared _members table and converts or wraps
 * the result. Strings are read into managed strings, and objects are wrapped with ownership of the
 * returned local reference. Schedules are created by choosing a static NewBuilder overload,
 * chaining Builder setters and calling Build; a Builder can also start from an existing Schedule.
 * The data payload is returned untyped, so callers convert it to the concrete ScheduleData type
 * themselves.
 */
using Android.Runtime;
using Java.Interop;
using System;
using System.Collections.Generic;

using ElnoNix.Automation.Actions;
using ElnoNix.Iam;
using ElnoNix.Json;
using Java.Util.Concurrent;

namespace ElnoNix.Automation;

[global::Android.Runtime.Register ("com/elnonix/automation/Schedule", DoNotGenerateAcw=true)]
[global::Java.Interop.JavaTypeParameters (new global::System.String [] {"T extends com.elnonix.automation.ScheduleData"})]
public sealed partial class Schedule : global::Java.Lang.Object
{
	// Keyed on the Java class name. Every getter and every NewBuilder overload resolves its Java
	// method through it: getters via InstanceMethods, factories via StaticMethods.
	static readonly JniPeerMembers _members = new XAPeerMembers ("com/elnonix/automation/Schedule", typeof (Schedule));

	/// <summary>
	/// Maximum allowed trigger value.
	/// </summary>
	[global::Android.Runtime.Register ("TRIGGER_LIMIT")]
	public const long TriggerLimit = (long) 10L;

	/// <summary>
	/// Schedule type - actions.
	/// </summary>
	[global::Android.Runtime.Register ("TYPE_ACTION")]
	public const string TypeAction = "actions";

	/// <summary>
	/// Deferred schedule.
	/// </summary>
	[global::Android.Runtime.Register ("TYPE_DEFERRED")]
	public const string TypeDeferred = "deferred";

	/// <summary>
	/// Schedule type - in-app messages.
	/// </summary>
	[global::Android.Runtime.Register ("TYPE_IN_APP_MESSAGE")]
	public const string TypeInAppMessage = "in_app_message";

	// Raw JNI handle of the Java Schedule class, for code in this assembly that needs the class
	// reference itself.
	internal static IntPtr class_ref {
		get {
			return _members.JniPeerType.PeerReference.Handle;
		}
	}

	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		get { return _members; }
	}

	// The Java class reported to the Java.Lang.Object base; it comes from the same _members as
	// class_ref, so the two always agree.
	protected override IntPtr ThresholdClass {
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	protected override global::System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	// Internal, so code outside this assembly gets Schedule instances from Builder.Build or other
	// wrapped Java calls rather than by construction.
	internal Schedule (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	/// <summary>
	///   <para>Defines the audience.</para>
	/// </summary>
	public unsafe global::ElnoNix.Automation.Audience? Audience {
		// The empty third Register argument means no handler routes Java calls back into managed
		// code, which fits a sealed class that cannot be overridden.
		[global::Android.Runtime.Register ("getAudience", "()Lcom/elnonix/automation/Audience;", "")]
		get {
			const string __id = "getAudience.()Lcom/elnonix/automation/Audience;";
			// Calls the Java getter on this object; a null result comes back as a null Audience.
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			return global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Audience>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
	}

	/// <summary>
	///   <para>Gets the data based on the schedule type.</para>
	/// </summary>
	/// <java-name>
	///   getData
	/// </java-name>
	public unsafe global::Java.Lang.Object? Data {
		[global::Android.Runtime.Register ("getData", "()Lcom/elnonix/automation/ScheduleData;", "")]
		get {
			const string __id = "getData.()Lcom/elnonix/automation/ScheduleData;";
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			// Returned as plain Java.Lang.Object although the Java return type is ScheduleData, so
			// callers must convert it to the concrete data type themselves.
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Object>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
	}

	/// <summary>
	///   <para>Defines a schedule's delays.</para>
	/// </summary>
	public unsafe global::ElnoNix.Automation.ScheduleDelay? Delay {
		[global::Android.Runtime.Register ("getDelay", "()Lcom/elnonix/automation/ScheduleDelay;", "")]
		get {
			const string __id = "getDelay.()Lcom/elnonix/automation/ScheduleDelay;";
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			// A null Java delay is returned as null, matching the nullable property type.
			return global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.ScheduleDelay>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
	}

	/// <summary>
	///   <para>Gets the schedule edit grace period.</para>
	/// </summary>
	public unsafe long EditGracePeriod {
		[global::Android.Runtime.Register ("getEditGracePeriod", "()J", "")]
		get {
			const string __id = "getEditGracePeriod.()J";
			// A primitive long (J) returned directly, with no reference to release.
			return _members.InstanceMethods.InvokeAbstractInt64Method (__id, this, null);
		}
	}

	/// <summary>
	///   <para>Gets the end time.</para>
	/// </summary>
	public unsafe long End {
		[global::Android.Runtime.Register ("getEnd", "()J", "")]
		get {
			const string __id = "getEnd.()J";
			// The end value is returned exactly as Java reports it; no unit conversion happens
			// here.
			return _members.InstanceMethods.InvokeAbstractInt64Method (__id, this, null);
		}
	}

	/// <summary>
	///   <para>Gets the schedule's group.</para>
	/// </summary>
	public unsafe string Group {
		[global::Android.Runtime.Register ("getGroup", "()Ljava/lang/String;", "")]
		get {
			const string __id = "getGroup.()Ljava/lang/String;";
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			// GetString reads the Java string into a managed string and, with TransferLocalRef,
			// frees the reference.
			return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
	}

	/// <summary>
	///   <para>Gets the schedule ID.</para>
	/// </summary>
	public unsafe string Id {
		[global::Android.Runtime.Register ("getId", "()Ljava/lang/String;", "")]
		get {
			const string __id = "getId.()Ljava/lang/String;";
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			// Same string handling as Group: the Java string is read into a managed string and its
			// reference freed.
			return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
	}

	/// <summary>
	///   <para>Gets the schedule interval.</para>
	/// </summary>
	public unsafe long Interval {
		[global::Android.Runtime.Register ("getInterval", "()J", "")]
		get {
			const string __id = "getInterval.()J";
			// Returned as a single long; the unit it is expressed in is decided by the Java side,
			// not here.
			return _members.InstanceMethods.InvokeAbstractInt64Method (__id, this, null);
		}
	}

	/// <summary>
	///   <para>Gets the schedule limit on how many times it can execute.</para>
	/// </summary>
	public unsafe int Limit {
		[global::Android.Runtime.Register ("getLimit", "()I", "")]
		get {
			const string __id = "getLimit.()I";
			// Java int (I) mapped directly to a C# int.
			return _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
		}
	}

	/// <summary>
	///   <para>Gets the schedule metadata.</para>
	/// </summary>
	public unsafe global::ElnoNix.Json.JsonMap? Metadata {
		[global::Android.Runtime.Register ("getMetadata", "()Lcom/elnonix/json/JsonMap;", "")]
		get {
			const string __id = "getMetadata.()Lcom/elnonix/json/JsonMap;";
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			// A null Java map is returned as null, matching the nullable property type.
			return global::Java.Lang.Object.GetObject<global::ElnoNix.Json.JsonMap>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
	}

	/// <summary>
	///   <para>Gets the schedule priority.</para>
	/// </summary>
	public unsafe int Priority {
		[global::Android.Runtime.Register ("getPriority", "()I", "")]
		get {
			const string __id = "getPriority.()I";
			// Java int returned unchanged; any ordering meaning is defined on the Java side.
			return _members.InstanceMethods.InvokeAbstractInt32Method (__id, this, null);
		}
	}

	/// <summary>
	///   <para>Gets the start time.</para>
	/// </summary>
	public unsafe long Start {
		[global::Android.Runtime.Register ("getStart", "()J", "")]
		get {
			const string __id = "getStart.()J";
			// Returned exactly as Java reports it, like End.
			return _members.InstanceMethods.InvokeAbstractInt64Method (__id, this, null);
		}
	}

	/// <summary>
	///   <para>Defines the triggers that cause the schedule to execute.</para>
	/// </summary>
	public unsafe global::System.Collections.Generic.IList<global::ElnoNix.Automation.Trigger> Triggers {
		[global::Android.Runtime.Register ("getTriggers", "()Ljava/util/List;", "")]
		get {
			const string __id = "getTriggers.()Ljava/util/List;";
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			// FromJniHandle takes over the returned list reference and presents the Java list as
			// an IList of Trigger.
			return global::Android.Runtime.JavaList<global::ElnoNix.Automation.Trigger>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
	}

	/// <summary>
	///   <para>Gets the schedule type.</para>
	/// </summary>
	public unsafe string Type {
		[global::Android.Runtime.Register ("getType", "()Ljava/lang/String;", "")]
		get {
			const string __id = "getType.()Ljava/lang/String;";
			var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
			// The type string is read into a managed string, and the Java reference is freed.
			return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}
	}

	/// <summary>
	///   <para>Gets the schedule data coerced to its type.</para>
	/// </summary>
	/// <java-name>
	///   coerceType
	/// </java-name>
	[global::Android.Runtime.Register ("coerceType", "()Lcom/elnonix/automation/ScheduleData;", "")]
	[global::Java.Interop.JavaTypeParameters (new global::System.String [] {"R extends com.elnonix.automation.ScheduleData"})]
	public unsafe global::Java.Lang.Object? CoerceType ()
	{
		// The Java type parameter R erases to ScheduleData in the signature, so managed code
		// receives a Java.Lang.Object here just as with Data.
		const string __id = "coerceType.()Lcom/elnonix/automation/ScheduleData;";
		var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, null);
		return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
	}

	// Factory for an Actions payload. C# picks among the three NewBuilder overloads by the
	// argument's static type, so a bare null literal does not compile: it matches all three.
	[global::Android.Runtime.Register ("newBuilder", "(Lcom/elnonix/automation/actions/Actions;)Lcom/elnonix/automation/Schedule$Builder;", "")]
	public static unsafe global::ElnoNix.Automation.Schedule.Builder NewBuilder (global::ElnoNix.Automation.Actions.Actions actions)
	{
		var __args = stackalloc JniArgumentValue [1];
		__args [0] = new JniArgumentValue ((actions == null) ? IntPtr.Zero : ((global::Java.Lang.Object) actions).Handle);
		// A static Java call, so there is no receiver; only the argument slot is passed.
		var __rm = _members.StaticMethods.InvokeObjectMethod ("newBuilder.(Lcom/elnonix/automation/actions/Actions;)Lcom/elnonix/automation/Schedule$Builder;", __args);
		global::ElnoNix.Automation.Schedule.Builder __retVal = global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
		// Keeps the Actions wrapper alive until Java has finished with its raw handle.
		global::System.GC.KeepAlive (actions);
		return __retVal;
	}

	// Overload that starts a Builder from an existing Schedule, as its Java signature shows.
	[global::Android.Runtime.Register ("newBuilder", "(Lcom/elnonix/automation/Schedule;)Lcom/elnonix/automation/Schedule$Builder;", "")]
	[global::Java.Interop.JavaTypeParameters (new global::System.String [] {"T extends com.elnonix.automation.ScheduleData"})]
	public static unsafe global::ElnoNix.Automation.Schedule.Builder NewBuilder (global::ElnoNix.Automation.Schedule schedule)
	{
		var __args = stackalloc JniArgumentValue [1];
		__args [0] = new JniArgumentValue ((schedule == null) ? IntPtr.Zero : ((global::Java.Lang.Object) schedule).Handle);
		var __rm = _members.StaticMethods.InvokeObjectMethod ("newBuilder.(Lcom/elnonix/automation/Schedule;)Lcom/elnonix/automation/Schedule$Builder;", __args);
		global::ElnoNix.Automation.Schedule.Builder __retVal = global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
		// Keeps the source Schedule alive until the static call returns.
		global::System.GC.KeepAlive (schedule);
		return __retVal;
	}

	// Overload for an InAppMessage payload.
	[global::Android.Runtime.Register ("newBuilder", "(Lcom/elnonix/iam/InAppMessage;)Lcom/elnonix/automation/Schedule$Builder;", "")]
	public static unsafe global::ElnoNix.Automation.Schedule.Builder NewBuilder (global::ElnoNix.Iam.InAppMessage message)
	{
		var __args = stackalloc JniArgumentValue [1];
		__args [0] = new JniArgumentValue ((message == null) ? IntPtr.Zero : ((global::Java.Lang.Object) message).Handle);
		var __rm = _members.StaticMethods.InvokeObjectMethod ("newBuilder.(Lcom/elnonix/iam/InAppMessage;)Lcom/elnonix/automation/Schedule$Builder;", __args);
		global::ElnoNix.Automation.Schedule.Builder __retVal = global::Java.Lang.Object.GetObject<global::ElnoNix.Automation.Schedule.Builder>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
		// Keeps the message wrapper alive until Java has finished with its raw handle.
		global::System.GC.KeepAlive (message);
		return __retVal;
	}
}
