/*
 * Builds in code the row template for the hand-details list. Each row is a view cell holding a
 * two-row grid. The first row shows the street's status label, up to five face-card images, a
 * hand-strength label and an amount. The second row holds a repeater of per-action rows.
 * StreetRowTemplate carries an ordered array of ancestors, and every converter it binds is found
 * by walking that array before falling back to application-wide resources. The repeater's item
 * template gets the same array with its own template, repeater, grid and cell placed in front, so
 * its lookups check the nearest ancestors first.
 */
using RalriBex.CustomControls;
using RalriBex.NativeControls;
using Rg.Plugins.Popup.Pages;
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class PlayerHandHistory : PopupPage, IDisposable
    {
        /// <summary>The row of LastHandDetailsListView: one street of the hand with its player actions.</summary>
        private object LoadLastHandDetailsTemplate()
        {
            // The order of parentValues (list view, details, page) is the order FindResource
            // searches, so a key defined on the list view overrides the same key on the page.
            var loader = new StreetRowTemplate { parentValues = new object[] { LastHandDetailsListView, LastHandDetails, this }, root = this };
            return loader.LoadDataTemplate();
        }

        private sealed partial class StreetRowTemplate
        {
            /// <summary>
            /// Ancestors are searched front to back, and the first Resources dictionary holding a
            /// key wins.
            /// </summary>
            internal object[] parentValues;
            internal PlayerHandHistory root;

            internal object LoadDataTemplate()
            {
                // Each call builds a new cell and grid, so no row shares controls with another.
                var cell = new NativeViewCell();

                var grid = new Grid
                {
                    Padding = new Thickness(0),
                    ColumnSpacing = 0,
                    RowSpacing = 0
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The twelve star weights add up to 100, so each reads as a percentage of the row
                // width. Columns 5 and 7 are one-percent gaps between card columns, and no child
                // here sits in column 0.
                foreach (var width in new[] { 1, 24, 10, 10, 10, 1, 10, 1, 10, 12, 10, 1 })
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });
                }

                // Nested list of the actions taken in this hand
                var actions = new RepeaterView { IsVisible = true };
                Grid.SetRow(actions, 1);
                Grid.SetColumn(actions, 1);
                Grid.SetColumnSpan(actions, 11);
                // Each item of the street's GHH collection becomes one action row in grid row 1,
                // spanning columns 1 through 11.
                actions.SetBinding(RepeaterView.ItemsSourceProperty, new Binding("GHH"));
                actions.SetValue(RepeaterView.NoOfColumnsProperty, "1");
                var actionLoader = new ActionRowTemplate();
                var actionTemplate = new DataTemplate(actionLoader.LoadDataTemplate);
                // Example: with the three parents set by the page, this array has 7 slots:
                // template, repeater, grid and cell at 0 to 3, then list view, details and page at
                // 4 to 6.
                var actionParents = new object[parentValues.Length + 4];
                Array.Copy(parentValues, 0, actionParents, 4, parentValues.Length);
                actionParents[0] = actionTemplate;
                actionParents[1] = actions;
                actionParents[2] = grid;
                actionParents[3] = cell;
                actionLoader.parentValues = actionParents;
                actionLoader.root = root;
                actions.SetValue(RepeaterView.ItemTemplateProperty, actionTemplate);
                grid.Children.Add(actions);

                // Header background
                var header = new BoxView { BackgroundColor = Color.FromRgb(38, 38, 50) };
                Grid.SetRow(header, 0);
                Grid.SetColumn(header, 1);
                Grid.SetColumnSpan(header, 11);
                // The header and the amount label use the same HHHidePreflop binding with
                // parameter "0", so they show or hide together.
                header.SetBinding(VisualElement.IsVisibleProperty, new Binding("GameStatus", converter: (IValueConverter)FindResource("HHHidePreflop"), converterParameter: "0"));
                grid.Children.Add(header);

                var gameStatus = new Label
                {
                    IsVisible = true,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = Color.White,
                    FontSize = 13,
                    Margin = new Thickness(5, 0, 0, 0)
                };
                Grid.SetRow(gameStatus, 0);
                Grid.SetColumn(gameStatus, 1);
                Grid.SetColumnSpan(gameStatus, 3);
                gameStatus.SetBinding(Label.TextProperty, new Binding("GameStatus", converter: (IValueConverter)FindResource("HHGameStatus")));
                grid.Children.Add(gameStatus);

                // cardIndex tells the HHFaceCards converter which card in ActionValues to show.
                // Indices 0 to 2 go to columns 2 to 4, and indices 3 and 4 go to columns 6 and 8.
                void AddFaceCard(int column, string cardIndex, LayoutOptions horizontalOptions)
                {
                    var card = new Image
                    {
                        HeightRequest = 35,
                        WidthRequest = 30,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        HorizontalOptions = horizontalOptions
                    };
                    Grid.SetRow(card, 0);
                    Grid.SetColumn(card, column);
                    card.SetBinding(Image.SourceProperty, new Binding("ActionValues", converter: (IValueConverter)FindResource("HHFaceCards"), converterParameter: cardIndex));
                    grid.Children.Add(card);
                }

                AddFaceCard(2, "0", LayoutOptions.Center);
                AddFaceCard(3, "1", LayoutOptions.Center);
                AddFaceCard(4, "2", LayoutOptions.Center);
                AddFaceCard(6, "3", LayoutOptions.Start);
                AddFaceCard(8, "4", LayoutOptions.Start);

                var handStrength = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = Color.FromRgb(240, 240, 30),
                    FontSize = 10,
                    Margin = new Thickness(5, 0, 0, 0),
                    LineBreakMode = LineBreakMode.CharacterWrap
                };
                Grid.SetRow(handStrength, 0);
                Grid.SetColumn(handStrength, 3);
                Grid.SetColumnSpan(handStrength, 6);
                // The text is ActionValues unconverted, and HHHandStrength alone decides
                // visibility. The label spans columns 3 to 8, the same cells as the card images.
                handStrength.SetBinding(Label.TextProperty, new Binding("ActionValues"));
                handStrength.SetBinding(VisualElement.IsVisibleProperty, new Binding("ActionValues", converter: (IValueConverter)FindResource("HHHandStrength")));
                grid.Children.Add(handStrength);

                var amount = new Label
                {
                    Margin = new Thickness(0, 0, 5, 0),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    TextColor = Color.White,
                    FontSize = 12
                };
                Grid.SetRow(amount, 0);
                Grid.SetColumn(amount, 9);
                Grid.SetColumnSpan(amount, 2);
                // The format 0.## keeps at most two decimals and drops trailing zeros: 3.456 shows
                // as 3.46, 12.50 as 12.5, 7.00 as 7.
                amount.SetBinding(Label.TextProperty, new Binding("ActionAmount", stringFormat: "{0:0.##}"));
                amount.SetBinding(VisualElement.IsVisibleProperty, new Binding("GameStatus", converter: (IValueConverter)FindResource("HHHidePreflop"), converterParameter: "0"));
                grid.Children.Add(amount);

                cell.View = grid;
                return cell;
            }

            private object FindResource(string key)
            {
                // Entries that are not VisualElements, or whose Resources is null, are passed
                // over.
                foreach (var parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                    {
                        return value;
                    }
                }
                // A key found in no ancestor ends here. The ResourceDictionary indexer throws when
                // the key is absent, so a misspelled converter key fails while the row is being
                // built.
                return Application.Current.Resources[key];
            }
        }
	}
}
