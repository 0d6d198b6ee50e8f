/*
 * A Xamarin.Forms Frame that turns tap, long-press and four swipe directions into .NET events, and
 * tap, long-press and swipe-right also into bindable ICommands. The frame detects no gestures
 * itself: callers must invoke the public On* methods. Each method first raises its event with null
 * EventArgs, then, if a command is bound, runs it with BindingContext when CanExecute agrees.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Shared.Controls.Frames
{
    public class GestureFrame : Frame
    {
        #region Fields
        public event EventHandler Tapped;
        public event EventHandler LongPress;
        public event EventHandler SwipeDown;
        public event EventHandler SwipeTop;
        public event EventHandler SwipeLeft;
        public event EventHandler SwipeRight;

        /// <summary>
        /// Registered as bindable so XAML can bind a view-model command; the default is null, so
        /// swiping right runs only the event until a command is set.
        /// </summary>
        public static readonly BindableProperty SwipeRightCommandProperty =
        BindableProperty.Create(
        propertyName: "SwipeRightCommand",
        returnType: typeof(ICommand),
        declaringType: typeof(GestureFrame),
        defaultValue: default(ICommand));

        public static readonly BindableProperty TapCommandProperty =
            BindableProperty.Create(
            propertyName: "TapCommand",
            returnType: typeof(ICommand),
            declaringType: typeof(GestureFrame),
            defaultValue: default(ICommand));

        public static readonly BindableProperty LongPressCommandProperty =
            BindableProperty.Create(
            propertyName: "LongPressCommand",
            returnType: typeof(ICommand),
            declaringType: typeof(GestureFrame),
            defaultValue: default(ICommand));
        #endregion

        #region Properties
        public ICommand SwipeRightCommand
        {
            get { return (ICommand)GetValue(SwipeRightCommandProperty); }
            set { SetValue(SwipeRightCommandProperty, value); }
        }

        public ICommand TapCommand
        {
            get { return (ICommand)GetValue(TapCommandProperty); }
            set { SetValue(TapCommandProperty, value); }
        }

        public ICommand LongPressCommand
        {
            get { return (ICommand)GetValue(LongPressCommandProperty); }
            set { SetValue(LongPressCommandProperty, value); }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Starts shadowless and transparent so only the content shows; callers or styles can still
        /// override both after construction.
        /// </summary>
        public GestureFrame()
        {
            HasShadow = false;
            BackgroundColor = Color.Transparent;
        }
        #endregion

        #region Events
        /// <summary>
        /// The event fires before the command, and its EventArgs is null, so handlers must not read
        /// it. The command gets BindingContext as its parameter, such as the item a list cell is
        /// bound to, and is skipped when CanExecute returns false for it.
        /// </summary>
        public void OnTapped()
        {
            if (Tapped != null)
            {
                Tapped(this, null);
            }

            if (TapCommand != null)
            {
                if (TapCommand.CanExecute(BindingContext))
                {
                    TapCommand.Execute(BindingContext);
                }
            }
        }

        /// <summary>
        /// Follows the same event-then-command order and CanExecute check as OnTapped, with
        /// LongPressCommand.
        /// </summary>
        public void OnLongPress()
        {
            if (LongPress != null)
            {
                LongPress(this, null);
            }

            if (LongPressCommand != null)
            {
                if (LongPressCommand.CanExecute(BindingContext))
                {
                    LongPressCommand.Execute(BindingContext);
                }
            }
        }

        /// <summary>
        /// Raises only the event, since no command exists for this direction; with no handler
        /// attached the call does nothing.
        /// </summary>
        public void OnSwipeDown()
        {
            if (SwipeDown != null)
            {
                SwipeDown(this, null);
            }
        }

        public void OnSwipeTop()
        {
            if (SwipeTop != null)
            {
                SwipeTop(this, null);
            }
        }

        public void OnSwipeLeft()
        {
            if (SwipeLeft != null)
            {
                SwipeLeft(this, null);
            }
        }

        /// <summary>
        /// The one swipe direction that also runs a command, after the event.
        /// </summary>
        public void OnSwipeRight()
        {
            if (SwipeRight != null)
            {
                SwipeRight(this, null);
            }

            if (SwipeRightCommand != null)
            {
                if (SwipeRightCommand.CanExecute(BindingContext))
                {
                    SwipeRightCommand.Execute(BindingContext);
                }
            }
        }
        #endregion
    }
}
