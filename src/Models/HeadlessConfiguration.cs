/*
 * The settings kept on the device between starts; a new one holds the defaults.
 */
using System;

namespace TortaTor.Models
{
    public class HeadlessConfiguration
    {
        public string Language { get; set; } = Models.Language.English.Code;
        public bool NotificationsEnabled { get; set; }
        public TimeSpan NotificationStartTime { get; set; } = new TimeSpan(9, 0, 0);
        public TimeSpan NotificationEndTime { get; set; } = new TimeSpan(21, 0, 0);
    }
}
