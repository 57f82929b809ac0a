/*
 * Lays a Canvas over the adorned element, holding a one-unit border kept to the adorner's size,
 * and hands left-button press, move and release to abstract handlers. Completion goes out through
 * OnAdornerDone with an Ok flag. Escape sends false, Enter or Return sends true, and subclasses
 * raise it via RaiseAdornerDone. The adorner is focusable so key presses can reach it once it has
 * focus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Telbezo.Infrastructure.Images.SvgControlAdorners
{
    public abstract class SvgShapeAdorner : Adorner
    {
        /// <summary>
        /// Carries Ok = false for cancel and Ok = true for accept; nothing here removes the
        /// adorner.
        /// </summary>
        public event EventHandler<AdornerDoneEventArgs>? OnAdornerDone;

        protected virtual void SvgShapeAdorner_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                OnAdornerDone?.Invoke(this,new AdornerDoneEventArgs { Ok = false });
                e.Handled = true;
            }
            else if(e.Key == Key.Enter || e.Key == Key.Return)
            {
                OnAdornerDone?.Invoke(this, new AdornerDoneEventArgs { Ok = true });
                e.Handled = true;
            }

        }
        /// <summary>
        /// Holds the overlay canvas as the only visual child, exposed by the two overrides below.
        /// </summary>
        protected readonly VisualCollection _visualCollection;
        protected readonly Canvas _canvasOverlay;
        protected readonly Border _border;

        protected override int VisualChildrenCount => _visualCollection.Count;
        protected override Visual GetVisualChild(int index)
            => _visualCollection[index];

        protected abstract void MouseLeftButtonDownEventHandler(object sender, MouseButtonEventArgs e);
        protected abstract void MouseMoveEventHandler(object sender, MouseEventArgs e);
        protected abstract void MouseLeftButtonUpEventHandler(object sender, MouseButtonEventArgs e);

        public SvgShapeAdorner(System.Windows.UIElement adornedElement, System.Windows.Media.Brush borderBrush) : base(adornedElement)
        {
            _canvasOverlay = new Canvas();
            
            // A transparent background, unlike a null one, takes mouse hits, so clicks between
            // drawn shapes still reach the adorner.
            _border = new Border
            {
                BorderBrush = borderBrush,
                BorderThickness = new Thickness(1),
                Background = Brushes.Transparent
            };

            _canvasOverlay.Children.Add(_border);

            // Binds the border's size to the adorner's actual size so it follows resizes.
            BindingOperations.SetBinding(_border, WidthProperty, new Binding("ActualWidth") { Source = this });
            BindingOperations.SetBinding(_border, HeightProperty, new Binding("ActualHeight") { Source = this });
            
            _visualCollection = new VisualCollection(this)
            {
                _canvasOverlay
            };

            MouseLeftButtonDown += MouseLeftButtonDownEventHandler;
            MouseMove += MouseMoveEventHandler;
            MouseLeftButtonUp += MouseLeftButtonUpEventHandler;

            Focusable = true;
            KeyDown += SvgShapeAdorner_KeyDown;
        }


        protected override Size ArrangeOverride(Size size)
        {
            var finalSize = base.ArrangeOverride(size);

            // The canvas is laid out from the origin at the adorned element's render size,
            // whatever size arrange receives.
            _canvasOverlay.Arrange(
                new Rect(0, 0, AdornedElement.RenderSize.Width, AdornedElement.RenderSize.Height));

            return finalSize;
        }

        protected void RaiseAdornerDone(bool ok)
            => OnAdornerDone?.Invoke(this, new AdornerDoneEventArgs { Ok = ok });

    }
}
