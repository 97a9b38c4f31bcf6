/*
 * Drives the iPhone registration form. RegisterUserIPhone checks the terms checkbox, shows the
 * loader and posts the user name and password, then hides the loader. It toasts the server's
 * message and raises RegisterSuccess when Status is "Success".
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using Newtonsoft.Json.Linq;
using RalriBex.UtilityClasses;
using RalriBex.WebCall;
using Xamarin.Forms;

namespace RalriBex.ViewModels
{
    /// <summary>
    /// Lets the page show or hide a loader by name; this view model only uses the name
    /// "REGISTERCLICK".
    /// </summary>
    public delegate void RegistrationLoaderDelegate(string LoaderName, bool IsShow);

    /// <summary>The new-account form of IPhoneRegister.</summary>
    public class LoginViewModel : INotifyPropertyChanged
    {
        string regUserName, regPassword;

        public event PropertyChangedEventHandler PropertyChanged;
        public event Action RegisterSuccess;
        public event RegistrationLoaderDelegate ShowHideRegistrationLoader;

        public string RegUserName { get => regUserName; set { regUserName = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(RegUserName))); } }
        public string RegPassword { get => regPassword; set { regPassword = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(RegPassword))); } }
        /// <summary>
        /// Written by the view; it raises no change event, so it is only read when the command
        /// runs.
        /// </summary>
        public bool IsAcceptPrivacyPolicy { get; set; }

        public ICommand RegisterUserIPhone { get; }

        public LoginViewModel()
        {
            RegisterUserIPhone = new Command(async () =>
            {
                if (!IsAcceptPrivacyPolicy)
                {
                    CustomToast.ShortMessage("Please accept the Terms of Service");
                    return;
                }
                ShowHideRegistrationLoader?.Invoke("REGISTERCLICK", true);
                string reply = await WebServiceCall.GetDataFromAPI("RegisterUserIPhone", new { UserName = RegUserName, Password = RegPassword });
                // The loader is hidden before the reply is checked, so it also goes away when
                // there is no connection.
                ShowHideRegistrationLoader?.Invoke("REGISTERCLICK", false);
                if (reply == null)
                {
                    CustomToast.ShortMessage("No connection to the server");
                    return;
                }
                JObject result = JObject.Parse(reply);
                CustomToast.ShortMessage((string)result["Message"]);
                // Only the exact "Success" raises RegisterSuccess; the message toast shows in
                // either case.
                if ((string)result["Status"] == "Success")
                    RegisterSuccess?.Invoke();
            });
        }
    }
}
