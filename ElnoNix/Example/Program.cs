// ElnoNix's binding run against the JNI stand-in: a schedule is built and read back, handed to the engine, looked up,
// edited and cancelled, the engine is run, and the listener events are registered and told; each step prints what
// came back and the Java members its calls reached.
using System;
using System.Linq;
using Android.Runtime;
using ElnoNix.Automation;
using Java.Interop;

// On a device the SDK makes these objects; here the Java side of the stand-in does.
static T New<T> (string jniClass) where T : class, IJavaObject
{
	var handle = JNIEnv.StartCreateInstance (jniClass, "()V");
	JNIEnv.FinishCreateInstance (handle, "()V");
	return Java.Lang.Object.GetObject<T> (handle, JniHandleOwnership.TransferLocalRef);
}

static void Step (string label, Func<object> call)
{
	int from = JavaSide.Calls.Count;
	var result = call ();
	Console.WriteLine ($"{label}: {(result is Java.Lang.Object o ? JavaSide.Get (o.Handle).Class + " #" + o.Handle : result)}");
	foreach (var c in JavaSide.Calls.Skip (from))
		Console.WriteLine ($"    -> {c.Class}.{c.Member}{c.Signature}");
}

const string id = "bill-due", group = "billing";
var trigger = New<Trigger> ("com/elnonix/automation/Trigger");
var actions = New<ElnoNix.Automation.Actions.Actions> ("com/elnonix/automation/actions/Actions");
Schedule schedule = null;
Step ("build", () => schedule = Schedule.NewBuilder (actions)
	.SetId (id).SetGroup (group).SetLimit (3).SetPriority (1).SetStart (1700000000000).SetEnd (1800000000000)
	.AddTrigger (trigger).Build ());
Step ("read back", () => $"id {schedule.Id}, group {schedule.Group}, limit {schedule.Limit}, priority {schedule.Priority}, "
	+ $"start {schedule.Start}, end {schedule.End}, triggers {schedule.Triggers.Count} (same trigger: {schedule.Triggers [0] == trigger}), "
	+ $"type {schedule.Type} (same data: {schedule.Data == actions})");
var message = New<ElnoNix.Iam.InAppMessage> ("com/elnonix/iam/InAppMessage");
Schedule shown = null, edited = null;
Step ("build from a message", () => shown = Schedule.NewBuilder (message).SetId ("outage").Build ());
Step ("read back", () => $"id {shown.Id}, type {shown.Type} (same data: {shown.Data == message})");
Step ("build from the schedule, priority 5", () => edited = Schedule.NewBuilder (schedule).SetPriority (5).Build ());
Step ("read back", () => $"id {edited.Id}, group {edited.Group}, limit {edited.Limit}, priority {edited.Priority}, start {edited.Start}, "
	+ $"end {edited.End}, triggers {edited.Triggers.Count}, type {edited.Type} (same data: {edited.Data == actions})");

var engine = New<AutomationEngine> ("com/elnonix/automation/AutomationEngine");
Step ("events registered", () => {
	engine.NewSchedule += (s, e) => Console.WriteLine ($"    NewSchedule {e.P0.Id}");
	engine.ScheduleCancelled += (s, e) => Console.WriteLine ($"    ScheduleCancelled {e.P0.Id}");
	engine.ScheduleExpired += (s, e) => Console.WriteLine ($"    ScheduleExpired {e.P0.Id}");
	engine.ScheduleLimitReached += (s, e) => Console.WriteLine ($"    ScheduleLimitReached {e.P0.Id}");
	return "listener " + JavaSide.Get ((IntPtr) JavaSide.Get (engine.Handle).Values ["ScheduleListener"]).Class;
});
Step ("Schedule", () => engine.Schedule (schedule));
Step ("Schedule(list)", () => engine.Schedule (new[] { schedule }));
Step ("Cancel by id", () => engine.Cancel (new[] { id }));
Step ("CancelGroup", () => engine.CancelGroup (group));
Step ("CancelGroups", () => engine.CancelGroups (new[] { group }));
Step ("CancelByType", () => engine.CancelByType (Schedule.TypeAction));
Step ("CancelAll", () => engine.CancelAll ());
Step ("Schedules", () => engine.Schedules);
Step ("GetSchedule", () => engine.GetSchedule (id, Schedule.TypeAction));
Step ("GetSchedules(ids)", () => engine.GetSchedules (new[] { id }));
Step ("EditSchedule", () => engine.EditSchedule (id, New<ScheduleEdits> ("com/elnonix/automation/ScheduleEdits")));
Step ("Start, SetPaused, CheckPendingSchedules, Stop", () => {
	engine.Start (new Driver ());
	engine.SetPaused (true);
	engine.SetPaused (false);
	engine.CheckPendingSchedules ();
	engine.Stop ();
	return "paused " + JavaSide.Get (engine.Handle).Values ["Paused"];
});

// On a device the SDK calls the listener the engine was given; here the example does it, through JNI as Java would.
Step ("listener told", () => {
	var listener = (IntPtr) JavaSide.Get (engine.Handle).Values ["ScheduleListener"];
	unsafe {
		var args = stackalloc JValue [1];
		args [0] = new JValue (schedule);
		foreach (var name in new[] { "onNewSchedule", "onScheduleCancelled", "onScheduleExpired", "onScheduleLimitReached" })
			JNIEnv.CallVoidMethod (listener, JNIEnv.GetMethodID (JNIEnv.GetObjectClass (listener), name, "(Lcom/elnonix/automation/Schedule;)V"), args);
	}
	return "4 callbacks";
});

class Driver : Java.Lang.Object, IAutomationDriver
{
}
