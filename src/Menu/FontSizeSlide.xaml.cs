/*
 * A menu panel that offers three font sizes: Small, Medium and Large. Each tap handler shows only
 * the chosen size's check mark by setting its opacity to 1 and the other two to 0, then raises
 * FontSizeCommand with the size name. FontSizeViewLoad sets the same marks from a stored name
 * without raising the event, so a host can show the current choice. Exceptions are passed to
 * ModCommon.TraceLog and not rethrown.
 */
using System;
using RalriBex.UtilityClasses;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.Menu
{
    /// <summary>
    /// Receives the size name as exactly "Small", "Medium" or "Large".
    /// </summary>
    public delegate void FontSizeCommandDelegate(string type);
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FontSizeSlide : Xamarin.Forms.ContentView
    {
        /// <summary>
        /// It is invoked null-conditionally, so taps still update the marks when nothing is
        /// subscribed.
        /// </summary>
        public event FontSizeCommandDelegate FontSizeCommand;

        public FontSizeSlide()
        {
            InitializeComponent();
        }

        void OnItemSmallClick(object sender, EventArgs args)
        {
            try
            {
                Chk_Small.Opacity = 1; Chk_Medium.Opacity = 0; Chk_Large.Opacity = 0;
                FontSizeCommand?.Invoke("Small");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Menus-FontSizeSlide-OnItemSmallClick " + ex.Message.ToString());
                return;
            }
        }

        void OnItemMediumClick(object sender, EventArgs args)
        {
            try
            {
                Chk_Small.Opacity = 0; Chk_Medium.Opacity = 1; Chk_Large.Opacity = 0;
                FontSizeCommand?.Invoke("Medium");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Menus-FontSizeSlide-OnItemMediumClick " + ex.Message.ToString());
                return;
            }
        }

        void OnItemLargeClick(object sender, EventArgs args)
        {
            try
            {
                Chk_Small.Opacity = 0; Chk_Medium.Opacity = 0; Chk_Large.Opacity = 1;
                FontSizeCommand?.Invoke("Large");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Menus-FontSizeSlide-OnItemLargeClick " + ex.Message.ToString());
                return;
            }
        }

        /// <summary>
        /// Matches are exact and case-sensitive. Any other name, or null, leaves the current marks
        /// unchanged, and no FontSizeCommand is raised.
        /// </summary>
        public void FontSizeViewLoad(string StrName)
        {
            try
            {
                if (StrName == "Small")
                {
                    Chk_Small.Opacity = 1; Chk_Medium.Opacity = 0; Chk_Large.Opacity = 0;
                }
                else if (StrName == "Medium")
                {
                    Chk_Small.Opacity = 0; Chk_Medium.Opacity = 1; Chk_Large.Opacity = 0;
                }
                else if (StrName == "Large")
                {
                    Chk_Small.Opacity = 0; Chk_Medium.Opacity = 0; Chk_Large.Opacity = 1;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Menus-FontSizeSlide-OnItemLargeClick " + ex.Message.ToString());
                return;
            }
        }
    }
}
