/*
 * Builds note view models that all share one data filler and one visibility-change strategy,
 * passing null for the edit strategy and the drop callback. The explicit interface method returns
 * the same object typed as object.
 */
using Telbezo.Data;

namespace Telbezo.Infrastructure.Notes
{
    public class NoteViewModelFactory : INoteViewModelFactory
    {
        private readonly NoteViewModelDataFiller _dataFiller;
        private readonly NoteViewModelVisibilityChangedStrategy _visibilityChangedStrategy;
        
        public NoteViewModelFactory(NoteViewModelDataFiller dataFiller, NoteViewModelVisibilityChangedStrategy visibilityChangedStrategy)
        {
            _dataFiller = dataFiller;
            _visibilityChangedStrategy = visibilityChangedStrategy;
        }

        public NoteViewModel Create(Uid id)
        {
            return new NoteViewModel(id, _dataFiller, null, _visibilityChangedStrategy, null);
        }

        object INoteViewModelFactory.Create(Uid id)
        {
            return Create(id);
        }
    }
}
