/*
 * Builds a polygon on the overlay canvas from left clicks. The first click creates two polygons
 * sharing every vertex plus an ok button. Each click appends a trailing vertex that mouse moves
 * drag to the pointer. Clicking ok drops that trailing vertex and calls the done callback. After
 * clicks that leave more than three points, the button is nudged away from the centroid until no
 * corner lies inside the shape.
 */
using Telbezo.Data.Documents;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Telbezo.Infrastructure.Images.SvgControlAdorners
{
    internal class PolygonManager : SvgShapeManager
    {
        public Polygon? Polygon { get; private set; }
        /// <summary>
        /// White dashed copy (4 on, 4 off) drawn over Polygon with the same vertices, so the edge
        /// shows as alternating black and white.
        /// </summary>
        public Polygon? Polygon2 { get; private set; }

        /// <summary>
        /// Visible only once the polygon holds more than two points, that is two fixed vertices
        /// plus the trailing one.
        /// </summary>
        public Button? OkButton { get; private set; }

        public PolygonManager(Canvas canvasOverlay, Action onDone)
            : base(canvasOverlay, onDone)
        { }

        public override void MouseLeftButtonDownEventHandler(MouseButtonEventArgs e)
        {
            Point position = e.GetPosition(_canvas);
            AddPoint(position);
        }

        public override void MouseMoveEventHandler(MouseEventArgs e)
        {
            if(Polygon != null)
            {
                Point position = e.GetPosition(_canvas);
                UpdatePolygon(position);
            }
        }

        /// <summary>
        /// Vertices are added on press only, so release does nothing.
        /// </summary>
        public override void MouseLeftButtonUpEventHandler(MouseButtonEventArgs e)
        { }

        private void AddPoint(Point point)
        {
            // The first click goes in here as the first vertex and again below as the trailing
            // one, giving two points.
            if(Polygon == null)
            {
                Polygon = new Polygon
                {
                    Stroke = Brushes.Black,
                    StrokeThickness = 1
                };

                _canvas.Children.Add(Polygon);

                Polygon2 = new Polygon
                {
                    Stroke = Brushes.White,
                    StrokeDashArray = new DoubleCollection(new double[] { 4, 4 }),
                    StrokeThickness = 1
                };

                _canvas.Children.Add(Polygon2);

                Polygon.Points.Add(point);
                Polygon2.Points.Add(point);

                var okButton = new Button()
                {
                    Content = "ok"
                };

                okButton.Click += OkButton_Click;
                // Gap between the click and the button is a fiftieth of the canvas height, e.g. 10
                // for a canvas 500 high.
                var buffer = _canvas.ActualHeight / 50;

                // In the right or bottom fifth the button goes on the other side, allowing 30 for
                // its size: with width 800 and X 700 (over 640), left is 700 - 10 - 30 = 660.
                if (point.X > (_canvas.ActualWidth * 0.8))
                {
                    Canvas.SetLeft(okButton, point.X - buffer - 30);
                }
                else
                {
                    Canvas.SetLeft(okButton, point.X + buffer);
                }

                if (point.Y > (_canvas.ActualHeight * 0.8))
                {
                    Canvas.SetTop(okButton, point.Y - buffer - 30);
                }
                else
                {
                    Canvas.SetTop(okButton, point.Y + buffer);
                }

                _canvas.Children.Add(okButton);

                OkButton = okButton;
            }

            // Point is a struct, so this is a copy: the old trailing vertex stays where the last
            // move left it, and the copy set to the click becomes the new trailing vertex.
            var last = GetLastPoint();
            last.X = point.X;
            last.Y = point.Y;

            Polygon.Points.Add(last);
            Polygon2!.Points.Add(last);

            OkButton!.Visibility = Polygon.Points.Count > 2
                ? Visibility.Visible 
                : Visibility.Hidden;

            

            // Runs once at least three fixed vertices exist, since fewer enclose no area.
            if (Polygon.Points.Count > 3)
            {
                (double x,double y) delta = default;

                // At most ten nudges; the condition i++ < 10 runs the body for i from 0 to 9.
                for (int i = 0; i++ < 10;)
                {
                    var left = Canvas.GetLeft(OkButton);
                    var top = Canvas.GetTop(OkButton);
                    var panelPoints = new SvgShapePoint[]
                    {
                        new(){ X = left, Y = top },
                        new(){ X = left + OkButton.ActualWidth, Y = top },
                        new(){ X = left + OkButton.ActualWidth, Y = top + OkButton.ActualHeight },
                        new(){ X = left, Y = top + OkButton.ActualHeight }
                    };

                    var shape = new SvgShape();
                    shape.Points.Add(Polygon.Points.Select(x => new SvgShapePoint { X = x.X, Y = x.Y }));

                    if (panelPoints.Where(x => SvgShape.IsPointInPolygon(shape, x)).FirstOrDefault() == null)
                    {
                        break;
                    }
                    // Direction is fixed on the first overlap: the unit vector from centroid to
                    // the button's top-left, times a twentieth of the smaller canvas side, e.g.
                    // 800 by 600 with direction (3, 4)/5 gives steps of (18, 24).
                    if(delta is (0, 0))
                    {
                        var centroid = SvgShape.GetCentroid(shape);
                        var middle = new SvgShapePoint { X = panelPoints[0].X - centroid.X, Y = panelPoints[0].Y - centroid.Y };
                        var length = Math.Sqrt(Math.Pow(middle.X, 2) + Math.Pow(middle.Y, 2));
                        var scale = Math.Min(_canvas.ActualWidth, _canvas.ActualHeight) / 20;
                        delta = ((middle.X / length) * scale, (middle.Y / length) * scale);
                    }

                    // Left and top are clamped at 0 so the button is not pushed past the canvas's
                    // left or top edge.
                    Canvas.SetLeft(OkButton, Math.Max(0, Canvas.GetLeft(OkButton) + delta.x));
                    Canvas.SetTop(OkButton, Math.Max(0, Canvas.GetTop(OkButton) + delta.y));
                }
            }

        }



        private void OkButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            e.Handled = true;

            // Drops the trailing vertex that follows the mouse; with two or fewer points nothing
            // is removed and done still fires.
            if (Polygon!.Points.Count > 2)
            {
                Polygon.Points.RemoveAt(Polygon.Points.Count - 1);
                Polygon2!.Points.RemoveAt(Polygon2!.Points.Count - 1);
            }

            _onDone();
        }


        private Point GetLastPoint()
        {
            var pc = Polygon!.Points;
            return pc[pc.Count - 1];
        }

        /// <summary>
        /// Replaces the trailing vertex in both polygons so they stay identical.
        /// </summary>
        private void UpdatePolygon(Point next)
        {
            Polygon!.Points.RemoveAt(Polygon.Points.Count - 1);
            Polygon!.Points.Add(next);

            Polygon2!.Points.RemoveAt(Polygon2.Points.Count - 1);
            Polygon2!.Points.Add(next);

            _canvas.UpdateLayout();
        }
    }


}
