/*
 * Schedules the insight notifications: one a day for the next seven days, each at a random moment
 * of the daily window between the start and end times.
 */
using System;

namespace TortaTor.Services
{
    public static class NotificationHelper
    {
        private const int Days = 7;
        private static readonly Random Random = new Random();

        /// <summary>
        /// Replaces all pending notifications. An end before the start means the window runs past
        /// midnight; moments already past are skipped.
        /// </summary>
        public static void CreateInsightNotifications(INotificationService service, TimeSpan start, TimeSpan end)
        {
            service.RemoveAllNotifications();

            DateTime now = DateTime.Now;
            TimeSpan window = end >= start ? end - start : end + TimeSpan.FromDays(1) - start;
            for (int day = 0; day < Days; day++)
            {
                DateTime moment = now.Date.AddDays(day) + start + TimeSpan.FromTicks((long)(Random.NextDouble() * window.Ticks));
                if (moment > now)
                {
                    service.SendNotification("The LanmeVik", "Step into the unknown!", moment - now);
                }
            }
        }
    }
}
