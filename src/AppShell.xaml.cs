/*
 * Hosts the three-tab shell and points both browser tabs at pages under one documentation prefix.
 * It also saves the tab bar shown at start-up. ShowPointer swaps the shell item for a quote page,
 * and that page's back button restores the saved tab bar. Setting DebugString renames the first
 * tab.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TortaTor.Customizations;
using TortaTor.Views;

namespace TortaTor
{
    public partial class AppShell : MyCustomShell
    {
        private readonly ShellItem _originalShell;

        private string _debugString;
        public string DebugString
        {
            get => _debugString;
            set
            {
                _debugString = value;
                SetDebugString(_debugString);
            }
        }

        /// <summary>
        /// All three page URLs are built from this prefix.
        /// </summary>
        private const string UrlPrefix = @"https://docs-host.example/app";

        private string HomePageUrl => $"{UrlPrefix}/documents/en/app-ui/index.html";
        private string ResourcesUrl => $"{UrlPrefix}/documents/en/app-ui/resources.html";
        private string PointerUrl => $"{UrlPrefix}/documents/en/app-ui/random-quote.html";


        public AppShell()
        {
            InitializeComponent();

            // This must follow InitializeComponent, so that the tab bar built from XAML is already
            // the current item.
            _originalShell = CurrentItem;
            FlyoutBehavior = FlyoutBehavior.Disabled;

            HomePageBrowser.HomePageUrl = HomePageUrl;
            ResourceBrowser.HomePageUrl = ResourcesUrl;
        }

        public void ShowPointer()
        {
            // CurrentItem changes the visible UI, so the swap runs on the main thread. Each call
            // builds a new page.
            Device.BeginInvokeOnMainThread(() =>
            {
                CurrentItem = new InsightPointersPage()
                {
                    // optional customizations
                    HeaderTitle = "Insight Pointer",
                    HomePageUrl = PointerUrl,
                    BackButtonClicked = () =>
                    {
                        CurrentItem = _originalShell;
                    }
                };
            });
        }

        /// <summary>
        /// Index 0 is the Home tab declared in AppShell.xaml.
        /// </summary>
        private void SetDebugString(string s) => TabBar.Items[0].Title = s;
    }
}
