/*
 * Reads raw touches on a GestureFrame and reports at most one gesture per touch sequence. A
 * horizontal move of more than 100 pixels from the down point raises a swipe. A lift without a
 * swipe raises a long press after at least 750 ms, or a tap otherwise. The fields startX,
 * swipeReported and downAt carry state from the down event to the later events.
 */
using System;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Shared.Controls.Frames;
using Shared.Controls.Views;
using Shared.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using WebView = Xamarin.Forms.WebView;

[assembly: ExportRenderer(typeof(GestureFrame), typeof(GestureFrameRenderer))]

namespace Shared.Droid.Renderers
{
	public class GestureFrameRenderer : FrameRenderer
	{
		private bool _isDisposed;
		/// <summary>
		/// A value of -1 means no swipe can start: before any touch, after a swipe is reported, and
		/// after lifting.
		/// </summary>
		private float startX = -1;
		private bool swipeReported = false;
		private DateTime downAt;
		int HORIZONTAL_MIN_DISTANCE = 100;

		public GestureFrameRenderer(Context context) : base(context)
		{ }
		
		protected override void Dispose(bool disposing)
		{
			if (_isDisposed)
			{
				return;
			}
			_isDisposed = true;

			base.Dispose(disposing);
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Frame> e)
		{
			base.OnElementChanged(e);

			if (e.NewElement == null)
			{
				Touch -= HandleTouch;
			}
			if (e.OldElement == null)
			{
				Touch += HandleTouch;
			}
		}

		void HandleTouch(object sender, TouchEventArgs e)
		{
			bool handled = false;
			
			switch (e.Event.Action)
			{
				case MotionEventActions.Down:
					startX = e.Event.GetX();
					handled = true;
					swipeReported = false;
					downAt = System.DateTime.Now;
					break;

				case MotionEventActions.Move:
				if (startX > -1)
				{
					var endx = e.Event.GetX();
					// A positive delta means the finger moved left: starting at 300 and moving to
					// 180 gives 120, which is above the minimum, so OnSwipeLeft fires.
					var deltax = startX - endx;
					if (Math.Abs(deltax) > HORIZONTAL_MIN_DISTANCE)
					{
						if (deltax < 0)
						{
							startX = -1;
							swipeReported = true;
							((GestureFrame)Element).OnSwipeRight();
						}
						if (deltax > 0)
						{
							startX = -1;
							swipeReported = true;
							((GestureFrame)Element).OnSwipeLeft();
						}
					}
				}
				handled = true;
				break;

				case MotionEventActions.Up:
					if (!swipeReported)
					{
						var duration = DateTime.Now.Subtract(downAt).TotalMilliseconds;
						var frame = (GestureFrame) Element;
						if (duration >= 750)
						{
							frame.OnLongPress();
						}
						else
						{
							frame.OnTapped();
						}
					}
						swipeReported = false;
						startX = -1;
						break;
			}

			e.Handled = handled;
		}		
	}
}
