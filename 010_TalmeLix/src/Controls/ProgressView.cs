/*
 * Draws a vertical progress track with SkiaSharp: a "from" circle at the top, a "to" circle at the
 * bottom, and a line between them. The line is painted in ActiveColor up to Progress percent and
 * in DefaultColor for the rest. Each circle's colour and fill come from ordering comparisons on
 * its LocationStatus. Property changes call InvalidateSurface, and OnPaintSurface then redraws
 * everything from the current values using the inherited ActiveColor and DefaultColor.
 */
using System;
using Api.MISADEX.Sdk.Models.Shipments;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix.Controls {
    [Preserve(AllMembers = true)]
    public class ProgressView : CustomSKCanvasView {
        /// <summary>
        /// Sizes are in view units; OnPaintSurface multiplies them by the pixel scale.
        /// </summary>
        private const float LocationRadius = 5;
        private const float LineWidth = 2;

        public ProgressView() {
            PaintSurface += OnPaintSurface;
        }

        #region Properties
        public static readonly BindableProperty FromLocationStatusProperty = BindableProperty.Create(
            nameof(FromLocationStatus), typeof(LocationStatus), typeof(ProgressView), LocationStatus.NotInvolved, BindingMode.OneWay,
            propertyChanged: OnEnumChanged);

        public static readonly BindableProperty ToLocationStatusProperty = BindableProperty.Create(
            nameof(ToLocationStatus), typeof(LocationStatus), typeof(ProgressView), LocationStatus.NotInvolved, BindingMode.OneWay,
            propertyChanged: OnEnumChanged);

        /// <summary>
        /// The 0–100 clamp lives only in the Progress setter; bindings and direct SetValue calls
        /// skip it.
        /// </summary>
        public static readonly BindableProperty ProgressProperty = BindableProperty.Create(
            nameof(Progress), typeof(int), typeof(ProgressView), 0, BindingMode.OneWay,
            propertyChanged: OnIntegerChanged);

        public static readonly BindableProperty BottomOffsetProperty = BindableProperty.Create(
            nameof(BottomOffset), typeof(float), typeof(ProgressView), 0f, BindingMode.OneWay,
            propertyChanged: OnFloatChanged);

        public static readonly BindableProperty TopOffsetProperty = BindableProperty.Create(
            nameof(TopOffset), typeof(float), typeof(CustomSKCanvasView), 0f, BindingMode.OneWay,
            propertyChanged: OnFloatChanged);

        public LocationStatus FromLocationStatus {
            get => (LocationStatus)GetValue(FromLocationStatusProperty);
            set => SetValue(FromLocationStatusProperty, value);
        }

        public LocationStatus ToLocationStatus {
            get => (LocationStatus)GetValue(ToLocationStatusProperty);
            set => SetValue(ToLocationStatusProperty, value);
        }

        public float BottomOffset {
            get => (float)GetValue(BottomOffsetProperty);
            set => SetValue(BottomOffsetProperty, value);
        }

        /// <summary>
        /// Values outside the range are clamped, so 150 is stored as 100 and -5 as 0.
        /// </summary>
        public int Progress {
            get => (int)GetValue(ProgressProperty);
            set {
                if (value < 0) {
                    SetValue(ProgressProperty, 0);
                } else if (value > 100) {
                    SetValue(ProgressProperty, 100);
                } else {
                    SetValue(ProgressProperty, value);
                }
            }
        }

        public float TopOffset {
            get => (float)GetValue(TopOffsetProperty);
            set => SetValue(TopOffsetProperty, value);
        }
        #endregion

        #region Setters
        /// <summary>
        /// Comparing old and new values avoids redrawing when the stored value did not actually
        /// change.
        /// </summary>
        protected static void OnFloatChanged(BindableObject bindable, object o, object n) {
            if (bindable is SKCanvasView view && !object.Equals(o, n)) {
                view.InvalidateSurface();
            }
        }

        private static void OnIntegerChanged(BindableObject bindable, object o, object n) {
            if (bindable is SKCanvasView view && !object.Equals(o, n)) {
                view.InvalidateSurface();
            }
        }
        #endregion

        #region Drawing
        /// <summary>
        /// Rebuilds the whole picture on each paint, so drawing depends only on the current
        /// property values.
        /// </summary>
        private void OnPaintSurface(object sender, SKPaintSurfaceEventArgs e) {
            var info = e.Info;
            var canvas = e.Surface.Canvas;

            canvas.Clear();

            // Calculate the scaling factor
            var scale = info.Height / (float)Height;

            // Static values for X axis
            var x = info.Width / 2;

            // Define colors
            var ActiveColor = this.ActiveColor;
            var DefaultColor = this.DefaultColor;

            // Define sizes
            var circleRadius = LocationRadius * scale;
            var lineWidth = LineWidth * scale;

            // Define positions
            var startPointY = TopOffset * scale + (circleRadius * 2);
            // A circle diameter is reserved at each end; the "to" circle is centred one radius
            // below endPointY and the "from" circle one radius above startPointY, so each circle
            // touches its end of the line.
            var endPointY = info.Height - BottomOffset * scale - (circleRadius * 2);
            // Example: Height 100 and info.Height 300 give scale 3 and radius 15. With zero
            // offsets, start is 30 and end is 270, so Progress 50 gives 30 + 240 * 50 / 100 = 150.
            var progressPointY = startPointY + ((endPointY - startPointY) * Progress / 100);

            // Draw main progress line
            if (Progress > 0) {
                // Skipped at 0, where progressPointY equals startPointY and the line would have no
                // length.
                DrawLine(
                    canvas, lineWidth,
                    new SKPoint(x, startPointY),
                    new SKPoint(x, progressPointY),
                    ActiveColor);
            }

            // Draw the remaining line
            if (Progress < 100) {
                // Skipped at 100, where the active line already reaches endPointY.
                DrawLine(
                    canvas, lineWidth,
                    new SKPoint(x, progressPointY),
                    new SKPoint(x, endPointY),
                    DefaultColor);
            }

            // Draw 'from' position
            DrawCircle(canvas,
                lineWidth,
                circleRadius,
                new SKPoint(x, startPointY - circleRadius),
                FromLocationStatus >= LocationStatus.Sending ? ActiveColor : DefaultColor,
                FromLocationStatus >= LocationStatus.Loaded ? SKPaintStyle.Fill : SKPaintStyle.Stroke);

            // Draw 'to' position
            DrawCircle(canvas,
                lineWidth,
                circleRadius,
                new SKPoint(x, endPointY + circleRadius),
                ToLocationStatus >= LocationStatus.Sending ? ActiveColor : DefaultColor,
                ToLocationStatus >= LocationStatus.Delivered ? SKPaintStyle.Fill : SKPaintStyle.Stroke);
        }

        /// <summary>
        /// A fresh SKPaint is created per call and disposed in finally even if drawing throws. The
        /// butt cap keeps the stroke from extending past p1 and p2 into the circles.
        /// </summary>
        private void DrawLine(SKCanvas canvas, float w, SKPoint p1, SKPoint p2, Color color) {
            SKPaint paint = null;

            try {
                paint = new SKPaint {
                    Style = SKPaintStyle.Stroke,
                    Color = color.ToSKColor(),
                    StrokeWidth = w,
                    StrokeCap = SKStrokeCap.Butt
                };

                canvas.DrawLine(p1, p2, paint);
            } finally {
                paint?.Dispose();
            }
        }

        /// <summary>
        /// Stroke style draws a hollow ring of width w and Fill draws a solid disc; antialiasing is
        /// on here but not for lines.
        /// </summary>
        private void DrawCircle(SKCanvas canvas, float w, float r, SKPoint p, Color color, SKPaintStyle style) {
            if (canvas == null) {
                throw new ArgumentNullException(nameof(canvas));
            }

            SKPaint paint = null;

            try {
                paint = new SKPaint {
                    Style = style,
                    Color = color.ToSKColor(),
                    StrokeWidth = w,
                    IsAntialias = true
                };

                canvas.DrawCircle(p, r, paint);
            } finally {
                paint?.Dispose();
            }
        }
        #endregion
    }
}
