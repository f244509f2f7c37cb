/*
 * Android application object that sets up the dependency-injection container before any activity
 * runs, and keeps track of the current activity. OnCreate starts the container, adds the
 * Android-specific registrations and then builds it, so registrations must fall between
 * InitializeContainer and BuildContainer. The object registers itself for activity lifecycle
 * callbacks and passes each created, started or resumed activity to CrossCurrentActivity.
 * CurrentApp holds the App that MainActivity creates and reuses.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Firebase.Messaging;
using FenroRio.DI;
using FenroRio.Droid.DI;
using FenroRio.Droid.Global;
using FenroRio.Services.Notifications;
using FenroRio.ViewModels;
using Naylah.Xamarin.Common;
using Plugin.CurrentActivity;
using System;

namespace FenroRio.Droid
{
    [Application]
    public class MainApplication : Android.App.Application, Application.IActivityLifecycleCallbacks
    {
        public static Context AppContext;

        /// <summary>
        /// Xamarin.Android calls this constructor when it wraps the Java-side application object.
        /// </summary>
        public MainApplication(IntPtr handle, JniHandleOwnership transer) : base(handle, transer)
        {
        }

        /// <summary>
        /// Static, so it survives activity recreation and is set by MainActivity only when it is
        /// empty.
        /// </summary>
        public static App CurrentApp
        {
            get;
            set;
        }

        public static void StartPushService()
        {
        }

        public static void StopPushService()
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();

            // Registered before any activity is created, so OnActivityCreated also sees the first
            // activity.
            this.RegisterActivityLifecycleCallbacks(this);

            FenroRio.DI.DIManager.InitializeContainer();

            Droid.DI.DependencyRegisterExtension.Register(DIManager.ContainerBuilder);

            DIManager.BuildContainer();

            AppContext = this.ApplicationContext;

            var sdkVersion = Build.VERSION.SdkInt;
        }

        public override void OnTerminate()
        {
            base.OnTerminate();

            this.UnregisterActivityLifecycleCallbacks(this);
        }

        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
            CrossCurrentActivity.Current.Activity = activity;
        }


        public void OnActivityDestroyed(Activity activity)
        {
        }


        public void OnActivityPaused(Activity activity)
        {
        }

        public void OnActivityResumed(Activity activity)
        {

            CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
        {
        }

        public void OnActivityStarted(Activity activity)
        {
            CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivityStopped(Activity activity)
        {
        }
    }
}
