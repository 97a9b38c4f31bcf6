using Csp218;
using KPClasses.Result;
using RalriBex.Class_Files;
using RalriBex.ContentPages.BasicPages;
using RalriBex.Scripts;
using RalriBex.ViewModels.CocossharpGameTable;
using RalriBex.Views.CocossharpGameTable.HelperClasses.FLP;
using RalriBex.Views.CocossharpGameTable.HelperClasses.Game;
using Newtonsoft.Json;
using PCLAppConfig;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerHandHistory : PopupPage, IDisposable
    {
        private KPApi kPApi;
        private User user;
        private  bool isInvite;
        public PlayerHandHistory( bool isInvite = false)
        {
            InitializeComponent();
            this.isInvite = isInvite;
            kPApi = new KPApi();
            // A missing or empty "User" setting yields a default User instead of a failed
            // deserialization.
            user = ConfigurationManager.AppSettings["User"] != null && !String.IsNullOrEmpty(ConfigurationManager.AppSettings["User"]) ? JsonConvert.DeserializeObject<User>(ConfigurationManager.AppSettings["User"].ToString()) : new User();
            // Unsubscribing first drops any handler a previous instance registered, so one pick
            // does not fire several replays or keep old popups alive.
            MessagingCenter.Unsubscribe<string, PlayerHands>("Hands_data");
            // The sender must be the string "Hands_data" for this handler to receive the message.
            MessagingCenter.Subscribe<string, PlayerHands>("Hands_data", "Hands_data", async (sender, arg) =>
            {
                await clickHands(arg);
            });

        }
        async Task clickHands(PlayerHands obj)
        {
            try
            {
                Data objSet = null;
                // Null content deserializes to null, which takes the alert branch below.
                objSet = JsonConvert.DeserializeObject<Data>(this.kPApi.GetSet(obj.SetId).Content);
                if (objSet != null)
                {
                   await Navigation.PushPopupAsync(new HandHistory(objSet));
                    // The history popup is removed only after the replay popup has been pushed,
                    // and this call is not awaited.
                    PopupNavigation.PopAsync();
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert(KPTranslation.GetString("Error", Languages.Translation.Translate.Culture), KPTranslation.GetString("userNotAvaiable", Languages.Translation.Translate.Culture), KPTranslation.GetString("Ok", Languages.Translation.Translate.Culture));
                }
            }
            catch (Exception e)
            {

                // Any failure while loading or opening is passed to the shared handler rather than
                // rethrown.
                SingletonBase.Instance.FREELicenseExceptionMessage(SingletonBase.Instance.book, SingletonBase.Instance.data, SingletonBase.Instance.IsAutoClose, SingletonBase.Instance.IsMessageActive, e);
            }
        }
    }
}
