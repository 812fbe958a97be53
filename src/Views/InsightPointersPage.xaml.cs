/*
 * Hosts a WebView whose navigations pass through OnNavigating, and whose header label binds to a
 * BrowserViewModel that also backs HeaderTitle.
 */
using System;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TortaTor.ViewModels;

namespace TortaTor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InsightPointersPage : ContentPage
    {
        public Action BackButtonClicked { get; set; }
        public string HeaderTitle { get { return _browserViewModel.HeaderTitle; } set { _browserViewModel.HeaderTitle = value; } }

        readonly BrowserViewModel _browserViewModel = new BrowserViewModel();

        public string HomePageUrl { get; set; } = "https://portal.example";

        public InsightPointersPage()
        {
            InitializeComponent();
            
            // The XAML header label binds HeaderTitle against this view model.
            this.BindingContext = _browserViewModel;

            // initiate webview
            this.WebBrowser.Source = this.HomePageUrl;
        }

        protected override void OnAppearing()
        {
            // reload webview
            this.WebBrowser.Source = this.HomePageUrl;

            base.OnAppearing();
        }

        public void OnNavigating(object sender, WebNavigatingEventArgs args)
        {
            if (args.Url.EndsWith("?EXTERNAL"))
            {
                // The browser call is not awaited, and Cancel is set right after, so the WebView
                // stays on its current page.
                Browser.OpenAsync(new Uri(args.Url.Replace("?EXTERNAL", ""), UriKind.Absolute));
                args.Cancel = true;
            }
        }

        private void OnBackClicked(object sender, EventArgs e)
        {
            // Both back buttons in the XAML call this; with no handler assigned, nothing happens.
            this.BackButtonClicked?.Invoke();
        }
    }
}
