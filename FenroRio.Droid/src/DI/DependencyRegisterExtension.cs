/*
 * Registers the Android implementations of shared service interfaces with an Autofac container
 * builder, so that anything resolving those interfaces gets the platform versions. Register has to
 * run before the container is built, because Autofac does not pick up registrations added after
 * Build.
 */
using Autofac;
using FenroRio.Controls.Extras;
using FenroRio.Droid.Renderers.Extras;
using FenroRio.Droid.Services;
using FenroRio.Platform;
using FenroRio.Services.Infrastructure;
using FenroRio.Services.NativeApiAccess;
using FenroRio.Services.Notification;

namespace FenroRio.Droid.DI
{
    public class DependencyRegisterExtension
    {
        public static void Register(ContainerBuilder containerBuilder)
        {
            // Every registration here is SingleInstance, so one object per container serves every
            // resolve of that interface.
            containerBuilder.RegisterType<SQLite_Android>().As<ISQLite>().SingleInstance();
            containerBuilder.RegisterType<DeviceApiLevel>().As<IDeviceApi>().SingleInstance();
            // AsSelf together with As exposes the same single instance under both its concrete
            // type and the interface.
            containerBuilder.RegisterType<DroidCookieStore>().AsSelf().As<IPlatformCookieStore>().SingleInstance();
            containerBuilder.RegisterType<DroidStyleServices>().AsSelf().As<IDeviceStyle>().SingleInstance();
            containerBuilder.RegisterType<MyFirebaseIIDService>().As<IMyFirebaseIIDService>().SingleInstance();
            containerBuilder.RegisterType<FileService>().As<IFileService>().SingleInstance(); 
            containerBuilder.RegisterType<AndroidIntent>().As<IAndroidIntent>().SingleInstance();
        }
    }
}
