/*
 * Builds the stack of card images used to animate dealing on the game table page. DealCards
 * creates ten identical, fully transparent Image views. It binds each one's source to the same
 * TableDealCard property of the inherited binding context and stacks them all on one spot in
 * MainGridLayout. The images are kept in the fields DealCards1 through DealCards10, so any code
 * that later moves or fades them works on the instances this method placed in the grid.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using RalriBex.Models;
using System.Security.Cryptography;
using System.Timers;

namespace RalriBex.Views.GameTables
{
    public partial class GameTable : ContentPage, IDisposable
    {
        
        #region animation to deal cards


        /// <summary>
        /// Each call creates and adds ten new images without removing earlier ones, so calling it
        /// twice leaves twenty in the grid, with the fields pointing only at the second set.
        /// </summary>
        public void DealCards()
        {
            // Opacity 0 keeps the card hidden while it sits in the grid. Zero translation leaves
            // it at its laid-out position, which is the origin that later TranslationX and
            // TranslationY offsets are measured from. Every card requests the same 32 by 47 size.
            DealCards1 = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0,
            };
            // The path is resolved against the image's binding context, which it inherits from the
            // grid once added, so all ten images show whatever TableDealCard currently holds.
            DealCards1.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            // Row 0 with a span of 2 in column 0, centred both ways, puts the card in the middle
            // of the first column across the first two rows. Every card gets this same cell, so
            // the ten overlap exactly.
            Grid.SetRow(DealCards1, 0);
            Grid.SetRowSpan(DealCards1, 2);
            Grid.SetColumn(DealCards1, 0);
            // Adding the image to MainGridLayout is what puts it on the page; until then the
            // binding and grid placement have no visible effect.
            MainGridLayout.Children.Add(DealCards1);

            // Same setup as the first card; only the field holding the reference differs, which
            // lets each card be moved on its own later.
            DealCards2 = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0,
            };
            DealCards2.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(DealCards2, 0);
            Grid.SetRowSpan(DealCards2, 2);
            Grid.SetColumn(DealCards2, 0);
            MainGridLayout.Children.Add(DealCards2);

            DealCards3 = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0,
            };
            DealCards3.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(DealCards3, 0);
            Grid.SetRowSpan(DealCards3, 2);
            Grid.SetColumn(DealCards3, 0);
            MainGridLayout.Children.Add(DealCards3);

            DealCards4 = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0,
            };
            DealCards4.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(DealCards4, 0);
            Grid.SetRowSpan(DealCards4, 2);
            Grid.SetColumn(DealCards4, 0);
            MainGridLayout.Children.Add(DealCards4);

            DealCards5 = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0,
            };
            DealCards5.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(DealCards5, 0);
            Grid.SetRowSpan(DealCards5, 2);
            Grid.SetColumn(DealCards5, 0);
            MainGridLayout.Children.Add(DealCards5);

            // Cards six to ten repeat the identical setup, each kept in its own numbered field.
            DealCards6 = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0,
            };
            DealCards6.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(DealCards6, 0);
            Grid.SetRowSpan(DealCards6, 2);
            Grid.SetColumn(DealCards6, 0);
            MainGridLayout.Children.Add(DealCards6);

            DealCards7 = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0,
            };
            DealCards7.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(DealCards7, 0);
            Grid.SetRowSpan(DealCards7, 2);
            Grid.SetColumn(DealCards7, 0);
            MainGridLayout.Children.Add(DealCards7);

            DealCards8 = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0,
            };
            DealCards8.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(DealCards8, 0);
            Grid.SetRowSpan(DealCards8, 2);
            Grid.SetColumn(DealCards8, 0);
            MainGridLayout.Children.Add(DealCards8);

            DealCards9 = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0,
            };
            DealCards9.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(DealCards9, 0);
            Grid.SetRowSpan(DealCards9, 2);
            Grid.SetColumn(DealCards9, 0);
            MainGridLayout.Children.Add(DealCards9);

            DealCards10 = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 47,
                WidthRequest = 32,
                Opacity = 0,
                TranslationX = 0,
                TranslationY = 0,
            };
            DealCards10.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(DealCards10, 0);
            Grid.SetRowSpan(DealCards10, 2);
            Grid.SetColumn(DealCards10, 0);
            // The tenth card is added last, so it is drawn above the other nine in the grid's
            // child order.
            MainGridLayout.Children.Add(DealCards10);
        }
        #endregion
    }


}
