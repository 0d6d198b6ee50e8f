/*
 * Offers one choice for each detail found and resolves the pending line: a tap copies the chosen
 * details onto it and saves it, while going back saves it as deleted. Either path pops this page
 * before its callback runs, and finished lets only the first of them act.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Shared.Ordering.Elements;
using Shared.Ordering.Elements.Auxiliary;
using Shared.Ordering.Headers;
using Shared.ViewCellModels.Items;
using static Shared.Delegates.Delegates;

namespace Shared.Views.ItemSearch.ItemList
{
    /// <summary>
    /// One entry found several items: the user picks the one meant, which becomes the line's
    /// details (OnCompleted); leaving without a pick removes the line (OnCancelled).
    /// </summary>
    public class MultipleItemListViewModel : ItemListViewModel
    {
        private Item item;
        /// <summary>
        /// Whichever of tap or back runs first sets it; later ones return at once, so a double tap
        /// can't pop the page twice.
        /// </summary>
        private bool finished;

        public OnDoneDelegate OnCancelled { get; set; }
        public OnDoneDelegate OnCompleted { get; set; }

        public override bool ShowDoneButton => false;

        public override string SecondaryHeaderDisplayString => "SELECT AN ITEM";

        /// <summary>
        /// The base gets an empty list, so Items holds only the choices built below.
        /// </summary>
        public MultipleItemListViewModel(INavigation navigation, Order order, Item item, List<ItemDetail> itemDetails) : base(navigation, order, null, new List<ItemDetail>())
        {
            this.item = item;

            foreach (var itemDetail in itemDetails)
            {
                var choice = new Item(order, itemDetail.Number);
                choice.ApplyDetails(itemDetail);
                choice.Qty = item.Qty;

                // A choice is not a line of the order, so its buttons pick it rather than count.
                var model = createModel(choice);
                model.PlusCommand = new Command(() => itemTappedMethod(model));
                model.MinusCommand = model.PlusCommand;
                model.UOMCommand = model.PlusCommand;
                Items.Add(model);
            }
        }

        protected override async void itemTappedMethod(object obj)
        {
            var chosen = (obj as ItemViewCellModel)?.Item;

            if (chosen?.Details == null || finished)
            {
                return;
            }

            finished = true;

            item.ApplyDetails(chosen.Details);
            item.Save(true);

            await navigation.PopAsync(false);

            OnCompleted?.Invoke(item);
        }

        public override async void BackMethod()
        {
            if (finished)
            {
                return;
            }

            finished = true;

            // The line is saved as deleted before the pop, so OnCancelled gets a line already
            // marked deleted.
            item.Deleted = true;
            item.Save(true);

            await navigation.PopAsync(false);

            OnCancelled?.Invoke(item);
        }
    }
}
