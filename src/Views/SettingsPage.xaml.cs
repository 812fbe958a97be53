/*
 * Code-behind that links the settings page's notification switch and view model to the
 * notification service and the on-device configuration store. On construction it loads the saved
 * configuration into the view model, forces notifications off when the service is unavailable or
 * not authorized, and only then subscribes to switch toggles and view-model property changes.
 * Toggles pass through the service's authorization state before reaching the view model.
 * View-model changes to the notification fields rebuild or clear the scheduled insight
 * notifications and save the whole configuration. A language change only saves.
 */
using System;
using System.Threading.Tasks;
using TortaTor.Models;
using TortaTor.Services;
using TortaTor.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentPage
    {
        private readonly INotificationService _notificationService;
        private readonly IConfigurationStore _configurationStore;
        private readonly SettingsViewModel _viewModel;

        /// <summary>
        /// Wraps the named switch so handlers can read or set its state by name; setting it raises
        /// the switch's Toggled event when the value changes.
        /// </summary>
        private bool Switch
        {
            get => NotificationSwitch.IsToggled;
            set => NotificationSwitch.IsToggled = value;
        }

        public SettingsPage()
        {
            InitializeComponent();

            _notificationService = DependencyService.Get<INotificationService>();
            _configurationStore = DependencyService.Get<IConfigurationStore>();
            // The view model is the one created by the page's XAML binding context.
            _viewModel = BindingContext as SettingsViewModel;

            InitializeModel();
        }

        protected override void OnAppearing()
        {
            RefreshDeviceAndUserSettingsInViewModel();
        }

        private async Task InitializeModel()
        {
            HeadlessConfiguration configuration = await _configurationStore.LoadAsync();
            _viewModel.SetLanguageByCode(configuration.Language);
            _viewModel.NotificationsEnabled = configuration.NotificationsEnabled;
            _viewModel.NotificationStartTime = configuration.NotificationStartTime;
            _viewModel.NotificationEndTime = configuration.NotificationEndTime;
            
            RefreshDeviceAndUserSettingsInViewModel();
            // IsAuthorized is a nullable bool, so "!= true" also covers the undecided null case.
            // An undecided user therefore starts with notifications off, and any scheduled ones
            // are removed.
            if (!_notificationService.IsAvailable || _notificationService.IsAuthorized != true)
            {
                _viewModel.NotificationsEnabled = false;
                _notificationService.RemoveAllNotifications();
            }

            // Set before the Toggled handler is attached, so restoring the saved state does not
            // run the toggle logic.
            Switch = _viewModel.NotificationsEnabled;
            
            NotificationSwitch.Toggled += async (sender, args) =>
            {
                bool newState = args.Value;

                // Only an explicit false counts as a refusal here; null falls through so the
                // request below can ask the user.
                if (!_notificationService.IsAvailable || _notificationService.IsAuthorized == false)
                {
                    _viewModel.NotificationsEnabled = false;
                    Switch = false;
                    return;
                }
                
                if (newState && _notificationService.IsAuthorized == null)
                {
                    // Authorization is requested only when switching on while undecided; the
                    // result sets both the view model and the switch, and the refresh updates
                    // which controls the page shows.
                    bool isAuthorized = await _notificationService.RequestAuthorization();
                    _viewModel.NotificationsEnabled = isAuthorized;
                    Switch = isAuthorized;
                    RefreshDeviceAndUserSettingsInViewModel();
                    return;
                }
                
                _viewModel.NotificationsEnabled = args.Value;
                Switch = args.Value;
            };
        
            // Subscribed after the loaded values are assigned, so loading neither reschedules
            // notifications nor saves them back.
            _viewModel.PropertyChanged += async (sender, args) =>
            {
                bool saveSettings = false;
                switch (args.PropertyName)
                {
                    case nameof(SettingsViewModel.NotificationsEnabled):
                    case nameof(SettingsViewModel.NotificationStartTime):
                    case nameof(SettingsViewModel.NotificationEndTime):
                        // Any change to the enabled flag or either time replaces the schedule with
                        // one built from the current start and end times, or clears it when
                        // disabled. Other properties, such as the two device and user flags set on
                        // refresh, trigger no save.
                        if (_viewModel.NotificationsEnabled)
                        {
                            NotificationHelper.CreateInsightNotifications(_notificationService, _viewModel.NotificationStartTime, _viewModel.NotificationEndTime);
                        }
                        else
                        {
                            _notificationService.RemoveAllNotifications();
                        }

                        saveSettings = true;
                        break;
                    
                    case nameof(SettingsViewModel.Language):
                        saveSettings = true;
                        break;
                }

                if (saveSettings)
                {
                    await SaveSettingsToDeviceAsync();
                }
            };
        }
        
        private void DebugNotification(object sender, EventArgs e)
        {
            _notificationService?.SendNotification("The LanmeVik", "Step into the unknown!", TimeSpan.FromSeconds(6));
            _notificationService?.SendNotification("SECOND Message", "Looking good!", TimeSpan.FromSeconds(12));
        }

        private void RefreshDeviceAndUserSettingsInViewModel()
        {
            _viewModel.DeviceSupportsNotification = _notificationService.IsAvailable;
            // Null authorization is not a rejection, so the switch stays visible and can still
            // prompt for permission.
            _viewModel.NotificationsRejectedByUser = _notificationService.IsAuthorized == false;
        }

        private void OpenSystemSettings(object sender, EventArgs e)
        {
            _notificationService.OpenSettings();
        }

        private void ShowPointer(object sender, EventArgs e)
        {
            if (Shell.Current is AppShell appShell)
            {
                appShell.ShowPointer();
            }
        }

        private void RefreshByButton(object sender, EventArgs e)
        {
            RefreshDeviceAndUserSettingsInViewModel();
        }

        private async Task SaveSettingsToDeviceAsync()
        {
            // Writes a full configuration from the view model, so every saved field reflects its
            // current values, not only the one that changed.
            await _configurationStore.SaveAsync(new HeadlessConfiguration
            {
                Language = _viewModel.Language.Code,
                NotificationsEnabled = _viewModel.NotificationsEnabled,
                NotificationStartTime = _viewModel.NotificationStartTime,
                NotificationEndTime = _viewModel.NotificationEndTime
            });
        }
    }
}
