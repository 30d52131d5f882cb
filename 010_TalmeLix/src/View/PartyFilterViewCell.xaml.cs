namespace TalmeLix.View
{
    using Xam.Controls;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>
    ///     This class glues all pieces of the <see cref="PartyFilterViewCell" /> together.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PartyFilterViewCell : CustomSelectionViewCell
    {
        //---------------------------------------------------------------------------------------------
        // CTOR
        //---------------------------------------------------------------------------------------------
        public PartyFilterViewCell() => InitializeComponent();
    }
}
