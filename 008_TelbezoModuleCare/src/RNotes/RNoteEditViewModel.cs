/*
 * Runs the dialog for editing one RNote. Start must run first: it builds a fresh RNoteViewModel
 * from the factory, loads the note into it, subscribes to its property changes and loads the label
 * names. View commands then apply form visitors to that inner model, toggle the forms panel, or
 * send a version report through the report strategy when the note has versions with object ids.
 * Close unsubscribes and turns a commit with no changes into a cancel. It then disposes the inner
 * model if it is disposable, clears VM, and closes the current dialog host with the result.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Labels;
using Telbezo.Data.Forms;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Dialog;
using Telbezo.Infrastructure.XReport;

namespace Telbezo.Module.Care.RNotes
{
	/// <summary>
	/// Edit a <see cref="RNote"/>
	/// </summary>
	public class RNoteEditViewModel : ScreenTD, IHideDialogTitle
	{
		#region fields

		/// <summary>
		/// Called once per Start, so each edit session gets its own RNoteViewModel.
		/// </summary>
		private readonly Func<RNoteViewModel> _vmFactory;
        private bool                          _isFormsDialogOpen;
        private RelayCommand                  _applyVisitorCommand;
        private RNoteViewModel                _vm;
        /// <summary>
        /// Filled by SetViewVersions. ViewVersions reads only index 0, so it relies on
        /// CanViewVersions having been true.
        /// </summary>
        private string[]                      _objectIds;
        private readonly RNoteXReportCommandStrategy _rNoteXReportCommandStrategy;

        private RNote _rnote;
        #endregion

        #region ctor - creating the EditVM

        public RNoteEditViewModel
        (
            Func<RNoteViewModel>         vmFactory,
            ICmdQryEngine                engine,
            IFormCollectionVisitor[]     visitors, 
            RNoteXReportCommandStrategy  rNoteXReportCommandStrategy)
		{
			_vmFactory = vmFactory;
			_rNoteXReportCommandStrategy = rNoteXReportCommandStrategy;
			Visitors = visitors.ToArray();
			Engine = engine;

            // The command parameter is cast to IFormCollectionVisitor, so any other parameter
            // arrives as null. Enablement waits for the Task returned by CanApplyVisitor.
            _applyVisitorCommand = new RelayCommand(
                o => ApplyVisitor(o as IFormCollectionVisitor),
                o => CanApplyVisitor(o as IFormCollectionVisitor).Result);
		}
        #endregion
        #region public properties

        public ICmdQryEngine Engine { get; }

        /// <summary>The current VM for view RNoteEditView.xaml</summary>
        public RNoteViewModel VM
		{
			get => _vm;
			set => this.SetProperty(ref _vm, value);
		}
		public Telbezo.Data.Uid SubjectId { get; private set; }
		#endregion

		#region forms

        public bool IsFormsDialogOpen
        {
            get => _isFormsDialogOpen;
            set => SetProperty(ref _isFormsDialogOpen, value, () => IsFormsDialogOpen);
        }

        /// <summary>ICommand to ApplyVisitor</summary>
        public ICommand ApplyVisitorCommand => _applyVisitorCommand;

        /// <summary>
        /// IFormCollectionVisitor's to apply to the <see cref="RNote"/>
        /// </summary>
        public IFormCollectionVisitor[] Visitors { get; }
        
        #endregion
        
        /// <summary>
        /// VM is set only after SetRNote has finished, so bindings never see a half-loaded model.
        /// The PropertyChanged handler added here is removed again in Close.
        /// </summary>
        public async Task Start(RNote rnote)
        {
        	_rnote = rnote;
            SubjectId = rnote?.SubjectId;

            var vm = _vmFactory();
            var formContext = FormContext.Start.AddRNote(rnote);
            await vm.SetRNote(formContext,rnote,true);
            VM = vm;
            NotifyOfPropertyChange(() => VM);
            if (VM is INotifyPropertyChanged notifier) notifier.PropertyChanged += VM_PropertyChanged;

            // Runs after VM is set, so AllLabels is still null while the note loads.
            AllLabels = await Engine.QueryEx(new GetLabelNames { LabelType = 3, Category = 
            	"Label" });
            SetViewVersions();
        }

        #region label view helpers

        public string[] AllLabels { get; private set; }

        #endregion
        
        #region changing versions of data in RNoteEditView.xaml
        private bool _canViewVersions;

        public bool CanViewVersions
        {
            get => _canViewVersions;
            private set
            {
                if (_canViewVersions != value)
                {
                    _canViewVersions = value;
                    NotifyOfPropertyChange(() => CanViewVersions);
                }
            }
        }
        /// <summary>
        /// Builds a "ViewVersionsOfObjectId" report command from the subject id and the first
        /// object id, and hands its id and data to the report strategy.
        /// </summary>
        public async Task ViewVersions()
        {
            var xReportCommand = XReportSendCommand
                .Create("ViewVersionsOfObjectId", 
                    ("subjectid", SubjectId.ToGuidString()),
                    ("objectid", _objectIds[0]));
            await _rNoteXReportCommandStrategy.InvokeXReportSentCommand(xReportCommand.GetCommandId(),xReportCommand.Data);
        }

        #endregion

        #region view applied IFormCollectionVisitor's with handling of CommandClicked

        /// <summary>
        /// Applies a visitor from button or menu item command in RNoteEditView.
        /// </summary>
        public async void ApplyVisitor(IFormCollectionVisitor visitor)
        {
            // The panel closes before the visitor runs. Afterwards, command enablement and version
            // availability are worked out again from the changed note.
            IsFormsDialogOpen = false;
            await VM.ApplyVisitor(visitor);
            _applyVisitorCommand.OnCanExecuteChanged();
            SetViewVersions();
        }
        
        /// <summary>
        /// Returns false when there is no VM, that is before Start finishes or after Close.
        /// </summary>
        public Task<bool> CanApplyVisitor(IFormCollectionVisitor visitor) 
            => VM?.CanApplyVisitor(visitor) ?? Task.FromResult(false);

        public bool CanShowForms
        {
            get
            {
                var rnoteVM = VM;
                // True only for a note that is mine or mutable and has both Text and Keyword
                // empty. For example, a mutable note with Text "a" gives false.
                if (rnoteVM != null && (rnoteVM.IsMine || rnoteVM.Mutable))
                    return string.IsNullOrEmpty(rnoteVM.Text) && string.IsNullOrEmpty(rnoteVM.Keyword);
                return false;
            }
        }

        public void ShowForms()
        {
            IsFormsDialogOpen = !IsFormsDialogOpen;
        }

        public void CloseForms()
        {
            IsFormsDialogOpen = false;
        }

        #endregion

        /// <summary>
        /// Re-raises only the changes that feed this class's own derived properties, so the host
        /// buttons and the forms entry update.
        /// </summary>
        private void VM_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // der HostDialog-Button-Commit kann gestartet werden, wenn auch sonst das Commit vorgenommen wird
            if (e.PropertyName == nameof(RNoteViewModel.CanClose))
                NotifyOfPropertyChange(() => CanCommit);
            if (e.PropertyName == nameof(RNoteViewModel.Text) || e.PropertyName == nameof(RNoteViewModel.Keyword))
                NotifyOfPropertyChange(() => CanShowForms);
        }


        /// <summary>Close Edit dialog of <see cref="RNote"/> with the given dialog result</summary>
        public void Close(object dialogResult)
        {
            // Unsubscribes before disposal so the old inner model no longer raises events into
            // this class.
            if (VM is INotifyPropertyChanged notifier) notifier.PropertyChanged -= VM_PropertyChanged;
            if (dialogResult is DialogResult result && result == DialogResult.Commit)
            {
                // A commit whose inner model reports no change becomes a cancel. A null VM also
                // counts as unchanged.
                if (!(VM?.CloseAndCheckIfChanged() ?? false))
                {
                    this.Log().Debug("RNote contains no new data and edit is cancelled.");
                    dialogResult = DialogResult.Cancel;
                }
            }

            if (VM is IDisposable disposable) disposable.Dispose();
            VM = null;

            // Does nothing when no dialog host is current for this view model.
            DialogHostViewModel.GetCurrent(this)?.TryClose(dialogResult);
        }
        
        /// <summary>
        /// Commit is disabled whenever there is no VM.
        /// </summary>
        public bool CanCommit => VM?.CanClose ?? false;

        /// <summary>Close Edit dialog of <see cref="RNote"/> - commit</summary>
        /// <remarks>
        /// for use in the enabled Commit button of the HostDialog
        /// </remarks>
        public void Commit()
        {
            Close(DialogResult.Commit);
        }




        /// <summary>Close Edit dialog of <see cref="RNote"/> - cancel commit</summary>
        public void Cancel()
        {
            // The first Cancel only closes an open forms panel. The dialog closes on the next
            // Cancel.
            if (IsFormsDialogOpen)
            {
                IsFormsDialogOpen = false;
                return;
            }
            Close(DialogResult.Cancel);
        }

        /// <summary>
        /// Disables version viewing when the note reports versions but yields no object ids. When
        /// there are several ids, only the first is used and a warning is logged.
        /// </summary>
        private void SetViewVersions()
        {
            CanViewVersions = _rnote.HasVersions();
            if(CanViewVersions)
            {
                _objectIds = _rnote.GetObjectIds().ToArray();
                if (_objectIds.Length == 0)
                    CanViewVersions = false;
                else if(_objectIds.Length > 1) 
                    this.Log().Warn($"Muss eventuell berücksichtig werden: viele ObjectIds {_rnote.Id}");
            }
            
        }
	}
}
