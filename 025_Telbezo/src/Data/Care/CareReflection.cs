#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Telbezo.Data.Care {

  /// <summary>Holder for reflection information generated from Care/care.proto</summary>
  public static class CareReflection {

    #region Descriptor
    /// <summary>File descriptor for Care/care.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Needs no locking, because the runtime runs a type's static constructor exactly once and
      // blocks other threads until it finishes. If that constructor threw, every access here
      // raises TypeInitializationException instead of returning a value.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only in the static constructor below and never changed afterwards, though it is not
    /// marked readonly. Editing it elsewhere would detach the descriptor from the generated message
    /// classes that were bound to it.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Reading the Descriptor property of the data, documents and forms reflection classes inside
    /// this constructor triggers their own static constructors first. Their descriptors therefore
    /// exist before this one is linked against them. A failure in any of them makes this type's
    /// initialization fail as well.
    /// </summary>
    static CareReflection() {
      // The string pieces are joined and then base64-decoded into the serialized descriptor bytes.
      // A malformed piece throws FormatException inside the static constructor. Changing the text
      // by hand puts the schema out of step with the generated classes listed below, so it should
      // only change together with them.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cg9DYXJlL2NhcmUucHJvdG8SElRyYW5zZG9rLkRhdGEuQ2FyZRoPZGF0YS9k",
            "YXRhLnByb3RvGh5kYXRhL2RvY3VtZW50cy9kb2N1bWVudHMucHJvdG8aEWZv",
            "cm1zL2Zvcm1zLnByb3RvIsMEChFKb3VybmFsRW50cnlFbnRyeRIKCgJpZBgB",
            "IAEoBRIPCgdrZXl3b3JkGAIgASgJEi8KCXNpZ25fY29kZRgDIAEoDjIcLlRy",
            "YW5zZG9rLkRhdGEuQ2FyZS5TaWduQ29kZRIoCgVjYXVzZRgEIAEoDjIZLlRy",
            "YW5zZG9rLkRhdGEuQ2FyZS5DYXVzZRIxCg9zY2hlZHVsZWRfc3RhcnQYBSAB",
            "KAsyGC5UcmFuc2Rvay5EYXRhLkxvY2FsRGF0ZRItCg5zY2hlZHVsZWRfc3Bh",
            "bhgGIAEoCzIVLlRyYW5zZG9rLkRhdGEuUGVyaW9kEikKB2RvbmVfYXQYByAB",
            "KAsyGC5UcmFuc2Rvay5EYXRhLkxvY2FsRGF0ZRIlCglwX3Rhc2tfaWQYCCAB",
            "KAsyEi5UcmFuc2Rvay5EYXRhLlVpZBIsChBzdGFuZGFyZF90YXNrX2lkGAkg",
            "ASgLMhIuVHJhbnNkb2suRGF0YS5VaWQSDAoEbm90ZRgKIAEoCRIPCgdkZWxl",
            "dGVkGAsgASgIEioKCGVudHJ5X2F0GAwgASgLMhguVHJhbnNkb2suRGF0YS5M",
            "b2NhbERhdGUSUgoPZGF0YV9jb2xsZWN0aW9uGA0gAygLMjkuVHJhbnNkb2su",
            "RGF0YS5DYXJlLkpvdXJuYWxFbnRyeUVudHJ5LkRhdGFDb2xsZWN0aW9uRW50",
            "cnkaNQoTRGF0YUNvbGxlY3Rpb25FbnRyeRILCgNrZXkYASABKAkSDQoFdmFs",
            "dWUYAiABKAk6AjgBIqICCgxKb3VybmFsRW50cnkSHgoCaWQYASABKAsyEi5U",
            "cmFuc2Rvay5EYXRhLlVpZBImCgpzdWJqZWN0X2lkGAIgASgLMhIuVHJhbnNk",
            "b2suRGF0YS5VaWQSJgoEZGF0ZRgDIAEoCzIYLlRyYW5zZG9rLkRhdGEuTG9j",
            "YWxEYXRlEiQKCG93bmVyX2lkGAQgASgLMhIuVHJhbnNkb2suRGF0YS5VaWQS",
            "NQoGdG9rZW5zGAUgAygLMiUuVHJhbnNkb2suRGF0YS5DYXJlLkpvdXJuYWxF",
            "bnRyeUVudHJ5EhMKC3Rva2VuX2NvdW50GAYgASgFEjAKFHBvc3Rwb25lZF9w",
            "bGFuX3Rhc2tzGAcgAygLMhIuVHJhbnNkb2suRGF0YS5VaWQi6wEKClBsYW5S",
            "ZWFzb24SHgoCaWQYASABKAsyEi5UcmFuc2Rvay5EYXRhLlVpZBImCgpzdWJq",
            "ZWN0X2lkGAIgASgLMhIuVHJhbnNkb2suRGF0YS5VaWQSJgoEZnJvbRgDIAEo",
            "CzIYLlRyYW5zZG9rLkRhdGEuTG9jYWxEYXRlEiQKAnRvGAQgASgLMhguVHJh",
            "bnNkb2suRGF0YS5Mb2NhbERhdGUSDAoEdGV4dBgFIAEoCRIlCglzdGFuZGFy",
            "ZHMYByADKAsyEi5UcmFuc2Rvay5EYXRhLlVpZBIMCgRzb3J0GAggASgFSgQI",
            "BhAHIt4EChJQbGFuVGFza0RlZmluaXRpb24SCgoCaWQYASABKAUSDwoHa2V5",
            "d29yZBgCIAEoCRImCgRmcm9tGAMgASgLMhguVHJhbnNkb2suRGF0YS5Mb2Nh",
            "bERhdGUSJAoCdG8YBCABKAsyGC5UcmFuc2Rvay5EYXRhLkxvY2FsRGF0ZRIQ",
            "CghpbnRlcnZhbBgFIAEoCRIOCgZ0aW1pbmcYBiABKAkSDAoEbm90ZRgHIAEo",
            "CRJTCg9kYXRhX2NvbGxlY3Rpb24YCCADKAsyOi5UcmFuc2Rvay5EYXRhLkNh",
            "cmUuUGxhblRhc2tEZWZpbml0aW9uLkRhdGFDb2xsZWN0aW9uRW50cnkSLAoQ",
            "c3RhbmRhcmRfdGFza19pZBgJIAEoCzISLlRyYW5zZG9rLkRhdGEuVWlkEg0K",
            "BWdyb3VwGAogASgJEgwKBHNvcnQYCyABKAUSJQoJcmVhc29uX2lkGAwgASgL",
            "MhIuVHJhbnNkb2suRGF0YS5VaWQSFgoOcmVhc29uX2tleXdvcmQYDSABKAkS",
            "EwoLcmVhc29uX3NvcnQYDiABKAUSOQoOcXVhbGlmaWNhdGlvbnMYDyADKA4y",
            "IS5UcmFuc2Rvay5EYXRhLkNhcmUuUXVhbGlmaWNhdGlvbhI3Cg1jYXJlX3By",
            "b3ZpZGVyGBAgASgOMiAuVHJhbnNkb2suRGF0YS5DYXJlLkNhcmVQcm92aWRl",
            "chIOCgZsYWJlbHMYESADKAkaNQoTRGF0YUNvbGxlY3Rpb25FbnRyeRILCgNr",
            "ZXkYASABKAkSDQoFdmFsdWUYAiABKAk6AjgBItICCglQbGFuVGFza3MSHgoC",
            "aWQYASABKAsyEi5UcmFuc2Rvay5EYXRhLlVpZBImCgpzdWJqZWN0X2lkGAIg",
            "ASgLMhIuVHJhbnNkb2suRGF0YS5VaWQSJgoEZnJvbRgDIAEoCzIYLlRyYW5z",
            "ZG9rLkRhdGEuTG9jYWxEYXRlEiQKAnRvGAQgASgLMhguVHJhbnNkb2suRGF0",
            "YS5Mb2NhbERhdGUSDAoEbm90ZRgFIAEoCRI1CgV0YXNrcxgGIAMoCzImLlRy",
            "YW5zZG9rLkRhdGEuQ2FyZS5QbGFuVGFza0RlZmluaXRpb24SEgoKdGFza19j",
            "b3VudBgHIAEoBRIqCg5wbGFuX3JlYXNvbl9pZBgIIAEoCzISLlRyYW5zZG9r",
            "LkRhdGEuVWlkEioKDnBvc3Rwb25lZF9mcm9tGAkgASgLMhIuVHJhbnNkb2su",
            "RGF0YS5VaWQilAEKFFBsYW5UYXNrc0dyb3Vwc0VudHJ5EgwKBG5hbWUYASAB",
            "KAkSEAoIaW50ZXJ2YWwYAiABKAkSDgoGdGltaW5nGAMgASgJEiYKBGZyb20Y",
            "BCABKAsyGC5UcmFuc2Rvay5EYXRhLkxvY2FsRGF0ZRIkCgJ0bxgFIAEoCzIY",
            "LlRyYW5zZG9rLkRhdGEuTG9jYWxEYXRlIpMBCg9QbGFuVGFza3NHcm91cHMS",
            "HgoCaWQYASABKAsyEi5UcmFuc2Rvay5EYXRhLlVpZBImCgpzdWJqZWN0X2lk",
            "GAIgASgLMhIuVHJhbnNkb2suRGF0YS5VaWQSOAoGZ3JvdXBzGAMgAygLMigu",
            "VHJhbnNkb2suRGF0YS5DYXJlLlBsYW5UYXNrc0dyb3Vwc0VudHJ5IqwFCgVS",
            "Tm90ZRIeCgJpZBgBIAEoCzISLlRyYW5zZG9rLkRhdGEuVWlkEiYKCnN1Ympl",
            "Y3RfaWQYAiABKAsyEi5UcmFuc2Rvay5EYXRhLlVpZBImCgRmcm9tGAMgASgL",
            "MhguVHJhbnNkb2suRGF0YS5Mb2NhbERhdGUSJAoCdG8YBCABKAsyGC5UcmFu",
            "c2Rvay5EYXRhLkxvY2FsRGF0ZRIkCghvd25lcl9pZBgFIAEoCzISLlRyYW5z",
            "ZG9rLkRhdGEuVWlkEhIKCmlzX2RlbGV0ZWQYBiABKAgSDwoHa2V5d29yZBgH",
            "IAEoCRIMCgR0ZXh0GAggASgJEhEKCWF1ZGllbmNlcxgJIAEoCRIQCghjYXRl",
            "Z29yeRgKIAEoCRJOChNkb2N1bWVudF9yZWZlcmVuY2VzGAsgAygLMjEuVHJh",
            "bnNkb2suRGF0YS5DYXJlLlJOb3RlLkRvY3VtZW50UmVmZXJlbmNlc0VudHJ5",
            "EiEKGWRvY3VtZW50X3JlZmVyZW5jZXNfY291bnQYDCABKAUSMwoFZm9ybXMY",
            "DSADKAsyJC5UcmFuc2Rvay5EYXRhLkNhcmUuUk5vdGUuRm9ybXNFbnRyeRIT",
            "Cgtmb3Jtc19jb3VudBgOIAEoBRIOCgZsYWJlbHMYDyADKAkSDwoHbXV0YWJs",
            "ZRgQIAEoCBpfChdEb2N1bWVudFJlZmVyZW5jZXNFbnRyeRILCgNrZXkYASAB",
            "KAkSMwoFdmFsdWUYAiABKAsyJC5UcmFuc2Rvay5EYXRhLkRvY3VtZW50cy5E",
            "b2N1bWVudFJlZjoCOAEaUAoKRm9ybXNFbnRyeRILCgNrZXkYASABKAUSMQoF",
            "dmFsdWUYAiABKAsyIi5UcmFuc2Rvay5EYXRhLkZvcm1zLkZvcm1Db250YWlu",
            "ZXI6AjgBIooBCgpNZWRpY2F0aW9uEh4KAmlkGAEgASgLMhIuVHJhbnNkb2su",
            "RGF0YS5VaWQSJgoKc3ViamVjdF9pZBgCIAEoCzISLlRyYW5zZG9rLkRhdGEu",
            "VWlkEjQKB2VudHJpZXMYAyADKAsyIy5UcmFuc2Rvay5EYXRhLkNhcmUuTWVk",
            "aWNhdGlvbkVudHJ5IsoDCg9NZWRpY2F0aW9uRW50cnkSCgoCaWQYASABKAUS",
            "DAoEbmFtZRgCIAEoCRImCgRmcm9tGAMgASgLMhguVHJhbnNkb2suRGF0YS5M",
            "b2NhbERhdGUSJAoCdG8YBCABKAsyGC5UcmFuc2Rvay5EYXRhLkxvY2FsRGF0",
            "ZRIYChBkYXJyZWljaHVuZ3Nmb3JtGAUgASgJEhUKDWFydF9hbndlbmR1bmcY",
            "BiABKAkSEQoJbWVuZ2VuYXJ0GAcgASgJEhIKCmJlaV9iZWRhcmYYCCABKAgS",
            "DgoGc3RhdHVzGAkgASgFEhIKCnNvcnRpZXJ1bmcYCiABKAkSEQoJYmVtZXJr",
            "dW5nGAwgASgJEhsKE2JlbWVya3VuZ19hYnNldHp1bmcYDSABKAkSEAoIYXNw",
            "X2NvZGUYDiABKAkSDwoHYmxpc3RlchgPIAEoCBI0CgJJMRgQIAEoCzImLlRy",
            "YW5zZG9rLkRhdGEuQ2FyZS5Eb3NhZ2VJbnN0cnVjdGlvbjFIABI0CgJJMhgR",
            "IAEoCzImLlRyYW5zZG9rLkRhdGEuQ2FyZS5Eb3NhZ2VJbnN0cnVjdGlvbjJI",
            "AEIICgZkb3NhZ2VKBAgSEBNKBAgTEBQiOwoSRG9zYWdlSW5zdHJ1Y3Rpb24x",
            "EhMKC2luc3RydWN0aW9uGAEgASgJEhAKCGludGVydmFsGAIgASgJImsKEkRv",
            "c2FnZUluc3RydWN0aW9uMhIKCgJtbxgBIAEoCRIKCgJtaRgCIAEoCRIKCgJh",
            "YhgDIAEoCRIKCgJuYRgEIAEoCRIQCghpbnRlcnZhbBgFIAEoCRITCgtpbnN0",
            "cnVjdGlvbhgGIAEoCSqHAQoIU2lnbkNvZGUSCAoEbm9uZRAAEggKBGRvbmUQ",
            "ARIQCgxub3RfcG9zc2libGUQAhIQCgxub3RfcmVxdWlyZWQQAxIMCghwb3N0",
            "cG9uZRAEEhAKDGRvbmVfYnlfc2VsZhAFEhEKDWRvbmVfYnlfb3RoZXIQBhIQ",
            "Cgxub3Rfd2VsY29tZWQQBypfCgVDYXVzZRIMCghub19jYXVzZRAAEgoKBnBs",
            "YW5lZBABEg0KCW9uX2RlbWFuZBACEg0KCXBvc3Rwb25lZBADEg4KCmFkZGl0",
            "aW9uYWwQBBIOCgphc3NpZ25tZW50EAUqqAEKDVF1YWxpZmljYXRpb24SHQoZ",
            "UVVBTElGSUNBVElPTl9VTlNQRUNJRklFRBAAEhQKEFFVQUxJRklDQVRJT05f",
            "UEEQAhIYChRRVUFMSUZJQ0FUSU9OX1BBX0RFTBADEhUKEVFVQUxJRklDQVRJ",
            "T05fUEZBEAQSGQoVUVVBTElGSUNBVElPTl9QRkFfREVMEAUSFgoSUVVBTElG",
            "SUNBVElPTl9ER0tQEAgqeQoMQ2FyZVByb3ZpZGVyEh0KGUNBUkVfUFJPVklE",
            "RVJfVU5TUEVDSUZJRUQQABIWChJDQVJFX1BST1ZJREVSX01PSEkQARIWChJD",
            "QVJFX1BST1ZJREVSXzI0X0gQAhIaChZDQVJFX1BST1ZJREVSX1JFTEFUSVZF",
            "EANCFaoCElRyYW5zZG9rLkRhdGEuQ2FyZWIGcHJvdG8z"));
      // The type table must match the descriptor bytes by position. The four enums come first, in
      // schema order. Message entries follow in the order the messages appear, each with its
      // class, its Parser and its property names in field order. Oneof names come next, where
      // present: MedicationEntry declares "Dosage", covering I1 and I2. The last array holds one
      // slot per nested type that has no class of its own. That gives one null for
      // JournalEntryEntry and for PlanTaskDefinition, and two for RNote. A misaligned entry makes
      // FromGeneratedCode fail or bind the wrong property.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Telbezo.Data.DataReflection.Descriptor, global::Telbezo.Data.Documents.DocumentsReflection.Descriptor, global::Telbezo.Data.Forms.FormsReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Telbezo.Data.Care.SignCode), typeof(global::Telbezo.Data.Care.Cause), typeof(global::Telbezo.Data.Care.Qualification), typeof(global::Telbezo.Data.Care.CareProvider), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Care.JournalEntryEntry), global::Telbezo.Data.Care.JournalEntryEntry.Parser, new[]{ "Id", "Keyword", "SignCode", "Cause", "ScheduledStart", "ScheduledSpan", "DoneAt", "PTaskId", "StandardTaskId", "Note", "Deleted", "EntryAt", "DataCollection" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Care.JournalEntry), global::Telbezo.Data.Care.JournalEntry.Parser, new[]{ "Id", "SubjectId", "Date", "OwnerId", "Tokens", "TokenCount", "PostponedPlanTasks" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Care.PlanReason), global::Telbezo.Data.Care.PlanReason.Parser, new[]{ "Id", "SubjectId", "From", "To", "Text", "Standards", "Sort" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Care.PlanTaskDefinition), global::Telbezo.Data.Care.PlanTaskDefinition.Parser, new[]{ "Id", "Keyword", "From", "To", "Interval", "Timing", "Note", "DataCollection", "StandardTaskId", "Group", "Sort", "ReasonId", "ReasonKeyword", "ReasonSort", "Qualifications", "CareProvider", "Labels" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Care.PlanTasks), global::Telbezo.Data.Care.PlanTasks.Parser, new[]{ "Id", "SubjectId", "From", "To", "Note", "Tasks", "TaskCount", "PlanReasonId", "PostponedFrom" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Care.PlanTasksGroupsEntry), global::Telbezo.Data.Care.PlanTasksGroupsEntry.Parser, new[]{ "Name", "Interval", "Timing", "From", "To" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Care.PlanTasksGroups), global::Telbezo.Data.Care.PlanTasksGroups.Parser, new[]{ "Id", "SubjectId", "Groups" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Care.RNote), global::Telbezo.Data.Care.RNote.Parser, new[]{ "Id", "SubjectId", "From", "To", "OwnerId", "IsDeleted", "Keyword", "Text", "Audiences", "Category", "DocumentReferences", "DocumentReferencesCount", "Forms", "FormsCount", "Labels", "Mutable" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Care.Medication), global::Telbezo.Data.Care.Medication.Parser, new[]{ "Id", "SubjectId", "Entries" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Care.MedicationEntry), global::Telbezo.Data.Care.MedicationEntry.Parser, new[]{ "Id", "Name", "From", "To", "Darreichungsform", "ArtAnwendung", "Mengenart", "BeiBedarf", "Status", "Sortierung", "Bemerkung", "BemerkungAbsetzung", "AspCode", "Blister", "I1", "I2" }, new[]{ "Dosage" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Care.DosageInstruction1), global::Telbezo.Data.Care.DosageInstruction1.Parser, new[]{ "Instruction", "Interval" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Care.DosageInstruction2), global::Telbezo.Data.Care.DosageInstruction2.Parser, new[]{ "Mo", "Mi", "Ab", "Na", "Interval", "Instruction" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
