/*
 * Builds, in code, the view for one player-action row in the hand-history list: a one-row grid of
 * six star-sized columns holding a position image, the nickname, an action image, the action
 * amount and the player's current credit. Each control binds to a property of the row's binding
 * context. Converters turn the position and action type into images and a text color, and shorten
 * large amounts. Converters are looked up in the popup page's resources first, then in the
 * application's, so the root field must be set before LoadDataTemplate runs.
 */
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class PlayerHandHistory : PopupPage, IDisposable
    {
        /// <summary>The row of a street's RepeaterView in LastHandDetailsListView: one player's action.</summary>
        private sealed class ActionRowTemplate
        {
            internal object[] parentValues;
            /// <summary>
            /// Page whose Resources are searched first for converters; if it is null, FindConverter
            /// throws NullReferenceException.
            /// </summary>
            internal PlayerHandHistory root;

            // Runs once for every row the repeater creates, so each row gets its own controls and
            // repeats the converter lookups.
            internal object LoadDataTemplate()
            {
                var grid = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    Padding = new Thickness(4)
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
                // The star weights 15, 35, 15, 15, 10 and 10 sum to 100, so each column gets that
                // percentage of the width left after padding; for example, a 300-wide row minus 8
                // of padding gives the nickname column 35% of 292, about 102.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });

                var positionImage = new Image
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0, 0, 5, 0)
                };
                Grid.SetRow(positionImage, 0);
                Grid.SetColumn(positionImage, 0);
                positionImage.SetBinding(Image.SourceProperty, new Binding("PlayerPosition", converter: FindConverter("HHPlayerPosition")));
                grid.Children.Add(positionImage);

                var nicknameLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = 12
                };
                Grid.SetRow(nicknameLabel, 0);
                Grid.SetColumn(nicknameLabel, 1);
                // The same ActionType-to-color converter is bound on the nickname, amount and
                // credit labels, so the row's text changes color as one.
                nicknameLabel.SetBinding(Label.TextColorProperty, new Binding("ActionType", converter: FindConverter("HHWinnerTextColor")));
                nicknameLabel.SetBinding(Label.TextProperty, new Binding("Nickname"));
                grid.Children.Add(nicknameLabel);

                var actionImage = new Image
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0, 0, 5, 0)
                };
                Grid.SetRow(actionImage, 0);
                Grid.SetColumn(actionImage, 2);
                actionImage.SetBinding(Image.SourceProperty, new Binding("ActionType", converter: FindConverter("HHPlayerAction")));
                grid.Children.Add(actionImage);

                var amountLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = 12
                };
                Grid.SetRow(amountLabel, 0);
                Grid.SetColumn(amountLabel, 3);
                // The amount spans columns 3 and 4 while the credit spans 4 and 5, so both share
                // column 4; the amount is aligned to the start and the credit to the end.
                Grid.SetColumnSpan(amountLabel, 2);
                // The converter runs before StringFormat: a numeric result such as 1.5 prints as
                // "1.5" and 2.0 as "2", while a string result is printed unchanged.
                amountLabel.SetBinding(Label.TextProperty, new Binding("ActionAmount", converter: FindConverter("BigNumberToKMBConverter"), stringFormat: "{0:0.##}"));
                amountLabel.SetBinding(Label.TextColorProperty, new Binding("ActionType", converter: FindConverter("HHWinnerTextColor")));
                grid.Children.Add(amountLabel);

                var creditLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0, 0, 5, 0),
                    FontSize = 12
                };
                Grid.SetRow(creditLabel, 0);
                Grid.SetColumn(creditLabel, 4);
                Grid.SetColumnSpan(creditLabel, 2);
                creditLabel.SetBinding(Label.TextProperty, new Binding("PlayerCurrentCredit", converter: FindConverter("BigNumberToKMBConverter"), stringFormat: "{0:0.##}"));
                creditLabel.SetBinding(Label.TextColorProperty, new Binding("ActionType", converter: FindConverter("HHWinnerTextColor")));
                grid.Children.Add(creditLabel);

                return grid;
            }

            private IValueConverter FindConverter(string key)
            {
                // Page resources take precedence. Only when the key is absent there is the
                // application dictionary used, and its indexer throws KeyNotFoundException if the
                // key is missing there too. The cast throws InvalidCastException if the resource
                // found is not an IValueConverter.
                if (root.Resources != null && root.Resources.TryGetValue(key, out var value))
                    return (IValueConverter)value;
                return (IValueConverter)Application.Current.Resources[key];
            }
        }
    }
}
