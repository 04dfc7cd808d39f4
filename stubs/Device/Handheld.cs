// Stand-in for the handheld scanner and its Xamarin.Forms platform (no Xamarin.Forms platform can
// be had here). It does the platform's part and no more: one main thread with its own
// SynchronizationContext, the app's properties kept in a file in the device's data folder, pages
// told when they appear and disappear, alerts and action sheets shown, and the top page drawn as
// text with its controls numbered for the user's taps and typing.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Switch = Xamarin.Forms.Switch;

namespace MobileScanner.Device
{
    /// <summary>The handheld's one main thread: a loop with its own SynchronizationContext.</summary>
    public class MainLoop : SynchronizationContext, IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        readonly BlockingCollection<(SendOrPostCallback, object)> queue = new BlockingCollection<(SendOrPostCallback, object)>();
        readonly Thread thread;
        // Marks the app's ExecutionContext, which flows from here to the thread pool work it starts.
        readonly AsyncLocal<MainLoop> app;
        int working, elsewhere, requests;
        long lastWork = Stopwatch.GetTimestamp();
        /// <summary>
        /// An exception thrown by a queued callback is passed to Crashed and the loop goes on to
        /// the next item, whereas on Android an unhandled exception on the main thread ends the
        /// app.
        /// </summary>
        public Action<Exception> Crashed = ex => Console.WriteLine("!! " + ex);

        public MainLoop()
        {
            DiagnosticListener.AllListeners.Subscribe(this);
            // Counts the other threads running the app's work (a reply read and parsed on the thread pool).
            app = new AsyncLocal<MainLoop>(change =>
            {
                if (!change.ThreadContextChanged || IsMainThread) return;
                if (change.CurrentValue != null) Interlocked.Increment(ref elsewhere);
                else { lastWork = Stopwatch.GetTimestamp(); Interlocked.Decrement(ref elsewhere); }
            });
            thread = new Thread(() =>
            {
                SetSynchronizationContext(this);
                app.Value = this;
                foreach (var (callback, state) in queue.GetConsumingEnumerable())
                {
                    Interlocked.Increment(ref working);
                    try { callback(state); }
                    catch (Exception ex) { Crashed(ex); }
                    finally { lastWork = Stopwatch.GetTimestamp(); Interlocked.Decrement(ref working); }
                }
            }) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public bool IsMainThread => Thread.CurrentThread == thread;

        public override void Post(SendOrPostCallback d, object state) => queue.Add((d, state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsMainThread) d(state);
            else Invoke(() => d(state));
        }

        /// <summary>Runs the action on the main thread and waits for it.</summary>
        public void Invoke(Action action)
        {
            var done = new TaskCompletionSource<bool>();
            Post(_ => { try { action(); done.SetResult(true); } catch (Exception ex) { done.SetException(ex); } }, null);
            done.Task.GetAwaiter().GetResult();
        }

        /// <summary>Waits until the app has stopped reacting: nothing queued or running here or on another thread, no HTTP request out, for a short while.</summary>
        public void WaitIdle(int quietMs = 300, int timeoutMs = 30000)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < timeoutMs)
            {
                Thread.Sleep(20);
                if (queue.Count == 0 && working == 0 && elsewhere == 0 && requests == 0 && ThreadPool.PendingWorkItemCount == 0 && Stopwatch.GetElapsedTime(lastWork).TotalMilliseconds > quietMs)
                    return;
            }
        }

        // HTTP requests in flight, counted from the runtime's own diagnostic events.
        public void OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener")
                listener.Subscribe(this, (name, _, _) => name.StartsWith("System.Net.Http.HttpRequestOut"));
        }

        public void OnNext(KeyValuePair<string, object> e)
        {
            if (e.Key.EndsWith(".Start")) Interlocked.Increment(ref requests);
            else if (e.Key.EndsWith(".Stop")) Interlocked.Decrement(ref requests);
        }

        public void OnCompleted() { }
        public void OnError(Exception error) { }
    }

    public class DevicePlatform : IPlatformServices
    {
        /// <summary>The device's data folder: MobileScanner under the user's local application data folder.</summary>
        public static string DataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MobileScanner");

        public readonly MainLoop Loop;
        public DevicePlatform(MainLoop loop) { Loop = loop; }

        /// <summary>
        /// This ticker never starts a timer and so never sends a frame, so an animation, which
        /// Android would step on each frame, does not advance or finish here.
        /// </summary>
        class NoTicker : Ticker
        {
            protected override void DisableTimer() { }
            protected override void EnableTimer() { }
        }

        public bool IsInvokeRequired => !Loop.IsMainThread;
        public string RuntimePlatform => Xamarin.Forms.Device.Android;
        /// <summary>
        /// Always the light theme, whereas the Android platform follows the device's theme setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public void BeginInvokeOnMainThread(Action action) => Loop.Post(_ => action(), null);
        public Ticker CreateTicker() => new NoTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(input)));
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch { NamedSize.Micro => 10, NamedSize.Small => 12, NamedSize.Medium => 16, NamedSize.Large => 20, _ => 14 };
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new System.Net.Http.HttpClient().GetStreamAsync(uri, cancellationToken);
        /// <summary>
        /// Throws, where the Android platform gives the app's isolated storage.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        /// <summary>
        /// Does nothing, where Android would open the URI in another app.
        /// </summary>
        public void OpenUriAction(Uri uri) { }
        public void QuitApplication() { }
        /// <summary>
        /// Every native view measures as 0 by 0, where Android measures the native control, so any
        /// size that comes from native measurement is zero here.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Loop.Post(__ => { if (!callback()) timer.Dispose(); else timer.Change(interval, Timeout.InfiniteTimeSpan); }, null), null, interval, Timeout.InfiniteTimeSpan);
        }

        /// <summary>Makes this platform the one Xamarin.Forms runs on.</summary>
        public static DevicePlatform Init(MainLoop loop)
        {
            var platform = new DevicePlatform(loop);
            Xamarin.Forms.Device.PlatformServices = platform;
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            DependencyService.Register<IDeserializer, PropertiesFile>();
            return platform;
        }
    }

    public class SystemResources : ISystemResourcesProvider
    {
        /// <summary>
        /// An empty dictionary, where Android supplies the device styles, so lookups of the
        /// Device.Styles keys find nothing here.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>Keeps Application.Current.Properties in properties.json in the device's data folder.</summary>
    public class PropertiesFile : IDeserializer
    {
        static string FilePath => Path.Combine(DevicePlatform.DataFolder, "properties.json");

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            IDictionary<string, object> properties = new Dictionary<string, object>();
            if (File.Exists(FilePath))
                foreach (var pair in JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)))
                    properties[pair.Key] = pair.Value;
            return Task.FromResult(properties);
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            Directory.CreateDirectory(DevicePlatform.DataFolder);
            // Each value is stored as its ToString() text and read back as a string (a stored true
            // comes back as "True"), unlike Xamarin.Forms, which keeps each property's type.
            File.WriteAllText(FilePath, JsonSerializer.Serialize(properties.ToDictionary(p => p.Key, p => p.Value?.ToString())));
            return Task.CompletedTask;
        }
    }

    /// <summary>The handheld: starts the app as the platform does, draws its top page and takes the user's commands.</summary>
    public class Handheld
    {
        public const string Help = "commands: tap N | type N text | enter N [text] | pick N item | toggle N | back | camera [file] | quit   (N: a number on the screen, or a control's text)";

        public readonly MainLoop Loop = new MainLoop();
        public Application App;
        AlertArguments alert;
        ActionSheetArguments sheet;
        readonly List<(string label, object target)> controls = new List<(string, object)>();
        static readonly PropertyInfo platformEnabled = typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>Starts the app (made by <paramref name="create"/>) on the main thread as the platform would.</summary>
        public Handheld Start(Func<Application> create)
        {
            DevicePlatform.Init(Loop);
            Loop.Invoke(() =>
            {
                MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (_, args) => alert = args);
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (_, args) => sheet = args);
                App = create();
                App.ModalPushed += (_, e) => Shown(Below(e.Modal), e.Modal);
                App.ModalPopped += (_, e) => Shown(e.Modal, Top());
                if (App.MainPage is NavigationPage navigation)
                {
                    navigation.Pushed += (_, e) => Shown(navigation.Navigation.NavigationStack.Reverse().Skip(1).FirstOrDefault(), e.Page);
                    navigation.Popped += (_, e) => Shown(e.Page, navigation.CurrentPage);
                    navigation.PoppedToRoot += (_, e) => Shown(null, navigation.CurrentPage);
                }
                App.SendStart();
                Shown(null, Top());
            });
            Loop.WaitIdle();
            return this;
        }

        void Shown(Page leaving, Page showing)
        {
            if (leaving != null) leaving.SendDisappearing();
            if (showing == null) return;
            // On Android the renderers mark each element they draw as platform-enabled; here only
            // the page being shown, and a navigation page's current page, are marked.
            platformEnabled.SetValue(showing, true);
            if (showing is NavigationPage navigation) platformEnabled.SetValue(navigation.CurrentPage, true);
            showing.SendAppearing();
        }

        Page Below(Page modal)
        {
            var stack = App.MainPage.Navigation.ModalStack;
            var index = stack.ToList().IndexOf(modal);
            return index > 0 ? stack[index - 1] : Current(App.MainPage);
        }

        static Page Current(Page page) => page is NavigationPage navigation ? navigation.CurrentPage : page;

        /// <summary>The page on top: the last modal, else the navigation stack's current page.</summary>
        public Page Top() => App.MainPage.Navigation.ModalStack.LastOrDefault() ?? Current(App.MainPage);

        /// <summary>Runs one command from the user, waits until the app has reacted, and returns the screen.</summary>
        public string Do(string command)
        {
            var words = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            var verb = words.Length > 0 ? words[0].ToLowerInvariant() : "";
            var rest = words.Length > 1 ? words[1] : "";
            string target = rest, text = "";
            if (rest.Contains(": ")) (target, text) = (rest.Substring(0, rest.IndexOf(": ")), rest.Substring(rest.IndexOf(": ") + 2));
            else if (verb != "tap" && verb != "toggle" && rest.Contains(' ')) (target, text) = (rest.Substring(0, rest.IndexOf(' ')), rest.Substring(rest.IndexOf(' ') + 1));

            if (verb == "camera")
                Environment.SetEnvironmentVariable("SCANNER_CAMERA_IMAGE", rest == "" ? null : Path.GetFullPath(rest));
            else if (verb == "back")
                Loop.Invoke(() =>
                {
                    var top = App.MainPage.Navigation.ModalStack.LastOrDefault() ?? App.MainPage;
                    // When no page handles back and no modal is open, nothing happens, where
                    // Android would close the app's activity.
                    if (!top.SendBackButtonPressed() && App.MainPage.Navigation.ModalStack.Count > 0)
                        _ = App.MainPage.Navigation.PopModalAsync();
                });
            else if (verb != "")
            {
                var control = Find(target);
                Loop.Invoke(() => Act(verb, control, text));
            }
            Loop.WaitIdle();
            return Screen();
        }

        object Find(string target)
        {
            var screen = Screen();
            if (int.TryParse(target, out var number) && number >= 1 && number <= controls.Count)
                return controls[number - 1].target;
            var parts = target.Split('#');
            var nth = parts.Length > 1 && int.TryParse(parts[1], out var n) ? n : 1;
            var found = controls.Where(c => string.Equals(c.label, parts[0].Trim(), StringComparison.OrdinalIgnoreCase)).Skip(nth - 1).FirstOrDefault();
            return found.target ?? throw new ArgumentException($"No control {target} on the screen:\n{screen}");
        }

        void Act(string verb, object control, string text)
        {
            switch (control)
            {
                case string answer when alert != null:
                    var args = alert;
                    alert = null;
                    args.SetResult(answer == args.Accept);
                    break;
                case string answer when sheet != null:
                    var sheetArgs = sheet;
                    sheet = null;
                    sheetArgs.SetResult(answer);
                    break;
                case Button button when verb == "tap":
                    if (!button.IsEnabled) throw new InvalidOperationException(button.Text + " is not enabled.");
                    ((IButtonController)button).SendClicked();
                    break;
                case MenuItem item when verb == "tap":
                    ((IMenuItemController)item).Activate();
                    break;
                case Entry entry when verb == "type" || verb == "enter":
                    if (!entry.IsEnabled) throw new InvalidOperationException("The entry is not enabled.");
                    if (verb == "type" || text != "") entry.Text = text;
                    if (verb == "enter") ((IEntryController)entry).SendCompleted();
                    break;
                case Picker picker when verb == "pick":
                    picker.SelectedIndex = int.TryParse(text, out var index) ? index - 1 : picker.Items.IndexOf(text);
                    break;
                case Switch toggle when verb == "toggle":
                    toggle.IsToggled = !toggle.IsToggled;
                    break;
                default:
                    throw new ArgumentException($"Cannot {verb} that.");
            }
        }

        /// <summary>The top page as text, its controls numbered; an open alert or action sheet instead of the page.</summary>
        public string Screen()
        {
            var screen = new StringBuilder();
            controls.Clear();
            Loop.Invoke(() =>
            {
                if (alert != null)
                {
                    screen.AppendLine($"** {alert.Title} **").AppendLine(alert.Message);
                    foreach (var answer in new[] { alert.Accept, alert.Cancel }.Where(a => a != null))
                        screen.Append(' ').AppendLine(Number(answer, answer));
                    return;
                }
                if (sheet != null)
                {
                    screen.AppendLine($"** {sheet.Title} **");
                    foreach (var answer in new[] { sheet.Destruction }.Concat(sheet.Buttons).Append(sheet.Cancel).Where(a => a != null))
                        screen.Append(' ').AppendLine(Number(answer, answer));
                    return;
                }
                var page = Top();
                screen.AppendLine($"== {page.Title} ==");
                Draw(page, screen, "");
            });
            return screen.ToString();
        }

        string Number(string label, object target)
        {
            controls.Add((label?.Trim(), target));
            return $"[{controls.Count}] {label?.Trim()}";
        }

        void Draw(Element element, StringBuilder screen, string indent)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                return;
            switch (element)
            {
                case Label label when !string.IsNullOrEmpty(label.Text):
                    screen.Append(indent).AppendLine(label.Text.Replace("\n", "\n" + indent));
                    return;
                case Button button:
                    screen.Append(indent).AppendLine(Number(button.Text, button) + (button.IsEnabled ? "" : " (disabled)"));
                    return;
                case Entry entry:
                    screen.Append(indent).AppendLine(Number(entry.Placeholder ?? "", entry) + $": \"{(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}\"" + (entry.IsEnabled ? "" : " (disabled)"));
                    return;
                case Switch toggle:
                    screen.Append(indent).AppendLine(Number("switch", toggle) + (toggle.IsToggled ? ": on" : ": off"));
                    return;
                case Picker picker:
                    screen.Append(indent).AppendLine(Number(picker.Title, picker) + $" ({string.Join(" | ", picker.Items)}): {(picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : "none")}" + (picker.IsEnabled ? "" : " (disabled)"));
                    return;
                case ListView list:
                    var rows = (TemplatedItemsList<ItemsView<Cell>, Cell>)((ITemplatedItemsView<Cell>)list).TemplatedItems;
                    for (int i = 0; i < rows.Count; i++)
                    {
                        var cell = rows[i];
                        screen.Append(indent).AppendLine("- row " + (i + 1));
                        foreach (var action in cell.ContextActions)
                            screen.Append(indent).AppendLine("  " + Number(action.Text, action) + " (context action)");
                        if (cell is ViewCell viewCell)
                            Draw(viewCell.View, screen, indent + "  ");
                    }
                    return;
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
                Draw(child, screen, indent);
        }
    }
}
