/*
 * Holds a form's master data and turns it into output, and tidies it up when cleaned. GetFields
 * yields display fields only for values that are set, and yields the remaining fields only when
 * includeAll is true. GetData always yields exactly two data entries: birth date and social
 * security number. Clean moves obsolete care allowance entries into CareAllowances, blanks the
 * other obsolete fields, then drops care allowances that have no date or share a date with
 * another.
 */
using System.Collections.Generic;
using System.Linq;
using Telbezo.Common;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Withs;
using Telbezo.Data.Forms;

namespace Telbezo.Data.Fensavio
{
	public sealed partial class FensavioStammdaten : IDataObject, IWithDataEntries, IWithClean, IWithInformationProviderData
	{
		public static DataObjectInfo DoInfo = DataObjectInfo.Create(DataObjectType.Form, "F=fensaviostammdaten");

		string[] IWithInformationProviderData.InformationProviderNames => new string[] { "birthdate", "ssn" };
		public IEnumerable<Field> GetFields(bool includeAll = false)
		{
			if (Geburtsdatum != null)
				yield return new Field("Geburtsdatum", Geburtsdatum.ToString("dd.MM.yyyy"), "");
			// The number and the provider name are joined on separate lines, with empty parts
			// skipped, so a record with only Versicherung set shows just the name.
			if (!string.IsNullOrEmpty(VersicherungsNummer) || !string.IsNullOrEmpty(Versicherung))
				yield return new Field("Versicherung", string.Join(System.Environment.NewLine, new[] { VersicherungsNummer, VersicherungenProvider.GetName(Versicherung) }.Where(x => !string.IsNullOrEmpty(x))), "");
			if (!string.IsNullOrEmpty(Staatsbuergerschaft))
				yield return new Field("Staatsbürgerschaft", Staatsbuergerschaft, "");

			if (includeAll)
			{
				if (CareAllowances.Any())
					yield return new Field("Pflegestufe", string.Join(System.Environment.NewLine, CareAllowances.Select(x => $"{x.Date.ToDateTime():dd.MM.yyyy}: {FensavioLocalization.Convert(x.Value)}")), "");
				if (!string.IsNullOrEmpty(Note))
					yield return new FieldMD("Notizen", Note);
				if (MkkpDiagnoses.Any())
					yield return new Field("Diagnose", string.Join(System.Environment.NewLine, MkkpDiagnoses.Select(x => FensavioLocalization.Convert(x))), "");
				// Both diagnosis lists use the label "Diagnose", so when both are filled two
				// separate fields appear.
				if (ValmetraDiagnoses.Any())
					yield return new Field("Diagnose", string.Join(System.Environment.NewLine, ValmetraDiagnoses.Select(x => FensavioLocalization.Convert(x))), "");

				// A referrer appears only when it differs from its enum's default value.
				if (MkkpReferrer != default(MkkpReferrer))
					yield return new Field("Zuweiser", FensavioLocalization.Convert(MkkpReferrer), "");
				if (ValmetraReferrer != default(ValmetraReferrer))
					yield return new Field("Zuweiser", FensavioLocalization.Convert(ValmetraReferrer), "");
				if (!string.IsNullOrEmpty(HospitalDoctor))
					yield return new Field("Betreuender Arzt (Krankenhaus)", HospitalDoctor, "");
				if (!string.IsNullOrEmpty(LocalDoctor))
					yield return new Field("Betreuender Arzt (Niedergelassener Bereich)", LocalDoctor, "");
			}
		}

		#region DataEntries
		public IEnumerable<IDataEntry> GetData()
		{
			// The birth date entry is yielded even when no date is set, with an empty value, so
			// both entries are always present.
			if (Geburtsdatum != null)
				yield return new DataEntry(DataEntryCodes.BirthDate, Geburtsdatum.ToString("yyyy-MM-dd"));
			else
				yield return new DataEntry(DataEntryCodes.BirthDate, "");

			// An invalid or empty number is exported as an empty string, never in its raw form.
			var ssn = VNummerHelper.IsValid(VersicherungsNummer) ? VNummerHelper.Format(VersicherungsNummer) : string.Empty;
			yield return new DataEntry(DataEntryCodes.Ssn, ssn);
		}
		#endregion

		#region Clean
		void IWithClean.Clean()
		{
			if (ObsoleteEntries.Any())
			{
				// Entries with FieldId "21" are appended in date order. A non-numeric value throws
				// before Clear runs, so ObsoleteEntries stays intact. Entries with any other
				// FieldId are discarded by Clear.
				foreach (var careAllowanceEntry in ObsoleteEntries.Where(x => x.FieldId == "21").OrderBy(x => x.Date))
				{
					if (!int.TryParse(careAllowanceEntry.Value, out var careAllowance))
						throw new System.Exception("invalid careAllowance: " + careAllowanceEntry.Value);
					CareAllowances.Add(new CareAllowanceEntry { Date = careAllowanceEntry.Date, Value = (CareAllowance)careAllowance });
				}
				ObsoleteEntries.Clear();
			}

			if (!string.IsNullOrEmpty(ObsoleteMitgliedsnummer))
				ObsoleteMitgliedsnummer = string.Empty;

			if (ObsoleteAdressnummer != 0)
				ObsoleteAdressnummer = 0;

			if (!string.IsNullOrEmpty(ObsoleteVerein))
				ObsoleteVerein = string.Empty;

			// OtherReferrer is kept only while one of the referrers is set to its "other" option.
			if (MkkpReferrer != MkkpReferrer.OtherMkkpReferrer && ValmetraReferrer != ValmetraReferrer.OtherValmetraReferrer)
				OtherReferrer = string.Empty;

			while (CareAllowances.Where(x => x.Date == null).Any())
			{
				CareAllowances.Remove(CareAllowances.Where(x => x.Date == null).First());
			}

			// Each pass removes the first-listed entry among those sharing a Date.Date value. For
			// three entries on one date, two passes remove the first two and the last-listed entry
			// is kept.
			while (true)
			{
				var doubleDate = CareAllowances.Select(x => x.Date.Date).GroupBy(x => x).Where(x => x.Count() > 1).FirstOrDefault()?.Key;
				if (doubleDate == null)
					break;
				CareAllowances.Remove(CareAllowances.Where(x => x.Date.Date == doubleDate).First());
			}
		}
		#endregion
	}
}
