#pragma warning disable
namespace Shared.Controls.ItemTiles {
    using System.Collections.Generic;
    using System.Reflection;
    using FFImageLoading.Cache;
    using FFImageLoading.Forms;
    using Shared.Controls.Buttons;
    using Shared.Controls.Images;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class ParTile : global::Xamarin.Forms.AbsoluteLayout {

        private void InitializeComponent() {
            var resourceLoader = new global::Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery();
            resourceLoader.AssemblyName = typeof(ParTile).GetTypeInfo().Assembly.GetName();
            resourceLoader.ResourcePath = "Controls/ItemTiles/ParTile.xaml";
            resourceLoader.Instance = this;
            if (global::Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(resourceLoader)) {
                __InitComponentRuntime();
                return;
            }
            if (Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider?.Invoke(GetType()) != null) {
                __InitComponentRuntime();
                return;
            }

            lblWatermark = new Label();
            flagUnitOfMeasure = new Frame();
            flagGuaranteed = new Frame();
            flagQuantityBreak = new Frame();
            flagComplement = new Frame();
            flagHistory = new Frame();
            flagPrebook = new Frame();
            flagSub = new Frame();
            tapProtector = new AbsoluteLayout();
            minusHelperPar = new BoxView();
            tapProtector2 = new AbsoluteLayout();
            minusHelperOnHand = new BoxView();
            tapProtector3 = new AbsoluteLayout();
            minusHelperOrdered = new BoxView();

            var nameScope = global::Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            Register("this", this);
            Register("lblWatermark", lblWatermark);
            Register("flagUnitOfMeasure", flagUnitOfMeasure);
            Register("flagGuaranteed", flagGuaranteed);
            Register("flagQuantityBreak", flagQuantityBreak);
            Register("flagComplement", flagComplement);
            Register("flagHistory", flagHistory);
            Register("flagPrebook", flagPrebook);
            Register("flagSub", flagSub);
            Register("tapProtector", tapProtector);
            Register("minusHelperPar", minusHelperPar);
            Register("tapProtector2", tapProtector2);
            Register("minusHelperOnHand", minusHelperOnHand);
            Register("tapProtector3", tapProtector3);
            Register("minusHelperOrdered", minusHelperOrdered);
            this.@this = this;

            CompressedLayout.SetIsHeadless(this, true);

            lblWatermark.HorizontalTextAlignment = TextAlignment.Center;
            lblWatermark.VerticalTextAlignment = TextAlignment.Center;
            lblWatermark.HorizontalOptions = LayoutOptions.Fill;
            lblWatermark.VerticalOptions = LayoutOptions.Fill;
            lblWatermark.SetBinding(Label.TextProperty, "Watermark.Text");
            lblWatermark.SetBinding(Label.TextColorProperty, "Watermark.FontColor");
            lblWatermark.FontSize = 36;
            lblWatermark.FontAttributes = FontAttributes.Bold;
            lblWatermark.SetBinding(VisualElement.IsVisibleProperty, "Watermark.Visible");
            Place(lblWatermark, new Rectangle(0.5, 0.5, 1, 1), AbsoluteLayoutFlags.All);
            Children.Add(lblWatermark);

            var image = new CachedImage();
            image.Aspect = Aspect.AspectFit;
            image.HorizontalOptions = LayoutOptions.Fill;
            image.VerticalOptions = LayoutOptions.Fill;
            image.SetBinding(CachedImage.SourceProperty, "Image.ThumbnailLink");
            image.SetBinding(VisualElement.IsVisibleProperty, "Image.HasThumbnail");
            image.DownsampleToViewSize = true;
            image.CacheType = CacheType.None;
            Place(image, new Rectangle(0, 18, 64, 64), AbsoluteLayoutFlags.None);
            AddTapCommand(image, "ImageCommand");
            Children.Add(image);

            var lblDescription = new Label();
            lblDescription.SetBinding(Label.TextProperty, "Description");
            lblDescription.InputTransparent = true;
            lblDescription.SetDynamicResource(Label.TextColorProperty, "fontDark");
            lblDescription.FontAttributes = FontAttributes.Bold;
            lblDescription.FontSize = 14;
            lblDescription.BackgroundColor = Color.Transparent;
            lblDescription.FontFamily = "CodeNewRomanFontBold";
            Place(lblDescription, new Rectangle(4, 0, 1, 18), AbsoluteLayoutFlags.WidthProportional);
            Children.Add(lblDescription);

            var detailColor = new Color(0.14509804546833038, 0.14509804546833038, 0.14509804546833038, 1);

            var lblDetailIos = new Forms9Patch.Label();
            lblDetailIos.SetBinding(Forms9Patch.Label.HtmlTextProperty, "HtmlPartialDetail");
            lblDetailIos.SetBinding(AbsoluteLayout.LayoutBoundsProperty, "DetailDisplayArea");
            AbsoluteLayout.SetLayoutFlags(lblDetailIos, AbsoluteLayoutFlags.SizeProportional);
            lblDetailIos.SetValue(Label.TextColorProperty, detailColor);
            lblDetailIos.SetBinding(Label.FontSizeProperty, "HtmlFontSize");
            lblDetailIos.SetValue(Label.FontFamilyProperty, "Shared.Resources.Fonts.CodeNewRoman.otf");

            var lblDetailAndroid = new Label();
            lblDetailAndroid.SetBinding(Label.TextProperty, "HtmlPartialDetail");
            lblDetailAndroid.SetBinding(AbsoluteLayout.LayoutBoundsProperty, "DetailDisplayArea");
            AbsoluteLayout.SetLayoutFlags(lblDetailAndroid, AbsoluteLayoutFlags.SizeProportional);
            lblDetailAndroid.TextColor = detailColor;
            lblDetailAndroid.SetBinding(Label.FontSizeProperty, "HtmlFontSize");
            lblDetailAndroid.TextType = TextType.Html;
            lblDetailAndroid.Margin = new Thickness(0);
            lblDetailAndroid.LineHeight = 1.1;
            lblDetailAndroid.FontFamily = "CodeNewRomanFont";

            var detail = new OnPlatform<View>();
            detail.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = lblDetailIos });
            detail.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = lblDetailAndroid });
            Children.Add((View)detail);

            var lblNumber = new Label();
            lblNumber.SetBinding(Label.TextProperty, "Number");
            lblNumber.InputTransparent = true;
            lblNumber.SetDynamicResource(Label.TextColorProperty, "fontDark");
            lblNumber.FontAttributes = FontAttributes.Bold;
            lblNumber.FontSize = 16;
            lblNumber.BackgroundColor = Color.Transparent;
            lblNumber.FontFamily = "CodeNewRomanFontBold";
            lblNumber.VerticalTextAlignment = TextAlignment.Start;
            Place(lblNumber, new Rectangle(4, 1, 1, 56), AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
            Children.Add(lblNumber);

            SetUpFlag(flagUnitOfMeasure, "Flag.ShowUnit", new Rectangle(182, 118, 38, 18), false);
            flagUnitOfMeasure.SetBinding(VisualElement.BackgroundColorProperty, "Flag.UnitColor");
            var lblUnit = CreateFlagLabel(flagUnitOfMeasure, 12);
            lblUnit.SetBinding(Label.TextProperty, "Flag.UnitText");
            lblUnit.SetDynamicResource(Label.TextColorProperty, "fontDark");
            Children.Add(flagUnitOfMeasure);

            SetUpFlag(flagGuaranteed, "Flag.ShowGuarantee", new Rectangle(222, 118, 38, 18), false);
            flagGuaranteed.BackgroundColor = new Color(0.6784313917160034, 0.8509804010391235, 0.3137255012989044, 1);
            var lblGuaranteed = CreateFlagLabel(flagGuaranteed, 12);
            lblGuaranteed.Text = "GUAR";
            lblGuaranteed.SetDynamicResource(Label.TextColorProperty, "fontDark");
            Children.Add(flagGuaranteed);

            var quantityBreakColor = new Color(0.3137255012989044, 0.7568627595901489, 0.8509804010391235, 1);

            SetUpFlag(flagQuantityBreak, "Flag.ShowQuantityBreak", new Rectangle(262, 118, 38, 18), false);
            flagQuantityBreak.BackgroundColor = quantityBreakColor;
            var lblQuantityBreak = CreateFlagLabel(flagQuantityBreak, 12);
            lblQuantityBreak.Text = "QBK";
            lblQuantityBreak.SetDynamicResource(Label.TextColorProperty, "fontDark");
            Children.Add(flagQuantityBreak);

            SetUpFlag(flagComplement, "Flag.ShowComplement", new Rectangle(302, 118, 38, 18), false);
            flagComplement.BackgroundColor = quantityBreakColor;
            var lblComplement = CreateFlagLabel(flagComplement, 12);
            lblComplement.Text = "COMP";
            lblComplement.SetDynamicResource(Label.TextColorProperty, "fontDark");
            Children.Add(flagComplement);

            SetUpFlag(flagHistory, "Flag.ShowHistory", new Rectangle(2, 104, 58, 32), true);
            flagHistory.SetDynamicResource(VisualElement.BackgroundColorProperty, "historyBackcolor");
            flagHistory.InputTransparent = false;
            flagHistory.SetDynamicResource(Frame.OutlineColorProperty, "historyBordercolor");
            AddTapCommand(flagHistory, "HistoryCommand");
            var lblHistory = CreateFlagLabel(flagHistory, 8);
            lblHistory.SetBinding(Label.TextProperty, "Flag.HistoryText");
            lblHistory.SetDynamicResource(Label.TextColorProperty, "historyForecolor");
            Children.Add(flagHistory);

            SetUpFlag(flagPrebook, "Flag.ShowPrebook", new Rectangle(62, 104, 58, 32), true);
            flagPrebook.SetDynamicResource(VisualElement.BackgroundColorProperty, "prebookBackcolor");
            flagPrebook.InputTransparent = false;
            flagPrebook.SetDynamicResource(Frame.OutlineColorProperty, "prebookBordercolor");
            AddTapCommand(flagPrebook, "PrebookCommand");
            var lblPrebook = CreateFlagLabel(flagPrebook, 8);
            lblPrebook.SetBinding(Label.TextProperty, "Flag.PrebookText");
            lblPrebook.SetDynamicResource(Label.TextColorProperty, "prebookForecolor");
            Children.Add(flagPrebook);

            SetUpFlag(flagSub, "Flag.ShowSubstitute", new Rectangle(122, 104, 58, 32), false);
            flagSub.BackgroundColor = new Color(1, 0.9137254953384399, 0.20000000298023224, 1);
            var lblSub = CreateFlagLabel(flagSub, 8);
            lblSub.SetBinding(Label.TextProperty, "Flag.SubstituteText");
            lblSub.TextColor = Color.Black;
            Children.Add(flagSub);

            SetUpCounter(tapProtector, 180, minusHelperPar, "PAR", "ShowPARMinusButton", "PARDecrement", "PARBackcolor", "PARIncrement", "Par");
            SetUpCounter(tapProtector2, 120, minusHelperOnHand, "ON HAND", "ShowQOHMinusButton", "QOHDecrement", "QOHBackcolor", "QOHIncrement", "OnHand");
            SetUpCounter(tapProtector3, 60, minusHelperOrdered, "ORDER", "ShowMinusButton", "MinusCommand", "QTYBackcolor", "PlusCommand", "Quantity");

            void Register(string name, Element element) {
                nameScope.RegisterName(name, element);
                if (element.StyleId == null)
                    element.StyleId = name;
            }

            void Place(BindableObject view, Rectangle bounds, AbsoluteLayoutFlags flags) {
                AbsoluteLayout.SetLayoutBounds(view, bounds);
                AbsoluteLayout.SetLayoutFlags(view, flags);
            }

            void AddTapCommand(View view, string commandPath) {
                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
                view.GestureRecognizers.Add(tap);
            }

            ImageSource ResourceImage(string source) {
                var extension = new ImageResourceExtension();
                extension.Source = source;
                return (ImageSource)((IMarkupExtension)extension).ProvideValue(null);
            }

            void SetUpFlag(Frame flag, string visiblePath, Rectangle bounds, bool hasShadow) {
                flag.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
                flag.CornerRadius = 3;
                flag.HasShadow = hasShadow;
                flag.Padding = new Thickness(0);
                Place(flag, bounds, AbsoluteLayoutFlags.None);
            }

            Label CreateFlagLabel(Frame flag, double fontSize) {
                var label = new Label();
                label.HorizontalTextAlignment = TextAlignment.Center;
                label.VerticalTextAlignment = TextAlignment.Center;
                label.FontAttributes = FontAttributes.Bold;
                label.FontSize = fontSize;
                flag.Content = label;
                return label;
            }

            void SetUpCounter(AbsoluteLayout column, double width, BoxView minusHelper, string header, string minusVisiblePath, string minusCommandPath, string plusBackcolorPath, string plusCommandPath, string valuePath) {
                column.BackgroundColor = Color.Transparent;
                Place(column, new Rectangle(1, 0.5, width, 1), AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional);
                AddTapCommand(column, "TapPassthroughBlocker");

                minusHelper.BackgroundColor = Color.Transparent;
                Place(minusHelper, new Rectangle(0, 78, 70, 80), AbsoluteLayoutFlags.XProportional);
                minusHelper.SetBinding(VisualElement.IsVisibleProperty, minusVisiblePath);
                AddTapCommand(minusHelper, minusCommandPath);
                column.Children.Add(minusHelper);

                var lblHeader = new Label();
                lblHeader.Text = header;
                lblHeader.SetDynamicResource(Label.TextColorProperty, "fontDark");
                lblHeader.FontAttributes = FontAttributes.Bold;
                lblHeader.FontSize = 10;
                lblHeader.HorizontalTextAlignment = TextAlignment.Center;
                lblHeader.VerticalTextAlignment = TextAlignment.Center;
                Place(lblHeader, new Rectangle(0, 0, 56, 18), AbsoluteLayoutFlags.XProportional);
                column.Children.Add(lblHeader);

                var cbtnMinus = new ColorizedButton();
                cbtnMinus.SetBinding(VisualElement.IsVisibleProperty, minusVisiblePath);
                cbtnMinus.SetDynamicResource(ColorizedButton.BackColorProperty, "colorBackgroundLight");
                cbtnMinus.BackImage = ResourceImage("Shared.Resources.Images.tile_qty_minus.png");
                cbtnMinus.SetBinding(ColorizedButton.CommandProperty, minusCommandPath);
                cbtnMinus.SetValue(ColorizedButton.ForegroundVisibleProperty, false);
                cbtnMinus.Margin = new Thickness(0, 0, 4, 0);
                Place(cbtnMinus, new Rectangle(0, 61, 60, 60), AbsoluteLayoutFlags.XProportional);
                column.Children.Add(cbtnMinus);

                var cbtnPlus = new ColorizedButton();
                cbtnPlus.SetValue(ColorizedButton.TextProperty, "");
                cbtnPlus.SetBinding(ColorizedButton.BackColorProperty, plusBackcolorPath);
                cbtnPlus.BackImage = ResourceImage("Shared.Resources.Images.tile_qty_plus.png");
                cbtnPlus.SetValue(ColorizedButton.ForegroundVisibleProperty, false);
                cbtnPlus.SetBinding(ColorizedButton.CommandProperty, plusCommandPath);
                cbtnPlus.Margin = new Thickness(0, 0, 4, 0);
                cbtnPlus.SetBinding(VisualElement.IsVisibleProperty, "IsQuantityVisible");
                Place(cbtnPlus, new Rectangle(0, 18, 60, 60), AbsoluteLayoutFlags.XProportional);
                column.Children.Add(cbtnPlus);

                var lblValue = new Label();
                lblValue.SetBinding(Label.TextProperty, valuePath);
                lblValue.HorizontalTextAlignment = TextAlignment.Center;
                lblValue.SetDynamicResource(Label.TextColorProperty, "fontDark");
                lblValue.VerticalTextAlignment = TextAlignment.Center;
                lblValue.FontAttributes = FontAttributes.Bold;
                lblValue.FontSize = 16;
                lblValue.SetBinding(VisualElement.IsVisibleProperty, "IsQuantityVisible");
                lblValue.InputTransparent = true;
                lblValue.Margin = new Thickness(0, 0, 4, 0);
                Place(lblValue, new Rectangle(0, 18, 60, 60), AbsoluteLayoutFlags.XProportional);
                column.Children.Add(lblValue);

                Children.Add(column);
            }
        }
    }
}
