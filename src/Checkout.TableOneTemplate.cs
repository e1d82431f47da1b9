/*
 * Builds, in code, the row layout for a checkout item list: the page constructor hides its
 * navigation chrome, and a nested template class returns a ViewCell whose four-column grid binds
 * labels to the item's fields. The template's delete button is wired to a handler on the owning
 * page through the root field. That field must therefore be set before LoadDataTemplate runs. Font
 * family strings are picked per platform by PlatformFont.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalneLio
{
public partial class Checkout : ContentPage
{
	public Checkout()
	{
		Title = "";

		// The back button and navigation bar are both turned off, so leaving this page must happen
		// through controls on the page itself.
		NavigationPage.SetHasBackButton(this, false);

         
        NavigationPage.SetHasNavigationBar(this, false);
        NavigationPage.SetBackButtonTitle(this, "");
        InitializeComponent();
	}



		/// <summary>
		/// Only writes a line to the console when focus arrives; it changes no state.
		/// </summary>
		void Handle_Focused(object sender, Xamarin.Forms.FocusEventArgs e)
		{
		    Console.WriteLine ("MyEditor was focused!");
		}

		private sealed partial class TableOneItemTemplate
		{
			/// <summary>
			/// Owning page, dereferenced when each cell subscribes its delete button; if it is
			/// still null, LoadDataTemplate throws a NullReferenceException.
			/// </summary>
			internal Checkout root;

			internal object LoadDataTemplate()
			{
				// Row 0 is a fixed 30 units and row 1 sizes to its content; the columns add up to
				// 140 + 70 + 60 + 60 = 330 units.
				var grid = new Grid();
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(140) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });

				// The name and variance are joined by a literal space span, so an empty variance
				// still leaves a trailing space.
				var itemNameSpan = new Span();
				itemNameSpan.SetBinding(Span.TextProperty, new Binding("Itemname1"));
				var varianceSpan = new Span();
				varianceSpan.SetBinding(Span.TextProperty, new Binding("VarianceName1"));
				var itemFormatted = new FormattedString();
				itemFormatted.Spans.Add(itemNameSpan);
				itemFormatted.Spans.Add(new Span { Text = " " });
				itemFormatted.Spans.Add(varianceSpan);
				var itemLabel = new Label
				{
					FontSize = 17,
					TextColor = Color.Black,
					HorizontalOptions = LayoutOptions.Start,
					FormattedText = itemFormatted,
					FontFamily = PlatformFont("Cairo-Bold.ttf#Cairo-Bold", "Cairo-Bold")
				};
				Grid.SetRow(itemLabel, 0);
				Grid.SetColumn(itemLabel, 0);
				grid.Children.Add(itemLabel);

				var commentsSpan = new Span();
				commentsSpan.SetBinding(Span.TextProperty, new Binding("SplCmnts1"));
				// The customize text gets its own RGB color, which sets it apart from the
				// slate-gray comment beside it.
				var customizeSpan = new Span { TextColor = Color.FromRgb(238, 86, 47) };
				customizeSpan.SetBinding(Span.TextProperty, new Binding("CustomizeName1"));
				var commentsFormatted = new FormattedString();
				commentsFormatted.Spans.Add(commentsSpan);
				commentsFormatted.Spans.Add(new Span { Text = " " });
				commentsFormatted.Spans.Add(customizeSpan);
				// Tail truncation keeps long comments to the 140-unit first column.
				var commentsLabel = new Label
				{
					FontSize = 12,
					LineBreakMode = LineBreakMode.TailTruncation,
					TextColor = Color.SlateGray,
					HorizontalOptions = LayoutOptions.Start,
					FormattedText = commentsFormatted,
					FontFamily = PlatformFont("Cairo-Regular.ttf#Cairo-Regular", "Cairo-Regular")
				};
				Grid.SetRow(commentsLabel, 1);
				Grid.SetColumn(commentsLabel, 0);
				grid.Children.Add(commentsLabel);

				// In row 1 this label spans columns 1 to 3, so it sits under the quantity, price
				// and delete cells.
				var specialItemLabel = new Label
				{
					FontAttributes = FontAttributes.Bold,
					FontSize = 16,
					LineBreakMode = LineBreakMode.WordWrap,
					TextColor = Color.SlateGray,
					HorizontalOptions = LayoutOptions.Start,
					FontFamily = PlatformFont("Cairo-Regular.ttf#Cairo-Regular", "Cairo-Regular")
				};
				specialItemLabel.SetBinding(Label.TextProperty, new Binding("splItem"));
				Grid.SetRow(specialItemLabel, 1);
				Grid.SetColumn(specialItemLabel, 1);
				Grid.SetColumnSpan(specialItemLabel, 3);
				grid.Children.Add(specialItemLabel);

				var quantitySpan = new Span();
				quantitySpan.SetBinding(Span.TextProperty, new Binding("Qty1"));
				var quantityFormatted = new FormattedString();
				// The literal prefix means a Qty1 of 2 displays as "x 2".
				quantityFormatted.Spans.Add(new Span { Text = "x " });
				quantityFormatted.Spans.Add(quantitySpan);
				var quantityLabel = new Label
				{
					TextColor = Color.Black,
					FontSize = 16,
					HorizontalOptions = LayoutOptions.Start,
					FormattedText = quantityFormatted,
					FontFamily = PlatformFont("Cairo-Bold.ttf#Cairo-Bold", "Cairo-Bold")
				};
				Grid.SetRow(quantityLabel, 0);
				Grid.SetColumn(quantityLabel, 1);
				grid.Children.Add(quantityLabel);

				var priceSpan = new Span();
				priceSpan.SetBinding(Span.TextProperty, new Binding("price1"));
				var priceFormatted = new FormattedString();
				// A price1 of 4.50 displays as "$ 4.50".
				priceFormatted.Spans.Add(new Span { Text = "$ " });
				priceFormatted.Spans.Add(priceSpan);
				var tableoneprice = new Label
				{
					StyleId = "tableoneprice",
					TextColor = Color.Black,
					FontSize = 16,
					HorizontalOptions = LayoutOptions.Start,
					FormattedText = priceFormatted,
					FontFamily = PlatformFont("Cairo-Bold.ttf#Cairo-Bold", "Cairo-Bold")
				};
				Grid.SetRow(tableoneprice, 0);
				Grid.SetColumn(tableoneprice, 2);
				grid.Children.Add(tableoneprice);

				// With no row or column set, this hidden label falls into cell (0,0); it only
				// carries menuItemId.
				var menuItemIdLabel = new Label { IsVisible = false };
				menuItemIdLabel.SetBinding(Label.TextProperty, new Binding("menuItemId"));
				grid.Children.Add(menuItemIdLabel);

				// The button starts hidden, so it takes no taps until something sets IsVisible to
				// true.
				var tableonedeleteguest = new ImageButton
				{
					StyleId = "tableonedeleteguest",
					IsVisible = false,
					Source = ImageSource.FromFile("IconsTrash32.png"),
					BackgroundColor = Color.Transparent,
					ClassId = "BtnDel",
					AutomationId = "BtnDel",
					HeightRequest = 10,
					WidthRequest = 15
				};
				// Each built cell subscribes the page's handler, and the bound CommandParameter
				// carries that row's menuItemId to it.
				tableonedeleteguest.Clicked += root.tableonedeleteguest_Clicked;
				tableonedeleteguest.SetBinding(ImageButton.CommandParameterProperty, new Binding("menuItemId"));
				Grid.SetRow(tableonedeleteguest, 0);
				Grid.SetColumn(tableonedeleteguest, 3);
				grid.Children.Add(tableonedeleteguest);

				// The grid is wrapped in a StackLayout before it becomes the ViewCell's content.
				var stack = new StackLayout();
				stack.Children.Add(grid);

				return new ViewCell { View = stack };
			}

			/// <summary>
			/// Returns the first argument on Android and the second on iOS; any other platform gets
			/// null, leaving the label's default font.
			/// </summary>
			static string PlatformFont(string android, string ios)
			{
				switch (Device.RuntimePlatform)
				{
					case Device.Android:
						return android;
					case Device.iOS:
						return ios;
					default:
						return null;
				}
			}
		}
    };
}
