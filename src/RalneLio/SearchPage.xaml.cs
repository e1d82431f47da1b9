using DLToolkit.Forms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace RalneLio 
{
	public partial class SearchPage : ItemsPage
	{ 
	}	
}
