/*
 * Backs the settings page: the language, the insight notification switch and times, and what the
 * device and the user allow.
 */
using System;
using System.Linq;
using TortaTor.Models;

namespace TortaTor.ViewModels
{
    /// <summary>
    /// Each setter goes through SetProperty, so bindings hear of a change only when the new value
    /// differs; setting the same value twice raises one PropertyChanged.
    /// </summary>
    public class SettingsViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts as English, so Language is not null before SetLanguageByCode runs.
        /// </summary>
        private Language _language = Language.English;
        public Language Language
        {
            get => _language;
            set => SetProperty(ref _language, value);
        }

        private bool _notificationsEnabled;
        public bool NotificationsEnabled
        {
            get => _notificationsEnabled;
            set => SetProperty(ref _notificationsEnabled, value);
        }

        /// <summary>
        /// Starts at TimeSpan.Zero, not at the 9:00 of a new HeadlessConfiguration, and the end
        /// time below likewise starts at zero rather than at 21:00.
        /// </summary>
        private TimeSpan _notificationStartTime;
        public TimeSpan NotificationStartTime
        {
            get => _notificationStartTime;
            set => SetProperty(ref _notificationStartTime, value);
        }

        private TimeSpan _notificationEndTime;
        public TimeSpan NotificationEndTime
        {
            get => _notificationEndTime;
            set => SetProperty(ref _notificationEndTime, value);
        }

        private bool _deviceSupportsNotification;
        public bool DeviceSupportsNotification
        {
            get => _deviceSupportsNotification;
            set => SetProperty(ref _deviceSupportsNotification, value);
        }

        private bool _notificationsRejectedByUser;
        public bool NotificationsRejectedByUser
        {
            get => _notificationsRejectedByUser;
            set => SetProperty(ref _notificationsRejectedByUser, value);
        }

        /// <summary>
        /// Picks the known language with this code, English when none has it.
        /// </summary>
        public void SetLanguageByCode(string code)
        {
            // Known holds English only, so every code ends at English: "en" matches it, and any
            // other code, or null, finds no match and falls back through ??.
            Language = Language.Known.FirstOrDefault(language => language.Code == code) ?? Language.English;
        }
    }
}
