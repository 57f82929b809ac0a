/*
 * Builds the protobuf reflection descriptor for the notes command, query and result messages, once
 * per process. The static constructor decodes an embedded base64 blob into serialized descriptor
 * bytes and passes them to FromGeneratedCode. It also passes the descriptor it depends on from
 * DataReflection and a table linking each message class to its parser and property names. The
 * finished descriptor is exposed through Descriptor. Reading DataReflection.Descriptor inside the
 * constructor makes that type initialize first, so the dependency exists before this descriptor is
 * built.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Telbezo.Data.Cqrs.Notes {

  /// <summary>Holder for reflection information generated from CQRS/Notes/notes.proto</summary>
  public static class NotesReflection {
    #region Descriptor
    /// <summary>File descriptor for CQRS/Notes/notes.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The CLR runs the static constructor before this getter can execute, so the field is
      // already assigned here. If construction failed, access throws TypeInitializationException
      // instead of returning a value.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only in the static constructor below; nothing in this class writes it again after
    /// initialization.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs at most once per application domain, under the CLR's type-initialization lock, so
    /// concurrent first readers of Descriptor all get the same instance.
    /// </summary>
    static NotesReflection() {
      // The string fragments are joined before decoding, so they form a single base64 text.
      // Malformed text would make Convert.FromBase64String throw FormatException, which surfaces
      // on first access as TypeInitializationException.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChZDUVJTL05vdGVzL25vdGVzLnByb3RvEhhUcmFuc2Rvay5EYXRhLkNxcnMu",
            "Tm90ZXMaD2RhdGEvZGF0YS5wcm90byIxCg9Ecm9wTm90ZUNvbW1hbmQSHgoC",
            "aWQYASABKAsyEi5UcmFuc2Rvay5EYXRhLlVpZCJfCg9HZXRNeU5vdGVzUXVl",
            "cnkSJgoEZnJvbRgBIAEoCzIYLlRyYW5zZG9rLkRhdGEuTG9jYWxEYXRlEiQK",
            "AnRvGAIgASgLMhguVHJhbnNkb2suRGF0YS5Mb2NhbERhdGUihAEKEEdldE15",
            "Tm90ZXNSZXN1bHQSPAoFbm90ZXMYASADKAsyLS5UcmFuc2Rvay5EYXRhLkNx",
            "cnMuTm90ZXMuR2V0Tm90ZXNRdWVyeVJlc3VsdBIyCgVmbGFncxgCIAMoCzIj",
            "LlRyYW5zZG9rLkRhdGEuQ3Fycy5Ob3Rlcy5Ob3RlRmxhZ3MifgoJTm90ZUZs",
            "YWdzEisKD3N1YmplY3RfdGV4dF9pZBgBIAEoCzISLlRyYW5zZG9rLkRhdGEu",
            "VWlkEicKC2VudHJ5X2J5X2lkGAIgASgLMhIuVHJhbnNkb2suRGF0YS5VaWQS",
            "DAoEZmxhZxgDIAEoCRINCgV2YWx1ZRgEIAEoBSKLAQoSR2V0VGFnZWROb3Rl",
            "c1F1ZXJ5EiYKBGZyb20YASABKAsyGC5UcmFuc2Rvay5EYXRhLkxvY2FsRGF0",
            "ZRIkCgJ0bxgCIAEoCzIYLlRyYW5zZG9rLkRhdGEuTG9jYWxEYXRlEicKC3N1",
            "YmplY3RfaWRzGAMgAygLMhIuVHJhbnNkb2suRGF0YS5VaWQiiAEKD0dldEF0",
            "Tm90ZXNRdWVyeRImCgRmcm9tGAEgASgLMhguVHJhbnNkb2suRGF0YS5Mb2Nh",
            "bERhdGUSJAoCdG8YAiABKAsyGC5UcmFuc2Rvay5EYXRhLkxvY2FsRGF0ZRIn",
            "CgtzdWJqZWN0X2lkcxgDIAMoCzISLlRyYW5zZG9rLkRhdGEuVWlkIpACChNH",
            "ZXROb3Rlc1F1ZXJ5UmVzdWx0EiYKBGRhdGUYASABKAsyGC5UcmFuc2Rvay5E",
            "YXRhLkxvY2FsRGF0ZRIeCgJpZBgCIAEoCzISLlRyYW5zZG9rLkRhdGEuVWlk",
            "EiYKCnN1YmplY3RfaWQYAyABKAsyEi5UcmFuc2Rvay5EYXRhLlVpZBInCgtl",
            "bnRyeV9ieV9pZBgEIAEoCzISLlRyYW5zZG9rLkRhdGEuVWlkEjoKEXN1Ympl",
            "Y3RfYXR0cmlidXRlGAUgASgOMh8uVHJhbnNkb2suRGF0YS5TdWJqZWN0QXR0",
            "cmlidXRlEiQKAnRvGAYgASgLMhguVHJhbnNkb2suRGF0YS5Mb2NhbERhdGUi",
            "PAoUR2V0Tm90ZUNvbW1lbnRzUXVlcnkSJAoIbm90ZV9pZHMYASADKAsyEi5U",
            "cmFuc2Rvay5EYXRhLlVpZCI8ChVTZXROZXdOb3RlRmxhZ0NvbW1hbmQSIwoH",
            "bm90ZV9pZBgBIAEoCzISLlRyYW5zZG9rLkRhdGEuVWlkQhuqAhhUcmFuc2Rv",
            "ay5EYXRhLkNxcnMuTm90ZXNiBnByb3RvMw=="));
      // The outer GeneratedClrTypeInfo takes null for top-level enums and extensions and lists
      // nine message entries. Those entries must follow the order in which the messages appear in
      // the descriptor bytes. Each entry's name array maps that message's fields to CLR properties
      // by position. For example, NoteFlags lists SubjectTextId, EntryById, Flag and Value for its
      // four fields in order. The trailing nulls mean no message has oneofs, nested enums,
      // extensions or nested messages.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Telbezo.Data.DataReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Notes.DropNoteCommand), global::Telbezo.Data.Cqrs.Notes.DropNoteCommand.Parser, new[]{ "Id" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Notes.GetMyNotesQuery), global::Telbezo.Data.Cqrs.Notes.GetMyNotesQuery.Parser, new[]{ "From", "To" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Notes.GetMyNotesResult), global::Telbezo.Data.Cqrs.Notes.GetMyNotesResult.Parser, new[]{ "Notes", "Flags" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Notes.NoteFlags), global::Telbezo.Data.Cqrs.Notes.NoteFlags.Parser, new[]{ "SubjectTextId", "EntryById", "Flag", "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Notes.GetTagedNotesQuery), global::Telbezo.Data.Cqrs.Notes.GetTagedNotesQuery.Parser, new[]{ "From", "To", "SubjectIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Notes.GetAtNotesQuery), global::Telbezo.Data.Cqrs.Notes.GetAtNotesQuery.Parser, new[]{ "From", "To", "SubjectIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Notes.GetNotesQueryResult), global::Telbezo.Data.Cqrs.Notes.GetNotesQueryResult.Parser, new[]{ "Date", "Id", "SubjectId", "EntryById", "SubjectAttribute", "To" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Notes.GetNoteCommentsQuery), global::Telbezo.Data.Cqrs.Notes.GetNoteCommentsQuery.Parser, new[]{ "NoteIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Notes.SetNewNoteFlagCommand), global::Telbezo.Data.Cqrs.Notes.SetNewNoteFlagCommand.Parser, new[]{ "NoteId" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
