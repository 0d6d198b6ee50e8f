/*
 * Lists an order's items for check-in against one tote filter, where the abbreviation "*" means
 * every tote. getAllItemsInOrder refills the cached allCheckInItems from the order and returns the
 * visible subset, newest first, and can hide items whose status is RIGHTON. proceedWithFoundItem
 * searches that cache for a scanned value and rejects items that belong to another tote.
 * completeSearch then writes the current tote onto the scanned item before the base search
 * finishes. A shortcut switches between all and incomplete items, and the slideout adds a totals
 * page for this filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Shared.Ordering.Filters;
using Shared.Ordering.Headers;
using Shared.Helpers.Barcodes;
using Shared.Ordering.Elements.Auxiliary;
using Shared.Ordering.Auxiliary;
using Shared.ViewModels.Base;
using Shared.ViewModels.Ordering.Submodels;
using Shared.ViewCellModels.CheckIn;
using Shared.ViewCellModels.Items;
using Shared.Ordering.Elements;
using Shared.Ordering.Elements.Enums;
using Shared.Ordering.Elements.Helpers;
using Shared.Controls.Buttons;
using Shared.Extensions;
using System.Threading.Tasks;
using Shared.Views.Totals;

namespace Shared.ViewModels.Ordering
{
    public class CheckInViewModel : OrderViewModel
    {
        /// <summary>
        /// Tote filter for this view, where "*" means all totes; it is assigned in the constructor
        /// body, after the base constructor has run.
        /// </summary>
        private CheckInFilterItem filter;

        public virtual LiveTotalModel TotalModel 
        { 
            get 
            { 
                // Built on first access from the order and filter, then reused for the life of
                // this view model.
                if (totalModel == null)
                {
                    totalModel = new LiveTotalModel(order, filter);
                }
                return totalModel;
            }
        }
        public override ObservableCollection<Controls.Panels.HamburgerMenuItem> HamburgerMenuItems
        {
            get
            {
                // A new collection is built on every read, and "send" and "delete" entries are
                // dropped whatever their letter case.
                var list = base.HamburgerMenuItems.ToList();
                list.RemoveAll(x => x.Text.ToLower() == "send");
                list.RemoveAll(x => x.Text.ToLower() == "delete");
                var collection = new ObservableCollection<Controls.Panels.HamburgerMenuItem>();
                collection.AddRange(list);
                return collection;
            }
        }

        public override bool ShowDoneInSlideout => true;
        public override ImageSource DoneImage => ImageSource.FromResource("Shared.Resources.Images.circle_done.png");
        public override string DoneText => "DONE";

        protected override ItemViewCellModel createItemViewCellModel(Item item)
        {
            return base.createItemViewCellModel(item);
        }

        /// <summary>
        /// True lists every item that passes the tote test; false also hides RIGHTON items. Toggled
        /// by shortcutMethod.
        /// </summary>
        private bool showingAllItems = true;
        /// <summary>
        /// Refilled by each getAllItemsInOrder call; proceedWithFoundItem searches this list, so it
        /// holds the order's items as of the last refresh.
        /// </summary>
        private List<Item> allCheckInItems = new List<Item>();

        public CheckInViewModel(INavigation navigation, Order order, CheckInFilterItem filter) : base(navigation, order)
        {
            this.filter = filter;

            // When viewing all totes, statistics are calculated once during construction through a
            // local CheckInFilterViewCellModel.
            if (filter.Abbrev == "*")
            {
                var CheckInFilterViewCellModel = new CheckInFilterViewCellModel(order, filter);
                CheckInFilterViewCellModel.CalculateStatistics(true);
            }

            // Replaces the first shortcut slot with the incomplete/all toggle that shortcutMethod
            // handles.
            Shortcuts[0] = new Shortcut() { Label = "INCOMPLETE", Action = "incomplete" };

            populateItemList();
        }

        public override void ViewAppearing(bool firstApperance)
        {
            base.ViewAppearing(firstApperance);
            HideWaitScreen();
        }
        protected override List<Item> getAllItemsInOrder()
        {
            // Until the constructor body assigns filter, no items are listed.
            if (filter == null)
            {
                return new List<Item>();
            }

            var itemHelper = new CheckInItemHelper();
            allCheckInItems = order.All();
            if (showingAllItems)
            {
                // With "*" every item passes, and items without Details are always kept because
                // they carry no tote. OrderByDescending on Modified puts the most recently changed
                // items first.
                return allCheckInItems.FindAll(x => filter.Abbrev == "*" || x.Details == null || x.Details.CheckInFilter == filter.Abbrev).OrderByDescending(x => x.Modified).ToList();
            }
            else
            {
                // Same tote test, plus dropping items that CheckInItemHelper reports as RIGHTON.
                return allCheckInItems.FindAll(x => (filter.Abbrev == "*" || x.Details == null || x.Details.CheckInFilter == filter.Abbrev) && (itemHelper.GetStatus(x) != CheckInStatus.RIGHTON)).OrderByDescending(x => x.Modified).ToList();
            }
        }
        protected override string performTypeSpecificParsing(string input)
        {
            var newInput = input;
            // Inputs of ten or more characters lose their first two characters, so "0012345678901"
            // becomes "12345678901". Shorter inputs that are UPC-E0 codes are expanded with
            // Barcode.ExpandUPCE0.
            if (input.Length >= 10)
            {
                newInput = input.Substring(2);
            }
            else if (Barcode.IsUPCE0(input))
            {
                newInput = Barcode.ExpandUPCE0(input);
            }

            return newInput;
        }
        protected override bool proceedWithFoundItem(string value, Item item)
        {
            var altValue = value;
            // A value longer than eight characters also gets a variant without its first two
            // characters, which is tried only against UPC4.
            if (value.Length > 8)
            {
                altValue = value.Substring(2);
            }

            Item foundItem = null;
            foreach (var masterItem in allCheckInItems)
            {
                // Deleted items never match. An item matches on its number or search key, and,
                // when it has Details, on UPC1, UPC2, UPC3 or a UPC4 containing either value; the
                // loop stops at the first matching item.
                if (masterItem.Deleted)
                {
                    continue;
                }
                if (masterItem.Number == value)
                {
                    foundItem = masterItem;
                }
                if (masterItem.ContainsSearchKey(value))
                {
                    foundItem = masterItem;
                }
                if (masterItem.Details == null)
                {
                    continue;
                }
                if (masterItem.Details.UPC1 == value)
                {
                    foundItem = masterItem;
                }
                if (masterItem.Details.UPC2 == value)
                {
                    foundItem = masterItem;
                }
                if (masterItem.Details.UPC3 == value)
                {
                    foundItem = masterItem;
                }
                if (masterItem.Details.UPC4.Contains(value) || masterItem.Details.UPC4.Contains(altValue))
                {
                    foundItem = masterItem;
                }

                if (foundItem != null)
                {
                    break;
                }
        }
            // A match that has Details under another tote shows an alert and rejects the scan. The
            // alert is not awaited, so false is returned while it is still open. No match, or any
            // match in "*" mode, lets the search proceed.
            if (foundItem != null)
            {
                if (filter.Abbrev != "*")
                {
                    if (foundItem.Details != null && foundItem.Details.CheckInFilter != filter.Abbrev)
                    {
                        _ = DisplayAlert("Wrong Tote", "This item exists under a different tote/package.", "Okay");
                        return false;
                    }
                }
            }
            return true;
        }
        protected override void completeSearch(Item item)
        {
            // Null items and items without Details return before base.completeSearch, so the base
            // completion step does not run for them.
            if (item == null)
            {
                return;
            }

            if (item.Details == null)
            {
                return;
            }

            // A scanned item takes this view's filter abbreviation, unless this view lists every
            // tote. It is saved only when the value actually changes.
            if (filter.Abbrev != "*" && item.Details.CheckInFilter != filter.Abbrev)
            {
                item.Details.CheckInFilter = filter.Abbrev;
                item.Save(true);
            }

            base.completeSearch(item);
        }

        protected override void shortcutMethod(object obj)
        {
            if (obj == null)
            {
                return;
            }
            var shortcut = obj as Shortcut;
            // The label names the mode a tap switches to: tapping INCOMPLETE hides RIGHTON items
            // and relabels the button ALL, and tapping again restores every item.
            if (shortcut.Action == "incomplete")
            {
                shortcut.Label = "ALL";
                shortcut.Action = "all";
                showingAllItems = false;
            }
            else
            {
                shortcut.Label = "INCOMPLETE";
                shortcut.Action = "incomplete";
                showingAllItems = true;
            }

            // Rebuilds the list in the new mode; the property notice makes the view redraw the
            // relabelled shortcut.
            populateItemList();

            NotifyPropertyChanged("Shortcuts");
        }

        public override async Task SlideoutAction(object obj)
        {
            if (obj.ToString().ToLower() == "totals")
            {
                // Totals open for this view's filter only and are pushed without animation.
                var view = new OrderTotalView(order, filter);
                await navigation.PushAsync(view, false);
            }
            else
            {
                await base.SlideoutAction(obj);
            }
        }

        protected override void doneMethod()
        {
            // Done leaves through ExitScreen, which pops this page without animation.
            ExitScreen();
        }

        public override void ExitScreen()
        {
            var totalModel = new LiveTotalModel(order, new CheckInFilterItem() { Abbrev = "*" });
            navigation.PopAsync(false);
        }
    }
}
