// Stand-in for FFImageLoading.Forms: CachedImage, an Image carrying the transformations applied to its picture; nothing is drawn.
using System.Collections.Generic;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public static readonly BindableProperty TransformationsProperty = BindableProperty.Create(nameof(Transformations),
            typeof(List<ITransformation>), typeof(CachedImage), defaultValueCreator: b => new List<ITransformation>());

        public List<ITransformation> Transformations
        {
            get => (List<ITransformation>)GetValue(TransformationsProperty);
            set => SetValue(TransformationsProperty, value);
        }
    }
}

namespace FFImageLoading.Forms.Args
{
    // Keeps the namespace the app imports; no member of it is used.
    static class Namespace { }
}
