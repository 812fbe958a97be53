/*
 * The device's local notifications. The platform head implements it and registers it with the
 * dependency service before the app is created.
 */
using System;
using System.Threading.Tasks;

namespace TortaTor.Services
{
    public interface INotificationService
    {
        /// <summary>
        /// Whether the device has notifications at all.
        /// </summary>
        bool IsAvailable { get; }

        /// <summary>
        /// The user's answer to the permission prompt; null while the user has not been asked.
        /// </summary>
        bool? IsAuthorized { get; }

        void RemoveAllNotifications();

        /// <summary>
        /// Asks the user for permission and returns the answer.
        /// </summary>
        Task<bool> RequestAuthorization();

        /// <summary>
        /// Schedules a notification to show after the delay.
        /// </summary>
        void SendNotification(string title, string message, TimeSpan delay);

        /// <summary>
        /// Opens the system settings, where the user can allow notifications.
        /// </summary>
        void OpenSettings();
    }
}
