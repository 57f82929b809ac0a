/*
 * Wraps a single LvReportSettings instance so that each of its boolean options can be bound to and
 * observed. Every property reads from and writes to the wrapped object, and raises a change
 * notification only when the value actually differs. Settings and GetSettings both return that
 * same live instance, so a report query built from it reflects every toggle made through this
 * wrapper. Values changed directly on the returned instance raise no notification, so observers of
 * this wrapper do not see them.
 */
using Telbezo.Data.Cqrs.LvReports;
using Telbezo.Infrastructure;

namespace Telbezo.Module.Fensavio
{
	public class LVReportSettingsNpc : NotifyPropertyChangedBase
	{
		/// <summary>
		/// Created once and never replaced, so the references handed out by Settings and
		/// GetSettings always point at the current options.
		/// </summary>
		private LvReportSettings _settings = new LvReportSettings();

		public LvReportSettings Settings => _settings;

		public bool GroupWeek
		{
			get
			{
				return _settings.GroupWeek;
			}
			set
			{
				// The equality check means that setting an option to its current value raises no
				// notification, so observers such as the report view model do not request a
				// rebuild.
				if (_settings.GroupWeek != value)
				{
					_settings.GroupWeek = value;
					NotifyOfPropertyChange("GroupWeek");
				}
			}
		}

		public bool GroupDay
		{
			get
			{
				return _settings.GroupDay;
			}
			set
			{
				if (_settings.GroupDay != value)
				{
					_settings.GroupDay = value;
					NotifyOfPropertyChange("GroupDay");
				}
			}
		}

		public bool GroupMed
		{
			get
			{
				return _settings.GroupMed;
			}
			set
			{
				if (_settings.GroupMed != value)
				{
					_settings.GroupMed = value;
					NotifyOfPropertyChange("GroupMed");
				}
			}
		}

		public bool Details
		{
			get
			{
				return _settings.Details;
			}
			set
			{
				if (_settings.Details != value)
				{
					_settings.Details = value;
					NotifyOfPropertyChange("Details");
				}
			}
		}

		public bool DetailsWithNames
		{
			get
			{
				return _settings.DetailsWithNames;
			}
			set
			{
				if (_settings.DetailsWithNames != value)
				{
					_settings.DetailsWithNames = value;
					NotifyOfPropertyChange("DetailsWithNames");
				}
			}
		}

		public bool EmployeeFirst
		{
			get
			{
				return _settings.EmployeeFirst;
			}
			set
			{
				if (_settings.EmployeeFirst != value)
				{
					_settings.EmployeeFirst = value;
					NotifyOfPropertyChange("EmployeeFirst");
				}
			}
		}

		public bool ShowClientAddress
		{
			get
			{
				return _settings.ShowClientAddress;
			}
			set
			{
				if (_settings.ShowClientAddress != value)
				{
					_settings.ShowClientAddress = value;
					NotifyOfPropertyChange("ShowClientAddress");
				}
			}
		}

		public bool ShowClientCity
		{
			get
			{
				return _settings.ShowClientCity;
			}
			set
			{
				if (_settings.ShowClientCity != value)
				{
					_settings.ShowClientCity = value;
					NotifyOfPropertyChange("ShowClientCity");
				}
			}
		}

		public bool JustClientCity
		{
			get
			{
				return _settings.JustClientCity;
			}
			set
			{
				if (_settings.JustClientCity != value)
				{
					_settings.JustClientCity = value;
					NotifyOfPropertyChange("JustClientCity");
				}
			}
		}

		public bool ShowCounts
		{
			get
			{
				return _settings.ShowCounts;
			}
			set
			{
				if (_settings.ShowCounts != value)
				{
					_settings.ShowCounts = value;
					NotifyOfPropertyChange("ShowCounts");
				}
			}
		}

		public bool ShowClientCa
		{
			get
			{
				return _settings.ShowClientCa;
			}
			set
			{
				if (_settings.ShowClientCa != value)
				{
					_settings.ShowClientCa = value;
					NotifyOfPropertyChange("ShowClientCa");
				}
			}
		}

		public bool JustClientCa
		{
			get
			{
				return _settings.JustClientCa;
			}
			set
			{
				if (_settings.JustClientCa != value)
				{
					_settings.JustClientCa = value;
					NotifyOfPropertyChange("JustClientCa");
				}
			}
		}

		/// <summary>
		/// Returns the same instance as Settings.
		/// </summary>
		public LvReportSettings GetSettings()
		{
			return _settings;
		}
	}
}
