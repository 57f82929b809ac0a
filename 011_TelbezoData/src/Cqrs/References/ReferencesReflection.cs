#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Telbezo.Data.Cqrs.References {

  /// <summary>
  /// Static holder for the descriptor, so it has no instances and no mutable state except the one
  /// private field set during type initialization.
  /// </summary>
  public static class ReferencesReflection {

    #region Descriptor
    /// <summary>
    /// Callers reach message metadata through this property, either directly or through the
    /// descriptor of a dependent file that lists this one as an import.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      // The runtime runs the static constructor before this getter first executes. The getter
      // therefore sees the finished descriptor unless that constructor threw.
      get { return descriptor; }
    }
    /// <summary>
    /// Written exactly once, in the static constructor, and never reassigned afterwards. The type's
    /// static initialization makes the write visible to every thread without extra locking.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// If decoding or linking fails here, the runtime records the exception. Every later use of the
    /// class then throws TypeInitializationException instead of returning a half-built descriptor.
    /// </summary>
    static ReferencesReflection() {
      // The concatenated strings form one base64 payload, so the chunk order must stay exactly as
      // written. Convert.FromBase64String throws FormatException if the joined text has invalid
      // characters or a bad length, and that failure surfaces as the type-initialization error
      // described above.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiBDUVJTL1JlZmVyZW5jZXMvcmVmZXJlbmNlcy5wcm90bxIdVHJhbnNkb2su",
            "RGF0YS5DcXJzLlJlZmVyZW5jZXMaD2RhdGEvZGF0YS5wcm90bxoRZm9ybXMv",
            "Zm9ybXMucHJvdG8aHGRhdGFvYmplY3Qvd2l0aHMvd2l0aHMucHJvdG8inAEK",
            "HFNldEV4dGVybmFsUmVmZXJlbmNlc0NvbW1hbmQSKwoPc3ViamVjdF90ZXh0",
            "X2lkGAEgASgLMhIuVHJhbnNkb2suRGF0YS5VaWQSTwoKcmVmZXJlbmNlcxgC",
            "IAMoCzI7LlRyYW5zZG9rLkRhdGEuRGF0YU9iamVjdC5XaXRocy5EYXRhT2Jq",
            "ZWN0RXh0ZXJuYWxSZWZlcmVuY2UixAEKHFNldFBsYW5UYXNrUmVmZXJlbmNl",
            "c0NvbW1hbmQSJgoKc3ViamVjdF9pZBgBIAEoCzISLlRyYW5zZG9rLkRhdGEu",
            "VWlkEisKD3N1YmplY3RfdGV4dF9pZBgCIAEoCzISLlRyYW5zZG9rLkRhdGEu",
            "VWlkEk8KCnJlZmVyZW5jZXMYAyADKAsyOy5UcmFuc2Rvay5EYXRhLkRhdGFP",
            "YmplY3QuV2l0aHMuRGF0YU9iamVjdFBsYW5UYXNrUmVmZXJlbmNlInIKHFNl",
            "dERvY3VtZW50UmVmZXJlbmNlc0NvbW1hbmQSKwoPc3ViamVjdF90ZXh0X2lk",
            "GAEgASgLMhIuVHJhbnNkb2suRGF0YS5VaWQSJQoJZG9jdW1lbnRzGAIgAygL",
            "MhIuVHJhbnNkb2suRGF0YS5VaWQixAEKGFNldEZvcm1SZWZlcmVuY2VzQ29t",
            "bWFuZBIrCg9zdWJqZWN0X3RleHRfaWQYASABKAsyEi5UcmFuc2Rvay5EYXRh",
            "LlVpZBIuCgxsYXN0X2NoYW5nZWQYAiABKAsyGC5UcmFuc2Rvay5EYXRhLkxv",
            "Y2FsRGF0ZRJLCgpyZWZlcmVuY2VzGAMgAygLMjcuVHJhbnNkb2suRGF0YS5E",
            "YXRhT2JqZWN0LldpdGhzLkRhdGFPYmplY3RGb3JtUmVmZXJlbmNlIm0KHlNl",
            "dFN1YmplY3RUZXh0UmVmZXJlbmNlQ29tbWFuZBIrCg9zdWJqZWN0X3RleHRf",
            "aWQYASABKAsyEi5UcmFuc2Rvay5EYXRhLlVpZBIeCgJ0bxgCIAEoCzISLlRy",
            "YW5zZG9rLkRhdGEuVWlkIo8BChtTZXRTdWJqZWN0VGV4dEF0RmVlZENvbW1h",
            "bmQSKwoPc3ViamVjdF90ZXh0X2lkGAEgASgLMhIuVHJhbnNkb2suRGF0YS5V",
            "aWQSQwoEZmVlZBgCIAMoCzI1LlRyYW5zZG9rLkRhdGEuRGF0YU9iamVjdC5X",
            "aXRocy5EYXRhT2JqZWN0U3ViamVjdEZlZWQikgEKHlNldFN1YmplY3RUZXh0",
            "VGFnZWRGZWVkQ29tbWFuZBIrCg9zdWJqZWN0X3RleHRfaWQYASABKAsyEi5U",
            "cmFuc2Rvay5EYXRhLlVpZBJDCgRmZWVkGAIgAygLMjUuVHJhbnNkb2suRGF0",
            "YS5EYXRhT2JqZWN0LldpdGhzLkRhdGFPYmplY3RTdWJqZWN0RmVlZCKJAQof",
            "R2V0Rm9ybVJlZmVyZW5jZXNPZlJlYXNvbnNRdWVyeRImCgpyZWFzb25faWRz",
            "GAEgAygLMhIuVHJhbnNkb2suRGF0YS5VaWQSKQoHZGF0ZV90bxgCIAEoCzIY",
            "LlRyYW5zZG9rLkRhdGEuTG9jYWxEYXRlEhMKC3Nob3dfaGlkZGVuGAMgASgI",
            "IvoBCiBHZXRGb3JtUmVmZXJlbmNlc09mRm9ybVR5cGVRdWVyeRImCgpzdWJq",
            "ZWN0X2lkGAEgASgLMhIuVHJhbnNkb2suRGF0YS5VaWQSEQoJZm9ybV90eXBl",
            "GAIgASgFEisKCWRhdGVfZnJvbRgDIAEoCzIYLlRyYW5zZG9rLkRhdGEuTG9j",
            "YWxEYXRlEi4KDGRhdGVfcmVhc29ucxgEIAEoCzIYLlRyYW5zZG9rLkRhdGEu",
            "TG9jYWxEYXRlEhMKC3Nob3dfaGlkZGVuGAUgASgIEikKB2RhdGVfdG8YBiAB",
            "KAsyGC5UcmFuc2Rvay5EYXRhLkxvY2FsRGF0ZSJDCiBHZXRGb3JtUmVmZXJl",
            "bmNlc09mT2JqZWN0SWRRdWVyeRIRCglvYmplY3RfaWQYASABKAkSDAoEdGFr",
            "ZRgCIAEoBSKoAQoXR2V0Rm9ybVJlZmVyZW5jZXNSZXN1bHQSJQoJcmVhc29u",
            "X2lkGAEgASgLMhIuVHJhbnNkb2suRGF0YS5VaWQSEQoJb2JqZWN0X2lkGAIg",
            "ASgJEgwKBG5hbWUYAyABKAkSRQoUZm9ybV9jb250YWluZXJfdHVwbGUYBCAB",
            "KAsyJy5UcmFuc2Rvay5EYXRhLkZvcm1zLkZvcm1Db250YWluZXJUdXBsZSI2",
            "CiBHZXRTdWJqZWN0VGV4dElkc09mT2JqZWN0SWRRdWVyeRISCgpvYmplY3Rf",
            "aWRzGAEgAygJIq4BCiJHZXREYXRhT2JqZWN0c09mRm9ybVJlZmVyZW5jZVF1",
            "ZXJ5EhQKCm9iamVjdF9pZHMYAyABKAlIABIvChFzYW1lX29iamVjdF9pZF9h",
            "cxgEIAEoCzISLlRyYW5zZG9rLkRhdGEuVWlkSAASEwoJZm9ybV90eXBlGAYg",
            "ASgFSAASJgoKc3ViamVjdF9pZBgFIAEoCzISLlRyYW5zZG9rLkRhdGEuVWlk",
            "QgQKAmlkIscBCiVHZXRTdWJqZWN0VGV4dElkc09mRm9ybVJlZmVyZW5jZVF1",
            "ZXJ5EhQKCm9iamVjdF9pZHMYASABKAlIABIvChFzYW1lX29iamVjdF9pZF9h",
            "cxgCIAEoCzISLlRyYW5zZG9rLkRhdGEuVWlkSAASEwoJZm9ybV90eXBlGAMg",
            "ASgFSAASFAoKZm9ybV90eXBlcxgFIAEoCUgAEiYKCnN1YmplY3RfaWQYBCAB",
            "KAsyEi5UcmFuc2Rvay5EYXRhLlVpZEIECgJpZCLgAQosR2V0U3ViamVjdFRl",
            "eHRJZHNPZkZvcm1Gb3JNYW55UmVmZXJlbmNlUXVlcnkSEgoKZm9ybV90eXBl",
            "cxgBIAMoBRI+CgVvcmRlchgCIAEoDjIvLlRyYW5zZG9rLkRhdGEuQ3Fycy5S",
            "ZWZlcmVuY2VzLlN1YmplY3RUZXh0T3JkZXISJgoIZ3JvdXBfaWQYAyABKAsy",
            "Ei5UcmFuc2Rvay5EYXRhLlVpZEgAEicKCWJyYW5jaF9pZBgEIAEoCzISLlRy",
            "YW5zZG9rLkRhdGEuVWlkSABCCwoJc291cmNlX2lkIo8CChpHZXRQbGFuVGFz",
            "a1JlZmVyZW5jZXNRdWVyeRImCgRmcm9tGAIgASgLMhguVHJhbnNkb2suRGF0",
            "YS5Mb2NhbERhdGUSJAoCdG8YAyABKAsyGC5UcmFuc2Rvay5EYXRhLkxvY2Fs",
            "RGF0ZRISCgpjb250ZXh0X2lkGAQgASgFEiYKCGdyb3VwX2lkGAEgASgLMhIu",
            "VHJhbnNkb2suRGF0YS5VaWRIABInCglicmFuY2hfaWQYBSABKAsyEi5UcmFu",
            "c2Rvay5EYXRhLlVpZEgAEjEKE293bmVkX2J5X3N1YmplY3RfaWQYBiABKAsy",
            "Ei5UcmFuc2Rvay5EYXRhLlVpZEgAQgsKCXNvdXJjZV9pZCLDAQobR2V0UGxh",
            "blRhc2tSZWZlcmVuY2VzUmVzdWx0EiYKCnN1YmplY3RfaWQYASABKAsyEi5U",
            "cmFuc2Rvay5EYXRhLlVpZBIrCg9zdWJqZWN0X3RleHRfaWQYAiABKAsyEi5U",
            "cmFuc2Rvay5EYXRhLlVpZBJPCgpyZWZlcmVuY2VzGAMgAygLMjsuVHJhbnNk",
            "b2suRGF0YS5EYXRhT2JqZWN0LldpdGhzLkRhdGFPYmplY3RQbGFuVGFza1Jl",
            "ZmVyZW5jZSpwChBTdWJqZWN0VGV4dE9yZGVyEiAKHFNVQkpFQ1RfVEVYVF9P",
            "UkRFUl9VTkRFRklORUQQABIdChlTVUJKRUNUX1RFWFRfT1JERVJfQ0xJRU5U",
            "EAESGwoXU1VCSkVDVF9URVhUX09SREVSX0RBVEUQAkIgqgIdVHJhbnNkb2su",
            "RGF0YS5DcXJzLlJlZmVyZW5jZXNiBnByb3RvMw=="));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Telbezo.Data.DataReflection.Descriptor, global::Telbezo.Data.Forms.FormsReflection.Descriptor, global::Telbezo.Data.DataObject.Withs.WithsReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new global::System.Type[] { typeof(global::Telbezo.Data.Cqrs.References.SubjectTextOrder), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.References.SetExternalReferencesCommand), global::Telbezo.Data.Cqrs.References.SetExternalReferencesCommand.Parser, new[]{ "SubjectTextId", "References" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.References.SetPlanTaskReferencesCommand), global::Telbezo.Data.Cqrs.References.SetPlanTaskReferencesCommand.Parser, new[]{ "SubjectId", "SubjectTextId", "References" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.References.SetDocumentReferencesCommand), global::Telbezo.Data.Cqrs.References.SetDocumentReferencesCommand.Parser, new[]{ "SubjectTextId", "Documents" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.References.SetFormReferencesCommand), global::Telbezo.Data.Cqrs.References.SetFormReferencesCommand.Parser, new[]{ "SubjectTextId", "LastChanged", "References" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.References.SetSubjectTextReferenceCommand), global::Telbezo.Data.Cqrs.References.SetSubjectTextReferenceCommand.Parser, new[]{ "SubjectTextId", "To" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.References.SetSubjectTextAtFeedCommand), global::Telbezo.Data.Cqrs.References.SetSubjectTextAtFeedCommand.Parser, new[]{ "SubjectTextId", "Feed" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.References.SetSubjectTextTagedFeedCommand), global::Telbezo.Data.Cqrs.References.SetSubjectTextTagedFeedCommand.Parser, new[]{ "SubjectTextId", "Feed" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.References.GetFormReferencesOfReasonsQuery), global::Telbezo.Data.Cqrs.References.GetFormReferencesOfReasonsQuery.Parser, new[]{ "ReasonIds", "DateTo", "ShowHidden" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.References.GetFormReferencesOfFormTypeQuery), global::Telbezo.Data.Cqrs.References.GetFormReferencesOfFormTypeQuery.Parser, new[]{ "SubjectId", "FormType", "DateFrom", "DateReasons", "ShowHidden", "DateTo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.References.GetFormReferencesOfObjectIdQuery), global::Telbezo.Data.Cqrs.References.GetFormReferencesOfObjectIdQuery.Parser, new[]{ "ObjectId", "Take" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.References.GetFormReferencesResult), global::Telbezo.Data.Cqrs.References.GetFormReferencesResult.Parser, new[]{ "ReasonId", "ObjectId", "Name", "FormContainerTuple" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.References.GetSubjectTextIdsOfObjectIdQuery), global::Telbezo.Data.Cqrs.References.GetSubjectTextIdsOfObjectIdQuery.Parser, new[]{ "ObjectIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.References.GetDataObjectsOfFormReferenceQuery), global::Telbezo.Data.Cqrs.References.GetDataObjectsOfFormReferenceQuery.Parser, new[]{ "ObjectIds", "SameObjectIdAs", "FormType", "SubjectId" }, new[]{ "Id" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.References.GetSubjectTextIdsOfFormReferenceQuery), global::Telbezo.Data.Cqrs.References.GetSubjectTextIdsOfFormReferenceQuery.Parser, new[]{ "ObjectIds", "SameObjectIdAs", "FormType", "FormTypes", "SubjectId" }, new[]{ "Id" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.References.GetSubjectTextIdsOfFormForManyReferenceQuery), global::Telbezo.Data.Cqrs.References.GetSubjectTextIdsOfFormForManyReferenceQuery.Parser, new[]{ "FormTypes", "Order", "GroupId", "BranchId" }, new[]{ "SourceId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.References.GetPlanTaskReferencesQuery), global::Telbezo.Data.Cqrs.References.GetPlanTaskReferencesQuery.Parser, new[]{ "From", "To", "ContextId", "GroupId", "BranchId", "OwnedBySubjectId" }, new[]{ "SourceId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.References.GetPlanTaskReferencesResult), global::Telbezo.Data.Cqrs.References.GetPlanTaskReferencesResult.Parser, new[]{ "SubjectId", "SubjectTextId", "References" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
