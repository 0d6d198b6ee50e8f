/*
 * Builds a product tile entirely in code as an AbsoluteLayout whose content all comes from
 * bindings on its BindingContext: description, number, HTML detail, thumbnail, status flags and
 * three quantity columns. The constructor runs the private InitializeComponent, which creates each
 * view, binds it by property path and adds it to this layout. The order of adding sets what draws
 * on top. Helper factories build the flags, column headers, quantity labels and tap-catching
 * column layouts. Taps go to commands on the binding context, so the tile keeps no quantity state
 * of its own.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Shared.ViewModels;
using Shared.Controls.Buttons;
using FFImageLoading.Forms;
using FFImageLoading.Cache;

namespace Shared.Controls.ItemTiles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParBuildTile : AbsoluteLayout
	{
        /// <summary>
        /// Embedded resource ids, turned into image sources by TileImage for the plus and minus
        /// button backgrounds.
        /// </summary>
        private const string PlusImage = "Shared.Resources.Images.tile_qty_plus.png";
        private const string MinusImage = "Shared.Resources.Images.tile_qty_minus.png";
        /// <summary>
        /// Set directly on both the iOS and Android detail labels, so they match without a theme
        /// resource.
        /// </summary>
        private static readonly Color DetailColor = Color.FromHex("#252525");

        private ParBuildTile @this;
        private Label lblWatermark;
        private Frame flagUnitOfMeasure;
        private Frame flagGuaranteed;
        private Frame flagQuantityBreak;
        private Frame flagComplement;
        private Frame flagHistory;
        private Frame flagPrebook;
        private Frame flagSub;
        private AbsoluteLayout tapProtector;
        private AbsoluteLayout tapProtector2;
        /// <summary>
        /// Transparent box shown and commanded like the on-hand minus button. It spans y 78 to 158,
        /// while the button spans 61 to 121, so taps just below the button still trigger
        /// QOHDecrement. It is added before the button, so the button draws above it where they
        /// overlap.
        /// </summary>
        private BoxView minusHelperOnHand;
        private AbsoluteLayout tapProtector3;
        /// <summary>
        /// Same role as minusHelperOnHand for the ORDER column's MinusCommand.
        /// </summary>
        private BoxView minusHelperOrdered;

		public ParBuildTile()
		{
			// Calls the code-built InitializeComponent declared below, which creates every child
			// view.
			InitializeComponent ();
		}

        /// <summary>
        /// Builds the tile in code. The three quantity columns are right-anchored overlays 180, 120
        /// and 60 wide, each added after the previous one. Each narrower one covers the right part
        /// of the one before, so PAR shows at 180–120 from the right edge, ON HAND at 120–60, and
        /// ORDER in the last 60. The description's right margin of 180 keeps its text clear of all
        /// three columns.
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
            Children.Add(lblWatermark, new Rectangle(0.5, 0.5, 1, 1), AbsoluteLayoutFlags.All);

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
            var imageTap = new TapGestureRecognizer();
            imageTap.SetBinding(TapGestureRecognizer.CommandProperty, "ImageCommand");
            thumbnail.GestureRecognizers.Add(imageTap);
            Children.Add(thumbnail, new Rectangle(0, 18, 64, 64), AbsoluteLayoutFlags.None);

            var description = new Label
            {
                InputTransparent = true,
                FontAttributes = FontAttributes.Bold,
                FontSize = 14,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 0, 180, 0),
                FontFamily = "CodeNewRomanFontBold",
                LineBreakMode = LineBreakMode.TailTruncation
            };
            description.SetBinding(Label.TextProperty, "Description");
            description.SetDynamicResource(Label.TextColorProperty, "fontDark");
            Children.Add(description, new Rectangle(4, 0, 1, 18), AbsoluteLayoutFlags.WidthProportional);

            var iosDetail = new Forms9Patch.Label();
            iosDetail.SetBinding(Forms9Patch.Label.HtmlTextProperty, "HtmlPartialDetail");
            iosDetail.SetBinding(AbsoluteLayout.LayoutBoundsProperty, "DetailDisplayArea");
            AbsoluteLayout.SetLayoutFlags(iosDetail, AbsoluteLayoutFlags.SizeProportional);
            iosDetail.SetValue(Label.TextColorProperty, DetailColor);
            iosDetail.SetBinding(Label.FontSizeProperty, "HtmlFontSize");
            iosDetail.SetValue(Label.FontFamilyProperty, "Shared.Resources.Fonts.CodeNewRoman.otf");

            var androidDetail = new Label
            {
                TextColor = DetailColor,
                TextType = TextType.Html,
                Margin = new Thickness(0),
                LineHeight = 1.1,
                FontFamily = "CodeNewRomanFont"
            };
            androidDetail.SetBinding(Label.TextProperty, "HtmlPartialDetail");
            androidDetail.SetBinding(AbsoluteLayout.LayoutBoundsProperty, "DetailDisplayArea");
            AbsoluteLayout.SetLayoutFlags(androidDetail, AbsoluteLayoutFlags.SizeProportional);
            androidDetail.SetBinding(Label.FontSizeProperty, "HtmlFontSize");

            var detail = new OnPlatform<View>();
            detail.Platforms.Add(new On { Platform = new List<string> { Device.iOS }, Value = iosDetail });
            detail.Platforms.Add(new On { Platform = new List<string> { Device.Android }, Value = androidDetail });
            Children.Add((View)detail);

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
            Children.Add(number, new Rectangle(4, 1, 1, 56), AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);

            var unitLabel = CreateFlagLabel(12);
            unitLabel.SetBinding(Label.TextProperty, "Flag.UnitText");
            unitLabel.SetDynamicResource(Label.TextColorProperty, "fontDark");
            flagUnitOfMeasure = CreateFlag("Flag.ShowUnit", unitLabel, false);
            flagUnitOfMeasure.SetBinding(VisualElement.BackgroundColorProperty, "Flag.UnitColor");
            Children.Add(flagUnitOfMeasure, new Rectangle(182, 118, 38, 18), AbsoluteLayoutFlags.None);

            var guaranteeLabel = CreateFlagLabel(12);
            guaranteeLabel.Text = "GUAR";
            guaranteeLabel.SetDynamicResource(Label.TextColorProperty, "fontDark");
            flagGuaranteed = CreateFlag("Flag.ShowGuarantee", guaranteeLabel, false);
            flagGuaranteed.BackgroundColor = Color.FromHex("#ADD950");
            Children.Add(flagGuaranteed, new Rectangle(222, 118, 38, 18), AbsoluteLayoutFlags.None);

            var quantityBreakLabel = CreateFlagLabel(12);
            quantityBreakLabel.Text = "QBK";
            quantityBreakLabel.SetDynamicResource(Label.TextColorProperty, "fontDark");
            flagQuantityBreak = CreateFlag("Flag.ShowQuantityBreak", quantityBreakLabel, false);
            flagQuantityBreak.BackgroundColor = Color.FromHex("#50C1D9");
            Children.Add(flagQuantityBreak, new Rectangle(262, 118, 38, 18), AbsoluteLayoutFlags.None);

            var complementLabel = CreateFlagLabel(12);
            complementLabel.Text = "COMP";
            complementLabel.SetDynamicResource(Label.TextColorProperty, "fontDark");
            flagComplement = CreateFlag("Flag.ShowComplement", complementLabel, false);
            flagComplement.BackgroundColor = Color.FromHex("#50C1D9");
            Children.Add(flagComplement, new Rectangle(302, 118, 38, 18), AbsoluteLayoutFlags.None);

            var historyLabel = CreateFlagLabel(8);
            historyLabel.SetBinding(Label.TextProperty, "Flag.HistoryText");
            historyLabel.SetDynamicResource(Label.TextColorProperty, "historyForecolor");
            flagHistory = CreateFlag("Flag.ShowHistory", historyLabel, true);
            flagHistory.InputTransparent = false;
            flagHistory.SetDynamicResource(VisualElement.BackgroundColorProperty, "historyBackcolor");
            flagHistory.SetDynamicResource(Frame.OutlineColorProperty, "historyBordercolor");
            var historyTap = new TapGestureRecognizer();
            historyTap.SetBinding(TapGestureRecognizer.CommandProperty, "HistoryCommand");
            flagHistory.GestureRecognizers.Add(historyTap);
            Children.Add(flagHistory, new Rectangle(2, 104, 58, 32), AbsoluteLayoutFlags.None);

            var prebookLabel = CreateFlagLabel(8);
            prebookLabel.SetBinding(Label.TextProperty, "Flag.PrebookText");
            prebookLabel.SetDynamicResource(Label.TextColorProperty, "prebookForecolor");
            flagPrebook = CreateFlag("Flag.ShowPrebook", prebookLabel, true);
            flagPrebook.InputTransparent = false;
            flagPrebook.SetDynamicResource(VisualElement.BackgroundColorProperty, "prebookBackcolor");
            flagPrebook.SetDynamicResource(Frame.OutlineColorProperty, "prebookBordercolor");
            var prebookTap = new TapGestureRecognizer();
            prebookTap.SetBinding(TapGestureRecognizer.CommandProperty, "PrebookCommand");
            flagPrebook.GestureRecognizers.Add(prebookTap);
            Children.Add(flagPrebook, new Rectangle(62, 104, 58, 32), AbsoluteLayoutFlags.None);

            var substituteLabel = CreateFlagLabel(8);
            substituteLabel.SetBinding(Label.TextProperty, "Flag.SubstituteText");
            substituteLabel.TextColor = Color.Black;
            flagSub = CreateFlag("Flag.ShowSubstitute", substituteLabel, false);
            flagSub.BackgroundColor = Color.FromHex("#FFE933");
            Children.Add(flagSub, new Rectangle(122, 104, 58, 32), AbsoluteLayoutFlags.None);

            tapProtector = CreateTapProtector();
            tapProtector.Children.Add(CreateColumnHeader("PAR"), new Rectangle(0, 0, 56, 18), AbsoluteLayoutFlags.XProportional);
            var parButton = new ColorizedButton { BackImage = TileImage(PlusImage), Margin = new Thickness(0, 0, 4, 0) };
            parButton.SetValue(ColorizedButton.TextProperty, "");
            parButton.SetValue(ColorizedButton.BackColorProperty, Color.LightGray);
            parButton.SetValue(ColorizedButton.ForegroundVisibleProperty, false);
            parButton.SetBinding(VisualElement.IsVisibleProperty, "IsQuantityVisible");
            tapProtector.Children.Add(parButton, new Rectangle(0, 18, 60, 60), AbsoluteLayoutFlags.XProportional);
            tapProtector.Children.Add(CreateQuantityLabel("Par"), new Rectangle(0, 18, 60, 60), AbsoluteLayoutFlags.XProportional);
            Children.Add(tapProtector, new Rectangle(1, 0.5, 180, 1), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional);

            tapProtector2 = CreateTapProtector();
            minusHelperOnHand = new BoxView { BackgroundColor = Color.Transparent };
            minusHelperOnHand.SetBinding(VisualElement.IsVisibleProperty, "ShowQOHMinusButton");
            var onHandMinusTap = new TapGestureRecognizer();
            onHandMinusTap.SetBinding(TapGestureRecognizer.CommandProperty, "QOHDecrement");
            minusHelperOnHand.GestureRecognizers.Add(onHandMinusTap);
            tapProtector2.Children.Add(minusHelperOnHand, new Rectangle(0, 78, 70, 80), AbsoluteLayoutFlags.XProportional);
            tapProtector2.Children.Add(CreateColumnHeader("ON HAND"), new Rectangle(0, 0, 56, 18), AbsoluteLayoutFlags.XProportional);
            var onHandMinusButton = new ColorizedButton { BackImage = TileImage(MinusImage), Margin = new Thickness(0, 0, 4, 0) };
            onHandMinusButton.SetBinding(VisualElement.IsVisibleProperty, "ShowQOHMinusButton");
            onHandMinusButton.SetDynamicResource(ColorizedButton.BackColorProperty, "colorBackgroundLight");
            onHandMinusButton.SetBinding(ColorizedButton.CommandProperty, "QOHDecrement");
            onHandMinusButton.SetValue(ColorizedButton.ForegroundVisibleProperty, false);
            tapProtector2.Children.Add(onHandMinusButton, new Rectangle(0, 61, 60, 60), AbsoluteLayoutFlags.XProportional);
            var onHandPlusButton = new ColorizedButton { BackImage = TileImage(PlusImage), Margin = new Thickness(0, 0, 4, 0) };
            onHandPlusButton.SetValue(ColorizedButton.TextProperty, "");
            onHandPlusButton.SetBinding(ColorizedButton.BackColorProperty, "QOHBackcolor");
            onHandPlusButton.SetValue(ColorizedButton.ForegroundVisibleProperty, false);
            onHandPlusButton.SetBinding(ColorizedButton.CommandProperty, "QOHIncrement");
            onHandPlusButton.SetBinding(VisualElement.IsVisibleProperty, "IsQuantityVisible");
            tapProtector2.Children.Add(onHandPlusButton, new Rectangle(0, 18, 60, 60), AbsoluteLayoutFlags.XProportional);
            tapProtector2.Children.Add(CreateQuantityLabel("OnHand"), new Rectangle(0, 18, 60, 60), AbsoluteLayoutFlags.XProportional);
            Children.Add(tapProtector2, new Rectangle(1, 0.5, 120, 1), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional);

            tapProtector3 = CreateTapProtector();
            minusHelperOrdered = new BoxView { BackgroundColor = Color.Transparent };
            minusHelperOrdered.SetBinding(VisualElement.IsVisibleProperty, "ShowMinusButton");
            var orderMinusTap = new TapGestureRecognizer();
            orderMinusTap.SetBinding(TapGestureRecognizer.CommandProperty, "MinusCommand");
            minusHelperOrdered.GestureRecognizers.Add(orderMinusTap);
            tapProtector3.Children.Add(minusHelperOrdered, new Rectangle(1, 78, 70, 80), AbsoluteLayoutFlags.XProportional);
            tapProtector3.Children.Add(CreateColumnHeader("ORDER"), new Rectangle(0, 0, 56, 18), AbsoluteLayoutFlags.XProportional);
            var orderMinusButton = new ColorizedButton { BackImage = TileImage(MinusImage), Margin = new Thickness(0, 0, 4, 0) };
            orderMinusButton.SetBinding(VisualElement.IsVisibleProperty, "ShowMinusButton");
            orderMinusButton.SetDynamicResource(ColorizedButton.BackColorProperty, "colorBackgroundLight");
            orderMinusButton.SetBinding(ColorizedButton.CommandProperty, "MinusCommand");
            orderMinusButton.SetValue(ColorizedButton.ForegroundVisibleProperty, false);
            tapProtector3.Children.Add(orderMinusButton, new Rectangle(0, 61, 60, 60), AbsoluteLayoutFlags.XProportional);
            var orderPlusButton = new ColorizedButton { BackImage = TileImage(PlusImage), Margin = new Thickness(0, 0, 4, 0) };
            orderPlusButton.SetValue(ColorizedButton.TextProperty, "");
            orderPlusButton.SetBinding(ColorizedButton.BackColorProperty, "QTYBackcolor");
            orderPlusButton.SetValue(ColorizedButton.ForegroundVisibleProperty, false);
            orderPlusButton.SetBinding(ColorizedButton.CommandProperty, "PlusCommand");
            orderPlusButton.SetBinding(VisualElement.IsVisibleProperty, "IsQuantityVisible");
            tapProtector3.Children.Add(orderPlusButton, new Rectangle(0, 18, 60, 60), AbsoluteLayoutFlags.XProportional);
            tapProtector3.Children.Add(CreateQuantityLabel("Quantity"), new Rectangle(0, 18, 60, 60), AbsoluteLayoutFlags.XProportional);
            Children.Add(tapProtector3, new Rectangle(1, 0.5, 60, 1), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional);
        }

        private static ImageSource TileImage(string resource)
        {
            // Passes null as the service provider to ProvideValue, using ImageResourceExtension
            // only to turn an embedded resource id into an ImageSource.
            return (ImageSource)((IMarkupExtension)new ImageResourceExtension { Source = resource }).ProvideValue(null);
        }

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
        /// Visibility comes only from the binding, so each flag's view model must expose its Show*
        /// property.
        /// </summary>
        private static Frame CreateFlag(string visibleBinding, View content, bool hasShadow)
        {
            var frame = new Frame
            {
                CornerRadius = 3,
                HasShadow = hasShadow,
                Padding = new Thickness(0),
                Content = content
            };
            // The path is resolved against the tile's BindingContext, for example
            // "Flag.ShowGuarantee".
            frame.SetBinding(VisualElement.IsVisibleProperty, visibleBinding);
            return frame;
        }

        /// <summary>
        /// Catches taps on a column's empty space with TapPassthroughBlocker, so they do not reach
        /// views underneath it. InputTransparent must stay false for this to work.
        /// </summary>
        private static AbsoluteLayout CreateTapProtector()
        {
            var layout = new AbsoluteLayout
            {
                BackgroundColor = Color.Transparent,
                InputTransparent = false
            };
            var blocker = new TapGestureRecognizer();
            // Every column layout binds the same command name, so one TapPassthroughBlocker on the
            // view model serves all three columns.
            blocker.SetBinding(TapGestureRecognizer.CommandProperty, "TapPassthroughBlocker");
            layout.GestureRecognizers.Add(blocker);
            return layout;
        }

        private static Label CreateColumnHeader(string text)
        {
            var header = new Label
            {
                Text = text,
                FontAttributes = FontAttributes.Bold,
                FontSize = 10,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            header.SetDynamicResource(Label.TextColorProperty, "fontDark");
            return header;
        }

        /// <summary>
        /// Placed over the plus button with the same bounds, and added after it so it draws on top.
        /// InputTransparent lets taps pass through to the button.
        /// </summary>
        private static Label CreateQuantityLabel(string valueBinding)
        {
            var label = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontAttributes = FontAttributes.Bold,
                FontSize = 16,
                InputTransparent = true,
                Margin = new Thickness(0, 0, 4, 0)
            };
            // valueBinding is a property path such as "Par", "OnHand" or "Quantity", shown as the
            // number over that column's plus button.
            label.SetBinding(Label.TextProperty, valueBinding);
            label.SetDynamicResource(Label.TextColorProperty, "fontDark");
            // Shares IsQuantityVisible with the plus button beneath it, so the label and the
            // button hide together.
            label.SetBinding(VisualElement.IsVisibleProperty, "IsQuantityVisible");
            return label;
        }
	}
}
