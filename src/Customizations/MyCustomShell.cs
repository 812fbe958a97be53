/*
 * The Shell that AppShell derives from, the place for shell customizations of the app's own.
 */
using Xamarin.Forms;

namespace TortaTor.Customizations
{
    public class MyCustomShell : Shell
    {
    }
}
