/*
 * Provides the parts of a cropping overlay that share one selection rectangle kept in canvas
 * coordinates. RectangleManager sets TopLeft, width and height from left-button presses and drags,
 * clamped to the canvas, and raises RectangleSizeChanged on each change. CroppingOverlayManager
 * reads those values to dim everything outside the selection. CroppingThumbManager puts a thumb on
 * each corner and resizes the rectangle through the same SetRectangle. The overlay and the thumbs
 * redraw only when their Update methods are called, so a change to the rectangle needs those
 * calls; MoveCorner repositions the thumbs itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Telbezo.Infrastructure.Images.SvgControlAdorners
{
    /// <summary>
    /// The selection rectangle of the cropping adorner, drawn by dragging with the left button; the
    /// adorner finishes with Enter (or cancels with Escape).
    /// </summary>
    internal class RectangleManager : SvgShapeManager
    {
        /// <summary>
        /// Not hit-test visible, so presses on the dashed outline still reach the canvas handlers
        /// beneath.
        /// </summary>
        private readonly Rectangle _rectangle = new()
        {
            Stroke = Brushes.Turquoise,
            StrokeThickness = 1,
            StrokeDashArray = new DoubleCollection { 4, 2 },
            IsHitTestVisible = false
        };

        /// <summary>
        /// Drag anchor: set on press and cleared on release; while it is null, mouse moves leave
        /// the rectangle alone.
        /// </summary>
        private Point? _start;

        public event EventHandler? RectangleSizeChanged;

        public Point TopLeft { get; private set; }
        public double RectangleWidth { get; private set; }
        public double RectangleHeight { get; private set; }

        public RectangleManager(Canvas canvasOverlay, Action onDone)
            : base(canvasOverlay, onDone)
        {
            _canvas.Children.Add(_rectangle);
        }

        public override void MouseLeftButtonDownEventHandler(MouseButtonEventArgs e)
        {
            // A press starts a zero-size rectangle at the clamped point, so a click without
            // dragging leaves width and height 0, which the overlay treats as no selection.
            _start = Clamp(e.GetPosition(_canvas));
            SetRectangle(_start.Value, _start.Value);
        }

        public override void MouseMoveEventHandler(MouseEventArgs e)
        {
            // The button check stops resizing once the left button is up, even if the release was
            // not delivered here and _start is still set.
            if (_start.HasValue && e.LeftButton == MouseButtonState.Pressed)
                SetRectangle(_start.Value, Clamp(e.GetPosition(_canvas)));
        }

        public override void MouseLeftButtonUpEventHandler(MouseButtonEventArgs e)
            => _start = null;

        /// <summary>
        /// Spans the rectangle between two corners given in any order.
        /// </summary>
        public void SetRectangle(Point a, Point b)
        {
            // E.g. corners (50, 80) and (10, 20) give TopLeft (10, 20), width 40 and height 60.
            TopLeft = new Point(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y));
            RectangleWidth = Math.Abs(a.X - b.X);
            RectangleHeight = Math.Abs(a.Y - b.Y);

            Canvas.SetLeft(_rectangle, TopLeft.X);
            Canvas.SetTop(_rectangle, TopLeft.Y);
            _rectangle.Width = RectangleWidth;
            _rectangle.Height = RectangleHeight;

            // Raised on every call, including the zero-size rectangle of a press.
            RectangleSizeChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Keeps a point within the canvas.
        /// </summary>
        public Point Clamp(Point p)
            => new(Math.Clamp(p.X, 0, Math.Max(0, _canvas.ActualWidth)), Math.Clamp(p.Y, 0, Math.Max(0, _canvas.ActualHeight)));
    }

    /// <summary>
    /// Dims the area outside the selection rectangle.
    /// </summary>
    internal class CroppingOverlayManager
    {
        private readonly Canvas _canvas;
        private readonly RectangleManager _rectangleManager;
        private readonly Path _overlay = new()
        {
            Fill = new SolidColorBrush(Color.FromArgb(0x80, 0, 0, 0)),
            IsHitTestVisible = false
        };

        public CroppingOverlayManager(Canvas canvas, RectangleManager rectangleManager)
        {
            _canvas = canvas;
            _rectangleManager = rectangleManager;
            _canvas.Children.Add(_overlay);
        }

        /// <summary>
        /// Without a selection the whole area stays undimmed.
        /// </summary>
        public void UpdateOverlay()
        {
            var width = _rectangleManager.RectangleWidth;
            var height = _rectangleManager.RectangleHeight;
            if (width <= 0 || height <= 0)
            {
                _overlay.Data = null;
                return;
            }

            // EvenOdd leaves the area covered by both rectangles, the selection, unfilled, so only
            // the outside is dimmed; the canvas size is read now, so a resized canvas needs
            // another call.
            _overlay.Data = new GeometryGroup
            {
                FillRule = FillRule.EvenOdd,
                Children =
                {
                    new RectangleGeometry(new Rect(0, 0, _canvas.ActualWidth, _canvas.ActualHeight)),
                    new RectangleGeometry(new Rect(_rectangleManager.TopLeft, new Size(width, height)))
                }
            };
        }
    }

    /// <summary>
    /// Four corner thumbs; dragging one moves that corner while the opposite corner stays.
    /// </summary>
    internal class CroppingThumbManager
    {
        private const double ThumbSize = 8;

        private readonly RectangleManager _rectangleManager;
        private readonly SvgControlThumb[] _thumbs;

        public CroppingThumbManager(Canvas canvas, RectangleManager rectangleManager)
        {
            _rectangleManager = rectangleManager;
            _thumbs = new SvgControlThumb[4];
            for (var i = 0; i < _thumbs.Length; i++)
            {
                // A copy per iteration: the lambda below would otherwise capture the single loop
                // variable and see 4 once the loop has ended.
                var corner = i;
                // Thumbs stay hidden until ShowThumbs(true).
                var thumb = new SvgControlThumb(ThumbSize) { Width = ThumbSize, Height = ThumbSize, Cursor = Cursors.SizeAll, Visibility = Visibility.Hidden };
                thumb.DragDelta += (_, e) => MoveCorner(corner, e);
                canvas.Children.Add(thumb);
                _thumbs[i] = thumb;
            }
        }

        public void ShowThumbs(bool isVisible)
        {
            foreach (var thumb in _thumbs)
                thumb.Visibility = isVisible ? Visibility.Visible : Visibility.Hidden;
        }

        /// <summary>
        /// Places the thumbs on the corners: top left, top right, bottom right, bottom left.
        /// </summary>
        public void UpdateThumbsPosition()
        {
            var corners = Corners();
            for (var i = 0; i < _thumbs.Length; i++)
                _thumbs[i].SetPosition(corners[i].X, corners[i].Y);
        }

        private Point[] Corners()
        {
            var tl = _rectangleManager.TopLeft;
            var w = _rectangleManager.RectangleWidth;
            var h = _rectangleManager.RectangleHeight;
            // The order top left, top right, bottom right, bottom left puts each corner's opposite
            // two places further on, which MoveCorner uses with (corner + 2) % 4.
            return new[] { tl, new Point(tl.X + w, tl.Y), new Point(tl.X + w, tl.Y + h), new Point(tl.X, tl.Y + h) };
        }

        private void MoveCorner(int corner, DragDeltaEventArgs e)
        {
            var corners = Corners();
            // Clamp keeps the moved corner on the canvas, e.g. on a 200 x 100 canvas (250, -5)
            // becomes (200, 0).
            var moved = _rectangleManager.Clamp(new Point(corners[corner].X + e.HorizontalChange, corners[corner].Y + e.VerticalChange));
            // The opposite corner stays and SetRectangle sorts the two points, so a drag past it
            // flips the rectangle: with TopLeft (10, 20) and 40 x 60, moving corner 2 from (50,
            // 80) by (-60, 0) clamps to (0, 80) and gives TopLeft (0, 20) and 10 x 60.
            _rectangleManager.SetRectangle(corners[(corner + 2) % 4], moved);
            // Only the thumbs are repositioned here; the dimming changes only when UpdateOverlay
            // is called.
            UpdateThumbsPosition();
        }
    }
}
