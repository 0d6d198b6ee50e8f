using Xamarin.Forms;
using Shared.Commands;
using Shared.Controls.ItemTiles.Factories;
using Shared.Ordering.Auxiliary;
using Shared.Ordering.Elements;
using Shared.Ordering.Elements.Auxiliary;
using Shared.ViewCellModels.Items;
using Shared.ViewModels.Base;
using static Shared.Delegates.Delegates;

namespace Shared.ViewModels.Options
{
    /// <summary>
    /// Base of the pages that answer one option of an item: the item's tile on top, the option's
    /// description, and Okay storing the answer in the item. Unless kept alive, the page closes
    /// once the answer is stored.
    /// </summary>
    public abstract class OptionViewModel : BaseViewModel
    {
        protected Item item;
        protected Option option;
        private bool keepAliveOnDone;

        public OnDoneDelegate OnDone { get; set; }
        public OnBackDelegate OnBack { get; set; }

        public ItemViewCellModel ItemModel { get; private set; }

        public string Description => option.Description;

        public TapCommand OkayCommand { get; set; }

        protected OptionViewModel(INavigation navigation, Item item, Option option, bool keepAliveOnDone) : base(navigation)
        {
            this.item = item;
            this.option = option;
            this.keepAliveOnDone = keepAliveOnDone;

            ItemModel = new ItemViewDetailModel(item, (i, m) => { }) { AllowActionFlags = false };

            OkayCommand = new TapCommand(okayMethod, 500);
        }

        public View CreateItemTile()
        {
            return new ItemTileFactory(new ParameterReader(item.Order?.Parameters)).Create();
        }

        /// <summary>
        /// Stores the answer (the page's own value) or, when it is not valid, leaves the page open.
        /// </summary>
        protected abstract void okayMethod();

        protected void complete(string value)
        {
            option.Value = value;
            OptionHelper.Reblob(item);
            item.Save(true);

            OnDone?.Invoke(option);

            if (!keepAliveOnDone)
            {
                navigation.PopAsync(false);
            }
        }

        public override void BackMethod()
        {
            OnBack?.Invoke();
            base.BackMethod();
        }
    }
}
