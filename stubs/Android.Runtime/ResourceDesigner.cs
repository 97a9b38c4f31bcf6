// Stand-in for Android's Mono.Android runtime: the resource designer attribute and resource id manager.
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; }
        public bool IsApplication { get; set; }
    }

    public static class ResourceIdManager
    {
        public static bool IdsUpdated { get; private set; }

        // Headless there are no library resources to renumber; this only records that the update ran.
        public static void UpdateIdValues()
        {
            IdsUpdated = true;
        }
    }
}
