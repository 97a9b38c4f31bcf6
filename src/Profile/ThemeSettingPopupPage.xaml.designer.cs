namespace RalriBex.Views.Profile {
    
    
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("..\\..\\..\\..\\Views\\Profile\\ThemeSettingPopupPage.xaml")]
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ThemeSettingPopupPage : global::Rg.Plugins.Popup.Pages.PopupPage {
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.Label lblThemeSettHdr;
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.Image ImgClosePopup;
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.Label lbltable;
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::DLToolkit.Forms.Controls.FlowListView TableItemList;
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.Label lblFacecard;
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::DLToolkit.Forms.Controls.FlowListView FaceCardItemList;
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.Label lblBackcard;
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::DLToolkit.Forms.Controls.FlowListView BackCardItemList;
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::Xamarin.Forms.Image ImgFooterBG;
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::RalriBex.Views.ActionButton.SubmitImage LblBack;
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private global::RalriBex.Views.ActionButton.SubmitImage lblSaveButton;
        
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
        
        private object CreateTableItemView() {
            global::Xamarin.Forms.Grid grid = new global::Xamarin.Forms.Grid();
            grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(2.5) });
            grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(10) });
            grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(130) });
            grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(30) });
            grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new global::Xamarin.Forms.GridLength(2.5) });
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
            nameLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, "TableDisplayName");
            grid.Children.Add(nameLabel);
            
            return grid;
        }
    }
}
