/*
 * Android renderer for ExtendedFrame, with a drawable that paints the frame by hand: an optional
 * blurred shadow, a solid or two-color gradient background, and a border that may end in a half
 * circle on the right. The drawable renders into a bitmap larger than its bounds by twice the
 * shadow size on each side and draws it shifted back, so the frame fills the bounds and the shadow
 * spills past them. Frame property changes that affect its looks lead to a redraw through
 * InvalidateSelf. The renderer skips background color changes and keeps outline clipping in step
 * with IsClippedToBounds.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using garbeRex.Thyroid.Controls;
using garbeRex.Thyroid.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AColor = Android.Graphics.Color;
using AMath = System.Math;
using AView = Android.Views.View;

[assembly: ExportRenderer(typeof(ExtendedFrame), typeof(ExtendedFrameRenderer))]
namespace garbeRex.Thyroid.Droid.Renderers
{
    public class ExtendedFrameRenderer : VisualElementRenderer<Frame>
    {
        /// <summary>
        /// Set once the Background drawable has been disposed, so a second Dispose(true) skips it.
        /// </summary>
        private bool _disposed;

        public ExtendedFrameRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Background color changes return before the base handler, so the base renderer's own
            // background color handling never runs for them.
            if (e.PropertyName == VisualElement.BackgroundColorProperty.PropertyName)
            {
                return;
            }

            // Clipping follows IsClippedToBounds and is reapplied on every other property change,
            // not only when that property changes.
            ClipToOutline = Element.IsClippedToBounds;
            base.OnElementPropertyChanged(sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            // Base disposal runs first; the Background drawable is then disposed only on an
            // explicit dispose and only once.
            base.Dispose(disposing);
            if (!disposing || _disposed)
            {
                return;
            }

            Background.Dispose();
            _disposed = true;
        }

        /// <summary>
        /// Drawable that holds a subscription to the frame's PropertyChanged from construction
        /// until disposal and reads the frame's properties afresh each time it draws.
        /// </summary>
        private class FrameDrawable : Drawable
        {
            private ExtendedFrame _frame;
            /// <summary>
            /// Converts device-independent units to pixels; every size and offset read from the
            /// frame passes through it.
            /// </summary>
            private readonly Func<double, float> _convertToPixels;
            private bool _isDisposed;

            public FrameDrawable(ExtendedFrame frame, Func<double, float> convertToPixels)
            {
                _frame = frame;
                _convertToPixels = convertToPixels;
                _frame.PropertyChanged += FrameOnPropertyChanged;
            }

            /// <summary>
            /// Not stateful, and OnStateChange reports no change, so pressed or focused states
            /// never cause a redraw.
            /// </summary>
            public override bool IsStateful => false;
            public override int Opacity => 0;

            public override void Draw(Canvas canvas)
            {
                // Worked example: a 10 px shadow on 200×100 bounds gives a 240×140 bitmap drawn at
                // (-20, -20); DrawCanvas insets its shapes by 20, so the frame lands on 0..200 ×
                // 0..100 and the blur spreads into the margin.
                var shadowDiff = (int)_convertToPixels(_frame.ShadowRadius);
                var width = Bounds.Width();
                var height = Bounds.Height();
                using var background = CreateBitmap(width + shadowDiff * 4, height + shadowDiff * 4);
                using var paint = new Paint();
                canvas.DrawBitmap(background, -shadowDiff * 2, -shadowDiff * 2, paint);
                // The bitmap is recycled right after drawing; the using declarations then dispose
                // it and the paint when the method ends.
                background.Recycle();
            }

            /// <summary>
            /// Alpha and color filters from the view are ignored; the drawn colors come only from
            /// the frame's properties.
            /// </summary>
            public override void SetAlpha(int alpha)
            {
            }

            public override void SetColorFilter(ColorFilter cf)
            {
            }

            protected override void Dispose(bool disposing)
            {
                // Unsubscribing ends the drawable's link to the frame; the flag keeps a repeated
                // dispose from doing it twice.
                if (disposing)
                {
                    if (!_isDisposed)
                    {
                        if (_frame != null)
                        {
                            _frame.PropertyChanged -= FrameOnPropertyChanged;
                            _frame = null;
                        }

                        _isDisposed = true;
                    }
                }

                base.Dispose(disposing);
            }

            protected override bool OnStateChange(int[] state)
            {
                return false;
            }

            private Bitmap CreateBitmap(int width, int height)
            {
                Bitmap bitmap;
                // ARGB_8888 keeps an alpha channel, so the area around the rounded shape and its
                // shadow stays transparent.
                using (var conf = Bitmap.Config.Argb8888)
                    bitmap = Bitmap.CreateBitmap(width, height, conf);

                using (var canvas = new Canvas(bitmap))
                {
                    DrawCanvas(canvas, width, height);
                }

                // The caller owns the returned bitmap and has to recycle or dispose it.
                return bitmap;
            }


            /// <summary>
            /// Only looks and shadow properties redraw; everything else returns early. The size is
            /// computed before that filter. Before the first layout there is no size to draw at, and
            /// the first Draw paints the frame.
            /// </summary>
            void FrameOnPropertyChanged(object sender, PropertyChangedEventArgs e)
            {
                var shadowDiff = (int)_convertToPixels(_frame.ShadowRadius);
                var width = Bounds.Width();
                var height = Bounds.Height();
                // && binds tighter than ||, so the early return fires when the name is none of the
                // six listed or when the bounds are empty.
                if (e.PropertyName != VisualElement.BackgroundColorProperty.PropertyName &&
                    e.PropertyName != Frame.BorderColorProperty.PropertyName &&
                    e.PropertyName != Frame.CornerRadiusProperty.PropertyName &&
                    e.PropertyName != ExtendedFrame.ShadowColorProperty.PropertyName &&
                    e.PropertyName != ExtendedFrame.ShadowOpacityProperty.PropertyName &&
                    e.PropertyName != ExtendedFrame.ShadowRadiusProperty.PropertyName ||
                    Bounds.IsEmpty)
                {
                    return;
                }

                using (var bitmap = CreateBitmap(width + shadowDiff * 4, height + shadowDiff * 4))
                using (var canvas = new Canvas(bitmap))
                {
                    // Clear mode wipes the bitmap to transparent whatever color is passed.
                    canvas.DrawColor(AColor.Black, PorterDuff.Mode.Clear);
                    DrawCanvas(canvas, width, height);
                    bitmap.Recycle();
                }

                // InvalidateSelf asks the owning view to call Draw again, which renders a new
                // bitmap from the frame's current values.
                InvalidateSelf();
            }

            private void DrawCanvas(Canvas canvas, int width, int height)
            {
                // -1 is Frame's default for an unset corner radius; here it becomes 5 units, which
                // each draw step converts to pixels.
                float cornerRadius = _frame.CornerRadius;
                if (cornerRadius == -1)
                    cornerRadius = 5;


                // Layers go in order: shadow underneath, then background, then border on top; the
                // shadow is drawn only when HasShadow is set and ShadowRadius is above zero.
                if (_frame.HasShadow && _frame.ShadowRadius > 0)
                    DrawShadow(canvas, width, height, cornerRadius);

                DrawBackground(canvas, width, height, cornerRadius);
                DrawOutline(canvas, width, height, cornerRadius);
            }

            private void DrawShadow(Canvas canvas, int width, int height, float cornerRadius)
            {
                // Offsets are scaled to 80% before conversion, so an OffsetX of 5 units moves the
                // shadow 4 units right.
                var shadowOffsetX = _convertToPixels(_frame.OffsetX * 0.8);
                var shadowOffsetY = _convertToPixels(_frame.OffsetY * 0.8);
                var shadowRadius = _convertToPixels(_frame.ShadowRadius);
                var shadowPaint = new Paint()
                {
                    AntiAlias = true
                };
                using (shadowPaint)
                using (var path = new Path())
                using (var direction = Path.Direction.Cw)
                using (var innerStyle = Paint.Style.Fill)
                using (var outerStyle = Paint.Style.Stroke)
                using (var blurFilter = new BlurMaskFilter(shadowRadius * 1.25f, BlurMaskFilter.Blur.Normal))
                using (var shadowRect = new RectF(
                    shadowRadius * 2 + shadowOffsetX,
                    shadowRadius * 2 + shadowOffsetY,
                    width - shadowRadius * 2 + shadowOffsetX,
                    height - shadowRadius * 2 + shadowOffsetY))
                {
                    var radiusX = _convertToPixels(cornerRadius);
                    var radiusY = _convertToPixels(cornerRadius);
                    path.AddRoundRect(shadowRect, radiusX, radiusY, direction);
                    
                    // With a transparent background the shadow is stroked along the outline at the
                    // border's width, so no filled shadow shows through the frame; any other
                    // background gets a filled shadow.
                    if(_frame.BackgroundColor == Xamarin.Forms.Color.Transparent)
                    {
                        shadowPaint.StrokeWidth = _convertToPixels(_frame.BorderThickness);
                        shadowPaint.SetStyle(outerStyle);
                    }
                    else
                    {
                        shadowPaint.SetStyle(innerStyle);
                    }

                    // The shadow color's alpha is scaled by 90% of ShadowOpacity: an opacity of
                    // 0.5 on an opaque color leaves alpha 0.45.
                    shadowPaint.Color = _frame.ShadowColor.MultiplyAlpha(_frame.ShadowOpacity * 0.9).ToAndroid();
                    shadowPaint.SetMaskFilter(blurFilter);

                    canvas.DrawPath(path, shadowPaint);
                }
            }

            private void DrawBackground(Canvas canvas, int width, int height, float cornerRadius)
            {
                var startPointX = 0f;
                var startPointY = 0f;
                var endPointX = 0f;
                var endPointY = 0f;
                var shadowRadius = _convertToPixels(_frame.ShadowRadius);
                AColor primaryColor = _frame.BackgroundColor.ToAndroid();
                AColor secondaryColor = _frame.SecondaryColor.ToAndroid();
                var direction = _frame.GradientDirection;


                #region Points Calculations
                // Gradient end points sit inside the inset rectangle: for LeftToRightDiagonal with
                // a 240×140 bitmap and a 10 px shadow the line runs from (20, 20) to (220, 120).
                // Directions not listed keep all four points at 0.
                switch (direction)
                {
                    case GradientDirection.LeftToRightDiagonal:
                        {
                            startPointX = (shadowRadius * 2);
                            startPointY = (shadowRadius * 2);
                            endPointX = (width - shadowRadius * 2);
                            endPointY = (height - shadowRadius * 2);
                            break;
                        }
                    case GradientDirection.RigthToLeftDiagonal:
                        {
                            startPointX = (width - shadowRadius * 2);
                            startPointY = (shadowRadius * 2);
                            endPointX = (shadowRadius * 2);
                            endPointY = (height - shadowRadius * 2);
                            break;
                        }
                    case GradientDirection.Horizontal:
                        {
                            startPointX = (shadowRadius * 2);
                            startPointY =  (height - shadowRadius * 2)/2;
                            endPointX = (width - shadowRadius * 2);
                            endPointY = (height - shadowRadius * 2)/2;
                            break;
                        }
                    case GradientDirection.Vertical:
                        {
                            startPointX = (height - shadowRadius * 2)/2;
                            startPointY = (shadowRadius * 2);
                            endPointX = (height - shadowRadius * 2)/2;
                            endPointY = (height - shadowRadius * 2);
                            break;
                        }
                }
                #endregion


                    using (var backgroundPaint = new Paint() { AntiAlias = true })
                    using (var path = new Path())
                    using (var pathDirection = Path.Direction.Cw)
                    using (var style = Paint.Style.Fill)
                    using (var shader = new LinearGradient(
                        startPointX,
                        startPointY,
                        endPointX,
                        endPointY,
                        primaryColor,
                        secondaryColor,
                        Shader.TileMode.Clamp))
                    using (var backgroundRect = new RectF(
                        shadowRadius * 2,
                        shadowRadius * 2,
                        width - shadowRadius * 2,
                        height - shadowRadius * 2))
                    {
                        // A Default secondary color means a solid fill in the primary color;
                        // otherwise the shader paints the gradient from primary to secondary, and
                        // the paint's color only lends its alpha.
                        if (_frame.SecondaryColor == Xamarin.Forms.Color.Default)
                        {
                            backgroundPaint.Color = primaryColor;
                        }
                        else
                        {
                            backgroundPaint.Color = primaryColor;
                            backgroundPaint.SetShader(shader);
                        }
                        var radiusX = _convertToPixels(cornerRadius);
                        var radiusY = _convertToPixels(cornerRadius);

                        path.AddRoundRect(backgroundRect, radiusX, radiusY, pathDirection);
                        backgroundPaint.SetStyle(style);
                        canvas.DrawPath(path, backgroundPaint);
                    }
            }
            
            private void DrawOutline(Canvas canvas, int width, int height, float cornerRadius)
            {
                // The border is stroked on the same inset rectangle as the background, so the
                // stroke is centered on the background's edge.
                var shadowRadius = _convertToPixels(_frame.ShadowRadius);
                var borderWidth = _convertToPixels(_frame.BorderThickness);
                var outlinePaint = new Paint()
                {
                    AntiAlias = true
                };
                using (outlinePaint)
                using (var path = new Path())
                using (var direction = Path.Direction.Cw)
                using (var style = Paint.Style.Stroke)
                using (var backgroundRect = new RectF(
                    shadowRadius * 2,
                    shadowRadius * 2,
                    width - shadowRadius * 2,
                    height - shadowRadius * 2))
                {
                    var radiusX = _convertToPixels(cornerRadius);
                    var radiusY = _convertToPixels(cornerRadius);
                    path.AddRoundRect(backgroundRect, radiusX, radiusY, direction);
                    // The half circle uses a square as tall as the canvas minus twice the offset,
                    // pinned to the right edge; at density 1, a 240×140 canvas, a border of 2 and
                    // a 10 px shadow give an offset of 25 and the square (125, 25, 215, 115).
                    if (_frame.HasSemiCircle)
                    {
                        var offset = _convertToPixels(_frame.BorderThickness * 2.5 ) + shadowRadius*2 ;
                        var canvasHeight = canvas.Height - 2 * offset;
                        using (var semiCircleRect = new RectF(canvas.Width - canvasHeight - offset, offset, canvas.Width - offset, canvas.Height - offset))
                        {
                            // Starting at -90 degrees (the top) and sweeping 180 degrees clockwise
                            // adds the right half of that circle to the border path.
                            path.AddArc(semiCircleRect, -90, 180);
                        }
                    }
                    outlinePaint.StrokeWidth = borderWidth;
                    outlinePaint.SetStyle(style);
                    outlinePaint.Color = _frame.BorderColor.ToAndroid();
                    canvas.DrawPath(path, outlinePaint);
                }
            }
        }
    }
}
