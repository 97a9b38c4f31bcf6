/*
 * Holds two settable strings, DisplayKey and DisplayValue, with no other logic.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.Cashier
{
    public class WithdrawData
    {
        public string DisplayKey { get; set; }  
        public string DisplayValue { get; set; }

    }
}
