/*
 * Starts the app: loads the shared XAML resources, registers ConfigurationStore with the
 * dependency service, then builds one AppShell, shows it as the main page and forwards DebugString
 * and ShowPointer to that same instance.
 */
using TortaTor.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTor
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        private readonly AppShell _appShell;

        public string DebugString
        {
            get => _appShell.DebugString;
            set => _appShell.DebugString = value;
        }

        public App()
        {
            InitializeComponent();

            // Registered before AppShell is built, so the shell's constructor can already resolve
            // the store.
            DependencyService.Register<ConfigurationStore>();

            _appShell = new AppShell();

            MainPage = _appShell;
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }

        public void ShowPointer()
        {
            _appShell.ShowPointer();
        }
    }
}
