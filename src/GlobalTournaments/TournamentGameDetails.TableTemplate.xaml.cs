/*
 * Builds in code the cell shown for one tournament table: a dark two-row grid of images and labels
 * whose text and visibility come from bindings to IsPlayerSeated, TableID, Cnt, TTChips and
 * CurrentLevel on the cell's binding context. Each call returns a new cell with its own grid and
 * children, so cells never share views.
 */
using System;
using RalriBex.NativeControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TournamentGameDetails : ContentPage, IDisposable
	{
		private RippleViewCell CreateTableCell()
		{
			var cell = new RippleViewCell();

			// Vertical margins of 4 plus two fixed 30-unit rows give each cell a height of 68
			// units.
			var grid = new Grid
			{
				ColumnSpacing = 0,
				RowSpacing = 0,
				BackgroundColor = Color.FromHex("#212121"),
				Margin = new Thickness(0, 4, 0, 4),
				Padding = new Thickness(0)
			};
			// The ten star weights add up to 105, so each column gets weight/105 of the width; on
			// a 420-unit-wide row the 25-star column 1 is 100 units wide. Columns 0 and 9 hold no
			// children and serve only as side gutters.
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
			// Fixed row heights keep every cell the same height whatever the bound text is.
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });

			// Column 1 stacks three children across both rows; children added later draw on top,
			// so this image lies beneath the seated marker and the table ID.
			var tableImage = new Image
			{
				Source = "Tournamenttable",
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetRow(tableImage, 0);
			Grid.SetRowSpan(tableImage, 2);
			Grid.SetColumn(tableImage, 1);
			grid.Children.Add(tableImage);

			// The End and Start options put this 15x15 marker in the top-right corner of column 1,
			// and it shows only while IsPlayerSeated is true.
			var runningImage = new Image
			{
				Source = "RunningTurney",
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Start,
				WidthRequest = 15,
				HeightRequest = 15
			};
			Grid.SetRow(runningImage, 0);
			Grid.SetRowSpan(runningImage, 2);
			Grid.SetColumn(runningImage, 1);
			runningImage.SetBinding(VisualElement.IsVisibleProperty, "IsPlayerSeated");
			grid.Children.Add(runningImage);

			var tableIdLabel = new Label
			{
				FontSize = 10,
				TextColor = Color.White,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Center,
				Margin = new Thickness(3, 0, 0, 5)
			};
			Grid.SetRow(tableIdLabel, 0);
			Grid.SetRowSpan(tableIdLabel, 2);
			Grid.SetColumn(tableIdLabel, 1);
			tableIdLabel.SetBinding(Label.TextProperty, "TableID");
			grid.Children.Add(tableIdLabel);

			var profileImage = new Image
			{
				Source = "ProfileTourney",
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			Grid.SetRow(profileImage, 0);
			Grid.SetRowSpan(profileImage, 2);
			Grid.SetColumn(profileImage, 2);
			grid.Children.Add(profileImage);

			// The count spans columns 3 and 4, which gives it 16 of the 105 star units.
			var countLabel = new Label
			{
				FontSize = 14,
				TextColor = Color.White,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				Margin = new Thickness(4, 0, 0, 0)
			};
			Grid.SetRow(countLabel, 0);
			Grid.SetRowSpan(countLabel, 2);
			Grid.SetColumn(countLabel, 3);
			Grid.SetColumnSpan(countLabel, 2);
			countLabel.SetBinding(Label.TextProperty, "Cnt");
			grid.Children.Add(countLabel);

			var chipImage = new Image
			{
				Source = "chip",
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
				Margin = new Thickness(0, 2, 0, -2)
			};
			// The chip icon sits only in row 0, beside the chips text; in row 1, the level label
			// takes that column instead.
			Grid.SetRow(chipImage, 0);
			Grid.SetColumn(chipImage, 5);
			grid.Children.Add(chipImage);

			var chipsLabel = new Label
			{
				FontSize = 14,
				TextColor = Color.White,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				Margin = new Thickness(4, 2, 0, -2),
				LineBreakMode = LineBreakMode.NoWrap
			};
			Grid.SetRow(chipsLabel, 0);
			Grid.SetColumn(chipsLabel, 6);
			// NoWrap keeps the chip amount on one line across columns 6 and 7 rather than growing
			// the fixed-height row.
			Grid.SetColumnSpan(chipsLabel, 2);
			chipsLabel.SetBinding(Label.TextProperty, "TTChips");
			grid.Children.Add(chipsLabel);

			var levelLabel = new Label
			{
				FontSize = 14,
				TextColor = Color.White,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Start,
				Margin = new Thickness(4, -2, 0, 2),
				LineBreakMode = LineBreakMode.NoWrap
			};
			Grid.SetRow(levelLabel, 1);
			Grid.SetColumn(levelLabel, 5);
			// The level spans columns 5 to 7, so in row 1 it starts at the chip icon's column
			// rather than at column 6.
			Grid.SetColumnSpan(levelLabel, 3);
			levelLabel.SetBinding(Label.TextProperty, "CurrentLevel");
			grid.Children.Add(levelLabel);

			var arrowImage = new Image
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				Source = "IconrightArrow"
			};
			Grid.SetRow(arrowImage, 0);
			Grid.SetRowSpan(arrowImage, 2);
			// The arrow uses column 8, just inside the right-hand gutter.
			Grid.SetColumn(arrowImage, 8);
			grid.Children.Add(arrowImage);

			cell.View = grid;
			return cell;
		}
	}
}
