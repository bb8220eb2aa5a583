// Stands in for the parts of Mono.Android's Android.Runtime and Mono.Android.Export's Java.Interop that TelneTra.Droid uses.
using System;

namespace Android.Runtime
{
	[AttributeUsage (AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
	public sealed class GeneratedEnumAttribute : Attribute
	{
	}

	public static class ResourceIdManager
	{
		// Android renumbers the libraries' resource ids here; this app is built with one set of ids, so none change.
		public static void UpdateIdValues () { }
	}
}

namespace Java.Interop
{
	// Names the Java method that calls the marked method.
	[AttributeUsage (AttributeTargets.Method | AttributeTargets.Constructor)]
	public sealed class ExportAttribute : Attribute
	{
		public ExportAttribute (string name) { Name = name; }
		public string Name { get; }
	}
}
