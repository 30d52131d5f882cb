// Stand-in for Xamarin.Forms.Forms and ExportRendererAttribute of Xamarin.Forms.Platform.Android: Init installs the headless platform services.
using System;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }
        internal static IAppIndexingProvider AppIndexProvider { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            // Each activity's Init installs the platform services again; the registrations are made once.
            Device.PlatformServices = new AndroidPlatformServices();
            Device.Info = new AndroidDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlowDirection(FlowDirection.LeftToRight);
            DependencyService.Register<ISystemResourcesProvider, AndroidSystemResourcesProvider>();
            if (IsInitialized) return;
            DependencyService.Register<IDeserializer, Deserializer>();
            AppIndexProvider = new AndroidAppIndexProvider();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            IsInitialized = true;
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }
}
