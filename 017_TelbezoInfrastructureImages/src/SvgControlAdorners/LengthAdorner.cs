/*
 * Lets the user measure a length on an overlay canvas and type its real size in centimetres.
 * LengthAdorner plugs LengthManager into the shared SvgShapeAdorner base and reads the result back
 * through GetLength. LengthManager takes mouse events in order: press sets the first point, moving
 * draws a preview line, and release or a second click sets the end point. When both points exist,
 * an entry box opens at the line's midpoint. Enter, Tab or the ok button parses the text into
 * Length and calls the done callback, and while the box exists all mouse input is ignored.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

using Telbezo.Common;

namespace Telbezo.Infrastructure.Images.SvgControlAdorners;

internal class LengthAdorner : SvgShapeAdorner<LengthManager>
{
	public LengthAdorner(UIElement adornedElement)
		: base(adornedElement, (c, a) => new LengthManager(c, a), Brushes.Blue)
	{
	}

	/// <summary>
	/// Returns the two endpoints ordered so the left one comes first, plus the entered length in
	/// cm, or zero points and 0.0 until both points and a valid length exist.
	/// </summary>
	public (Point, Point, double) GetLength()
	{
		if (_shapeManger == null || !_shapeManger.PointA.HasValue || !_shapeManger.PointB.HasValue || !_shapeManger.Length.HasValue)
		{
			return (new Point(0, 0), new Point(0, 0), 0.0);
		}

		if (_shapeManger.PointA.Value.X > _shapeManger.PointB.Value.X)
		{
			return (_shapeManger.PointB.Value, _shapeManger.PointA.Value, _shapeManger.Length.Value);
		}

		return (_shapeManger.PointA.Value, _shapeManger.PointB.Value, _shapeManger.Length.Value);
	}
}


internal class LengthManager : SvgShapeManager
{
	private Line? _length;
	private Line? _length2;
	/// <summary>
	/// Time of the press that set PointA; IsLongDrag measures hold time from it.
	/// </summary>
	private DateTime _mouseMoveStartTime;
	private Grid? _lengthRoot;
	private Border? _border;
	private TextBox? _textBox;

	public LengthManager(Canvas canvasOverlay, Action onDone)
		: base(canvasOverlay, onDone)
	{
	}

	private bool HasPointA
	{
		get { return PointA.HasValue; }
	}

	private bool HasPointB
	{
		get { return PointB != null; }
	}

	public Point? PointA
	{
		get;
		private set;
	}

	public Point? PointB
	{
		get;
		private set;
	}

	public double? Length { get; set; }

	private bool IsLenghtEnterMode
	{
		get { return _textBox != null; }
	}

	public override void MouseLeftButtonDownEventHandler(MouseButtonEventArgs e)
	{
		if (IsLenghtEnterMode)
		{
			return;
		}

		Point p = e.GetPosition(_canvas);

		// A press after a finished line starts a new measurement, and this press becomes the new
		// PointA.
		if (HasPointB)
		{
			PointA = null;
			PointB = null;
		}

		if (!HasPointA)
		{
			PointA = p;
			_mouseMoveStartTime = DateTime.Now;
		}
		else
		{
			PointB = p;
		}
	}

	public override void MouseMoveEventHandler(MouseEventArgs e)
	{
		if (IsLenghtEnterMode)
		{
			return;
		}

		if (HasPointA && !HasPointB)
		{
			Point p = e.GetPosition(_canvas);
			// Preview only: PointB stays unset, so the entry box is not created yet.
			UpdateLength(PointA!.Value, p);
		}
	}

	public override void MouseLeftButtonUpEventHandler(MouseButtonEventArgs e)
	{
		if (IsLenghtEnterMode)
		{
			return;
		}

		Point p = e.GetPosition(_canvas);

		// A held or dragged press ends the line on release; a quick, short click leaves PointA
		// alone and waits for a second click to set PointB.
		if (!HasPointB && (IsLongDrag() || IsWideDrag(p)))
		{
			PointB = p;
		}

		// Equal points are skipped so no zero-length line or entry box is made.
		if (PointA.HasValue && PointB.HasValue && PointA.Value != PointB.Value)
		{
			UpdateLength(PointA!.Value, PointB!.Value);
		}
	}

	private bool IsLongDrag()
	{
		return DateTime.Now.Subtract(_mouseMoveStartTime).TotalSeconds > 0.5;
	}

	private bool IsWideDrag(Point p)
	{
		if (PointA.HasValue)
		{
			// The threshold is 10% of the canvas's smaller side, for example 30 on a 400×300
			// canvas, so a release 50 units from PointA counts as a drag.
			return Math.Sqrt(Math.Pow(p.X - PointA.Value.X, 2.0) + Math.Pow(p.Y - PointA.Value.Y, 2.0)) > Math.Min(_canvas.ActualHeight, _canvas.ActualWidth) * 0.10;
		}

		return false;
	}

	private void UpdateLength(Point a, Point b)
	{
		// Both lines are created once and reused; the white 4-on/4-off dash over the solid black
		// gives a black-and-white dashed stroke.
		if (_length == null)
		{
			_length = new Line()
			{
				Stroke = Brushes.Black,
				StrokeThickness = 1,
			};

			_canvas.Children.Add(_length);

			_length2 = new Line()
			{
				Stroke = Brushes.White,
				StrokeDashArray = new DoubleCollection(new double[] { 4, 4 }),
				StrokeThickness = 1,
			};

			_canvas.Children.Add(_length2);
		}

		_length.X1 = a.X;
		_length.Y1 = a.Y;
		_length.X2 = b.X;
		_length.Y2 = b.Y;

		_length2!.X1 = a.X;
		_length2.Y1 = a.Y;
		_length2.X2 = b.X;
		_length2.Y2 = b.Y;

		// The entry box is built once, on the first update with both points set.
		if (HasPointA && HasPointB && _lengthRoot == null)
		{
			_lengthRoot = new Grid();

			_border = new Border()
			{
				Background = Brushes.White,
				Opacity = 0.7,
				BorderBrush = Brushes.LightGray,
				BorderThickness = new Thickness(1)
			};

			_lengthRoot.Children.Add(_border);


			// The midpoint sets the box's top-left corner: A(100,50) and B(300,150) give left 200
			// and top 100.
			double left = PointA!.Value.X + ((PointB!.Value.X - PointA.Value.X) / 2);
			double top = PointA!.Value.Y + ((PointB.Value.Y - PointA.Value.Y) / 2);

			Canvas.SetLeft(_lengthRoot, left);
			Canvas.SetTop(_lengthRoot, top);

			StackPanel stackPanel = new StackPanel()
			{
				Orientation = Orientation.Horizontal,
				Margin = new Thickness(5),
			};

			_textBox = new TextBox()
			{
				MinWidth = 30,
				VerticalAlignment = VerticalAlignment.Center,
			};

			_textBox.PreviewKeyDown += TextBox_PreviewKeyDown;
			stackPanel.Children.Add(_textBox);


			stackPanel.Children.Add(new TextBlock()
			{
				Text = " cm ",
				VerticalAlignment = VerticalAlignment.Center,
			});


			Button okButton = new Button()
			{
				Content = "ok"
			};

			okButton.Click += OkButton_Click;

			stackPanel.Children.Add(okButton);

			_lengthRoot.Children.Add(stackPanel);

			_canvas.Children.Add(_lengthRoot);

			_textBox.Focus();
			Keyboard.Focus(_textBox);
		}

		_canvas.UpdateLayout();
	}

	private void OkButton_Click(object sender, RoutedEventArgs e)
	{
		ValidateLength();
		e.Handled = true;
	}

	private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
	{
		if (e.Key == Key.Enter || e.Key == Key.Enter || e.Key == Key.Tab)
		{
			ValidateLength();
			e.Handled = true;
		}
	}

	private void ValidateLength()
	{
		string? s = _textBox!.Text ?? string.Empty;

		double? valueUnit = null;

		if (!string.IsNullOrEmpty(s))
		{
			// The pattern is anchored only at the start, so trailing text is ignored. A dot or a
			// comma is accepted as the decimal separator, and the conversion is left to
			// String2Double.
			Match m = new Regex(@"^(?<value>(\d+)([.,]\d+)?) ?(?<unit>(mm|cm))?").Match(s);

			if (m.Success)
			{
				valueUnit = DoubleToStringConverterHelper.String2Double(m.Groups["value"].Value);
				string unit = m.Groups["unit"].Value;

				// A missing unit means cm, and mm is divided by 10, so "25 mm" gives 2.5.
				valueUnit = unit switch
				{
					"cm" => valueUnit,
					"" => valueUnit,
					"mm" => valueUnit / 10,
					_ => valueUnit,
				};
			}
		}

		Length = valueUnit;

		if (Length.HasValue)
		{
			_onDone?.Invoke();
		}
		else
		{
			// A failed parse leaves Length null and turns the box border red, and the box stays
			// open for another try.
			_border!.BorderBrush = Brushes.Red;
		}
	}
}
