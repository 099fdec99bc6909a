using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using StandIn;
using VeldeZo;
using VeldeZo.Views;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AppTests
{
    /// <summary>
    /// Runs each test on the phone's main thread, the app freshly installed (an empty personal
    /// folder) and started from its icon, its server the stand-in on loopback; taps are what the
    /// platform does when the user touches a view.
    /// </summary>
    static class Phone
    {
        public static readonly Server StandInServer = Server.Start(0);
        public const string Account = "EAAB-test-account";
        static int _logStart;

        public static App RunningApp => (App)Application.Current;

        /// <summary>The top modal page, else the current page of the menu's section.</summary>
        public static Page Top => RunningApp.MainPage.Navigation.ModalStack.LastOrDefault() ?? ((NavigationPage)((MasterDetailPage)RunningApp.MainPage).Detail).CurrentPage;

        /// <summary>Starts the app and, unless its server is given, waits for the home page's listings.</summary>
        public static async Task Run(Func<Task> test, string apiUrl = null)
        {
            Environment.SetEnvironmentVariable("API_URL", apiUrl ?? StandInServer.Url + "/api");
            Environment.SetEnvironmentVariable("GRAPH_URL", StandInServer.Url);
            Environment.SetEnvironmentVariable("FACEBOOK_TOKEN", Account);
            Environment.SetEnvironmentVariable("PHONE_NUMBER", "55551234");
            DeviceUser.Reset();
            MainLooper.Instance.Crash = null;
            _logStart = DeviceLog.Lines.Length;
            var done = new TaskCompletionSource();
            MainLooper.Instance.Post(async _ =>
            {
                try
                {
                    Launcher.Tap(typeof(App).Assembly, Directory.CreateTempSubdirectory().FullName);
                    if (apiUrl == null)
                        await Until(() => RunningApp.Properties.ContainsKey("Tkn") && Top is pagemenu home && home.Find<ListView>("TopTCItemsView").ItemsSource != null, "home loaded");
                    await test();
                    done.SetResult();
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            }, null);
            Assert.Same(done.Task, await Task.WhenAny(done.Task, Task.Delay(60000)));
            await done.Task;
            await Task.Delay(500);
            Assert.True(MainLooper.Instance.Crash == null, MainLooper.Instance.Crash?.ToString());
        }

        public static async Task Until(Func<bool> condition, string what)
        {
            for (int i = 0; i < 500 && !condition(); i++)
                await Task.Delay(20);
            Assert.True(condition(), $"never seen: {what}\n{string.Join("\n", Log.TakeLast(8))}");
        }

        public static async Task<T> Shown<T>() where T : Page
        {
            await Until(() => Top is T, typeof(T).Name);
            return (T)Top;
        }

        public static string[] Log => DeviceLog.Lines.Skip(_logStart).ToArray();

        public static Task Logged(string line) => Until(() => Log.Contains(line), line);

        /// <summary>Answers the open dialog that shows the text.</summary>
        public static async Task Answer(string text, string button)
        {
            await Until(() => DeviceUser.OpenDialog?.Contains(text) == true, text);
            DeviceUser.Answer(button);
        }

        public static T Find<T>(this Element page, string name) => page.FindByName<T>(name);

        public static void Tap(View view)
        {
            if (view is Button button)
                button.SendClicked();
            else
                view.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view);
        }

        public static void Tap(ListView list, int row) => list.NotifyRowTapped(row, null);

        public static void Tap(ToolbarItem item) => ((IMenuItemController)item).Activate();

        public static void OpenSection(string section)
        {
            var menu = (ListView)((ContentPage)((MasterDetailPage)RunningApp.MainPage).Master).Content;
            Tap(menu, menu.ItemsSource.Cast<string>().ToList().IndexOf(section));
        }

        /// <summary>Signs in from Perfil with the Facebook button, as the user does.</summary>
        public static async Task<profile> SignIn()
        {
            OpenSection("Perfil");
            var page = await Shown<profile>();
            TapFacebookLogin(page);
            await Until(() => !page.Find<Button>("btnFbLogin").IsVisible, "signed in");
            return page;
        }

        /// <summary>Taps the native button that the Facebook button's renderer made.</summary>
        public static void TapFacebookLogin(profile page)
        {
            var renderer = Xamarin.Forms.Platform.Android.Platform.GetRenderer(page.Find<Button>("btnFbLogin"));
            ((Xamarin.Forms.Platform.Android.ButtonRenderer)renderer).Control.PerformClick();
        }
    }
}
