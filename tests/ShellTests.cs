/*
 * Checks the shell's tabs, headers and browser navigation on an app that the constructor starts
 * fresh for each test. Pages change when the test sets the tab bar's CurrentItem, clicks buttons,
 * or calls WebViewRenderer.Navigate, which raises Navigating and Navigated as a renderer would.
 * Links for the system browser reach Xamarin.Essentials Browser.OpenAsync, which throws
 * NotImplementedInReferenceAssemblyException here. The stack trace is what proves the call was
 * made.
 */
using System.Linq;
using TortaTor.Stubs;
using TortaTor.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace TortaTor.Tests
{
    public class ShellTests : AppTests
    {
        private readonly AppShell _shell;

        public ShellTests()
        {
            // Runs after the AppTests constructor has pointed the data folder at a new directory;
            // the centre is available and has not yet been asked.
            _shell = Start(new DeviceNotificationCenter(true, true, false));
        }

        [Fact]
        public void StartShowsTheTabBarWithBothBrowserTabsAtHome()
        {
            Assert.Equal("LanmeVik X", _shell.Title);
            Assert.Equal(FlyoutBehavior.Disabled, _shell.FlyoutBehavior);
            Assert.Equal(new[] { "Home", "Resources", "Settings" }, _shell.CurrentItem.Items.Select(tab => tab.Title));

            Assert.Equal("The LanmeVik", Header(_shell.CurrentPage));
            Assert.Equal(Prefix + "index.html", Url(_shell.CurrentPage));

            // Setting the tab bar's CurrentItem is how a tab tap is simulated.
            _shell.CurrentItem.CurrentItem = _shell.CurrentItem.Items[1];
            Assert.Equal("Resources", Header(_shell.CurrentPage));
            Assert.Equal(Prefix + "resources.html", Url(_shell.CurrentPage));
        }

        [Fact]
        public void BackButtonShowsAwayFromHomeAndBackOrAppearingAgainReturnsHome()
        {
            Page home = _shell.CurrentPage;
            ImageButton back = home.FindByName<ImageButton>("BackButton");
            Assert.False(back.IsVisible);

            WebViewRenderer.Navigate(Browser(home), Prefix + "guide.html");
            Assert.True(back.IsVisible);

            // The renderer's history holds index.html, so going back restores it and the back
            // button hides.
            back.SendClicked();
            Assert.Equal(Prefix + "index.html", Url(home));
            Assert.False(back.IsVisible);

            WebViewRenderer.Navigate(Browser(home), Prefix + "guide.html");
            // Leaving the tab and returning resets the home page to index.html even though its
            // history was not popped.
            _shell.CurrentItem.CurrentItem = _shell.CurrentItem.Items[1];
            _shell.CurrentItem.CurrentItem = _shell.CurrentItem.Items[0];
            Assert.Equal(Prefix + "index.html", Url(home));
            Assert.False(back.IsVisible);
        }

        [Fact]
        public void ExternalLinksGoToTheSystemBrowserInsteadOfTheWebView()
        {
            Page home = _shell.CurrentPage;
            ((App)Application.Current).ShowPointer();
            Page pointer = _shell.CurrentPage;

            foreach (Page page in new[] { home, pointer })
            {
                string url = Url(page);
                // The exception leaves Navigate from inside SendNavigating, before the history
                // push and Load, so the page keeps its URL.
                var error = Assert.Throws<NotImplementedInReferenceAssemblyException>(
                    () => WebViewRenderer.Navigate(Browser(page), "https://elsewhere.example/page?EXTERNAL"));
                Assert.Contains("Browser.OpenAsync", error.StackTrace);
                Assert.Equal(url, Url(page));
            }
        }

        [Fact]
        public void PointerReplacesTheTabBarUntilEitherBackButton()
        {
            var app = (App)Application.Current;
            ShellItem tabBar = _shell.CurrentItem;

            app.ShowPointer();
            var pointer = Assert.IsType<InsightPointersPage>(_shell.CurrentPage);
            Assert.Equal("Insight Pointer", Header(pointer));
            Assert.Equal(Prefix + "random-quote.html", Url(pointer));
            ((Grid)Shell.GetTitleView(pointer)).Children.OfType<ImageButton>().Single().SendClicked();
            // Same, not merely equal: back restores the very tab bar item that the pointer
            // replaced.
            Assert.Same(tabBar, _shell.CurrentItem);

            app.ShowPointer();
            ((StackLayout)((ContentPage)_shell.CurrentPage).Content).Children.OfType<Button>().Single().SendClicked();
            Assert.Same(tabBar, _shell.CurrentItem);
        }

        [Fact]
        public void DebugStringRenamesTheHomeTab()
        {
            ((App)Application.Current).DebugString = "Debug build";

            Assert.Equal("Debug build", _shell.CurrentItem.Items[0].Title);
        }

        [Fact]
        public void AboutPageLearnMoreOpensTheQuickStartInTheSystemBrowser()
        {
            var about = new AboutPage();
            Assert.Equal("About", about.Title);

            // Learn more sits in the StackLayout inside the ScrollView, which is the Grid's second
            // child.
            var text = (StackLayout)((ScrollView)((Grid)about.Content).Children[1]).Content;
            Button learnMore = text.Children.OfType<Button>().Single(button => button.Text == "Learn more");
            var error = Assert.Throws<NotImplementedInReferenceAssemblyException>(() => learnMore.SendClicked());
            Assert.Contains("Browser.OpenAsync", error.StackTrace);
        }
    }
}
