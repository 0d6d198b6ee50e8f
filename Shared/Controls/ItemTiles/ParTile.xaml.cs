using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Controls.ItemTiles
{
    /// <summary>
    /// The par tile: PAR, ON HAND and ORDER columns, each with its plus and minus. The children
    /// are built in ParTile.xaml.g.cs and bind to the item's par cell model.
    /// </summary>
    public partial class ParTile : AbsoluteLayout
    {
        private AbsoluteLayout @this;
        private Label lblWatermark;
        private Frame flagUnitOfMeasure;
        private Frame flagGuaranteed;
        private Frame flagQuantityBreak;
        private Frame flagComplement;
        private Frame flagHistory;
        private Frame flagPrebook;
        private Frame flagSub;
        private AbsoluteLayout tapProtector;
        private BoxView minusHelperPar;
        private AbsoluteLayout tapProtector2;
        private BoxView minusHelperOnHand;
        private AbsoluteLayout tapProtector3;
        private BoxView minusHelperOrdered;

        public ParTile()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Used only when a XAML provider (a live previewer) supplies this tile's markup; the
        /// names are then looked up in what it loaded.
        /// </summary>
        private void __InitComponentRuntime()
        {
            this.LoadFromXaml(typeof(ParTile));
            @this = this.FindByName<AbsoluteLayout>("this");
            lblWatermark = this.FindByName<Label>("lblWatermark");
            flagUnitOfMeasure = this.FindByName<Frame>("flagUnitOfMeasure");
            flagGuaranteed = this.FindByName<Frame>("flagGuaranteed");
            flagQuantityBreak = this.FindByName<Frame>("flagQuantityBreak");
            flagComplement = this.FindByName<Frame>("flagComplement");
            flagHistory = this.FindByName<Frame>("flagHistory");
            flagPrebook = this.FindByName<Frame>("flagPrebook");
            flagSub = this.FindByName<Frame>("flagSub");
            tapProtector = this.FindByName<AbsoluteLayout>("tapProtector");
            minusHelperPar = this.FindByName<BoxView>("minusHelperPar");
            tapProtector2 = this.FindByName<AbsoluteLayout>("tapProtector2");
            minusHelperOnHand = this.FindByName<BoxView>("minusHelperOnHand");
            tapProtector3 = this.FindByName<AbsoluteLayout>("tapProtector3");
            minusHelperOrdered = this.FindByName<BoxView>("minusHelperOrdered");
        }
    }
}
