/*
 * Draws one vertical line spanning the full height of the view. The line turns ActiveColor once
 * LocationStatus reaches a threshold: Sending when IsArrivingStatus is true, Loaded otherwise. It
 * is dashed when IsInvolved is false, with the dash length stretched so whole dashes fill the line
 * exactly. Changes to IsInvolved and LocationStatus trigger a redraw. IsArrivingStatus has no
 * change callback, so changing it alone does not invalidate the surface.
 */
using System;
using Api.MISADEX.Sdk.Models.Shipments;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TalmeLix.Controls {
    [Preserve(AllMembers = true)]
    public class TimelineView : CustomSKCanvasView {
        private const float LineWidth = 1.83f;
        /// <summary>
        /// Target dash length as a multiple of the stroke width; CalculateDashLength adjusts it to
        /// fit.
        /// </summary>
        private const int DashLength = 3;

        public TimelineView() {
            PaintSurface += OnPaintSurface;
        }

        #region Properties
        public static readonly BindableProperty IsInvolvedProperty = BindableProperty.Create(
            nameof(IsInvolved), typeof(bool), typeof(TimelineView), false, BindingMode.OneWay, propertyChanged: OnBooleanChanged);

        public static readonly BindableProperty IsArrivingStatusProperty = BindableProperty.Create(
            nameof(IsArrivingStatus), typeof(bool), typeof(TimelineView), false, BindingMode.OneWay);

        public static readonly BindableProperty LocationStatusProperty = BindableProperty.Create(
            nameof(LocationStatus), typeof(LocationStatus), typeof(TimelineView), LocationStatus.NotInvolved, BindingMode.OneWay,
            propertyChanged: OnEnumChanged);

        public bool IsInvolved {
            get => (bool)GetValue(IsInvolvedProperty);
            set => SetValue(IsInvolvedProperty, value);
        }

        public bool IsArrivingStatus {
            get => (bool)GetValue(IsArrivingStatusProperty);
            set => SetValue(IsArrivingStatusProperty, value);
        }

        public LocationStatus LocationStatus {
            get => (LocationStatus)GetValue(LocationStatusProperty);
            set => SetValue(LocationStatusProperty, value);
        }
        #endregion

        #region Setters
        private static void OnBooleanChanged(BindableObject bindable, object o, object n) {
            if (bindable is SKCanvasView view && !object.Equals(o, n)) {
                view.InvalidateSurface();
            }
        }
        #endregion

        #region Drawing
        private void OnPaintSurface(object sender, SKPaintSurfaceEventArgs e) {
            var info = e.Info;
            var canvas = e.Surface.Canvas;

            canvas.Clear();

            // Calculate the scaling factor
            var scale = info.Height / (float)Height;

            // Static values for X axis
            var x = info.Width / 2;

            // Calculate the thickness of the line
            var w = LineWidth * scale;

            var startPoint = new SKPoint(x, 0);
            var endPoint = new SKPoint(x, info.Height);

            // The threshold is compared by the enum's underlying order.
            var locationStatus = IsArrivingStatus ? LocationStatus.Sending : LocationStatus.Loaded;

            DrawLine(canvas, w, startPoint, endPoint,
                LocationStatus >= locationStatus ? ActiveColor : DefaultColor, !IsInvolved);
        }

        /// <summary>
        /// With odd left true, as OnPaintSurface leaves it, the dash count is odd, so the line both
        /// starts and ends with a drawn dash. The phase of 2 * l is one full on/off interval, which
        /// is the same as no offset.
        /// </summary>
        private void DrawLine(SKCanvas canvas, float w, SKPoint p1, SKPoint p2, Color color, bool dash, bool odd = true) {
            SKPaint paint = null;
            SKPathEffect dashEffect = null;

            try {
                paint = new SKPaint {
                    Style = SKPaintStyle.Stroke,
                    Color = color.ToSKColor(),
                    StrokeWidth = w,
                    StrokeCap = SKStrokeCap.Butt
                };

                if (dash) {
                    // For the full-height line, the length is info.Height.
                    var l = CalculateDashLength(p2.Y - p1.Y, paint.StrokeWidth, odd);
                    dashEffect = SKPathEffect.CreateDash(new float[] { l, l }, 2 * l);
                    paint.PathEffect = dashEffect;
                }

                canvas.DrawLine(p1, p2, paint);
            } finally {
                dashEffect?.Dispose();
                paint?.Dispose();
            }
        }

        /// <summary>
        /// Example: totalLength 300 and strokeWidth 6 give a target of 18. 300 / 18 rounds to 17,
        /// which is already odd, so the result is 300 / 17 ≈ 17.65. An even count is first reduced
        /// by one to meet the requested parity.
        /// </summary>
        private static float CalculateDashLength(float totalLength, float strokeWidth, bool odd = false) {
            var l = strokeWidth * DashLength;
            var c = (int)Math.Round(totalLength / l, 0);

            if ((odd && c % 2 == 0) || (!odd && c % 2 != 0)) {
                c--;
            }

            return totalLength / c;
        }
        #endregion
    }
}
