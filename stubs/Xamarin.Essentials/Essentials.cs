// Stand-in for the phone's side of Xamarin.Essentials (the package's netstandard assembly only
// throws): an assembly of the same name and version with just the members that the app calls.
using System.Reflection;
using System.Runtime.InteropServices;

namespace Xamarin.Essentials
{
    public static class VersionTracking
    {
        /// <summary>The running program's version.</summary>
        public static string CurrentVersion => (Assembly.GetEntryAssembly() ?? typeof(VersionTracking).Assembly).GetName().Version.ToString();
    }

    public static class DeviceInfo
    {
        /// <summary>This machine's system.</summary>
        public static DevicePlatform Platform => new DevicePlatform(RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? "Windows" : RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? "macOS" : "Linux");
    }

    public readonly struct DevicePlatform
    {
        readonly string name;

        public DevicePlatform(string name)
        {
            this.name = name;
        }

        public override string ToString() => name;
    }
}
