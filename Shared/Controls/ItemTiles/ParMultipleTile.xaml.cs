/*
 * Builds an item tile as an AbsoluteLayout entirely in code: a watermark, thumbnail, description,
 * platform-specific HTML detail, item number, a row of flags, and three right-anchored quantity
 * columns. Text, visibility, colours and commands are bound to paths on the inherited
 * BindingContext, while fonts and some colours come from dynamic resources. The static helpers
 * create and position each kind of child, with Place setting bounds and flags together and
 * CreateTap binding a tap to a command path. Children are added in drawing order, so the quantity
 * panels, added last, sit above the flags and detail text.
 */
using Xamarin.Forms;
using Shared.Controls.Popups;
using Shared.Controls.Images;
using Shared.Controls.Buttons;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using FFImageLoading.Forms;
using FFImageLoading.Cache;

namespace Shared.Controls.ItemTiles
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ParMultipleTile : AbsoluteLayout
	{
		private ParMultipleTile @this;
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
		private AbsoluteLayout tapProtector3;
		private BoxView minusHelperUOM2;
		private BoxView minusHelperUOM1;
		private BoxView minusHelperOrdered;

		/// <summary>
		/// Embedded resource ids, resolved by CreateResourceImage for every minus and plus button.
		/// </summary>
		private const string MinusImage = "Shared.Resources.Images.tile_qty_minus.png";
		private const string PlusImage = "Shared.Resources.Images.tile_qty_plus.png";

		/// <summary>
		/// Every child is built and bound in code; the bindings resolve against whatever
		/// BindingContext the tile inherits, so the view model must expose all the bound paths.
		/// </summary>
		public ParMultipleTile()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The detail child is an OnPlatform&lt;View&gt;; when it is passed to Children.Add, its
		/// implicit conversion picks the Forms9Patch label on iOS or the HTML label on Android.
		/// Both labels bind HtmlPartialDetail and HtmlFontSize.
		/// </summary>
		private void InitializeComponent()
		{
			this.@this = this;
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
			Place(lblWatermark, new Rectangle(0.5, 0.5, 1, 1), AbsoluteLayoutFlags.All);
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
			Place(thumbnail, new Rectangle(0, 18, 64, 64), AbsoluteLayoutFlags.None);
			thumbnail.GestureRecognizers.Add(CreateTap("ImageCommand"));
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
			Place(description, new Rectangle(4, 0, 1, 18), AbsoluteLayoutFlags.WidthProportional);
			Children.Add(description);

			var iosDetail = new Forms9Patch.Label();
			iosDetail.SetBinding(Forms9Patch.Label.HtmlTextProperty, "HtmlPartialDetail");
			Place(iosDetail, new Rectangle(68, 18, 1, 1), AbsoluteLayoutFlags.SizeProportional);
			iosDetail.SetValue(Xamarin.Forms.Label.TextColorProperty, Color.FromRgb(37, 37, 37));
			iosDetail.SetBinding(Xamarin.Forms.Label.FontSizeProperty, "HtmlFontSize");
			iosDetail.SetValue(Xamarin.Forms.Label.FontFamilyProperty, "Shared.Resources.Fonts.CodeNewRoman.otf");

			var androidDetail = new Label
			{
				TextColor = Color.FromRgb(37, 37, 37),
				TextType = TextType.Html,
				Margin = new Thickness(0),
				LineHeight = 1.1,
				FontFamily = "CodeNewRomanFont"
			};
			androidDetail.SetBinding(Label.TextProperty, "HtmlPartialDetail");
			Place(androidDetail, new Rectangle(68, 18, 1, 1), AbsoluteLayoutFlags.SizeProportional);
			androidDetail.SetBinding(Label.FontSizeProperty, "HtmlFontSize");

			var detail = new OnPlatform<View>();
			detail.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = iosDetail });
			detail.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = androidDetail });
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
			Place(number, new Rectangle(4, 1, 1, 56), AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.WidthProportional);
			Children.Add(number);

			flagUnitOfMeasure = CreateFlag("Flag.ShowUnit", false, new Rectangle(182, 118, 38, 18));
			flagUnitOfMeasure.SetBinding(VisualElement.BackgroundColorProperty, "Flag.UnitColor");
			var unitText = CreateFlagLabel(12);
			unitText.SetBinding(Label.TextProperty, "Flag.UnitText");
			unitText.SetDynamicResource(Label.TextColorProperty, "fontDark");
			flagUnitOfMeasure.Content = unitText;
			Children.Add(flagUnitOfMeasure);

			flagGuaranteed = CreateFlag("Flag.ShowGuarantee", false, new Rectangle(222, 118, 38, 18));
			flagGuaranteed.BackgroundColor = Color.FromRgb(173, 217, 80);
			var guaranteedText = CreateFlagLabel(12);
			guaranteedText.Text = "GUAR";
			guaranteedText.SetDynamicResource(Label.TextColorProperty, "fontDark");
			flagGuaranteed.Content = guaranteedText;
			Children.Add(flagGuaranteed);

			flagQuantityBreak = CreateFlag("Flag.ShowQuantityBreak", false, new Rectangle(262, 118, 38, 18));
			flagQuantityBreak.BackgroundColor = Color.FromRgb(80, 193, 217);
			var quantityBreakText = CreateFlagLabel(12);
			quantityBreakText.Text = "QBK";
			quantityBreakText.SetDynamicResource(Label.TextColorProperty, "fontDark");
			flagQuantityBreak.Content = quantityBreakText;
			Children.Add(flagQuantityBreak);

			flagComplement = CreateFlag("Flag.ShowComplement", false, new Rectangle(302, 118, 38, 18));
			flagComplement.BackgroundColor = Color.FromRgb(80, 193, 217);
			var complementText = CreateFlagLabel(12);
			complementText.Text = "COMP";
			complementText.SetDynamicResource(Label.TextColorProperty, "fontDark");
			flagComplement.Content = complementText;
			Children.Add(flagComplement);

			flagHistory = CreateFlag("Flag.ShowHistory", true, new Rectangle(2, 104, 58, 32));
			flagHistory.SetDynamicResource(VisualElement.BackgroundColorProperty, "historyBackcolor");
			flagHistory.InputTransparent = false;
			flagHistory.SetDynamicResource(Frame.OutlineColorProperty, "historyBordercolor");
			flagHistory.GestureRecognizers.Add(CreateTap("HistoryCommand"));
			var historyText = CreateFlagLabel(8);
			historyText.SetBinding(Label.TextProperty, "Flag.HistoryText");
			historyText.SetDynamicResource(Label.TextColorProperty, "historyForecolor");
			flagHistory.Content = historyText;
			Children.Add(flagHistory);

			flagPrebook = CreateFlag("Flag.ShowPrebook", true, new Rectangle(62, 104, 58, 32));
			flagPrebook.SetDynamicResource(VisualElement.BackgroundColorProperty, "prebookBackcolor");
			flagPrebook.InputTransparent = false;
			flagPrebook.SetDynamicResource(Frame.OutlineColorProperty, "prebookBordercolor");
			flagPrebook.GestureRecognizers.Add(CreateTap("PrebookCommand"));
			var prebookText = CreateFlagLabel(8);
			prebookText.SetBinding(Label.TextProperty, "Flag.PrebookText");
			prebookText.SetDynamicResource(Label.TextColorProperty, "prebookForecolor");
			flagPrebook.Content = prebookText;
			Children.Add(flagPrebook);

			flagSub = CreateFlag("Flag.ShowSubstitute", false, new Rectangle(122, 104, 58, 32));
			flagSub.BackgroundColor = Color.FromRgb(255, 233, 51);
			var substituteText = CreateFlagLabel(8);
			substituteText.SetBinding(Label.TextProperty, "Flag.SubstituteText");
			substituteText.TextColor = Color.Black;
			flagSub.Content = substituteText;
			Children.Add(flagSub);

			tapProtector = CreateTapProtector(180);
			minusHelperUOM2 = CreateMinusHelper("ShowUOM2MinusButton", "UOM2Decrement");
			tapProtector.Children.Add(minusHelperUOM2);
			var uom2Label = CreateUnitLabel();
			uom2Label.SetBinding(Label.TextProperty, "UOM2");
			tapProtector.Children.Add(uom2Label);
			tapProtector.Children.Add(CreateMinusButton("ShowUOM2MinusButton", "UOM2Decrement"));
			tapProtector.Children.Add(CreatePlusButton("UOM2Backcolor", "UOM2Increment"));
			tapProtector.Children.Add(CreateQuantityLabel("UOM2Quantity"));
			Children.Add(tapProtector);

			tapProtector2 = CreateTapProtector(120);
			minusHelperUOM1 = CreateMinusHelper("ShowUOM1MinusButton", "UOM1Decrement");
			tapProtector2.Children.Add(minusHelperUOM1);
			var uom1Label = CreateUnitLabel();
			uom1Label.SetBinding(Label.TextProperty, "UOM1");
			tapProtector2.Children.Add(uom1Label);
			tapProtector2.Children.Add(CreateMinusButton("ShowUOM1MinusButton", "UOM1Decrement"));
			tapProtector2.Children.Add(CreatePlusButton("UOM1Backcolor", "UOM1Increment"));
			tapProtector2.Children.Add(CreateQuantityLabel("UOM1Quantity"));
			Children.Add(tapProtector2);

			tapProtector3 = CreateTapProtector(60);
			minusHelperOrdered = CreateMinusHelper("ShowMinusButton", "MinusCommand");
			tapProtector3.Children.Add(minusHelperOrdered);
			var orderLabel = CreateUnitLabel();
			orderLabel.Text = "ORDER";
			tapProtector3.Children.Add(orderLabel);
			tapProtector3.Children.Add(CreateMinusButton("ShowMinusButton", "MinusCommand"));
			tapProtector3.Children.Add(CreatePlusButton("QTYBackcolor", "PlusCommand"));
			tapProtector3.Children.Add(CreateQuantityLabel("Quantity"));
			Children.Add(tapProtector3);
		}

		/// <summary>
		/// The flags decide which bounds values are proportions from 0 to 1 and which are device
		/// units. For example, (1, 0.5, 180, 1) with X, Y and Height proportional gives a panel 180
		/// units wide, flush with the right edge, centred vertically and at full height.
		/// </summary>
		private static void Place(BindableObject view, Rectangle bounds, AbsoluteLayoutFlags flags)
		{
			AbsoluteLayout.SetLayoutBounds(view, bounds);
			AbsoluteLayout.SetLayoutFlags(view, flags);
		}

		/// <summary>
		/// The command path is resolved against the BindingContext the recognizer inherits from the
		/// view it is attached to.
		/// </summary>
		private static TapGestureRecognizer CreateTap(string commandPath)
		{
			var tap = new TapGestureRecognizer();
			tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
			return tap;
		}

		/// <summary>
		/// The image is resolved directly from the resource id, with a null service provider passed
		/// to the extension.
		/// </summary>
		private static ImageSource CreateResourceImage(string source)
		{
			var extension = new ImageResourceExtension();
			extension.Source = source;
			return (ImageSource)((IMarkupExtension)extension).ProvideValue(null);
		}

		/// <summary>
		/// Zero padding lets the caller's centred label fill the frame. Bounds are absolute, so
		/// flags keep fixed positions whatever the tile's width.
		/// </summary>
		private static Frame CreateFlag(string visiblePath, bool hasShadow, Rectangle bounds)
		{
			var flag = new Frame
			{
				CornerRadius = 3f,
				HasShadow = hasShadow,
				Padding = new Thickness(0)
			};
			flag.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
			Place(flag, bounds, AbsoluteLayoutFlags.None);
			return flag;
		}

		/// <summary>
		/// Text and colour are left to the caller, which either binds them or sets them directly.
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
		/// Each panel is anchored to the right edge at full height; the widths 180, 120 and 60
		/// stack the UOM2, UOM1 and order columns leftward, 60 units apart.
		/// </summary>
		private static AbsoluteLayout CreateTapProtector(double width)
		{
			var panel = new AbsoluteLayout { BackgroundColor = Color.Transparent };
			Place(panel, new Rectangle(1, 0.5, width, 1),
				AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional | AbsoluteLayoutFlags.HeightProportional);
			// Taps that hit the panel but miss a button are routed to TapPassthroughBlocker, so
			// they do not fall through to the tile beneath.
			panel.GestureRecognizers.Add(CreateTap("TapPassthroughBlocker"));
			return panel;
		}

		/// <summary>
		/// This invisible 70x80 box enlarges the tap area for decrementing. Its visibility
		/// follows the column's own minus flag, as its minus button does.
		/// </summary>
		private static BoxView CreateMinusHelper(string visiblePath, string commandPath)
		{
			var helper = new BoxView { BackgroundColor = Color.Transparent };
			// X is proportional at 0, so the box hugs the panel's left edge. It spans y 78 to 158
			// and overlaps the minus button at y 61 to 121. It is added before that button, so the
			// button draws above it.
			Place(helper, new Rectangle(0, 78, 70, 80), AbsoluteLayoutFlags.XProportional);
			helper.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
			helper.GestureRecognizers.Add(CreateTap(commandPath));
			return helper;
		}

		private static Label CreateUnitLabel()
		{
			var label = new Label
			{
				FontAttributes = FontAttributes.Bold,
				FontSize = 10,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			label.SetDynamicResource(Label.TextColorProperty, "fontDark");
			// The label fills the 18-unit strip at the top of the column, just above the plus
			// button, which starts at y 18.
			Place(label, new Rectangle(0, 0, 56, 18), AbsoluteLayoutFlags.XProportional);
			return label;
		}

		private static ColorizedButton CreateMinusButton(string visiblePath, string commandPath)
		{
			var button = new ColorizedButton();
			button.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
			// The minus back colour comes from a theme resource, while the plus colour is bound
			// per column (UOM2Backcolor, UOM1Backcolor, QTYBackcolor).
			button.SetDynamicResource(ColorizedButton.BackColorProperty, "colorBackgroundLight");
			button.BackImage = CreateResourceImage(MinusImage);
			button.SetBinding(ColorizedButton.CommandProperty, commandPath);
			button.SetValue(ColorizedButton.ForegroundVisibleProperty, false);
			button.Margin = new Thickness(0, 0, 4, 0);
			// Minus sits at y 61 and plus and quantity at y 18, so in a 60-unit column the minus
			// overlaps the lower part of the plus square.
			Place(button, new Rectangle(0, 61, 60, 60), AbsoluteLayoutFlags.XProportional);
			return button;
		}

		private static ColorizedButton CreatePlusButton(string backColorPath, string commandPath)
		{
			var button = new ColorizedButton();
			// An empty text keeps only the back image showing, since ForegroundVisible is also
			// off.
			button.SetValue(ColorizedButton.TextProperty, "");
			button.SetBinding(ColorizedButton.BackColorProperty, backColorPath);
			button.BackImage = CreateResourceImage(PlusImage);
			button.SetValue(ColorizedButton.ForegroundVisibleProperty, false);
			button.SetBinding(ColorizedButton.CommandProperty, commandPath);
			button.Margin = new Thickness(0, 0, 4, 0);
			// Plus and quantity share the IsQuantityVisible flag, while each minus button follows
			// its own column's flag.
			button.SetBinding(VisualElement.IsVisibleProperty, "IsQuantityVisible");
			Place(button, new Rectangle(0, 18, 60, 60), AbsoluteLayoutFlags.XProportional);
			return button;
		}

		private static Label CreateQuantityLabel(string textPath)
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
			label.SetBinding(Label.TextProperty, textPath);
			label.SetDynamicResource(Label.TextColorProperty, "fontDark");
			label.SetBinding(VisualElement.IsVisibleProperty, "IsQuantityVisible");
			// The quantity label has the same bounds as the plus button and is input-transparent,
			// so taps on the number go to the plus command.
			Place(label, new Rectangle(0, 18, 60, 60), AbsoluteLayoutFlags.XProportional);
			return label;
		}
	}
}
