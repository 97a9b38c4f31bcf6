using DLToolkit.Forms.Controls;
using RalriBex.CustomControls;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class PlayerHandHistory : PopupPage, IDisposable
    {
        /// <summary>
        /// Parameterless constructor; the popup is shown as an overlay above the game table and
        /// disposed when closed.
        /// </summary>
        public PlayerHandHistory ()
        {
            // Must run first, since it builds the XAML-defined view before any of its elements are
            // touched.
            InitializeComponent();
        }
    }
}
