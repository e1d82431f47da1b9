/*
 * Builds a four-tab page whose tabs start as empty placeholders and are swapped for the real
 * screen the first time each is selected. The constructor selects the tab whose title matches
 * strPage, ignoring case, or else the first tab. It fills that tab directly, and only then
 * subscribes Tab_Changed to later switches.
 */
using System;
using Xamarin.Forms;

namespace RalneLio
{
    public class MasterDetailMenuDetail : TabbedPage
    {
        public MasterDetailMenuDetail(string strPage)
        {
            // Each screen starts its own timers and HTTP calls when made, so a tab holds an empty page until it is shown.
            Children.Add(new ContentPage { Title = "Tables" });
            Children.Add(new ContentPage { Title = "home" });
            Children.Add(new ContentPage { Title = "menu" });
            Children.Add(new ContentPage { Title = "Myord" });
            CurrentPage = Children[0];
            foreach (Page tab in Children)
            {
                if (string.Equals(tab.Title, strPage, StringComparison.OrdinalIgnoreCase))
                {
                    CurrentPage = tab;
                }
            }
            Tab_Changed(this, EventArgs.Empty);
            CurrentPageChanged += Tab_Changed;
        }

        void Tab_Changed(object sender, EventArgs e)
        {
            int index = Children.IndexOf(CurrentPage);
            // A tab whose placeholder was already replaced no longer holds exactly a ContentPage,
            // so coming back to it keeps its screen instead of building a new one.
            if (index < 0 || CurrentPage.GetType() != typeof(ContentPage))
            {
                return;
            }
            Page page;
            switch (CurrentPage.Title)
            {
                case "Tables":
                    page = new Table();
                    break;
                case "home":
                    page = new Home();
                    break;
                case "menu":
                    page = new MenuPage();
                    break;
                // Any other title, here only Myord, gets MyOrder.
                default:
                    page = new MyOrder();
                    break;
            }
            page.Title = CurrentPage.Title;
            Children[index] = page;
            // Selecting the new page can re-enter this handler, which then returns at the type
            // check above.
            CurrentPage = page;
        }
    }
}
