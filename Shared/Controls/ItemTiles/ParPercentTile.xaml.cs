/*
 * Builds an item tile entirely in code and binds every part to the tile's BindingContext by path
 * name: a watermark, a tappable thumbnail, a description, a per-platform HTML detail, a number, a
 * row of flag badges and three adjuster columns. Flag badges come from CreateFlagFrame and
 * CreateFlagLabel, and each column comes from one CreateAdjuster call with its own command and
 * value paths. All three columns are anchored to the right edge at widths 180, 120 and 60, and
 * each column's controls sit at its own left edge. So they tile from right to left: PAR spans 180
 * to 120 from the right edge, ON HAND spans 120 to 60, and PAR % spans the last 60.
 */
using System.Collections.Generic;
using FFImageLoading.Cache;
using FFImageLoading.Forms;
using Shared.Controls.Buttons;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Shared.Controls.ItemTiles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ParPercentTile : AbsoluteLayout
	{
		/// <summary>
		/// Set to this tile inside InitializeComponent.
		/// </summary>
		private ParPercentTile @this;
		private Label lblWatermark;
		private Frame flagUnitOfMeasure;
		private Frame flagGuaranteed;
		private Frame flagQuantityBreak;
		private Frame flagComplement;
		private Frame flagHistory;
		private Frame flagPrebook;
		private Frame flagSub;
		/// <summary>
		/// The three adjuster columns, from widest (PAR) to narrowest (PAR %). Later ones are added
		/// later, so they draw over the wider ones.
		/// </summary>
		private AbsoluteLayout tapProtector;
		private AbsoluteLayout tapProtector2;
		private AbsoluteLayout tapProtector3;
		/// <summary>
		/// The enlarged decrement targets that CreateAdjuster hands back through its out parameter,
		/// one for each column.
		/// </summary>
		private BoxView minusHelperPar;
		private BoxView minusHelperOnHand;
		private BoxView minusHelperPercent;

		/// <summary>
		/// Nothing is bound until a BindingContext reaches the tile, because every binding here is
		/// a path with no explicit source.
		/// </summary>
		public ParPercentTile ()
		{
			InitializeComponent ();
		}

		/// <summary>
		/// Builds the tile in code. Children are added in drawing order, so the watermark is behind
		/// everything and the adjusters are on top.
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
			lblWatermark.SetBinding(IsVisibleProperty, "Watermark.Visible");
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
			thumbnail.SetBinding(IsVisibleProperty, "Image.HasThumbnail");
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

			var htmlDetailIos = new Forms9Patch.Label();
			htmlDetailIos.SetBinding(Forms9Patch.Label.HtmlTextProperty, "HtmlPartialDetail");
			SetLayoutBounds(htmlDetailIos, new Rectangle(68, 18, 1, 1));
			SetLayoutFlags(htmlDetailIos, AbsoluteLayoutFlags.SizeProportional);
			htmlDetailIos.SetValue(Label.TextColorProperty, Color.FromRgb(37, 37, 37));
			htmlDetailIos.SetBinding(Label.FontSizeProperty, "HtmlFontSize");
			htmlDetailIos.SetValue(Label.FontFamilyProperty, "Shared.Resources.Fonts.CodeNewRoman.otf");

			var htmlDetailAndroid = new Label
			{
				TextColor = Color.FromRgb(37, 37, 37),
				TextType = TextType.Html,
				Margin = new Thickness(0),
				LineHeight = 1.1,
				FontFamily = "CodeNewRomanFont"
			};
			htmlDetailAndroid.SetBinding(Label.TextProperty, "HtmlPartialDetail");
			htmlDetailAndroid.SetBinding(Label.FontSizeProperty, "HtmlFontSize");
			SetLayoutBounds(htmlDetailAndroid, new Rectangle(68, 18, 1, 1));
			SetLayoutFlags(htmlDetailAndroid, AbsoluteLayoutFlags.SizeProportional);

			var htmlDetail = new OnPlatform<View>();
			htmlDetail.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = htmlDetailIos });
			htmlDetail.Platforms.Add(new On { Platform = new List<string> { "Android" }, Value = htmlDetailAndroid });
			Children.Add(htmlDetail);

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

			flagUnitOfMeasure = CreateFlagFrame("Flag.ShowUnit", new Rectangle(182, 14, 38, 18), false);
			flagUnitOfMeasure.SetBinding(BackgroundColorProperty, "Flag.UnitColor");
			var unitLabel = CreateFlagLabel(12);
			unitLabel.SetBinding(Label.TextProperty, "Flag.UnitText");
			unitLabel.SetDynamicResource(Label.TextColorProperty, "fontDark");
			flagUnitOfMeasure.Content = unitLabel;
			flags.Children.Add(flagUnitOfMeasure);

			flagGuaranteed = CreateFlagFrame("Flag.ShowGuarantee", new Rectangle(222, 14, 38, 18), false);
			flagGuaranteed.BackgroundColor = Color.FromRgb(173, 217, 80);
			var guaranteedLabel = CreateFlagLabel(12);
			guaranteedLabel.Text = "GUAR";
			guaranteedLabel.SetDynamicResource(Label.TextColorProperty, "fontDark");
			flagGuaranteed.Content = guaranteedLabel;
			flags.Children.Add(flagGuaranteed);

			flagQuantityBreak = CreateFlagFrame("Flag.ShowQuantityBreak", new Rectangle(262, 14, 38, 18), false);
			flagQuantityBreak.BackgroundColor = Color.FromRgb(80, 193, 217);
			var quantityBreakLabel = CreateFlagLabel(12);
			quantityBreakLabel.Text = "QBK";
			quantityBreakLabel.SetDynamicResource(Label.TextColorProperty, "fontDark");
			flagQuantityBreak.Content = quantityBreakLabel;
			flags.Children.Add(flagQuantityBreak);

			flagComplement = CreateFlagFrame("Flag.ShowComplement", new Rectangle(302, 14, 38, 18), false);
			flagComplement.BackgroundColor = Color.FromRgb(80, 193, 217);
			var complementLabel = CreateFlagLabel(12);
			complementLabel.Text = "COMP";
			complementLabel.SetDynamicResource(Label.TextColorProperty, "fontDark");
			flagComplement.Content = complementLabel;
			flags.Children.Add(flagComplement);

			flagHistory = CreateFlagFrame("Flag.ShowHistory", new Rectangle(2, 0, 58, 32), true);
			flagHistory.InputTransparent = false;
			flagHistory.SetDynamicResource(BackgroundColorProperty, "historyBackcolor");
			flagHistory.SetDynamicResource(Frame.OutlineColorProperty, "historyBordercolor");
			var historyTap = new TapGestureRecognizer();
			historyTap.SetBinding(TapGestureRecognizer.CommandProperty, "HistoryCommand");
			flagHistory.GestureRecognizers.Add(historyTap);
			var historyLabel = CreateFlagLabel(8);
			historyLabel.SetBinding(Label.TextProperty, "Flag.HistoryText");
			historyLabel.SetDynamicResource(Label.TextColorProperty, "historyForecolor");
			flagHistory.Content = historyLabel;
			flags.Children.Add(flagHistory);

			flagPrebook = CreateFlagFrame("Flag.ShowPrebook", new Rectangle(62, 0, 58, 32), true);
			flagPrebook.InputTransparent = false;
			flagPrebook.SetDynamicResource(BackgroundColorProperty, "prebookBackcolor");
			flagPrebook.SetDynamicResource(Frame.OutlineColorProperty, "prebookBordercolor");
			var prebookTap = new TapGestureRecognizer();
			prebookTap.SetBinding(TapGestureRecognizer.CommandProperty, "PrebookCommand");
			flagPrebook.GestureRecognizers.Add(prebookTap);
			var prebookLabel = CreateFlagLabel(8);
			prebookLabel.SetBinding(Label.TextProperty, "Flag.PrebookText");
			prebookLabel.SetDynamicResource(Label.TextColorProperty, "prebookForecolor");
			flagPrebook.Content = prebookLabel;
			flags.Children.Add(flagPrebook);

			flagSub = CreateFlagFrame("Flag.ShowSubstitute", new Rectangle(122, 0, 58, 32), false);
			flagSub.BackgroundColor = Color.FromRgb(255, 233, 51);
			var substituteLabel = CreateFlagLabel(8);
			substituteLabel.SetBinding(Label.TextProperty, "Flag.SubstituteText");
			substituteLabel.TextColor = Color.Black;
			flagSub.Content = substituteLabel;
			flags.Children.Add(flagSub);

			Children.Add(flags);

			BoxView minusHelper;

			tapProtector = CreateAdjuster(180, "PAR", "ShowPARMinusButton", "PARDecrement", "PARIncrement", "PARBackcolor", "ParQuanitity", out minusHelper);
			minusHelperPar = minusHelper;
			Children.Add(tapProtector);

			tapProtector2 = CreateAdjuster(120, "ON HAND", "ShowQOHMinusButton", "QOHDecrement", "QOHIncrement", "QOHBackcolor", "OnHandQuantity", out minusHelper);
			minusHelperOnHand = minusHelper;
			Children.Add(tapProtector2);

			tapProtector3 = CreateAdjuster(60, "PAR %", "ShowPercentMinusButton", "PercentDecrement", "PercentIncrement", "PercentBackcolor", "Percent", out minusHelper);
			minusHelperPercent = minusHelper;
			Children.Add(tapProtector3);
		}

		/// <summary>
		/// Builds a flag badge. Its visibility follows the given binding path, and its bounds are
		/// absolute within the flags layout.
		/// </summary>
		private static Frame CreateFlagFrame(string visibleBinding, Rectangle bounds, bool hasShadow)
		{
			// Zero padding lets the centred label use the whole badge area.
			var frame = new Frame
			{
				CornerRadius = 3,
				HasShadow = hasShadow,
				Padding = new Thickness(0)
			};
			frame.SetBinding(IsVisibleProperty, visibleBinding);
			SetLayoutBounds(frame, bounds);
			// With no proportional flags, a bounds such as (222, 14, 38, 18) means a badge 38
			// units wide at x 222 inside the flags layout.
			SetLayoutFlags(frame, AbsoluteLayoutFlags.None);
			return frame;
		}

		/// <summary>
		/// Makes a centred bold label. Callers set its text and colour, and they pass 12 for the
		/// small badges and 8 for the 58x32 badges.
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
		/// Builds one caption, plus and minus column of the given width. The minus helper is
		/// returned so the tile can keep a reference to it.
		/// </summary>
		private static AbsoluteLayout CreateAdjuster(double width, string caption, string showMinusBinding, string decrementCommand, string incrementCommand, string backcolorBinding, string valueBinding, out BoxView minusHelper)
		{
			var adjuster = new AbsoluteLayout { BackgroundColor = Color.Transparent };
			// With proportional X of 1, the adjuster sits flush against the right edge. The height
			// fills the tile and is centred vertically.
			SetLayoutBounds(adjuster, new Rectangle(1, 0.5, width, 1));
			SetLayoutFlags(adjuster, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.HeightProportional);
			// A tap inside the adjuster that lands on none of its children goes to this command.
			var blockerTap = new TapGestureRecognizer();
			// All three columns bind to this same fixed command name; the parameters do not change
			// it.
			blockerTap.SetBinding(TapGestureRecognizer.CommandProperty, "TapPassthroughBlocker");
			adjuster.GestureRecognizers.Add(blockerTap);

			minusHelper = new BoxView { BackgroundColor = Color.Transparent };
			// This transparent box is a larger decrement target, 70x80 against the 60x60 minus
			// button. It is added first, so the buttons above it take taps where they overlap.
			SetLayoutBounds(minusHelper, new Rectangle(0, 78, 70, 80));
			// X of 0 with XProportional puts the box at the column's left edge. Its y of 78 is
			// where the plus button ends (18 + 60).
			SetLayoutFlags(minusHelper, AbsoluteLayoutFlags.XProportional);
			// Shares the minus button's visibility path, so the larger target appears only when
			// the minus button does.
			minusHelper.SetBinding(IsVisibleProperty, showMinusBinding);
			var minusHelperTap = new TapGestureRecognizer();
			minusHelperTap.SetBinding(TapGestureRecognizer.CommandProperty, decrementCommand);
			minusHelper.GestureRecognizers.Add(minusHelperTap);
			adjuster.Children.Add(minusHelper);

			var captionLabel = new Label
			{
				Text = caption,
				FontAttributes = FontAttributes.Bold,
				FontSize = 10,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center
			};
			captionLabel.SetDynamicResource(Label.TextColorProperty, "fontDark");
			// The caption fills the top 18 units, which is where the plus button's y of 18 begins.
			SetLayoutBounds(captionLabel, new Rectangle(0, 0, 56, 18));
			SetLayoutFlags(captionLabel, AbsoluteLayoutFlags.XProportional);
			adjuster.Children.Add(captionLabel);

			var minusButton = new ColorizedButton
			{
				BackImage = ResourceImage("Shared.Resources.Images.tile_qty_minus.png"),
				Margin = new Thickness(0, 0, 4, 0)
			};
			minusButton.SetBinding(IsVisibleProperty, showMinusBinding);
			minusButton.SetDynamicResource(ColorizedButton.BackColorProperty, "colorBackgroundLight");
			minusButton.SetBinding(ColorizedButton.CommandProperty, decrementCommand);
			minusButton.SetValue(ColorizedButton.ForegroundVisibleProperty, false);
			// The minus button spans y 61 to 121 and so overlaps the plus button (18 to 78) by 17
			// units. The plus button is added later, so it takes taps in that band.
			SetLayoutBounds(minusButton, new Rectangle(0, 61, 60, 60));
			SetLayoutFlags(minusButton, AbsoluteLayoutFlags.XProportional);
			adjuster.Children.Add(minusButton);

			var plusButton = new ColorizedButton
			{
				BackImage = ResourceImage("Shared.Resources.Images.tile_qty_plus.png"),
				Margin = new Thickness(0, 0, 4, 0)
			};
			plusButton.SetValue(ColorizedButton.TextProperty, "");
			plusButton.SetBinding(ColorizedButton.BackColorProperty, backcolorBinding);
			plusButton.SetValue(ColorizedButton.ForegroundVisibleProperty, false);
			plusButton.SetBinding(ColorizedButton.CommandProperty, incrementCommand);
			// Unlike the minus controls, this uses the fixed path IsQuantityVisible for every
			// column, so all plus buttons and value labels show or hide together.
			plusButton.SetBinding(IsVisibleProperty, "IsQuantityVisible");
			SetLayoutBounds(plusButton, new Rectangle(0, 18, 60, 60));
			SetLayoutFlags(plusButton, AbsoluteLayoutFlags.XProportional);
			adjuster.Children.Add(plusButton);

			var valueLabel = new Label
			{
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalTextAlignment = TextAlignment.Center,
				FontAttributes = FontAttributes.Bold,
				FontSize = 16,
				InputTransparent = true,
				Margin = new Thickness(0, 0, 4, 0)
			};
			valueLabel.SetBinding(Label.TextProperty, valueBinding);
			valueLabel.SetDynamicResource(Label.TextColorProperty, "fontDark");
			valueLabel.SetBinding(IsVisibleProperty, "IsQuantityVisible");
			// The value label has the same bounds as the plus button and is added after it, so it
			// draws on top. It is input-transparent, so taps on the number still reach the plus
			// button.
			SetLayoutBounds(valueLabel, new Rectangle(0, 18, 60, 60));
			SetLayoutFlags(valueLabel, AbsoluteLayoutFlags.XProportional);
			adjuster.Children.Add(valueLabel);

			// The caller adds the column to the tile. A column added later draws over the part of
			// an earlier, wider column that it covers.
			return adjuster;
		}

		/// <summary>
		/// Loads an embedded image by its manifest resource name.
		/// </summary>
		private static ImageSource ResourceImage(string source)
		{
			var extension = new ImageResourceExtension { Source = source };
			// The extension is resolved with no service provider, so this works only as long as
			// the extension never reads from one.
			return (ImageSource)((IMarkupExtension)extension).ProvideValue(null);
		}
	}
}
