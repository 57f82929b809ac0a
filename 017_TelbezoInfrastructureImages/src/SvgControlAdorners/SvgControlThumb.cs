/*
 * Draws a square white handle with a black outline, ThumbSize on a side, and places it on a Canvas
 * centred on a given point.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Telbezo.Infrastructure.Images.SvgControlAdorners
{
    internal class SvgControlThumb : Thumb
    {
        public double ThumbSize { get; }
        public double Thickness { get; }


        public SvgControlThumb(double thumbSize)
        {
            ThumbSize = thumbSize;
            // Outline is 2 for sizes above 6, otherwise 1.
            Thickness = ThumbSize > 6 ? 2 : 1;
        }

        protected override Visual? GetVisualChild(int index)
            => null;

        protected override void OnRender(DrawingContext drawingContext)
            => drawingContext.DrawRectangle(
                Brushes.White,
                new Pen(Brushes.Black, Thickness),
                new Rect(new Size(ThumbSize, ThumbSize))
            );

        /// <summary>
        /// Offsets by half the size to centre: size 8 at (100, 50) gives left 96 and top 46.
        /// </summary>
        public void SetPosition(double x, double y)
        {
            Canvas.SetTop(this, y - (ThumbSize / 2));
            Canvas.SetLeft(this, x - (ThumbSize / 2));
        }
    }
}
