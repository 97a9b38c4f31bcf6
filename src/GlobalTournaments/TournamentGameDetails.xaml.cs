/*
 * Builds in code the cell used for each row of a tournament player list. The cell is a grid
 * showing an avatar, the player's name, payout, ranking, table ID, chips and bounty, each bound to
 * a property of the row's data item. The converters for the profile image and the winner text
 * colour are found by key, first in the resource dictionaries of the owning element and its
 * parents, then in the application resources. Every call to LoadDataTemplate builds a new cell
 * with its own controls and bindings. The converter lookup happens when the cell is built.
 */
using RalriBex.LanguageHelpers;
using RalriBex.NativeControls;
using RalriBex.UtilityClasses;
using Newtonsoft.Json;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.GlobalTournaments 
{
    public partial class TournamentGameDetails : ContentPage, IDisposable {
        /// <summary>
        /// Holds the element whose resource chain supplies the converters, and produces one row
        /// cell per call.
        /// </summary>
        private sealed class PlayerRowTemplate {
            /// <summary>
            /// Start point of the upward resource search in FindResource.
            /// </summary>
            private readonly Element resourceOwner;

            public PlayerRowTemplate (Element resourceOwner) {
                this.resourceOwner = resourceOwner;
            }

            /// <summary>
            /// Builds the whole visual tree for one row and wires every binding to the cell's data
            /// item.
            /// </summary>
            internal object LoadDataTemplate () {
                var cell = new NativeViewCell();

                var grid = new Grid {
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    BackgroundColor = Color.FromHex("#212121"),
                    Margin = new Thickness(0, 4, 0, 4),
                    Padding = new Thickness(0)
                };
                // Column weights add up to 100 stars. In a 400-unit-wide row, column 1 gets 60,
                // column 2 gets 152 and column 3 gets 176. Columns 0 and 4 act as thin side
                // gutters.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(38, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(44, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                // The fixed row heights add up to 65 units: 30 for the name line, two rows of 15
                // for the detail lines, and a 5-unit bottom spacer.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(15) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(15) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5) });

                Color detailColor = Color.FromHex("#ADAFAE");

                var playerAvatarBackground = new Image {
                    StyleId = "BG_PlayerAvatar",
                    Source = "AvatarBg",
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetRow(playerAvatarBackground, 0);
                // Spans all four rows so the avatar background is centred over the full row
                // height.
                Grid.SetRowSpan(playerAvatarBackground, 4);
                Grid.SetColumn(playerAvatarBackground, 1);
                grid.Children.Add(playerAvatarBackground);

                // Added after the background in the same cell, so it draws on top of it.
                var profileImage = new NativeProfileImage();
                Grid.SetRow(profileImage, 0);
                Grid.SetRowSpan(profileImage, 4);
                Grid.SetColumn(profileImage, 1);
                // If the key is not found, or the resource is not a converter, the 'as' cast gives
                // null and the URL is bound without conversion.
                profileImage.SetBinding(Image.SourceProperty, new Binding("ProfileImageURL", converter: FindResource("SetProfileImage") as IValueConverter));
                grid.Children.Add(profileImage);

                var playersLabel = new Label {
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.End,
                    FontSize = 15,
                    Margin = new Thickness(5, 0, 0, 0),
                    LineBreakMode = LineBreakMode.NoWrap
                };
                Grid.SetRow(playersLabel, 0);
                Grid.SetColumn(playersLabel, 2);
                // The name spans both text columns so a long name is not cut off at the column 2
                // edge.
                Grid.SetColumnSpan(playersLabel, 2);
                playersLabel.SetBinding(Label.TextProperty, new Binding("Players"));
                // The text colour comes from Chips, not from the name, through the WinnerTextColor
                // converter.
                playersLabel.SetBinding(Label.TextColorProperty, new Binding("Chips", converter: FindResource("WinnerTextColor") as IValueConverter));
                grid.Children.Add(playersLabel);

                var payoutLabel = new Label {
                    TextColor = detailColor,
                    FontSize = 11,
                    VerticalTextAlignment = TextAlignment.End,
                    Margin = new Thickness(5, 0, 0, 0),
                    HorizontalTextAlignment = TextAlignment.Start
                };
                Grid.SetRow(payoutLabel, 0);
                Grid.SetColumn(payoutLabel, 3);
                // The format wraps the bound value; a TicketPayout of 50 shows as "Payout : 50".
                payoutLabel.SetBinding(Label.TextProperty, new Binding("TicketPayout", stringFormat: "Payout : {0}"));
                grid.Children.Add(payoutLabel);

                var rankingLabel = new Label {
                    TextColor = detailColor,
                    FontSize = 11,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(5, 0, 0, 0)
                };
                Grid.SetRow(rankingLabel, 1);
                Grid.SetColumn(rankingLabel, 2);
                rankingLabel.SetBinding(Label.TextProperty, new Binding("Sr", stringFormat: "Ranking: {0}"));
                grid.Children.Add(rankingLabel);

                var tableIdLabel = new Label {
                    TextColor = detailColor,
                    FontSize = 11,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(5, 0, 0, 0)
                };
                Grid.SetRow(tableIdLabel, 1);
                Grid.SetColumn(tableIdLabel, 3);
                tableIdLabel.SetBinding(Label.TextProperty, new Binding("ShowTableId", stringFormat: "Table ID : {0}"));
                grid.Children.Add(tableIdLabel);

                var chipsLabel = new Label {
                    TextColor = detailColor,
                    FontSize = 11,
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(5, 0, 0, 0)
                };
                Grid.SetRow(chipsLabel, 2);
                Grid.SetColumn(chipsLabel, 2);
                // The chips label sets no horizontal alignment, unlike its neighbours, so it uses
                // the Label default.
                chipsLabel.SetBinding(Label.TextProperty, new Binding("Chips", stringFormat: "Chips: {0}"));
                grid.Children.Add(chipsLabel);

                var bountyLabel = new Label {
                    TextColor = detailColor,
                    FontSize = 11,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(5, 0, 0, 0)
                };
                Grid.SetRow(bountyLabel, 2);
                Grid.SetColumn(bountyLabel, 3);
                bountyLabel.SetBinding(Label.TextProperty, new Binding("Bounty", stringFormat: "Bounty: {0}"));
                // The bounty line is shown only while IsBounty is true; otherwise its grid cell
                // stays empty.
                bountyLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBounty"));
                grid.Children.Add(bountyLabel);

                cell.View = grid;
                return cell;
            }

            /// <summary>
            /// Walks from the owner up the Parent chain and returns the first match, so a nearer
            /// dictionary overrides farther ones and the application resources. Returns null when
            /// no level has the key.
            /// </summary>
            private object FindResource (string key) {
                object value;
                Element element = resourceOwner;
                while (element != null) {
                    // Only VisualElement nodes with a non-null Resources dictionary are checked.
                    // Other elements are passed over, but the walk keeps going.
                    if (element is VisualElement visual && visual.Resources != null && visual.Resources.TryGetValue(key, out value)) {
                        return value;
                    }
                    element = element.Parent;
                }
                // The application level is the last fallback and is skipped when there is no
                // current Application.
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value)) {
                    return value;
                }
                return null;
            }
        }
    }
}
