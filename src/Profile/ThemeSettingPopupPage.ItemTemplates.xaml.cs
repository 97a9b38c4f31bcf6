using Xamarin.Forms;

namespace RalriBex.Views.Profile {
    
    
    public partial class ThemeSettingPopupPage : global::Rg.Plugins.Popup.Pages.PopupPage {
        
        /// <summary>
        /// Loads the XAML at run time, then wires each named element to its field; a name missing
        /// from the XAML leaves that field null.
        /// </summary>
        private void __InitComponentRuntime() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(ThemeSettingPopupPage));
            this.lblThemeSettHdr = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(((global::Xamarin.Forms.Element)(this)), "lblThemeSettHdr");
            this.ImgClosePopup = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(((global::Xamarin.Forms.Element)(this)), "ImgClosePopup");
            this.lbltable = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(((global::Xamarin.Forms.Element)(this)), "lbltable");
            this.TableItemList = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::DLToolkit.Forms.Controls.FlowListView>(((global::Xamarin.Forms.Element)(this)), "TableItemList");
            this.lblFacecard = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(((global::Xamarin.Forms.Element)(this)), "lblFacecard");
            this.FaceCardItemList = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::DLToolkit.Forms.Controls.FlowListView>(((global::Xamarin.Forms.Element)(this)), "FaceCardItemList");
            this.lblBackcard = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label>(((global::Xamarin.Forms.Element)(this)), "lblBackcard");
            this.BackCardItemList = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::DLToolkit.Forms.Controls.FlowListView>(((global::Xamarin.Forms.Element)(this)), "BackCardItemList");
            this.ImgFooterBG = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(((global::Xamarin.Forms.Element)(this)), "ImgFooterBG");
            this.LblBack = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::RalriBex.Views.ActionButton.SubmitImage>(((global::Xamarin.Forms.Element)(this)), "LblBack");
            this.lblSaveButton = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::RalriBex.Views.ActionButton.SubmitImage>(((global::Xamarin.Forms.Element)(this)), "lblSaveButton");
        }
        
        /// <summary>
        /// Each call builds a new tree, since one view cannot sit in two cells. Items must expose
        /// TableImage, ImageOpacity2 and TableDisplayName; a missing property leaves its element at
        /// its default.
        /// </summary>
        private object LoadTableItemTemplate() {
            global::Xamarin.Forms.Grid grid = new global::Xamarin.Forms.Grid();
            // Fixed heights make a cell 2.5 + 10 + 130 + 30 + 2.5 = 175 units tall; the image sits
            // in the 130 row, the name in the 30 row.
            grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(2.5) });
            grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(10) });
            grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(130) });
            grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(30) });
            grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(2.5) });
            // Star widths 2.5 : 75 : 20 : 2.5 sum to 100, so columns 1 and 2 together take 95% of
            // the width, with 2.5% padding each side.
            grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(2.5, global::Xamarin.Forms.GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(75, global::Xamarin.Forms.GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(20, global::Xamarin.Forms.GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(2.5, global::Xamarin.Forms.GridUnitType.Star) });
            
            global::Xamarin.Forms.Image tableImage = new global::Xamarin.Forms.Image {
                VerticalOptions = global::Xamarin.Forms.LayoutOptions.Start,
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                Aspect = global::Xamarin.Forms.Aspect.AspectFit,
                Margin = new global::Xamarin.Forms.Thickness(10)
            };
            tableImage.SetBinding(global::Xamarin.Forms.Image.SourceProperty, "TableImage");
            global::Xamarin.Forms.Grid.SetRow(tableImage, 2);
            global::Xamarin.Forms.Grid.SetColumn(tableImage, 1);
            global::Xamarin.Forms.Grid.SetColumnSpan(tableImage, 2);
            grid.Children.Add(tableImage);
            
            global::Xamarin.Forms.Image selectedImage = new global::Xamarin.Forms.Image {
                Source = global::Xamarin.Forms.ImageSource.FromFile("SelectedTableTheme"),
                VerticalOptions = global::Xamarin.Forms.LayoutOptions.Start,
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                Aspect = global::Xamarin.Forms.Aspect.AspectFit
            };
            // Same cell as the theme image and added after it, so the selection mark is drawn over
            // it.
            global::Xamarin.Forms.Grid.SetRow(selectedImage, 2);
            global::Xamarin.Forms.Grid.SetColumn(selectedImage, 1);
            global::Xamarin.Forms.Grid.SetColumnSpan(selectedImage, 2);
            // IsVisible takes a bool, so ImageOpacity2 has to hold true or false here.
            selectedImage.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, "ImageOpacity2");
            grid.Children.Add(selectedImage);
            
            global::Xamarin.Forms.Label nameLabel = new global::Xamarin.Forms.Label {
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
                VerticalOptions = global::Xamarin.Forms.LayoutOptions.Start,
                TextColor = global::Xamarin.Forms.Color.FromHex("#F7C639"),
                FontAttributes = global::Xamarin.Forms.FontAttributes.Bold,
                FontSize = 13,
                Margin = new global::Xamarin.Forms.Thickness(0, 0, 0, 10)
            };
            // With the 10-unit bottom margin, the 30-unit row leaves 20 units for the name.
            global::Xamarin.Forms.Grid.SetRow(nameLabel, 3);
            global::Xamarin.Forms.Grid.SetColumn(nameLabel, 1);
            global::Xamarin.Forms.Grid.SetColumnSpan(nameLabel, 2);
            nameLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, "TableDisplayName");
            grid.Children.Add(nameLabel);
            
            return grid;
        }

        private object LoadBackCardItemTemplate() {
            // Returns a new view per call, like the other templates.
            return new ThemeBackCardCell();
        }
        
        /// <summary>A face-card cell laid out like the back-card cell: the deck, its selection mark and its name.</summary>
        private object LoadFaceCardItemTemplate() {
            // Centered on both axes, so the grid takes only its own size instead of stretching
            // over the cell.
            global::Xamarin.Forms.Grid grid = new global::Xamarin.Forms.Grid { HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center, VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center };
            // Heights total 2.5 + 10 + 50 + 30 + 2.5 = 95 units, 80 less than a table cell because
            // the card row is 50 instead of 130.
            grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(2.5) });
            grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(10) });
            grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(50) });
            grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(30) });
            grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(2.5) });
            // Star widths 2.5 : 50 : 20 : 2.5 sum to 75, so columns 1 and 2 take 70/75, about 93%
            // of the grid width.
            grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(2.5, global::Xamarin.Forms.GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(50, global::Xamarin.Forms.GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(20, global::Xamarin.Forms.GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = new global::Xamarin.Forms.GridLength(2.5, global::Xamarin.Forms.GridUnitType.Star) });
            
            // A fixed 25 × 35 request keeps every card the same size whatever the source image,
            // and it fits inside the 50-unit row.
            global::Xamarin.Forms.Image cardImage = new global::Xamarin.Forms.Image {
                VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                WidthRequest = 25,
                HeightRequest = 35
            };
            // Items must expose CardImage, ImageOpacity2 and CardDisplayName.
            cardImage.SetBinding(global::Xamarin.Forms.Image.SourceProperty, "CardImage");
            global::Xamarin.Forms.Grid.SetRow(cardImage, 2);
            global::Xamarin.Forms.Grid.SetColumn(cardImage, 1);
            global::Xamarin.Forms.Grid.SetColumnSpan(cardImage, 2);
            grid.Children.Add(cardImage);
            
            global::Xamarin.Forms.Image selectedImage = new global::Xamarin.Forms.Image {
                Source = global::Xamarin.Forms.ImageSource.FromFile("SelectedFacecard"),
                VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                Aspect = global::Xamarin.Forms.Aspect.AspectFit
            };
            // Shares the card's cell and is added after it, so the mark covers the card.
            global::Xamarin.Forms.Grid.SetRow(selectedImage, 2);
            global::Xamarin.Forms.Grid.SetColumn(selectedImage, 1);
            global::Xamarin.Forms.Grid.SetColumnSpan(selectedImage, 2);
            selectedImage.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, "ImageOpacity2");
            grid.Children.Add(selectedImage);
            
            global::Xamarin.Forms.Label nameLabel = new global::Xamarin.Forms.Label {
                HorizontalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
                VerticalOptions = global::Xamarin.Forms.LayoutOptions.Start,
                TextColor = global::Xamarin.Forms.Color.FromHex("#F7C639"),
                FontAttributes = global::Xamarin.Forms.FontAttributes.Bold,
                FontSize = 13,
                Margin = new global::Xamarin.Forms.Thickness(0, 0, 0, 10)
            };
            global::Xamarin.Forms.Grid.SetRow(nameLabel, 3);
            global::Xamarin.Forms.Grid.SetColumn(nameLabel, 1);
            global::Xamarin.Forms.Grid.SetColumnSpan(nameLabel, 2);
            nameLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, "CardDisplayName");
            grid.Children.Add(nameLabel);
            
            return grid;
        }
    }
}
