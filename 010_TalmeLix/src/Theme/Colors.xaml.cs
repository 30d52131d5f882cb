using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TalmeLix.Theme
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public class Colors : ResourceDictionary
    {
        public const string Cold = nameof(Cold);

        public const string Concrete = nameof(Concrete);

        public const string Renroto = nameof(Renroto);

        public const string Negative = nameof(Negative);

        public const string Hot = nameof(Hot);

        public const string Snow = nameof(Snow);

        public const string Tangerine = nameof(Tangerine);

        public const string TangerineHexCode = "#F8B711";

        public const string Wolf = nameof(Wolf);

        public const string WolfHexCode = "#A9B0BA";

        public const string RenrotoHexCode = "#003153";

        public const string SnowHexCode = "#ffffff";

        public const string SmokeHexCode = "#788393";

        public Colors()
        {
            this.InitializeComponent();
        }

        [System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent()
        {
#pragma warning disable
            if (Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(
                    new Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery
                        {
                            AssemblyName = typeof(Colors).GetTypeInfo().Assembly.GetName(),
                            ResourcePath = "Theme/Colors.xaml",
                            Instance = this
                        }))
            {
                this.__InitComponentRuntime();
                return;
            }
            if (Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null
                && Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(this.GetType()) != null)
            {
                this.__InitComponentRuntime();
                return;
            }
#pragma warning restore
            Color color = new Color(0d, 0.1921568661928177d, 0.32549020648002625d, 1d);
            Color color1 = new Color(0.9725490212440491d, 0.7176470756530762d, 0.06666667014360428d, 1d);
            Color color2 = new Color(1d, 1d, 1d, 1d);
            Color color3 = new Color(0.9607843160629272d, 0.9647058844566345d, 0.9686274528503418d, 1d);
            Color color4 = new Color(0.6666666865348816d, 0.7058823704719543d, 0.7372549176216125d, 1d);
            Color color5 = new Color(0.5960784554481506d, 0.6431372761726379d, 0.6823529601097107d, 1d);
            Color color6 = new Color(0.47058823704719543d, 0.5137255191802979d, 0.5764706134796143d, 1d);
            Color color7 = new Color(0.18039216101169586d, 0.33725491166114807d, 0.4470588266849518d, 1d);
            Color color8 = new Color(0.9764705896377563d, 0.7686274647712708d, 0.23529411852359772d, 1d);
            Color color9 = new Color(0.43921568989753723d, 0.7686274647712708d, 0.8235294222831726d, 1d);
            Color color10 = new Color(0.8588235378265381d, 0.2078431397676468d, 0.14901961386203766d, 1d);
            Color color11 = new Color(0.7647058963775635d, 0.14509804546833038d, 0.14509804546833038d, 1d);
            Color color12 = new Color(0.32549020648002625d, 0.6470588445663452d, 0.2823529541492462d, 1d);
            Color color13 = new Color(0.9960784316062927d, 0.9725490212440491d, 0.9137254953384399d, 1d);
            Color color14 = new Color(0.9764705896377563d, 0.9215686321258545d, 0.9215686321258545d, 1d);
            Color color15 = new Color(0.9372549057006836d, 0.9647058844566345d, 0.9333333373069763d, 1d);
            Color color16 = new Color(0.9960784316062927d, 0.9725490212440491d, 0.9137254953384399d, 1d);
            Color color17 = new Color(0.9058823585510254d, 0.9254902005195618d, 0.9372549057006836d, 1d);
            Color color18 = new Color(0.9921568632125854d, 0.9529411792755127d, 0.8549019694328308d, 1d);
            Color transparent = Color.Transparent;
            Color color19 = new Color(0, 0, 0, 0.6000000238418579);
            var resourceDictionary1 = this;
            var nameScope1 = new Xamarin.Forms.Internals.NameScope();
            resourceDictionary1.Add(Colors.Renroto, color);
            resourceDictionary1.Add(Colors.Tangerine, color1);
            resourceDictionary1.Add(Colors.Snow, color2);
            resourceDictionary1.Add("Silver", color3);
            resourceDictionary1.Add(Colors.Concrete, color4);
            resourceDictionary1.Add(Colors.Wolf, color5);
            resourceDictionary1.Add("Smoke", color6);
            resourceDictionary1.Add("Indigo", color7);
            resourceDictionary1.Add("Autumn", color8);
            resourceDictionary1.Add(Colors.Cold, color9);
            resourceDictionary1.Add(Colors.Hot, color10);
            resourceDictionary1.Add(Colors.Negative, color11);
            resourceDictionary1.Add("Positive", color12);
            resourceDictionary1.Add("Unread", color13);
            resourceDictionary1.Add("StatusNegative", color14);
            resourceDictionary1.Add("StatusPositive", color15);
            resourceDictionary1.Add("StatusUnread", color16);
            resourceDictionary1.Add("StatusNeutral", color17);
            resourceDictionary1.Add("StatusHighlight", color18);
            resourceDictionary1.Add("Transparent", transparent);
            resourceDictionary1.Add("PopupTransparent", color19);
        }

        void __InitComponentRuntime()
        {
#pragma warning disable
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(Colors));
#pragma warning restore
        }

    }
}
