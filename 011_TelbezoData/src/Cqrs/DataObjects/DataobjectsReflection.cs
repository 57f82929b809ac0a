#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Telbezo.Data.Cqrs.DataObjects {

  /// <summary>Holder for reflection information generated from CQRS/DataObjects/dataobjects.proto</summary>
  public static class DataobjectsReflection {

    #region Descriptor
    /// <summary>File descriptor for CQRS/DataObjects/dataobjects.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Every call returns the same instance. Because the class is static, the runtime runs the
      // static constructor before this getter first executes, so callers never see the field unset
      // unless that constructor failed.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned exactly once, at the end of the static constructor, and never reassigned
    /// afterwards. It stays null only while construction is still under way or after construction
    /// threw.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this at most once and blocks other threads until it finishes. If any step
    /// throws, such as bad Base64 or mismatched dependencies, the failure surfaces as a
    /// TypeInitializationException. The same exception then reappears on every later access to
    /// Descriptor, so the type stays unusable for the life of the process.
    /// </summary>
    static DataobjectsReflection() {
      // The concatenated chunks form one Base64 text encoding the serialized descriptor, and the
      // split into pieces does not affect the decoded bytes. If any chunk were altered so that the
      // length or the characters were no longer valid Base64, this call would throw a
      // FormatException. The decoded bytes must also stay consistent with the type table below,
      // because the library matches the two by position.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiJDUVJTL0RhdGFPYmplY3RzL2RhdGFvYmplY3RzLnByb3RvEh5UcmFuc2Rv",
            "ay5EYXRhLkNxcnMuRGF0YU9iamVjdHMaD2RhdGEvZGF0YS5wcm90bxoeZGF0",
            "YS9kb2N1bWVudHMvZG9jdW1lbnRzLnByb3RvIkwKE0RhdGFPYmplY3RCeUlk",
            "UXVlcnkSHgoCaWQYASABKAsyEi5UcmFuc2Rvay5EYXRhLlVpZBIVCg12ZXJz",
            "aW9uc19iYWNrGAIgASgFIjcKFERhdGFPYmplY3RCeUlkc1F1ZXJ5Eh8KA2lk",
            "cxgBIAMoCzISLlRyYW5zZG9rLkRhdGEuVWlkIq0BChdEYXRhT2JqZWN0Q2hh",
            "bmdlQ29tbWFuZBInCgtlbnRyeV9ieV9pZBgBIAEoCzISLlRyYW5zZG9rLkRh",
            "dGEuVWlkEioKCGVudHJ5X2F0GAIgASgLMhguVHJhbnNkb2suRGF0YS5Mb2Nh",
            "bERhdGUSLgoHZG9faW5mbxgDIAEoCzIdLlRyYW5zZG9rLkRhdGEuRGF0YU9i",
            "amVjdEluZm8SDQoFdmFsdWUYBCABKAwiOQoXRGF0YU9iamVjdERlbGV0ZUNv",
            "bW1hbmQSHgoCaWQYASABKAsyEi5UcmFuc2Rvay5EYXRhLlVpZCK6AQodRGF0",
            "YU9iamVjdE1hbmlwdWxhdGlvbkNvbW1hbmQSSQoGY2hhbmdlGAEgASgLMjcu",
            "VHJhbnNkb2suRGF0YS5DcXJzLkRhdGFPYmplY3RzLkRhdGFPYmplY3RDaGFu",
            "Z2VDb21tYW5kSAASSQoGZGVsZXRlGAIgASgLMjcuVHJhbnNkb2suRGF0YS5D",
            "cXJzLkRhdGFPYmplY3RzLkRhdGFPYmplY3REZWxldGVDb21tYW5kSABCAwoB",
            "bSKBAQopRGF0YU9iamVjdE1hbmlwdWxhdGlvbnNUcmFuc2FjdGlvbkNvbW1h",
            "bmQSVAoNbWFuaXB1bGF0aW9ucxgBIAMoCzI9LlRyYW5zZG9rLkRhdGEuQ3Fy",
            "cy5EYXRhT2JqZWN0cy5EYXRhT2JqZWN0TWFuaXB1bGF0aW9uQ29tbWFuZCKA",
            "AQojRGF0YU9iamVjdEhpc3RvcnlCeUlkUXVlcnlQYXJhbWV0ZXISCwoDaWRz",
            "GAEgASgJEiYKBGZyb20YAiABKAsyGC5UcmFuc2Rvay5EYXRhLkxvY2FsRGF0",
            "ZRIkCgJ0bxgDIAEoCzIYLlRyYW5zZG9rLkRhdGEuTG9jYWxEYXRlIvUBCiFE",
            "YXRhT2JqZWN0UXVlcnlQcmVkaWNhdGVQYXJhbWV0ZXISCwoDaWRzGAEgASgJ",
            "EhMKC3N1YmplY3RfaWRzGAIgASgJEhEKCW93bmVyX2lkcxgDIAEoCRIuCgdk",
            "b19pbmZvGAQgASgLMh0uVHJhbnNkb2suRGF0YS5EYXRhT2JqZWN0SW5mbxIm",
            "CgRmcm9tGAUgASgLMhguVHJhbnNkb2suRGF0YS5Mb2NhbERhdGUSJAoCdG8Y",
            "BiABKAsyGC5UcmFuc2Rvay5EYXRhLkxvY2FsRGF0ZRINCgV3aGVyZRgHIAEo",
            "CRIOCgZsYWJlbHMYCCADKAkiMAoeRGF0YU9iamVjdFF1ZXJ5U2VsZWN0UGFy",
            "YW1ldGVyEg4KBnNlbGVjdBgBIAEoCSLFAQoPRGF0YU9iamVjdFF1ZXJ5ElAK",
            "BXdoZXJlGAEgASgLMkEuVHJhbnNkb2suRGF0YS5DcXJzLkRhdGFPYmplY3Rz",
            "LkRhdGFPYmplY3RRdWVyeVByZWRpY2F0ZVBhcmFtZXRlchJOCgZzZWxlY3QY",
            "AiABKAsyPi5UcmFuc2Rvay5EYXRhLkNxcnMuRGF0YU9iamVjdHMuRGF0YU9i",
            "amVjdFF1ZXJ5U2VsZWN0UGFyYW1ldGVyEhAKCGRpc3RpbmN0GAMgASgIIm4K",
            "GkRhdGFPYmplY3RDaGFuZ2VkRGF0ZVF1ZXJ5ElAKBXdoZXJlGAEgASgLMkEu",
            "VHJhbnNkb2suRGF0YS5DcXJzLkRhdGFPYmplY3RzLkRhdGFPYmplY3RRdWVy",
            "eVByZWRpY2F0ZVBhcmFtZXRlciKdAQobRGF0YU9iamVjdFByZXZpb3VzRGF0",
            "ZVF1ZXJ5EiYKCnN1YmplY3RfaWQYASABKAsyEi5UcmFuc2Rvay5EYXRhLlVp",
            "ZBIuCgdkb19pbmZvGAIgASgLMh0uVHJhbnNkb2suRGF0YS5EYXRhT2JqZWN0",
            "SW5mbxImCgRkYXRlGAMgASgLMhguVHJhbnNkb2suRGF0YS5Mb2NhbERhdGUi",
            "nwEKIkRhdGFPYmplY3RDaGFuZ2VkRGF0ZVF1ZXJ5UmVzcG9uc2USKwoJQ2hh",
            "bmdlZEF0GAEgASgLMhguVHJhbnNkb2suRGF0YS5Mb2NhbERhdGUSJgoERnJv",
            "bRgCIAEoCzIYLlRyYW5zZG9rLkRhdGEuTG9jYWxEYXRlEiQKAlRvGAMgASgL",
            "MhguVHJhbnNkb2suRGF0YS5Mb2NhbERhdGUizwEKCUR1bXBRdWVyeRIMCgR0",
            "YWtlGAEgASgFEgwKBHNraXAYAiABKAUSKAoERnJvbRgDIAEoCzIYLlRyYW5z",
            "ZG9rLkRhdGEuTG9jYWxEYXRlSAASKAoKc3ViamVjdF9pZBgEIAEoCzISLlRy",
            "YW5zZG9rLkRhdGEuVWlkSAASJwoJYnJhbmNoX2lkGAUgASgLMhIuVHJhbnNk",
            "b2suRGF0YS5VaWRIABIgCgJpZBgGIAEoCzISLlRyYW5zZG9rLkRhdGEuVWlk",
            "SABCBwoFd2hlcmUitAMKD0R1bXBRdWVyeVJlc3VsdBIrCg9zdWJqZWN0X3Rl",
            "eHRfaWQYASABKAsyEi5UcmFuc2Rvay5EYXRhLlVpZBIuCgdkb19pbmZvGAIg",
            "ASgLMh0uVHJhbnNkb2suRGF0YS5EYXRhT2JqZWN0SW5mbxIqCghlbnRyeV9h",
            "dBgDIAEoCzIYLlRyYW5zZG9rLkRhdGEuTG9jYWxEYXRlEiYKCnN1YmplY3Rf",
            "aWQYBCABKAsyEi5UcmFuc2Rvay5EYXRhLlVpZBInCgtlbnRyeV9ieV9pZBgF",
            "IAEoCzISLlRyYW5zZG9rLkRhdGEuVWlkEiQKCG93bmVyX2lkGAYgASgLMhIu",
            "VHJhbnNkb2suRGF0YS5VaWQSJgoEZnJvbRgHIAEoCzIYLlRyYW5zZG9rLkRh",
            "dGEuTG9jYWxEYXRlEiQKAnRvGAggASgLMhguVHJhbnNkb2suRGF0YS5Mb2Nh",
            "bERhdGUSDQoFdmFsdWUYCSABKAwSRAoJZG9jdW1lbnRzGAogAygLMjEuVHJh",
            "bnNkb2suRGF0YS5DcXJzLkRhdGFPYmplY3RzLkR1bXBRdWVyeURvY3VtZW50",
            "IqgEChFEdW1wUXVlcnlEb2N1bWVudBInCgtkb2N1bWVudF9pZBgBIAEoCzIS",
            "LlRyYW5zZG9rLkRhdGEuVWlkEiYKCnN1YmplY3RfaWQYAiABKAsyEi5UcmFu",
            "c2Rvay5EYXRhLlVpZBInCgtlbnRyeV9ieV9pZBgDIAEoCzISLlRyYW5zZG9r",
            "LkRhdGEuVWlkEgwKBG5hbWUYBCABKAkSGAoQZGVzY3JpcHRpb25fdGV4dBgF",
            "IAEoCRImCgRkYXRlGAYgASgLMhguVHJhbnNkb2suRGF0YS5Mb2NhbERhdGUS",
            "KQoHY3JlYXRlZBgHIAEoCzIYLlRyYW5zZG9rLkRhdGEuTG9jYWxEYXRlEjMK",
            "BHR5cGUYCCABKA4yJS5UcmFuc2Rvay5EYXRhLkRvY3VtZW50cy5Eb2N1bWVu",
            "dFR5cGUSDAoEaGFzaBgJIAEoDBIMCgRzaXplGAogASgFEhIKCmlzX2RlbGV0",
            "ZWQYCyABKAgSVgoRaW1hZ2VfZGVzY3JpcHRpb24YDCABKAsyOS5UcmFuc2Rv",
            "ay5EYXRhLkNxcnMuRGF0YU9iamVjdHMuRHVtcFF1ZXJ5SW1hZ2VEZXNjcmlw",
            "dGlvbkgAElIKD3BkZl9kZXNjcmlwdGlvbhgNIAEoCzI3LlRyYW5zZG9rLkRh",
            "dGEuQ3Fycy5EYXRhT2JqZWN0cy5EdW1wUXVlcnlQZGZEZXNjcmlwdGlvbkgA",
            "Qg0KC2Rlc2NyaXB0aW9uIj0KF0R1bXBRdWVyeVBkZkRlc2NyaXB0aW9uEg0K",
            "BXBhZ2VzGAEgASgFEhMKC29yaWVudGF0aW9uGAIgASgFIpUBChlEdW1wUXVl",
            "cnlJbWFnZURlc2NyaXB0aW9uEhAKCHZpZXdfYm94GAEgASgJEhMKC29yaWVu",
            "dGF0aW9uGAIgASgFEg0KBXdpZHRoGAMgASgFEg4KBmhlaWdodBgEIAEoBRIZ",
            "ChFyZWZfbGVuZ3RoX3ZlY3RvchgFIAEoCRIXCg9yZWZfbGVuZ3RoX3Rlc3QY",
            "BiABKAkiTwoNVW5EdW1wQ29tbWFuZBI+CgVkdW1wcxgBIAMoCzIvLlRyYW5z",
            "ZG9rLkRhdGEuQ3Fycy5EYXRhT2JqZWN0cy5EdW1wUXVlcnlSZXN1bHQiygEK",
            "ElVuRHVtcE1lcmdlQ29tbWFuZBIlCgl0ZW5hbnRfaWQYASABKAsyEi5UcmFu",
            "c2Rvay5EYXRhLlVpZBIlCglicmFuY2hfaWQYAiABKAsyEi5UcmFuc2Rvay5E",
            "YXRhLlVpZBI+CgVkdW1wcxgDIAMoCzIvLlRyYW5zZG9rLkRhdGEuQ3Fycy5E",
            "YXRhT2JqZWN0cy5EdW1wUXVlcnlSZXN1bHQSJgoKaWdub3JlX2lkcxgEIAMo",
            "CzISLlRyYW5zZG9rLkRhdGEuVWlkQiGqAh5UcmFuc2Rvay5EYXRhLkNxcnMu",
            "RGF0YU9iamVjdHNiBnByb3RvMw=="));
      // FromGeneratedCode parses the bytes and resolves the file's imports against the dependency
      // array, whose entries must match the imports recorded in the bytes, in the same order. It
      // then pairs each message in the descriptor with the entry at the same index in the list,
      // twenty entries here. Property names map to fields by position, and oneof names map to
      // oneofs. For example, DataObjectManipulationCommand gets Change and Delete plus oneof M,
      // while DumpQueryDocument gets thirteen properties plus oneof Description. The null
      // arguments register no enums, extensions or nested types, for the file or for any message.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Telbezo.Data.DataReflection.Descriptor, global::Telbezo.Data.Documents.DocumentsReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.DataObjects.DataObjectByIdQuery), global::Telbezo.Data.Cqrs.DataObjects.DataObjectByIdQuery.Parser, new[]{ "Id", "VersionsBack" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.DataObjects.DataObjectByIdsQuery), global::Telbezo.Data.Cqrs.DataObjects.DataObjectByIdsQuery.Parser, new[]{ "Ids" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.DataObjects.DataObjectChangeCommand), global::Telbezo.Data.Cqrs.DataObjects.DataObjectChangeCommand.Parser, new[]{ "EntryById", "EntryAt", "DoInfo", "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.DataObjects.DataObjectDeleteCommand), global::Telbezo.Data.Cqrs.DataObjects.DataObjectDeleteCommand.Parser, new[]{ "Id" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.DataObjects.DataObjectManipulationCommand), global::Telbezo.Data.Cqrs.DataObjects.DataObjectManipulationCommand.Parser, new[]{ "Change", "Delete" }, new[]{ "M" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.DataObjects.DataObjectManipulationsTransactionCommand), global::Telbezo.Data.Cqrs.DataObjects.DataObjectManipulationsTransactionCommand.Parser, new[]{ "Manipulations" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.DataObjects.DataObjectHistoryByIdQueryParameter), global::Telbezo.Data.Cqrs.DataObjects.DataObjectHistoryByIdQueryParameter.Parser, new[]{ "Ids", "From", "To" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.DataObjects.DataObjectQueryPredicateParameter), global::Telbezo.Data.Cqrs.DataObjects.DataObjectQueryPredicateParameter.Parser, new[]{ "Ids", "SubjectIds", "OwnerIds", "DoInfo", "From", "To", "Where", "Labels" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.DataObjects.DataObjectQuerySelectParameter), global::Telbezo.Data.Cqrs.DataObjects.DataObjectQuerySelectParameter.Parser, new[]{ "Select" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.DataObjects.DataObjectQuery), global::Telbezo.Data.Cqrs.DataObjects.DataObjectQuery.Parser, new[]{ "Where", "Select", "Distinct" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.DataObjects.DataObjectChangedDateQuery), global::Telbezo.Data.Cqrs.DataObjects.DataObjectChangedDateQuery.Parser, new[]{ "Where" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.DataObjects.DataObjectPreviousDateQuery), global::Telbezo.Data.Cqrs.DataObjects.DataObjectPreviousDateQuery.Parser, new[]{ "SubjectId", "DoInfo", "Date" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.DataObjects.DataObjectChangedDateQueryResponse), global::Telbezo.Data.Cqrs.DataObjects.DataObjectChangedDateQueryResponse.Parser, new[]{ "ChangedAt", "From", "To" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.DataObjects.DumpQuery), global::Telbezo.Data.Cqrs.DataObjects.DumpQuery.Parser, new[]{ "Take", "Skip", "From", "SubjectId", "BranchId", "Id" }, new[]{ "Where" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.DataObjects.DumpQueryResult), global::Telbezo.Data.Cqrs.DataObjects.DumpQueryResult.Parser, new[]{ "SubjectTextId", "DoInfo", "EntryAt", "SubjectId", "EntryById", "OwnerId", "From", "To", "Value", "Documents" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.DataObjects.DumpQueryDocument), global::Telbezo.Data.Cqrs.DataObjects.DumpQueryDocument.Parser, new[]{ "DocumentId", "SubjectId", "EntryById", "Name", "DescriptionText", "Date", "Created", "Type", "Hash", "Size", "IsDeleted", "ImageDescription", "PdfDescription" }, new[]{ "Description" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.DataObjects.DumpQueryPdfDescription), global::Telbezo.Data.Cqrs.DataObjects.DumpQueryPdfDescription.Parser, new[]{ "Pages", "Orientation" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.DataObjects.DumpQueryImageDescription), global::Telbezo.Data.Cqrs.DataObjects.DumpQueryImageDescription.Parser, new[]{ "ViewBox", "Orientation", "Width", "Height", "RefLengthVector", "RefLengthTest" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.DataObjects.UnDumpCommand), global::Telbezo.Data.Cqrs.DataObjects.UnDumpCommand.Parser, new[]{ "Dumps" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.DataObjects.UnDumpMergeCommand), global::Telbezo.Data.Cqrs.DataObjects.UnDumpMergeCommand.Parser, new[]{ "TenantId", "BranchId", "Dumps", "IgnoreIds" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
