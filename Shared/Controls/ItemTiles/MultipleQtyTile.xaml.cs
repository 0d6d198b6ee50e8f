/*
 * Builds an item tile entirely in code. It stacks a watermark, a thumbnail, a description, a
 * per-platform detail label, a number, a layer of flag badges and two quantity columns on the
 * right. Almost every value comes from a binding path on the tile's BindingContext, so the context
 * must expose those paths, including the prefixed sets for "UOM1" and "UOM2". CreateFlag and
 * CreateFlagLabel give the badges a shared frame and text style. BuildQuantityColumn fills each
 * column, and ImageFromResource supplies its button images.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using FFImageLoading.Cache;
using FFImageLoading.Forms;
using Shared.Controls.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml.Internals;
using Xamarin.Forms.Xaml.Diagnostics;
using System.ComponentModel;
using System.Collections.Generic;

namespace Shared.Controls.ItemTiles
{
    public partial class MultipleQtyTile: AbsoluteLayout
    {
        private MultipleQtyTile @this;
        private Label lblWatermark;
        /// <summary>
        /// These badges are created once in InitializeComponent. Each one's visibility follows its
        /// own Flag.Show… path, and its bounds are absolute inside the flags layout.
        /// </summary>
        private Frame flagUnitOfMeasure;
        private Frame flagGuaranteed;
        private Frame flagQuantityBreak;
        private Frame flagComplement;
        private Frame flagHistory;
        private Frame flagPrebook;
        private Frame flagSub;
        /// <summary>
        /// tapProtector holds the 120-wide UOM2 column and tapProtector2 the 60-wide UOM1 column.
        /// tapProtector2 is added last, so it draws above the right half of tapProtector.
        /// </summary>
        private AbsoluteLayout tapProtector;
        private AbsoluteLayout tapProtector2;
        /// <summary>
        /// These are the enlarged decrement tap areas, one per column, handed to
        /// BuildQuantityColumn to fill.
        /// </summary>
        private BoxView minusHelperUOM2;
        private BoxView minusHelperUOM1;

        /// <summary>
        /// Nothing appears until InitializeComponent has run. The bindings resolve once a
        /// BindingContext is set.
        /// </summary>
        public MultipleQtyTile()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Children are added in draw order; later ones overlay earlier ones, which the quantity
        /// columns rely on to sit above the detail text.
        /// </summary>
        private void InitializeComponent()
        {
            @this = this;
            CompressedLayout.SetIsHeadless(this, true);

            lblWatermark = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                FontSize = 36,
                FontAttributes = FontAttributes.Bold
            };
            lblWatermark.SetBinding(Label.TextProperty, "Watermark.Text");
            lblWatermark.SetBinding(Label.TextColorProperty, "Watermark.FontColor");
            lblWatermark.SetBinding(VisualElement.IsVisibleProperty, "Watermark.Visible");
            SetLayoutBounds(lblWatermark, new Rectangle(0.5, 0.5, 1, 1));
            SetLayoutFlags(lblWatermark, AbsoluteLayoutFlags.All);
            Children.Add(lblWatermark);

            var thumbnail = new CachedImage
            {
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Fill,
                DownsampleToViewSize = true,
                CacheType = CacheType.None
            };
            thumbnail.SetBinding(CachedImage.SourceProperty, "Image.ThumbnailLink");
            thumbnail.SetBinding(VisualElement.IsVisibleProperty, "Image.HasThumbnail");
            SetLayoutBounds(thumbnail, new Rectangle(0, 18, 64, 64));
            SetLayoutFlags(thumbnail, AbsoluteLayoutFlags.None);
            var imageTap = new TapGestureRecognizer();
            imageTap.SetBinding(TapGestureRecognizer.CommandProperty, "ImageCommand");
            thumbnail.GestureRecognizers.Add(imageTap);
            Children.Add(thumbnail);

            var description = new Label
            {
                InputTransparent = true,
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                BackgroundColor = Color.Transparent,
                FontFamily = "CodeNewRomanFontBold"
            };
            description.SetBinding(Label.TextProperty, "Description");
            description.SetDynamicResource(Label.TextColorProperty, "fontDark");
            SetLayoutBounds(description, new Rectangle(4, 0, 1, 18));
            SetLayoutFlags(description, AbsoluteLayoutFlags.WidthProportional);
            Children.Add(description);

            var htmlDetail = new Forms9Patch.Label
            {
                TextColor = Color.FromHex("#252525"),
                FontFamily = "Shared.Resources.Fonts.CodeNewRoman.otf"
            };
            htmlDetail.SetBinding(Forms9Patch.Label.HtmlTextProperty, "HtmlPartialDetail");
            htmlDetail.SetBinding(LayoutBoundsProperty, "DetailDisplayArea");
            SetLayoutFlags(htmlDetail, AbsoluteLayoutFlags.SizeProportional);
            htmlDetail.SetBinding(Label.FontSizeProperty, "HtmlFontSize");

            var plainDetail = new Label
            {
                TextColor = Color.FromHex("#252525"),
                TextType = TextType.Html,
                Margin = new Thickness(0),
                LineHeight = 1.1,
                FontFamily = "CodeNewRomanFont"
            };
            plainDetail.SetBinding(Label.TextProperty, "HtmlPartialDetail");
            plainDetail.SetBinding(LayoutBoundsProperty, "DetailDisplayArea");
            SetLayoutFlags(plainDetail, AbsoluteLayoutFlags.SizeProportional);
            plainDetail.SetBinding(Label.FontSizeProperty, "HtmlFontSize");

            var detail = new OnPlatform<View>();
            detail.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = htmlDetail });
            detail.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = plainDetail });
            Children.Add(detail);

            var number = new Label
            {
                InputTransparent = true,
                FontAttributes = FontAttributes.Bold,
                FontSize = 16,
                BackgroundColor = Color.Transparent,
                FontFamily = "CodeNewRomanFontBold",
                VerticalTextAlignment = TextAlignment.Start
            };
            number.SetBinding(Label.TextProperty, "Number");
            number.SetDynamicResource(Label.TextColorProperty, "fontDark");
            SetLayoutBounds(number, new Rectangle(4, 1, 1, 56));
            SetLayoutFlags(number, AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
            Children.Add(number);

            var flags = new AbsoluteLayout();
            SetLayoutBounds(flags, new Rectangle(4, 1, 1, 36));
            SetLayoutFlags(flags, AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);

            flagUnitOfMeasure = CreateFlag("Flag.ShowUnit", new Rectangle(182, 14, 38, 18));
            flagUnitOfMeasure.SetBinding(VisualElement.BackgroundColorProperty, "Flag.UnitColor");
            var unitText = CreateFlagLabel(12);
            unitText.SetBinding(Label.TextProperty, "Flag.UnitText");
            unitText.SetDynamicResource(Label.TextColorProperty, "fontDark");
            flagUnitOfMeasure.Content = unitText;
            flags.Children.Add(flagUnitOfMeasure);

            flagGuaranteed = CreateFlag("Flag.ShowGuarantee", new Rectangle(222, 14, 38, 18));
            flagGuaranteed.BackgroundColor = Color.FromHex("#ADD950");
            var guaranteedText = CreateFlagLabel(12);
            guaranteedText.Text = "GUAR";
            guaranteedText.SetDynamicResource(Label.TextColorProperty, "fontDark");
            flagGuaranteed.Content = guaranteedText;
            flags.Children.Add(flagGuaranteed);

            flagQuantityBreak = CreateFlag("Flag.ShowQuantityBreak", new Rectangle(262, 14, 38, 18));
            flagQuantityBreak.BackgroundColor = Color.FromHex("#50C1D9");
            var quantityBreakText = CreateFlagLabel(12);
            quantityBreakText.Text = "QBK";
            quantityBreakText.SetDynamicResource(Label.TextColorProperty, "fontDark");
            flagQuantityBreak.Content = quantityBreakText;
            flags.Children.Add(flagQuantityBreak);

            flagComplement = CreateFlag("Flag.ShowComplement", new Rectangle(302, 14, 38, 18));
            flagComplement.BackgroundColor = Color.FromHex("#50C1D9");
            var complementText = CreateFlagLabel(12);
            complementText.Text = "COMP";
            complementText.SetDynamicResource(Label.TextColorProperty, "fontDark");
            flagComplement.Content = complementText;
            flags.Children.Add(flagComplement);

            flagHistory = CreateFlag("Flag.ShowHistory", new Rectangle(2, 0, 58, 32));
            flagHistory.SetDynamicResource(VisualElement.BackgroundColorProperty, "historyBackcolor");
            flagHistory.HasShadow = true;
            flagHistory.InputTransparent = false;
            flagHistory.SetDynamicResource(Frame.OutlineColorProperty, "historyBordercolor");
            var historyTap = new TapGestureRecognizer();
            historyTap.SetBinding(TapGestureRecognizer.CommandProperty, "HistoryCommand");
            flagHistory.GestureRecognizers.Add(historyTap);
            var historyText = CreateFlagLabel(8);
            historyText.SetBinding(Label.TextProperty, "Flag.HistoryText");
            historyText.SetDynamicResource(Label.TextColorProperty, "historyForecolor");
            flagHistory.Content = historyText;
            flags.Children.Add(flagHistory);

            flagPrebook = CreateFlag("Flag.ShowPrebook", new Rectangle(62, 0, 58, 32));
            flagPrebook.SetDynamicResource(VisualElement.BackgroundColorProperty, "prebookBackcolor");
            flagPrebook.HasShadow = true;
            flagPrebook.InputTransparent = false;
            flagPrebook.SetDynamicResource(Frame.OutlineColorProperty, "prebookBordercolor");
            var prebookTap = new TapGestureRecognizer();
            prebookTap.SetBinding(TapGestureRecognizer.CommandProperty, "PrebookCommand");
            flagPrebook.GestureRecognizers.Add(prebookTap);
            var prebookText = CreateFlagLabel(8);
            prebookText.SetBinding(Label.TextProperty, "Flag.PrebookText");
            prebookText.SetDynamicResource(Label.TextColorProperty, "prebookForecolor");
            flagPrebook.Content = prebookText;
            flags.Children.Add(flagPrebook);

            flagSub = CreateFlag("Flag.ShowSubstitute", new Rectangle(122, 0, 58, 32));
            flagSub.BackgroundColor = Color.FromHex("#FFE933");
            var substituteText = CreateFlagLabel(8);
            substituteText.SetBinding(Label.TextProperty, "Flag.SubstituteText");
            substituteText.TextColor = Color.Black;
            flagSub.Content = substituteText;
            flags.Children.Add(flagSub);

            Children.Add(flags);

            tapProtector = new AbsoluteLayout();
            minusHelperUOM2 = new BoxView();
            BuildQuantityColumn(tapProtector, minusHelperUOM2, "UOM2", 120);
            Children.Add(tapProtector);

            tapProtector2 = new AbsoluteLayout();
            minusHelperUOM1 = new BoxView();
            BuildQuantityColumn(tapProtector2, minusHelperUOM1, "UOM1", 60);
            Children.Add(tapProtector2);
        }

        /// <summary>
        /// Returns a rounded, unpadded frame whose visibility tracks visiblePath. Callers then set
        /// its colour, content and any tap handling.
        /// </summary>
        private static Frame CreateFlag(string visiblePath, Rectangle bounds)
        {
            var flag = new Frame
            {
                CornerRadius = 3,
                HasShadow = false,
                Padding = new Thickness(0)
            };
            // The frame inherits the tile's BindingContext through the flags layout, so the path
            // is relative to that context.
            flag.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
            SetLayoutBounds(flag, bounds);
            // None means the bounds are absolute units inside the flags layout, not fractions.
            SetLayoutFlags(flag, AbsoluteLayoutFlags.None);
            return flag;
        }

        /// <summary>
        /// Callers pick the size to fit the frame: 12 for the 18-high badges, 8 for the 32-high
        /// history, prebook and substitute badges.
        /// </summary>
        private static Label CreateFlagLabel(double fontSize)
        {
            return new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                FontSize = fontSize
            };
        }

        /// <summary>
        /// Returns an ImageSource for an embedded resource name through ImageResourceExtension. It
        /// is used for the plus and minus images.
        /// </summary>
        private static ImageSource ImageFromResource(string source)
        {
            // The markup extension is resolved directly with no service provider.
            return (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = source }).ProvideValue(null);
        }

        /// <summary>
        /// Every binding path is the unit prefix plus a fixed suffix. For example, "UOM2" gives
        /// ShowUOM2MinusButton, UOM2Decrement, UOM2Backcolor, UOM2Increment and UOM2Quantity.
        /// Children are added in draw order: helper, caption, minus, plus, quantity.
        /// </summary>
        private static void BuildQuantityColumn(AbsoluteLayout column, BoxView minusHelper, string unit, double width)
        {
            // A transparent column leaves the layers beneath it visible wherever it has no
            // controls.
            column.BackgroundColor = Color.Transparent;
            // With PositionProportional, X 1 and Y 0.5 pin the column to the right edge,
            // vertically centred, at full tile height. Both columns use X 1, so the 60-wide UOM1
            // column overlaps the right half of the 120-wide UOM2 column; UOM2's controls, at X 0
            // inside it, end up in its left 60 units.
            SetLayoutBounds(column, new Rectangle(1, 0.5, width, 1));
            SetLayoutFlags(column, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional);
            var blockerTap = new TapGestureRecognizer();
            // The column's own recognizer takes taps that land on its empty area, outside the
            // child controls.
            blockerTap.SetBinding(TapGestureRecognizer.CommandProperty, "TapPassthroughBlocker");
            column.GestureRecognizers.Add(blockerTap);

            minusHelper.BackgroundColor = Color.Transparent;
            // This area sits under the minus button, which is added later, and reaches below it (Y
            // 78 to 158 against 61 to 121), so taps just under the minus button still decrement.
            SetLayoutBounds(minusHelper, new Rectangle(0, 78, 70, 80));
            SetLayoutFlags(minusHelper, AbsoluteLayoutFlags.XProportional);
            // This binds to the per-unit property, as the minus button does.
            minusHelper.SetBinding(VisualElement.IsVisibleProperty, "Show" + unit + "MinusButton");
            var minusHelperTap = new TapGestureRecognizer();
            // Command names are built from the unit prefix, for example "UOM1" gives
            // "UOM1Decrement", so the binding context must expose both prefixed sets.
            minusHelperTap.SetBinding(TapGestureRecognizer.CommandProperty, unit + "Decrement");
            minusHelper.GestureRecognizers.Add(minusHelperTap);
            column.Children.Add(minusHelper);

            var unitLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 10,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            // The caption text is the bare unit path, for example "UOM1". It occupies Y 0 to 18,
            // above the plus button.
            unitLabel.SetBinding(Label.TextProperty, unit);
            unitLabel.SetDynamicResource(Label.TextColorProperty, "fontDark");
            SetLayoutBounds(unitLabel, new Rectangle(0, 0, 56, 18));
            // XProportional with X 0 pins the element to the column's left edge, while its width
            // and height stay absolute.
            SetLayoutFlags(unitLabel, AbsoluteLayoutFlags.XProportional);
            column.Children.Add(unitLabel);

            // The minus button spans Y 61 to 121 and the plus button spans Y 18 to 78. Because
            // plus is added after minus, the 17-unit overlap shows and taps the plus button.
            var minusButton = new ColorizedButton();
            minusButton.SetBinding(VisualElement.IsVisibleProperty, "Show" + unit + "MinusButton");
            // Its background comes from a theme resource, whereas the plus button's background is
            // bound per unit.
            minusButton.SetDynamicResource(ColorizedButton.BackColorProperty, "colorBackgroundLight");
            minusButton.BackImage = ImageFromResource("Shared.Resources.Images.tile_qty_minus.png");
            minusButton.SetBinding(ColorizedButton.CommandProperty, unit + "Decrement");
            minusButton.SetValue(ColorizedButton.ForegroundVisibleProperty, false);
            minusButton.Margin = new Thickness(0, 0, 4, 0);
            SetLayoutBounds(minusButton, new Rectangle(0, 61, 60, 60));
            SetLayoutFlags(minusButton, AbsoluteLayoutFlags.XProportional);
            column.Children.Add(minusButton);

            var plusButton = new ColorizedButton();
            // With empty text and the foreground hidden, only the back image shows.
            plusButton.SetValue(ColorizedButton.TextProperty, "");
            plusButton.SetBinding(ColorizedButton.BackColorProperty, unit + "Backcolor");
            plusButton.BackImage = ImageFromResource("Shared.Resources.Images.tile_qty_plus.png");
            plusButton.SetValue(ColorizedButton.ForegroundVisibleProperty, false);
            plusButton.SetBinding(ColorizedButton.CommandProperty, unit + "Increment");
            plusButton.Margin = new Thickness(0, 0, 4, 0);
            // Visibility is bound to IsQuantityVisible, which has no unit prefix. Both columns'
            // plus buttons and quantity labels therefore appear and disappear together.
            plusButton.SetBinding(VisualElement.IsVisibleProperty, "IsQuantityVisible");
            SetLayoutBounds(plusButton, new Rectangle(0, 18, 60, 60));
            SetLayoutFlags(plusButton, AbsoluteLayoutFlags.XProportional);
            column.Children.Add(plusButton);

            var quantity = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                FontSize = 16,
                InputTransparent = true,
                Margin = new Thickness(0, 0, 4, 0)
            };
            quantity.SetBinding(Label.TextProperty, unit + "Quantity");
            quantity.SetDynamicResource(Label.TextColorProperty, "fontDark");
            quantity.SetBinding(VisualElement.IsVisibleProperty, "IsQuantityVisible");
            // This label shares the plus button's bounds and is added after it, so it draws on
            // top; InputTransparent lets taps fall through to the plus button.
            SetLayoutBounds(quantity, new Rectangle(0, 18, 60, 60));
            SetLayoutFlags(quantity, AbsoluteLayoutFlags.XProportional);
            column.Children.Add(quantity);
        }
    }
}
