/*
 * Backs a markdown editor for a plan reason's text and ties the reason's list of standard ids to
 * the markdown templates of those standards. SetContext stores the PlanReason, loads titles and
 * templates through LoadStandards, and may seed the text with a heading built from the standard
 * titles. Text edits are written through to that shared PlanReason and, like cursor moves reported
 * by the position provider, trigger SetInfo, which rebuilds Info and InfoHeader from the cursor
 * position. CheckStandard matches completed lines and a typed first heading against standard
 * titles, adds the matching id and reloads. The Text setter writes into the current PlanReason, so
 * SetContext must supply one first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Telbezo.Utils;
using Telbezo.Common;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Standards;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Standards;
using Telbezo.Infrastructure;
using Telbezo.Infrastructure.MDEditor;

namespace Telbezo.Module.Care;

public class PlanEditReasonViewModel : ScreenTD
{
	private readonly ICmdQryEngine                   _qryEngine;
	private readonly IInformationProvider<string, Uid> _standardKeywordProvider;
	/// <summary>
	/// Runs SetInfo through a DispatcherDelay created with 250 each time Trigger is called from
	/// text edits, provider changes and cursor moves.
	/// </summary>
	private readonly DispatcherDelay                 _setInfo;
	/// <summary>
	/// Starts empty, and the StdForms setter turns null into an empty array, so the field is never
	/// null.
	/// </summary>
	private          string[]                        _stdForms = [];

	private IMDPositionProvider   _positionProvider;
	private IEnumerable<string>   _templates;
	private string                _info;
	private string                _infoHeader;
	/// <summary>
	/// The PlanReason being edited, shared with the caller and changed in place: Text and Standards
	/// are written back into it.
	/// </summary>
	private PlanReason            _current;
	private string                _text;
	private string[]              _sections;

	/// <summary>
	/// Standard id and title pairs sorted by title and refreshed by SetStandards.
	/// </summary>
	public ObservableCollection<KeyValuePair<Uid, string>> Standards { get; } = [];

	public PlanEditReasonViewModel(ICmdQryEngine qryEngine, IInformationProviderFactory informationProviderFactory)
	{
		_setInfo                = new DispatcherDelay(SetInfo, 250d);
		_standardKeywordProvider = informationProviderFactory?.OfStandard();
		_qryEngine              = qryEngine;
		MDCompletionDataProvider = new MDCompletionDataProvider();
		MDCompletionDataProvider.IgnoreThisHeaders(new[] { "## Klassifizierung", "## Referenzen", "## Pflegemaßnahmen", "## Definition", "## Literatur", "## Maßnahmen", "## Formulare" });
		MDCompletionDataHandler = new MDCompletionDataHandler();
		MDCompletionDataHandler.OnCompletion += CompletionHandler_OnCompletion;
		
		// Titel vorbereiten
		LoadTitlesAsync();
	}

	public string Text
	{
		get => _text;
		set
		{
			// SetProperty only returns true when the value really changed, so the text is only
			// copied into the PlanReason and the info refresh only scheduled on a real edit.
			if (SetProperty(ref _text, value, () => Text))
			{
				_current.Text = _text;
				_setInfo.Trigger();
			}
		}
	}

	public string Info
	{
		get => _info;
		set => SetProperty(ref _info, value, () => Info);
	}

	public string InfoHeader
	{
		get => _infoHeader;
		set => SetProperty(ref _infoHeader, value, () => InfoHeader);
	}

	public string[] Sections
	{
		get => _sections;
		private set
		{
			_sections = value;
			NotifyOfPropertyChange();
		}
	}

	public IMDPositionProvider MDPositionProvider
	{
		get => _positionProvider;
		set
		{
			var oldProvider = _positionProvider;
			// Returning on an unchanged provider keeps the handler from being registered twice on
			// the same provider.
			if (!SetProperty(ref _positionProvider, value, () => MDPositionProvider))
			{
				return;
			}

			// The handler is moved from the old provider to the new one through WPF's weak event
			// manager, so the provider holds this view model only weakly.
			if (oldProvider != null)
			{
				WeakEventManager<IMDPositionProvider, EventArgs>.RemoveHandler(oldProvider, "PositionChanged", PositionProvider_PositionChanged);
			}

			if (_positionProvider != null)
			{
				WeakEventManager<IMDPositionProvider, EventArgs>.AddHandler(_positionProvider, "PositionChanged", PositionProvider_PositionChanged);
			}

			_setInfo.Trigger();
		}
	}

	public MDCompletionDataProvider MDCompletionDataProvider { get; }

	public MDCompletionDataHandler MDCompletionDataHandler { get; }

	public string[] StdForms
	{
		get => _stdForms;
		private set
		{
			_stdForms = value ?? [];
			NotifyOfPropertyChange(() => StdForms);
		}
	}

	public async Task RemoveStandard(KeyValuePair<Uid, string> entry)
	{
		// After removing the id, titles, templates, forms and sections are reloaded, and SetInfo
		// runs at once instead of after the delay.
		_current.Standards.Remove(entry.Key);
		await LoadStandards();
		SetInfo();
	}

	public async Task SetContext(PlanReason context)
	{
		// A year of 1 is the default DateTime value, so it is treated as no end date.
		if (context?.To?.Year == 1)
		{
			context.To = null;
		}

		_current = context;
		if (_current != null)
		{
			await LoadStandards();
		}

		// Text counts as unfinished when it is empty or has no carriage return after trimming,
		// i.e. at most one line; such text is replaced when titled standards exist. With titles
		// "A" and "B" the text becomes "# A i.V.m. B" followed by two newlines.
		if (string.IsNullOrEmpty(_current?.Text) || !_current.Text.Trim().Contains('\r'))
		{
			// falls erstellt oder Text noch leer, und Standards vorhanden, Vorgaben als Text erstellen
			if (Standards.Where(x => !string.IsNullOrEmpty(x.Value)).Any())
			{
				// Assigning through the Text property also writes the text into the PlanReason and
				// schedules the info refresh.
				Text = "# " + string.Join(" i.V.m. ", Standards.Select(x => x.Value).Where(x => !string.IsNullOrEmpty(x))) + Environment.NewLine + Environment.NewLine;
				return;
			}
		}

		// Otherwise the field is set directly, because the PlanReason already holds this text; no
		// info refresh is scheduled here.
		_text = _current?.Text;
		NotifyOfPropertyChange(() => Text);
	}

	#region MarkDown Handling

	private void CompletionHandler_OnCompletion(object sender, GenericEventArgs<IMDCompletionInfo> e)
	{
		// Only non-empty, non-heading lines completed inside the text body are checked as standard
		// titles.
		if (e.Value.Position != MDPosition.Text)
		{
			return;
		}

		if (_current == null)
		{
			return;
		}

		var line = e.Value.Text;
		if (string.IsNullOrEmpty(line) || line.StartsWith('#'))
		{
			return;
		}
		
		CheckStandard(line);
	}

	/// <summary>
	/// Looks first among the standards already attached and does nothing when one of them has this
	/// title. Otherwise it searches all titles and attaches the first id whose title matches
	/// exactly, using case-sensitive string equality.
	/// </summary>
	private void CheckStandard(string title)
	{
		Uid foundStandard = null;
		foreach (var uid in _current.Standards)
		{
			if (_standardKeywordProvider.GetSync(uid) == title)
			{
				foundStandard = uid;
				break;
			}
		}

		if (foundStandard == null)
		{
			// Blocks on the full title list until it is available.
			foundStandard = _standardKeywordProvider.GetAll().Result.Where(x => x.Value == title).Select(x => x.Key).FirstOrDefault();
			if (!foundStandard.IsNullOrEmpty() && !_current.Standards.Contains(foundStandard))
			{
				_current.Standards.Add(foundStandard);
				// LoadStandards is started without awaiting it, so this method returns before the
				// reload finishes.
				LoadStandards();
			}
		}
	}

	/// <summary>
	/// Refreshes everything derived from the attached standards: the Standards list, the template
	/// texts from a FindStdReason query, StdForms, Sections and the completion provider's markdown.
	/// </summary>
	private async Task LoadStandards()
	{
		if (_current != null)
		{
			// noch vorhandene Templates entfernen
			MDCompletionDataProvider.ResetTemplates();
			await SetStandards();
			MDCompletionDataProvider.ResetTemplates();

			var request2 = new FindStdReason(_current.Standards.Select(x => x));
			var stds     = await _qryEngine.QueryEx(request2);
			// A null query result becomes an empty list, so the loops below and the Any checks in
			// SetInfo still work.
			_templates = stds?.Where(x => !string.IsNullOrEmpty(x.Text)).Select(x => x.Text).ToList() ?? [];


			// Formulare
			var forms = new List<string>();
			foreach (var t in _templates)
			{
				// Collects the "-" list entries under each template's "## Formulare" heading into
				// one combined form list.
				var list = MarkdownScanner.GetList(t, "## Formulare", "-");
				forms.AddRange(list);
			}
			StdForms = forms.ToArray();
			
			// Section names of all templates become "## " headings with duplicates removed and
			// Definition and Literatur excluded; two templates that both have "Ziele" yield a
			// single "## Ziele".
			Sections = _templates.SelectMany(x => MarkdownScanner.GetSections(x).Select(a => "## " + a.Item1)).Except(["## Definition", "## Literatur"]).Distinct().ToArray();
			foreach (var t in _templates)
			{
				MDCompletionDataProvider.AddMarkdown(t);
			}
		}
	}

	/// <summary>
	/// Chooses the side panel content from the cursor position; with no position provider both Info
	/// and InfoHeader become null.
	/// </summary>
	private void SetInfo()
	{
		var mdInfoProvider = MDPositionProvider;
		string header = null;
		string text = null;

		if (mdInfoProvider != null)
		{
			// At the beginning with no templates loaded, none of the following position branches
			// match, so the final branch shows the whole text.
			if (mdInfoProvider.Position == MDPosition.Beginning && _templates != null && _templates.Any())
			{
				// Wir befinden uns ganz am Anfang, bisher wurden nur die Standards aufgenommen. Wir wollen aber den Standard vollständig sehen.
				var sb = new System.Text.StringBuilder();
				foreach (var t in _templates)
				{
					sb.AppendLine(t);
				}
				text = sb.ToString();
				header = "Standards";
			}
			else if (mdInfoProvider.Position == MDPosition.Empty)
			{
				// leer
				header = "Hilfe";
				// Each {0} is replaced by a tab, so in markdown the example input lines render
				// indented as a literal code block, followed by their rendered result.
				text = string.Format("# Hilfe\r\n  \r\n  \r\n## Die Eingabe von:\r\n  \r\n  \r\n\r\n{0}# Titel\r\n{0}## Ziele\r\n{0}- Ziel A\r\n{0}- Ziel B\r\n  \r\n\r\n\r\n## ergibt: \r\n  \r\n# Titel\r\n## Ziele\r\n- Ziel A\r\n- Ziel B\r\n\r\n\r\n\r\nKombinieren Sie mehrere Diagnosen durch Angabe von i.V.m. (in Verbindung mit).\r\n\r\n", "\t");
			}
			else if (mdInfoProvider.Position == MDPosition.Heading && _templates != null && _templates.Any())
			{
				// Heading: alle abschnitte zusammenfassen.
				string section = mdInfoProvider.GetHeaders().FirstOrDefault(x => x.StartsWith("## "));
				// If the cursor has no "## " header, all templates are joined instead and the
				// header is left null.
				if (!string.IsNullOrEmpty(section))
				{
					var sb = new System.Text.StringBuilder();
					header = "Auszug aus den Standards";
					foreach (var template in _templates)
					{
						var s = MarkdownScanner.GetSection(template, section);
						if (!string.IsNullOrEmpty(s))
						{
							var title = MarkdownScanner.GetTitle(template);
							if (!string.IsNullOrEmpty(title))
							{
								sb.AppendLine($"# {title}");
							}

							sb.AppendLine(s);
						}
					}

					text = sb.ToString();
				}
				else
				{
					text = string.Join(Environment.NewLine, _templates);
				}
			}
			else if (mdInfoProvider.Position == MDPosition.Text)
			{
				// innerhalb eines Textfelds. Wir wollen auch den Titel des Standard
				header = "formatierter Text";
				var headers = mdInfoProvider.GetHeaders();
				// With fewer than two headers the whole text is shown; otherwise the document
				// title plus the section of the first header the provider returns.
				if (headers.Length < 2)
				{
					text = _current.Text;
				}
				else
				{
					text = "# " + MarkdownScanner.GetTitle(_current.Text) + Environment.NewLine + MarkdownScanner.GetSection(_current.Text, headers.First());
				}
			}
			else
			{
				header = "formatierter Text";
				text = _current.Text;
			}
		}

		Info = text;
		InfoHeader = header;
	}

	/// <summary>
	/// Shows one section from every template, each preceded by the template's title line, which is
	/// written even when the template lacks that section. Info is only replaced if something was
	/// collected, and LoadStandards must have run so that _templates is set.
	/// </summary>
	public void SetSection(string section)
	{
		var sb = new System.Text.StringBuilder();
		foreach (var template in _templates)
		{
			var title = MarkdownScanner.GetTitle(template);
			if (!string.IsNullOrEmpty(title))
			{
				var s = $"# {title}";
                sb.AppendLine(s);
            }

            var text = MarkdownScanner.GetSection(template, section);
			if (!string.IsNullOrEmpty(text))
			{
				sb.AppendLine(text);
			}
        }

		if (sb.Length > 0)
		{
			Info = sb.ToString();
		}
    }

    #endregion

    #region Standards

    /// <summary>
    /// Catch loads the titles in one call first, so the following GetSync lookups can be answered
    /// synchronously.
    /// </summary>
    private async Task SetStandards()
	{
		// Texte laden
		await _standardKeywordProvider.Catch(_current.Standards);
		
		var standards = _current.Standards.Select(x => new KeyValuePair<Uid,string>(x, _standardKeywordProvider.GetSync(x))).OrderBy(x => x.Value).ToList();
		// Assimilate updates the observable collection bound to the UI with the sorted list.
		Standards.Assimilate(standards);
	}

	#endregion

	#region Event Handling

	private void PositionProvider_PositionChanged(object sender, EventArgs e)
	{
		_setInfo.Trigger();
		
		//Check if first line is Standard title
		if (_positionProvider.CurrentLine == 2 && _positionProvider.CurrentColumn == 1)
		{
			// possibly first line written
			if (_current.Standards.Count == 0 && _text.Length < 50)
			{
				// kein Standard und wenig Text, d.h. Titel geschrieben?
				string title = _positionProvider.GetHeaders().FirstOrDefault();
				// With no standards attached and under 50 characters of text, a first heading "#
				// Title" is taken as a standard title, and "Title" is looked up and attached if it
				// matches.
				if (!string.IsNullOrEmpty(title) && title.StartsWith("# "))
				{
					// Titel geschrieben: Standard hinzufügen
					var heading = title[2..];
					CheckStandard(heading);
				}
			}
		}
	}

	#endregion

	/// <summary>
	/// Started from the constructor without awaiting, so the completion titles arrive later; every
	/// standard title is offered, not only the attached ones.
	/// </summary>
	private async Task LoadTitlesAsync()
	{
		var titles = (await _standardKeywordProvider.GetAll()).Select(x => x.Value).ToArray();
		MDCompletionDataProvider.SetTitles(titles);
	}
}
