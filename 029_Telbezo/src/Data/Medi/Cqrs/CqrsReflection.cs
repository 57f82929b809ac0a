#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Telbezo.Data.Medi.Cqrs {

/// <summary>Holder for reflection information generated from Data/Cqrs.proto</summary>
public static class CqrsReflection {

  #region Descriptor
  /// <summary>File descriptor for Data/Cqrs.proto</summary>
  public static pbr::FileDescriptor Descriptor {
    // The static constructor has already run by the time this getter executes, so the result is
    // the fully built descriptor. If building failed, the call throws a
    // TypeInitializationException instead of returning null.
    get { return descriptor; }
  }
  /// <summary>
  /// This field is written exactly once, inside the static constructor, and never reassigned
  /// afterwards. All readers share the same instance.
  /// </summary>
  private static pbr::FileDescriptor descriptor;

  /// <summary>
  /// The CLR runs this constructor once per AppDomain, under its type-initialization lock, before
  /// the first access to Descriptor. Concurrent first callers therefore block until construction
  /// finishes rather than seeing a partial descriptor.
  /// </summary>
  static CqrsReflection() {
    // The serialized descriptor bytes are stored as Base64 text split into short string literals;
    // string.Concat joins them before decoding. The joined text must stay byte-for-byte intact: a
    // changed, dropped or reordered chunk either makes FromBase64String throw a FormatException or
    // yields bytes the descriptor parser rejects, and either failure surfaces as a
    // TypeInitializationException.
    byte[] descriptorData = global::System.Convert.FromBase64String(
        string.Concat(
      "Cg9EYXRhL0NxcnMucHJvdG8SF1RyYW5zZG9rLkRhdGEuTWVkaS5DcXJzGh9n",
      "b29nbGUvcHJvdG9idWYvdGltZXN0YW1wLnByb3RvGg9EYXRhL2RhdGEucHJv",
      "dG8aD0RhdGEvbWVkaS5wcm90byI5Cg5Bcnp0TmFtZW5RdWVyeRInCgtzdWJq",
      "ZWN0X2lkcxgCIAMoCzISLlRyYW5zZG9rLkRhdGEuVWlkIp0BCglNZWRpUXVl",
      "cnkSEwoLdXNlX2hvc3RfaWQYASABKAgSJwoLc3ViamVjdF9pZHMYAiADKAsy",
      "Ei5UcmFuc2Rvay5EYXRhLlVpZBIQCghvcmRlcl9pZBgDIAEoBRIPCgdzdGF0",
      "aW9uGAQgASgJEgwKBGFyenQYBSABKAkSEQoJbWVkaV9uYW1lGAYgASgJEg4K",
      "BmtsaWVudBgHIAEoCSKIAQoPTWVkaVF1ZXJ5UmVzdWx0EhUKDWVycm9yX21l",
      "c3NhZ2UYASABKAkSOgoLbWVkaWNhdGlvbnMYAiADKAsyJS5UcmFuc2Rvay5E",
      "YXRhLk1lZGkuU3ViamVjdE1lZGljYXRpb24SIgoFbmFtZXMYAyADKAsyEy5U",
      "cmFuc2Rvay5EYXRhLk5hbWUiDwoNU3RhdGlvbnNRdWVyeSI+ChNTdGF0aW9u",
      "c1F1ZXJ5UmVzdWx0EhUKDWVycm9yX21lc3NhZ2UYASABKAkSEAoIc3RhdGlv",
      "bnMYAiADKAkinAEKEE5hbWVzUXVlcnlSZXN1bHQSFQoNZXJyb3JfbWVzc2Fn",
      "ZRgBIAEoCRJDCgVuYW1lcxgCIAMoCzI0LlRyYW5zZG9rLkRhdGEuTWVkaS5D",
      "cXJzLk5hbWVzUXVlcnlSZXN1bHQuTmFtZXNFbnRyeRosCgpOYW1lc0VudHJ5",
      "EgsKA2tleRgBIAEoCRINCgV2YWx1ZRgCIAEoCToCOAEiEQoPTWVkaU9yZGVy",
      "c1F1ZXJ5Iv0BChBNZWRpT3JkZXJTdW1tYXJ5EhAKCG9yZGVyX2lkGAEgASgF",
      "EigKBGRhdGUYAiABKAsyGi5nb29nbGUucHJvdG9idWYuVGltZXN0YW1wEhQK",
      "DHBmbGVnZXJfaW5mbxgDIAEoCRIRCglhcnp0X2luZm8YBCABKAkSEQoJbWVk",
      "aV9pbmZvGAUgASgJEioKBnNlbnRBdBgGIAEoCzIaLmdvb2dsZS5wcm90b2J1",
      "Zi5UaW1lc3RhbXASLgoKY2hlY2tlZF9hdBgHIAEoCzIaLmdvb2dsZS5wcm90",
      "b2J1Zi5UaW1lc3RhbXASFQoNbWlzc2luZ19jb3VudBgIIAEoBSKuAgoOTWVk",
      "aU9yZGVyRW50cnkSEAoIb3JkZXJfaWQYASABKAUSEQoJbWVkaV9uYW1lGAUg",
      "ASgJEhEKCXNlbmlvcl9pZBgGIAEoBRITCgtzZW5pb3JfbmFtZRgHIAEoCRIS",
      "CgpzZW5pb3Jfc3NuGAggASgJEhwKFHNlbmlvcl9tZWRpa2FtZW50X2lkGAkg",
      "ASgFEhEKCWJlbWVya3VuZxgKIAEoCRIWCg5zZW5pb3Jfdm9ybmFtZRgLIAEo",
      "CRIXCg9zZW5pb3JfbmFjaG5hbWUYDCABKAkSNwoTc2VuaW9yX2dlYnVydHNk",
      "YXR1bRgNIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5UaW1lc3RhbXASEAoIYXNw",
      "X2NvZGUYDiABKAkSDgoGYW1vdW50GA8gASgJImgKFU1lZGlPcmRlcnNRdWVy",
      "eVJlc3VsdBIVCg1lcnJvcl9tZXNzYWdlGAEgASgJEjgKBWluZm9zGAIgAygL",
      "MikuVHJhbnNkb2suRGF0YS5NZWRpLkNxcnMuTWVkaU9yZGVyU3VtbWFyeSIc",
      "Cg5NZWRpT3JkZXJRdWVyeRIKCgJpZBgBIAEoBSKwAgoUTWVkaU9yZGVyUXVl",
      "cnlSZXN1bHQSFQoNZXJyb3JfbWVzc2FnZRgBIAEoCRI2CgVpbmZvcxgCIAMo",
      "CzInLlRyYW5zZG9rLkRhdGEuTWVkaS5DcXJzLk1lZGlPcmRlckVudHJ5EhEK",
      "CWFyenRfbmFtZRgDIAEoCRIoCgRkYXRlGAQgASgLMhouZ29vZ2xlLnByb3Rv",
      "YnVmLlRpbWVzdGFtcBIUCgxwZmxlZ2VyX25hbWUYBSABKAkSEAoIYXJ6dF9v",
      "aWQYBiABKAkSKwoHc2VudF9hdBgHIAEoCzIaLmdvb2dsZS5wcm90b2J1Zi5U",
      "aW1lc3RhbXASNwoGY2hlY2tzGAggAygLMicuVHJhbnNkb2suRGF0YS5NZWRp",
      "LkNxcnMuTWVkaU9yZGVyQ2hlY2sicgoRU2V0QXNwQ29kZUNvbW1hbmQSJgoK",
      "c3ViamVjdF9pZBgBIAEoCzISLlRyYW5zZG9rLkRhdGEuVWlkEiMKG3N1Ympl",
      "Y3RfbWVkaWNhdGlvbl9lbnRyeV9pZBgCIAEoBRIQCghhc3BfY29kZRgDIAEo",
      "CSIXChVTZXRBc3BDb2RlQXV0b0NvbW1hbmQidQoVU2V0Qmxpc3Rlckxpc3RD",
      "b21tYW5kEiYKCnN1YmplY3RfaWQYASABKAsyEi5UcmFuc2Rvay5EYXRhLlVp",
      "ZBIjChtzdWJqZWN0X21lZGljYXRpb25fZW50cnlfaWQYAiABKAUSDwoHYmxp",
      "c3RlchgDIAEoCCI6Cg1Db21tYW5kUmVzdWx0EhUKDWVycm9yX21lc3NhZ2UY",
      "ASABKAkSEgoKaXNfc3VjY2VzcxgCIAEoCCLVAQoQUmVxdWlzaXRpb25FbnRy",
      "eRIKCgJJZBgBIAEoBRIRCgltZWRpX25hbWUYAiABKAkSFAoMcGZsZWdlcl9u",
      "YW1lGAMgASgJEigKBGRhdGUYBCABKAsyGi5nb29nbGUucHJvdG9idWYuVGlt",
      "ZXN0YW1wEgwKBG5vdGUYBSABKAkSHAoUc2VuaW9yX21lZGlrYW1lbnRfaWQY",
      "BiABKAUSEQoJc2VuaW9yX2lkGAcgASgFEhMKC3Nlbmlvcl9uYW1lGAggASgJ",
      "Eg4KBmFtb3VudBgJIAEoCSITChFSZXF1aXNpdGlvbnNRdWVyeSJsChJSZXF1",
      "aXNpdGlvbnNSZXN1bHQSFQoNZXJyb3JfbWVzc2FnZRgBIAEoCRI/CgxyZXF1",
      "aXNpdGlvbnMYAiADKAsyKS5UcmFuc2Rvay5EYXRhLk1lZGkuQ3Fycy5SZXF1",
      "aXNpdGlvbkVudHJ5IjAKEFJlcXVpc2l0aW9uUXVlcnkSHAoUc2VuaW9yX21l",
      "ZGlrYW1lbnRfaWQYASABKAUiNQoVQWRkUmVxdWlzaXRpb25Db21tYW5kEhwK",
      "FHNlbmlvcl9tZWRpa2FtZW50X2lkGAEgASgFIl4KGEFwcGx5UmVxdWlzaXRp",
      "b25zQ29tbWFuZBIQCghvcmRlcl9pZBgBIAEoBRIPCgdzdGF0aW9uGAIgASgJ",
      "EgwKBGFyenQYAyABKAkSEQoJbWVkaV9uYW1lGAQgASgJImoKEVJlcXVpc2l0",
      "aW9uUmVzdWx0EhUKDWVycm9yX21lc3NhZ2UYASABKAkSPgoLcmVxdWlzaXRp",
      "b24YAiABKAsyKS5UcmFuc2Rvay5EYXRhLk1lZGkuQ3Fycy5SZXF1aXNpdGlv",
      "bkVudHJ5Ij8KEE1lZGlJZHNBcnp0UXVlcnkSFQoNZG9jX2ZpcnN0bmFtZRgB",
      "IAEoCRIUCgxkb2NfbGFzdG5hbWUYAiABKAkiSQoRTWVkaUlkc0FyenRSZXN1",
      "bHQSFQoNZXJyb3JfbWVzc2FnZRgBIAEoCRIdChVzZW5pb3JfbWVkaWthbWVu",
      "dF9pZHMYAiADKAUiQwoVTWVkaU9yZGVyQ2hlY2tNaXNzaW5nEhwKFHNlbmlv",
      "cl9tZWRpa2FtZW50X2lkGAEgASgFEgwKBG5vdGUYAiABKAkikQEKDk1lZGlP",
      "cmRlckNoZWNrEigKBGRhdGUYASABKAsyGi5nb29nbGUucHJvdG9idWYuVGlt",
      "ZXN0YW1wEhQKDHBmbGVnZXJfbmFtZRgCIAEoCRI/CgdtaXNzaW5nGAMgAygL",
      "Mi4uVHJhbnNkb2suRGF0YS5NZWRpLkNxcnMuTWVkaU9yZGVyQ2hlY2tNaXNz",
      "aW5nQhqqAhdUcmFuc2Rvay5EYXRhLk1lZGkuQ3Fyc2IGcHJvdG8z"));
    descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
        new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, global::Telbezo.Data.DataReflection.Descriptor, global::Telbezo.Data.Medi.MediReflection.Descriptor, },
        new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Medi.Cqrs.ArztNamenQuery), global::Telbezo.Data.Medi.Cqrs.ArztNamenQuery.Parser, new[]{ "SubjectIds" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Medi.Cqrs.MediQuery), global::Telbezo.Data.Medi.Cqrs.MediQuery.Parser, new[]{ "UseHostId", "SubjectIds", "OrderId", "Station", "Arzt", "MediName", "Klient" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Medi.Cqrs.MediQueryResult), global::Telbezo.Data.Medi.Cqrs.MediQueryResult.Parser, new[]{ "ErrorMessage", "Medications", "Names" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Medi.Cqrs.StationsQuery), global::Telbezo.Data.Medi.Cqrs.StationsQuery.Parser, null, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Medi.Cqrs.StationsQueryResult), global::Telbezo.Data.Medi.Cqrs.StationsQueryResult.Parser, new[]{ "ErrorMessage", "Stations" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Medi.Cqrs.NamesQueryResult), global::Telbezo.Data.Medi.Cqrs.NamesQueryResult.Parser, new[]{ "ErrorMessage", "Names" }, null, null, null, new pbr::GeneratedClrTypeInfo[] { null, }),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Medi.Cqrs.MediOrdersQuery), global::Telbezo.Data.Medi.Cqrs.MediOrdersQuery.Parser, null, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Medi.Cqrs.MediOrderSummary), global::Telbezo.Data.Medi.Cqrs.MediOrderSummary.Parser, new[]{ "OrderId", "Date", "PflegerInfo", "ArztInfo", "MediInfo", "SentAt", "CheckedAt", "MissingCount" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Medi.Cqrs.MediOrderEntry), global::Telbezo.Data.Medi.Cqrs.MediOrderEntry.Parser, new[]{ "OrderId", "MediName", "SeniorId", "SeniorName", "SeniorSsn", "SeniorMedikamentId", "Bemerkung", "SeniorVorname", "SeniorNachname", "SeniorGeburtsdatum", "AspCode", "Amount" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Medi.Cqrs.MediOrdersQueryResult), global::Telbezo.Data.Medi.Cqrs.MediOrdersQueryResult.Parser, new[]{ "ErrorMessage", "Infos" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Medi.Cqrs.MediOrderQuery), global::Telbezo.Data.Medi.Cqrs.MediOrderQuery.Parser, new[]{ "Id" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Medi.Cqrs.MediOrderQueryResult), global::Telbezo.Data.Medi.Cqrs.MediOrderQueryResult.Parser, new[]{ "ErrorMessage", "Infos", "ArztName", "Date", "PflegerName", "ArztOid", "SentAt", "Checks" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Medi.Cqrs.SetAspCodeCommand), global::Telbezo.Data.Medi.Cqrs.SetAspCodeCommand.Parser, new[]{ "SubjectId", "SubjectMedicationEntryId", "AspCode" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Medi.Cqrs.SetAspCodeAutoCommand), global::Telbezo.Data.Medi.Cqrs.SetAspCodeAutoCommand.Parser, null, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Medi.Cqrs.SetBlisterListCommand), global::Telbezo.Data.Medi.Cqrs.SetBlisterListCommand.Parser, new[]{ "SubjectId", "SubjectMedicationEntryId", "Blister" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Medi.Cqrs.CommandResult), global::Telbezo.Data.Medi.Cqrs.CommandResult.Parser, new[]{ "ErrorMessage", "IsSuccess" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Medi.Cqrs.RequisitionEntry), global::Telbezo.Data.Medi.Cqrs.RequisitionEntry.Parser, new[]{ "Id", "MediName", "PflegerName", "Date", "Note", "SeniorMedikamentId", "SeniorId", "SeniorName", "Amount" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Medi.Cqrs.RequisitionsQuery), global::Telbezo.Data.Medi.Cqrs.RequisitionsQuery.Parser, null, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Medi.Cqrs.RequisitionsResult), global::Telbezo.Data.Medi.Cqrs.RequisitionsResult.Parser, new[]{ "ErrorMessage", "Requisitions" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Medi.Cqrs.RequisitionQuery), global::Telbezo.Data.Medi.Cqrs.RequisitionQuery.Parser, new[]{ "SeniorMedikamentId" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Medi.Cqrs.AddRequisitionCommand), global::Telbezo.Data.Medi.Cqrs.AddRequisitionCommand.Parser, new[]{ "SeniorMedikamentId" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Medi.Cqrs.ApplyRequisitionsCommand), global::Telbezo.Data.Medi.Cqrs.ApplyRequisitionsCommand.Parser, new[]{ "OrderId", "Station", "Arzt", "MediName" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Medi.Cqrs.RequisitionResult), global::Telbezo.Data.Medi.Cqrs.RequisitionResult.Parser, new[]{ "ErrorMessage", "Requisition" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Medi.Cqrs.MediIdsArztQuery), global::Telbezo.Data.Medi.Cqrs.MediIdsArztQuery.Parser, new[]{ "DocFirstname", "DocLastname" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Medi.Cqrs.MediIdsArztResult), global::Telbezo.Data.Medi.Cqrs.MediIdsArztResult.Parser, new[]{ "ErrorMessage", "SeniorMedikamentIds" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Medi.Cqrs.MediOrderCheckMissing), global::Telbezo.Data.Medi.Cqrs.MediOrderCheckMissing.Parser, new[]{ "SeniorMedikamentId", "Note" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Medi.Cqrs.MediOrderCheck), global::Telbezo.Data.Medi.Cqrs.MediOrderCheck.Parser, new[]{ "Date", "PflegerName", "Missing" }, null, null, null, null)
        }));
  }
  #endregion
}

}

#endregion
