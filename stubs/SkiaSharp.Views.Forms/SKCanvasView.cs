// Stand-in for SkiaSharp.Views.Forms: SKCanvasView paints through SkiaSharp onto a surface of the view's size and raises PaintSurface.
using System;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info) { Surface = surface; Info = info; }
        public SKSurface Surface { get; }
        public SKImageInfo Info { get; }
    }

    public class SKCanvasView : View
    {
        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        /// <summary>Paints now, one pixel per layout unit; a view not yet laid out has nothing to paint.</summary>
        public void InvalidateSurface()
        {
            var info = new SKImageInfo((int)Math.Ceiling(Width), (int)Math.Ceiling(Height));
            if (info.Width <= 0 || info.Height <= 0)
                return;
            using (var surface = SKSurface.Create(info))
            {
                OnPaintSurface(new SKPaintSurfaceEventArgs(surface, info));
                surface.Canvas.Flush();
            }
        }

        protected virtual void OnPaintSurface(SKPaintSurfaceEventArgs e) => PaintSurface?.Invoke(this, e);

        // A new size is a new surface, repainted as the device would.
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            InvalidateSurface();
        }
    }

    public static class Extensions
    {
        public static SKColor ToSKColor(this Color color) =>
            new SKColor(ToByte(color.R), ToByte(color.G), ToByte(color.B), ToByte(color.A));

        // Color.Default carries -1 components: they become 0.
        static byte ToByte(double component) => (byte)Math.Round(Math.Max(0, Math.Min(1, component)) * 255);
    }
}
