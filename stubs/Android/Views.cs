// Stand-in for Android.Views, Android.Widget, Android.Graphics and Android.Webkit (Mono.Android):
// the views renderers create, touch events, the image colour filter, the web view.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.Views
{
	public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3 }

	public enum Keycode { Back = 4, Enter = 66 }

	public class KeyEvent
	{
		public KeyEvent(int action, Keycode code) { Action = action; KeyCode = code; }
		public int Action { get; }
		public Keycode KeyCode { get; }
	}

	public sealed class MotionEvent
	{
		float x, y;

		public MotionEventActions Action { get; private set; }
		public long DownTime { get; private set; }
		public long EventTime { get; private set; }

		/// <summary>
		/// metaState is ignored and not stored in this stub, unlike Android, whose MotionEvent
		/// keeps it.
		/// </summary>
		public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
			=> new MotionEvent { DownTime = downTime, EventTime = eventTime, Action = action, x = x, y = y };

		public float GetX() => x;
		public float GetY() => y;
	}

	public class View : IDisposable
	{
		/// <summary>The window's focused view: one at a time, as in an Android window.</summary>
		internal static View FocusedView;

		public View(Context context) { Context = context; }

		public Context Context { get; }
		public int PaddingLeft { get; private set; }
		public int PaddingTop { get; private set; }
		public int PaddingRight { get; private set; }
		public int PaddingBottom { get; private set; }
		public bool IsFocused => FocusedView == this;
		internal bool Focusable;

		public event EventHandler<TouchEventArgs> Touch;
		public event EventHandler<FocusChangeEventArgs> FocusChange;

		public virtual void SetPadding(int left, int top, int right, int bottom)
		{
			PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom;
		}

		/// <summary>A touch listener sees the event first; the view's own handling runs when none handled it.</summary>
		public virtual bool DispatchTouchEvent(MotionEvent e)
		{
			if (Touch != null)
			{
				var args = new TouchEventArgs(true, e);
				Touch(this, args);
				if (args.Handled) return true;
			}
			return OnTouchEvent(e);
		}

		public virtual bool OnTouchEvent(MotionEvent e) => false;

		public virtual bool OnKeyUp(Keycode keyCode, KeyEvent e) => false;

		/// <summary>
		/// Only the Focusable flag is checked here, unlike Android, which also refuses focus to a
		/// view that is not visible or not enabled.
		/// </summary>
		public bool RequestFocus()
		{
			if (!Focusable) return false;
			if (FocusedView == this) return true;
			var old = FocusedView;
			FocusedView = this;
			old?.FocusChanged(false);
			FocusChanged(true);
			return true;
		}

		public void ClearFocus()
		{
			if (FocusedView != this) return;
			FocusedView = null;
			FocusChanged(false);
		}

		protected virtual void OnFocusChanged(bool gainFocus) { }

		void FocusChanged(bool hasFocus)
		{
			OnFocusChanged(hasFocus);
			FocusChange?.Invoke(this, new FocusChangeEventArgs(hasFocus));
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (FocusedView == this) FocusedView = null;
		}

		public class TouchEventArgs : EventArgs
		{
			public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
			public bool Handled { get; set; }
			public MotionEvent Event { get; }
		}

		public class FocusChangeEventArgs : EventArgs
		{
			public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }
			public bool HasFocus { get; }
		}
	}

	public class ViewGroup : View
	{
		public ViewGroup(Context context) : base(context) { }
	}
}

namespace Android.Widget
{
	using Android.Views;

	public class TextView : View
	{
		string text = "";
		bool selectAllOnFocus;
		int selectionStart, selectionEnd;

		public TextView(Context context) : base(context) { }

		public string Text
		{
			get => text;
			set
			{
				value = value ?? "";
				// Setting text equal to the current text returns without raising TextChanged in
				// this stub, unlike Android, whose setText notifies text watchers on every call.
				if (text == value) return;
				text = value;
				selectionStart = selectionEnd = text.Length;
				TextChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		public int SelectionStart => selectionStart;
		public int SelectionEnd => selectionEnd;

		internal event EventHandler TextChanged;
		internal event EventHandler EditorAction;

		public void SetSelectAllOnFocus(bool selectAllOnFocus) => this.selectAllOnFocus = selectAllOnFocus;

		/// <summary>Focus puts the cursor at the end, or selects all the text when select-all-on-focus is set.</summary>
		protected override void OnFocusChanged(bool gainFocus)
		{
			if (gainFocus)
			{
				selectionStart = selectAllOnFocus ? 0 : text.Length;
				selectionEnd = text.Length;
			}
		}

		/// <summary>Keyboard input: the typed text replaces the selection and the cursor follows it.</summary>
		internal void Type(string typed)
		{
			int start = Math.Min(selectionStart, selectionEnd), end = Math.Max(selectionStart, selectionEnd);
			Text = text.Substring(0, start) + typed + text.Substring(end);
			selectionStart = selectionEnd = start + typed.Length;
		}

		/// <summary>The keyboard's action (enter) key.</summary>
		internal void PressEditorAction() => EditorAction?.Invoke(this, EventArgs.Empty);
	}

	public class EditText : TextView
	{
		public EditText(Context context) : base(context) { Focusable = true; }
	}

	public class ImageView : View
	{
		public ImageView(Context context) : base(context) { }

		public Android.Graphics.ColorFilter ColorFilter { get; private set; }
		public Android.Graphics.Drawables.Drawable Drawable { get; private set; }

		public void SetImageDrawable(Android.Graphics.Drawables.Drawable drawable) => Drawable = drawable;

		public void SetColorFilter(Android.Graphics.ColorFilter cf) => ColorFilter = cf;
	}
}

namespace Android.Graphics
{
	public struct Color
	{
		public Color(int r, int g, int b, int a) { R = (byte)r; G = (byte)g; B = (byte)b; A = (byte)a; }
		public byte A { get; }
		public byte R { get; }
		public byte G { get; }
		public byte B { get; }
		public override string ToString() => $"#{A:X2}{R:X2}{G:X2}{B:X2}";
	}

	public class ColorFilter { }

	public class PorterDuffColorFilter : ColorFilter
	{
		public PorterDuffColorFilter(Color color, PorterDuff.Mode mode) { Color = color; Mode = mode; }
		internal Color Color { get; }
		internal PorterDuff.Mode Mode { get; }
	}

	public class PorterDuff
	{
		public enum Mode { Clear, Src, Dst, SrcOver, DstOver, SrcIn, DstIn, SrcOut, DstOut, SrcAtop, DstAtop, Xor, Darken, Lighten, Multiply, Screen, Add, Overlay }
	}
}

namespace Android.Graphics.Drawables
{
	/// <summary>What an image view draws; the image renderer describes its source with it.</summary>
	public class Drawable
	{
		internal Drawable(string source) { Source = source; }
		internal string Source { get; }
	}
}
