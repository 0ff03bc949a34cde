// Stand-in for the phone, a host these machines lack: a text-mode Xamarin.Forms platform that
// runs IxnoRa.App on one loop, prints what the shown page holds and plays typed commands on it.
// It draws nothing: the look came from the platform renderers, which are not rebuilt.
using System.Collections.Concurrent;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Map = Xamarin.Forms.GoogleMaps.Map;

namespace PhoneHost;

public class Phone
{
    static readonly object alertSubscriber = new object();
    readonly HostLoop loop = new HostLoop();
    readonly List<string> alerts = new List<string>();
    Page shown;

    public Phone()
    {
        SynchronizationContext.SetSynchronizationContext(loop);
        Device.PlatformServices = new HostPlatformServices(loop);
        Device.SetIdiom(TargetIdiom.Phone);
        DependencyService.Register<ISystemResourcesProvider, HostResources>();
        MessagingCenter.Unsubscribe<Page, AlertArguments>(alertSubscriber, Page.AlertSignalName);
        MessagingCenter.Subscribe<Page, AlertArguments>(alertSubscriber, Page.AlertSignalName, (page, alert) =>
        {
            alerts.Add("ALERT " + alert.Title + ": " + alert.Message);
            // Every alert is answered as if accepted, at once and unseen, where a phone shows a
            // dialog and waits for a tap.
            alert.SetResult(true);
        });
        Application.Current = new IxnoRa.App();
        Settle();
    }

    /// <summary>The page in front: the side menu while it is open, else the top of the stack.</summary>
    public Page Shown
    {
        get
        {
            Page page = Application.Current.MainPage;
            if (page is FlyoutPage flyout)
                page = flyout.IsPresented ? flyout.Flyout : flyout.Detail;
            return page is NavigationPage navigation ? navigation.CurrentPage : page;
        }
    }

    public void Run(string command)
    {
        SynchronizationContext.SetSynchronizationContext(loop);
        string[] words = command.Split(' ', 3);
        string Word(int index) => index < words.Length ? words[index] : "";
        string argument = command.Contains(' ') ? command.Substring(command.IndexOf(' ') + 1) : "";
        switch (words[0])
        {
            case "type":
                Find<Entry>(Word(1)).Text = Word(2);
                break;
            case "tap":
                var view = Find<View>(argument);
                if (view is Button button)
                    button.SendClicked();
                else
                    foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                        tap.SendTapped(view);
                break;
            case "toggle":
                var toggle = Find<Switch>(Word(1));
                toggle.IsToggled = !toggle.IsToggled;
                break;
            case "select":
                var list = Visible(Shown).OfType<ListView>().FirstOrDefault() ?? throw new CommandException("No list is shown");
                list.SelectedItem = (int.TryParse(Word(1), out int row) ? list.ItemsSource.Cast<object>().ElementAtOrDefault(row) : null)
                    ?? throw new CommandException("No row " + Word(1));
                break;
            case "back":
                Shown.Navigation.PopAsync();
                break;
            default:
                throw new CommandException("Unknown command: " + command);
        }
        Settle();
    }

    /// <summary>The alerts since the last screen, then the page's type and what it shows.</summary>
    public string Screen()
    {
        var text = new StringBuilder();
        alerts.ForEach(alert => text.AppendLine(alert));
        alerts.Clear();
        text.AppendLine("[" + Shown.GetType().Name + "]");
        foreach (var element in Visible(Shown))
        {
            switch (element)
            {
                case Label label when !string.IsNullOrEmpty(label.Text):
                    text.AppendLine("  " + label.Text);
                    break;
                case Entry entry:
                    string value = string.IsNullOrEmpty(entry.Text) ? "(" + entry.Placeholder + ")"
                        : entry.IsPassword ? new string('*', entry.Text.Length) : entry.Text;
                    text.AppendLine("  " + entry.StyleId + ": " + value);
                    break;
                case Button button:
                    text.AppendLine("  <" + button.Text + ">");
                    break;
                case Switch toggle:
                    text.AppendLine("  " + toggle.StyleId + ": " + (toggle.IsToggled ? "on" : "off"));
                    break;
                case Image image when image.StyleId != null && image.GestureRecognizers.Count > 0:
                    text.AppendLine("  (" + image.StyleId + ")");
                    break;
                case ListView list:
                    int row = 0;
                    foreach (object item in list.ItemsSource ?? new object[0])
                    {
                        var cell = (ViewCell)list.ItemTemplate.CreateContent();
                        cell.BindingContext = item;
                        var parts = Visible(cell.View).Select(part => part is Label label ? label.Text
                            : (part as Image)?.Source is FileImageSource file ? file.File : null).Where(part => !string.IsNullOrEmpty(part));
                        text.AppendLine("  " + row++ + ". " + string.Join(" | ", parts));
                    }
                    break;
                case Map map:
                    text.AppendLine("  " + map.GetType().FullName + " " + map.MapType + ", region " + map.VisibleRegion);
                    foreach (var pin in map.Pins)
                        text.AppendLine("    pin " + pin.Label + " / " + pin.Address + " @ " + pin.Position + (pin == map.SelectedPin ? " (selected)" : ""));
                    break;
            }
        }
        return text.ToString();
    }

    T Find<T>(string nameOrText) where T : Element
    {
        return Visible(Shown).OfType<T>().FirstOrDefault(element => element.StyleId == nameOrText || (element as Button)?.Text == nameOrText)
            ?? throw new CommandException("Nothing shown is called " + nameOrText);
    }

    static IEnumerable<Element> Visible(Element element)
    {
        if (element is VisualElement visual && !visual.IsVisible)
            yield break;
        yield return element;
        foreach (var child in ((IElementController)element).LogicalChildren)
            foreach (var descendant in Visible(child))
                yield return descendant;
    }

    // Runs the loop until no work is outstanding, and sends Appearing to each page that comes
    // to the front, as a phone does.
    void Settle()
    {
        for (loop.Pump(); Shown != shown; loop.Pump())
        {
            shown?.SendDisappearing();
            shown = Shown;
            shown.IsPlatformEnabled = true;
            shown.SendAppearing();
        }
    }
}

/// <summary>A command that names nothing on the screen; the app goes on.</summary>
public class CommandException : Exception
{
    public CommandException(string message) : base(message)
    {
    }
}

/// <summary>
/// The host's one loop: posted work runs in order, and Pump waits while async void methods
/// started on it are still running.
/// </summary>
class HostLoop : SynchronizationContext
{
    readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
    int outstanding;

    public override void Post(SendOrPostCallback callback, object state) => queue.Add(() => callback(state));

    public override void Send(SendOrPostCallback callback, object state) => callback(state);

    public override SynchronizationContext CreateCopy() => this;

    public override void OperationStarted() => Interlocked.Increment(ref outstanding);

    public override void OperationCompleted()
    {
        Interlocked.Decrement(ref outstanding);
        queue.Add(() => { });
    }

    public void Pump()
    {
        while (queue.Count > 0 || Volatile.Read(ref outstanding) > 0)
            queue.Take()();
    }
}

class HostResources : ISystemResourcesProvider
{
    /// <summary>
    /// Empty, where a platform supplies its built-in styles.
    /// </summary>
    public IResourceDictionary GetSystemResources() => new ResourceDictionary();
}

class HostTicker : Ticker
{
    /// <summary>
    /// Empty, so the ticker never sends signals and ticker-driven animations do not advance; a
    /// platform ticker starts a frame timer here.
    /// </summary>
    protected override void EnableTimer()
    {
    }

    protected override void DisableTimer()
    {
    }
}

class HostPlatformServices : IPlatformServices
{
    readonly HostLoop loop;

    public HostPlatformServices(HostLoop loop) => this.loop = loop;

    /// <summary>
    /// The host always claims Android and never needs a thread switch, whatever thread calls.
    /// </summary>
    public bool IsInvokeRequired => false;
    public OSAppTheme RequestedTheme => OSAppTheme.Unspecified;
    public string RuntimePlatform => Device.Android;

    public void BeginInvokeOnMainThread(Action action) => loop.Post(_ => action(), null);
    public Ticker CreateTicker() => new HostTicker();
    public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
    public string GetHash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));
    public string GetMD5Hash(string input) => GetHash(input);
    /// <summary>
    /// Every named colour is Color.Default and every named size is 14, whatever size is asked for,
    /// where a platform looks them up.
    /// </summary>
    public Color GetNamedColor(string name) => Color.Default;
    public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
    /// <summary>
    /// Every view measures zero by zero here, as no native view exists; a platform measures the
    /// native control.
    /// </summary>
    public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);
    public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);
    /// <summary>
    /// Isolated storage and opening a link both throw here, where a platform provides them.
    /// </summary>
    public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
    public void OpenUriAction(Uri uri) => throw new NotSupportedException();
    public void QuitApplication() => Environment.Exit(0);

    public void StartTimer(TimeSpan interval, Func<bool> callback) =>
        Task.Delay(interval).ContinueWith(_ => BeginInvokeOnMainThread(() =>
        {
            if (callback())
                StartTimer(interval, callback);
        }));
}
