/*
 * Signs the user in with the entered email and password. The button is disabled and a loader shown
 * while the view model's Login is awaited. A non-null string returned by Login is the refusal text
 * shown in lblError, and null means success. On success the app's MainPage becomes the page passed
 * to the constructor, and "LoadValuesAfterLogin" is sent. Register opens IPhoneRegister modally.
 */
using System;
using RalriBex.UtilityClasses;
using RalriBex.Views.IPhone;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.LOGIN
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        readonly Page nextPage;

        /// <summary>After a successful login the app's main page becomes next.</summary>
        public LoginPage(Page next)
        {
            nextPage = next;
            InitializeComponent();
        }

        async void OnLoginClick(object sender, EventArgs args)
        {
            try
            {
                btnLogin.IsEnabled = false;
                lblError.IsVisible = false;
                // The chained assignment sets IsRunning and IsVisible together.
                LoginLoader.IsVisible = LoginLoader.IsRunning = true;
                string refused = await App.objMainUserViewModel.Login(txtEmail.Text, txtPassword.Text);
                LoginLoader.IsVisible = LoginLoader.IsRunning = false;
                // Re-enabled before the result is checked, so a refused login can be retried at
                // once.
                btnLogin.IsEnabled = true;
                if (refused != null)
                {
                    lblError.Text = refused;
                    lblError.IsVisible = true;
                    return;
                }
                // The main page is swapped first, then the message is sent.
                Application.Current.MainPage = nextPage;
                MessagingCenter.Send((App)Application.Current, "LoadValuesAfterLogin");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LoginPage OnLoginClick " + ex.Message);
            }
        }

        async void OnRegisterClick(object sender, EventArgs args)
        {
            try
            {
                await Navigation.PushModalAsync(new IPhoneRegister());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LoginPage OnRegisterClick " + ex.Message);
            }
        }
    }
}
