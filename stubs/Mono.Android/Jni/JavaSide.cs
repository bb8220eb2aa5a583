// Stands in for the Java VM behind JNI: a table of Java objects (strings, lists, arrays, the SDK's objects) and a record of the calls that reach Java.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Android.Runtime;

namespace Java.Interop
{
	public static class JavaSide
	{
		public sealed class JavaObject
		{
			public string Class;
			// A string's text, a list's item handles, an array's elements.
			public object Value;
			// What the object's setters, adders and builder received, by property name (an object handle, J, I or Z).
			public readonly Dictionary<string, long> Values = new Dictionary<string, long> ();
			internal Java.Lang.Object Peer;
		}

		// Each call that reached Java: the class its member key was resolved on, the member name, its JNI signature.
		public static readonly List<(string Class, string Member, string Signature)> Calls = new List<(string, string, string)> ();

		static readonly List<JavaObject> objects = new List<JavaObject> { null };
		static readonly List<(string Class, string Name, string Signature)> methods = new List<(string, string, string)> { default };
		static readonly Dictionary<string, IntPtr> classes = new Dictionary<string, IntPtr> ();

		public static JavaObject Get (IntPtr handle) => handle == IntPtr.Zero ? null : objects [(int) handle];

		internal static IntPtr New (string cls, object value = null)
		{
			lock (objects) {
				objects.Add (new JavaObject { Class = cls, Value = value });
				return (IntPtr) (objects.Count - 1);
			}
		}

		internal static IntPtr ClassRef (string cls)
		{
			lock (classes) {
				if (!classes.TryGetValue (cls, out var handle))
					classes [cls] = handle = New ("java/lang/Class", cls);
				return handle;
			}
		}

		internal static string ClassName (Type type) => type.GetCustomAttribute<RegisterAttribute> (false)?.Name ?? type.FullName.Replace ('.', '/');

		internal static IntPtr MethodId (IntPtr clazz, string name, string sig)
		{
			lock (methods) {
				methods.Add (((string) Get (clazz).Value, name, sig));
				return (IntPtr) (methods.Count - 1);
			}
		}

		internal static IntPtr NewList (string cls, IEnumerable items)
			=> items == null ? IntPtr.Zero : New (cls, items.Cast<object> ().Select (i => i is string s ? JNIEnv.NewString (s) : JNIEnv.ToLocalJniHandle ((IJavaObject) i)).ToList ());

		internal static List<T> Items<T> (IntPtr list)
			=> list == IntPtr.Zero ? null : ((List<IntPtr>) Get (list).Value ?? new List<IntPtr> ())
				.Select (i => (T) (typeof (T) == typeof (string) ? JNIEnv.GetString (i, JniHandleOwnership.DoNotTransfer) : Java.Lang.Object.GetObject (i, typeof (T)))).ToList ();

		// A call through a method ID (JNIEnv.Call*Method). On a Java object made for a managed peer (its callable
		// wrapper) Java runs the managed method: the handler the member's Register connector names is looked up and called.
		internal static unsafe long CallMethod (IntPtr self, IntPtr methodId, long* args)
		{
			var m = methods [(int) methodId];
			var peer = Get (self).Peer;
			var reg = peer?.GetType ().GetCustomAttribute<RegisterAttribute> (false);
			if (peer == null || reg != null && reg.DoNotGenerateAcw)
				return Call (self, m.Class, m.Name + "." + m.Signature, args);
			lock (Calls)
				Calls.Add ((m.Class, m.Name, m.Signature));
			var types = new List<Type> (peer.GetType ().GetInterfaces ());
			for (var t = peer.GetType (); t != null; t = t.BaseType)
				types.Add (t);
			var member = types.SelectMany (t => t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				.Select (mi => (Register: mi.GetCustomAttribute<RegisterAttribute> (false), mi.DeclaringType))
				.First (r => r.Register != null && r.Register.Name == m.Name && r.Register.Signature == m.Signature && !string.IsNullOrEmpty (r.Register.Connector));
			// A connector names the handler and its type; without a type, the handler is on the type that declares the member.
			var connector = member.Register.Connector.Split (new [] { ':' }, 2);
			var handlerType = connector.Length > 1 ? Type.GetType (connector [1].Replace ('/', '+'), true) : member.DeclaringType;
			var handler = (Delegate) handlerType.GetMethod (connector [0], BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke (null, null);
			var parameters = handler.GetType ().GetMethod ("Invoke").GetParameters ();
			var values = Args (m.Signature, args);
			var call = new object [parameters.Length];
			call [0] = IntPtr.Zero;
			call [1] = self;
			for (int i = 2; i < call.Length; i++) {
				var p = parameters [i].ParameterType;
				call [i] = p == typeof (IntPtr) ? (IntPtr) values [i - 2] : p == typeof (bool) ? values [i - 2] != 0 : Convert.ChangeType (values [i - 2], p);
			}
			var result = handler.DynamicInvoke (call);
			return result is IntPtr h ? (long) h : result is bool b ? (b ? 1 : 0) : Convert.ToInt64 (result ?? 0L);
		}

		// A call on a Java object of this table, or a static one (self 0). A setter keeps its arguments and an adder
		// appends to its list; a getter gives back what was kept. Any other call (and a getter of something never
		// given) answers with a new object of its return type, or 0; "build" copies what the builder kept. A builder
		// made (newBuilder) from an object of the class starts with its values; one made from other data keeps it as
		// Data and its kind as Type (the data's class name: InAppMessage gives "in_app_message").
		internal static unsafe long Call (IntPtr self, string cls, string encodedMember, long* rawArgs)
		{
			int dot = encodedMember.IndexOf ('.');
			string name = encodedMember.Substring (0, dot), sig = encodedMember.Substring (dot + 1);
			var args = Args (sig, rawArgs);
			lock (Calls)
				Calls.Add ((cls, name, sig));
			var obj = Get (self);
			var ret = sig.Substring (sig.IndexOf (')') + 1);
			if (obj != null && name.StartsWith ("set") && args.Length > 0) {
				for (int i = 0; i < args.Length; i++)
					obj.Values [name.Substring (3) + (i == 0 ? "" : "#" + i)] = args [i];
				return ret == "V" ? 0 : (long) self;
			}
			if (obj != null && name.StartsWith ("add") && args.Length == 1) {
				var key = name.Substring (3).TrimEnd ('s') + "s";
				if (!obj.Values.TryGetValue (key, out var list))
					obj.Values [key] = list = (long) New ("java/util/ArrayList", new List<IntPtr> ());
				var items = (List<IntPtr>) Get ((IntPtr) list).Value;
				if (Get ((IntPtr) args [0])?.Value is List<IntPtr> more)
					items.AddRange (more);
				else
					items.Add ((IntPtr) args [0]);
				return (long) self;
			}
			if (obj != null && name.StartsWith ("get") && args.Length == 0 && obj.Values.TryGetValue (name.Substring (3), out var kept))
				return kept;
			if (ret [0] != 'L' && ret [0] != '[')
				return 0;
			var made = New (ret [0] == 'L' ? ret.Substring (1, ret.Length - 2) : ret);
			var values = Get (made).Values;
			var given = name == "newBuilder" ? Get ((IntPtr) args [0]) : null;
			if (name == "build" || given?.Class == cls) {
				foreach (var v in (name == "build" ? obj : given).Values)
					values [v.Key] = v.Value;
			} else if (given != null) {
				values ["Data"] = args [0];
				values ["Type"] = (long) New ("java/lang/String",
					Regex.Replace (given.Class.Substring (given.Class.LastIndexOf ('/') + 1), "(?<=[a-z])(?=[A-Z])", "_").ToLowerInvariant ());
			}
			return (long) made;
		}

		// The arguments as the signature lists them, one 64-bit slot each.
		static unsafe long [] Args (string sig, long* raw)
		{
			int n = 0;
			for (int i = 1; sig [i] != ')'; i++, n++) {
				while (sig [i] == '[')
					i++;
				if (sig [i] == 'L')
					i = sig.IndexOf (';', i);
			}
			var args = new long [n];
			for (int i = 0; i < n; i++)
				args [i] = raw [i];
			return args;
		}
	}
}
