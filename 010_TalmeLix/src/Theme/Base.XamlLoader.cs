/*
 * Fills the Base resource dictionary at runtime by parsing the XAML associated with its type.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.Theme
{
    public partial class Base : ResourceDictionary
    {
        private void __InitComponentRuntime()
        {
#pragma warning disable
            // typeof(Base) picks which XAML gets loaded into this instance.
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(Base));
#pragma warning restore
        }
    }
}
