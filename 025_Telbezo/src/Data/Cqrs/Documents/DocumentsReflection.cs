#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Telbezo.Data.Cqrs.Documents {
  
  /// <summary>Holder for reflection information generated from Cqrs/Documents/Documents.proto</summary>
  public static partial class DocumentsReflection {

    #region Descriptor
    /// <summary>
    /// Written only by the static constructor and never reassigned afterwards. Because the CLR runs
    /// that constructor before any static member is used, code reading the Descriptor property
    /// never observes this field unset unless initialization failed.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The single public entry point to the descriptor. Reading it for the first time triggers the
    /// static constructor, so callers need no explicit setup call or ordering.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the shared instance rather than a copy, so every caller sees the same descriptor
      // object and the same message and enum descriptors.
      get { return descriptor; }
    }
    /// <summary>
    /// The runtime guarantees this runs at most once per application domain, even under concurrent
    /// first access. If it throws, for example on malformed descriptor bytes or a mismatch with the
    /// registered CLR types, the failure surfaces as a TypeInitializationException on every later
    /// access to this class.
    /// </summary>
    static DocumentsReflection() {
      // The serialized descriptor is split into many string literals and joined by string.Concat
      // before decoding. Any edit to these chunks must keep the joined text valid base64, or
      // FromBase64String throws a FormatException. The decoded bytes must also stay consistent
      // with the type registrations passed below.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Ch5DUVJTL0RvY3VtZW50cy9kb2N1bWVudHMucHJvdG8SHFRyYW5zZG9rLkRh",
            "dGEuQ3Fycy5Eb2N1bWVudHMaD2RhdGEvZGF0YS5wcm90bxoeZGF0YS9kb2N1",
            "bWVudHMvZG9jdW1lbnRzLnByb3RvGh9nb29nbGUvcHJvdG9idWYvdGltZXN0",
            "YW1wLnByb3RvIp4BChlVcGxvYWREb2N1bWVudFBhcnRDb21tYW5kEh4KAmlk",
            "GAEgASgLMhIuVHJhbnNkb2suRGF0YS5VaWQSCgoCbnIYAiABKAUSNgoEbWV0",
            "YRgDIAEoCzImLlRyYW5zZG9rLkRhdGEuQ3Fycy5Eb2N1bWVudHMuTWV0YWRh",
            "dGFIABIPCgVjaHVuaxgEIAEoDEgAQgwKCmRhdGFfb25lb2YiPQobSXNVcGxv",
            "YWREb2N1bWVudFN1Y2Vzc1F1ZXJ5Eh4KAmlkGAEgASgLMhIuVHJhbnNkb2su",
            "RGF0YS5VaWQiQgocSXNVcGxvYWREb2N1bWVudFN1Y2Vzc1Jlc3VsdBIRCglp",
            "c1N1Y2Nlc3MYASABKAgSDwoHbWlzc2luZxgCIAMoBSKVAwoITWV0YWRhdGES",
            "JgoKc3ViamVjdF9pZBgBIAEoCzISLlRyYW5zZG9rLkRhdGEuVWlkEjMKBHR5",
            "cGUYAiABKA4yJS5UcmFuc2Rvay5EYXRhLkRvY3VtZW50cy5Eb2N1bWVudFR5",
            "cGUSDAoEbmFtZRgDIAEoCRIoCgRkYXRlGAQgASgLMhouZ29vZ2xlLnByb3Rv",
            "YnVmLlRpbWVzdGFtcBItCgl0aW1lc3RhbXAYBSABKAsyGi5nb29nbGUucHJv",
            "dG9idWYuVGltZXN0YW1wEgwKBHNpemUYBiABKAUSDgoGY2h1bmtzGAcgASgF",
            "EgwKBGhhc2gYCCABKAwSRgoRaW1hZ2VfZGVzY3JpcHRpb24YCSABKAsyKS5U",
            "cmFuc2Rvay5EYXRhLkRvY3VtZW50cy5JbWFnZURlc2NyaXB0aW9uSAASQgoP",
            "cGRmX2Rlc2NyaXB0aW9uGAogASgLMicuVHJhbnNkb2suRGF0YS5Eb2N1bWVu",
            "dHMuUGRmRGVzY3JpcHRpb25IAEINCgtkZXNjcmlwdGlvbiJNChVEZWxldGVE",
            "b2N1bWVudENvbW1hbmQSHgoCaWQYASABKAsyEi5UcmFuc2Rvay5EYXRhLlVp",
            "ZBIUCgxpZ25vcmVfZXJyb3IYAiABKAgiWgoQR2V0RG9jdW1lbnRRdWVyeRIe",
            "CgJpZBgBIAEoCzISLlRyYW5zZG9rLkRhdGEuVWlkEiYKCnN1YmplY3RfaWQY",
            "AiABKAsyEi5UcmFuc2Rvay5EYXRhLlVpZCKqAgoRR2V0RG9jdW1lbnRSZXN1",
            "bHQSHgoCaWQYASABKAsyEi5UcmFuc2Rvay5EYXRhLlVpZBImCgpzdWJqZWN0",
            "X2lkGAIgASgLMhIuVHJhbnNkb2suRGF0YS5VaWQSJwoLZW50cnlfYnlfaWQY",
            "AyABKAsyEi5UcmFuc2Rvay5EYXRhLlVpZBIzCgR0eXBlGAQgASgOMiUuVHJh",
            "bnNkb2suRGF0YS5Eb2N1bWVudHMuRG9jdW1lbnRUeXBlEgwKBG5hbWUYBSAB",
            "KAkSJgoEZGF0ZRgGIAEoCzIYLlRyYW5zZG9rLkRhdGEuTG9jYWxEYXRlEhMK",
            "C2Rlc2NyaXB0aW9uGAcgASgJEhIKCmlzX2RlbGV0ZWQYCCABKAgSEAoIZG9j",
            "dW1lbnQYCSABKAwi4QIKDUdldEltYWdlUXVlcnkSHgoCaWQYASABKAsyEi5U",
            "cmFuc2Rvay5EYXRhLlVpZBImCgpzdWJqZWN0X2lkGAIgASgLMhIuVHJhbnNk",
            "b2suRGF0YS5VaWQSMwoEc2l6ZRgDIAEoDjIlLlRyYW5zZG9rLkRhdGEuRG9j",
            "dW1lbnRzLkRvY3VtZW50U2l6ZRJGChFpbWFnZV9kZXNjcmlwdGlvbhgEIAEo",
            "CzIpLlRyYW5zZG9rLkRhdGEuRG9jdW1lbnRzLkltYWdlRGVzY3JpcHRpb25I",
            "ABJCCg9wZGZfZGVzY3JpcHRpb24YBiABKAsyJy5UcmFuc2Rvay5EYXRhLkRv",
            "Y3VtZW50cy5QZGZEZXNjcmlwdGlvbkgAEhYKDmlnbm9yZV92aWV3Qm94GAUg",
            "ASgIEhIKCnNraXBfY2FjaGUYByABKAgSDAoEcGFnZRgIIAEoBUINCgtkZXNj",
            "cmlwdGlvbiLIAQoYR2V0U3ViamVjdFRleHRJbWFnZVF1ZXJ5EisKD3N1Ympl",
            "Y3RfdGV4dF9pZBgBIAEoCzISLlRyYW5zZG9rLkRhdGEuVWlkEjMKBHNpemUY",
            "AyABKA4yJS5UcmFuc2Rvay5EYXRhLkRvY3VtZW50cy5Eb2N1bWVudFNpemUS",
            "DQoDa2V5GAIgASgJSAASDgoEaGFzaBgEIAEoBUgAEg8KBWhhc2gyGAUgASgF",
            "SAASDAoEcGFnZRgGIAEoBUIMCgppZGVudGlmaWVyItkCCg5HZXRJbWFnZVJl",
            "c3VsdBIeCgJpZBgBIAEoCzISLlRyYW5zZG9rLkRhdGEuVWlkEiYKCnN1Ympl",
            "Y3RfaWQYAiABKAsyEi5UcmFuc2Rvay5EYXRhLlVpZBInCgtlbnRyeV9ieV9p",
            "ZBgDIAEoCzISLlRyYW5zZG9rLkRhdGEuVWlkEjMKBHR5cGUYBCABKA4yJS5U",
            "cmFuc2Rvay5EYXRhLkRvY3VtZW50cy5Eb2N1bWVudFR5cGUSDAoEbmFtZRgF",
            "IAEoCRIzCgRzaXplGAYgASgOMiUuVHJhbnNkb2suRGF0YS5Eb2N1bWVudHMu",
            "RG9jdW1lbnRTaXplEiYKBGRhdGUYByABKAsyGC5UcmFuc2Rvay5EYXRhLkxv",
            "Y2FsRGF0ZRITCgtkZXNjcmlwdGlvbhgIIAEoCRISCgppc19kZWxldGVkGAkg",
            "ASgIEg0KBWltYWdlGAogASgMIsACChFGaW5kRG9jdW1lbnRRdWVyeRImCgpz",
            "dWJqZWN0X2lkGAEgASgLMhIuVHJhbnNkb2suRGF0YS5VaWQSOAoJZG9jX3R5",
            "cGVzGAIgAygOMiUuVHJhbnNkb2suRGF0YS5Eb2N1bWVudHMuRG9jdW1lbnRU",
            "eXBlEiYKBGZyb20YAyABKAsyGC5UcmFuc2Rvay5EYXRhLkxvY2FsRGF0ZRIk",
            "CgJ0bxgEIAEoCzIYLlRyYW5zZG9rLkRhdGEuTG9jYWxEYXRlEhoKEmluY2x1",
            "ZGVfcmVmZXJlbmNlZBgFIAEoCBIXCg9pbmNsdWRlX2RlbGV0ZWQYBiABKAgS",
            "KwoPc3ViamVjdF90ZXh0X2lkGAcgASgLMhIuVHJhbnNkb2suRGF0YS5VaWQS",
            "GQoRb25seV9teV9kb2N1bWVudHMYCCABKAgi4wEKHVNldERvY3VtZW50RGVz",
            "Y3JpcHRpb25Db21tYW5kEicKC2RvY3VtZW50X2lkGAEgASgLMhIuVHJhbnNk",
            "b2suRGF0YS5VaWQSRgoRaW1hZ2VfZGVzY3JpcHRpb24YAiABKAsyKS5UcmFu",
            "c2Rvay5EYXRhLkRvY3VtZW50cy5JbWFnZURlc2NyaXB0aW9uSAASQgoPcGRm",
            "X2Rlc2NyaXB0aW9uGAMgASgLMicuVHJhbnNkb2suRGF0YS5Eb2N1bWVudHMu",
            "UGRmRGVzY3JpcHRpb25IAEINCgtkZXNjcmlwdGlvbiI+ChNHZXREZXNjcmlw",
            "dGlvblF1ZXJ5EicKC2RvY3VtZW50X2lkGAEgASgLMhIuVHJhbnNkb2suRGF0",
            "YS5VaWQi2gEKFEdldERlc2NyaXB0aW9uUmVzdWx0EicKC2RvY3VtZW50X2lk",
            "GAEgASgLMhIuVHJhbnNkb2suRGF0YS5VaWQSRgoRaW1hZ2VfZGVzY3JpcHRp",
            "b24YAiABKAsyKS5UcmFuc2Rvay5EYXRhLkRvY3VtZW50cy5JbWFnZURlc2Ny",
            "aXB0aW9uSAASQgoPcGRmX2Rlc2NyaXB0aW9uGAMgASgLMicuVHJhbnNkb2su",
            "RGF0YS5Eb2N1bWVudHMuUGRmRGVzY3JpcHRpb25IAEINCgtkZXNjcmlwdGlv",
            "biJCChZDbGVhckltYWdlQ2FjaGVDb21tYW5kEigKDGRvY3VtZW50X2lkcxgB",
            "IAMoCzISLlRyYW5zZG9rLkRhdGEuVWlkIkQKEkdldEltYWdlQmF0Y2hRdWVy",
            "eRIMCgRza2lwGAEgASgFEgwKBHRha2UYAiABKAUSEgoKc2tpcF9jYWNoZRgD",
            "IAEoCCJQCiFDcmVhdGVNYWdpY0xpbmtGb3JEb2N1bWVudENvbW1hbmQSHgoC",
            "aWQYASABKAsyEi5UcmFuc2Rvay5EYXRhLlVpZBILCgNrZXkYAiABKAkiiAEK",
            "F01lcmdlSW1hZ2VzVG9QZGZDb21tYW5kEh4KAmlkGAEgASgLMhIuVHJhbnNk",
            "b2suRGF0YS5VaWQSJgoKc3ViamVjdF9pZBgCIAEoCzISLlRyYW5zZG9rLkRh",
            "dGEuVWlkEiUKCWRvY3VtZW50cxgDIAMoCzISLlRyYW5zZG9rLkRhdGEuVWlk",
            "KqkBCgtPcmllbnRhdGlvbhIbChdPUklFTlRBVElPTl9VTlNQRUNJRklFRBAA",
            "EgoKBk5PUk1BTBABEhMKD0ZMSVBfSE9SSVpPTlRBTBACEg0KCVJPVEFURTE4",
            "MBADEhEKDUZMSVBfVkVSVElDQUwQBBINCglUUkFOU1BPU0UQBRIMCghST1RB",
            "VEU5MBAGEg4KClRSQU5TVkVSU0UQBxINCglST1RBVEUyNzAQCEIfqgIcVHJh",
            "bnNkb2suRGF0YS5DcXJzLkRvY3VtZW50c2IGcHJvdG8z"));
      // FromGeneratedCode parses the bytes and resolves imports against the three dependency
      // descriptors. Reading their Descriptor properties here initializes those reflection classes
      // first. The first array registers the one enum, Orientation, and null means no extensions
      // are registered. Each message entry then pairs a CLR type and its static Parser with
      // property names matched by position to the message's fields. For example,
      // UploadDocumentPartCommand maps Id, Nr, Meta and Chunk in that order and declares the oneof
      // DataOneof. Six messages declare a oneof: Description in four of them, DataOneof in one and
      // Identifier in one. Renaming a property or reordering a list without matching the
      // descriptor breaks reflection-based access to these messages.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Telbezo.Data.DataReflection.Descriptor, global::Telbezo.Data.Documents.DocumentsReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Telbezo.Data.Cqrs.Documents.Orientation), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Documents.UploadDocumentPartCommand), global::Telbezo.Data.Cqrs.Documents.UploadDocumentPartCommand.Parser, new[]{ "Id", "Nr", "Meta", "Chunk" }, new[]{ "DataOneof" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Documents.IsUploadDocumentSucessQuery), global::Telbezo.Data.Cqrs.Documents.IsUploadDocumentSucessQuery.Parser, new[]{ "Id" }, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Documents.IsUploadDocumentSucessResult), global::Telbezo.Data.Cqrs.Documents.IsUploadDocumentSucessResult.Parser, new[]{ "IsSuccess", "Missing" }, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Documents.Metadata), global::Telbezo.Data.Cqrs.Documents.Metadata.Parser, new[]{ "SubjectId", "Type", "Name", "Date", "Timestamp", "Size", "Chunks", "Hash", "ImageDescription", "PdfDescription" }, new[]{ "Description" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Documents.DeleteDocumentCommand), global::Telbezo.Data.Cqrs.Documents.DeleteDocumentCommand.Parser, new[]{ "Id", "IgnoreError" }, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Documents.GetDocumentQuery), global::Telbezo.Data.Cqrs.Documents.GetDocumentQuery.Parser, new[]{ "Id", "SubjectId" }, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Documents.GetDocumentResult), global::Telbezo.Data.Cqrs.Documents.GetDocumentResult.Parser, new[]{ "Id", "SubjectId", "EntryById", "Type", "Name", "Date", "Description", "IsDeleted", "Document" }, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Documents.GetImageQuery), global::Telbezo.Data.Cqrs.Documents.GetImageQuery.Parser, new[]{ "Id", "SubjectId", "Size", "ImageDescription", "PdfDescription", "IgnoreViewBox", "SkipCache", "Page" }, new[]{ "Description" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Documents.GetSubjectTextImageQuery), global::Telbezo.Data.Cqrs.Documents.GetSubjectTextImageQuery.Parser, new[]{ "SubjectTextId", "Size", "Key", "Hash", "Hash2", "Page" }, new[]{ "Identifier" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Documents.GetImageResult), global::Telbezo.Data.Cqrs.Documents.GetImageResult.Parser, new[]{ "Id", "SubjectId", "EntryById", "Type", "Name", "Size", "Date", "Description", "IsDeleted", "Image" }, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Documents.FindDocumentQuery), global::Telbezo.Data.Cqrs.Documents.FindDocumentQuery.Parser, new[]{ "SubjectId", "DocTypes", "From", "To", "IncludeReferenced", "IncludeDeleted", "SubjectTextId", "OnlyMyDocuments" }, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Documents.SetDocumentDescriptionCommand), global::Telbezo.Data.Cqrs.Documents.SetDocumentDescriptionCommand.Parser, new[]{ "DocumentId", "ImageDescription", "PdfDescription" }, new[]{ "Description" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Documents.GetDescriptionQuery), global::Telbezo.Data.Cqrs.Documents.GetDescriptionQuery.Parser, new[]{ "DocumentId" }, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Documents.GetDescriptionResult), global::Telbezo.Data.Cqrs.Documents.GetDescriptionResult.Parser, new[]{ "DocumentId", "ImageDescription", "PdfDescription" }, new[]{ "Description" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Documents.ClearImageCacheCommand), global::Telbezo.Data.Cqrs.Documents.ClearImageCacheCommand.Parser, new[]{ "DocumentIds" }, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Documents.GetImageBatchQuery), global::Telbezo.Data.Cqrs.Documents.GetImageBatchQuery.Parser, new[]{ "Skip", "Take", "SkipCache" }, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Documents.CreateMagicLinkForDocumentCommand), global::Telbezo.Data.Cqrs.Documents.CreateMagicLinkForDocumentCommand.Parser, new[]{ "Id", "Key" }, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Documents.MergeImagesToPdfCommand), global::Telbezo.Data.Cqrs.Documents.MergeImagesToPdfCommand.Parser, new[]{ "Id", "SubjectId", "Documents" }, null, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
