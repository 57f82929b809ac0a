/*
 * Immutable records model a dated medication order sent from one Realm to another, listing
 * patient, medication and note entries.
 */
using System;
using QuestPDF.Fluent;
using QuestPDF.Helpers;
using QuestPDF.Infrastructure;

namespace Telbezo.Medi.Pdf
{
    record Patient(string Name, string Ssn);

    record MedicationOrderEntry(Patient Patient, string MedicationName, string Note);

    /// <summary>
    /// Record equality compares the Entries array by reference, not element by element.
    /// </summary>
    record MedicationOrder(DateTime Date, Realm Sender, Realm Receiver, MedicationOrderEntry[] Entries);
}
