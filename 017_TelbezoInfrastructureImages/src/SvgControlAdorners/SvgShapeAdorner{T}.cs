/*
 * Builds a shape manager from a factory, giving it the overlay canvas and a callback that raises
 * done, and forwards the three mouse events to it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Telbezo.Infrastructure.Images.SvgControlAdorners
{
    internal abstract class SvgShapeAdorner<T> : SvgShapeAdorner where T : SvgShapeManager
    {
        protected readonly T _shapeManger;

        public SvgShapeAdorner(UIElement adornedElement, Func<Canvas,Action,T> managerFactory, Brush borderBrush)
            : base(adornedElement, borderBrush)
        {
            // The manager's done callback always reports Ok = true; the only cancel path is Escape
            // in the base class.
            _shapeManger = managerFactory
                ?.Invoke(_canvasOverlay,()
                => RaiseAdornerDone(true))!;
        }

        protected override void MouseLeftButtonDownEventHandler(object sender, System.Windows.Input.MouseButtonEventArgs e)
            => _shapeManger.MouseLeftButtonDownEventHandler(e);

        protected override void MouseMoveEventHandler(object sender, System.Windows.Input.MouseEventArgs e)
            => _shapeManger.MouseMoveEventHandler(e);

        protected override void MouseLeftButtonUpEventHandler(object sender, System.Windows.Input.MouseButtonEventArgs e)
            => _shapeManger.MouseLeftButtonUpEventHandler(e);
    }
}
