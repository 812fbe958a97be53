/*
 * Hosts a WebView that loads the home URL at construction, on every appearance and whenever
 * HomePageUrl is set. Navigation events and back taps recompute the header back button's
 * visibility, and HeaderTitle passes through to the bound view model.
 */
using TortaTor.ViewModels;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BrowserBasedPage : ContentPage
    {
        private string _homePageUrl = "https://home.example";
        private readonly BrowserViewModel _browserViewModel = new BrowserViewModel();

        public BrowserBasedPage()
        {
            InitializeComponent();
            BindingContext = _browserViewModel;

            // The string converts implicitly to a UrlWebViewSource, which
            // HandleBackButtonVisibility casts back to read the URL.
            WebBrowser.Source = HomePageUrl;
            HandleBackButtonVisibility();
        }

        public string HomePageUrl
        {
            get => _homePageUrl;
            set
            {
                _homePageUrl = value;
                WebBrowser.Source = _homePageUrl;
            }
        }

        public string HeaderTitle
        { 
            get => _browserViewModel.HeaderTitle;
            set => _browserViewModel.HeaderTitle = value;
        }

        public void ToHome()
        {
            WebBrowser.Source = HomePageUrl;
        }

        /// <summary>
        /// Resets to home each time, so returning to the page discards the previous browsing
        /// position.
        /// </summary>
        protected override void OnAppearing()
        {
            WebBrowser.Source = HomePageUrl;
            HandleBackButtonVisibility();
            base.OnAppearing();
        }

        void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            HandleBackButtonVisibility();
        }

        void OnBackClicked(object sender, EventArgs e)
        {
            WebBrowser.GoBack();
            HandleBackButtonVisibility();
        }

        void HandleBackButtonVisibility()
        {
            // Exact, case-sensitive string comparison against HomePageUrl.
            BackButton.IsVisible = ((UrlWebViewSource)WebBrowser.Source).Url != HomePageUrl;
        }

        public void OnNavigating(object sender, WebNavigatingEventArgs args)
        {
            if (args.Url.EndsWith("?EXTERNAL"))
            {
                Browser.OpenAsync(new Uri(args.Url.Replace("?EXTERNAL", ""), UriKind.Absolute));
                args.Cancel = true;
            }
        }
    }
}
