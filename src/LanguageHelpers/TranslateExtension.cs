using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalriBex.LanguageHelpers
{
    /// <summary>{i18n:Translate key}: the text for the key in the current UI culture (English when the culture has none).</summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        const string ResourceId = "RalriBex.Resx.AppResources";

        static readonly Lazy<ResourceManager> ResMgr = new Lazy<ResourceManager>(
            () => new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly));

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
                return string.Empty;

            // A key with no text is shown as the key itself.
            return ResMgr.Value.GetString(Text, CultureInfo.CurrentUICulture) ?? Text;
        }
    }
}
