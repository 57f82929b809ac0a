/*
 * Renders one medication entry as a table row: name with an optional "geändert" badge, Mengenart,
 * four dosage cells, Darreichungsform and a detail cell. The I2 dosage fills the four cells and a
 * detail cell with interval, instruction and date range, while I1 leaves the four cells blank and
 * shows only its interval. When CanEdit is set, htmx attributes make a click on the row post to
 * medication/edit and replace the whole row with the response.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telbezo.Data.Care;
using Telbezo.Utils;

namespace Telbezo.Data.Poco.RazorComponents.Medi;

public class MedicationEntryComponent : ComponentBase
{
	[Parameter]
	public bool CanEdit { get; set; }

	[Parameter]
	public MedicationEntry Entry { get; set; } = new();

	[Parameter]
	public Uid MedicationId { get; set; } = new();

	/// <summary>
	/// Marks the entry as just changed (medication/set answers the changed entry with it).
	/// </summary>
	[Parameter]
	public bool AddChangeFlag { get; set; }

	/// <summary>
	/// Returning an empty dictionary when editing is off makes AddMultipleAttributes add nothing,
	/// so the row stays inert.
	/// </summary>
	private Dictionary<string, object> GetEditAttributes()
	{
		if (!CanEdit)
			return [];
		// hx-vals is JSON built by string interpolation, where the doubled braces print literal
		// braces; hx-include sends the nearest preceding anti-forgery token field along with the
		// post.
		var attributes = new Dictionary<string, object>
{
{ "hx-post", "medication/edit" },
{ "hx-vals", $"{{\"id\": \"{Entry.Id}\", \"medicationid\":\"{MedicationId.ToGuidString()}\"}}" },
{ "hx-trigger", "click" },
{ "hx-include", "previous [name='__RequestVerificationToken']" },
{ "hx-swap", "outerHTML" },
};
		return attributes;
	}
	protected override void BuildRenderTree(RenderTreeBuilder __builder)
	{
		if (Entry != null)
		{
			__builder.OpenElement(0, "tr");
			// The id is built from the entry id, and hx-swap outerHTML replaces this exact row
			// element with the server's answer.
			__builder.AddAttribute(1, "id", "medentry_" + Entry.Id.ToString());
			__builder.AddAttribute(2, "class", "hover:bg-base-300");
			__builder.AddMultipleAttributes(3, GetEditAttributes());
			__builder.OpenElement(4, "td");
			__builder.AddContent(5, Entry.Name);
			if (AddChangeFlag)
				__builder.AddMarkupContent(38, " <span class=\"badge badge-secondary\">geändert</span>");
			__builder.CloseElement();
			__builder.AddMarkupContent(6, "\r\n        ");
			__builder.OpenElement(7, "td");
			__builder.AddContent(8, Entry.Mengenart);
			__builder.CloseElement();
			if (Entry.DosageCase == MedicationEntry.DosageOneofCase.I2)
			{
				__builder.OpenElement(9, "td");
				__builder.AddContent(10, Entry.I2.Mo);
				__builder.CloseElement();
				__builder.AddMarkupContent(11, "\r\n            ");
				__builder.OpenElement(12, "td");
				__builder.AddContent(13, Entry.I2.Mi);
				__builder.CloseElement();
				__builder.AddMarkupContent(14, "\r\n            ");
				__builder.OpenElement(15, "td");
				__builder.AddContent(16, Entry.I2.Ab);
				__builder.CloseElement();
				__builder.AddMarkupContent(17, "\r\n            ");
				__builder.OpenElement(18, "td");
				__builder.AddContent(19, Entry.I2.Na);
				__builder.CloseElement();
			}
			else
			{
				// A single blank cell spanning four columns keeps the later columns aligned with
				// I2 rows.
				__builder.AddMarkupContent(20, "<td colspan=\"4\"></td>");
			}
			__builder.OpenElement(21, "td");
			__builder.AddContent(22, Entry.Darreichungsform);
			__builder.CloseElement();
			// Neither I2 nor I1 emits a detail cell, so such a row ends after Darreichungsform.
			if (Entry.DosageCase == MedicationEntry.DosageOneofCase.I2)
			{
				__builder.OpenElement(23, "td");
				__builder.AddAttribute(24, "class", "whitespace-pre-wrap");
				__builder.OpenElement(25, "div");
				__builder.AddAttribute(26, "class", "flex flex-col");
				if (!string.IsNullOrEmpty(Entry.I2.Interval))
				{
					__builder.OpenElement(27, "div");
					__builder.AddContent(28, Entry.I2.Interval);
					__builder.CloseElement();
				}
				if (!string.IsNullOrEmpty(Entry.I2.Instruction))
				{
					__builder.OpenElement(29, "div");
					__builder.AddAttribute(30, "class", "text-right");
					__builder.AddContent(31, Entry.I2.Instruction);
					__builder.CloseElement();
				}
				// An empty result, when no date is within range, skips the green date box
				// entirely.
				var dateText = GetDateText();
				if (!string.IsNullOrEmpty(dateText))
				{
					__builder.OpenElement(32, "div");
					__builder.AddAttribute(33, "class", "text-sm text-right bg-green-100 ml-auto px-1");
					__builder.AddContent(34, dateText);
					__builder.CloseElement();
				}
				__builder.CloseElement();
				__builder.CloseElement();
			}
			else if (Entry.DosageCase == MedicationEntry.DosageOneofCase.I1)
			{
				__builder.OpenElement(35, "td");
				__builder.AddAttribute(36, "class", "whitespace-pre-wrap");
				__builder.AddContent(37, Entry.I1.Interval);
				__builder.CloseElement();
			}
			__builder.CloseElement();
		}
	}
	/// <summary>
	/// Builds the date label from From and To, dropping any date more than 400 days from today in
	/// either direction. Example: From 10 days ago and To 500 days ahead drops To and gives "seit"
	/// plus From as dd.MM.yyyy; both in range give "From-To"; neither gives an empty string.
	/// </summary>
	private string GetDateText()
	{
		var to = Entry.To;
		var from = Entry.From;
		if (to != null)
		{
			if (System.Math.Abs(to.Subtract(LocalDate.Today).Days) > 400)
				to = null;
		}
		if (from != null)
		{
			if (System.Math.Abs(from.Subtract(LocalDate.Today).Days) > 400)
				from = null;
		}
		if (to != null && from != null)
			return from.ToString("dd.MM.yyyy") + "-" + to.ToString("dd.MM.yyyy");
		else if (to != null)
			return "bis " + to.ToString("dd.MM.yyyy");
		else if (from != null)
			return "seit " + from.ToString("dd.MM.yyyy");
		return string.Empty;
	}
}
