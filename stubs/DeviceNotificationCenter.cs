/*
 * Stands in for the device's notification centre and its permission prompt. Whether the device
 * has notifications, and what the user answers when asked, are settings of the start. The user
 * is undecided until asked, unless the start says the prompt was answered before. Pending
 * notifications are kept in memory with their due times.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TortaTor.Services;

namespace TortaTor.Stubs
{
    public class DeviceNotificationCenter : INotificationService
    {
        private readonly bool _answer;

        public DeviceNotificationCenter(bool isAvailable, bool answer, bool answeredBefore)
        {
            IsAvailable = isAvailable;
            _answer = answer;
            IsAuthorized = answeredBefore ? answer : (bool?)null;
        }

        public bool IsAvailable { get; }

        public bool? IsAuthorized { get; private set; }

        public List<(string Title, string Message, DateTime Due)> Pending { get; } =
            new List<(string Title, string Message, DateTime Due)>();

        public bool SettingsOpened { get; private set; }

        public void RemoveAllNotifications() => Pending.Clear();

        public Task<bool> RequestAuthorization()
        {
            IsAuthorized = _answer;
            return Task.FromResult(_answer);
        }

        public void SendNotification(string title, string message, TimeSpan delay) =>
            Pending.Add((title, message, DateTime.Now + delay));

        public void OpenSettings() => SettingsOpened = true;
    }
}
