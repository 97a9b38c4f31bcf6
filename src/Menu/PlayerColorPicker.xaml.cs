using System;
using System.Collections.Generic;
using RalriBex.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.Menu
{
    /// <summary>The player chat colour picker of the chat settings: a tap ticks a colour and raises PlayerColorCommand with it.</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerColorPicker : ContentView
    {
        public event ColorCommandDelegate PlayerColorCommand;

        public PlayerColorPicker()
        {
            InitializeComponent();
            GetPColorList();
        }

        /// <summary>Rebuilds the colours with the stored player chat colour ticked.</summary>
        public void GetPColorList()
        {
            ColorList.ItemsSource = ColorPickerItem.List(SettingsImplementationChanges.PColor);
        }

        void OnColorTapped(object sender, ItemTappedEventArgs args)
        {
            try
            {
                var item = (ColorPickerItem)args.Item;
                ColorPickerItem.Mark((IEnumerable<ColorPickerItem>)ColorList.ItemsSource, item);
                PlayerColorCommand?.Invoke(item.ColorCode);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Menus-PlayerColorPicker-OnColorTapped " + ex.Message);
            }
        }
    }
}
