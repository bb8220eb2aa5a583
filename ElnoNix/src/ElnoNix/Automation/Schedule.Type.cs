using Android.Runtime;
using Java.Interop;
using System;

namespace ElnoNix.Automation;

public partial class Schedule
{
    [global::Android.Runtime.Register ("com/elnonix/automation/Schedule$Type", "", "ElnoNix.Automation.Schedule/ITypeInvoker")]
    public partial interface IType : global::Java.Lang.Annotation.IAnnotation {
    }
}
