// The stand-in phone: starts the platform (Platform.cs), runs the app on a main loop pumped by the
// calling thread (MainLoop.cs), shows the current page as text (Screen.cs), does what a person
// does with a finger (tap, type, pick, back, network switch) and answers dialogs. Program.cs is a
// thin console loop over this class; tests drive it directly, one test at a time.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using garbeRex.Thyroid.DependencyServices;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace StandInPhone
{
    /// <summary>
    /// The phone. Every public action runs on the calling thread, which is the phone's main thread
    /// for that call, and returns once the app is idle (or a time cap passes); nothing blocks on
    /// app tasks. Not thread-safe: drive one phone from one test at a time.
    /// </summary>
    public sealed class Phone
    {
        private static readonly object s_gate = new object();
        private static readonly object s_subscriber = new object();
        private static readonly ConcurrentQueue<object> s_dialogs = new ConcurrentQueue<object>();
        private static MainLoop s_loop;
        private static PhoneTicker s_ticker;
        private static HttpWatch s_http;
        private static Phone s_active;

        private readonly Func<Application> _createApp;
        private readonly List<string> _alerts = new List<string>();
        private readonly Queue<string> _answers = new Queue<string>();
        private readonly List<Exception> _errors = new List<Exception>();
        private readonly HashSet<NavigationPage> _hooked = new HashSet<NavigationPage>();
        private readonly Dictionary<object, DateTime> _lastTaps = new Dictionary<object, DateTime>();
        private Page _leavingMainPage;

        /// <param name="output">Where the phone's own lines go (alerts, printer, dialer...); default the console.</param>
        /// <param name="createApp">The app to start; default <c>new garbeRex.Thyroid.App()</c>.</param>
        public Phone(TextWriter output = null, Func<Application> createApp = null)
        {
            Output = output ?? Console.Out;
            _createApp = createApp ?? (() => new garbeRex.Thyroid.App());
        }

        public TextWriter Output { get; set; }

        /// <summary>The longest one action may keep the app running before the phone gives up waiting.</summary>
        public TimeSpan IdleCap { get; set; } = TimeSpan.FromSeconds(30);

        /// <summary>How long the screen must stay the same, with work still pending, to count as idle
        /// (e.g. an endless animation, or the app waiting for the network).</summary>
        public TimeSpan StallQuiet { get; set; } = TimeSpan.FromSeconds(3);

        /// <summary>Quiet time (no callback, no queued thread-pool work, no busy CPU) that ends an action.</summary>
        public TimeSpan SettleQuiet { get; set; } = TimeSpan.FromMilliseconds(100);

        /// <summary>
        /// A person's pace: the same command is not tapped again sooner than this (the app's
        /// AsyncTapCommand drops a tap within 1 s of the last); the phone waits, running the app.
        /// </summary>
        public TimeSpan SameCommandTapInterval { get; set; } = TimeSpan.FromMilliseconds(1100);

        /// <summary>Says, twice a second while running, what keeps the app from being idle (env GARBEREX_PHONE_DEBUG=1).</summary>
        public bool Debug { get; set; } = Environment.GetEnvironmentVariable("GARBEREX_PHONE_DEBUG") == "1";

        /// <summary>When the app throws on the main thread (a crash on a phone), the action throws.</summary>
        public bool ThrowOnAppError { get; set; } = true;

        /// <summary>
        /// Asks a person to answer a dialog (given the prompt, returns the answer; null dismisses).
        /// When null (tests), answers come from <see cref="AnswerNextAlert"/>, and a dialog with none
        /// waiting throws.
        /// </summary>
        public Func<string, string> AskUser { get; set; }

        public Application App { get; private set; }

        /// <summary>Raised after a page appears on the screen (the console prints the screen then).</summary>
        public event Action<Page> PageShown;

        /// <summary>Every alert shown since Start: "Title: Message [buttons]".</summary>
        public IReadOnlyList<string> Alerts => _alerts;

        /// <summary>What the app threw on the main thread since Start.</summary>
        public IReadOnlyList<Exception> Errors => _errors;

        /// <summary>The page on screen: the top modal if any, else the main page, through its navigation stack.</summary>
        public Page CurrentPage => Shown().LastOrDefault();

        /// <summary>The screen as text, rendered now.</summary>
        public string Screen
        {
            get
            {
                var page = CurrentPage;
                return ScreenText.Format(page, ScreenText.Render(page));
            }
        }

        /// <summary>The screen's lines, rendered now.</summary>
        public IReadOnlyList<ScreenItem> Items => ScreenText.Render(CurrentPage);

        /// <summary>Writes a line to the running phone's output (the device stand-ins use it).</summary>
        public static void Say(string line) => (s_active?.Output ?? Console.Out).WriteLine(line);

        // ------------------------------------------------------------------ start

        /// <summary>
        /// Starts the platform (once per process) and a new app on the data folder named by
        /// GARBEREX_DATA_DIR now, with the network on or off, and runs until idle.
        /// </summary>
        public void Start(bool online = true)
        {
            InitPlatform();
            var previous = s_active;
            // A new main loop for each app: what the previous app still awaits was captured by
            // the old loop, which nobody pumps again, as if its process had been killed.
            var loop = new MainLoop { MainThreadId = Environment.CurrentManagedThreadId };
            loop.OnError = exception => s_active?.Crashed(exception);
            s_loop = loop;
            Xamarin.Essentials.Platform.Init(loop);
            using (EnterMain())
            {
                previous?.StopApp();
                s_active = this;
                s_ticker.FinishAll();
                loop.Clear();
                while (s_dialogs.TryDequeue(out _)) { }
                _alerts.Clear();
                _errors.Clear();
                _hooked.Clear();
                _lastTaps.Clear();
                Connectivity.SetNetworkAccess(online ? NetworkAccess.Internet : NetworkAccess.None);

                var app = _createApp();
                App = app;
                app.PropertyChanging += OnAppPropertyChanging;
                app.PropertyChanged += OnAppPropertyChanged;
                app.ModalPushed += OnModalPushed;
                app.ModalPopped += OnModalPopped;
                Hook(app.MainPage);
                Show(null, app.MainPage);
                loop.Post(_ => app.SendStart(), null);
            }
            RunUntilIdle();
        }

        /// <summary>
        /// Ends the app before another starts: the phone lets go of it and its pages leave it
        /// (their Parent becomes null, as Forms does when a page is removed), so page code that
        /// stops work when removed (e.g. the start page's endless animation) stops.
        /// </summary>
        private void StopApp()
        {
            var app = App;
            if (app == null) return;
            app.PropertyChanging -= OnAppPropertyChanging;
            app.PropertyChanged -= OnAppPropertyChanged;
            app.ModalPushed -= OnModalPushed;
            app.ModalPopped -= OnModalPopped;
            try
            {
                app.MainPage = new ContentPage();
            }
            catch (Exception exception)
            {
                Say($"[phone] stopping the previous app: {exception.GetType().Name}: {exception.Message}");
            }
        }

        private static void InitPlatform()
        {
            lock (s_gate)
            {
                if (s_ticker != null) return;
                s_ticker = new PhoneTicker();
                s_http = new HttpWatch();
                Device.PlatformServices = new PhonePlatformServices(() => s_loop, s_ticker);
                Device.Info = new PhoneDeviceInfo();
                Device.SetIdiom(TargetIdiom.Phone);
                Device.SetFlags(Array.Empty<string>());
                Ticker.SetDefault(s_ticker);
                DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
                DependencyService.Register<IDeserializer, PropertiesStore>();
                DependencyService.Register<IPrintService, PhonePrintService>();
                MessagingCenter.Subscribe<Page, AlertArguments>(s_subscriber, Page.AlertSignalName, (page, arguments) => Dialog(arguments));
            }
        }

        private static void Dialog(object arguments)
        {
            s_dialogs.Enqueue(arguments);
            s_loop?.Post(_ => { }, null);
        }

        private void Crashed(Exception exception)
        {
            _errors.Add(exception);
            Say($"[crash] {exception.GetType().Name}: {exception.Message}");
        }

        // ------------------------------------------------------------------ finger

        /// <summary>Taps element N: a button, a list row, a check box, switch or radio button, anything with a tap gesture.</summary>
        public void Tap(int index)
        {
            var item = Item(index);
            var command = CommandOf(item.Element);
            if (command != null && _lastTaps.TryGetValue(command, out var last))
            {
                var wait = last + SameCommandTapInterval - DateTime.UtcNow;
                if (wait > TimeSpan.Zero) RunFor(wait);
                item = Item(index);
            }
            using (EnterMain()) Activate(item);
            if (command != null) _lastTaps[command] = DateTime.UtcNow;
            RunUntilIdle();
        }

        private static object CommandOf(BindableObject element)
        {
            switch (element)
            {
                case Button button: return button.Command;
                case View view when ScreenText.TapOf(view) is TapGestureRecognizer tap: return (object)tap.Command ?? tap;
                default: return null;
            }
        }

        /// <summary>Keeps the app running for a while (a person waiting).</summary>
        public void RunFor(TimeSpan time)
        {
            var until = DateTime.UtcNow + time;
            while (DateTime.UtcNow < until)
            {
                RunUntilIdle();
                var left = until - DateTime.UtcNow;
                if (left > TimeSpan.Zero) Thread.Sleep(left < TimeSpan.FromMilliseconds(20) ? left : TimeSpan.FromMilliseconds(20));
            }
        }

        /// <summary>Taps the first element whose line contains the text.</summary>
        public void Tap(string text) => Tap(Find(text));

        /// <summary>Types into element N (Entry, Editor, SearchBar: the text; DatePicker: yyyy-MM-dd; TimePicker: HH:mm).</summary>
        public void Type(int index, string text)
        {
            var item = Item(index);
            using (EnterMain())
            {
                var element = item.Element as VisualElement;
                if (!Usable(item)) return;
                switch (element)
                {
                    case InputView input when input is Entry || input is Editor || input is SearchBar:
                        Focus(input, true);
                        input.SetValueFromRenderer(InputView.TextProperty, text);
                        Focus(input, false);
                        break;
                    case DatePicker date:
                        var day = DateTime.ParseExact(text.Trim(), "yyyy-MM-dd", CultureInfo.InvariantCulture);
                        Focus(date, true);
                        date.SetValueFromRenderer(DatePicker.DateProperty, day);
                        Focus(date, false);
                        break;
                    case TimePicker time:
                        time.SetValueFromRenderer(TimePicker.TimeProperty, TimeSpan.Parse(text.Trim(), CultureInfo.InvariantCulture));
                        break;
                    default:
                        throw new InvalidOperationException($"Element {index} takes no typing: {item.Text}");
                }
            }
            RunUntilIdle();
        }

        /// <summary>Types into the first element whose line contains the text.</summary>
        public void Type(string text, string value) => Type(Find(text), value);

        /// <summary>Picks, in picker N, the option whose shown text matches (case-insensitive).</summary>
        public void Pick(int index, string option)
        {
            var item = Item(index);
            if (!(item.Element is Picker picker)) throw new InvalidOperationException($"Element {index} is no picker: {item.Text}");
            var choice = picker.Items.ToList().FindIndex(o => string.Equals(o?.Trim(), option.Trim(), StringComparison.OrdinalIgnoreCase));
            if (choice < 0) throw new InvalidOperationException($"Picker {index} has no option \"{option}\"; options: {string.Join(" | ", picker.Items)}");
            using (EnterMain())
            {
                if (!Usable(item)) return;
                Focus(picker, true);
                picker.SetValueFromRenderer(Picker.SelectedIndexProperty, choice);
                Focus(picker, false);
            }
            RunUntilIdle();
        }

        /// <summary>Picks in the first element whose line contains the text.</summary>
        public void Pick(string text, string option) => Pick(Find(text), option);

        /// <summary>
        /// The hardware back button: as on Android, the top page (modal or main) gets
        /// SendBackButtonPressed first (a NavigationPage then pops); unhandled on a modal pops it.
        /// </summary>
        public void Back()
        {
            using (EnterMain())
            {
                var modals = App.MainPage.Navigation.ModalStack;
                var target = modals.Count > 0 ? modals[modals.Count - 1] : App.MainPage;
                if (!target.SendBackButtonPressed())
                {
                    if (modals.Count > 0) Fire(App.MainPage.Navigation.PopModalAsync());
                    else Say("[phone] back: nothing to go back to (Android would close the app)");
                }
            }
            RunUntilIdle();
        }

        /// <summary>The phone's network switch.</summary>
        public void SetOnline(bool online)
        {
            using (EnterMain())
            {
                Connectivity.SetNetworkAccess(online ? NetworkAccess.Internet : NetworkAccess.None);
            }
            RunUntilIdle();
        }

        /// <summary>The answer for the next two-button alert: true = its accept button.</summary>
        public void AnswerNextAlert(bool accept) => _answers.Enqueue(accept ? "yes" : "no");

        /// <summary>The index of the first line containing the text (case-insensitive), or -1.</summary>
        public int IndexOf(string text) => IndexOf<BindableObject>(text);

        /// <summary>The index of the first line of an element of type T containing the text, or -1.</summary>
        public int IndexOf<T>(string text) where T : BindableObject
        {
            var match = Items.FirstOrDefault(i => i.Element is T && i.Text.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
            return match?.Index ?? -1;
        }

        private int Find(string text)
        {
            var index = IndexOf(text);
            if (index < 0) throw new InvalidOperationException($"Nothing on the screen says \"{text}\":\n{Screen}");
            return index;
        }

        private ScreenItem Item(int index)
        {
            var items = Items;
            if (index < 0 || index >= items.Count) throw new ArgumentOutOfRangeException(nameof(index), $"No element {index} on the screen:\n{Screen}");
            return items[index];
        }

        private bool Usable(ScreenItem item)
        {
            var element = item.Element as VisualElement;
            var disabled = element != null && !element.IsEnabled || item.Element is Cell cell && !cell.IsEnabled
                || element is InputView input && input.IsReadOnly;
            if (disabled) Say($"[phone] element {item.Index} is disabled; nothing happens");
            return !disabled;
        }

        private static void Focus(VisualElement element, bool focused) =>
            element.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, focused);

        private void Activate(ScreenItem item)
        {
            if (!Usable(item)) return;
            switch (item.Element)
            {
                case Cell cell when item.List != null && item.Row >= 0:
                    if (item.Group >= 0) item.List.NotifyRowTapped(item.Group, item.Row, cell);
                    else item.List.NotifyRowTapped(item.Row, cell);
                    return;
                case Cell _:
                    Say("[phone] a group header; nothing happens");
                    return;
                case View view when view.InputTransparent:
                    // The touch goes through to what is below: the nearest parent with a tap gesture.
                    for (var parent = view.Parent; parent != null; parent = parent.Parent)
                    {
                        if (parent is View below && below.IsEnabled && ScreenText.TapOf(below) is TapGestureRecognizer under)
                        {
                            under.SendTapped(below);
                            return;
                        }
                    }
                    Say("[phone] the element lets touches through and nothing below takes them");
                    return;
                case Button button:
                    var controller = (IButtonController)button;
                    controller.SendPressed();
                    controller.SendReleased();
                    controller.SendClicked();
                    return;
                case CheckBox check:
                    check.SetValueFromRenderer(CheckBox.IsCheckedProperty, !check.IsChecked);
                    return;
                case Switch toggle:
                    toggle.SetValueFromRenderer(Switch.IsToggledProperty, !toggle.IsToggled);
                    return;
                case RadioButton radio:
                    radio.SetValueFromRenderer(RadioButton.IsCheckedProperty, true);
                    return;
                case View view when ScreenText.TapOf(view) is TapGestureRecognizer tap:
                    tap.SendTapped(view);
                    return;
                case InputView _:
                case Picker _:
                case DatePicker _:
                    Say("[phone] tapping only focuses it: use type / pick");
                    return;
                default:
                    Say("[phone] nothing happens");
                    return;
            }
        }

        // ------------------------------------------------------------------ pages shown

        /// <summary>The pages on screen, outermost first: modal or main page, then its current children.</summary>
        private List<Page> Shown()
        {
            var chain = new List<Page>();
            var main = App?.MainPage;
            if (main == null) return chain;
            var modals = main.Navigation.ModalStack;
            var page = modals.Count > 0 ? modals[modals.Count - 1] : main;
            while (page != null)
            {
                chain.Add(page);
                switch (page)
                {
                    case NavigationPage navigation: page = navigation.CurrentPage; break;
                    case FlyoutPage flyout: page = flyout.Detail; break;
                    case MultiPage<Page> multi: page = multi.CurrentPage; break;
                    default: page = null; break;
                }
            }
            return chain;
        }

        /// <summary>The platform is enabled on every page the app holds, so DisplayAlert reaches the phone.</summary>
        private void EnablePages()
        {
            var main = App?.MainPage;
            if (main == null) return;
            Enable(main);
            foreach (var modal in main.Navigation.ModalStack) Enable(modal);
        }

        private static void Enable(Page page)
        {
            if (page == null) return;
            page.IsPlatformEnabled = true;
            switch (page)
            {
                case NavigationPage navigation:
                    foreach (var child in navigation.Pages) Enable(child);
                    break;
                case FlyoutPage flyout:
                    Enable(flyout.Flyout);
                    Enable(flyout.Detail);
                    break;
                case MultiPage<Page> multi:
                    foreach (var child in multi.Children) Enable(child);
                    break;
            }
        }

        /// <summary>As the platform does after a page change: the page left disappears, the page shown appears (on a later turn of the loop).</summary>
        private void Show(Page hidden, Page shown)
        {
            s_loop.Post(_ =>
            {
                hidden?.SendDisappearing();
                if (shown != null)
                {
                    Enable(shown);
                    shown.SendAppearing();
                    PageShown?.Invoke(shown);
                }
            }, null);
        }

        private void Hook(Page page)
        {
            if (page is NavigationPage navigation && _hooked.Add(navigation))
            {
                navigation.Pushed += OnPushed;
                navigation.Popped += OnPopped;
                navigation.PoppedToRoot += OnPoppedToRoot;
            }
        }

        private bool IsShown(Page page) => Shown().Contains(page);

        private void OnAppPropertyChanging(object sender, Xamarin.Forms.PropertyChangingEventArgs e)
        {
            if (e.PropertyName == nameof(Application.MainPage)) _leavingMainPage = ((Application)sender).MainPage;
        }

        private void OnAppPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(Application.MainPage) || sender != App) return;
            var shown = App.MainPage;
            Hook(shown);
            Show(_leavingMainPage, shown);
            _leavingMainPage = null;
        }

        private void OnPushed(object sender, NavigationEventArgs e)
        {
            var navigation = (NavigationPage)sender;
            if (!IsShown(navigation)) return;
            var pages = navigation.Pages.ToList();
            Show(pages.Count >= 2 ? pages[pages.Count - 2] : null, e.Page);
        }

        private void OnPopped(object sender, NavigationEventArgs e)
        {
            var navigation = (NavigationPage)sender;
            if (IsShown(navigation)) Show(e.Page, navigation.CurrentPage);
        }

        private void OnPoppedToRoot(object sender, NavigationEventArgs e)
        {
            var navigation = (NavigationPage)sender;
            var left = (e as PoppedToRootEventArgs)?.PoppedPages.LastOrDefault();
            if (IsShown(navigation)) Show(left, navigation.CurrentPage);
        }

        private void OnModalPushed(object sender, ModalPushedEventArgs e)
        {
            Hook(e.Modal);
            var modals = App.MainPage.Navigation.ModalStack;
            Show(modals.Count >= 2 ? modals[modals.Count - 2] : App.MainPage, e.Modal);
        }

        private void OnModalPopped(object sender, ModalPoppedEventArgs e)
        {
            var modals = App.MainPage.Navigation.ModalStack;
            Show(e.Modal, modals.Count > 0 ? modals[modals.Count - 1] : App.MainPage);
        }

        // ------------------------------------------------------------------ dialogs

        /// <summary>Shows the dialogs the app raised; returns whether there were any.</summary>
        private bool HandleDialogs()
        {
            bool any = false;
            while (s_dialogs.TryDequeue(out var dialog))
            {
                any = true;
                if (dialog is AlertArguments alert)
                {
                    var buttons = alert.Accept == null ? new[] { alert.Cancel } : new[] { alert.Accept, alert.Cancel };
                    var text = DialogText(alert.Title, alert.Message, buttons);
                    _alerts.Add(text);
                    Say($"[alert] {text}");
                    if (alert.Accept == null)
                    {
                        alert.SetResult(false);
                        continue;
                    }
                    var answer = Answer(text, "yes / no, or a button's text", a => YesNo(a, alert) != null, () => alert.SetResult(false));
                    alert.SetResult(answer != null && YesNo(answer, alert) == true);
                }
            }
            return any;
        }

        private static string DialogText(string title, string message, IEnumerable<string> buttons)
        {
            var head = string.Join(": ", new[] { title, message }.Where(s => !string.IsNullOrEmpty(s)));
            return $"{head} [{string.Join(" | ", buttons)}]";
        }

        /// <summary>The answer to a dialog; failing (a test set none, or a wrong one), the dialog is dismissed on the next turn of the loop and this throws.</summary>
        private string Answer(string text, string hint, Func<string, bool> fits, Action dismiss)
        {
            if (_answers.Count > 0)
            {
                var queued = _answers.Dequeue();
                if (fits(queued)) return queued;
                s_loop.Post(_ => dismiss(), null);
                throw new InvalidOperationException($"The answer \"{queued}\" fits no button of: {text}");
            }
            if (AskUser == null)
            {
                s_loop.Post(_ => dismiss(), null);
                throw new InvalidOperationException($"A dialog waits for an answer and none was set (AnswerNextAlert): {text}");
            }
            for (int attempt = 0; attempt < 10; attempt++)
            {
                var answer = AskUser($"answer ({hint})");
                if (answer == null) return null;
                if (fits(answer.Trim())) return answer.Trim();
                Say($"[phone] \"{answer}\" is none of the buttons");
            }
            return null;
        }

        private static bool? YesNo(string answer, AlertArguments alert)
        {
            answer = answer.Trim();
            if (string.Equals(answer, alert.Accept, StringComparison.OrdinalIgnoreCase)) return true;
            if (string.Equals(answer, alert.Cancel, StringComparison.OrdinalIgnoreCase)) return false;
            switch (answer.ToLowerInvariant())
            {
                case "yes": case "y": case "true": return true;
                case "no": case "n": case "false": return false;
                default: return null;
            }
        }

        // ------------------------------------------------------------------ main loop

        private sealed class Scope : IDisposable
        {
            private readonly SynchronizationContext _previous;

            public Scope(SynchronizationContext previous) => _previous = previous;

            public void Dispose() => SynchronizationContext.SetSynchronizationContext(_previous);
        }

        /// <summary>Makes the calling thread the phone's main thread until disposed.</summary>
        private static IDisposable EnterMain()
        {
            var previous = SynchronizationContext.Current;
            s_loop.MainThreadId = Environment.CurrentManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(s_loop);
            return new Scope(previous);
        }

        /// <summary>Runs the task without waiting on it; a failure reaches the loop as a crash.</summary>
        private static async void Fire(Task task) => await task;

        /// <summary>
        /// Pumps the main loop until the app is idle: nothing queued, no timer due soon, no
        /// animation, no async void method pending, no HTTP in flight, and no callback, queued
        /// thread-pool work or busy CPU for <see cref="SettleQuiet"/>; or, with work still pending
        /// (an endless animation, a wait for the network), the screen unchanged and the CPU quiet
        /// for <see cref="StallQuiet"/>; or the <see cref="IdleCap"/>. Dialogs are answered on the way.
        /// </summary>
        public void RunUntilIdle()
        {
            if (s_loop == null) throw new InvalidOperationException("Start the phone first.");
            var errorsBefore = _errors.Count;
            using (EnterMain())
            {
                var start = DateTime.UtcNow;
                var lastActivity = start;
                var lastTick = start;
                var lastCheck = DateTime.MinValue;
                var stallSince = start;
                string lastScreen = null;
                var cpu = Environment.CpuUsage.TotalTime;
                var cpuAt = start;
                var stallCpu = cpu;
                var lastDebug = start;
                while (true)
                {
                    EnablePages();
                    var ran = s_loop.RunPending();
                    var timers = s_loop.RunDueTimers();
                    if (s_ticker.Active && (DateTime.UtcNow - lastTick).TotalMilliseconds >= 15)
                    {
                        lastTick = DateTime.UtcNow;
                        try { s_ticker.Tick(); } catch (Exception exception) { Crashed(exception); }
                    }
                    var dialogs = HandleDialogs();

                    var now = DateTime.UtcNow;
                    var cpuNow = Environment.CpuUsage.TotalTime;
                    var cpuBusy = (now - cpuAt).TotalMilliseconds >= 20 && (cpuNow - cpu).TotalMilliseconds > 0.5 * (now - cpuAt).TotalMilliseconds;
                    if ((now - cpuAt).TotalMilliseconds >= 20) { cpu = cpuNow; cpuAt = now; }
                    // Thread-pool work waiting to start (work already running shows as CPU or HTTP).
                    var poolBusy = ThreadPool.PendingWorkItemCount > 0;
                    if (ran > 0 || timers || dialogs || poolBusy || cpuBusy) lastActivity = now;

                    var queued = !s_loop.IsEmpty || !s_dialogs.IsEmpty;
                    var next = s_loop.NextTimerDue;
                    var timerSoon = next != null && next.Value - now < StallQuiet;
                    var http = HttpWatch.Busy;
                    if (!queued && !timerSoon && !http && !s_ticker.Active && s_loop.Operations <= 0 && now - lastActivity >= SettleQuiet)
                    {
                        break;
                    }

                    if (Debug && (now - lastDebug).TotalMilliseconds >= 500)
                    {
                        lastDebug = now;
                        Say($"[phone debug] queued {queued} timerSoon {timerSoon} http {http} ticker {s_ticker.Active} async {s_loop.Operations} quiet {(now - lastActivity).TotalMilliseconds:0} ms (ran {ran} cpu {cpuBusy} pool {poolBusy})");
                    }

                    if (queued || timerSoon || http)
                    {
                        stallSince = now;
                        stallCpu = cpuNow;
                        lastScreen = null;
                    }
                    else if ((now - lastCheck).TotalMilliseconds >= 200)
                    {
                        lastCheck = now;
                        string screen;
                        try { screen = Screen; } catch (Exception exception) { screen = exception.ToString(); }
                        var stallCpuBusy = (cpuNow - stallCpu).TotalMilliseconds > 0.5 * (now - stallSince).TotalMilliseconds;
                        if (screen != lastScreen || stallCpuBusy)
                        {
                            lastScreen = screen;
                            stallSince = now;
                            stallCpu = cpuNow;
                        }
                        else if (now - stallSince >= StallQuiet)
                        {
                            break;
                        }
                    }

                    if (now - start >= IdleCap)
                    {
                        Say($"[phone] the app is still busy after {IdleCap.TotalSeconds:0} s; going on");
                        break;
                    }

                    var wait = TimeSpan.FromMilliseconds(s_ticker.Active ? 15 : 20);
                    if (next != null && next.Value - now < wait) wait = next.Value - now;
                    s_loop.WaitForWork(wait);
                }
            }
            if (ThrowOnAppError && _errors.Count > errorsBefore)
            {
                var first = _errors[errorsBefore];
                throw new InvalidOperationException($"The app crashed: {first.GetType().Name}: {first.Message}", first);
            }
        }
    }
}
