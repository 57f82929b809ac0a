/*
 * Builds, once, the protobuf file descriptor that the three read-confirmation message types use
 * for reflection, JSON formatting and their Descriptor properties. The static constructor decodes
 * the embedded base64 descriptor data and links it with DataReflection.Descriptor as its single
 * dependency. The GeneratedClrTypeInfo list binds each message to its C# type, parser and property
 * names in the order query, result, command. Each message's Descriptor property reads MessageTypes
 * at a fixed index, so that order must stay in step with the descriptor data.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pbr = global::Google.Protobuf.Reflection;
namespace Telbezo.Data.Cqrs.ReadConfirmation {

public static class ReadconfirmationReflection {

  #region Descriptor
  public static pbr::FileDescriptor Descriptor {
    get { return descriptor; }
  }
  private static pbr::FileDescriptor descriptor;
  /// <summary>
  /// Runs once, before Descriptor is first read; any message's Descriptor access triggers it, so
  /// the field is set before use.
  /// </summary>
  static ReadconfirmationReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
          "CixDUVJTL1JlYWRDb25maXJtYXRpb24vcmVhZGNvbmZpcm1hdGlvbi5wcm90",
          "bxIjVHJhbnNkb2suRGF0YS5DcXJzLlJlYWRDb25maXJtYXRpb24aD2RhdGEv",
          "ZGF0YS5wcm90byJgChlHZXRSZWFkQ29uZmlybWF0aW9uc1F1ZXJ5EiwKEHN1",
          "YmplY3RfdGV4dF9pZHMYASADKAsyEi5UcmFuc2Rvay5EYXRhLlVpZBIVCg1j",
          "aGVja19pc19taW5lGAIgASgIIqUBChpHZXRSZWFkQ29uZmlybWF0aW9uc1Jl",
          "c3VsdBIrCg9zdWJqZWN0X3RleHRfaWQYASABKAsyEi5UcmFuc2Rvay5EYXRh",
          "LlVpZBIKCgJuchgCIAEoBRImCgpzdWJqZWN0X2lkGAMgASgLMhIuVHJhbnNk",
          "b2suRGF0YS5VaWQSJgoEZGF0ZRgEIAEoCzIYLlRyYW5zZG9rLkRhdGEuTG9j",
          "YWxEYXRlIksKG1NldFJlYWRDb25maXJtYXRpb25zQ29tbWFuZBIsChBzdWJq",
          "ZWN0X3RleHRfaWRzGAEgAygLMhIuVHJhbnNkb2suRGF0YS5VaWRCJqoCI1Ry",
          "YW5zZG9rLkRhdGEuQ3Fycy5SZWFkQ29uZmlybWF0aW9uYgZwcm90bzM="));
      // The property name arrays must match the field order in the descriptor data: for the result
      // type, SubjectTextId, Nr, SubjectId, Date for fields 1 to 4.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Telbezo.Data.DataReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.ReadConfirmation.GetReadConfirmationsQuery), global::Telbezo.Data.Cqrs.ReadConfirmation.GetReadConfirmationsQuery.Parser, new[]{ "SubjectTextIds", "CheckIsMine" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.ReadConfirmation.GetReadConfirmationsResult), global::Telbezo.Data.Cqrs.ReadConfirmation.GetReadConfirmationsResult.Parser, new[]{ "SubjectTextId", "Nr", "SubjectId", "Date" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.ReadConfirmation.SetReadConfirmationsCommand), global::Telbezo.Data.Cqrs.ReadConfirmation.SetReadConfirmationsCommand.Parser, new[]{ "SubjectTextIds" }, null, null, null, null)
          }));
  }
  #endregion

}
}
#endregion Designer generated code
