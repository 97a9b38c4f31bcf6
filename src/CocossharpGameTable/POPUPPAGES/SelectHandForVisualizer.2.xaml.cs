using Plugin.Multilingual;
using RalriBex.Models;
using RalriBex.UtilityClasses;
using RalriBex.ViewModels.GameTables;
using Rg.Plugins.Popup.Services;

using System;
using System.Collections.ObjectModel;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamForms.Controls;

namespace RalriBex.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class SelectHandForVisualizer : Rg.Plugins.Popup.Pages.PopupPage
    {
        private GameTablePopupViewModel vm = new GameTablePopupViewModel();
        // Which date the open calendar sets: the start date, else the end date.
        private bool IsStartDateCalendar;

        public SelectHandForVisualizer()
        {
            BindingContext = vm;
            InitializeComponent();

            // Arabic is detected by its native culture name; any other culture gets left-to-right.
            if (CrossMultilingual.Current.CurrentCultureInfo.NativeName.Contains("العربية"))
            {
                this.FlowDirection = FlowDirection.RightToLeft;
            }
            else
            {
                this.FlowDirection = FlowDirection.LeftToRight;
            }
        }
        void Cell_OnAppearing(object sender, EventArgs e)
        {
            var viewCell = (ViewCell)sender;
            // Each appearing cell sets the list's shared RowHeight to its own rendered height, so
            // the last cell to appear decides the height for all rows; the int cast drops any
            // fractional part.
            HandDetailList.RowHeight = (int)viewCell.View.Height;
        }

        /// <summary>Opens the tapped hand's streets, actions and cards.</summary>
        private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                var hand = e.Item as VisualizerHandDetails;
                if (hand == null)
                    return;
                var handHistory = new PlayerHandHistory
                {
                    objHandHistoryList = new ObservableCollection<object> { new HandHistoryItem { HandNumber = hand.HandID, PlayerName = hand.WinnerName } },
                    HandGameId = hand.GameID.ToString(),
                    IsPageOpen = true
                };
                await PopupNavigation.Instance.PushAsync(handHistory);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Visualizer-Handle_ItemTapped " + ex.Message);
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    PopupNavigation.Instance.PopAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Visualizer-OnBtnClosePopup " + ex.Message);
            }
        }

        private void OnShowCalendar(object sender, EventArgs args)
        {
            ShowCalendar(true);
        }

        private void OnShowCalendarForEndDate(object sender, EventArgs args)
        {
            ShowCalendar(false);
        }

        private void ShowCalendar(bool isStartDate)
        {
            IsStartDateCalendar = isStartDate;
            ObjGameTypeList.IsVisible = false;
            CalendarCtrl.IsVisible = true;
        }

        private void StartDate_DateClicked(object sender, DateTimeEventArgs e)
        {
            string date = e.DateTime.ToString("yyyy-MM-dd");
            if (IsStartDateCalendar)
                vm.V_StartDate = date;
            else
                vm.V_EndDate = date;
            CalendarCtrl.IsVisible = false;
        }

        private void OnShowGameTypeList(object sender, EventArgs args)
        {
            CalendarCtrl.IsVisible = false;
            ObjGameTypeList.IsVisible = !ObjGameTypeList.IsVisible;
        }

        private void ObjGameTypeList_OnSelectGameType(string gameName, int gameId)
        {
            vm.SelectedGameName = gameName;
            vm.SelectedGameId = gameId;
            ObjGameTypeList.IsVisible = false;
        }

        private void OnWonHandsTap(object sender, EventArgs args)
        {
            vm.SetHandFilterType("WON");
        }

        private void OnLostHandsTap(object sender, EventArgs args)
        {
            vm.SetHandFilterType("LOST");
        }

        private void OnAllHandsTap(object sender, EventArgs args)
        {
            vm.SetHandFilterType("ALL");
        }

        private async void OnSearch_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                CalendarCtrl.IsVisible = false;
                ObjGameTypeList.IsVisible = false;
                var hands = await vm.SearchVisualizerHands();
                HandDetailList.ItemsSource = hands;
                if (hands.Count == 0)
                    CustomToast.ShortMessage("No hands found");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Visualizer-OnSearch_TouchCompleted " + ex.Message);
            }
        }

        /// <summary>The row of HandDetailList: hand id, winner, pot and the winning cards.</summary>
        private sealed class HandDetailTemplate
        {
            internal SelectHandForVisualizer root;

            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();
                cell.Appearing += root.Cell_OnAppearing;
                var grid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
                foreach (double width in new double[] { 20, 25, 20, 42 })
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

                var handId = new Label { TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Start, VerticalTextAlignment = TextAlignment.Center, Margin = new Thickness(4, 0, 2, 0), LineBreakMode = LineBreakMode.NoWrap };
                handId.SetBinding(Label.TextProperty, "HandID");
                grid.Children.Add(handId, 0, 0);

                var winner = new Label { TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Start, VerticalTextAlignment = TextAlignment.Center, Margin = new Thickness(0, 0, 2, 0), LineBreakMode = LineBreakMode.NoWrap };
                winner.SetBinding(Label.TextProperty, "WinnerName");
                grid.Children.Add(winner, 1, 0);

                var pot = new Label { TextColor = Color.White, HorizontalTextAlignment = TextAlignment.End, VerticalTextAlignment = TextAlignment.Center, Margin = new Thickness(0, 0, 2, 0), LineBreakMode = LineBreakMode.NoWrap };
                pot.SetBinding(Label.TextProperty, new Binding("PotValue", converter: (IValueConverter)root.Resources["BigNumberToKMBConverter"], stringFormat: "{0:0.##}"));
                grid.Children.Add(pot, 2, 0);

                var cards = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 1, FlowDirection = FlowDirection.MatchParent, HorizontalOptions = LayoutOptions.Center };
                for (int i = 0; i < 7; i++)
                {
                    var card = new Image { HeightRequest = 20, WidthRequest = 15, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center };
                    card.SetBinding(Image.SourceProperty, new Binding("WinnerCards", converter: (IValueConverter)root.Resources["HHFaceCards"], converterParameter: i.ToString()));
                    // The first two cards always show; the others only where the hand has a card.
                    if (i >= 2)
                        card.SetBinding(VisualElement.IsVisibleProperty, new Binding("WinnerCards", converter: (IValueConverter)root.Resources["HHFaceCardsVisibility"], converterParameter: i.ToString()));
                    cards.Children.Add(card);
                }
                grid.Children.Add(cards, 3, 0);

                cell.View = grid;
                return cell;
            }
        }
    }
}
