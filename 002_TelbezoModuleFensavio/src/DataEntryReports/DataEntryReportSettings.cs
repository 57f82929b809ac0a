/*
 * Wraps one DataEntryPdfReportSettings object in change-notifying properties so WPF bindings can
 * edit the PDF report options. Each bool property reads from and writes straight to the wrapped
 * object. Each setter raises a change notification only when the new value differs from the stored
 * one. PdfSettings returns that same object, so code that builds the report sees the latest edits
 * as soon as they are made.
 */
using Telbezo.Data.Cqrs.PdfReport;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Fensavio.DataEntryReports;

public class DataEntryReportSettings : NotifyPropertyChangedBase {
    /// <summary>
    /// Created together with this object and never replaced, so the reference handed out by
    /// PdfSettings stays valid and keeps reflecting later edits.
    /// </summary>
    private readonly DataEntryPdfReportSettings _settings = new();

    /// <summary>
    /// Changes made directly on the returned object skip the setters below, raise no notification,
    /// and leave bound controls showing the old values.
    /// </summary>
    public DataEntryPdfReportSettings PdfSettings => _settings;
    public bool GroupWeek {
        get => _settings.GroupWeek;
        set {
            // Comparing first means a binding that writes back the value it just read raises no
            // notification.
            if (_settings.GroupWeek != value) {
                _settings.GroupWeek = value;
                NotifyOfPropertyChange(nameof(GroupWeek));
            }
        }
    }

    public bool GroupDay {
        get => _settings.GroupDay;
        set {
            if (_settings.GroupDay != value) {
                _settings.GroupDay = value;
                NotifyOfPropertyChange(nameof(GroupDay));
            }
        }
    }

    public bool GroupCode {
        get => _settings.GroupCode;
        set {
            if (_settings.GroupCode != value) {
                _settings.GroupCode = value;
                NotifyOfPropertyChange(nameof(GroupCode));
            }
        }
    }

    public bool Details {
        get => _settings.Details;
        set {
            if (_settings.Details != value) {
                _settings.Details = value;
                NotifyOfPropertyChange(nameof(Details));
            }
        }
    }

    public bool DetailsWithNames {
        get => _settings.DetailsWithNames;
        set {
            if (_settings.DetailsWithNames != value) {
                _settings.DetailsWithNames = value;
                NotifyOfPropertyChange(nameof(DetailsWithNames));
            }
        }
    }

    public bool EmployeeFirst {
        get => _settings.EmployeeFirst;
        set {
            if (_settings.EmployeeFirst != value) {
                _settings.EmployeeFirst = value;
                NotifyOfPropertyChange(nameof(EmployeeFirst));
            }
        }
    }

    public bool ShowClientAddress {
        get => _settings.ShowClientAddress;
        set {
            if (_settings.ShowClientAddress != value) {
                _settings.ShowClientAddress = value;
                NotifyOfPropertyChange(nameof(ShowClientAddress));
            }
        }
    }

    public bool ShowClientCity {
        get => _settings.ShowClientCity;
        set {
            if (_settings.ShowClientCity != value) {
                _settings.ShowClientCity = value;
                NotifyOfPropertyChange(nameof(ShowClientCity));
            }
        }
    }

    /// <summary>
    /// Stored independently of ShowClientCity; setting one never sets or clears the other here.
    /// </summary>
    public bool JustClientCity {
        get => _settings.JustClientCity;
        set {
            if (_settings.JustClientCity != value) {
                _settings.JustClientCity = value;
                NotifyOfPropertyChange(nameof(JustClientCity));
            }
        }
    }

    public bool ShowClientCa {
        get => _settings.ShowClientCa;
        set {
            if (_settings.ShowClientCa != value) {
                _settings.ShowClientCa = value;
                NotifyOfPropertyChange(nameof(ShowClientCa));
            }
        }
    }

    public bool JustClientCa {
        get => _settings.JustClientCa;
        set {
            if (_settings.JustClientCa != value) {
                _settings.JustClientCa = value;
                NotifyOfPropertyChange(nameof(JustClientCa));
            }
        }
    }

}
