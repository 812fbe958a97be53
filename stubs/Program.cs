/*
 * Stands in for the app's platform head (the Android or iOS project): sets up the stand-in
 * platform, registers the stand-in notification centre, creates App and starts it, then prints
 * what the screen shows. Each line read from standard input is a tap or entry of the user's, after
 * which the screen is printed again.
 *
 * Options: --pointer opens the app as a tapped insight notification does; --no-notifications gives
 * a device without notifications; --answer no makes the user refuse the permission prompt (yes by
 * default); --answered says the user gave that answer at an earlier start.
 * Input lines: tab NAME, open URL, back, tap TEXT, switch on|off, start HH:MM, end HH:MM, pointer,
 * debug TEXT.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaTor;
using TortaTor.Services;
using TortaTor.Stubs;
using Xamarin.Forms;

var notificationCenter = new DeviceNotificationCenter(
    !args.Contains("--no-notifications"),
    !args.SkipWhile(arg => arg != "--answer").Skip(1).Take(1).Contains("no"),
    args.Contains("--answered"));

Platform.Init();
DependencyService.RegisterSingleton<INotificationService>(notificationCenter);
var app = new App();
app.SendStart();
var shell = (Shell)app.MainPage;
if (args.Contains("--pointer"))
{
    app.ShowPointer();
}

PrintScreen();
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Trim().Split(' ', 2);
    string argument = words.Length > 1 ? words[1] : "";
    try
    {
        switch (words[0])
        {
            case "tab":
                shell.CurrentItem.CurrentItem = shell.CurrentItem.Items.First(tab => tab.Title == argument);
                break;
            case "open":
                WebViewRenderer.Navigate(Find<WebView>(shell.CurrentPage).First(), argument);
                break;
            case "back":
                Find<ImageButton>(Shell.GetTitleView(shell.CurrentPage)).First().SendClicked();
                break;
            case "tap":
                Find<Button>(shell.CurrentPage).First(button => button.Text == argument).SendClicked();
                break;
            case "switch":
                Find<Switch>(shell.CurrentPage).First().IsToggled = argument == "on";
                break;
            case "start":
            case "end":
                Find<TimePicker>(shell.CurrentPage).ElementAt(words[0] == "start" ? 0 : 1).Time = TimeSpan.Parse(argument);
                break;
            case "pointer":
                app.ShowPointer();
                break;
            case "debug":
                app.DebugString = argument;
                break;
            case "":
                continue;
            default:
                Console.WriteLine($"unknown input: {line}");
                continue;
        }
    }
    catch (Exception exception)
    {
        Console.WriteLine($"{exception.GetType().Name}: {exception.Message}");
    }

    PrintScreen();
}

// The visible views below an element, in the order of its logical children.
static IEnumerable<T> Find<T>(Element element) where T : Element
{
    if (element is VisualElement visual && !visual.IsVisible)
    {
        yield break;
    }

    if (element is T found)
    {
        yield return found;
    }

    foreach (Element child in ((IElementController)element).LogicalChildren)
    {
        foreach (T descendant in Find<T>(child))
        {
            yield return descendant;
        }
    }
}

void PrintScreen()
{
    Console.WriteLine($"== {shell.Title}");
    if (shell.CurrentItem is TabBar tabBar)
    {
        Console.WriteLine("tabs: " + string.Join(" ", tabBar.Items.Select(tab => tab == tabBar.CurrentItem ? $"[{tab.Title}]" : tab.Title)));
    }

    Page page = shell.CurrentPage;
    foreach (View view in Find<View>(Shell.GetTitleView(page)).Concat(Find<View>(page)))
    {
        switch (view)
        {
            case Label label:
                Console.WriteLine($"  {label.Text}");
                break;
            case Button button:
                Console.WriteLine($"  [{button.Text}]");
                break;
            case ImageButton _:
                Console.WriteLine("  [<- back]");
                break;
            case Switch toggle:
                Console.WriteLine($"  switch: {(toggle.IsToggled ? "on" : "off")}");
                break;
            case TimePicker picker:
                Console.WriteLine($"  time: {picker.Time:hh\\:mm}");
                break;
            case WebView webView:
                Console.WriteLine($"  web: {((UrlWebViewSource)webView.Source).Url}");
                break;
        }
    }

    foreach (var notification in notificationCenter.Pending)
    {
        Console.WriteLine($"pending: {notification.Due:yyyy-MM-dd HH:mm} {notification.Title}: {notification.Message}");
    }

    if (notificationCenter.SettingsOpened)
    {
        Console.WriteLine("the system settings are open");
    }
}
