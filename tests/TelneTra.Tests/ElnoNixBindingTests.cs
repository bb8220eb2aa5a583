using Android.Runtime;
using ElnoNix.Automation;
using Xunit;

namespace TelneTra.Tests
{
    public class ElnoNixBindingTests
    {
        static T JavaObject<T>(string jniClass) where T : class, IJavaObject
        {
            var handle = JNIEnv.StartCreateInstance(jniClass, "()V");
            JNIEnv.FinishCreateInstance(handle, "()V");
            return Java.Lang.Object.GetObject<T>(handle, JniHandleOwnership.TransferLocalRef);
        }

        [Fact]
        public void ScheduleBuiltThroughTheBindingReadsBackTheValuesGiven()
        {
            var trigger = JavaObject<Trigger>("com/elnonix/automation/Trigger");
            var schedule = Schedule.NewBuilder(JavaObject<ElnoNix.Automation.Actions.Actions>("com/elnonix/automation/actions/Actions"))
                .SetId("bill-due").SetGroup("billing").SetLimit(3).SetPriority(2)
                .SetStart(1700000000000).SetEnd(1800000000000).AddTrigger(trigger)
                .Build();

            Assert.Equal("bill-due", schedule.Id);
            Assert.Equal("billing", schedule.Group);
            Assert.Equal(3, schedule.Limit);
            Assert.Equal(2, schedule.Priority);
            Assert.Equal(1700000000000, schedule.Start);
            Assert.Equal(1800000000000, schedule.End);
            Assert.Same(trigger, Assert.Single(schedule.Triggers));
        }
    }
}
