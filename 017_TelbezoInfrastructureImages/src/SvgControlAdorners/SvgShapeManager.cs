/*
 * Base for shape-drawing logic: keeps the overlay canvas to draw on and the callback that signals
 * completion, and declares the mouse handlers the generic adorner forwards to.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Telbezo.Infrastructure.Images.SvgControlAdorners
{
    internal abstract class SvgShapeManager
    {
        protected readonly Canvas _canvas;
        protected readonly Action _onDone;

        public abstract void MouseLeftButtonDownEventHandler(System.Windows.Input.MouseButtonEventArgs e);
        public abstract void MouseMoveEventHandler(System.Windows.Input.MouseEventArgs e);
        public abstract void MouseLeftButtonUpEventHandler(System.Windows.Input.MouseButtonEventArgs e);

        public SvgShapeManager(Canvas canvasOverlay, Action onDone)
        {
            _canvas = canvasOverlay;
            _onDone = onDone;
        }
    }
}
