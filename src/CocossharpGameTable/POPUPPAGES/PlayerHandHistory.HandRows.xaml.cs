/*
 * Builds, in code, the row template for the hand-history list, one cell per hand.
 * LoadHandHistoryTemplate hands a new HandRowTemplate the list view, its grid and the popup, and
 * LoadDataTemplate turns that into a cell. The cell holds a two-row grid with a background image,
 * overlapping hole-card images, five board-card images and small labels, all bound to the row's
 * item by property name. The board cards are converted by a "cardConverter" resource, looked up
 * first in those parents' resources and then in the application's.
 */
using RalriBex.ViewModels;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MR.Gestures;
namespace RalriBex.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class PlayerHandHistory : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
    {
        /// <summary>The row of HandHistoryListview: one hand of the table's hand list.</summary>
        private object LoadHandHistoryTemplate()
        {
            // The order of parentValues sets lookup precedence for FindCardConverter: list view
            // first, then list grid, then the popup.
            var loader = new HandRowTemplate { parentValues = new object[] { HandHistoryListview, HandHistoryListGrid, this }, root = this };
            return loader.LoadDataTemplate();
        }

        private sealed partial class HandRowTemplate
        {
            /// <summary>
            /// Elements searched in order for the card converter; it may be null, which skips
            /// straight to application resources.
            /// </summary>
            internal object[] parentValues;
            internal PlayerHandHistory root;

            /// <summary>
            /// Each call builds a fresh cell with its own name scope, so "ClubGrid" can be
            /// registered once per row without clashing with other rows.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new RalriBex.NativeControls.NativeViewCell();
                var nameScope = new Xamarin.Forms.Internals.NameScope();
                Xamarin.Forms.Internals.NameScope.SetNameScope(cell, nameScope);

                var clubGrid = new Xamarin.Forms.Grid
                {
                    StyleId = "ClubGrid",
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    Padding = new Thickness(0)
                };
                ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("ClubGrid", clubGrid);

                // Star weights total 104, so for example column 1 gets 15/104 (about 14%) of the
                // row width and column 3, which holds nothing, is a 5/104 gap between hole cards
                // and board.
                foreach (double width in new double[] { 1, 15, 20, 5, 12, 12, 12, 12, 12, 3 })
                    clubGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });
                clubGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(82) });
                // Nothing is placed in this 3-unit row; every child goes in row 0, so it only
                // leaves a gap below each hand.
                clubGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3) });

                // Puts a view in row 0; span is only set above 1 because 1 is already the default.
                void Place(Xamarin.Forms.View view, int column, int columnSpan = 1)
                {
                    Xamarin.Forms.Grid.SetRow(view, 0);
                    Xamarin.Forms.Grid.SetColumn(view, column);
                    if (columnSpan > 1)
                        Xamarin.Forms.Grid.SetColumnSpan(view, columnSpan);
                    clubGrid.Children.Add(view);
                }

                // The binding path is resolved against the cell's item; with a null converter the
                // bound value reaches Source unconverted.
                Xamarin.Forms.Image CardImage(string path, int column, IValueConverter converter = null)
                {
                    var image = new Xamarin.Forms.Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        WidthRequest = 33,
                        HeightRequest = 46
                    };
                    image.SetBinding(Xamarin.Forms.Image.SourceProperty, new Binding(path, converter: converter));
                    Place(image, column);
                    return image;
                }

                var background = new Xamarin.Forms.Image
                {
                    Aspect = Aspect.Fill,
                    Source = "HandCardsBG",
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(5, 5, 5, 5)
                };
                // Added first and spanning all ten columns, so the images and labels added after
                // it draw on top.
                Place(background, 0, 10);

                // MyCard1 to MyCard3 share column 1; equal left and negative right margins (2, 15,
                // 28) shift each card right without changing its slot width, so the cards overlap
                // in a fan.
                CardImage("MyCard1", 1).Margin = new Thickness(2, 0, -2, 0);
                var myCard2 = CardImage("MyCard2", 1);
                myCard2.Margin = new Thickness(15, 0, -15, 0);
                myCard2.IsVisible = true;
                var myCard3 = CardImage("MyCard3", 1);
                myCard3.Margin = new Thickness(28, 0, -28, 0);
                myCard3.IsVisible = true;

                var myCard4 = CardImage("MyCard4", 2);
                myCard4.Margin = new Thickness(1.5, 0, -1.5, 0);
                // TranslationX moves the card 12 left after layout, on top of its margin offset.
                myCard4.TranslationX = -12;
                var myCard5 = CardImage("MyCard5", 2);
                myCard5.Margin = new Thickness(14.5, 0, -14.5, 0);
                myCard5.TranslationX = -12;
                // These margins are not symmetric: 18.5 left and -14.5 right narrows the slot by
                // 4, while 22 and -35 widens it by 13, before centering.
                CardImage("MyCard6", 2).Margin = new Thickness(18.5, 0, -14.5, 0);
                CardImage("MyCard7", 2).Margin = new Thickness(22, 0, -35, 0);

                // Looked up once per cell and shared by all five board-card bindings.
                IValueConverter cardConverter = FindCardConverter();
                CardImage("OpenCard1", 4, cardConverter);
                CardImage("OpenCard2", 5, cardConverter);
                CardImage("OpenCard3", 6, cardConverter);
                CardImage("OpenCard4", 7, cardConverter);
                CardImage("OpenCard5", 8, cardConverter);

                var handNumberLabel = new Xamarin.Forms.Label
                {
                    TextColor = Color.White,
                    FontSize = 8,
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(10, 5, 0, 0)
                };
                // Shows e.g. "Hands ID: 42" when HandNumber is 42.
                handNumberLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("HandNumber", stringFormat: "Hands ID: {0}"));
                Place(handNumberLabel, 0, 10);

                var playerNameLabel = new Xamarin.Forms.Label
                {
                    TextColor = Color.White,
                    FontSize = 8,
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.Start,
                    Margin = new Thickness(10, 0, 0, 6)
                };
                playerNameLabel.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding("PlayerName"));
                // Spans only columns 0 to 5, so the name stays to the left of the board cards.
                Place(playerNameLabel, 0, 6);

                var centerLabel = new Xamarin.Forms.Label
                {
                    Text = "",
                    TextColor = Color.White,
                    FontSize = 8,
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 0, 0, 5)
                };
                Place(centerLabel, 0, 10);

                var rightLabel = new Xamarin.Forms.Label
                {
                    Text = "",
                    TextColor = Color.FromRgb(245, 99, 96),
                    FontSize = 8,
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.End,
                    Margin = new Thickness(0, 0, 10, 5)
                };
                // centerLabel and rightLabel get fixed empty text and no binding in this template.
                Place(rightLabel, 0, 10);

                cell.View = clubGrid;
                return cell;
            }

            /// <summary>
            /// Returns the first "cardConverter" found among the parents; a matching value that is
            /// not an IValueConverter yields null without searching further, and if nothing
            /// matches, the application resources are tried, falling back to null.
            /// </summary>
            private IValueConverter FindCardConverter()
            {
                if (parentValues != null)
                {
                    foreach (object parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null
                            && element.Resources.TryGetValue("cardConverter", out object value))
                            return value as IValueConverter;
                    }
                }
                object appValue = null;
                // The null-conditional calls leave appValue null when there is no current
                // application or no resource dictionary.
                Application.Current?.Resources?.TryGetValue("cardConverter", out appValue);
                return appValue as IValueConverter;
            }
        }
    }
}
