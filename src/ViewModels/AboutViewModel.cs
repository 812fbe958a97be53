/*
 * Backs the about page: its title, and the command that opens the quick-start guide in the system
 * browser.
 */
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TortaTor.ViewModels
{
    public class AboutViewModel
    {
        public string Title { get; } = "About";

        public ICommand OpenWebCommand { get; } =
            new Command(() => Browser.OpenAsync("https://aka.ms/xamarin-quickstart"));
    }
}
