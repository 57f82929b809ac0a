/*
 * Builds the protobuf file descriptor for the notes query message once, when the class is first
 * used. RNotesBySubjectIdQuery.Descriptor reads its first message type from it. The static
 * constructor decodes the embedded descriptor bytes and binds them to the data dependency
 * descriptor and to the query class, its parser, its seven property names and its one oneof.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Telbezo.Data.Cqrs.RNotes {

/// <summary>
/// Holder for reflection information generated from Cqrs/RNotes/rnotes.proto
/// </summary>
public static class RnotesReflection {
  #region Descriptor
  /// <summary>File descriptor for Cqrs/RNotes/rnotes.proto</summary>
  public static pbr::FileDescriptor Descriptor {
    // This is set before any caller can read it, because the static constructor runs before the
    // first access.
    get { return descriptor; }
  }
  private static pbr::FileDescriptor descriptor;

  static RnotesReflection() {
    // If this Base64 text is malformed, decoding throws here and the type initializer fails, so
    // every later use of the class fails too.
    byte[] descriptorData = global::System.Convert.FromBase64String(
        string.Concat(
          "ChhDUVJTL1JOb3Rlcy9ybm90ZXMucHJvdG8SGVRyYW5zZG9rLkRhdGEuQ3Fy",
          "cy5STm90ZXMaD2RhdGEvZGF0YS5wcm90byL4AQoWUk5vdGVzQnlTdWJqZWN0",
          "SWRRdWVyeRImCgRmcm9tGAEgASgLMhguVHJhbnNkb2suRGF0YS5Mb2NhbERh",
          "dGUSJAoCdG8YAiABKAsyGC5UcmFuc2Rvay5EYXRhLkxvY2FsRGF0ZRIOCgZs",
          "YWJlbHMYAyABKAkSGgoSaW5jbHVkZV9sb25nX25vdGVzGAQgASgIEhYKDmlu",
          "Y2x1ZGVfcGlubmVkGAUgASgIEigKCnN1YmplY3RfaWQYBiABKAsyEi5UcmFu",
          "c2Rvay5EYXRhLlVpZEgAEhUKC3N1YmplY3RfaWRzGAcgASgJSABCCwoJc2Vs",
          "ZWN0aW9uQhyqAhlUcmFuc2Rvay5EYXRhLkNxcnMuUk5vdGVzYgZwcm90bzM="));
    // The property names are matched to the message's fields by position, and "Selection" names
    // the oneof that holds either SubjectId or SubjectIds.
    descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
        new pbr::FileDescriptor[] { global::Telbezo.Data.DataReflection.Descriptor, },
        new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.RNotes.RNotesBySubjectIdQuery), global::Telbezo.Data.Cqrs.RNotes.RNotesBySubjectIdQuery.Parser, new[]{ "From", "To", "Labels", "IncludeLongNotes", "IncludePinned", "SubjectId", "SubjectIds" }, new[]{ "Selection" }, null, null, null)
        }));
  }
  #endregion
}

}
#endregion Designer generated code
