// Stand-in for Xamarin.Forms (not served here): the controls, values and event arguments that src/ uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    public struct Color
    {
        public Color(double r, double g, double b, double a = 1) { R = r; G = g; B = b; A = a; IsSet = true; }
        public double R { get; }
        public double G { get; }
        public double B { get; }
        public double A { get; }
        internal bool IsSet { get; }
        public static Color FromRgb(int r, int g, int b) => new Color(r / 255.0, g / 255.0, b / 255.0);
        public static Color FromRgb(double r, double g, double b) => new Color(r, g, b);
        public static Color FromRgba(int r, int g, int b, int a) => new Color(r / 255.0, g / 255.0, b / 255.0, a / 255.0);
        public static Color FromRgba(double r, double g, double b, double a) => new Color(r, g, b, a);
        public static Color FromHex(string hex)
        {
            hex = hex.TrimStart('#');
            // Only three-digit input is expanded. A four-digit #ARGB value, which Xamarin.Forms
            // reads with alpha, is parsed here as a single RGB number.
            if (hex.Length == 3) hex = string.Concat(hex.Select(c => new string(c, 2)));
            uint v = uint.Parse(hex, NumberStyles.HexNumber);
            return hex.Length == 8 ? FromRgba((int)(v >> 16) & 255, (int)(v >> 8) & 255, (int)v & 255, (int)(v >> 24) & 255)
                                   : FromRgb((int)(v >> 16) & 255, (int)(v >> 8) & 255, (int)v & 255);
        }
        public static readonly Color Black = FromRgb(0, 0, 0);
        public static readonly Color White = FromRgb(255, 255, 255);
        public static readonly Color Transparent = new Color(1, 1, 1, 0);
        public static readonly Color LightGray = FromRgb(211, 211, 211);
        public static readonly Color Gray = FromRgb(128, 128, 128);
        public static readonly Color SlateGray = FromRgb(112, 128, 144);
        public static readonly Color Green = FromRgb(0, 128, 0);
        public static readonly Color LightGreen = FromRgb(144, 238, 144);
        public static readonly Color LawnGreen = FromRgb(124, 252, 0);
        public static readonly Color OrangeRed = FromRgb(255, 69, 0);
    }

    public struct Thickness
    {
        public Thickness(double uniform) : this(uniform, uniform, uniform, uniform) { }
        public Thickness(double horizontal, double vertical) : this(horizontal, vertical, horizontal, vertical) { }
        /// <summary>
        /// The four values are dropped. This stub keeps no Left, Top, Right or Bottom, which
        /// Xamarin.Forms' Thickness stores and exposes.
        /// </summary>
        public Thickness(double left, double top, double right, double bottom) { }
    }

    public struct Rectangle
    {
        public Rectangle(double x, double y, double width, double height) { X = x; Y = y; Width = width; Height = height; }
        public double X { get; }
        public double Y { get; }
        public double Width { get; }
        public double Height { get; }
    }

    public struct LayoutOptions
    {
        readonly string name;
        LayoutOptions(string name) { this.name = name; }
        public override string ToString() => name;
        public static readonly LayoutOptions Start = new LayoutOptions("Start"), Center = new LayoutOptions("Center"),
            End = new LayoutOptions("End"), Fill = new LayoutOptions("Fill"), StartAndExpand = new LayoutOptions("StartAndExpand"),
            CenterAndExpand = new LayoutOptions("CenterAndExpand"), EndAndExpand = new LayoutOptions("EndAndExpand"),
            FillAndExpand = new LayoutOptions("FillAndExpand");
    }

    public enum GridUnitType { Absolute, Star, Auto }

    public struct GridLength
    {
        public GridLength(double value) : this(value, GridUnitType.Absolute) { }
        public GridLength(double value, GridUnitType type) { Value = value; GridUnitType = type; }
        public double Value { get; }
        public GridUnitType GridUnitType { get; }
        public static GridLength Auto => new GridLength(1, GridUnitType.Auto);
        public static GridLength Star => new GridLength(1, GridUnitType.Star);
        public static implicit operator GridLength(double value) => new GridLength(value);
    }

    public enum AbsoluteLayoutFlags { None, All }
    public enum FlexJustify { Start, Center, End, SpaceBetween, SpaceAround, SpaceEvenly }
    [Flags] public enum FontAttributes { None = 0, Bold = 1, Italic = 2 }
    public enum LineBreakMode { NoWrap, WordWrap, CharacterWrap, HeadTruncation, TailTruncation, MiddleTruncation }
    public enum SeparatorVisibility { Default, None }
    public enum StackOrientation { Vertical, Horizontal }
    public enum TextAlignment { Start, Center, End }
    public enum XamlCompilationOptions { Skip = 1, Compile = 2 }

    public class Keyboard
    {
        public static Keyboard Numeric { get; } = new Keyboard();
        public static Keyboard Email { get; } = new Keyboard();
    }

    public class FontAttributesConverter
    {
        public object ConvertFromInvariantString(string value) => Enum.Parse(typeof(FontAttributes), value, true);
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly | AttributeTargets.Module)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationAttribute(XamlCompilationOptions options) { }
    }

    public class ImageSource
    {
        public string File { get; set; }
        public static ImageSource FromFile(string file) => new ImageSource { File = file };
        public static implicit operator ImageSource(string file) => FromFile(file);
        public override string ToString() => File;
    }

    public class On
    {
        public IList<string> Platform { get; set; } = new List<string>();
        public object Value { get; set; }
    }

    public class OnPlatform<T>
    {
        public IList<On> Platforms { get; } = new List<On>();
        public T Android { get; set; }
        public T iOS { get; set; }
        public T Default { get; set; }
        public static implicit operator T(OnPlatform<T> onPlatform)
        {
            var on = onPlatform.Platforms.FirstOrDefault(p => p.Platform.Contains(Device.RuntimePlatform));
            if (on != null && ValueConverter.TryConvert(on.Value, typeof(T), out var v)) return (T)v;
            // When no On entry matches, this stub returns Android whatever the running platform,
            // and for a value type T it always does so, because Android is never null.
            // Xamarin.Forms does not prefer Android on other platforms.
            return onPlatform.Android != null ? onPlatform.Android : onPlatform.Default;
        }
    }

    /// <summary>
    /// Empty in this stub. Xamarin.Forms gives OldTextValue and NewTextValue here.
    /// </summary>
    public class TextChangedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Empty in this stub. Xamarin.Forms gives the focused element and IsFocused here.
    /// </summary>
    public class FocusEventArgs : EventArgs
    {
    }

    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object item) { Item = item; }
        public object Item { get; }
    }

    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object selectedItem, int selectedItemIndex) { SelectedItem = selectedItem; SelectedItemIndex = selectedItemIndex; }
        public object SelectedItem { get; }
        public int SelectedItemIndex { get; }
    }

    public class TappedEventArgs : EventArgs
    {
        public TappedEventArgs(object parameter) { Parameter = parameter; }
        public object Parameter { get; }
    }

    public class TapGestureRecognizer : Element, IGestureRecognizer
    {
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Of(typeof(TapGestureRecognizer), "CommandParameter");
        public object CommandParameter { get; set; }
        public event EventHandler Tapped;
        public void SendTapped(View sender) => Tapped?.Invoke(sender, new TappedEventArgs(CommandParameter));
    }

    public class Span : Element
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Of(typeof(Span), "Text");
        public string Text { get; set; }
        public Color TextColor { get; set; }
        public Color BackgroundColor { get; set; }
        public double FontSize { get; set; }
        public string FontFamily { get; set; }
        public FontAttributes FontAttributes { get; set; }
        public IList<IGestureRecognizer> GestureRecognizers { get; } = new List<IGestureRecognizer>();
    }

    public class FormattedString : Element
    {
        public FormattedString() { Spans = new ElementList<Span>(this); }
        public ElementList<Span> Spans { get; }
        public override IEnumerable<Element> LogicalChildren => Spans;
        public override string ToString() => string.Concat(Spans.Select(s => s.Text));
    }

    public class Label : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Of(typeof(Label), "Text");
        FormattedString formattedText;
        /// <summary>
        /// A plain property, like most properties of these controls. Setting it raises no
        /// PropertyChanged, which a bindable property of Xamarin.Forms does.
        /// </summary>
        public string Text { get; set; }
        public FormattedString FormattedText { get => formattedText; set { formattedText = value; Adopt(value); } }
        public override IEnumerable<Element> LogicalChildren => formattedText == null ? Enumerable.Empty<Element>() : new Element[] { formattedText };
        public Color TextColor { get; set; }
        public double FontSize { get; set; }
        public string FontFamily { get; set; }
        public FontAttributes FontAttributes { get; set; }
        public LineBreakMode LineBreakMode { get; set; }
        public double LineHeight { get; set; }
        public int MaxLines { get; set; }
        public TextAlignment HorizontalTextAlignment { get; set; }
        public TextAlignment VerticalTextAlignment { get; set; }
        public Thickness Padding { get; set; }
    }

    public class Button : View
    {
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Of(typeof(Button), "CommandParameter");
        public static readonly BindableProperty TextProperty = BindableProperty.Of(typeof(Button), "Text");
        public string Text { get; set; }
        public Color TextColor { get; set; }
        public string FontFamily { get; set; }
        public double FontSize { get; set; }
        public FontAttributes FontAttributes { get; set; }
        public ImageSource ImageSource { get; set; }
        public ImageSource Image { get; set; }
        public int CornerRadius { get; set; }
        public Color BorderColor { get; set; }
        public Thickness Padding { get; set; }
        public ButtonContentLayout ContentLayout { get; set; }
        public object CommandParameter { get; set; }
        public event EventHandler Clicked;
        public void SendClicked() => Clicked?.Invoke(this, EventArgs.Empty);

        public sealed class ButtonContentLayout
        {
            public enum ImagePosition { Left, Top, Right, Bottom }
            public ButtonContentLayout(ImagePosition position, double spacing) { }
        }
    }

    public class ImageButton : View
    {
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Of(typeof(ImageButton), "CommandParameter");
        public static readonly BindableProperty SourceProperty = BindableProperty.Of(typeof(ImageButton), "Source");
        public ImageSource Source { get; set; }
        public int CornerRadius { get; set; }
        public Thickness Padding { get; set; }
        public Color BorderColor { get; set; }
        public object CommandParameter { get; set; }
        public event EventHandler Clicked;
        public void SendClicked() => Clicked?.Invoke(this, EventArgs.Empty);
    }

    public class Image : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Of(typeof(Image), "Source");
        public ImageSource Source { get; set; }
    }

    public class BoxView : View
    {
        public Color Color { get; set; }
        public double CornerRadius { get; set; }
    }

    public class ActivityIndicator : View
    {
        public bool IsRunning { get; set; }
        public Color Color { get; set; }
    }

    public class InputView : View
    {
        string text;
        public string Text
        {
            get => text;
            set { var old = text; text = value; if (old != value) TextChanged?.Invoke(this, new TextChangedEventArgs()); }
        }
        public string Placeholder { get; set; }
        public Color PlaceholderColor { get; set; }
        public Color TextColor { get; set; }
        public double FontSize { get; set; }
        public string FontFamily { get; set; }
        public FontAttributes FontAttributes { get; set; }
        public Keyboard Keyboard { get; set; }
        public TextAlignment HorizontalTextAlignment { get; set; }
        public TextAlignment VerticalTextAlignment { get; set; }
        public event EventHandler<TextChangedEventArgs> TextChanged;
    }

    public class Entry : InputView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Of(typeof(Entry), "Text");
        public bool IsPassword { get; set; }
    }

    public class Editor : InputView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Of(typeof(Editor), "Text");
    }

    public class Cell : Element { }

    public class ViewCell : Cell
    {
        View view;
        public View View { get => view; set { view = value; Adopt(value); } }
        public override IEnumerable<Element> LogicalChildren => view == null ? Enumerable.Empty<Element>() : new Element[] { view };
    }

    public class DataTemplate
    {
        readonly Func<object> loadTemplate;
        public DataTemplate(Func<object> loadTemplate) { this.loadTemplate = loadTemplate; }
        public DataTemplate(Type type) { loadTemplate = () => Activator.CreateInstance(type); }
        public object CreateContent() => loadTemplate();
    }

    /// <summary>A list control: one row is made from the template for each item of ItemsSource.</summary>
    public abstract class ItemsView : View
    {
        IEnumerable itemsSource;
        DataTemplate itemTemplate;
        /// <summary>The rows made for the items, in order.</summary>
        public List<Element> Rows { get; } = new List<Element>();
        public List<object> RowItems { get; } = new List<object>();

        protected IEnumerable Source
        {
            get => itemsSource;
            set
            {
                if (itemsSource is INotifyCollectionChanged old) old.CollectionChanged -= Changed;
                itemsSource = value;
                if (value is INotifyCollectionChanged now) now.CollectionChanged += Changed;
                Realize();
            }
        }
        protected DataTemplate Template { get => itemTemplate; set { itemTemplate = value; Realize(); } }
        void Changed(object sender, NotifyCollectionChangedEventArgs e) => Realize();

        void Realize()
        {
            Rows.Clear(); RowItems.Clear();
            if (itemsSource == null) return;
            foreach (var item in itemsSource)
            {
                // Without a template each row here is a Label with the item's text. Xamarin.Forms'
                // ListView makes a TextCell instead.
                var content = itemTemplate?.CreateContent() as Element ?? new Label { Text = item?.ToString() };
                Adopt(content);
                content.BindingContext = item;
                Rows.Add(content); RowItems.Add(item);
            }
        }
        public override IEnumerable<Element> LogicalChildren => Rows;

        /// <summary>The user taps row <paramref name="index"/> (from 0).</summary>
        public abstract void TapRow(int index);
    }

    public class ListView : ItemsView
    {
        object selectedItem;
        public IEnumerable ItemsSource { get => Source; set => Source = value; }
        public DataTemplate ItemTemplate { get => Template; set => Template = value; }
        public bool HasUnevenRows { get; set; }
        public SeparatorVisibility SeparatorVisibility { get; set; }
        public object SelectedItem
        {
            get => selectedItem;
            set
            {
                if (Equals(selectedItem, value)) return;
                selectedItem = value;
                ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(value, RowItems.IndexOf(value)));
            }
        }
        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;
        /// <summary>
        /// Tapping the row that is already selected raises nothing here. There is also no
        /// ItemTapped event, which Xamarin.Forms' ListView raises on every tap.
        /// </summary>
        public override void TapRow(int index) => SelectedItem = RowItems[index];
    }

    public class CarouselView : ItemsView
    {
        public IEnumerable ItemsSource { get => Source; set => Source = value; }
        public DataTemplate ItemTemplate { get => Template; set => Template = value; }
        public override void TapRow(int index) { }
    }

}

namespace Xamarin.Forms.Xaml
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class XamlFilePathAttribute : Attribute
    {
        public XamlFilePathAttribute(string filePath = "") { }
    }
}
