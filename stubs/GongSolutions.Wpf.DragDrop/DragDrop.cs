// Stand-in for gong-wpf-dragdrop: the contracts between a drag source, a drop target and the
// framework (IDragInfo/IDragSource with DefaultDragHandler, IDropInfo/IDropTarget), and the two
// drop adorners a target can ask for (a highlight around the item, an insertion line).
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace GongSolutions.Wpf.DragDrop;

[Flags]
public enum RelativeInsertPosition
{
    None = 0,
    BeforeTargetItem = 1,
    AfterTargetItem = 2,
    TargetItemCenter = 4,
}

public interface IDragInfo
{
    object? SourceItem { get; }
    object? Data { get; set; }
    DragDropEffects Effects { get; set; }
}

public interface IDragSource
{
    bool CanStartDrag(IDragInfo dragInfo);
    void StartDrag(IDragInfo dragInfo);
}

/// <summary>Drags the source item itself, copied or moved.</summary>
public class DefaultDragHandler : IDragSource
{
    public virtual bool CanStartDrag(IDragInfo dragInfo) => dragInfo.SourceItem != null;

    public virtual void StartDrag(IDragInfo dragInfo)
    {
        dragInfo.Data = dragInfo.SourceItem;
        dragInfo.Effects = dragInfo.Data != null ? DragDropEffects.Copy | DragDropEffects.Move : DragDropEffects.None;
    }
}

public interface IDropInfo
{
    object? Data { get; }
    object? TargetItem { get; }
    RelativeInsertPosition InsertPosition { get; }
    /// <summary>The adorner type to show over the target (one of DropTargetAdorners), or null.</summary>
    Type? DropTargetAdorner { get; set; }
    DragDropEffects Effects { get; set; }
}

public interface IDropTarget
{
    void DragEnter(IDropInfo dropInfo);
    void DragOver(IDropInfo dropInfo);
    void DragLeave(IDropInfo dropInfo);
    void Drop(IDropInfo dropInfo);
}

public static class DropTargetAdorners
{
    public static Type Highlight => typeof(DropTargetHighlightAdorner);
    public static Type Insert => typeof(DropTargetInsertionAdorner);
}

/// <summary>A frame around the target item.</summary>
public class DropTargetHighlightAdorner(UIElement adornedElement) : Adorner(adornedElement)
{
    protected override void OnRender(DrawingContext drawingContext) =>
        drawingContext.DrawRectangle(null, new Pen(SystemColors.HighlightBrush, 2), new Rect(AdornedElement.RenderSize));
}

/// <summary>A line above the target item, where the dropped item goes.</summary>
public class DropTargetInsertionAdorner(UIElement adornedElement) : Adorner(adornedElement)
{
    protected override void OnRender(DrawingContext drawingContext) =>
        drawingContext.DrawLine(new Pen(SystemColors.HighlightBrush, 2), new Point(0, 0), new Point(AdornedElement.RenderSize.Width, 0));
}
