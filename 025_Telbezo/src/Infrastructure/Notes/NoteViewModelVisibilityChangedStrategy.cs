using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Timer = System.Timers.Timer;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Flags;
using Telbezo.Data.Cqrs.ReadConfirmation;
using Telbezo.Data.DataObject.Withs;

namespace Telbezo.Infrastructure.Notes
{
    public class NoteViewModelVisibilityChangedStrategy
    {
        private readonly ICmdQryEngine _cmdQryEngine;
        private readonly IAuthenticationContext _authContext;
        private readonly Timer _timer;
        private readonly ConcurrentDictionary<Uid, NoteViewModelBase> _uids = new ConcurrentDictionary<Uid, NoteViewModelBase>();

        public NoteViewModelVisibilityChangedStrategy(ICmdQryEngine cmdQryEngine, IAuthenticationContext authContext)
        {
            _cmdQryEngine = cmdQryEngine;
            _authContext = authContext;
            _timer = new Timer(5000);
            _timer.Elapsed += _timer_Elapsed;
        }

        public void OnIsVisibleChanged(NoteViewModelBase vm, bool isVisible)
        {
            if (vm.Data != null
                && (vm.Data.IsNew == true || (vm.Data.Comments != null && vm.Data.Comments.Where(x => x.IsNew == true).Any())))
            {
                if (isVisible)
                {
                    _uids.TryAdd(vm.Id, vm);

                    _timer.Stop();
                    _timer.Start();
                }
                else
                {
                    NoteViewModelBase dummy;
                    _uids.TryRemove(vm.Id, out dummy);
                }
            }
        }

        private async Task Work()
        {
            var principal = await _authContext.GetPrincipal();
            var subjectId = principal?.Identity.SubjectId.ToUidEx();
            if (subjectId == null)
                return;

            var cmd = new SetReadConfirmationsCommand();

            foreach (var kvp in _uids.Select(x => x.Key))
            {
                NoteViewModelBase vm;
                _uids.TryRemove(kvp, out vm);

                if (vm.Data.IsNew == true)
                    cmd.SubjectTextIds.Add(kvp);

                cmd.SubjectTextIds.AddRange(vm.Data.Comments.Where(x => x.IsNew == true).Select(x => x.Id));
                vm.SetDataValue(() => new NoteViewModelDataFiller.Data
                {
                    IsNew = vm.Data.IsNew == true ? null : vm.Data.IsNew,
                    Ats = vm.Data.Ats,
                    Author = vm.Data.Author,
                    CanEdit = vm.Data.CanEdit,
                    CurrentNr = vm.Data.CurrentNr,
                    Date = vm.Data.Date,
                    ReadBy = vm.Data.ReadBy,
                    ReadByIds = vm.Data.ReadByIds,
                    Tagged = vm.Data.Tagged,
                    Text = vm.Data.Text,
                    IsMine = vm.Data.IsMine,
                    IsDeleted = vm.Data.IsDeleted,
                    CanComment = vm.Data.CanComment,
                    CanDrop = vm.Data.CanDrop,
                    Comments = vm.Data.Comments.Select(x => new NoteViewModelDataFiller.DataComment
                    {
                        IsNew = x.IsNew == true ? null : x.IsNew,
                        Id = x.Id,
                        Author = x.Author,
                        IsMine = x.IsMine,
                        Date = x.Date,
                        Text = x.Text
                    }).ToArray()
                });
            }

            if (cmd.SubjectTextIds.Count > 0)
                await _cmdQryEngine.ExecuteAsync(cmd);

            var subjFlagCmd = new SetSubjectFlagCommand(subjectId, SubjectFlagNames.NewNote, 0);
            await _cmdQryEngine.ExecuteAsync(subjFlagCmd);
        }

        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            _timer.Stop();

            Work();
        }
    }
}
