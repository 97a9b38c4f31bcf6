/*
 * Builds in code the row cell for the tournament lobby list: a RippleViewCell holding a
 * four-column grid whose labels and icons bind to properties of each row's data item.
 * LoadDataTemplate lays out every element, calls CreateIcon for each badge image that has a fixed
 * source and a visibility flag, and calls FindResource to fetch value converters by key. Several
 * elements share one grid cell and are kept apart only by their margins, so moving one element
 * usually means adjusting the margin of its neighbour too.
 */
using System.Collections.Generic;
using RalriBex.NativeControls;
using RalriBex.UtilityClasses;
using Xamarin.Forms;

namespace RalriBex.Views.Lobby
{
    public partial class NewTourneyLobby
    {
        private sealed partial class TourneyListItemTemplate
        {
            /// <summary>
            /// Each call builds a new cell and looks up every converter again, so a converter key
            /// that cannot be found throws KeyNotFoundException out of this method.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new RippleViewCell();

                // The margin takes 2 units off each side and 4 off the top and bottom, so the star
                // columns share only the width that is left.
                var grid = new Grid
                {
                    RowSpacing = 1d,
                    ColumnSpacing = 0d,
                    Margin = new Thickness(2d, 4d, 2d, 4d)
                };
                // Star widths split the width in the ratio 45:25:15:15. For example, a
                // 396-unit-wide grid gives the columns 178.2, 99, 59.4 and 59.4 units.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45d, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25d, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15d, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15d, GridUnitType.Star) });
                // Row 0 has zero height and holds no element, so all content sits in the two
                // 40-unit rows below it.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0d) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40d) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40d) });

                var background = new Image
                {
                    Aspect = Aspect.Fill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetColumn(background, 0);
                Grid.SetRow(background, 1);
                // Binding "." to an explicit source passes that source object itself, so every row
                // shows the same background whatever its data item is.
                background.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.newrowbg));
                // Spanning rows 1 to 2 and all four columns makes the background cover the whole
                // content area behind every other child.
                Grid.SetRowSpan(background, 2);
                Grid.SetColumnSpan(background, 4);
                grid.Children.Add(background);

                var tourName = new Label();
                tourName.SetBinding(Label.TextProperty, "TourName");
                tourName.FontSize = 14d;
                // The text colour comes from the item's ColorCode, passed through the converter
                // stored under "TourneyNameColor".
                tourName.SetBinding(Label.TextColorProperty, new Binding("ColorCode", converter: (IValueConverter)FindResource("TourneyNameColor")));
                Grid.SetRow(tourName, 1);
                Grid.SetColumn(tourName, 0);
                tourName.LineBreakMode = LineBreakMode.TailTruncation;
                tourName.VerticalOptions = LayoutOptions.Center;
                tourName.Margin = new Thickness(10d, 5d, 0d, 0d);
                grid.Children.Add(tourName);

                var typeIcons = new StackLayout { Orientation = StackOrientation.Horizontal };
                Grid.SetRow(typeIcons, 2);
                Grid.SetColumn(typeIcons, 0);
                typeIcons.Margin = new Thickness(10d, 0d, 0d, 0d);

                // The SNG badge is requested at 35 units wide, while the other badges use 15.
                typeIcons.Children.Add(CreateIcon(AnimationCLS.Image_SNG, 35d, "IsSTT"));

                // Unlike the CreateIcon badges, this image takes its source from the item's
                // ShowGameType and has no visibility binding.
                var gameTypeIcon = new Image();
                gameTypeIcon.SetBinding(Image.SourceProperty, "ShowGameType");
                gameTypeIcon.WidthRequest = 35d;
                gameTypeIcon.HorizontalOptions = LayoutOptions.Start;
                gameTypeIcon.VerticalOptions = LayoutOptions.Center;
                gameTypeIcon.Margin = new Thickness(0d, -5d, 0d, 5d);
                typeIcons.Children.Add(gameTypeIcon);

                typeIcons.Children.Add(CreateIcon(AnimationCLS.Image_LateReg, 15d, "IsLateReg"));
                typeIcons.Children.Add(CreateIcon(AnimationCLS.Image_Private, 15d, "IsPassword"));
                typeIcons.Children.Add(CreateIcon(AnimationCLS.Image_Turbo, 15d, "IsTourbo"));
                typeIcons.Children.Add(CreateIcon(AnimationCLS.Image_Fast, 15d, "IsFast"));
                typeIcons.Children.Add(CreateIcon(AnimationCLS.Image_Reentry, 15d, "IsReEntry"));
                typeIcons.Children.Add(CreateIcon(AnimationCLS.Image_Bounty, 15d, "IsBounty"));
                typeIcons.Children.Add(CreateIcon(AnimationCLS.Image_DoubleUp, 15d, "IsDoubleUp"));
                grid.Children.Add(typeIcons);

                // startTime and status occupy the same cell, columns 2 to 3 of row 1. status is
                // visible exactly when IsSTT is true, while startTime's visibility is whatever the
                // StartTimeVisibility converter returns for that same value.
                var startTime = new Label();
                Grid.SetColumn(startTime, 2);
                Grid.SetColumnSpan(startTime, 2);
                Grid.SetRow(startTime, 1);
                startTime.SetBinding(Label.TextProperty, new Binding("StartAndTime", converter: (IValueConverter)FindResource("UTCTimeConverter")));
                startTime.FontSize = 11d;
                startTime.TextColor = Color.White;
                startTime.HorizontalTextAlignment = TextAlignment.Start;
                startTime.VerticalTextAlignment = TextAlignment.Center;
                startTime.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSTT", converter: (IValueConverter)FindResource("StartTimeVisibility")));
                startTime.LineBreakMode = LineBreakMode.NoWrap;
                startTime.Margin = new Thickness(0d, 5d, 0d, -5d);
                grid.Children.Add(startTime);

                var status = new Label();
                Grid.SetColumn(status, 2);
                Grid.SetColumnSpan(status, 2);
                Grid.SetRow(status, 1);
                status.SetBinding(Label.TextProperty, "Status");
                status.FontSize = 11d;
                status.TextColor = Color.White;
                status.HorizontalTextAlignment = TextAlignment.Start;
                status.VerticalTextAlignment = TextAlignment.Center;
                status.SetBinding(VisualElement.IsVisibleProperty, "IsSTT");
                status.LineBreakMode = LineBreakMode.NoWrap;
                status.Margin = new Thickness(0d, 5d, 0d, -5d);
                grid.Children.Add(status);

                // The cup icon and winningAmount share column 1 of row 1. The icon starts 11 units
                // in and is 15 wide, so it ends at 26 units.
                var cupIcon = new Image();
                Grid.SetColumn(cupIcon, 1);
                Grid.SetRow(cupIcon, 1);
                cupIcon.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_Cup));
                cupIcon.WidthRequest = 15d;
                cupIcon.HorizontalOptions = LayoutOptions.Start;
                cupIcon.VerticalOptions = LayoutOptions.Center;
                cupIcon.Margin = new Thickness(11d, 5d, 0d, -5d);
                grid.Children.Add(cupIcon);

                var winningAmount = new Label();
                Grid.SetColumn(winningAmount, 1);
                Grid.SetRow(winningAmount, 1);
                winningAmount.SetBinding(Label.TextProperty, "WinningAmt");
                winningAmount.FontSize = 11d;
                winningAmount.TextColor = Color.White;
                winningAmount.HorizontalTextAlignment = TextAlignment.Start;
                winningAmount.VerticalTextAlignment = TextAlignment.Center;
                // A left margin of 29 starts the text 3 units past the cup icon's right edge. The
                // -16 right margin lets the label run 16 units into column 2.
                winningAmount.Margin = new Thickness(29d, 5d, -16d, -5d);
                grid.Children.Add(winningAmount);

                var buyIn = new Label();
                Grid.SetColumn(buyIn, 1);
                Grid.SetRow(buyIn, 2);
                buyIn.SetBinding(Label.TextProperty, "BuyInPts");
                buyIn.FontSize = 11d;
                buyIn.TextColor = Color.White;
                buyIn.HorizontalTextAlignment = TextAlignment.Start;
                buyIn.VerticalTextAlignment = TextAlignment.Center;
                // The left margin of 11 lines the buy-in text up with the cup icon in the row
                // above.
                buyIn.Margin = new Thickness(11d, -5d, -16d, 5d);
                grid.Children.Add(buyIn);

                // The user icon and the players label share column 2 of row 2. The label's left
                // margin of 16 clears the 15-unit icon.
                var userIcon = new Image();
                Grid.SetColumn(userIcon, 2);
                Grid.SetRow(userIcon, 2);
                userIcon.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_User));
                userIcon.WidthRequest = 15d;
                userIcon.HorizontalOptions = LayoutOptions.Start;
                userIcon.VerticalOptions = LayoutOptions.Center;
                userIcon.Margin = new Thickness(0d, -5d, 0d, 5d);
                grid.Children.Add(userIcon);

                var players = new Label();
                Grid.SetColumn(players, 2);
                Grid.SetRow(players, 2);
                players.SetBinding(Label.TextProperty, "Players");
                players.FontSize = 11d;
                players.TextColor = Color.White;
                players.HorizontalTextAlignment = TextAlignment.Center;
                players.VerticalTextAlignment = TextAlignment.Center;
                players.Margin = new Thickness(16d, -5d, -16d, 5d);
                grid.Children.Add(players);

                var statusIcon = new Image();
                Grid.SetColumn(statusIcon, 3);
                Grid.SetRow(statusIcon, 1);
                Grid.SetRowSpan(statusIcon, 2);
                // The icon's source is the item's Status passed through the converter stored under
                // "InverseBoolConverter". The icon spans both content rows and sits at their
                // bottom edge. Its -10 top and 10 bottom margins lift it 10 units from there.
                statusIcon.SetBinding(Image.SourceProperty, new Binding("Status", converter: (IValueConverter)FindResource("InverseBoolConverter")));
                statusIcon.HeightRequest = 22d;
                statusIcon.WidthRequest = 22d;
                statusIcon.HorizontalOptions = LayoutOptions.Center;
                statusIcon.VerticalOptions = LayoutOptions.End;
                statusIcon.Margin = new Thickness(5d, -10d, 5d, 10d);
                grid.Children.Add(statusIcon);

                // The assembled grid becomes the cell's only view.
                cell.View = grid;
                return cell;
            }

            /// <summary>
            /// Binds the source through "." so the same image appears in every row. Visibility is
            /// bound to the item property named by visibilityPath. The margin of -5 top and 5
            /// bottom shifts the icon up 5 units within its slot, the same offset used by
            /// gameTypeIcon.
            /// </summary>
            private static Image CreateIcon(ImageSource source, double width, string visibilityPath)
            {
                var icon = new Image();
                icon.SetBinding(Image.SourceProperty, new Binding(".", source: source));
                icon.WidthRequest = width;
                icon.HorizontalOptions = LayoutOptions.Start;
                icon.VerticalOptions = LayoutOptions.Center;
                icon.Margin = new Thickness(0d, -5d, 0d, 5d);
                icon.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
                return icon;
            }

            /// <summary>
            /// Searches parentValues in order and returns the first match found in a
            /// VisualElement's Resources. Entries that are not VisualElements, or have no
            /// Resources, are skipped. If parentValues is null, or nothing in it matches, the
            /// application's resources are searched next. If the key is in neither place, it throws
            /// KeyNotFoundException, so every converter key used above must be registered before
            /// the template is loaded.
            /// </summary>
            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (var value in parentValues)
                    {
                        if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var resource))
                            return resource;
                    }
                }

                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appResource))
                    return appResource;

                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }
        }
    }
}
