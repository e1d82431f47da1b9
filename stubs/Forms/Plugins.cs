// Stand-ins for Rg.Plugins.Popup, Plugin.InputKit, DLToolkit's FlowListView and Xam.Plugin.Connectivity (none is
// served here): only the members that src/ uses. Popups stack on the phone stand-in's screen; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public bool CloseWhenBackgroundIsClicked { get; set; } = true;
        public object Animation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task RemovePageAsync(PopupPage page, bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        class Navigation : IPopupNavigation
        {
            /// <summary>
            /// Returns a completed task at once and ignores animate, so an await of it resumes
            /// immediately.
            /// </summary>
            public Task PushAsync(PopupPage page, bool animate = true) { PopupStack.Add(page); page.SendAppearing(); return Task.CompletedTask; }
            /// <summary>
            /// Neither PopAsync nor RemovePageAsync sends disappearing to the page they take off
            /// the stack, although PushAsync sends appearing. Rg.Plugins.Popup's pages do get their
            /// disappearing call.
            /// </summary>
            public Task PopAsync(bool animate = true)
            {
                if (PopupStack.Count == 0) throw new IndexOutOfRangeException("No Page in PopupStack");
                PopupStack.RemoveAt(PopupStack.Count - 1);
                return Task.CompletedTask;
            }
            public Task RemovePageAsync(PopupPage page, bool animate = true)
            {
                if (!PopupStack.Remove(page)) throw new InvalidOperationException("The page has not been pushed yet or has been removed already");
                return Task.CompletedTask;
            }
        }

        /// <summary>The popups on screen, the top one last.</summary>
        public static List<PopupPage> PopupStack { get; } = new List<PopupPage>();
        public static IPopupNavigation Instance { get; } = new Navigation();
        public static Task PushAsync(PopupPage page, bool animate = true) => Instance.PushAsync(page, animate);
        public static Task PopAsync(bool animate = true) => Instance.PopAsync(animate);
        public static Task RemovePageAsync(PopupPage page, bool animate = true) => Instance.RemovePageAsync(page, animate);
    }
}

namespace Plugin.InputKit.Shared.Utils
{
    public class SelectedItemChangedArgs : EventArgs
    {
        public SelectedItemChangedArgs(object newItem) { NewItem = newItem; }
        public object NewItem { get; }
    }
}

namespace Plugin.InputKit.Shared.Controls
{
    using Plugin.InputKit.Shared.Utils;

    public class CheckBox : StackLayout
    {
        bool isChecked;
        public string Text { get; set; }
        public object CommandParameter { get; set; }
        public Color Color { get; set; }
        public Color TextColor { get; set; }
        public Color BorderColor { get; set; }
        public double TextFontSize { get; set; }
        public bool IsChecked
        {
            get => isChecked;
            set { if (isChecked == value) return; isChecked = value; CheckChanged?.Invoke(this, EventArgs.Empty); }
        }
        public event EventHandler CheckChanged;
    }

    public class AdvancedEntry : StackLayout
    {
        string text;
        public string Text
        {
            get => text;
            set { var old = text; text = value; if (old != value) TextChanged?.Invoke(this, new TextChangedEventArgs()); }
        }
        public string Placeholder { get; set; }
        public Color TextColor { get; set; }
        public double TextFontSize { get; set; }
        public string FontFamily { get; set; }
        public Keyboard Keyboard { get; set; }
        public bool IsPassword { get; set; }
        public event EventHandler<TextChangedEventArgs> TextChanged;
    }

    public class Dropdown : StackLayout
    {
        object selectedItem;
        IList itemsSource;
        public IList ItemsSource { get => itemsSource; set { itemsSource = value; if (value == null || !value.Contains(selectedItem)) selectedItem = null; } }
        public object SelectedItem
        {
            get => selectedItem;
            set
            {
                if (Equals(selectedItem, value)) return;
                selectedItem = value;
                SelectedItemChanged?.Invoke(this, new SelectedItemChangedArgs(value));
            }
        }
        public string Title { get; set; }
        public string Placeholder { get; set; }
        public Color PlaceholderColor { get; set; }
        public Color TitleColor { get; set; }
        public Color TextColor { get; set; }
        public Color BorderColor { get; set; }
        public double FontSize { get; set; }
        public string FontFamily { get; set; }
        public ImageSource ArrowImage { get; set; }
        public float CornerRadius { get; set; }
        public event EventHandler<SelectedItemChangedArgs> SelectedItemChanged;
    }
}

namespace DLToolkit.Forms.Controls
{
    public class FlowListView : ListView
    {
        public IEnumerable FlowItemsSource { get => ItemsSource; set => ItemsSource = value; }
        public DataTemplate FlowColumnTemplate { get => ItemTemplate; set => ItemTemplate = value; }
        public int FlowColumnCount { get; set; }
        public event EventHandler<ItemTappedEventArgs> FlowItemTapped;
        public override void TapRow(int index) => FlowItemTapped?.Invoke(this, new ItemTappedEventArgs(RowItems[index]));
    }
}

namespace Plugin.Connectivity
{
    public class Connectivity
    {
        /// <summary>True when a network interface of this machine is up (loopback counts: the backend runs here).</summary>
        public bool IsConnected => NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up
            || n.NetworkInterfaceType == NetworkInterfaceType.Loopback);
    }

    public static class CrossConnectivity
    {
        public static Connectivity Current { get; } = new Connectivity();
    }
}
