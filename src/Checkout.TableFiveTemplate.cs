/*
 * Builds the row template for a list of ordered items on the checkout page. Each row is a ViewCell
 * holding a grid with these parts: the item name and variance, a quantity, a price, a hidden item
 * id, a hidden trash button, and a second line for customisation and special comments. Every shown
 * value comes from a binding on the row's data object, so the template creates fresh controls for
 * each row and keeps no shared state. Each label picks its font per platform.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace RalneLio
{
	public partial class Checkout : ContentPage
	{

		/// <summary>
		/// The returned template runs its lambda each time the list needs a new cell, so every row
		/// gets its own grid, labels and button.
		/// </summary>
		private DataTemplate CreateTableFiveGuestTemplate ()
		{
			return new DataTemplate (() => {
				Grid grid = new Grid ();
				// The first row is fixed at 30 units for the main line. The second is Auto, so it
				// grows with the wrapped comment text. The four columns total 140+70+60+60 = 330
				// units.
				grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (30)});
				grid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (0, GridUnitType.Auto) });
				grid.ColumnDefinitions.Add (new ColumnDefinition{ Width = new GridLength (140)});
				grid.ColumnDefinitions.Add (new ColumnDefinition{ Width = new GridLength (70)});
				grid.ColumnDefinitions.Add (new ColumnDefinition{ Width = new GridLength (60)});
				grid.ColumnDefinitions.Add (new ColumnDefinition{ Width = new GridLength (60)});

				// Item Name
				Label lblItemName = new Label();
				lblItemName.FontSize = 17;
				lblItemName.TextColor = Color.Black;
				lblItemName.HorizontalOptions = LayoutOptions.Start;
				Grid.SetRow(lblItemName, 0);
				Grid.SetColumn(lblItemName, 0);
				var spanItemName = new Span();
                spanItemName.SetBinding (Span.TextProperty, new Binding ("Itemname1"));
				var spanSpaceOne = new Span ();
				// A literal space between the two bound spans keeps the item name and variance
				// from running together.
				spanSpaceOne.Text = " ";
				var spanVariance = new Span();
                spanVariance.SetBinding (Span.TextProperty, new Binding ("VarianceName1"));
				var formattedTextOne = new FormattedString ();
				formattedTextOne.Spans.Add (spanItemName);
				formattedTextOne.Spans.Add (spanSpaceOne);
				formattedTextOne.Spans.Add (spanVariance);
				lblItemName.FormattedText = formattedTextOne;
				lblItemName.FontFamily = new OnPlatform<string> {
					Platforms = {
						new On
						{
							// Android takes the font file name, then '#', then the family name.
							// iOS takes only the family name. Other platforms get no entry and
							// fall back to the default font.
							Platform = new List <string>{"Android"},
							Value = "Cairo-Bold.ttf#Cairo-Bold"
						},new On
						{
							Platform = new List <string>{"iOS"},
							Value = "Cairo-Bold"
						},
					}
				};
				grid.Children.Add (lblItemName);

				// Item CustomName

				Label lblCustomiseName = new Label();
				lblCustomiseName.FontSize = 12;
				// Tail truncation keeps the customisation text on one line inside the 140-unit
				// column. Only the comment label beside it can wrap and grow the Auto row.
				lblCustomiseName.LineBreakMode = LineBreakMode.TailTruncation;
				lblCustomiseName.TextColor = Color.SlateGray;
				lblCustomiseName.HorizontalOptions = LayoutOptions.Start;
				Grid.SetRow(lblCustomiseName, 1);
				Grid.SetColumn(lblCustomiseName, 0);
				var spanCustomize = new Span();
                spanCustomize.SetBinding (Span.TextProperty, new Binding ("SplCmnts1"));
				var spanSpaceOne1 = new Span ();
				spanSpaceOne1.Text = " ";
				var spanCustom = new Span();
                spanCustom.SetBinding (Span.TextProperty, new Binding ("CustomizeName1"));
                // The integer overload takes components from 0 to 255, and an alpha of 255 makes
                // the colour opaque. Only the CustomizeName1 span gets this colour; the rest of
                // the label stays slate gray.
                spanCustom.TextColor = Color.FromRgba (238, 86, 47, 255);
				var formattedText1 = new FormattedString ();
				formattedText1.Spans.Add (spanCustomize);
				formattedText1.Spans.Add (spanSpaceOne1);
				formattedText1.Spans.Add (spanCustom);
				lblCustomiseName.FormattedText = formattedText1;
				lblCustomiseName.FontFamily = new OnPlatform<string> {
					Platforms = {
						new On
						{
							Platform = new List <string>{"Android"},
							Value = "Cairo-Regular.ttf#Cairo-Regular"
						},new On
						{
							Platform = new List <string>{"iOS"},
							Value = "Cairo-Regular"
						},
					}
				};
				grid.Children.Add (lblCustomiseName);

				// Spl Comments
				Label lblspl = new Label();
				lblspl.FontSize = 16;
				lblspl.FontAttributes = FontAttributes.Bold;
                lblspl.SetBinding (Label.TextProperty, new Binding ("splItem"));
				lblspl.LineBreakMode = LineBreakMode.WordWrap;
				lblspl.TextColor = Color.SlateGray;
				lblspl.HorizontalOptions = LayoutOptions.Start;
				Grid.SetRow(lblspl, 1);
				Grid.SetColumn(lblspl, 1);
				// Starting at column 1 and spanning 3 columns gives the comments 70+60+60 = 190
				// units of width under the quantity, price and button.
				Grid.SetColumnSpan (lblspl, 3);
				lblspl.FontFamily = new OnPlatform<string> {
					Platforms = {
						new On
						{
							Platform = new List <string>{"Android"},
							Value = "Cairo-Regular.ttf#Cairo-Regular"
						},new On
						{
							Platform = new List <string>{"iOS"},
							Value = "Cairo-Regular"
						},
					}
				};
				grid.Children.Add (lblspl);

				// Qty
				Label lblqty = new Label();
				lblqty.FontSize = 16;
				lblqty.TextColor = Color.Black;

				lblqty.HorizontalOptions = LayoutOptions.Start;
				Grid.SetRow(lblqty, 0);
				Grid.SetColumn(lblqty, 1);

				var spanqty = new Span();
                // The fixed prefix goes before the bound quantity, so a Qty1 of 3 reads "x 3".
                spanqty.Text = "x " ;
				var spanformatqty = new Span();
                spanformatqty.SetBinding (Span.TextProperty, new Binding ("Qty1"));
				var formattedTextqty = new FormattedString ();
				formattedTextqty.Spans.Add (spanqty);
				formattedTextqty.Spans.Add (spanformatqty);
				lblqty.FormattedText = formattedTextqty;
				lblqty.FontFamily = new OnPlatform<string> {
					Platforms = {
						new On
						{
							Platform = new List <string>{"Android"},
							Value = "Cairo-Bold.ttf#Cairo-Bold"
						},new On
						{
							Platform = new List <string>{"iOS"},
							Value = "Cairo-Bold"
						},
					}
				};
				grid.Children.Add (lblqty);

				// Item Price

				Label lblPrice = new Label();
				lblPrice.StyleId = "tablefiveprice";
				lblPrice.FontSize = 16;
				lblPrice.TextColor = Color.Black;
				lblPrice.HorizontalOptions = LayoutOptions.Start;
				Grid.SetRow(lblPrice, 0);
				Grid.SetColumn(lblPrice, 2);
				var spanPrice = new Span();
                // The bound price1 value follows this prefix as is, so 12.50 displays as "$ 12.50"
                // with no extra currency formatting.
                spanPrice.Text = "$ " ;
				var spanAftrPrice = new Span();
                spanAftrPrice.SetBinding (Span.TextProperty, new Binding ("price1"));
				var formattedTextPrice = new FormattedString ();
				formattedTextPrice.Spans.Add (spanPrice);
				formattedTextPrice.Spans.Add (spanAftrPrice);
				lblPrice.FormattedText = formattedTextPrice;
				lblPrice.FontFamily = new OnPlatform<string> {
					Platforms = {
						new On
						{
							Platform = new List <string>{"Android"},
							Value = "Cairo-Bold.ttf#Cairo-Bold"
						},new On
						{
							Platform = new List <string>{"iOS"},
							Value = "Cairo-Bold"
						},
					}
				};
				grid.Children.Add (lblPrice);


               
				// ItemOrderId

				Label lblorderid = new Label();
                // The invisible label carries the row's menuItemId without taking space. It has no
                // row or column set, so it defaults to cell 0,0.
                lblorderid.SetBinding (Label.TextProperty, new Binding ("menuItemId"));
				lblorderid.IsVisible = false;

				grid.Children.Add (lblorderid);

				// Tapbutton
				ImageButton imgDel = new ImageButton ();
				imgDel.StyleId = "tablefourpricedeleteguest";
				// The button starts hidden, and nothing in this template shows it.
				imgDel.IsVisible = false;
				imgDel.Source = ImageSource.FromFile ("IconsTrash32.png");
				imgDel.BackgroundColor = Color.Transparent;

				imgDel.ClassId = "BtnDel";
				imgDel.AutomationId = "BtnDel";
                // The command parameter carries the row's menuItemId, so whatever command the
                // button runs can tell which item was tapped.
                imgDel.SetBinding (ImageButton.CommandParameterProperty, new Binding("menuItemId"));
				Grid.SetRow (imgDel, 0);
				Grid.SetColumn (imgDel, 3);
				// The size requests keep the trash icon small inside its 60-unit column.
				imgDel.HeightRequest = 10;
				imgDel.WidthRequest = 15;

				grid.Children.Add (imgDel);

				// The grid is wrapped in a StackLayout, and that StackLayout becomes the cell's
				// view.
				StackLayout stack = new StackLayout {
					Children = {
						grid
					}
				};

				return new ViewCell {
					View = stack
				};
			});
        }
    }
}
