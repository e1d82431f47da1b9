using System;
using System.Collections.Generic;
using System.Linq;
using Plugin.InputKit.Shared.Utils;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalneLio
{
    public partial class SearchPage : ContentPage
    {
        private void drpTable_SelectedItemChanged(object sender, SelectedItemChangedArgs e)
        {
            if (e.NewItem == null)
                return;
            strseltable = e.NewItem.ToString();
            int intguestcount = itemstab.Where(x => x.tableNo == e.NewItem.ToString()).Select(x => x.gustCount).FirstOrDefault();

            int intguesttotal = 0;
            lsguestnumber = new List<int>();
            for (int i = 0; i < intguestcount; i++)
            {
                intguesttotal = i + 1;
                lsguestnumber.Add(intguesttotal);
            }
            if (drpGuestno.ItemsSource != null)
                drpGuestno.SelectedItem = string.Empty;
            drpGuestno.ItemsSource = lsguestnumber;

        }

        private void drpGuestno_SelectedItemChanged(object sender, SelectedItemChangedArgs e)
        {
            if (e.NewItem == null)
                return;
            strselguest = Convert.ToString(e.NewItem.ToString());
        }
        private void imgAddvariance_Clicked(object sender, EventArgs e)
        {
            if (strseltable == null || strseltable == string.Empty)
            {
                DependencyService.Get<Imessage>().LongAlert("Please Select the Table");
                return;
            }
            if (strselguest == null || strselguest == string.Empty)
            {
                DependencyService.Get<Imessage>().LongAlert("Please Select the Guest");
                return;
            }
            if (waiterId <= 0)
            {
                DependencyService.Get<Imessage>().LongAlert("Please Select the Waiter");
                return;
            }

            var grid = (Grid)((Label)sender).Parent;
            var tmpGrid = (Grid)((StackLayout)grid.Children[0]).Children[0];
            Label lblItemname = (Label)((StackLayout)tmpGrid.Children[1]).Children[0];
            Span lblId = lblItemname.FormattedText.Spans[2];
            Span lblPrice = lblItemname.FormattedText.Spans[4];
            if (lblPrice.Text == null)
                lblPrice.Text = string.Empty;
            Label tmQuentity = (Label)((AbsoluteLayout)((StackLayout)tmpGrid.Children[0]).Children[0]).Children[1];
            Span tmpQuantity = tmQuentity.FormattedText.Spans[1];
            Entry db_entryqty = (Entry)grid.Children[4];
            Label lblMenuvaraince = (Label)grid.Children[10];
            Label lblItemid = (Label)grid.Children[11];
            Label lblMenunemu = (Label)grid.Children[12];

            int intvarianceid = lstmenuCustomization.Where(x => x.menuvVarianceId == Convert.ToInt32(lblMenuvaraince.Text)).Select(x => x.menuItemId).FirstOrDefault();

            PopupNavigation.PushAsync(new Extras(lstmenuCustomization.Where(x => x.menuItemId == intvarianceid).ToList(), strseltable, strselguest, waiterId));


        }

    }
}
