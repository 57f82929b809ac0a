/*
 * Drives a monthly contributions screen. For the chosen year it loads stored Contributions, turns
 * them into one Entry per month, and adds empty entries up to the current month. When a month is
 * selected it requests a PDF report for that month and shows it through the XReport base. Release
 * and Recalc run the calculation command for the selected month and then rebuild the entries.
 * Export collects a run of consecutive months from a dialog and writes the strategy's output to a
 * CSV file in code page 1252. The settings are loaded under a lock and are created and saved when
 * none exist.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.Cqrs.Kpv;
using Telbezo.Data.Cqrs.Labels;
using Telbezo.Data.Cqrs.PdfReport;
using Telbezo.Data.Kpv;
using Telbezo.Data.Setting;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.Busy;
using Telbezo.Infrastructure.Controls;
using Telbezo.Infrastructure.Dialog;
using Telbezo.Infrastructure.XReport;
using Telbezo.Module.Administration.VereinsManager;
using Telbezo.Module.Data.Settings;
using Telbezo.Utils;

namespace Telbezo.Module.Administration.Kpv
{
	public class ContributionsViewModel : XReportHtmlBaseViewModel
	{
		public ContributionsViewModel(IXReportCommandProvider commandProvider,
			IWebBrowserProxy webBrowserProxy,
			IIsBusyController isBusyController,
			ICmdQryEngine cmdQryEngine,
			ISettingService settingService,
			IDialogManager dialogManager,
			Func<ContributionsExportViewModel> exportVmFactory,
			Func<ContributionsExportStrategy> exportStrategyFactory,
			VmgrTenantProvider vmgrTenantProvider,
			IAuthenticationContext authenticationContext,
			ISystemClock systemClock) : base(webBrowserProxy, commandProvider)
		{
			_systemClock = systemClock;
			_isBusyController = isBusyController;
			_cmdQryEngine = cmdQryEngine;
			_settingService = settingService;
			_dialogManager = dialogManager;
			_exportVmFactory = exportVmFactory;
			_exportStrategyFactory = exportStrategyFactory;
			_vmgrTenantProvider = vmgrTenantProvider;
			_authenticationContext = authenticationContext;

			// set current year
			Year = _systemClock.LdToday().Year;


			// initialize
			StatusWatch.SetBusy(LoadSettings(), "initialize");
		}

		public bool CanExport
		{
			get => _canExport;
			set => SetProperty(ref _canExport, value);
		}

		public bool CanRecalc
		{
			get => _canRecalc;
			set => SetProperty(ref _canRecalc, value);
		}

		public bool CanRelease
		{
			get => _canRelease;
			set => SetProperty(ref _canRelease, value);
		}

		private readonly ISystemClock _systemClock;

		private readonly IIsBusyController _isBusyController;

		private readonly ICmdQryEngine _cmdQryEngine;

		private readonly ISettingService _settingService;

		private readonly IDialogManager _dialogManager;

		private readonly Func<ContributionsExportViewModel> _exportVmFactory;

		private readonly Func<ContributionsExportStrategy> _exportStrategyFactory;

		private readonly VmgrTenantProvider _vmgrTenantProvider;

		private readonly IAuthenticationContext _authenticationContext;

		private int _year;

		private int? _selectedMonth;

		private bool _canExport;

		private bool _canRecalc;

		private bool _canRelease;

		private ContributionsSettings _settings;

		private Contributions[] _contributions;

		private IEnumerable<Entry> _entries;

		/// <summary>
		/// Serialises LoadSettings, so the constructor's load and a reload after a cancelled edit
		/// cannot both create and save default settings at once.
		/// </summary>
		private readonly AsyncLock _loadSettingsLock = new AsyncLock();

		public ContributionsSettings Settings
		{
			get => _settings;
			private set => SetProperty(ref _settings, value);
		}

		public Contributions[] Contributions
		{
			get => _contributions;
			set => SetProperty(ref _contributions, value);
		}

		public IEnumerable<Entry> Entries
		{
			get => _entries;
			private set => SetProperty(ref _entries, value);
		}

		public int? SelectedMonth
		{
			get => _selectedMonth;
			set
			{
				if (SetProperty(ref _selectedMonth, value, () => SelectedMonth))
				{
					// Release stays disabled until SetXReportDocumentAsync has loaded the report
					// for the new month.
					CanRelease = false;

					StatusWatch.SetBusy(SetXReportDocumentAsync(), "set report");

					// Months that were filled in without stored data have a null Sum, so
					// recalculation is offered only for months that already have a contribution.
					CanRecalc =
						_selectedMonth.HasValue && Entries.Where(x => x.Month == _selectedMonth.Value).First().Sum.HasValue;
				}
			}
		}

		public int Year
		{
			get => _year;
			set
			{
				if (SetProperty(ref _year, value, () => Year))
				{
					// Clearing the month first drops the report and the release/recalc state of
					// the previous year before the entries are rebuilt.
					SelectedMonth = null;
					StatusWatch.SetBusy(SetEntries(), "set entries");
				}
			}
		}

		/// <summary>
		/// Label names (type 4, category "Label", hidden ones excluded) and tenants feed the
		/// dialog. The dialog receives the live Settings instance, and OK saves that same instance.
		/// Cancel therefore reloads from the setting service to discard any edits made in place.
		/// </summary>
		public async Task EditSettings()
		{
			// retrieve labels
			var queryLabelNames = new GetLabelNames
			{
				InludeHidden = false,
				LabelType = 4,
				Category = "Label"
			};
			var labelNames = await _cmdQryEngine.QueryEx(queryLabelNames);
			var tenants = await _vmgrTenantProvider.GetTenants();

			var vm = new ContributionsSettingsEditViewModel(Settings, tenants, labelNames);

			if (await _dialogManager.ShowDialogAsync(vm, DialogResults.OkCancel, "Einstellungen") == DialogResult.Ok)
			{
				await _settingService.SetSetting(SettingDefinitionProvider.ContributionsSettingsDef, Settings);
			}
			else
			{
				await LoadSettings();
			}
		}

		private async Task LoadSettings()
		{
			using (await _loadSettingsLock.LockAsync())
			{
				var settingsTask = _settingService.GetSetting(SettingDefinitionProvider.ContributionsSettingsDef);

				await settingsTask;

				var settings = settingsTask.Result;

				// With no stored setting, a new one gets a fresh id and the current principal's
				// tenant. It is saved at once, so later loads find it.
				if (settings == null)
				{
					settings = new ContributionsSettings
					{
						Id = Uid.NewGuid(),
						TenantId = (await _authenticationContext.GetPrincipal()).TenantId.ToUidEx()
					};

					await _settingService.SetSetting(SettingDefinitionProvider.ContributionsSettingsDef, settings);
				}

				Settings = settings;
			}
		}

		private async Task SetEntries()
		{
			CanExport = false;

			// A future year has no entries, and CanExport stays false because it was reset above.
			if (Year > _systemClock.LdToday().Year)
			{
				Entries = null;
				return;
			}

			using (_isBusyController.Start())
			{
				var dataParams = new DataObjectQueryPredicateParameterBuilder()
					.SetDataObjectInfo<Contributions>()
					.SetPeriod(new LocalDate(Year, 1, 1), new LocalDate(Year, 12, 31))
					.Build();

				var query = new DataObjectQuery(dataParams);
				var qryResult = await _cmdQryEngine.QueryAsync(query);

				Contributions = query.UnpackManyEx<Contributions>(qryResult).OrderBy(x => x.From).ToArray();

				// Builds one Entry per contribution. Clients counts distinct SubjectIds. Sum adds
				// (ObsoletePrice + Price) * Quantity * (100 - Discount) / 100.0 for each line.
				// Example: ObsoletePrice 2, Price 8, Quantity 3 and Discount 10 give 10 * 3 * 90 /
				// 100.0 = 27.
				var list = Contributions.Select(x => new Entry
					{
						Id = x.Id,
						Year = x.From.Year,
						Month = x.From.Month,
						Clients = x.Entries.GroupBy(y => y.SubjectId).Count(),
						Sum = x.Entries.Select(y => { return (x.ObsoletePrice + y.Price) * y.Quantity * (100 - y.Discount) / 100.0; })
							.Sum()
					})
					.OrderBy(x => x.Year)
					.ThenBy(x => x.Month)
					.ToList();

				// In the current year the list stops at the current month; earlier years run
				// through December.
				var maxMonth = Year == _systemClock.LdToday().Year ? _systemClock.LdToday().Month : 12;

				for (var month = 1; month <= maxMonth; month++)
				{
					// Months are visited in ascending order and the list is already sorted, so
					// inserting at month - 1 keeps month order. Example: the list holds months 2
					// and 5. Month 1 is inserted at index 0, month 3 at index 2 and month 4 at
					// index 3, giving 1 to 5.
					if (!list.Where(x => x.Month == month).Any())
					{
						list.Insert(month - 1, new Entry {Year = Year, Month = month});
					}
				}

				// The current selection is captured before Entries is replaced and then assigned
				// back.
				var tmpSelectedMonth = SelectedMonth;

				Entries = list;

				SelectedMonth = tmpSelectedMonth;

				// The range runs from the first day of the current month to the last day of the
				// month six months back. Export is enabled when at least one entry with a Sum has
				// its first day IsWithin that range.
				var exportRange = new DateRange(_systemClock.LdToday().FirstDateInMonth(),
					_systemClock.LdToday().AddMonths(-6).LastDateInMonth());

				CanExport = Entries.Where(x => x.Sum.HasValue && exportRange.IsWithin(new DateTime(x.Year, x.Month, 1)))
					.Any();
			}
		}

		/// <summary>
		/// Both bounds come from the month containing date: its first and last calendar day.
		/// </summary>
		private CalculateContributionQuery GetCalcQuery(DateTime date)
		{
			var qry = new CalculateContributionQuery
			{
				From = new LocalDate(DateTimeHelper.FirstDateInMonth(date)),
				To = new LocalDate(DateTimeHelper.LastDateInMonth(date))
			};

			return qry;
		}

		private async Task SetXReportDocumentAsync()
		{
			// The old report is cleared first, so nothing stale is shown while loading or when no
			// month is selected.
			SetXReport(null);

			if (!SelectedMonth.HasValue)
			{
				return;
			}

			// Month and year are captured before any await, so the result can be checked against
			// the selection afterwards.
			var month = SelectedMonth.Value;
			var year = Year;

			using (_isBusyController.Start())
			{
				var qry = GetCalcQuery(new DateTime(year, month, 1));

				var reportPrepareQuery = new ReportPrepareQuery
				{
					ContributionsPdfQuery = new ContributionsPdfQuery
					{
						Query = qry
					}
				};

				var queryResult = await _cmdQryEngine.QueryOneEx(reportPrepareQuery);
				var principal = await _authenticationContext.GetPrincipal();
				// The report URI joins the principal's endpoint, the pdfreports path and the PdfId
				// returned by the prepare query.
				var uri = principal.Endpoint + "/api2/pdfreports/" + queryResult.PdfId;

				// The selection can change while awaiting. A late result for an older month is
				// dropped so it cannot overwrite the newer report.
				if (SelectedMonth != month || Year != year)
				{
					return;
				}

				SetXReport(new XReportUri(new Uri(uri)));

				// CalcContributionTo cannot be in the future
				CanRelease = qry.To.Date <= _systemClock.LdToday();
			}
		}

		public async Task Release()
		{
			if (!SelectedMonth.HasValue)
			{
				return;
			}

			var month = SelectedMonth.Value;

			var date = new DateTime(Year, month, 1);

			var qry = GetCalcQuery(date);

			// Only the first calculation result is used; with none, Release does nothing.
			var contribution = (await _cmdQryEngine.QueryEx(qry)).FirstOrDefault();

			if (contribution != null)
			{
				// Releasing needs valid data and a month that has already ended. It then runs the
				// calculation command and reloads the entries.
				if (contribution.IsValid && contribution.To.Date <= _systemClock.LdToday())
				{
					var cmd = new CalculateContributionCommand
					{
						Query = qry
					};

					await _cmdQryEngine.ExecuteAsync(cmd);
					await SetEntries();

					contribution = Contributions.Where(x => x.From.Month == month).FirstOrDefault();
				}
				else
				{
					// Invalid data takes precedence: the period message appears only when the data
					// is valid but the month ends after today.
					var msg = (!contribution.IsValid
						? "Der Monat enthält unvollständige Daten."
						: "Der Zeitraum ist ungültig");

					await _dialogManager.ShowMessageAsync(msg, DialogResults.Ok, "Der Beitrag konnte nicht freigegeben werden");
				}
			}
		}

		public async Task Recalc()
		{
			if (!SelectedMonth.HasValue)
			{
				return;
			}

			// Unlike Release, this runs the calculation command without checking validity or the
			// month's end date.
			using (_isBusyController.Start())
			{
				var qry = GetCalcQuery(new DateTime(Year, SelectedMonth.Value, 1));

				var cmd = new CalculateContributionCommand
				{
					Query = qry
				};

				await _cmdQryEngine.ExecuteAsync(cmd);
				await SetEntries();
			}
		}

		public async Task Export()
		{
			var vm = _exportVmFactory.Invoke();
			// The dialog gets all loaded contributions, and the entry whose Key equals the
			// selected month starts out ticked.
			vm.SetContributions(Contributions);

			if (SelectedMonth.HasValue)
			{
				var month = vm.Entries.Where(x => x.Entity.Key == SelectedMonth.Value).FirstOrDefault();

				if (month != null)
				{
					month.IsSelected = true;
				}
			}

			// Nothing is exported unless the dialog returns OK with a tenant chosen.
			if (await _dialogManager.ShowDialogAsync(vm, DialogResults.OkCancel) == DialogResult.Ok &&
				!string.IsNullOrEmpty(vm.SelectedTenant))
			{
				using (_isBusyController.Start())
				{
					var start = vm.Entries.Where(x => x.IsSelected).FirstOrDefault();

					if (start == null)
					{
						return;
					}

					var month = start.Entity.Key;

					var selectedMonth = vm.Entries.IndexOf(start);

					// endMonth counts the selected entries that directly follow the first selected
					// one and stops at the first gap. Example: selections at indices 2, 3, 4 and 6
					// give start index 2 and endMonth 2; index 6 is ignored.
					var endMonth = 0;

					while (vm.Entries.Count > selectedMonth + endMonth + 1)
					{
						if (vm.Entries[selectedMonth + endMonth + 1].IsSelected)
						{
							endMonth++;
						}
						else
						{
							break;
						}
					}

					var exportStrat = _exportStrategyFactory.Invoke();

					var transmissionData = await exportStrat.Export(vm.SelectedTenant, Year, month, endMonth, vm.Date);

					// An empty result from the strategy writes no file.
					if (!string.IsNullOrEmpty(transmissionData))
					{
						string path;
						// An empty path, or "Standard" in any case, falls back to the user's
						// Documents folder.
						if (!string.IsNullOrEmpty(vm.Path) &&
						    !string.Equals(vm.Path, "Standard", StringComparison.CurrentCultureIgnoreCase))
						{
							path = vm.Path;
						}
						else
						{
							path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
						}

						// The name holds the current time, Year, the start month and the count of
						// extra months. Example: month 3 with endMonth 2 ends in "Pflegebeitrag
						// <Year>-3-2.csv".
						var filename = Path.Combine(path,
							$"{DateTime.Now:yyyy_MM_dd_HHmm}_Pflegebeitrag {Year}-{month}-{endMonth}") + ".csv";

						var encoding = Encoding.GetEncodings().Where(x => x.CodePage == 1252).Select(x => x.GetEncoding())
							.FirstOrDefault();

						// Registering the code-pages provider makes legacy pages such as 1252
						// available where the runtime lacks them; if the page is still missing, an
						// error is logged and Encoding.Default is used.
						if (encoding == null)
						{
							Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
							encoding = Encoding.GetEncodings().Where(x => x.CodePage == 1252).Select(x => x.GetEncoding())
								.FirstOrDefault();

							if (encoding == null)
							{
								this.Log().Error("encoding 1252 not found!");
								encoding = Encoding.Default;
							}
						}

						// An existing file with the same name is overwritten, not appended to.
						using (var sw = new StreamWriter(filename, false, encoding))
						{
							sw.Write(transmissionData);
						}

						// Opens Explorer with the new file selected.
						Process.Start("explorer.exe", "/select, " + filename);
					}
				}
			}
		}

		/// <summary>
		/// One row of the monthly list. For months without stored data only Year and Month are set,
		/// so Clients and Sum stay null.
		/// </summary>
		public class Entry
		{
			public Uid Id { get; set; }
			public int Month { get; set; }
			public int Year { get; set; }
			public int? Clients { get; set; }
			public double? Sum { get; set; }
		}
	}
}
