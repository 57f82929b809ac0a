/*
 * Keeps an observable list of screen decorations gathered from every display in a repository. The
 * base observer calls OnDisplayChanged after each finished batch of display changes, and the
 * constructor calls it once so the list starts filled; each call rebuilds the full list and hands
 * it to ICollectionHelper.Assimilate.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Telbezo.Infrastructure.Navigation
{
    /// <summary>
    /// Observe IDisplayRepository for IScreenDecoration.
    /// </summary>
    public class DisplayRepositoryDecorations : DisplayRepositoryObserver, IDisplayRepositoryDecorations
    {
        private readonly ObservableCollection<IScreenDecoration> _decorations;

        /// <summary>
        /// Instanziieren.
        /// </summary>
        public DisplayRepositoryDecorations(IDisplayRepository repository)
                : base(repository, null)
        {
            _decorations = new ObservableCollection<IScreenDecoration>();
            // Must come after creating _decorations, because OnDisplayChanged writes into it.
            this.OnDisplayChanged();
        }

        /// <summary>
        /// Liefert alle IScreenDecoration.
        /// </summary>
        public IEnumerable<IScreenDecoration> Decorations => new ReadOnlyObservableCollection<IScreenDecoration>(_decorations);

        /// <summary>
        /// Sammelt die IScreenDecoration aller Displays.
        /// </summary>
        protected override void OnDisplayChanged()
        {
            // Displays whose instance lacks IHasDecorations or has null Decorations add nothing,
            // and items that are not IScreenDecoration are dropped.
            var list = this.DisplayRepository.Displays.Select(x => x.Instance)
                                                      .OfType<IHasDecorations>()
                                                      .Where(x => x.Decorations != null)
                                                      .SelectMany(x => x.Decorations).OfType<IScreenDecoration>().ToList();

            ICollectionHelper.Assimilate(this._decorations, list);
        }
    }
}
