using System;
using System.Linq;
using System.Threading.Tasks;
using TortaTor.Models;
using TortaTor.Services;
using TortaTor.Stubs;
using TortaTor.ViewModels;
using TortaTor.Views;
using Xamarin.Forms;
using Xunit;

namespace TortaTor.Tests
{
    public class SettingsTests : AppTests
    {
        private const string RefusedMessage =
            "Please enable notifications in your system settings, then click the refresh button or restart the app.";

        /// <summary>
        /// The third tab's first content, which relies on the Home, Resources, Settings order that
        /// ShellTests checks.
        /// </summary>
        private static SettingsPage SettingsOf(AppShell shell) =>
            (SettingsPage)shell.CurrentItem.Items[2].Items[0].Content;

        private static Switch SwitchOf(SettingsPage page) => page.FindByName<Switch>("NotificationSwitch");

        private static TimePicker[] TimesOf(SettingsPage page) =>
            ((Grid)page.Content).Children.OfType<TimePicker>().ToArray();

        /// <summary>
        /// Single throws unless exactly one Label or Button carries this text, and only that view's
        /// own IsVisible is read.
        /// </summary>
        private static bool Shows(SettingsPage page, string text) =>
            ((Grid)page.Content).Children.Single(view => (view as Label)?.Text == text || (view as Button)?.Text == text).IsVisible;

        /// <summary>
        /// AppTests gives each test a fresh data folder, so this reads back only what the current
        /// test's app saved.
        /// </summary>
        private static HeadlessConfiguration Saved() => new ConfigurationStore().LoadAsync().Result;

        private static bool InWindow(DateTime due, TimeSpan start, TimeSpan end)
        {
            TimeSpan day = TimeSpan.FromDays(1);
            // Shifting both values by a day minus the start and taking the remainder puts the
            // start at zero, so a window past midnight becomes one range. For 23:00 to 01:00, a
            // due time of 00:30 gives 1:30 against 2:00 and passes; 02:00 gives 3:00 and fails.
            return (due.TimeOfDay - start + day).Ticks % day.Ticks <= (end - start + day).Ticks % day.Ticks;
        }

        [Fact]
        public void SwitchingOnAsksSchedulesAWeekInTheWindowAndSavesEachChange()
        {
            var center = new DeviceNotificationCenter(true, true, false);
            SettingsPage settings = SettingsOf(Start(center));
            Assert.False(SwitchOf(settings).IsToggled);

            SwitchOf(settings).IsToggled = true;
            Assert.True(center.IsAuthorized);
            Assert.True(Saved().NotificationsEnabled);

            // The window opens a minute from now, so today's moment normally still lies ahead and
            // all seven days are scheduled.
            TimeSpan start = (DateTime.Now + TimeSpan.FromMinutes(1)).TimeOfDay;
            TimeSpan end = (DateTime.Now + TimeSpan.FromMinutes(61)).TimeOfDay;
            TimesOf(settings)[0].Time = start;
            TimesOf(settings)[1].Time = end;
            // Seven is one notification for each of the helper's seven days.
            Assert.Equal(7, center.Pending.Count);
            Assert.All(center.Pending, notification =>
            {
                Assert.Equal(("The LanmeVik", "Step into the unknown!"), (notification.Title, notification.Message));
                Assert.True(InWindow(notification.Due, start, end));
            });
            Assert.Equal((start, end), (Saved().NotificationStartTime, Saved().NotificationEndTime));

            SwitchOf(settings).IsToggled = false;
            Assert.Empty(center.Pending);
            Assert.False(Saved().NotificationsEnabled);
        }

        [Fact]
        public async Task NewStartRestoresTheSavedConfiguration()
        {
            var saved = new HeadlessConfiguration
            {
                NotificationsEnabled = true,
                NotificationStartTime = new TimeSpan(7, 30, 0),
                NotificationEndTime = new TimeSpan(8, 15, 0)
            };
            await new ConfigurationStore().SaveAsync(saved);

            SettingsPage settings = SettingsOf(Start(new DeviceNotificationCenter(true, true, true)));

            Assert.True(SwitchOf(settings).IsToggled);
            Assert.Equal(new[] { saved.NotificationStartTime, saved.NotificationEndTime }, TimesOf(settings).Select(picker => picker.Time));
        }

        [Fact]
        public async Task StartForcesNotificationsOffWithoutDeviceSupportOrAnAnswer()
        {
            await new ConfigurationStore().SaveAsync(new HeadlessConfiguration { NotificationsEnabled = true });

            // The first device has no notifications. The second has them, but its user was never
            // asked, so IsAuthorized is null. Both must start with the switch off despite the
            // saved true.
            foreach (var center in new[] { new DeviceNotificationCenter(false, true, true), new DeviceNotificationCenter(true, true, false) })
            {
                // Queued before the start, so the empty Pending below shows that the start cleared
                // it.
                center.SendNotification("earlier", "pending", TimeSpan.FromHours(1));
                SettingsPage settings = SettingsOf(Start(center));

                Assert.False(SwitchOf(settings).IsToggled);
                Assert.Empty(center.Pending);
                Assert.Equal(center.IsAvailable, SwitchOf(settings).IsVisible);
                Assert.Equal(center.IsAvailable, Shows(settings, "Enable Insight Notifications"));
                Assert.False(Shows(settings, RefusedMessage));
                Assert.False(Shows(settings, "Open settings"));
            }
        }

        [Fact]
        public void RefusingShowsTheMessageAndSettingsButtonsInsteadOfTheSwitchAndTimes()
        {
            var center = new DeviceNotificationCenter(true, false, false);
            SettingsPage settings = SettingsOf(Start(center));
            var viewModel = (SettingsViewModel)settings.BindingContext;
            bool everEnabled = false;
            // Records whether NotificationsEnabled was true at any change, which catches a brief
            // switch-on that the refusal later undoes.
            viewModel.PropertyChanged += (sender, args) => everEnabled |= viewModel.NotificationsEnabled;

            SwitchOf(settings).IsToggled = true;

            Assert.False(everEnabled);
            Assert.False(center.IsAuthorized);
            Assert.False(SwitchOf(settings).IsToggled);
            Assert.Empty(center.Pending);
            Assert.False(Saved().NotificationsEnabled);
            Assert.True(Shows(settings, RefusedMessage));
            Assert.True(Shows(settings, "Refresh"));
            Assert.False(SwitchOf(settings).IsVisible);
            Assert.All(TimesOf(settings), picker => Assert.False(picker.IsVisible));

            ((Grid)settings.Content).Children.OfType<Button>().Single(button => button.Text == "Open settings").SendClicked();
            Assert.True(center.SettingsOpened);
        }

        [Fact]
        public void InsightNotificationsReplaceThePendingOnesAndSkipMomentsAlreadyPast()
        {
            var center = new DeviceNotificationCenter(true, true, true);
            center.SendNotification("earlier", "pending", TimeSpan.FromHours(1));

            // A window of no length at midnight: today's moment has passed, the next six days' are due.
            NotificationHelper.CreateInsightNotifications(center, TimeSpan.Zero, TimeSpan.Zero);

            // Exactly days one to six, so the earlier notification queued above is gone too.
            Assert.Equal(Enumerable.Range(1, 6).Select(day => DateTime.Today.AddDays(day)), center.Pending.Select(notification => notification.Due.Date));
            // Due is a later DateTime.Now plus the delay, so it sits just after midnight rather
            // than on it.
            Assert.All(center.Pending, notification => Assert.True(notification.Due.TimeOfDay < TimeSpan.FromSeconds(1)));
        }

        [Fact]
        public void InsightWindowEndingBeforeItsStartRunsPastMidnight()
        {
            var center = new DeviceNotificationCenter(true, true, true);
            // The window is 01:00 plus a day minus 23:00, which is two hours, so each moment falls
            // between 23:00 and 01:00 the next day.
            TimeSpan start = new TimeSpan(23, 0, 0), end = new TimeSpan(1, 0, 0);

            NotificationHelper.CreateInsightNotifications(center, start, end);

            // Days one to six lie ahead whatever the hour, so at most today's moment can be
            // skipped.
            Assert.NotEmpty(center.Pending);
            Assert.All(center.Pending, notification => Assert.True(InWindow(notification.Due, start, end) && notification.Due > DateTime.Now));
        }
    }
}
