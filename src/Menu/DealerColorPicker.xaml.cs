using System;
using System.Collections.Generic;
using RalriBex.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.Menu
{
    /// <summary>The dealer chat colour picker of the chat settings: a tap ticks a colour and raises DealerColorCommand with it.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DealerColorPicker : ContentView
    {
        public event ColorCommandDelegate DealerColorCommand;

        public DealerColorPicker()
        {
            InitializeComponent();
            GetDColorList();
        }

        /// <summary>Rebuilds the colours with the stored dealer chat colour ticked.</summary>
        public void GetDColorList()
        {
            ColorList.ItemsSource = ColorPickerItem.List(SettingsImplementationChanges.DColor);
        }

        void OnColorTapped(object sender, ItemTappedEventArgs args)
        {
            try
            {
                var item = (ColorPickerItem)args.Item;
                ColorPickerItem.Mark((IEnumerable<ColorPickerItem>)ColorList.ItemsSource, item);
                DealerColorCommand?.Invoke(item.ColorCode);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Menus-DealerColorPicker-OnColorTapped " + ex.Message);
            }
        }
    }
}
