/*
 * Blocks dragging of SubjectEngagement items whose ContextId is 0; every other source item gets
 * the library's default drag rule.
 */
using GongSolutions.Wpf.DragDrop;
using Telbezo.Data.Cqrs.Engagements;

namespace Telbezo.Module.Care.Engagements
{
    public class EngagementDragHandler : DefaultDragHandler
    {
        public override bool CanStartDrag(IDragInfo dragInfo)
        {
            if (dragInfo.SourceItem is SubjectEngagement engagement)
                return engagement.ContextId != 0;
            return base.CanStartDrag(dragInfo);
        }
    }
}
