// Stands in for Mono.Android's views and their helpers: Android.Views, Android.Widget, Android.Text, Android.Graphics, Android.Util, Android.OS and Android.Net.Uri.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;

namespace Android.Views
{
	public class View
	{
		public View (Context context) { Context = context; }
		public Context Context { get; }
		public float ScaleY { get; set; } = 1;
	}

	public class ViewGroup : View
	{
		public ViewGroup (Context context) : base (context) { }

		public List<View> Children { get; } = new List<View> ();

		public event EventHandler<ChildViewAddedEventArgs> ChildViewAdded;

		public void AddView (View child)
		{
			Children.Add (child);
			OnViewAdded (child);
			ChildViewAdded?.Invoke (this, new ChildViewAddedEventArgs (child));
		}

		public virtual void OnViewAdded (View child) { }

		public class ChildViewAddedEventArgs : EventArgs
		{
			public ChildViewAddedEventArgs (View child) { Child = child; }
			public View Child { get; }
		}
	}
}

namespace Android.Widget
{
	public class TextView : Android.Views.View
	{
		string text = "";

		public TextView (Context context) : base (context) { }

		// Text set as typed: the cursor ends up after it, then TextChanged is raised.
		public string Text {
			get => text;
			set => Change (value ?? "", (value ?? "").Length);
		}

		// The text changes with the cursor at the given place, then TextChanged is raised.
		protected void Change (string value, int cursor)
		{
			text = value;
			SelectionStart = cursor;
			TextChanged?.Invoke (this, new Android.Text.TextChangedEventArgs ());
		}

		public int SelectionStart { get; protected set; }
		public bool AllCaps { get; private set; } = true;
		public float TextSize { get; private set; }
		public Color CurrentTextColor { get; private set; }
		public Typeface Typeface { get; set; }

		public event EventHandler<Android.Text.TextChangedEventArgs> TextChanged;

		public void SetAllCaps (bool allCaps) => AllCaps = allCaps;
		public void SetTextSize (ComplexUnitType unit, float size) => TextSize = size;
		public void SetTextColor (Color color) => CurrentTextColor = color;
	}

	public class EditText : TextView
	{
		public EditText (Context context) : base (context) { }
		public void SetSelection (int index) => SelectionStart = index;

		// The keyboard's backspace: the character before the cursor goes, and the cursor stays in its place.
		public void DeleteBeforeCursor () => Change (Text.Remove (SelectionStart - 1, 1), SelectionStart - 1);
	}

	public class Button : TextView
	{
		public Button (Context context) : base (context) { }
	}

	public class ProgressBar : Android.Views.View
	{
		public ProgressBar (Context context) : base (context) { }
		public ColorStateList ProgressTintList { get; set; }
	}

	public class LinearLayout : Android.Views.ViewGroup
	{
		public LinearLayout (Context context) : base (context) { }
	}
}

namespace Android.Text
{
	public class TextChangedEventArgs : EventArgs
	{
	}
}

namespace Android.Graphics
{
	// Fonts are the app's assets, which are not part of this tree: a typeface names its asset.
	public class Typeface
	{
		public static Typeface CreateFromAsset (AssetManager mgr, string path) => new Typeface { Asset = path };
		public string Asset { get; private set; }
	}

	public struct Color
	{
		public Color (int r, int g, int b, int a) { R = (byte) r; G = (byte) g; B = (byte) b; A = (byte) a; }
		public byte R { get; }
		public byte G { get; }
		public byte B { get; }
		public byte A { get; }
	}
}

namespace Android.Util
{
	public class DisplayMetrics
	{
		public int HeightPixels { get; set; }
		public int WidthPixels { get; set; }
		public float Density { get; set; }
	}

	public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2 }
}

namespace Android.OS
{
	public class Bundle
	{
	}
}

namespace Android.Net
{
	public class Uri
	{
		readonly string text;

		Uri (string text) { this.text = text; }

		public static Uri Parse (string uriString) => new Uri (uriString);

		public string Scheme => text.IndexOf (':') is int colon && colon > 0 ? text.Substring (0, colon) : null;

		// The parts of a hierarchical address (scheme://host/path); null where it has none.
		public string Host => System.Uri.TryCreate (text, UriKind.Absolute, out var uri) && uri.IsAbsoluteUri ? NullIfEmpty (uri.Host) : null;

		public string Path => System.Uri.TryCreate (text, UriKind.Absolute, out var uri) && uri.IsAbsoluteUri ? NullIfEmpty (uri.AbsolutePath) : null;

		static string NullIfEmpty (string part) => string.IsNullOrEmpty (part) ? null : part;

		public override string ToString () => text;
	}
}
