/*
 * Describes one selectable customisation row: its name, short name and optional price, the menu,
 * variance and customisation ids it belongs to, and the table, guest and waiter it is chosen for.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RalneLio
{
    // one row of the Extras popup: a customisation of a menu item for a table and guest; IsSelected shows its tick
    public class HelperModel : INotifyPropertyChanged
    {
        bool isSelected;
        /// <summary>
        /// Only this property raises PropertyChanged, named through CallerMemberName. It raises it
        /// on every set, even when the value is unchanged.
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                OnPropertyChanged();
            }
        }
        public string Name { get; set; }
        public string itemshortname { get; set; }
        public decimal? Price { get; set; }
        public int menuCustomizationId { get; set; }
        public int menuItemId { get; set; }
        public int menuvVarianceId { get; set; }
        public string tableno { get; set; }
        public string guestno { get; set; }
        public int Waiterid { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
