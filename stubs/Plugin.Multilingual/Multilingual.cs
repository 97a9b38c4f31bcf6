// Stand-in for the Plugin.Multilingual package: reads and switches the app's current culture.
using System.Globalization;

namespace Plugin.Multilingual
{
    public interface IMultilingual
    {
        CultureInfo CurrentCultureInfo { get; set; }
        CultureInfo DeviceCultureInfo { get; }
    }

    public static class CrossMultilingual
    {
        public static IMultilingual Current { get; } = new MultilingualImplementation();
    }

    internal sealed class MultilingualImplementation : IMultilingual
    {
        private CultureInfo _current;

        public MultilingualImplementation()
        {
            DeviceCultureInfo = CultureInfo.CurrentUICulture;
            _current = DeviceCultureInfo;
        }

        public CultureInfo DeviceCultureInfo { get; }

        public CultureInfo CurrentCultureInfo
        {
            get => _current;
            set
            {
                CultureInfo.CurrentCulture = value;
                CultureInfo.CurrentUICulture = value;
                CultureInfo.DefaultThreadCurrentCulture = value;
                CultureInfo.DefaultThreadCurrentUICulture = value;
                _current = value;
            }
        }
    }
}
