/*
 * Provides the base for items shown in a documentation list and two concrete items. Each item
 * exposes the date, span, keyword, sign state and cause that the comparer uses for ordering, and
 * raises property-change events. One item stands in for a search box: Search caches the filtered
 * standard-task matches, and AddStandardTask later resolves the chosen text against that cache and
 * passes its id to a callback. For that reason Search has to run before AddStandardTask. The
 * on-demand item wraps a task and produces no messages.
 */
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Care.Signing;
using Telbezo.Utils;
using Telbezo.Data.Care;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Telbezo.Infrastructure.Care.Documentation
{
    public class FromStandardTasksMessageContainer : DocumentationMessageContainer
    {
        private readonly StandardTasksSearchStrategy _standardTasksSearchStrategy;
        private readonly System.Func<Data.Uid, Task> _addStandardTask;

        public FromStandardTasksMessageContainer(bool isBeratung, StandardTasksSearchStrategy standardTasksSearchStrategy, System.Func<Data.Uid, Task> addStandardTask)
        {
            IsBeratung = isBeratung;
            _standardTasksSearchStrategy = standardTasksSearchStrategy;
            _addStandardTask = addStandardTask;
        }

        public bool IsBeratung { get; }

        /// <summary>
        /// The fixed values give this input item no date, span or signature, and it yields no
        /// documentation messages.
        /// </summary>
        public override string Keyword => string.Empty;
        public override LocalDate Date => LocalDate.MinValue;
        public override TimeSpan Span => TimeSpan.Zero;
        public override SignCode SignCode => SignCode.None;
        public override Cause Cause => Cause.Additional;
        public override IEnumerable<IDocumentationMessage> GetDocumentationMessages()
        {
            yield break;
        }

        private string _standardText;
        private List<Data.Cqrs.IdWithText> _standardTasks = new List<Data.Cqrs.IdWithText>();
        public string StandardText 
        {
            get => _standardText; 
            set { 
                if (_standardText != value)
                { 
                    _standardText = value; 
                    this.OnPropertyChanged(); 
                }
            }
        }
        public async Task<IEnumerable<string>> Search(string text)
        {
            // Empty or null input returns an empty result without querying and leaves the cached
            // matches unchanged.
            if (string.IsNullOrEmpty(text))
                return [];

            var stdTasks = await _standardTasksSearchStrategy.Search(text.Trim());
            // Keeps only counselling tasks when IsBeratung is set, and only the other tasks when
            // it is not.
            if (this.IsBeratung)
                stdTasks = stdTasks.Where(x => PTask.IsBeratungsTask(x.Value));
            else
                stdTasks = stdTasks.Where(x => !PTask.IsBeratungsTask(x.Value));

            // Replaces the cache that AddStandardTask searches, so only matches from the latest
            // search can be added.
            _standardTasks = stdTasks.ToList();
            return _standardTasks.Select(x => x.Value);
        }

        /// <summary>
        /// Exposes Search as a delegate returning objects, for consumers that take untyped results.
        /// </summary>
        public Func<string, Task<IEnumerable<object>>> SearchStrategy => Search2;
        public async Task<IEnumerable<object>> Search2(string text)
        {
            return (await Search(text)).Cast<object>();
        }

        public async Task AddStandardTask()
        {
            if (!string.IsNullOrEmpty(this.StandardText))
            {
                // Uses the first cached match whose text equals StandardText exactly; with no
                // match the callback does not run.
                var id = _standardTasks.Where(x => x.Value == this.StandardText).Select(x => x.Id).FirstOrDefault();
                if (!id.IsNullOrEmpty())
                {
                    // The text is cleared, raising PropertyChanged, before the callback is
                    // awaited.
                    this.StandardText = string.Empty;
                    await _addStandardTask(id);
                }
            }
        }
        public Task AddStandardTaskItem(string text)
        {
            this.StandardText = text;
            return AddStandardTask();
        }
    }

    public class OnDemandTaskMessageContainer : DocumentationMessageContainer
    {
        public OnDemandTaskMessageContainer(PTask task)
        {
            this.Task = task;
        }

        public PTask Task { get; }

        /// <summary>
        /// Yields null when no task is wrapped.
        /// </summary>
        public override string Keyword => this.Task?.Definition.Keyword;
        public override LocalDate Date => LocalDate.MinValue;
        public override TimeSpan Span => TimeSpan.Zero;
        public override SignCode SignCode => SignCode.None;
        public override Cause Cause => Cause.OnDemand;
        public override IEnumerable<IDocumentationMessage> GetDocumentationMessages()
        { yield break;}
    }

    public abstract class DocumentationMessageContainer 
        : INotifyPropertyChanged, IDocumentationMessageProvider, IScheduleItem
    {
        public abstract Data.LocalDate Date { get; }
        public abstract TimeSpan Span { get; }
        public abstract string Keyword { get; }
        public abstract SignCode SignCode { get; }
        public abstract Cause Cause { get; }
        public abstract IEnumerable<IDocumentationMessage> GetDocumentationMessages();

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        /// <summary>
        /// By default there is no message, and assigning one is ignored.
        /// </summary>
        public virtual SigningMessage Message { get => null; set { } }
    }
}
