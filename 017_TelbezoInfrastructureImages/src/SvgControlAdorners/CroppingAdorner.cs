using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace Telbezo.Infrastructure.Images.SvgControlAdorners;

internal class CroppingAdorner : SvgShapeAdorner<RectangleManager>
{
    private readonly CroppingOverlayManager _overlayManager;
    private readonly CroppingThumbManager _thumbManager;

    private bool _isMouseLeftButtonDown;

    /// <summary>
    /// Both managers share the base canvas and shape manager, so they can only be created after the
    /// base constructor has set those up.
    /// </summary>
    public CroppingAdorner(UIElement adornedElement) : base(adornedElement, (c, a) => new RectangleManager(c, a), Brushes.Turquoise)
    {
        _overlayManager = new CroppingOverlayManager(_canvasOverlay, _shapeManger);
        _thumbManager = new CroppingThumbManager(_canvasOverlay, _shapeManger);

        // в момент загрузки adorner устанавливает значение overlay по текущему размеру shape
        Loaded += (_, _) => _overlayManager.UpdateOverlay();

        // подписываемся на событие изменения размера выделения и изменяем overlay
        _shapeManger.RectangleSizeChanged += (_, _) => _overlayManager.UpdateOverlay();
    }

    protected override void MouseLeftButtonDownEventHandler(object sender, MouseButtonEventArgs e)
    {
        base.MouseLeftButtonDownEventHandler(sender, e);
        // Refreshed after the base has handled the press, so the overlay matches the rectangle as
        // the base left it.
        _overlayManager.UpdateOverlay();

        // скрыть маркеры если выделение не началось
        if (_shapeManger.RectangleWidth == 0 && _shapeManger.RectangleHeight == 0)
            _thumbManager.ShowThumbs(false);

        _isMouseLeftButtonDown = true; // признак того что произошел MouseLeftButtonDown на элементе AdornerLayer
    }

    protected override void MouseMoveEventHandler(object sender, MouseEventArgs e)
    {
        // двигать мышью нужно только когда зажата левая кнопка - если не зажата то idле
        if (_isMouseLeftButtonDown)
        {
            base.MouseMoveEventHandler(sender, e);
            _overlayManager.UpdateOverlay();
            _thumbManager.ShowThumbs(true);
            _thumbManager.UpdateThumbsPosition();
        }
    }

    protected override void MouseLeftButtonUpEventHandler(object sender, MouseButtonEventArgs e)
    {
        base.MouseLeftButtonUpEventHandler(sender, e);
        // Cleared after the base handles the release, so moving the mouse later without a pressed
        // button changes nothing.
        _isMouseLeftButtonDown = false;
    }

    /// <summary>
    /// определить количество дочерних визуальных элементов для текущего элемента
    /// переопределяем потому что у нас визуалы и маркеры добавляются в один контейнер VisualCollection и -
    /// AdornerLayer этого не учитывает и искать визуал для определенного элемента adorend element начинает -
    /// с этих дочерних элементов а если их не переоопределить их тут не будет и результат будет неверный
    /// </summary>
    protected override int VisualChildrenCount => _visualCollection.Count;

    /// <summary>
    /// возвращает дочерний элемент по его индексу. Если на предыдущем этапе возвращали 0 значит мы должны вернуть
    /// дочерние элементы котоыре есть
    /// </summary>
    protected override Visual GetVisualChild(int index)
    {
        return _visualCollection[index];
    }

    /// <summary>
    /// переопределяем для того чтобы перерисовать готовый слой овверлея сразу после произведения расчетов в базовом методе
    /// </summary>
    protected override Size ArrangeOverride(Size size)
    {
        Size size1 = base.ArrangeOverride(size);
        // The overlay canvas is arranged at the origin and sized to the full adorned element,
        // whatever size the base arrange returns.
        _canvasOverlay.Arrange(new Rect(0, 0, AdornedElement.RenderSize.Width, AdornedElement.RenderSize.Height));
        return size1;
    }

    public (double left, double top, double width, double height) GetRect()
    {
        // Without a shape manager this returns all zeros, the same as an empty selection.
        if (_shapeManger == null) return (0, 0, 0, 0);

        // The last two values are sizes, not a corner. For example, (10, 20, 30, 40) spans x from
        // 10 to 40 and y from 20 to 60.
        return
        (
            _shapeManger.TopLeft.X,
            _shapeManger.TopLeft.Y,
            _shapeManger.RectangleWidth,
            _shapeManger.RectangleHeight
        );
    }
}
