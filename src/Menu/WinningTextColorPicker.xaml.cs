using System;
using System.Collections.Generic;
using RalriBex.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.Menu
{
    /// <summary>The winning-text colour picker of the chat settings: a tap ticks a colour and raises WinningColorCommand with it.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WinningTextColorPicker : ContentView
    {
        public event ColorCommandDelegate WinningColorCommand;

        public WinningTextColorPicker()
        {
            InitializeComponent();
            GetWTColorList();
        }

        /// <summary>Rebuilds the colours with the stored winning-text colour ticked.</summary>
        public void GetWTColorList()
        {
            ColorList.ItemsSource = ColorPickerItem.List(SettingsImplementationChanges.WColor);
        }

        void OnColorTapped(object sender, ItemTappedEventArgs args)
        {
            try
            {
                var item = (ColorPickerItem)args.Item;
                ColorPickerItem.Mark((IEnumerable<ColorPickerItem>)ColorList.ItemsSource, item);
                WinningColorCommand?.Invoke(item.ColorCode);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Menus-WinningTextColorPicker-OnColorTapped " + ex.Message);
            }
        }
    }
}
