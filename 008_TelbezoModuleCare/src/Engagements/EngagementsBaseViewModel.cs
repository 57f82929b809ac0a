/*
 * Holds the print and display options of the engagements view, shared by derived views through the
 * Configure hook. The constructor runs Configure with the incoming sub view model, then stores it,
 * builds the two fill strategies from it, and starts loading the saved settings without awaiting
 * them. Each persisted option setter raises PropertyChanged and then calls SaveSettings.
 * SaveSettings writes only after loading has finished and only when a derived class has set
 * _saveSettingChanges. IsSettingsVisible is toggled by ShowSettings and is never stored, and
 * Dispose deactivates the sub view model.
 */
using GongSolutions.Wpf.DragDrop;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Data.Settings;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Engagements;
using Telbezo.Data.Scopes.Care;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Care.Engagements;

namespace Telbezo.Module.Care.Engagements
{
    public abstract class EngagementsBaseViewModel : INotifyPropertyChanged, IDisposable
    {
        protected readonly SubjectEngagementsViewTourStrategy _viewTourStrategy;
        private readonly DbSettingsProvider _settingsProvider;

        /// <summary>
        /// Static, so every instance loads and saves under the same key.
        /// </summary>
        private static readonly string _settingsName = Settings.EngagementsSettingsViewModelSettings.Key;
        private bool _pagePerSubject;
        private bool _asList;
        private bool _spaceBetweenSubjects;
        /// <summary>
        /// Stays false until LoadSettings finishes; while it is false SaveSettings does nothing, so
        /// the setters called during loading do not write back the values they are restoring.
        /// </summary>
        private bool _settingsLoaded;
        private PageFormats _pageFormat;
        private bool _printWithoutNotes;
        private bool _isSettingsVisible;
        private bool _showCity;
        private bool _showAddress;
        private bool _showPhone;


        /// <summary>
        /// False by default; until a derived class sets it, option changes are not persisted.
        /// </summary>
        protected bool _saveSettingChanges = false;
        /// <summary>
        /// Called from the base constructor before SubjectsOfEngagementsViewModel and the fill
        /// strategies are assigned. Implementations must use the parameter, and cannot rely on
        /// those properties or on fields set in the derived constructor.
        /// </summary>
        protected abstract void Configure(SubjectsOfEngagementsViewModel subjectsOfEngagementsViewModel);

        public EngagementsBaseViewModel(SubjectsOfEngagementsViewModel subjectsOfEngagementsViewModel
            , SubjectEngagementsViewTourStrategy viewTour2Strategy
            , DbSettingsProvider settingsProvider
            , ICmdQryEngine cmdQryEngine)
        {
            _settingsProvider = settingsProvider;

            _viewTourStrategy = viewTour2Strategy;
            Configure(subjectsOfEngagementsViewModel);
            SubjectsOfEngagementsViewModel = subjectsOfEngagementsViewModel;
            FillInfoStrategy = new FillInfoStrategy(SubjectsOfEngagementsViewModel, cmdQryEngine);
            // The cast requires Engagements to be an EngagementsViewModelBase; any other type
            // makes construction throw.
            FillEngagementsInfoStrategy = new FillEngagementsInfoStrategy((EngagementsViewModelBase)SubjectsOfEngagementsViewModel.Engagements, cmdQryEngine);
            // Not awaited: the constructor returns with default option values, and the loaded
            // values arrive later through the setters and their PropertyChanged events.
            _ = LoadSettings();
        }


        public SubjectsOfEngagementsViewModel SubjectsOfEngagementsViewModel { get; }
        public FillInfoStrategy FillInfoStrategy { get; private set; }
        public FillEngagementsInfoStrategy FillEngagementsInfoStrategy { get; private set; }
        public PageFormats PageFormat
        {
            get => _pageFormat;
            set
            {
                if (_pageFormat != value)
                {
                    _pageFormat = value;
                    RaisePropertyChanged();
                    // The task is discarded, so the setter does not wait for the write, and a
                    // failed save is not observed here.
                    _ = SaveSettings();
                }
            }
        }


        public bool PagePerSubject
        {
            get => _pagePerSubject;
            set
            {
                if (_pagePerSubject != value)
                {
                    _pagePerSubject = value;
                    RaisePropertyChanged();
                    _ = SaveSettings();
                }
            }
        }

        public bool AsList
        {
            get => _asList;
            set
            {
                if (_asList != value)
                {
                    _asList = value;
                    RaisePropertyChanged();
                    _ = SaveSettings();
                }
            }
        }

        public bool SpaceBetweenSubjects
        {
            get => _spaceBetweenSubjects;
            set
            {
                if (_spaceBetweenSubjects != value)
                {
                    _spaceBetweenSubjects = value;
                    RaisePropertyChanged();
                    _ = SaveSettings();
                }
            }
        }

        public bool PrintWithoutNotes
        {
            get => _printWithoutNotes;
            set
            {
                if (_printWithoutNotes != value)
                {
                    _printWithoutNotes = value;
                    RaisePropertyChanged();
                    _ = SaveSettings();
                }
            }
        }

        /// <summary>
        /// Printing is available only when a tour strategy was passed to the constructor.
        /// </summary>
        public bool CanPrint => _viewTourStrategy != null;


        public bool IsSettingsVisible
        {
            get => _isSettingsVisible;
            set
            {
                if (_isSettingsVisible != value)
                {
                    _isSettingsVisible = value;
                    RaisePropertyChanged();
                }
            }
        }


        public bool ShowCity
        {
            get => _showCity;
            set
            {
                if (_showCity != value)
                {
                    _showCity = value;
                    RaisePropertyChanged();
                    _ = SaveSettings();
                }
            }
        }

        public bool ShowAddress
        {
            get => _showAddress;
            set
            {
                if (_showAddress != value)
                {
                    _showAddress = value;
                    RaisePropertyChanged();
                    _ = SaveSettings();
                }
            }
        }

        public bool ShowPhone
        {
            get => _showPhone;
            set
            {
                if (_showPhone != value)
                {
                    _showPhone = value;
                    RaisePropertyChanged();
                    _ = SaveSettings();
                }
            }
        }

        public void ShowSettings()
        {
            IsSettingsVisible = !IsSettingsVisible;
        }


        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the PropertyChanged to automatically notify the views upon model changes
        /// </summary>
        /// <param name="propertyName">Property Name to update</param>
        private void RaisePropertyChanged([CallerMemberName] String propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        private async Task LoadSettings()
        {
            if (_settingsProvider == null) return;

            var settings = await _settingsProvider.GetSettings<Settings.EngagementsSettingsViewModelSettings>(_settingsName);
            // Stored values are applied only when a record exists and its Days is greater than 0;
            // otherwise the defaults stay. In either case _settingsLoaded is set afterwards, which
            // enables saving.
            if (settings != null && settings.Days > 0)
            {
                PageFormat = settings.PageFormat;
                PagePerSubject = settings.PagePerSubject;
                AsList = settings.AsList;
                SpaceBetweenSubjects = settings.SpaceBetweenSubjects;
                PrintWithoutNotes = settings.PrintWithoutNotes;
                ShowAddress = settings.ShowAddress;
                ShowCity = settings.ShowCity;
                ShowPhone = settings.ShowPhone;
            }
            _settingsLoaded = true;
        }


        private async Task SaveSettings()
        {
            if (!_saveSettingChanges) return;

            if (_settingsProvider == null || !_settingsLoaded) return;
            // Reads the stored record, or starts a new one when none exists, and overwrites only
            // these eight options, so other values in the record, such as Days, keep what was
            // stored.
            var settings = (await _settingsProvider.GetSettings<Settings.EngagementsSettingsViewModelSettings>(_settingsName) ?? new Settings.EngagementsSettingsViewModelSettings());
            settings.PageFormat = PageFormat;
            settings.PagePerSubject = PagePerSubject;
            settings.AsList = AsList;
            settings.SpaceBetweenSubjects = SpaceBetweenSubjects;
            settings.PrintWithoutNotes = PrintWithoutNotes;
            settings.ShowCity = ShowCity;
            settings.ShowAddress = ShowAddress;
            settings.ShowPhone = ShowPhone;
            await _settingsProvider.SetSettings(_settingsName, settings);
        }

        public void Dispose()
        {
            SubjectsOfEngagementsViewModel?.Deactivate2();
        }

    }
}
