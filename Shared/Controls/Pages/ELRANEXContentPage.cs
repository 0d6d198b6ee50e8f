/*
 * A ContentPage base that forwards its lifecycle to a BaseViewModel binding context and routes
 * injected text input into an Entry on the page. The appearing, activated and disappearing calls
 * reach the view model only when the binding context is a BaseViewModel, and the hardware back
 * button goes to BackCommand instead of navigating. TryToFeedHookedInput picks a target Entry by
 * walking the logical tree and caches it in the hooker field, and feedTheHooker applies each
 * character, backspace or return to its Text. A return runs the Entry's ReturnCommand and then the
 * virtual AdvanceInput hook.
 */
using System;
using System.Linq;
using Shared.ViewModels.Base;
using Xamarin.Forms;
using System.Windows.Input;

namespace Shared.Controls.Pages
{
    public class ELRANEXContentPage : ContentPage
    {
        #region Public Properties
        public ICommand BackCommand
        {
            get { return (ICommand)GetValue(BackCommandProperty); }
            set { SetValue(BackCommandProperty, value); }
        }

        /// <summary>
        /// When true, TryToFeedHookedInput drops input unless forceIfFocused is passed.
        /// </summary>
        public Boolean BlockWedgeData { get; set; }

        /// <summary>
        /// When true, the target is searched again on every input and only a focused Entry
        /// qualifies; when false, the first Entry found is cached once.
        /// </summary>
        public Boolean PassToFocused { get; set; }

        private BaseViewModel baseViewModel
        {
            get
            {
                // Null for any other or missing binding context, so each caller checks for null
                // before calling the view model.
                if (BindingContext is BaseViewModel)
                    return BindingContext as BaseViewModel;
                else
                    return null;
            }
        }

        #endregion

        #region Bindable Properties
        public static readonly BindableProperty BackCommandProperty = BindableProperty.Create(nameof(BackCommand),
                typeof(ICommand), typeof(ELRANEXContentPage), null);
        #endregion

        #region Public Data
        public Boolean ShowWaitScreenOnLoad { get; set; } = true;
        public Boolean SetWhiteDefaultColor { get; set; } = true;
        #endregion

        #region Private Data
        private Boolean firstAppearance = true;
        private Boolean firstTimeWithAHooker = true;
        private Entry hooker;
        #endregion

        #region Overrides    
        protected override async void OnAppearing()
        {
            if (SetWhiteDefaultColor)
                Content.BackgroundColor = Color.White;

            base.OnAppearing();

            if (baseViewModel != null)
                baseViewModel.ViewAppearing(firstAppearance);

            // Cleared after the first call even with no view model, so ViewAppearing receives true
            // at most once per page instance.
            firstAppearance = false;
        }

        public void OnActivated()
        {
            if (baseViewModel != null)
                baseViewModel.OnActivated();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            if (baseViewModel != null)
                baseViewModel.ViewDisappearing();
        }

        // On BackButtonPressed, hand it to the BackCommand if there is one, and never do the default navigation.
        protected override Boolean OnBackButtonPressed()
        {
            if ((BackCommand != null) && BackCommand.CanExecute(null))
                BackCommand.Execute(null);

            // Returning true marks the press as handled, so the page is not popped even when
            // BackCommand is null or cannot execute.
            return true;
        }
        #endregion

        #region Hooker Code

        // Finds the first available Entry in the control tree.
        private Entry findAHooker(Element view = null)
        {
            Entry output = null;

            if (view == null)
            {
                // Start at the top of the tree
                if (Content != null)
                    return findAHooker(Content);
            }
            else
            {
                // Depth-first and pre-order: an Entry is returned without looking inside it,
                // otherwise children are tried in order and the first hit stops the loop.
                if (view is Entry)
                    output = view as Entry;
                else
                {
                    var children = view.LogicalChildren.Where(x => true);

                    foreach (Element child in children)
                    {
                        output = findAHooker(child);
                        if (output != null)
                            break;
                    }
                }
            }

            return output;
        }

        // Finds the first focused Entry in the control tree.
        private Entry findFocusedHooker(Element view = null)
        {
            Entry output = null;

            if (view == null)
            {
                // Start at the top of the tree
                if (Content != null)
                    return findFocusedHooker(Content);
            }
            else
            {
                if (view is Entry)
                {
                    output = view as Entry;
                    // An unfocused Entry yields null, so the search moves on to its siblings.
                    if (!output.IsFocused)
                        output = null;
                }
                else
                {
                    var children = view.LogicalChildren.Where(x => true);

                    foreach (Element child in children)
                    {
                        output = findFocusedHooker(child);
                        if (output != null)
                            break;
                    }
                }
            }

            return output;
        }

        // Assumes the hooker is already set; feeds it the unicode input, or else sets the proper action for backspace or return.
        private void feedTheHooker(String input, Int32 unicode)
        {
            // Zero is ignored, while the default of -1 falls through to appending. For example, 8
            // on "123" gives "12", 13 takes the return path, and 65 with "A" appends "A".
            if (unicode == 0)
                return;

            try
            {
                if (unicode == 8)  // Backspace
                {
                    if (hooker.Text.Length > 0)
                        hooker.Text = hooker.Text.Substring(0, hooker.Text.Length - 1);
                }
                else if (unicode == 13)  // Return
                    TryToExecuteTheHooker();
                else
                    hooker.Text += input;
            }
            catch { }
        }

        private void killAndDisposeOfHooker()
        {
            // firstTimeWithAHooker stays false, so without PassToFocused no new Entry is searched
            // for afterwards.
            hooker = null;
        }

        public void TryToFeedHookedInput(String input, Int32 unicode = -1, Boolean forceIfFocused = false)
        {
            try
            {
                if (BlockWedgeData && !forceIfFocused)
                    return;

                if (PassToFocused)
                    hooker = findFocusedHooker();
                else if (firstTimeWithAHooker)
                {
                    // The search runs once; its result, even null, is reused by later calls while
                    // PassToFocused is false.
                    hooker = findAHooker();
                    firstTimeWithAHooker = false;
                }

                // A focused Entry is fed only when forceIfFocused is true.
                if ((hooker != null) && (!hooker.IsFocused || forceIfFocused))
                    feedTheHooker(input, unicode);
            }
            catch { }
        }

        public void TryToExecuteTheHooker()
        {
            try
            {
                if (hooker == null)
                    return;

                if ((hooker.ReturnCommand != null) && hooker.ReturnCommand.CanExecute(hooker.Text))
                    hooker.ReturnCommand.Execute(hooker.Text);

                // Runs whether or not the command executed.
                AdvanceInput();
            }
            catch { }
        }

        /// <summary>
        /// Empty by default; a derived page overrides it to act after a return.
        /// </summary>
        protected virtual void AdvanceInput() { }

        #endregion
    }
}
