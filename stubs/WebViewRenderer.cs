/*
 * Stands in for the platform's WebView renderer: follows a link the way a renderer reports it
 * (Navigating, which may cancel it, then the new Source and Navigated), and answers GoBack from
 * the history of the links it followed.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace TortaTor.Stubs
{
    public static class WebViewRenderer
    {
        private static readonly ConditionalWeakTable<WebView, Stack<string>> Histories =
            new ConditionalWeakTable<WebView, Stack<string>>();

        public static void Navigate(WebView webView, string url)
        {
            Stack<string> history = Histories.GetValue(webView, Attach);
            var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, webView.Source, url);
            ((IWebViewController)webView).SendNavigating(navigating);
            if (navigating.Cancel)
            {
                return;
            }

            history.Push(((UrlWebViewSource)webView.Source).Url);
            Load(webView, url, WebNavigationEvent.NewPage);
        }

        private static Stack<string> Attach(WebView webView)
        {
            var history = new Stack<string>();
            ((IWebViewController)webView).GoBackRequested += (sender, args) =>
            {
                if (history.Count > 0)
                {
                    Load(webView, history.Pop(), WebNavigationEvent.Back);
                }
            };
            return history;
        }

        private static void Load(WebView webView, string url, WebNavigationEvent navigationEvent)
        {
            var source = new UrlWebViewSource { Url = url };
            ((IElementController)webView).SetValueFromRenderer(WebView.SourceProperty, source);
            ((IWebViewController)webView).SendNavigated(
                new WebNavigatedEventArgs(navigationEvent, source, url, WebNavigationResult.Success));
        }
    }
}
