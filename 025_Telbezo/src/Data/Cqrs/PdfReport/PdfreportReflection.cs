#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Telbezo.Data.Cqrs.PdfReport {

  /// <summary>Holder for reflection information generated from cqrs/pdfreport/pdfreport.proto</summary>
  public static class PdfreportReflection {

    #region Descriptor
    /// <summary>
    /// Backing field for Descriptor, assigned only by the static constructor. If FromGeneratedCode
    /// or the Base64 decoding throws there, the runtime marks the class as failed. Every later
    /// access to any static member then throws TypeInitializationException instead of returning
    /// null.
    /// </summary>
    private static pbr::FileDescriptor descriptor;
    /// <summary>
    /// Read-only entry point to the file descriptor, with no setter, so the object built in the
    /// static constructor is the only value it can return. Messages, fields and oneofs are reached
    /// by walking this descriptor rather than by building new ones.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the field without locking. The runtime runs the static constructor exactly once,
      // even under concurrent first access, and finishes it before this getter can execute, so no
      // extra synchronization is needed here.
      get { return descriptor; }
    }

    /// <summary>
    /// Static constructor that does all the work in a fixed order: decode the bytes, gather the
    /// dependency descriptors, then build and store this file's descriptor. Reading each
    /// dependency's Descriptor property in the array below triggers that class's own static
    /// constructor. Those dependencies are therefore fully built before FromGeneratedCode needs to
    /// resolve the types they define.
    /// </summary>
    static PdfreportReflection() {
      // The Base64 text is split into many literal chunks and joined with string.Concat, and the
      // concatenated whole must be valid Base64. Any hand edit that breaks the alphabet or the
      // padding makes FromBase64String throw FormatException. The resulting bytes are a serialized
      // FileDescriptorProto, and the descriptor table in the next statement must stay consistent
      // with them.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
          "Ch5DUVJTL1BkZlJlcG9ydC9wZGZyZXBvcnQucHJvdG8SHFRyYW5zZG9rLkRh",
          "dGEuQ3Fycy5QZGZSZXBvcnQaD2RhdGEvZGF0YS5wcm90bxomY3Fycy9zdWJq",
          "ZWN0c3F1ZXJ5L3N1YmplY3RzcXVlcnkucHJvdG8aGGNxcnMvcm5vdGVzL3Ju",
          "b3Rlcy5wcm90bxoSY3Fycy9rcHYva3B2LnByb3RvGh5jcXJzL2x2cmVwb3J0",
          "cy9sdnJlcG9ydHMucHJvdG8aGWdvb2dsZS9wcm90b2J1Zi9hbnkucHJvdG8i",
          "TAoSQ2xpZW50TGlzdFBkZlF1ZXJ5Eg0KBXRpdGxlGAEgASgJEicKC3N1Ympl",
          "Y3RfaWRzGAIgAygLMhIuVHJhbnNkb2suRGF0YS5VaWQifQoVSGF1c2FyenRs",
          "aXN0ZVBkZlF1ZXJ5EkMKBXF1ZXJ5GAEgASgLMjQuVHJhbnNkb2suRGF0YS5D",
          "cXJzLlN1YmplY3RzUXVlcnkuSGF1c2FyenRsaXN0ZVF1ZXJ5Eg0KBWRlbnNl",
          "GAIgASgIEhAKCHdpdGhfc3NuGAMgASgIItECCg5STm90ZXNQZGZRdWVyeRJQ",
          "ChNxdWVyeV9ieV9zdWJqZWN0X2lkGAEgASgLMjEuVHJhbnNkb2suRGF0YS5D",
          "cXJzLlJOb3Rlcy5STm90ZXNCeVN1YmplY3RJZFF1ZXJ5SAASRAoLcXVlcnlf",
          "YnlfaWQYAiABKAsyLS5UcmFuc2Rvay5EYXRhLkNxcnMuUGRmUmVwb3J0LlJO",
          "b3Rlc0J5SWRRdWVyeUgAElQKEXNhbWVfb2JqZWN0X2lkX2FzGAMgASgLMjcu",
          "VHJhbnNkb2suRGF0YS5DcXJzLlBkZlJlcG9ydC5STm90ZXNCeVNhbWVPYmpl",
          "Y3RJZFF1ZXJ5SAASSAoJb2JqZWN0X2lkGAQgASgLMjMuVHJhbnNkb2suRGF0",
          "YS5DcXJzLlBkZlJlcG9ydC5STm90ZXNCeU9iamVjdElkUXVlcnlIAEIHCgVx",
          "dWVyeSIyCg9STm90ZXNCeUlkUXVlcnkSHwoDaWRzGAEgAygLMhIuVHJhbnNk",
          "b2suRGF0YS5VaWQiSAoZUk5vdGVzQnlTYW1lT2JqZWN0SWRRdWVyeRIrCg9z",
          "dWJqZWN0X3RleHRfaWQYASABKAsyEi5UcmFuc2Rvay5EYXRhLlVpZCJSChVS",
          "Tm90ZXNCeU9iamVjdElkUXVlcnkSJgoKc3ViamVjdF9pZBgBIAEoCzISLlRy",
          "YW5zZG9rLkRhdGEuVWlkEhEKCW9iamVjdF9pZBgCIAEoCSLTAgoSQ2xpZW50",
          "RGF0YVBkZlF1ZXJ5EicKC3N1YmplY3RfaWRzGAEgAygLMhIuVHJhbnNkb2su",
          "RGF0YS5VaWQSGAoQYWRtaW5fbWFzdGVyZGF0YRgCIAEoCBIXCg9jYXJlX21h",
          "c3RlcmRhdGEYAyABKAgSEAoIYWJzZW5jZXMYBCABKAgSEgoKY2FyZV90YXNr",
          "cxgFIAEoCBIRCgljYXJlX3BsYW4YBiABKAgSHAoUY2FyZV9qb3VybmFsX2Vu",
          "dHJpZXMYByABKAgSFAoMY2FyZV9yZXBvcnRzGAggASgIEiYKBGZyb20YCSAB",
          "KAsyGC5UcmFuc2Rvay5EYXRhLkxvY2FsRGF0ZRIkCgJ0bxgKIAEoCzIYLlRy",
          "YW5zZG9rLkRhdGEuTG9jYWxEYXRlEiYKBGRhdGUYCyABKAsyGC5UcmFuc2Rv",
          "ay5EYXRhLkxvY2FsRGF0ZSLXAgoSQ2xpZW50RG9zc2llclF1ZXJ5EicKC3N1",
          "YmplY3RfaWRzGAIgAygLMhIuVHJhbnNkb2suRGF0YS5VaWQSVgoUcGlubmVk",
          "X3JlcG9ydHNfcXVlcnkYAyABKAsyNi5UcmFuc2Rvay5EYXRhLkNxcnMuUGRm",
          "UmVwb3J0LkNsaWVudERvc3NpZXJQaW5uZWRRdWVyeUgAElgKFWxhYmVsZWRf",
          "cmVwb3J0c19xdWVyeRgEIAEoCzI3LlRyYW5zZG9rLkRhdGEuQ3Fycy5QZGZS",
          "ZXBvcnQuQ2xpZW50RG9zc2llckxhYmVsZWRRdWVyeUgAEl0KGGRhdGVfcmFu",
          "Z2VfcmVwb3J0c19xdWVyeRgFIAEoCzI5LlRyYW5zZG9rLkRhdGEuQ3Fycy5Q",
          "ZGZSZXBvcnQuQ2xpZW50RG9zc2llckRhdGVSYW5nZVF1ZXJ5SABCBwoFcXVl",
          "cnkiGgoYQ2xpZW50RG9zc2llclBpbm5lZFF1ZXJ5IisKGUNsaWVudERvc3Np",
          "ZXJMYWJlbGVkUXVlcnkSDgoGbGFiZWxzGAEgASgJIp8BChtDbGllbnREb3Nz",
          "aWVyRGF0ZVJhbmdlUXVlcnkSHAoUY2FyZV9qb3VybmFsX2VudHJpZXMYASAB",
          "KAgSFAoMY2FyZV9yZXBvcnRzGAIgASgIEiYKBGZyb20YAyABKAsyGC5UcmFu",
          "c2Rvay5EYXRhLkxvY2FsRGF0ZRIkCgJ0bxgEIAEoCzIYLlRyYW5zZG9rLkRh",
          "dGEuTG9jYWxEYXRlImAKFVN1YmplY3RUb2tlbnNQZGZRdWVyeRJHCgVxdWVy",
          "eRgBIAEoCzI4LlRyYW5zZG9rLkRhdGEuQ3Fycy5TdWJqZWN0c1F1ZXJ5Lkpv",
          "dXJuYWxFbnRyeVRva2VuUXVlcnkivQEKE0VuZ2FnZW1lbnRzUGRmUXVlcnkS",
          "JwoJY2xpZW50X2lkGAEgASgLMhIuVHJhbnNkb2suRGF0YS5VaWRIABIpCgtl",
          "bXBsb3llZV9pZBgCIAEoCzISLlRyYW5zZG9rLkRhdGEuVWlkSAASJgoEZnJv",
          "bRgDIAEoCzIYLlRyYW5zZG9rLkRhdGEuTG9jYWxEYXRlEiQKAnRvGAQgASgL",
          "MhguVHJhbnNkb2suRGF0YS5Mb2NhbERhdGVCBAoCaWQiWgoVQ29udHJpYnV0",
          "aW9uc1BkZlF1ZXJ5EkEKBXF1ZXJ5GAEgASgLMjIuVHJhbnNkb2suRGF0YS5D",
          "cXJzLktwdi5DYWxjdWxhdGVDb250cmlidXRpb25RdWVyeSLqAQoQTHZQZGZS",
          "ZXBvcnRRdWVyeRI6CgVxdWVyeRgBIAEoCzIrLlRyYW5zZG9rLkRhdGEuQ3Fy",
          "cy5MdlJlcG9ydHMuTHZSZXBvcnRRdWVyeRJACghzZXR0aW5ncxgCIAEoCzIu",
          "LlRyYW5zZG9rLkRhdGEuQ3Fycy5MdlJlcG9ydHMuTHZSZXBvcnRTZXR0aW5n",
          "cxIqCg5qdXN0X2NsaWVudF9pZBgDIAEoCzISLlRyYW5zZG9rLkRhdGEuVWlk",
          "EiwKEGp1c3RfZW1wbG95ZWVfaWQYBCABKAsyEi5UcmFuc2Rvay5EYXRhLlVp",
          "ZCK5AgoaRGF0YUVudHJ5UGRmUmVwb3J0U2V0dGluZ3MSEgoKZ3JvdXBfd2Vl",
          "axgBIAEoCBIRCglncm91cF9kYXkYAiABKAgSDwoHZGV0YWlscxgDIAEoCBIa",
          "ChJkZXRhaWxzX3dpdGhfbmFtZXMYBCABKAgSFgoOZW1wbG95ZWVfZmlyc3QY",
          "BSABKAgSGwoTc2hvd19jbGllbnRfYWRkcmVzcxgGIAEoCBIYChBzaG93X2Ns",
          "aWVudF9jaXR5GAcgASgIEhgKEGp1c3RfY2xpZW50X2NpdHkYCCABKAgSEgoK",
          "Z3JvdXBfY29kZRgJIAEoCBIaChJmaWx0ZXJfY2xpZW50X2NpdHkYCiABKAkS",
          "FgoOc2hvd19jbGllbnRfY2EYCyABKAgSFgoOanVzdF9jbGllbnRfY2EYDCAB",
          "KAgiqAEKF0RhdGFFbnRyeVBkZlJlcG9ydFF1ZXJ5EkoKCHNldHRpbmdzGAEg",
          "ASgLMjguVHJhbnNkb2suRGF0YS5DcXJzLlBkZlJlcG9ydC5EYXRhRW50cnlQ",
          "ZGZSZXBvcnRTZXR0aW5ncxJBCgVxdWVyeRgCIAEoCzIyLlRyYW5zZG9rLkRh",
          "dGEuQ3Fycy5MdlJlcG9ydHMuRGF0YUVudHJ5UmVwb3J0UXVlcnki9AYKElJl",
          "cG9ydFByZXBhcmVRdWVyeRJOChJDbGllbnRMaXN0UGRmUXVlcnkYASABKAsy",
          "MC5UcmFuc2Rvay5EYXRhLkNxcnMuUGRmUmVwb3J0LkNsaWVudExpc3RQZGZR",
          "dWVyeUgAElQKFUhhdXNhcnp0bGlzdGVQZGZRdWVyeRgCIAEoCzIzLlRyYW5z",
          "ZG9rLkRhdGEuQ3Fycy5QZGZSZXBvcnQuSGF1c2FyenRsaXN0ZVBkZlF1ZXJ5",
          "SAASRgoOUk5vdGVzUGRmUXVlcnkYAyABKAsyLC5UcmFuc2Rvay5EYXRhLkNx",
          "cnMuUGRmUmVwb3J0LlJOb3Rlc1BkZlF1ZXJ5SAASTgoSQ2xpZW50RGF0YVBk",
          "ZlF1ZXJ5GAQgASgLMjAuVHJhbnNkb2suRGF0YS5DcXJzLlBkZlJlcG9ydC5D",
          "bGllbnREYXRhUGRmUXVlcnlIABJOChJDbGllbnREb3NzaWVyUXVlcnkYBSAB",
          "KAsyMC5UcmFuc2Rvay5EYXRhLkNxcnMuUGRmUmVwb3J0LkNsaWVudERvc3Np",
          "ZXJRdWVyeUgAElQKFVN1YmplY3RUb2tlbnNQZGZRdWVyeRgGIAEoCzIzLlRy",
          "YW5zZG9rLkRhdGEuQ3Fycy5QZGZSZXBvcnQuU3ViamVjdFRva2Vuc1BkZlF1",
          "ZXJ5SAASUAoTRW5nYWdlbWVudHNQZGZRdWVyeRgHIAEoCzIxLlRyYW5zZG9r",
          "LkRhdGEuQ3Fycy5QZGZSZXBvcnQuRW5nYWdlbWVudHNQZGZRdWVyeUgAElQK",
          "FUNvbnRyaWJ1dGlvbnNQZGZRdWVyeRgIIAEoCzIzLlRyYW5zZG9rLkRhdGEu",
          "Q3Fycy5QZGZSZXBvcnQuQ29udHJpYnV0aW9uc1BkZlF1ZXJ5SAASSgoQTHZQ",
          "ZGZSZXBvcnRRdWVyeRgJIAEoCzIuLlRyYW5zZG9rLkRhdGEuQ3Fycy5QZGZS",
          "ZXBvcnQuTHZQZGZSZXBvcnRRdWVyeUgAElgKF0RhdGFFbnRyeVBkZlJlcG9y",
          "dFF1ZXJ5GAogASgLMjUuVHJhbnNkb2suRGF0YS5DcXJzLlBkZlJlcG9ydC5E",
          "YXRhRW50cnlQZGZSZXBvcnRRdWVyeUgAEiMKA2FueRgLIAEoCzIULmdvb2ds",
          "ZS5wcm90b2J1Zi5BbnlIAEIHCgVxdWVyeSKNAQoRUmVwb3J0UXVlcnlSZXN1",
          "bHQSEAoGcGRmX2lkGAEgASgJSAASDQoDcGRmGAIgASgMSAASHgoUaGFzX3N1",
          "YmplY3RfdGV4dF9pZHMYAyABKAhIABIsChBzdWJqZWN0X3RleHRfaWRzGAQg",
          "AygLMhIuVHJhbnNkb2suRGF0YS5VaWRCCQoHY29udGVudCIcCg5QZGZSZXBv",
          "cnRRdWVyeRIKCgJpZBgBIAEoCSKlAQoaR3JvdXBNZW1iZXJzUGRmUmVwb3J0",
          "UXVlcnkSJAoIZ3JvdXBfaWQYASABKAsyEi5UcmFuc2Rvay5EYXRhLlVpZBIl",
          "CglicmFuY2hfaWQYAiABKAsyEi5UcmFuc2Rvay5EYXRhLlVpZBI6ChFzdWJq",
          "ZWN0X2F0dHJpYnV0ZRgDIAEoDjIfLlRyYW5zZG9rLkRhdGEuU3ViamVjdEF0",
          "dHJpYnV0ZSKEAQofR3JvdXBzV2l0aE1lbWJlcnNQZGZSZXBvcnRRdWVyeRIl",
          "CglicmFuY2hfaWQYASABKAsyEi5UcmFuc2Rvay5EYXRhLlVpZBI6ChFzdWJq",
          "ZWN0X2F0dHJpYnV0ZRgCIAEoDjIfLlRyYW5zZG9rLkRhdGEuU3ViamVjdEF0",
          "dHJpYnV0ZUIfqgIcVHJhbnNkb2suRGF0YS5DcXJzLlBkZlJlcG9ydGIGcHJv",
          "dG8z"));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Telbezo.Data.DataReflection.Descriptor, global::Telbezo.Data.Cqrs.SubjectsQuery.SubjectsqueryReflection.Descriptor, global::Telbezo.Data.Cqrs.RNotes.RnotesReflection.Descriptor, global::Telbezo.Data.Cqrs.Kpv.KpvReflection.Descriptor, global::Telbezo.Data.Cqrs.LvReports.LvreportsReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.AnyReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.PdfReport.ClientListPdfQuery), global::Telbezo.Data.Cqrs.PdfReport.ClientListPdfQuery.Parser, new[]{ "Title", "SubjectIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.PdfReport.HausarztlistePdfQuery), global::Telbezo.Data.Cqrs.PdfReport.HausarztlistePdfQuery.Parser, new[]{ "Query", "Dense", "WithSsn" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.PdfReport.RNotesPdfQuery), global::Telbezo.Data.Cqrs.PdfReport.RNotesPdfQuery.Parser, new[]{ "QueryBySubjectId", "QueryById", "SameObjectIdAs", "ObjectId" }, new[]{ "Query" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.PdfReport.RNotesByIdQuery), global::Telbezo.Data.Cqrs.PdfReport.RNotesByIdQuery.Parser, new[]{ "Ids" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.PdfReport.RNotesBySameObjectIdQuery), global::Telbezo.Data.Cqrs.PdfReport.RNotesBySameObjectIdQuery.Parser, new[]{ "SubjectTextId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.PdfReport.RNotesByObjectIdQuery), global::Telbezo.Data.Cqrs.PdfReport.RNotesByObjectIdQuery.Parser, new[]{ "SubjectId", "ObjectId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.PdfReport.ClientDataPdfQuery), global::Telbezo.Data.Cqrs.PdfReport.ClientDataPdfQuery.Parser, new[]{ "SubjectIds", "AdminMasterdata", "CareMasterdata", "Absences", "CareTasks", "CarePlan", "CareJournalEntries", "CareReports", "From", "To", "Date" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.PdfReport.ClientDossierQuery), global::Telbezo.Data.Cqrs.PdfReport.ClientDossierQuery.Parser, new[]{ "SubjectIds", "PinnedReportsQuery", "LabeledReportsQuery", "DateRangeReportsQuery" }, new[]{ "Query" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.PdfReport.ClientDossierPinnedQuery), global::Telbezo.Data.Cqrs.PdfReport.ClientDossierPinnedQuery.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.PdfReport.ClientDossierLabeledQuery), global::Telbezo.Data.Cqrs.PdfReport.ClientDossierLabeledQuery.Parser, new[]{ "Labels" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.PdfReport.ClientDossierDateRangeQuery), global::Telbezo.Data.Cqrs.PdfReport.ClientDossierDateRangeQuery.Parser, new[]{ "CareJournalEntries", "CareReports", "From", "To" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.PdfReport.SubjectTokensPdfQuery), global::Telbezo.Data.Cqrs.PdfReport.SubjectTokensPdfQuery.Parser, new[]{ "Query" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.PdfReport.EngagementsPdfQuery), global::Telbezo.Data.Cqrs.PdfReport.EngagementsPdfQuery.Parser, new[]{ "ClientId", "EmployeeId", "From", "To" }, new[]{ "Id" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.PdfReport.ContributionsPdfQuery), global::Telbezo.Data.Cqrs.PdfReport.ContributionsPdfQuery.Parser, new[]{ "Query" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.PdfReport.LvPdfReportQuery), global::Telbezo.Data.Cqrs.PdfReport.LvPdfReportQuery.Parser, new[]{ "Query", "Settings", "JustClientId", "JustEmployeeId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.PdfReport.DataEntryPdfReportSettings), global::Telbezo.Data.Cqrs.PdfReport.DataEntryPdfReportSettings.Parser, new[]{ "GroupWeek", "GroupDay", "Details", "DetailsWithNames", "EmployeeFirst", "ShowClientAddress", "ShowClientCity", "JustClientCity", "GroupCode", "FilterClientCity", "ShowClientCa", "JustClientCa" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.PdfReport.DataEntryPdfReportQuery), global::Telbezo.Data.Cqrs.PdfReport.DataEntryPdfReportQuery.Parser, new[]{ "Settings", "Query" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.PdfReport.ReportPrepareQuery), global::Telbezo.Data.Cqrs.PdfReport.ReportPrepareQuery.Parser, new[]{ "ClientListPdfQuery", "HausarztlistePdfQuery", "RNotesPdfQuery", "ClientDataPdfQuery", "ClientDossierQuery", "SubjectTokensPdfQuery", "EngagementsPdfQuery", "ContributionsPdfQuery", "LvPdfReportQuery", "DataEntryPdfReportQuery", "Any" }, new[]{ "Query" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.PdfReport.ReportQueryResult), global::Telbezo.Data.Cqrs.PdfReport.ReportQueryResult.Parser, new[]{ "PdfId", "Pdf", "HasSubjectTextIds", "SubjectTextIds" }, new[]{ "Content" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.PdfReport.PdfReportQuery), global::Telbezo.Data.Cqrs.PdfReport.PdfReportQuery.Parser, new[]{ "Id" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.PdfReport.GroupMembersPdfReportQuery), global::Telbezo.Data.Cqrs.PdfReport.GroupMembersPdfReportQuery.Parser, new[]{ "GroupId", "BranchId", "SubjectAttribute" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.PdfReport.GroupsWithMembersPdfReportQuery), global::Telbezo.Data.Cqrs.PdfReport.GroupsWithMembersPdfReportQuery.Parser, new[]{ "BranchId", "SubjectAttribute" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
