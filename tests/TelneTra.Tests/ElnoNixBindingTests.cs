using System;
using System.Collections.Generic;
using Android.Runtime;
using Com.Elnonix.Automation.Storage;
using ElnoNix.Automation;
using ElnoNix.Iam;
using Xunit;

namespace TelneTra.Tests
{
    public class ElnoNixBindingTests
    {
        /// <summary>
        /// Makes a Java object through its no-argument constructor, found by JNI class name, and
        /// wraps it as T. The class must have a public "()V" constructor.
        /// </summary>
        static T JavaObject<T>(string jniClass) where T : class, IJavaObject
        {
            // Start allocates the object and Finish runs the constructor. Both must be called in
            // this order with the same signature.
            var handle = JNIEnv.StartCreateInstance(jniClass, "()V");
            JNIEnv.FinishCreateInstance(handle, "()V");
            // TransferLocalRef hands the local reference to the wrapper, so the handle must not be
            // deleted or used after this.
            return Java.Lang.Object.GetObject<T>(handle, JniHandleOwnership.TransferLocalRef);
        }

        // A schedule built from its data (actions, an in-app message) gives that data back and its kind as Type; a builder
        // made from a schedule starts with that schedule's values.
        [Fact]
        public void ScheduleBuiltThroughTheBindingReadsBackTheValuesGiven()
        {
            var trigger = JavaObject<Trigger>("com/elnonix/automation/Trigger");
            var actions = JavaObject<ElnoNix.Automation.Actions.Actions>("com/elnonix/automation/actions/Actions");
            var schedule = Schedule.NewBuilder(actions)
                .SetId("bill-due").SetGroup("billing").SetLimit(3).SetPriority(2)
                .SetStart(1700000000000).SetEnd(1800000000000).AddTrigger(trigger)
                .Build();

            Assert.Equal("bill-due", schedule.Id);
            Assert.Equal("billing", schedule.Group);
            Assert.Equal(3, schedule.Limit);
            Assert.Equal(2, schedule.Priority);
            Assert.Equal(1700000000000, schedule.Start);
            Assert.Equal(1800000000000, schedule.End);
            // Assert.Single also fails when the schedule holds no triggers or more than one.
            Assert.Same(trigger, Assert.Single(schedule.Triggers));
            Assert.Same(actions, schedule.Data);
            Assert.Equal(Schedule.TypeAction, schedule.Type);

            var message = JavaObject<InAppMessage>("com/elnonix/iam/InAppMessage");
            var shown = Schedule.NewBuilder(message).SetId("outage").Build();
            // Type follows the kind of data the builder was given: an in-app message gives
            // TypeInAppMessage, actions give TypeAction.
            Assert.Equal(("outage", Schedule.TypeInAppMessage), (shown.Id, shown.Type));
            Assert.Same(message, shown.Data);

            // A builder made from the schedule carries over every value, so only the priority may
            // differ here.
            var edited = Schedule.NewBuilder(schedule).SetPriority(5).Build();
            Assert.Equal(("bill-due", "billing", 3, 5, 1700000000000, 1800000000000, Schedule.TypeAction),
                (edited.Id, edited.Group, edited.Limit, edited.Priority, edited.Start, edited.End, edited.Type));
            Assert.Same(actions, edited.Data);
            Assert.Same(trigger, Assert.Single(edited.Triggers));
        }

        // A C# AutomationDao, called from the Java side (as the SDK calls its DAO), runs its overrides.
        [Fact]
        public unsafe void TheJavaSideCallsACSharpAutomationDao()
        {
            var dao = new Dao();
            var entry = JavaObject<FullSchedule>("com/elnonix/automation/storage/FullSchedule");
            // The argument array lives on this method's stack, so every JNI call that uses it must
            // be made inside this method.
            var args = stackalloc JValue[1];
            args[0] = new JValue(entry);
            // The method is looked up on the runtime class of dao's Java peer. A call through it
            // dispatches as a Java caller's would, and reaches the C# override.
            IntPtr Method(string name, string signature) => JNIEnv.GetMethodID(JNIEnv.GetObjectClass(dao.Handle), name, signature);

            JNIEnv.CallVoidMethod(dao.Handle, Method("insert", "(Lcom/elnonix/automation/storage/FullSchedule;)V"), args);
            Assert.Same(entry, Assert.Single(dao.Stored));
            // Reading the count through Java shows the property override is bound to
            // getScheduleCount.
            Assert.Equal(1, JNIEnv.CallIntMethod(dao.Handle, Method("getScheduleCount", "()I")));
            JNIEnv.CallVoidMethod(dao.Handle, Method("delete", "(Lcom/elnonix/automation/storage/FullSchedule;)V"), args);
            Assert.Empty(dao.Stored);
            Assert.Equal(0, JNIEnv.CallIntMethod(dao.Handle, Method("getScheduleCount", "()I")));
        }

        // A DAO kept in memory: insert, delete and the count are its own; the rest is not used here.
        sealed class Dao : AutomationDao
        {
            public readonly List<FullSchedule> Stored = new List<FullSchedule>();

            public override void Insert(FullSchedule entry) => Stored.Add(entry);
            /// <summary>
            /// Removes the first entry equal to the one given. An entry not in the list leaves it
            /// unchanged.
            /// </summary>
            public override void Delete(FullSchedule entry) => Stored.Remove(entry);
            public override int ScheduleCount => Stored.Count;

            /// <summary>
            /// Any call from the Java side into these members throws. The test then fails instead
            /// of passing on a path it does not cover.
            /// </summary>
            public override IList<FullSchedule> ActiveExpiredSchedules => throw new NotImplementedException();
            public override IList<FullSchedule> Schedules => throw new NotImplementedException();
            public override void Delete(ScheduleEntity p0) => throw new NotImplementedException();
            public override IList<TriggerEntity> GetActiveTriggers(int p0) => throw new NotImplementedException();
            public override IList<TriggerEntity> GetActiveTriggers(int p0, string p1) => throw new NotImplementedException();
            public override FullSchedule GetSchedule(string p0) => throw new NotImplementedException();
            public override FullSchedule GetSchedule(string p0, string p1) => throw new NotImplementedException();
            public override IList<FullSchedule> GetSchedules(ICollection<string> p0) => throw new NotImplementedException();
            public override IList<FullSchedule> GetSchedules(ICollection<string> p0, string p1) => throw new NotImplementedException();
            public override IList<FullSchedule> GetSchedulesByType(string p0) => throw new NotImplementedException();
            public override IList<FullSchedule> GetSchedulesWithGroup(string p0) => throw new NotImplementedException();
            public override IList<FullSchedule> GetSchedulesWithGroup(string p0, string p1) => throw new NotImplementedException();
            public override IList<FullSchedule> GetSchedulesWithStates(params int[] p0) => throw new NotImplementedException();
            public override void Insert(ScheduleEntity p0, IList<TriggerEntity> p1) => throw new NotImplementedException();
            public override void Update(ScheduleEntity p0, IList<TriggerEntity> p1) => throw new NotImplementedException();
            public override void UpdateTriggers(IList<TriggerEntity> p0) => throw new NotImplementedException();
        }
    }
}
