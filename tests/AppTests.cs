/*
 * Starts the app the way the platform head does, with the configuration kept in a folder of the
 * test's own, and finds the views a user would look at.
 */
using System;
using System.IO;
using System.Linq;
using TortaTor.Services;
using TortaTor.Stubs;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TortaTor.Tests
{
    public abstract class AppTests : IDisposable
    {
        protected const string Prefix = "https://docs-host.example/app/documents/en/app-ui/";

        private readonly string _dataFolder = Directory.CreateTempSubdirectory().FullName;

        protected AppTests()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _dataFolder);
        }

        public void Dispose()
        {
            Directory.Delete(_dataFolder, true);
        }

        protected static AppShell Start(DeviceNotificationCenter notificationCenter)
        {
            Platform.Init();
            DependencyService.RegisterSingleton<INotificationService>(notificationCenter);
            var app = new App();
            app.SendStart();
            return (AppShell)app.MainPage;
        }

        protected static string Header(Page page) =>
            ((Grid)Shell.GetTitleView(page)).Children.OfType<Label>().Single().Text;

        protected static WebView Browser(Page page) => page.FindByName<WebView>("WebBrowser");

        protected static string Url(Page page) => ((UrlWebViewSource)Browser(page).Source).Url;
    }
}
