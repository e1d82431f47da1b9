// Stand-in for the phone that hosts RalneLio (the host's part only: what MainActivity and the renderers would do).
// It creates App, registers the Imessage toast, runs timers and async continuations on one UI thread, takes the
// user's commands and prints the page on top as text, one visible element a line, with its x:Name where it has one.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Plugin.InputKit.Shared.Controls;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace RalneLio.Phone
{
    /// <summary>The platform's toast: prints the text.</summary>
    public class Toast : Imessage
    {
        public List<string> Shown { get; } = new List<string>();
        /// <summary>
        /// Long and short alerts are recorded alike, so the time a platform toast would stay on
        /// screen plays no part.
        /// </summary>
        public void LongAlert(string message) => Shown.Add(message);
        public void ShortAlert(string message) => Shown.Add(message);
    }

    public class Phone
    {
        public Toast Toast { get; } = new Toast();
        int toastsSeen, alertsSeen, errorsSeen;

        /// <summary>Starts the app as the phone does: a new App on the UI thread, its first page shown.</summary>
        public Phone Start() => OnUiThread(() =>
        {
            DismissAlerts();
            UiLoop.RunUntilIdle();
            UiLoop.Reset();
            UiLoop.Install();
            Application.Alerts.Clear();
            PopupNavigation.PopupStack.Clear();
            DependencyService.RegisterSingleton<Imessage>(Toast);
            new App();
            UiLoop.RunUntilIdle();
            return this;
        });

        /// <summary>Runs a step as the UI thread: async continuations come back to the loop, not the caller's context.</summary>
        static T OnUiThread<T>(Func<T> step)
        {
            var caller = System.Threading.SynchronizationContext.Current;
            try { UiLoop.Install(); return step(); }
            finally { System.Threading.SynchronizationContext.SetSynchronizationContext(caller); }
        }

        /// <summary>The page on top: popup, else modal page, else MainPage; a TabbedPage shows its current child.</summary>
        public Page Top
        {
            get
            {
                Page page = PopupNavigation.PopupStack.LastOrDefault();
                page ??= Application.Navigator.Top;
                while (page is TabbedPage tabs && tabs.CurrentPage != null) page = tabs.CurrentPage;
                return page;
            }
        }

        /// <summary>The tab titled TITLE of the tabbed page on top (no popup open, no element showing TITLE), or null.</summary>
        Page Tab(string title) => PopupNavigation.PopupStack.Count > 0 || Walk(Top).Any(e => e.StyleId == title || Text(e)?.Trim() == title) ? null
            : (Application.Navigator.Top as TabbedPage)?.Children.FirstOrDefault(p => p.Title == title);

        /// <summary>Runs one command line and returns what the phone shows after it.</summary>
        public string Do(string line) => OnUiThread(() => Run(line));

        string Run(string line)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return Show();
            string Rest(int from) => string.Join(" ", words.Skip(from));
            if (words[0] != "answer" && words[0] != "show" && words[0] != "wait")
                DismissAlerts(); // a touch outside dismisses it
            try
            {
                switch (words[0])
                {
                    case "type":
                        if (words.Length >= 5 && int.TryParse(words[2], out var trow) && Find(Top, words[1]) is ItemsView) SetText(Find(Row(words[1], trow), words[3]), Rest(4));
                        else SetText(Find(Top, words[1]), Rest(2));
                        break;
                    case "tap":
                        if (words.Length >= 4 && int.TryParse(words[2], out var row)) Tap(Find(Row(words[1], row), Rest(3)));
                        else if (Tab(Rest(1)) is Page tab) ((TabbedPage)tab.Parent).CurrentPage = tab;
                        else Tap(Find(Top, Rest(1)));
                        break;
                    case "select": List(words[1]).TapRow(int.Parse(words[2]) - 1); break;
                    case "pick": Pick(Find(Top, words[1]), Rest(2)); break;
                    case "check":
                        var box = (CheckBox)(words.Length >= 4 ? Find(Row(words[3], int.Parse(words[2])), words[1]) : Find(Top, words[1]));
                        box.IsChecked = !box.IsChecked;
                        break;
                    case "answer": Answer(Rest(1)); break;
                    case "back": Back(); break;
                    case "wait": UiLoop.Wait(double.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); break;
                    case "show": break;
                    default: return "unknown command: " + words[0] + "\n";
                }
            }
            catch (Exception e) when (e is InvalidOperationException || e is IndexOutOfRangeException || e is ArgumentException || e is InvalidCastException || e is FormatException)
            {
                UiLoop.RunUntilIdle();
                return "cannot: " + e.Message + "\n" + Show();
            }
            UiLoop.RunUntilIdle();
            return Show();
        }

        /// <summary>New toasts, alerts and errors, then the page on top.</summary>
        public string Show()
        {
            var sb = new StringBuilder();
            foreach (var t in Toast.Shown.Skip(toastsSeen)) sb.AppendLine("toast: " + t);
            toastsSeen = Toast.Shown.Count;
            lock (UiLoop.Errors)
            {
                foreach (var e in UiLoop.Errors.Skip(errorsSeen)) sb.AppendLine("error: " + e.GetType().Name + ": " + e.Message);
                errorsSeen = UiLoop.Errors.Count;
            }
            foreach (var a in Application.Alerts.Skip(alertsSeen)) sb.AppendLine("alert: " + a.Title + ": " + a.Message + " [" + string.Join(", ", new[] { a.Accept, a.Cancel }.Where(b => b != null)) + "]");
            alertsSeen = Application.Alerts.Count;
            var top = Top;
            sb.AppendLine("== " + top.GetType().Name + " ==");
            Print(top, sb, "");
            return sb.ToString();
        }

        static void DismissAlerts()
        {
            foreach (var open in Application.Alerts.Where(a => !a.Answer.Task.IsCompleted).ToList()) open.Answer.SetResult(false);
        }

        void Answer(string button)
        {
            var alert = Application.Alerts.FirstOrDefault(a => !a.Answer.Task.IsCompleted) ?? throw new InvalidOperationException("no alert is open");
            if (button != alert.Accept && button != alert.Cancel) throw new ArgumentException("the alert has no button " + button);
            alert.Answer.SetResult(button == alert.Accept && alert.Accept != null);
        }

        void Back()
        {
            var popup = PopupNavigation.PopupStack.LastOrDefault();
            if (popup != null) { if (!popup.SendBackButtonPressed()) PopupNavigation.PopupStack.Remove(popup); return; }
            // When nothing handles back and no modal page is open, PopModalAsync does nothing and
            // the app stays on its page, whereas Android back on the last page closes the
            // activity.
            if (!Top.SendBackButtonPressed()) Application.Current.MainPage.Navigation.PopModalAsync();
        }

        public static bool Visible(Element e) => !(e is VisualElement v) || v.IsVisible;

        static IEnumerable<Element> Walk(Element root)
        {
            yield return root;
            foreach (var child in root.LogicalChildren.Where(Visible))
                foreach (var e in Walk(child)) yield return e;
        }

        /// <summary>The visible element named NAME (x:Name), else the one whose text is TEXT.</summary>
        public static Element Find(Element root, string nameOrText)
        {
            var all = Walk(root).ToList();
            var matches = all.Where(e => e.StyleId == nameOrText).Concat(all.Where(e => Text(e)?.Trim() == nameOrText.Trim())).ToList();
            return matches.FirstOrDefault(e => e is Button || e is ImageButton) ?? matches.FirstOrDefault()
                ?? throw new InvalidOperationException("nothing named or showing \"" + nameOrText + "\"");
        }

        public ItemsView List(string name) => Find(Top, name) as ItemsView ?? throw new InvalidOperationException(name + " is not a list");

        public Element Row(string list, int row)
        {
            var rows = List(list).Rows;
            if (row < 1 || row > rows.Count) throw new ArgumentException(list + " has no row " + row);
            return rows[row - 1];
        }

        static void SetText(Element e, string text)
        {
            var prop = e.GetType().GetProperty("Text");
            if (!(e is InputView || e is AdvancedEntry) || prop == null) throw new InvalidOperationException(e.StyleId + " takes no text");
            // The text is set as given, so IsEnabled, MaxLength and the keyboard type do not limit
            // it the way typing on a device would.
            prop.SetValue(e, text);
        }

        static void Tap(Element e)
        {
            // Buttons are clicked without checking IsEnabled, and check boxes toggle the same way,
            // whereas a disabled control on a device ignores the touch.
            if (e is Button b) { b.SendClicked(); return; }
            if (e is ImageButton ib) { ib.SendClicked(); return; }
            for (var x = e; x != null; x = x.Parent)
            {
                var taps = (x as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList() ?? (x as Span)?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
                if (taps != null && taps.Count > 0) { foreach (var t in taps) t.SendTapped(x as View); return; }
            }
            throw new InvalidOperationException((e.StyleId ?? Text(e)) + " cannot be tapped");
        }

        static void Pick(Element e, string item)
        {
            var drop = e as Dropdown ?? throw new InvalidOperationException(e.StyleId + " is not a picker");
            var found = drop.ItemsSource?.Cast<object>().FirstOrDefault(i => Convert.ToString(i) == item);
            drop.SelectedItem = found ?? throw new ArgumentException(e.StyleId + " has no item " + item);
        }

        /// <summary>What an element shows as its text, or null.</summary>
        public static string Text(Element e) => e switch
        {
            Label l => l.FormattedText != null ? l.FormattedText.ToString() : l.Text,
            Button b => b.Text ?? (b.ImageSource ?? b.Image)?.ToString(),
            Span s => s.Text,
            InputView i => i.Text,
            AdvancedEntry a => a.Text,
            CheckBox c => c.Text,
            Image i => i.Source?.ToString(),
            ImageButton ib => ib.Source?.ToString(),
            _ => null,
        };

        static string Describe(Element e)
        {
            string name = e.StyleId == null ? "" : " " + e.StyleId;
            switch (e)
            {
                case Label l: return "label" + name + ": " + Text(l);
                case Button b: return "button" + name + ": " + Text(b);
                case ImageButton ib: return "imagebutton" + name + ": " + ib.Source;
                case Entry en: return "entry" + name + ": " + (en.IsPassword ? new string('*', en.Text?.Length ?? 0) : en.Text) + (string.IsNullOrEmpty(en.Text) ? "(" + en.Placeholder + ")" : "");
                case InputView iv: return "editor" + name + ": " + iv.Text;
                case AdvancedEntry ae: return "entry" + name + ": " + ae.Text + (string.IsNullOrEmpty(ae.Text) ? "(" + ae.Placeholder + ")" : "");
                case CheckBox cb: return "check" + name + ": [" + (cb.IsChecked ? "x" : " ") + "] " + cb.Text;
                case Dropdown d: return "picker" + name + ": " + (d.SelectedItem ?? "(" + (d.Placeholder ?? d.Title) + ")") + " of [" + string.Join(", ", (d.ItemsSource ?? new object[0]).Cast<object>()) + "]";
                case Image im when im.GestureRecognizers.Count > 0: return "tap" + name + ": " + im.Source;
                case ItemsView lv: return "list" + name + ": " + lv.Rows.Count + " rows";
                default: return null;
            }
        }

        static void Print(Element e, StringBuilder sb, string indent)
        {
            if (e is ItemsView list)
            {
                sb.AppendLine(indent + Describe(e));
                for (int i = 0; i < list.Rows.Count; i++)
                {
                    var cells = Walk(list.Rows[i]).Select(c => c is Image im && im.GestureRecognizers.Count == 0 ? "image: " + im.Source : Describe(c)).Where(d => d != null && !d.EndsWith(": "));
                    sb.AppendLine(indent + "  " + (i + 1) + ". " + string.Join(" | ", cells));
                }
                return;
            }
            var line = Describe(e);
            if (line != null && (e.StyleId != null || !line.EndsWith(": "))) sb.AppendLine(indent + line);
            if (e is Label || e is Dropdown || e is CheckBox || e is AdvancedEntry) return;
            foreach (var child in e.LogicalChildren.Where(Visible)) Print(child, sb, indent);
        }
    }
}
