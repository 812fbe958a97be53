/*
 * Code-behind that builds the XAML-declared about page.
 */
using Xamarin.Forms;

namespace TortaTor.Views
{
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            // Creates the layout and its AboutViewModel binding context.
            InitializeComponent();
        }
    }
}
