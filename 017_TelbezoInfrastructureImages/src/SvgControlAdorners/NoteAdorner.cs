/*
 * Asks the user for a free-text note in a bar along the bottom of the overlay canvas. NoteAdorner
 * connects NoteManager to the shared adorner base and reads the note back through GetNote. The bar
 * is built and focused as soon as the manager is created, and mouse input is ignored. Enter, Tab
 * or the ok button stores the text as Note and calls the done callback.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace Telbezo.Infrastructure.Images.SvgControlAdorners;

internal class NoteAdorner : SvgShapeAdorner<NoteManager>
{
	public NoteAdorner(UIElement adornedElement)
		: base(adornedElement, (c, a) => new NoteManager(c, a), Brushes.Blue)
	{
	}

	public string? GetNote()
	{
		return _shapeManger?.Note;
	}
}


internal class NoteManager : SvgShapeManager
{
	private TextBox? _textBox;

	public NoteManager(Canvas canvasOverlay, Action onDone)
		: base(canvasOverlay, onDone)
	{
		Init();
	}

	public string? Note { get; set; }

	public override void MouseLeftButtonDownEventHandler(MouseButtonEventArgs e)
	{
	}

	public override void MouseMoveEventHandler(MouseEventArgs e)
	{
	}

	public override void MouseLeftButtonUpEventHandler(MouseButtonEventArgs e)
	{
	}

	private void Init()
	{
		Grid root = new Grid();
		// Binding the width to the canvas's ActualWidth keeps the bar full width when the canvas
		// resizes.
		BindingOperations.SetBinding(root, Grid.WidthProperty, new Binding("ActualWidth") { Source = _canvas });

		Border border = new Border()
		{
			Background = Brushes.White,
			Opacity = 0.7,
			BorderBrush = Brushes.LightGray,
			BorderThickness = new Thickness(1)
		};

		root.Children.Add(border);

		Canvas.SetLeft(root, 0);
		Canvas.SetBottom(root, 0);

		_textBox = new TextBox();
		_textBox.PreviewKeyDown += _textBox_PreviewKeyDown;

		Button okButton = new Button()
		{
			Content = "ok"
		};

		okButton.Click += OkButton_Click;

		// The button is docked right and added first, so the text box, added last, fills the
		// remaining width.
		DockPanel.SetDock(okButton, Dock.Right);

		DockPanel dockPanel = new DockPanel();
		dockPanel.Children.Add(okButton);
		dockPanel.Children.Add(_textBox);

		border.Child = dockPanel;

		_canvas.Children.Add(root);

		_textBox.Focus();
		Keyboard.Focus(_textBox);
	}

	private void OkButton_Click(object sender, RoutedEventArgs e)
	{
		// Any text is accepted, including an empty string.
		Note = _textBox!.Text;
		_onDone?.Invoke();
		e.Handled = true;
	}

	private void _textBox_PreviewKeyDown(object sender, KeyEventArgs e)
	{
		if (e.Key == Key.Enter || e.Key == Key.Enter || e.Key == Key.Tab)
		{
			Note = _textBox!.Text;
			_onDone?.Invoke();
			e.Handled = true;
		}
	}


}
