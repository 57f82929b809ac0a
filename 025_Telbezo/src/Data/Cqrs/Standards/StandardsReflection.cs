#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Telbezo.Data.Cqrs.Standards {

  /// <summary>Holder for reflection information generated from CQRS/Standards/standards.proto</summary>
  public static class StandardsReflection {
    #region File descriptor
    /// <summary>
    /// Assigned only inside the static constructor and never reassigned afterwards, so every caller
    /// shares one descriptor instance for the life of the process.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Exposes the descriptor for reflection-based code such as JSON formatting or dynamic message
    /// lookup; it returns the same instance on every call.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }

    /// <summary>
    /// The CLR runs this exactly once, before the first access to any static member of the class.
    /// Reading DataReflection.Descriptor and the other StandardsReflection.Descriptor below in turn
    /// runs their static constructors, so dependency descriptors are always built before this one.
    /// </summary>
    static StandardsReflection() {
      // The literal is split into pieces only to keep lines short; Concat rejoins them before
      // decoding. Editing any piece can produce invalid Base64 or an unparsable descriptor, and
      // the resulting exception would surface as a TypeInitializationException on first use of
      // this class.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Ch5DUVJTL1N0YW5kYXJkcy9zdGFuZGFyZHMucHJvdG8SHFRyYW5zZG9rLkRh",
            "dGEuQ3Fycy5TdGFuZGFyZHMaD2RhdGEvZGF0YS5wcm90bxoZc3RhbmRhcmRz",
            "L3N0YW5kYXJkcy5wcm90byIxCg9EZWxldGVTdGRSZWFzb24SHgoCaWQYASAB",
            "KAsyEi5UcmFuc2Rvay5EYXRhLlVpZCIvCg1EZWxldGVTdGRUYXNrEh4KAmlk",
            "GAEgASgLMhIuVHJhbnNkb2suRGF0YS5VaWQiHAoaRmluZEFsbFN0YW5kYXJk",
            "VGl0bGVzUXVlcnkiLwoPRmluZEFsbFN0ZFRhc2tzEhwKFHN0YW5kYXJkX3Rl",
            "bmFudF90eXBlGAEgASgFIhUKE0ZpbmRLZXl3b3JkUGF0dGVybnMiNAogRmlu",
            "ZFN0YW5kYXJkVGFza3NGb3JLZXl3b3JkUXVlcnkSEAoIa2V5d29yZHMYASAD",
            "KAkiPgobRmluZFN0YW5kYXJkVGFza1RpdGxlc1F1ZXJ5Eh8KA2lkcxgBIAMo",
            "CzISLlRyYW5zZG9rLkRhdGEuVWlkIjoKF0ZpbmRTdGFuZGFyZFRpdGxlc1F1",
            "ZXJ5Eh8KA2lkcxgBIAMoCzISLlRyYW5zZG9rLkRhdGEuVWlkIjAKDUZpbmRT",
            "dGRSZWFzb24SHwoDaWRzGAEgAygLMhIuVHJhbnNkb2suRGF0YS5VaWQiLwoM",
            "RmluZFN0ZFRhc2tzEh8KA2lkcxgBIAMoCzISLlRyYW5zZG9rLkRhdGEuVWlk",
            "IicKFEZpbmRTdGRUYXNrQnlLZXl3b3JkEg8KB2tleXdvcmQYASABKAkiNAoT",
            "U2V0U3RkUmVhc29uUmFua2luZxIPCgdrZXl3b3JkGAEgASgJEgwKBHJhbmsY",
            "AiABKAUiMgoRU2V0U3RkVGFza1JhbmtpbmcSDwoHa2V5d29yZBgBIAEoCRIM",
            "CgRyYW5rGAIgASgFIjIKEFNldFN0ZFRhc2tMYWJlbHMSDwoHa2V5d29yZBgB",
            "IAEoCRINCgVsYWJlbBgCIAEoCSIxCg9TZXRTdGRUYXNrTm90ZXMSDwoHa2V5",
            "d29yZBgBIAEoCRINCgVub3RlcxgCIAEoCSIyChBGaW5kU3RkVGFza05vdGVz",
            "Eh4KAmlkGAEgASgLMhIuVHJhbnNkb2suRGF0YS5VaWQiQgoMU2V0U3RkUmVh",
            "c29uEjIKBnJlYXNvbhgBIAEoCzIiLlRyYW5zZG9rLkRhdGEuU3RhbmRhcmRz",
            "LlN0ZFJlYXNvbiJpCgtTZXRTdGRUYXNrcxIpCg1kZWZpbml0aW9uX2lkGAEg",
            "ASgLMhIuVHJhbnNkb2suRGF0YS5VaWQSLwoFdGFza3MYAiADKAsyIC5UcmFu",
            "c2Rvay5EYXRhLlN0YW5kYXJkcy5TdGRUYXNrIksKFFN0ZFJlYXNvbkxhYmVs",
            "c1F1ZXJ5Eh8KA2lkcxgBIAMoCzISLlRyYW5zZG9rLkRhdGEuVWlkEhIKCmxh",
            "YmVsX25hbWUYAiABKAlCH6oCHFRyYW5zZG9rLkRhdGEuQ3Fycy5TdGFuZGFy",
            "ZHNiBnByb3RvMw=="));
      // FromGeneratedCode parses the bytes and resolves type references against the dependency
      // array, which therefore must list every file the descriptor imports. The outer
      // GeneratedClrTypeInfo has null enums and extensions, meaning the file declares none at top
      // level. Its nineteen child entries are matched to the descriptor's messages by position, so
      // their order must follow the message order in the serialized data. In each entry, the
      // string array gives the C# property name for each field in field order, and the four nulls
      // mean no oneofs, nested enums, extensions or nested messages. For example, SetStdTasks maps
      // its two fields to DefinitionId and Tasks, while FindAllStandardTitlesQuery and
      // FindKeywordPatterns pass null because they have no fields.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Telbezo.Data.DataReflection.Descriptor, global::Telbezo.Data.Standards.StandardsReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Standards.DeleteStdReason), global::Telbezo.Data.Cqrs.Standards.DeleteStdReason.Parser, new[]{ "Id" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Standards.DeleteStdTask), global::Telbezo.Data.Cqrs.Standards.DeleteStdTask.Parser, new[]{ "Id" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Standards.FindAllStandardTitlesQuery), global::Telbezo.Data.Cqrs.Standards.FindAllStandardTitlesQuery.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Standards.FindAllStdTasks), global::Telbezo.Data.Cqrs.Standards.FindAllStdTasks.Parser, new[]{ "StandardTenantType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Standards.FindKeywordPatterns), global::Telbezo.Data.Cqrs.Standards.FindKeywordPatterns.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Standards.FindStandardTasksForKeywordQuery), global::Telbezo.Data.Cqrs.Standards.FindStandardTasksForKeywordQuery.Parser, new[]{ "Keywords" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Standards.FindStandardTaskTitlesQuery), global::Telbezo.Data.Cqrs.Standards.FindStandardTaskTitlesQuery.Parser, new[]{ "Ids" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Standards.FindStandardTitlesQuery), global::Telbezo.Data.Cqrs.Standards.FindStandardTitlesQuery.Parser, new[]{ "Ids" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Standards.FindStdReason), global::Telbezo.Data.Cqrs.Standards.FindStdReason.Parser, new[]{ "Ids" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Standards.FindStdTasks), global::Telbezo.Data.Cqrs.Standards.FindStdTasks.Parser, new[]{ "Ids" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Standards.FindStdTaskByKeyword), global::Telbezo.Data.Cqrs.Standards.FindStdTaskByKeyword.Parser, new[]{ "Keyword" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Standards.SetStdReasonRanking), global::Telbezo.Data.Cqrs.Standards.SetStdReasonRanking.Parser, new[]{ "Keyword", "Rank" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Standards.SetStdTaskRanking), global::Telbezo.Data.Cqrs.Standards.SetStdTaskRanking.Parser, new[]{ "Keyword", "Rank" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Standards.SetStdTaskLabels), global::Telbezo.Data.Cqrs.Standards.SetStdTaskLabels.Parser, new[]{ "Keyword", "Label" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Standards.SetStdTaskNotes), global::Telbezo.Data.Cqrs.Standards.SetStdTaskNotes.Parser, new[]{ "Keyword", "Notes" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Standards.FindStdTaskNotes), global::Telbezo.Data.Cqrs.Standards.FindStdTaskNotes.Parser, new[]{ "Id" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Standards.SetStdReason), global::Telbezo.Data.Cqrs.Standards.SetStdReason.Parser, new[]{ "Reason" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Standards.SetStdTasks), global::Telbezo.Data.Cqrs.Standards.SetStdTasks.Parser, new[]{ "DefinitionId", "Tasks" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Standards.StdReasonLabelsQuery), global::Telbezo.Data.Cqrs.Standards.StdReasonLabelsQuery.Parser, new[]{ "Ids", "LabelName" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
