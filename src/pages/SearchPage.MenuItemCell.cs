/*
 * Builds, entirely in code, the list cell that shows one menu item on the search page, with every
 * item value bound from the cell's BindingContext by property path. A framed seven-row grid stacks
 * the header (image with a price badge, then name, description and hours), a hidden divider, a
 * hidden spice-level row, a separator, a comment entry, an arrow row, and a quantity and
 * add-to-cart row. CairoFont, CreateBoundSpan and CreateSeparator supply the repeated fonts, bound
 * spans and grey lines. At the end the cell gets its own NameScope, and chosen elements are
 * registered in it so they can be found by name within that cell.
 */
using System;
using Newtonsoft.Json;
using System.Net.Http;
using Plugin.InputKit.Shared.Controls;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace RalneLio
{
	public partial class SearchPage : ItemsPage
	{
		private ViewCell LoadMenuItemCell()
		{
			var cell = new ViewCell();
			var cellLayout = new StackLayout();
			var frame = new Frame
			{
				HasShadow = true,
				BorderColor = Color.Gray,
				Margin = new Thickness(10, 0, 5, 30)
			};
			var frameLayout = new StackLayout();

			var grid = new Grid();
			// Row heights are, in order: 160 header, 1 divider, 5-star spice row, 1 separator, 50
			// comment entry, 1 arrow row, 40 quantity row. Indices 0 to 6 match the Grid.SetRow
			// calls below, and the single star row takes whatever height is left.
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(160) });
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5, GridUnitType.Star) });
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });

			// Picture, price and item details
			var headerLayout = new StackLayout();
			Grid.SetRow(headerLayout, 0);
			Grid.SetColumn(headerLayout, 0);
			var headerGrid = new Grid();
			headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3, GridUnitType.Star) });
			// A fixed 100-unit column holds the image and the star column gives the details the
			// rest of the width.
			headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
			headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

			var imageLayout = new StackLayout { Margin = new Thickness(0, 10, 0, 0) };
			Grid.SetRow(imageLayout, 0);
			Grid.SetColumn(imageLayout, 0);
			var imageHolder = new AbsoluteLayout();
			var itemImage = new Image();
			itemImage.SetBinding(Image.SourceProperty, "ImageUrl");
			imageHolder.Children.Add(itemImage);
			var priceText = new FormattedString();
			priceText.Spans.Add(new Span { Text = "$" });
			priceText.Spans.Add(CreateBoundSpan("Price"));
			var priceLabel = new Label
			{
				TextColor = Color.White,
				BackgroundColor = Color.Green,
				HorizontalTextAlignment = TextAlignment.Center,
				FontFamily = "Cairo-Bold.ttf#Cairo-Bold",
				Padding = new Thickness(0),
				HeightRequest = 30,
				WidthRequest = 30,
				FontSize = 14,
				VerticalTextAlignment = TextAlignment.Start,
				Rotation = 0
			};
			AbsoluteLayout.SetLayoutFlags(priceLabel, AbsoluteLayoutFlags.None);
			// With AbsoluteLayoutFlags.None the rectangle is in absolute units, so the badge
			// starts 30 units left of the holder and 87 down, overlapping the image. It is laid
			// out at 116 by 28.
			AbsoluteLayout.SetLayoutBounds(priceLabel, new Rectangle(-30, 87, 116, 28));
			priceLabel.FormattedText = priceText;
			imageHolder.Children.Add(priceLabel);
			imageLayout.Children.Add(imageHolder);
			headerGrid.Children.Add(imageLayout);

			var detailsLayout = new StackLayout { HeightRequest = 160 };
			Grid.SetRow(detailsLayout, 0);
			Grid.SetColumn(detailsLayout, 1);

			var nameLabel = new Label
			{
				TextColor = Color.Black,
				LineHeight = 0.6,
				FontSize = 14,
				Margin = new Thickness(0, 5, 0, 0),
				HeightRequest = 25
			};
			nameLabel.SetBinding(Label.TextProperty, "Itemname");
			// The rendered name is "Itemname Menuvarincename Customisation" joined by single
			// spaces, with the customisation part drawn in AccentColor.
			var nameText = new FormattedString();
			nameText.Spans.Add(CreateBoundSpan("Itemname"));
			nameText.Spans.Add(new Span { Text = " " });
			nameText.Spans.Add(CreateBoundSpan("Menuvarincename"));
			nameText.Spans.Add(new Span { Text = " " });
			var customisationSpan = CreateBoundSpan("Customisation");
			customisationSpan.TextColor = AccentColor;
			nameText.Spans.Add(customisationSpan);
			nameLabel.FormattedText = nameText;
			// On platforms other than Android and iOS this is null, which leaves the default font.
			nameLabel.FontFamily = CairoFont("Cairo-Bold");
			detailsLayout.Children.Add(nameLabel);

			var descriptionLabel = new Label
			{
				TextColor = Color.Black,
				FontSize = 11,
				Margin = new Thickness(0, 0, 0, 10),
				LineBreakMode = LineBreakMode.WordWrap,
				HeightRequest = 60,
				WidthRequest = 40
			};
			descriptionLabel.SetBinding(Label.TextProperty, "Description");
			detailsLayout.Children.Add(descriptionLabel);

			// A 300-wide separator splits the description from the opening hours.
			detailsLayout.Children.Add(CreateSeparator(300));

			var hoursLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
			hoursLayout.Children.Add(new Image { Source = "Timeicon.jpg", HorizontalOptions = LayoutOptions.Start });
			var startTime = CreateBoundSpan("StartTime");
			var endTime = CreateBoundSpan("EndTme");
			// Renders as "Hours <StartTime> - <end time>". Both time spans are kept in variables
			// so they can be registered by name at the end.
			var hoursText = new FormattedString();
			hoursText.Spans.Add(new Span { Text = "Hours " });
			hoursText.Spans.Add(startTime);
			hoursText.Spans.Add(new Span { Text = " - " });
			hoursText.Spans.Add(endTime);
			var hoursLabel = new Label
			{
				TextColor = Color.Black,
				LineHeight = 0.5,
				FontSize = 13,
				FormattedText = hoursText,
				FontFamily = CairoFont("Cairo-Bold")
			};
			hoursLayout.Children.Add(hoursLabel);
			detailsLayout.Children.Add(hoursLayout);

			detailsLayout.Children.Add(new Label
			{
				Text = "(Online order till 30 min before closing time)",
				LineHeight = 0.5,
				TextColor = Color.Black,
				FontSize = 9,
				Margin = new Thickness(25, 0, 0, 0),
				FontFamily = CairoFont("Cairo-SemiBold")
			});

			headerGrid.Children.Add(detailsLayout);
			headerLayout.Children.Add(headerGrid);
			grid.Children.Add(headerLayout);

			// Starts hidden; its row is only 1 unit tall in any case.
			var dividerLayout = new StackLayout
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				IsVisible = false
			};
			Grid.SetRow(dividerLayout, 1);
			dividerLayout.Children.Add(CreateSeparator(300));
			grid.Children.Add(dividerLayout);

			// Spice level choice
			var addon = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				IsVisible = false,
				Margin = new Thickness(65, 0, 10, 0)
			};
			Grid.SetRow(addon, 2);
			addon.Children.Add(new Label
			{
				Text = "Spicy",
				TextColor = Color.Black,
				Margin = new Thickness(0, 10, 0, 10),
				FontFamily = CairoFont("Cairo-SemiBold")
			});
			// Each level is a separate label built by CreateSpiceLevelLabel, placed in the order
			// High, Medium, Low.
			addon.Children.Add(CreateSpiceLevelLabel("High"));
			addon.Children.Add(CreateSpiceLevelLabel("Medium"));
			addon.Children.Add(CreateSpiceLevelLabel("Low"));
			grid.Children.Add(addon);

			var boxview1 = new StackLayout();
			Grid.SetRow(boxview1, 3);
			Grid.SetColumn(boxview1, 0);
			boxview1.Children.Add(CreateSeparator(300));
			grid.Children.Add(boxview1);

			// Starts empty and is registered as "addcomments", so the typed text can be read back
			// from this cell.
			var addcomments = new Entry
			{
				Text = "",
				Placeholder = "ADD OWN COMMENTS",
				FontFamily = "Cairo-Bold.ttf#Cairo-Bold",
				Margin = new Thickness(80, 0, 0, 0),
				PlaceholderColor = Color.Gray,
				TextColor = Color.Black
			};
			Grid.SetRow(addcomments, 4);
			Grid.SetColumn(addcomments, 0);
			grid.Children.Add(addcomments);

			var arrowLayout = new AbsoluteLayout();
			Grid.SetRow(arrowLayout, 5);
			// The 600-wide separator is wider than a 300 one, and the arrow at y = -12 reaches
			// above the 1-unit row it sits in.
			arrowLayout.Children.Add(CreateSeparator(600));
			var upArrow = new ImageButton
			{
				Source = "UpArro.png",
				BackgroundColor = Color.Transparent,
				HorizontalOptions = LayoutOptions.Center,
				Padding = new Thickness(0),
				WidthRequest = 70,
				HeightRequest = 60,
				VerticalOptions = LayoutOptions.Start,
				Rotation = 0
			};
			AbsoluteLayout.SetLayoutFlags(upArrow, AbsoluteLayoutFlags.None);
			AbsoluteLayout.SetLayoutBounds(upArrow, new Rectangle(99, -12, 153, 28));
			arrowLayout.Children.Add(upArrow);
			grid.Children.Add(arrowLayout);

			// Quantity and cart
			var minusButton = new ImageButton
			{
				Source = "minus.png",
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				BackgroundColor = Color.Transparent,
				Margin = new Thickness(10, 0, 0, 0)
			};
			// Minus, quantity and plus all share row 6 and column 0. Their left margins of 10, 40
			// and 90 keep them apart.
			minusButton.Clicked += OnminusqtyClicked;
			Grid.SetRow(minusButton, 6);
			grid.Children.Add(minusButton);

			// The quantity starts as the text "01" and uses the numeric keyboard.
			var quantityEntry = new Entry
			{
				Text = "01",
				Keyboard = Keyboard.Numeric,
				FontSize = 14,
				TextColor = Color.Black,
				HorizontalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness(40, 0, 0, 0),
				FontFamily = CairoFont("Cairo-SemiBold")
			};
			Grid.SetRow(quantityEntry, 6);
			grid.Children.Add(quantityEntry);

			var plusButton = new ImageButton
			{
				Source = "plus.png",
				BackgroundColor = Color.Transparent,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness(90, 0, 0, 0)
			};
			plusButton.Clicked += OnplusqtyClicked;
			Grid.SetRow(plusButton, 6);
			grid.Children.Add(plusButton);

			var lineLayout = new StackLayout
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetRow(lineLayout, 6);
			// The flex layout holds a single 1-wide grey box that serves as a vertical divider.
			var flexLayout = new FlexLayout { JustifyContent = FlexJustify.SpaceEvenly };
			flexLayout.Children.Add(new BoxView
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				WidthRequest = 1,
				Color = Color.Gray,
				VerticalOptions = LayoutOptions.Center
			});
			lineLayout.Children.Add(flexLayout);
			grid.Children.Add(lineLayout);

			// These hidden labels get no row or column, so they default to row 0, column 0. They
			// only carry bound values for name lookup.
			var menuVariance = new Label { IsVisible = false };
			menuVariance.SetBinding(Label.TextProperty, "MenuVariance");
			grid.Children.Add(menuVariance);

			var customId = new Label { IsVisible = false };
			customId.SetBinding(Label.TextProperty, "customId");
			grid.Children.Add(customId);

			// HorizontalOptions.End pushes the button to the right of row 6, clear of the quantity
			// controls.
			var addToCartButton = new Button
			{
				Text = "Add To Cart",
				TextColor = AccentColor,
				BackgroundColor = Color.Transparent,
				ImageSource = "Addtocart3.png",
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.End,
				FontFamily = CairoFont("Cairo-Bold")
			};
			addToCartButton.Clicked += AddtoCart_Clicked;
			Grid.SetRow(addToCartButton, 6);
			// Only the CommandParameter is bound and no Command is set, so the item id simply sits
			// on the button for the Clicked handler.
			addToCartButton.SetBinding(Button.CommandParameterProperty, "MenuitemId");
			grid.Children.Add(addToCartButton);

			frameLayout.Children.Add(grid);
			frame.Content = frameLayout;
			cellLayout.Children.Add(frame);
			cell.View = cellLayout;

			// A new scope is made for every cell because RegisterName throws on a duplicate name
			// in one scope, and every cell registers the same seven names.
			var nameScope = new NameScope();
			NameScope.SetNameScope(cell, nameScope);
			RegisterTemplateName(nameScope, "StartTime", startTime);
			RegisterTemplateName(nameScope, "EndTme", endTime);
			RegisterTemplateName(nameScope, "addon", addon);
			RegisterTemplateName(nameScope, "Boxview1", boxview1);
			RegisterTemplateName(nameScope, "addcomments", addcomments);
			RegisterTemplateName(nameScope, "MenuVariance", menuVariance);
			RegisterTemplateName(nameScope, "customId", customId);

			return cell;
		}

		/// <summary>
		/// Registers the element under the name. It also sets StyleId to that name, but only when
		/// no StyleId is set yet, so an existing one is kept.
		/// </summary>
		private static void RegisterTemplateName(INameScope nameScope, string name, Element element)
		{
			nameScope.RegisterName(name, element);
			if (element.StyleId == null)
			{
				element.StyleId = name;
			}
		}

		/// <summary>
		/// Maps a Cairo font name to the FontFamily form each platform expects. On Android,
		/// "Cairo-Bold" becomes "Cairo-Bold.ttf#Cairo-Bold"; on iOS it stays "Cairo-Bold"; on any
		/// other platform the result is null.
		/// </summary>
		private static string CairoFont(string name)
		{
			switch (Device.RuntimePlatform)
			{
				case Device.Android:
					return name + ".ttf#" + name;
				case Device.iOS:
					return name;
				default:
					return null;
			}
		}

		/// <summary>
		/// Returns a span whose Text is bound to the given path, so it resolves against the cell's
		/// BindingContext.
		/// </summary>
		private static Span CreateBoundSpan(string path)
		{
			var span = new Span();
			span.SetBinding(Span.TextProperty, path);
			return span;
		}

		/// <summary>
		/// Returns a 1-unit-high light grey line of the requested width. This file uses widths of
		/// 300 and 600.
		/// </summary>
		private static BoxView CreateSeparator(double width)
		{
			return new BoxView
			{
				BackgroundColor = Color.LightGray,
				HeightRequest = 1,
				WidthRequest = width
			};
		}
    }
}
