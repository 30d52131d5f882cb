/*
 * Code-behind for a compiled XAML cell deriving from CustomSelectionViewCell.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.View
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CountryFilterViewCell : Xam.Controls.CustomSelectionViewCell
	{
		public CountryFilterViewCell ()
		{
			// Builds the controls declared in this cell's XAML.
			InitializeComponent ();
		}
	}
}
