#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Telbezo.Data.Care.Signing {

  /// <summary>Holder for reflection information generated from Care/Signing/signing.proto</summary>
  public static class SigningReflection {

    #region Descriptor
    /// <summary>
    /// Assigned only inside the static constructor and never changed afterwards.
    /// </summary>
    private static pbr::FileDescriptor descriptor;
    /// <summary>
    /// The runtime runs the static constructor before the first access to this property, so callers
    /// get the fully built descriptor without any explicit initialization call.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Order matters here: the bytes must be decoded before building the descriptor, and the three
    /// dependency descriptors are evaluated as arguments before FromGeneratedCode runs.
    /// </summary>
    static SigningReflection() {
      // The chunks are joined into one base64 string; Convert.FromBase64String throws
      // FormatException if the joined text is not valid base64. Any edit must stay consistent with
      // the property and oneof name arrays passed below.
      byte[] descriptorData = global::System.Convert.FromBase64String(string.Concat(
          "ChpDYXJlL1NpZ25pbmcvc2lnbmluZy5wcm90bxIaVHJhbnNkb2suRGF0YS5D",
          "YXJlLlNpZ25pbmcaD2RhdGEvZGF0YS5wcm90bxoPY2FyZS9jYXJlLnByb3Rv",
          "Gg1hZG0vYWRtLnByb3RvIvUECgZUVG9rZW4SHgoCaWQYASABKAsyEi5UcmFu",
          "c2Rvay5EYXRhLlVpZBImCgpzdWJqZWN0X2lkGAIgASgLMhIuVHJhbnNkb2su",
          "RGF0YS5VaWQSJQoJcF90YXNrX2lkGAMgASgLMhIuVHJhbnNkb2suRGF0YS5V",
          "aWQSLwoNc2NoZWR1bGVkX2ZvchgEIAEoCzIYLlRyYW5zZG9rLkRhdGEuTG9j",
          "YWxEYXRlEi0KDnNjaGVkdWxlZF9zcGFuGAUgASgLMhUuVHJhbnNkb2suRGF0",
          "YS5QZXJpb2QSDwoHa2V5d29yZBgGIAEoCRImCgRkYXRlGAcgASgLMhguVHJh",
          "bnNkb2suRGF0YS5Mb2NhbERhdGUSKAoFY2F1c2UYCCABKA4yGS5UcmFuc2Rv",
          "ay5EYXRhLkNhcmUuQ2F1c2USLwoJc2lnbl9jb2RlGAkgASgOMhwuVHJhbnNk",
          "b2suRGF0YS5DYXJlLlNpZ25Db2RlEgwKBG5vdGUYCiABKAkSDwoHZGVsZXRl",
          "ZBgLIAEoCBIkCghvd25lcl9pZBgMIAEoCzISLlRyYW5zZG9rLkRhdGEuVWlk",
          "Eg0KBW93bmVyGA0gASgJEk8KD2RhdGFfY29sbGVjdGlvbhgOIAMoCzI2LlRy",
          "YW5zZG9rLkRhdGEuQ2FyZS5TaWduaW5nLlRUb2tlbi5EYXRhQ29sbGVjdGlv",
          "bkVudHJ5EiwKEHN0YW5kYXJkX3Rhc2tfaWQYDyABKAsyEi5UcmFuc2Rvay5E",
          "YXRhLlVpZBo1ChNEYXRhQ29sbGVjdGlvbkVudHJ5EgsKA2tleRgBIAEoCRIN",
          "CgV2YWx1ZRgCIAEoCToCOAEi9wIKBVBUYXNrEh4KAmlkGAEgASgLMhIuVHJh",
          "bnNkb2suRGF0YS5VaWQSJgoKc3ViamVjdF9pZBgCIAEoCzISLlRyYW5zZG9r",
          "LkRhdGEuVWlkEhsKE2ludGVydmFsX2dyb3VwX3NhbHQYAyABKAUSJgoEZnJv",
          "bRgEIAEoCzIYLlRyYW5zZG9rLkRhdGEuTG9jYWxEYXRlEiQKAnRvGAUgASgL",
          "MhguVHJhbnNkb2suRGF0YS5Mb2NhbERhdGUSEAoIaW50ZXJ2YWwYBiABKAkS",
          "DgoGdGltaW5nGAcgASgJEi0KEXBvc3Rwb25lZF9mcm9tX2lkGAggASgLMhIu",
          "VHJhbnNkb2suRGF0YS5VaWQSOgoKZGVmaW5pdGlvbhgJIAEoCzImLlRyYW5z",
          "ZG9rLkRhdGEuQ2FyZS5QbGFuVGFza0RlZmluaXRpb24SLgoMbW9uaXRvcl9k",
          "YXRlGAogASgLMhguVHJhbnNkb2suRGF0YS5Mb2NhbERhdGUirQEKE1NpZ25p",
          "bmdTY2hlZHVsZURhdGESJQoJcF90YXNrX2lkGAEgASgLMhIuVHJhbnNkb2su",
          "RGF0YS5VaWQSLgoKcGxhbmVkX2ZvchgCIAEoCzIYLlRyYW5zZG9rLkRhdGEu",
          "TG9jYWxEYXRlSAASKAoKdF90b2tlbl9pZBgDIAEoCzISLlRyYW5zZG9rLkRh",
          "dGEuVWlkSABCFQoTcGxhbmVkX2Zvcl9vcl90b2tlbiKOAwoOU2lnbmluZ1N1",
          "YmplY3QSRgoHb3B0aW9ucxgBIAEoCzI1LlRyYW5zZG9rLkRhdGEuQ2FyZS5T",
          "aWduaW5nLlNpZ25pbmdTdWJqZWN0RmlsbE9wdGlvbnMSMgoHcF90YXNrcxgC",
          "IAMoCzIhLlRyYW5zZG9rLkRhdGEuQ2FyZS5TaWduaW5nLlBUYXNrEjIKBnRv",
          "a2VucxgDIAMoCzIiLlRyYW5zZG9rLkRhdGEuQ2FyZS5TaWduaW5nLlRUb2tl",
          "bhIyCghhYnNlbmNlcxgEIAMoCzIgLlRyYW5zZG9rLkRhdGEuQWRtLkFic2Vu",
          "Y2VzRW50cnkSKgoHcl9ub3RlcxgFIAMoCzIZLlRyYW5zZG9rLkRhdGEuQ2Fy",
          "ZS5STm90ZRJICghpbml0aWFscxgGIAMoCzI2LlRyYW5zZG9rLkRhdGEuQ2Fy",
          "ZS5TaWduaW5nLlNpZ25pbmdTdWJqZWN0SW5pdGlhbEVudHJ5EiIKBnBpbm5l",
          "ZBgHIAMoCzISLlRyYW5zZG9rLkRhdGEuVWlkIvQBChlTaWduaW5nU3ViamVj",
          "dEZpbGxPcHRpb25zEiYKCnN1YmplY3RfaWQYASABKAsyEi5UcmFuc2Rvay5E",
          "YXRhLlVpZBImCgRmcm9tGAIgASgLMhguVHJhbnNkb2suRGF0YS5Mb2NhbERh",
          "dGUSJAoCdG8YAyABKAsyGC5UcmFuc2Rvay5EYXRhLkxvY2FsRGF0ZRIOCgZ0",
          "b2tlbnMYBCABKAgSDwoHcl9ub3RlcxgFIAEoCBIQCghhYnNlbmNlcxgGIAEo",
          "CBIdChVwX3Rhc2tfd2luZG93X2luX2RheXMYByABKAUSDwoHcF90YXNrcxgI",
          "IAEoCCJNChpTaWduaW5nU3ViamVjdEluaXRpYWxFbnRyeRIeCgJpZBgBIAEo",
          "CzISLlRyYW5zZG9rLkRhdGEuVWlkEg8KB2luaXRpYWwYAiABKAlCHaoCGlRy",
          "YW5zZG9rLkRhdGEuQ2FyZS5TaWduaW5nYgZwcm90bzM="));
      // Each GeneratedClrTypeInfo takes the CLR type, its parser, its property names in field
      // order, its oneof names, nested enums, extensions and nested types. The two leading nulls
      // mean the file itself declares no top-level enums or extensions. "PlanedForOrToken" is the
      // only oneof, belonging to SigningScheduleData. TToken's nested-type array holds a single
      // null for one nested message that has no generated class of its own. Reordering these
      // entries would make the MessageTypes index used by a class such as SigningScheduleData
      // point at the wrong message.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Telbezo.Data.DataReflection.Descriptor, global::Telbezo.Data.Care.CareReflection.Descriptor, global::Telbezo.Data.Adm.AdmReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Care.Signing.TToken), global::Telbezo.Data.Care.Signing.TToken.Parser, new[]{ "Id", "SubjectId", "PTaskId", "ScheduledFor", "ScheduledSpan", "Keyword", "Date", "Cause", "SignCode", "Note", "Deleted", "OwnerId", "Owner", "DataCollection", "StandardTaskId" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Care.Signing.PTask), global::Telbezo.Data.Care.Signing.PTask.Parser, new[]{ "Id", "SubjectId", "IntervalGroupSalt", "From", "To", "Interval", "Timing", "PostponedFromId", "Definition", "MonitorDate" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Care.Signing.SigningScheduleData), global::Telbezo.Data.Care.Signing.SigningScheduleData.Parser, new[]{ "PTaskId", "PlanedFor", "TTokenId" }, new[]{ "PlanedForOrToken" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Care.Signing.SigningSubject), global::Telbezo.Data.Care.Signing.SigningSubject.Parser, new[]{ "Options", "PTasks", "Tokens", "Absences", "RNotes", "Initials", "Pinned" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Care.Signing.SigningSubjectFillOptions), global::Telbezo.Data.Care.Signing.SigningSubjectFillOptions.Parser, new[]{ "SubjectId", "From", "To", "Tokens", "RNotes", "Absences", "PTaskWindowInDays", "PTasks" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Care.Signing.SigningSubjectInitialEntry), global::Telbezo.Data.Care.Signing.SigningSubjectInitialEntry.Parser, new[]{ "Id", "Initial" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
