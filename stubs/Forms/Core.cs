// Stand-in for Xamarin.Forms (not served here): the element tree, bindings, pages, navigation and the
// UI thread that src/ uses. Nothing is drawn; properties hold values, events fire, stacks work.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    /// <summary>
    /// Carries only a name, shared per type and name through Of, whereas Xamarin's
    /// BindableProperty.Create also takes the value type, declaring type, default value, binding
    /// mode and change callbacks.
    /// </summary>
    public sealed class BindableProperty
    {
        static readonly Dictionary<(Type, string), BindableProperty> all = new Dictionary<(Type, string), BindableProperty>();
        public string PropertyName { get; }
        BindableProperty(string name) { PropertyName = name; }
        public static BindableProperty Of(Type type, string name)
        {
            lock (all)
            {
                if (!all.TryGetValue((type, name), out var p)) all[(type, name)] = p = new BindableProperty(name);
                return p;
            }
        }
    }

    public class BindingBase
    {
        public string StringFormat { get; set; }
    }

    public class Binding : BindingBase
    {
        public Binding() { }
        public Binding(string path) { Path = path; }
        public string Path { get; set; }
        /// <summary>
        /// Held as object and never read by Apply, so values reach the target unconverted, unlike
        /// Xamarin, which runs them through the IValueConverter. There is no Mode either: values
        /// flow only from source to target, where Xamarin also writes back for TwoWay bindings such
        /// as Entry.Text.
        /// </summary>
        public object Converter { get; set; }
    }

    public class BindableObject
    {
        object bindingContext, inheritedContext;
        bool hasOwnContext;
        readonly Dictionary<BindableProperty, BindingBase> bindings = new Dictionary<BindableProperty, BindingBase>();
        internal readonly Dictionary<string, object> Attached = new Dictionary<string, object>();

        public object BindingContext
        {
            get => hasOwnContext ? bindingContext : inheritedContext;
            set { bindingContext = value; hasOwnContext = true; ContextChanged(); }
        }

        internal void Inherit(object context)
        {
            inheritedContext = context;
            if (!hasOwnContext) ContextChanged();
        }

        INotifyPropertyChanged observed;

        void ContextChanged()
        {
            if (observed != null) observed.PropertyChanged -= SourceChanged;
            observed = BindingContext as INotifyPropertyChanged;
            if (observed != null) observed.PropertyChanged += SourceChanged;
            foreach (var b in bindings) Apply(b.Key, b.Value);
            foreach (var child in BindingChildren()) child.Inherit(BindingContext);
        }

        void SourceChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reapplies a binding only when the first segment of its path changes, or on an empty
            // name, whereas Xamarin also follows changes on the later objects of a dotted path.
            foreach (var b in bindings.ToList())
                if (string.IsNullOrEmpty(e.PropertyName) || (b.Value as Binding)?.Path?.Split('.')[0] == e.PropertyName) Apply(b.Key, b.Value);
        }

        internal virtual IEnumerable<BindableObject> BindingChildren() => Enumerable.Empty<BindableObject>();

        public void SetBinding(BindableProperty targetProperty, string path) => SetBinding(targetProperty, new Binding(path));

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            bindings[targetProperty] = binding;
            if (BindingContext != null) Apply(targetProperty, binding);
        }

        void Apply(BindableProperty property, BindingBase binding)
        {
            var source = BindingContext;
            if (source == null) return;
            var path = (binding as Binding)?.Path;
            object value = source;
            if (!string.IsNullOrEmpty(path) && path != ".")
                foreach (var part in path.Split('.'))
                {
                    // Each part is looked up as a plain property name, so an indexer path such as
                    // Items[0] finds nothing and leaves the target unchanged, unlike Xamarin,
                    // which resolves indexers.
                    var p = value?.GetType().GetProperty(part);
                    if (p == null) return;
                    value = p.GetValue(value);
                }
            if (binding.StringFormat != null) value = string.Format(binding.StringFormat, value);
            // Writes the CLR property by reflection, and the element properties here are plain
            // auto-properties, so no PropertyChanged is raised, unlike Xamarin's bindable
            // properties.
            var target = GetType().GetProperty(property.PropertyName);
            if (target != null && target.CanWrite && ValueConverter.TryConvert(value, target.PropertyType, out var converted))
                target.SetValue(this, converted);
        }
    }

    public class Element : BindableObject
    {
        public Element Parent { get; set; }
        public string StyleId { get; set; }
        public string ClassId { get; set; }
        public string AutomationId { get; set; }
        internal INameScope NameScope { get; set; }

        /// <summary>The elements below this one, in order (what the host prints and searches).</summary>
        public virtual IEnumerable<Element> LogicalChildren => Enumerable.Empty<Element>();
        internal override IEnumerable<BindableObject> BindingChildren() => LogicalChildren;

        internal void Adopt(Element child)
        {
            if (child == null) return;
            child.Parent = this;
            child.Inherit(BindingContext);
        }

        public object FindByName(string name)
        {
            for (Element e = this; e != null; e = e.Parent)
                if (e.NameScope != null) return e.NameScope.FindByName(name);
            return null;
        }
    }

    public static class NameScopeExtensions
    {
        public static T FindByName<T>(this Element element, string name) => (T)element.FindByName(name);
    }

    public class VisualElement : Element
    {
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Of(typeof(VisualElement), "IsVisible");
        public bool IsVisible { get; set; } = true;
        public bool IsEnabled { get; set; } = true;
        public double HeightRequest { get; set; } = -1;
        public double WidthRequest { get; set; } = -1;
        public Color BackgroundColor { get; set; }
        public double Rotation { get; set; }
        public double Opacity { get; set; } = 1;
        public INavigation Navigation => Application.Navigator;
    }

    public interface IGestureRecognizer { }

    public class View : VisualElement
    {
        public LayoutOptions HorizontalOptions { get; set; }
        public LayoutOptions VerticalOptions { get; set; }
        public Thickness Margin { get; set; }
        public View() { GestureRecognizers = new Gestures(this); }
        public IList<IGestureRecognizer> GestureRecognizers { get; }
        internal override IEnumerable<BindableObject> BindingChildren() => base.BindingChildren().Concat(GestureRecognizers.OfType<BindableObject>());

        class Gestures : System.Collections.ObjectModel.Collection<IGestureRecognizer>
        {
            readonly View owner;
            public Gestures(View owner) { this.owner = owner; }
            protected override void InsertItem(int index, IGestureRecognizer item)
            {
                base.InsertItem(index, item);
                if (item is BindableObject b) b.Inherit(owner.BindingContext);
            }
        }
    }

    /// <summary>A list whose items get this element as their parent.</summary>
    public class ElementList<T> : IList<T>, IList where T : Element
    {
        readonly List<T> items = new List<T>();
        readonly Element owner;
        public ElementList(Element owner) { this.owner = owner; }
        public T this[int index] { get => items[index]; set { items[index] = value; owner.Adopt(value); } }
        public int Count => items.Count;
        public bool IsReadOnly => false;
        public void Add(T item) { items.Add(item); owner.Adopt(item); }
        /// <summary>
        /// Clear and Remove leave the removed element's Parent set, whereas Xamarin layouts reset a
        /// removed child's Parent to null.
        /// </summary>
        public void Clear() => items.Clear();
        public bool Contains(T item) => items.Contains(item);
        public void CopyTo(T[] array, int arrayIndex) => items.CopyTo(array, arrayIndex);
        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();
        public int IndexOf(T item) => items.IndexOf(item);
        public void Insert(int index, T item) { items.Insert(index, item); owner.Adopt(item); }
        public bool Remove(T item) => items.Remove(item);
        public void RemoveAt(int index) => items.RemoveAt(index);
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
        object IList.this[int index] { get => this[index]; set => this[index] = (T)value; }
        bool IList.IsFixedSize => false;
        bool ICollection.IsSynchronized => false;
        object ICollection.SyncRoot => this;
        int IList.Add(object value) { Add((T)value); return Count - 1; }
        bool IList.Contains(object value) => value is T t && Contains(t);
        int IList.IndexOf(object value) => value is T t ? IndexOf(t) : -1;
        void IList.Insert(int index, object value) => Insert(index, (T)value);
        void IList.Remove(object value) { if (value is T t) Remove(t); }
        void ICollection.CopyTo(Array array, int index) => ((ICollection)items).CopyTo(array, index);
    }

    public abstract class Layout : View
    {
        public Thickness Padding { get; set; }
    }

    public abstract class Layout<T> : Layout where T : View
    {
        protected Layout() { Children = new ElementList<T>(this); }
        public ElementList<T> Children { get; }
        public override IEnumerable<Element> LogicalChildren => Children;
    }

    public class ContentView : Layout
    {
        View content;
        public View Content { get => content; set { content = value; Adopt(value); } }
        public override IEnumerable<Element> LogicalChildren => content == null ? Enumerable.Empty<Element>() : new Element[] { content };
    }

    public class ScrollView : Layout
    {
        View content;
        public View Content { get => content; set { content = value; Adopt(value); } }
        public override IEnumerable<Element> LogicalChildren => content == null ? Enumerable.Empty<Element>() : new Element[] { content };
    }

    public class Frame : ContentView
    {
        public bool HasShadow { get; set; }
        public Color BorderColor { get; set; }
        public Color OutlineColor { get; set; }
        public float CornerRadius { get; set; }
    }

    public class StackLayout : Layout<View>
    {
        public StackOrientation Orientation { get; set; }
        public double Spacing { get; set; }
    }

    public class FlexLayout : Layout<View>
    {
        public FlexJustify JustifyContent { get; set; }
    }

    public class AbsoluteLayout : Layout<View>
    {
        public static void SetLayoutBounds(BindableObject bindable, Rectangle bounds) => bindable.Attached["LayoutBounds"] = bounds;
        public static void SetLayoutFlags(BindableObject bindable, AbsoluteLayoutFlags flags) => bindable.Attached["LayoutFlags"] = flags;
    }

    public class Grid : Layout<View>
    {
        public interface IGridList<T> : IList<T> where T : View
        {
            void Add(View view, int left, int top);
            void Add(View view, int left, int right, int top, int bottom);
        }

        class GridList : ElementList<View>, IGridList<View>
        {
            public GridList(Element owner) : base(owner) { }
            public void Add(View view, int left, int top) { SetColumn(view, left); SetRow(view, top); Add(view); }
            public void Add(View view, int left, int right, int top, int bottom)
            {
                // No range checks here: Xamarin throws ArgumentOutOfRangeException when left or
                // top is negative or right and bottom are not past them, while this stub stores a
                // zero or negative span.
                SetColumn(view, left); SetRow(view, top); SetColumnSpan(view, right - left); SetRowSpan(view, bottom - top); Add(view);
            }
        }

        readonly GridList children;
        public Grid() { children = new GridList(this); }
        public new IGridList<View> Children => children;
        public override IEnumerable<Element> LogicalChildren => children;
        public RowDefinitionCollection RowDefinitions { get; set; } = new RowDefinitionCollection();
        public ColumnDefinitionCollection ColumnDefinitions { get; set; } = new ColumnDefinitionCollection();
        public double RowSpacing { get; set; }
        public double ColumnSpacing { get; set; }
        public static void SetRow(BindableObject bindable, int value) => bindable.Attached["Row"] = value;
        public static void SetColumn(BindableObject bindable, int value) => bindable.Attached["Column"] = value;
        public static void SetRowSpan(BindableObject bindable, int value) => bindable.Attached["RowSpan"] = value;
        public static void SetColumnSpan(BindableObject bindable, int value) => bindable.Attached["ColumnSpan"] = value;
    }

    public class RowDefinition { public GridLength Height { get; set; } = GridLength.Star; }
    public class ColumnDefinition { public GridLength Width { get; set; } = GridLength.Star; }
    public class RowDefinitionCollection : List<RowDefinition> { }
    public class ColumnDefinitionCollection : List<ColumnDefinition> { }

    public class Page : VisualElement
    {
        public string Title { get; set; }
        public ImageSource BackgroundImageSource { get; set; }
        public Thickness Padding { get; set; }

        public Task DisplayAlert(string title, string message, string cancel) => DisplayAlert(title, message, null, cancel);

        /// <summary>
        /// Queues the alert in Application.Alerts instead of showing a dialog, and the task
        /// completes only once the alert is answered or dismissed.
        /// </summary>
        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            var alert = new Alert(title, message, accept, cancel);
            Application.Alerts.Add(alert);
            return alert.Answer.Task;
        }

        protected virtual void OnAppearing() { }
        protected virtual void OnDisappearing() { }
        protected virtual bool OnBackButtonPressed() => false;
        /// <summary>
        /// Runs OnAppearing on every call and raises no Appearing event, whereas Xamarin's
        /// SendAppearing skips a page that has already appeared and then raises Appearing.
        /// </summary>
        public void SendAppearing() => OnAppearing();
        public void SendDisappearing() => OnDisappearing();
        public bool SendBackButtonPressed() => OnBackButtonPressed();
    }

    /// <summary>An open DisplayAlert: the host prints it and answers it with one of its buttons.</summary>
    public class Alert
    {
        public Alert(string title, string message, string accept, string cancel)
        {
            Title = title; Message = message; Accept = accept; Cancel = cancel;
        }
        public string Title { get; }
        public string Message { get; }
        public string Accept { get; }
        public string Cancel { get; }
        public TaskCompletionSource<bool> Answer { get; } = new TaskCompletionSource<bool>();
    }

    public class ContentPage : Page
    {
        View content;
        public View Content { get => content; set { content = value; Adopt(value); } }
        public override IEnumerable<Element> LogicalChildren => content == null ? Enumerable.Empty<Element>() : new Element[] { content };
    }

    public class TabbedPage : Page
    {
        public TabbedPage() { Children = new ElementList<Page>(this); }
        public ElementList<Page> Children { get; }
        Page currentPage;
        public Page CurrentPage
        {
            get => currentPage;
            set
            {
                if (currentPage == value) return;
                bool shown = Application.Navigator.Top == this;
                if (shown) currentPage?.SendDisappearing();
                currentPage = value;
                if (shown) value?.SendAppearing();
                CurrentPageChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        protected override void OnAppearing() => currentPage?.SendAppearing();
        protected override void OnDisappearing() => currentPage?.SendDisappearing();
        public event EventHandler CurrentPageChanged;
        public override IEnumerable<Element> LogicalChildren => Children;
    }

    /// <summary>
    /// The setters ignore their values, unlike Xamarin, where NavigationPage is a page with its own
    /// stack and these attached values are stored on the page.
    /// </summary>
    public static class NavigationPage
    {
        public static void SetHasBackButton(BindableObject page, bool value) { }
        public static void SetHasNavigationBar(BindableObject page, bool value) { }
        public static void SetBackButtonTitle(BindableObject page, string value) { }
    }

    public interface INavigation
    {
        Task PushModalAsync(Page page);
        Task PushModalAsync(Page page, bool animated);
        Task PushAsync(Page page);
        Task<Page> PopModalAsync();
    }

    public class Application : Element
    {
        public static readonly Navigator Navigator = new Navigator();
        public static Application Current { get; set; }
        /// <summary>Alerts shown and not answered yet, oldest first.</summary>
        public static List<Alert> Alerts { get; } = new List<Alert>();
        Page mainPage;

        public Application() { Current = this; }
        public Page MainPage
        {
            get => mainPage;
            set
            {
                var top = Navigator.Top;
                mainPage = value; Navigator.ModalStack.Clear(); Rg.Plugins.Popup.Services.PopupNavigation.PopupStack.Clear();
                top?.SendDisappearing(); value?.SendAppearing();
            }
        }
        /// <summary>
        /// Kept in memory only, with no SavePropertiesAsync, whereas Xamarin persists
        /// Application.Properties.
        /// </summary>
        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();
    }

    /// <summary>The modal stack: each push shows the page on top; the page it covers disappears, and appears again when it is uncovered.</summary>
    public class Navigator : INavigation
    {
        public List<Page> ModalStack { get; } = new List<Page>();
        public Page Top => ModalStack.LastOrDefault() ?? Application.Current?.MainPage;
        public Task PushModalAsync(Page page) => PushModalAsync(page, true);
        public Task PushModalAsync(Page page, bool animated) { var below = Top; ModalStack.Add(page); below?.SendDisappearing(); page.SendAppearing(); return Task.CompletedTask; }
        /// <summary>
        /// Pushes onto the modal stack, whereas Xamarin's PushAsync needs a NavigationPage and
        /// throws InvalidOperationException on Android without one.
        /// </summary>
        public Task PushAsync(Page page) => PushModalAsync(page);
        public Task<Page> PopModalAsync()
        {
            if (ModalStack.Count == 0) return Task.FromResult<Page>(null);
            var page = ModalStack[ModalStack.Count - 1];
            ModalStack.RemoveAt(ModalStack.Count - 1);
            page.SendDisappearing(); Top?.SendAppearing();
            return Task.FromResult(page);
        }
    }

    public static class Device
    {
        public const string Android = "Android";
        public const string iOS = "iOS";
        /// <summary>
        /// Fixed at Android, where Xamarin reports the platform it actually runs on.
        /// </summary>
        public static string RuntimePlatform => Android;
        public static void BeginInvokeOnMainThread(Action action) => UiLoop.Post(action);
        /// <summary>
        /// The callback runs only while UiLoop.Wait lets time pass, whereas Xamarin's timer fires
        /// by itself on the device clock.
        /// </summary>
        public static void StartTimer(TimeSpan interval, Func<bool> callback) => UiLoop.StartTimer(interval, callback);
    }

    public enum DependencyFetchTarget { GlobalInstance, NewInstance }

    public static class DependencyService
    {
        static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
        public static void RegisterSingleton<T>(T instance) where T : class => services[typeof(T)] = instance;
        /// <summary>
        /// fetchTarget is ignored, so NewInstance still gives the registered singleton, and only
        /// types passed to RegisterSingleton are found, with no scan of Dependency attributes as in
        /// Xamarin.
        /// </summary>
        public static T Get<T>(DependencyFetchTarget fetchTarget = DependencyFetchTarget.GlobalInstance) where T : class
            => services.TryGetValue(typeof(T), out var s) ? (T)s : null;
    }
}

namespace Xamarin.Forms.Internals
{
    public interface INameScope
    {
        object FindByName(string name);
        void RegisterName(string name, object scopedElement);
    }

    public class NameScope : INameScope
    {
        readonly Dictionary<string, object> names = new Dictionary<string, object>();
        public object FindByName(string name) => names.TryGetValue(name, out var o) ? o : null;
        public void RegisterName(string name, object scopedElement)
        {
            // A repeated name replaces the earlier element, where Xamarin's NameScope.RegisterName
            // throws ArgumentException.
            names[name] = scopedElement;
            if (scopedElement is Element e && e.StyleId == null) e.StyleId = name;
        }
        public static void SetNameScope(BindableObject bindable, INameScope value)
        {
            if (bindable is Element e) e.NameScope = value;
        }
    }


    /// <summary>The one UI thread of the phone stand-in: posted work, async continuations and timers run here,
    /// only while the host pumps it.</summary>
    public static class UiLoop
    {
        class Context : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => UiLoop.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => d(state);
            public override void OperationStarted() => Interlocked.Increment(ref pending);
            public override void OperationCompleted() { Interlocked.Decrement(ref pending); UiLoop.Post(() => { }); }
            public override SynchronizationContext CreateCopy() => this;
        }

        class Timer { public DateTime Due; public TimeSpan Interval; public Func<bool> Callback; }

        static readonly Queue<Action> queue = new Queue<Action>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly Context context = new Context();
        static int pending;
        /// <summary>Exceptions thrown by posted work and async handlers, for the host to report.</summary>
        public static List<Exception> Errors { get; } = new List<Exception>();
        /// <summary>Time as the timers see it: real time plus what Wait skipped.</summary>
        static TimeSpan skipped;
        public static DateTime Now => DateTime.UtcNow + skipped;

        public static void Install() => SynchronizationContext.SetSynchronizationContext(context);

        public static void Post(Action action)
        {
            lock (queue) { queue.Enqueue(action); Monitor.PulseAll(queue); }
        }

        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            lock (timers) timers.Add(new Timer { Due = Now + interval, Interval = interval, Callback = callback });
        }

        static bool RunOne(int waitMs)
        {
            Action action;
            lock (queue)
            {
                if (queue.Count == 0 && waitMs > 0) Monitor.Wait(queue, waitMs);
                if (queue.Count == 0) return false;
                action = queue.Dequeue();
            }
            Install();
            try { action(); }
            catch (Exception e) { lock (Errors) Errors.Add(e); }
            return true;
        }

        /// <summary>Runs posted work until nothing is pending (async handlers and their HTTP calls finished).</summary>
        public static void RunUntilIdle(int timeoutMs = 30000)
        {
            Install();
            var end = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            int quiet = 0;
            while (DateTime.UtcNow < end)
            {
                if (RunOne(20)) { quiet = 0; continue; }
                // an async handler awaiting an open alert waits for the user, not for work
                if (Volatile.Read(ref pending) > Application.Alerts.Count(a => !a.Answer.Task.IsCompleted)) continue;
                if (++quiet >= 5) return;
            }
        }

        /// <summary>Lets the given time pass for the timers, running what falls due.</summary>
        public static void Wait(double seconds)
        {
            var until = Now + TimeSpan.FromSeconds(seconds);
            RunUntilIdle();
            while (true)
            {
                Timer next;
                lock (timers) next = timers.OrderBy(t => t.Due).FirstOrDefault(t => t.Due <= until);
                if (next == null) break;
                if (next.Due > Now) skipped += next.Due - Now;
                bool again = next.Callback();
                lock (timers) { if (again) next.Due = Now + next.Interval; else timers.Remove(next); }
                int queued;
                lock (queue) queued = queue.Count;
                if (queued > 0 || Volatile.Read(ref pending) > 0) RunUntilIdle();
            }
            if (until > Now) skipped += until - Now;
            RunUntilIdle();
        }

        /// <summary>Drops all timers (a new app start).</summary>
        public static void Reset() { lock (timers) timers.Clear(); lock (queue) queue.Clear(); }
    }
}
