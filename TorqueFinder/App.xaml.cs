/*
 * Sets up the app at start: the constructor records the open time, shows the disclaimer page first
 * and shows the status bar on iOS. It then starts App Center analytics and crash reporting and
 * logs one launch event. OnResume hands control to TorqueData.onApplicationResume, while start and
 * sleep do nothing.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Plugin.Connectivity;
using System.Globalization;


namespace TorqueFinder
{
    public class App : Application
    {
        public App()
        {
            TorqueData.appOpenDate = DateTime.Now;

            MainPage = new DisclaimerPage();

            if (Xamarin.Forms.Device.RuntimePlatform == "iOS") {
                DependencyService.Get<IStatusBar>().ShowStatusBar();
            }

            // Start must run before the TrackEvent call below, since App Center sends events only
            // after the SDK has started.
            AppCenter.Start("android={android-app-secret};" +
                    "ios={ios-app-secret};", typeof(Analytics), typeof(Crashes));

            const string eventName = "App Launched";
            var eventData = new Dictionary<string,string>();
            eventData.Add("Has Network Connection", CrossConnectivity.Current.IsConnected.ToString() );
            eventData.Add("Language", CultureInfo.CurrentCulture.TwoLetterISOLanguageName );
            eventData.Add("Data Revision", TorqueData.Database.GetErVersion() );
            Analytics.TrackEvent(eventName, eventData);
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
            TorqueData.onApplicationResume();
        }
    }
}
