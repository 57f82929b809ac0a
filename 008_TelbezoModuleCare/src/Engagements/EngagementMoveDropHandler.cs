/*
 * Handles drops in the engagement lists when the dragged item is a SoEngItemEngagement. DragOver
 * accepts a move onto a different engagement with the same date, shown as an insert line, or onto
 * a SoEngItem row with the same date, shown as a highlight. Drop reorders or reassigns the
 * engagement through the shared EngagementsViewModel, then asks the optional callback to refresh
 * the affected subject and date lists.
 */
using GongSolutions.Wpf.DragDrop;
using System;
using System.Linq;
using System.Threading.Tasks;
using Telbezo.Data;

namespace Telbezo.Module.Care.Engagements
{
    public class EngagementMoveDropHandler : IDropTarget
    {
        protected readonly EngagementsViewModel _engagements;
        /// <summary>
        /// Optional; when it is null, RefreshList does nothing, so moves still happen but no list
        /// is refreshed.
        /// </summary>
        private readonly Action<(Uid SubjectId, LocalDate Date)> _onRefreshList;
        public EngagementMoveDropHandler(EngagementsViewModel engagements, Action<(Uid SubjectId, LocalDate Date)> onRefreshList = null)
        {
            _engagements = engagements;
            _onRefreshList = onRefreshList;
        }

        public void DragOver(IDropInfo dropInfo)
        {
            if (!(dropInfo.Data is SoEngItemEngagement sourceItem)) return;

            // from one to another eng info
            if (dropInfo.TargetItem is SoEngItemEngagement targetItem)
            {
                if (!sourceItem.Equals(targetItem) && sourceItem.Date == targetItem.Date)
                {
                    dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
                    dropInfo.Effects = System.Windows.DragDropEffects.Move;
                }
            }
            else if (dropInfo.TargetItem is SoEngItem targetItem2)
            {
                // from one to another eng info
                if (sourceItem.Date.EqualsEx(targetItem2.Date))
                {
                    dropInfo.DropTargetAdorner = DropTargetAdorners.Highlight;
                    dropInfo.Effects = System.Windows.DragDropEffects.Move;
                }
            }
        }

        public void Drop(IDropInfo dropInfo)
        {
            // DropAsync is started without awaiting it, so Drop returns before the move and the
            // refresh have finished.
            DropAsync(dropInfo);
        }

        private async Task DropAsync(IDropInfo dropInfo)
        {
            if (!(dropInfo.Data is SoEngItemEngagement sourceItem)) return;

            // from one to another eng info
            if (dropInfo.TargetItem is SoEngItemEngagement targetItem)
            {
                if (sourceItem.Equals(targetItem)) return;

                // A move onto another subject's engagement changes two lists, so the source
                // subject's list is refreshed as well; the target's list is refreshed in every
                // case.
                var refreshSource = targetItem.SubjectId != sourceItem.SubjectId;
                // The result is -1 when BeforeTargetItem is set and +1 for any other position;
                // e.g. dropping below the third engagement passes 1, which places the item after
                // it.
                var offset = (dropInfo.InsertPosition & RelativeInsertPosition.BeforeTargetItem) == RelativeInsertPosition.BeforeTargetItem ? -1 : 1;

                // The dragged and target items are looked up by Id in AllEngagements, so the move
                // works on the view model's own instances.
                var source = _engagements.AllEngagements.Where(x => x.Id == sourceItem.Id).FirstOrDefault();
                var target = _engagements.AllEngagements.Where(x => x.Id == targetItem.Id).FirstOrDefault();
                await _engagements.MoveSubjectEngagement(source, target, offset);

                if (refreshSource)
                {
                    RefreshList(sourceItem.SubjectId, sourceItem.Date);
                }
                RefreshList(targetItem.SubjectId, targetItem.Date);
            }
            else if (dropInfo.TargetItem is SoEngItem soEngItem)
            {
                if (!sourceItem.Date.EqualsEx(soEngItem.Date)) return;

                var sourceSubject = _engagements.AllEngagements.Where(x => x.Id == sourceItem.Id).FirstOrDefault();
                await _engagements.MoveSubjectEngagement(sourceSubject, soEngItem.SubjectId);
            }

        }

        protected void RefreshList(Uid subjectId, LocalDate date) => _onRefreshList?.Invoke((subjectId, date));


        public void DragEnter(IDropInfo dropInfo)
        {
        }

        public void DragLeave(IDropInfo dropInfo)
        {
        }


    }
}
