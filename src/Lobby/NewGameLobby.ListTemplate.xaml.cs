#pragma warning disable 1591

namespace RalriBex.Views.Lobby {
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class NewGameLobby : Xamarin.Forms.ContentPage, System.IDisposable {
        
        /// <summary>
        /// Builds the lobby row for one game table. Every binding without an explicit source
        /// resolves against the row's item, so the item must expose the property names used here.
        /// </summary>
        private sealed class GameTableListItemTemplate {
            
            internal object[] parentValues;
            
            internal NewGameLobby root;
            
            /// <summary>
            /// Creates a fresh cell tree on every call, so no view is shared between rows.
            /// </summary>
            internal object LoadDataTemplate() {
                var cell = new global::RalriBex.NativeControls.RippleViewCell();
                
                var grid = new Grid {
                    RowSpacing = 1d,
                    ColumnSpacing = 0d,
                    Margin = new Thickness(2d, 4d, 2d, 4d)
                };
                // Star widths 37:14:27:20:18 sum to 116, and with no column spacing each column
                // gets its share of the grid width. Example: a 348 px grid gives 111, 42, 81, 60
                // and 54 px.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(37d, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(14d, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(27d, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20d, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18d, GridUnitType.Star) });
                // Fixed rows make every row 40 + 1 + 25 = 66 px tall, inside 4 px top and bottom
                // margins, whatever the content.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40d) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25d) });
                
                var background = new Image {
                    Aspect = Aspect.Fill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetColumn(background, 0);
                Grid.SetRow(background, 0);
                // The explicit source binds the shared image, so the item does not supply it.
                // Added first and spanning all rows and columns, it lies beneath every other
                // child.
                background.SetBinding(Image.SourceProperty, new Binding(".", source: global::RalriBex.UtilityClasses.AnimationCLS.newrowbg));
                Grid.SetRowSpan(background, 2);
                Grid.SetColumnSpan(background, 5);
                grid.Children.Add(background);
                
                var tableNameLabel = new Label {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    FontSize = 14d,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(10d, 5d, 0d, 0d)
                };
                Grid.SetRow(tableNameLabel, 0);
                Grid.SetColumn(tableNameLabel, 0);
                tableNameLabel.SetBinding(Label.TextProperty, new Binding("TableName"));
                // FindConverter returns null when the key is missing or is not a converter, and
                // the colour binding then receives ColorCode unconverted.
                tableNameLabel.SetBinding(Label.TextColorProperty, new Binding("ColorCode", converter: FindConverter("TableNameColor")));
                grid.Children.Add(tableNameLabel);
                
                var gameTypeIcon = new Image {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0d, 2d, 0d, 0d),
                    WidthRequest = 40d
                };
                Grid.SetRow(gameTypeIcon, 0);
                Grid.SetRowSpan(gameTypeIcon, 2);
                Grid.SetColumn(gameTypeIcon, 1);
                // Spanning both rows centres the icon on the full row height.
                gameTypeIcon.SetBinding(Image.SourceProperty, new Binding("GameID", converter: FindConverter("GameIDToGameTypeIconConverter")));
                grid.Children.Add(gameTypeIcon);
                
                // The -5 top margin lifts the icon strip toward the table name in row 0.
                var featureStack = new StackLayout {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5d,
                    Margin = new Thickness(10d, -5d, 0d, 5d),
                    FlowDirection = FlowDirection.MatchParent
                };
                Grid.SetRow(featureStack, 1);
                Grid.SetColumn(featureStack, 0);
                // The order of these calls sets the icons' left-to-right order. Hidden icons take
                // no space, so the visible ones close up with 5 px between them.
                featureStack.Children.Add(CreateFeatureIcon(global::RalriBex.UtilityClasses.AnimationCLS.Image_Badbeat, "IsBadBeatJackpot"));
                featureStack.Children.Add(CreateFeatureIcon(global::RalriBex.UtilityClasses.AnimationCLS.Image_Private, "IsPassword"));
                featureStack.Children.Add(CreateFeatureIcon(global::RalriBex.UtilityClasses.AnimationCLS.Image_Anonymous, "IsAnonymous"));
                featureStack.Children.Add(CreateFeatureIcon(global::RalriBex.UtilityClasses.AnimationCLS.Image_Runittwice, "IsRITTable"));
                featureStack.Children.Add(CreateFeatureIcon(global::RalriBex.UtilityClasses.AnimationCLS.Image_Fast, "IsFast"));
                featureStack.Children.Add(CreateFeatureIcon(global::RalriBex.UtilityClasses.AnimationCLS.Image_Turbo, "IsTourbo"));
                // A null path gives the waiting icon no visibility binding, so it is always shown.
                featureStack.Children.Add(CreateFeatureIcon(global::RalriBex.UtilityClasses.AnimationCLS.Image_Waiting, null));
                
                var waitingLabel = new Label {
                    TextColor = Color.FromRgb(157, 183, 215),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0d, 0d, 0d, 0d)
                };
                waitingLabel.SetBinding(Label.TextProperty, new Binding("WaitingPlrs"));
                featureStack.Children.Add(waitingLabel);
                grid.Children.Add(featureStack);
                
                var blindsGrid = new Grid {
                    ColumnSpacing = 5d,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetRow(blindsGrid, 0);
                Grid.SetRowSpan(blindsGrid, 2);
                Grid.SetColumn(blindsGrid, 2);
                blindsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                blindsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                var blindsSpan = new Span {
                    FontFamily = "RobotoRegular",
                    FontSize = 13d,
                    TextColor = Color.White,
                    FontAttributes = FontAttributes.None
                };
                // StringFormat is applied after the converter, so "{0:F2}" formats whatever
                // BigNumberToKMBConverter returns; MinMax below gets no format.
                blindsSpan.SetBinding(Span.TextProperty, new Binding("Blinds", converter: FindConverter("BigNumberToKMBConverter"), stringFormat: "{0:F2}"));
                var blindsText = new FormattedString();
                blindsText.Spans.Add(blindsSpan);
                // The label falls into column 0, the Auto column, so it is sized to its text and
                // the star column stays empty.
                blindsGrid.Children.Add(new Label { FormattedText = blindsText });
                grid.Children.Add(blindsGrid);
                
                var minMaxGrid = new Grid {
                    ColumnSpacing = 5d,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetRow(minMaxGrid, 0);
                Grid.SetRowSpan(minMaxGrid, 2);
                Grid.SetColumn(minMaxGrid, 3);
                var minMaxSpan = new Span {
                    FontFamily = "RobotoRegular",
                    FontAttributes = FontAttributes.None,
                    FontSize = 13d,
                    TextColor = Color.White
                };
                minMaxSpan.SetBinding(Span.TextProperty, new Binding("MinMax", converter: FindConverter("BigNumberToKMBConverter")));
                var minMaxText = new FormattedString();
                minMaxText.Spans.Add(minMaxSpan);
                minMaxGrid.Children.Add(new Label { FormattedText = minMaxText });
                grid.Children.Add(minMaxGrid);
                
                var playersProgress = new global::RalriBex.NativeControls.NativeProgressbar();
                Grid.SetRow(playersProgress, 0);
                Grid.SetRowSpan(playersProgress, 2);
                Grid.SetColumn(playersProgress, 4);
                playersProgress.SetBinding(global::RalriBex.NativeControls.NativeProgressbar.MaxValueProperty, new Binding("Maxplayers"));
                // The bar shows AvlPlayers out of Maxplayers in the same cell as the count label.
                playersProgress.SetBinding(global::RalriBex.NativeControls.NativeProgressbar.ProgressValueProperty, new Binding("AvlPlayers"));
                grid.Children.Add(playersProgress);
                
                // Added after the progress bar, so the count is drawn on top of it.
                var playersLabel = new Label();
                Grid.SetRow(playersLabel, 0);
                Grid.SetRowSpan(playersLabel, 2);
                Grid.SetColumn(playersLabel, 4);
                // As a dynamic resource, later changes to the style are picked up. If the key
                // never resolves, the label keeps its defaults.
                playersLabel.SetDynamicResource(VisualElement.StyleProperty, "LobbyTableStatuslabelStyle");
                var playersSpan = new Span {
                    FontFamily = "RobotoRegular",
                    FontAttributes = FontAttributes.Bold
                };
                playersSpan.SetBinding(Span.TextProperty, new Binding("TotalPlayers"));
                var playersText = new FormattedString();
                playersText.Spans.Add(playersSpan);
                playersLabel.FormattedText = playersText;
                grid.Children.Add(playersLabel);
                
                cell.View = grid;
                return cell;
            }
            
            /// <summary>
            /// Every icon is 15x15. With a null visibilityPath it is never hidden.
            /// </summary>
            private static Image CreateFeatureIcon(ImageSource source, string visibilityPath) {
                var icon = new Image {
                    WidthRequest = 15d,
                    HeightRequest = 15d,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                icon.SetBinding(Image.SourceProperty, new Binding(".", source: source));
                if (visibilityPath != null) {
                    icon.SetBinding(VisualElement.IsVisibleProperty, new Binding(visibilityPath));
                }
                return icon;
            }
            
            /// <summary>
            /// Page resources are searched before application resources, so a page entry overrides
            /// an application entry with the same key. A missing key, a value that is not a
            /// converter or absent resources give null rather than an exception.
            /// </summary>
            private IValueConverter FindConverter(string key) {
                object value;
                if (root != null && root.Resources != null && root.Resources.TryGetValue(key, out value)) {
                    return value as IValueConverter;
                }
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value)) {
                    return value as IValueConverter;
                }
                return null;
            }
        }
    }
}
