/*
 * Draws one vertical line down the horizontal middle of a SkiaSharp canvas view, spanning the full
 * pixel height. The constructor hooks the paint handler. On each repaint the handler clears the
 * surface, turns the one-unit line width into pixels and passes it to a helper that creates, uses
 * and disposes a stroke paint.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.WindowsSpecific;
using XamarinEssentials = Xamarin.Essentials;

namespace TalmeLix.Controls
    {
        [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
        public class ActivityFeedView : CustomSKCanvasView
        {
            const float LineWidth = 1.0f;

            public ActivityFeedView()
            {
                PaintSurface += OnPaintSurface;
            }

            void OnPaintSurface(object sender, SKPaintSurfaceEventArgs e)
            {
                var imageInfo = e.Info;
                var canvas = e.Surface.Canvas;
                canvas.Clear();
                // Ratio of surface pixels to view units: a 300-pixel surface for a 100-unit-high
                // view gives 3, so the stroke becomes 3 pixels wide.
                float scale = imageInfo.Height / (float) Height;

                // Scale line width where necessary
                var w = imageInfo.Width / 2;
                var width_tmp = LineWidth * scale;
            
            DrawLine(canvas, width_tmp, new SKPoint (w, 0), new SKPoint(w, imageInfo.Height), DefaultColor);

        }

            void DrawLine(SKCanvas canvas, float w, SKPoint p1, SKPoint p2, Color color)
            {
                SKPaint paint = null;
                SKPathEffect pathEffect = null;

                // The butt cap stops the line exactly at its endpoints, and the finally block
                // disposes the native paint even if drawing throws.
                try
                {
                    // Draw with SKPaint
                    paint = new SKPaint()
                    {
                        Style = SKPaintStyle.Stroke,
                        Color = color.ToSKColor(),
                        StrokeWidth = w,
                        StrokeCap = SKStrokeCap.Butt
                    };

                    canvas.DrawLine(p1, p2, paint);
                }
                finally
                {
                    pathEffect?.Dispose();
                    paint?.Dispose();
                }
            }
        }
    }
