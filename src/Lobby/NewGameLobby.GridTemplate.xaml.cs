/*
 * Builds, in code, the visual tree for one table entry in the new game lobby's list: a two-row,
 * two-column grid with a shared background image, the table name and blinds, a translucent rounded
 * strip, a user icon beside the player count, and a game type icon. Texts and the game icon bind
 * by path to TableName, Blinds, TotalPlayers and GameID, so the grid's inherited binding context
 * is expected to carry those properties. Converters are fetched through FindResource, which
 * searches parentValues before the application resources, so parentValues should be set before
 * LoadDataTemplate runs when a converter lives only on the page.
 */
#pragma warning disable 1591

namespace RalriBex.Views.Lobby {
    using System;
    using System.Collections.Generic;
    using Xamarin.Forms;
    using RalriBex.UtilityClasses;
    
    
    public partial class NewGameLobby : global::Xamarin.Forms.ContentPage {
        
        private sealed partial class GameTableGridItemTemplate {

			/// <summary>
			/// Searched in array order by FindResource; entries that are not a VisualElement are
			/// skipped, and a null array means only application resources are checked.
			/// </summary>
			internal object[] parentValues;

			internal NewGameLobby root;

			internal object LoadDataTemplate() {
				var grid = new Grid();
				// Two fixed 60-unit rows make each item 120 units tall, while the two equal star
				// columns split the width in half.
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
				grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });

				var rowBackground = new Image();
				// Added first and spanning every cell, so the elements added after it are drawn on
				// top of it.
				Grid.SetRow(rowBackground, 0);
				Grid.SetRowSpan(rowBackground, 2);
				Grid.SetColumn(rowBackground, 0);
				Grid.SetColumnSpan(rowBackground, 2);
				// A "." path with an explicit source yields the source object itself, so this
				// image ignores the item's binding context.
				rowBackground.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_RowBg));
				grid.Children.Add(rowBackground);

				var tableNameLabel = new Label {
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.Start,
					LineBreakMode = LineBreakMode.TailTruncation,
					Margin = new Thickness(40, 18, 40, 0)
				};
				Grid.SetRow(tableNameLabel, 0);
				Grid.SetColumn(tableNameLabel, 0);
				Grid.SetColumnSpan(tableNameLabel, 2);
				var tableNameSpan = new Span {
					FontFamily = "RobotoRegular",
					FontAttributes = FontAttributes.Bold,
					FontSize = 16,
					TextColor = Color.White
				};
				// No source is given, so the path resolves against the grid's inherited binding
				// context, the list item.
				tableNameSpan.SetBinding(Span.TextProperty, new Binding("TableName"));
				var tableNameText = new FormattedString();
				tableNameText.Spans.Add(tableNameSpan);
				tableNameLabel.FormattedText = tableNameText;
				grid.Children.Add(tableNameLabel);

				var blindsLabel = new Label {
					HorizontalTextAlignment = TextAlignment.Center,
					VerticalTextAlignment = TextAlignment.End,
					Margin = new Thickness(0, 0, 0, -3),
					TextColor = Color.White,
					FontSize = 13
				};
				// Shares row 0 with the name label; Start versus End vertical alignment keeps the
				// two texts apart.
				Grid.SetRow(blindsLabel, 0);
				Grid.SetColumn(blindsLabel, 0);
				Grid.SetColumnSpan(blindsLabel, 2);
				// The converter runs first and its result fills the format, so the label reads
				// "Blinds : " followed by the converted value.
				blindsLabel.SetBinding(Label.TextProperty, new Binding("Blinds",
					converter: (IValueConverter)FindResource("BigNumberToKMBConverter"),
					stringFormat: "Blinds : {0}"));
				grid.Children.Add(blindsLabel);

				var playersBackground = new BoxView {
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.StartAndExpand,
					BackgroundColor = new Color(0.11372549086809158, 0.11372549086809158, 0.11372549086809158, 1),
					Opacity = 0.3,
					HeightRequest = 20,
					WidthRequest = 90,
					Margin = new Thickness(60, -3, 60, 3),
					CornerRadius = new CornerRadius(10)
				};
				// The 60-unit side margins narrow this strip to a band in the middle of row 1,
				// behind the icon and player count.
				Grid.SetRow(playersBackground, 1);
				Grid.SetColumn(playersBackground, 0);
				Grid.SetColumnSpan(playersBackground, 2);
				grid.Children.Add(playersBackground);

				var userIcon = new Image {
					HorizontalOptions = LayoutOptions.End,
					VerticalOptions = LayoutOptions.Start,
					HeightRequest = 14,
					WidthRequest = 14,
					Margin = new Thickness(0, 0, 0, 0)
				};
				// Aligned to the end of column 0 while the count is aligned to the start of column
				// 1, so both sit against the centre line.
				Grid.SetRow(userIcon, 1);
				Grid.SetColumn(userIcon, 0);
				userIcon.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_User1));
				grid.Children.Add(userIcon);

				var playersLabel = new Label {
					HorizontalTextAlignment = TextAlignment.Start,
					VerticalTextAlignment = TextAlignment.Start,
					TextColor = new Color(0.3803921639919281, 1, 0, 1),
					FontSize = 10,
					Margin = new Thickness(-5, 0, 5, 0)
				};
				Grid.SetRow(playersLabel, 1);
				Grid.SetColumn(playersLabel, 1);
				playersLabel.SetBinding(Label.TextProperty, new Binding("TotalPlayers"));
				grid.Children.Add(playersLabel);

				var gameTypeIcon = new Image {
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					VerticalOptions = LayoutOptions.Center,
					Margin = new Thickness(0, 3, 0, -3),
					WidthRequest = 50,
					HeightRequest = 20
				};
				Grid.SetRow(gameTypeIcon, 1);
				Grid.SetColumn(gameTypeIcon, 0);
				Grid.SetColumnSpan(gameTypeIcon, 2);
				gameTypeIcon.SetBinding(Image.SourceProperty, new Binding("GameID",
					converter: (IValueConverter)FindResource("GameIDToGameTypeIconConverter")));
				grid.Children.Add(gameTypeIcon);

				return grid;
			}

			/// <summary>
			/// Returns the first match from parentValues, then from Application.Current; with no
			/// match it throws, so a missing converter aborts building the item instead of leaving
			/// a null converter in a binding.
			/// </summary>
			private object FindResource(string key) {
				if (parentValues != null) {
					foreach (var parent in parentValues) {
						var element = parent as VisualElement;
						if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out var value))
							return value;
					}
				}
				var application = Application.Current;
				if (application != null && application.Resources != null && application.Resources.TryGetValue(key, out var applicationValue))
					return applicationValue;
				throw new KeyNotFoundException("StaticResource not found for key " + key);
			}
		}
	}
}
#pragma warning restore 1591
