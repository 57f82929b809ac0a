/*
 * Builds, once per process, the protobuf file descriptor for the standards messages, so
 * reflection-based code can look up StdReason and StdTask by field and name. The static
 * constructor decodes an embedded serialized descriptor, links it to the Data descriptor it
 * depends on, and maps each message to its CLR type, parser and property names. The Descriptor
 * property then returns that cached result.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Telbezo.Data.Standards {

  /// <summary>Holder for reflection information generated from Standards/standards.proto</summary>
  public static class StandardsReflection {

    #region Descriptor
    /// <summary>File descriptor for Standards/standards.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Set only by the static constructor, which the runtime runs before Descriptor is first read,
    /// so callers never see it unset.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    static StandardsReflection() {
      // The pieces are joined and then base64-decoded into descriptor bytes. A malformed string
      // would make the type initializer throw, leaving the class unusable.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChlTdGFuZGFyZHMvc3RhbmRhcmRzLnByb3RvEhdUcmFuc2Rvay5EYXRhLlN0",
            "YW5kYXJkcxoPZGF0YS9kYXRhLnByb3RvImoKCVN0ZFJlYXNvbhIeCgJpZBgB",
            "IAEoCzISLlRyYW5zZG9rLkRhdGEuVWlkEg8KB2tleXdvcmQYAiABKAkSDAoE",
            "dGV4dBgDIAEoCRIQCgh0YWdfbGlzdBgEIAEoCRIMCgRyYW5rGAUgASgFIu0B",
            "CgdTdGRUYXNrEh4KAmlkGAEgASgLMhIuVHJhbnNkb2suRGF0YS5VaWQSDwoH",
            "a2V5d29yZBgCIAEoCRIMCgRzcGFuGAUgASgFEhAKCHRhZ19saXN0GAYgASgJ",
            "EhcKD2RhdGFfY29sbGVjdGlvbhgIIAEoCRINCgVyZWdleBgKIAEoCRIMCgRy",
            "YW5rGAsgASgFEhQKDHRlbmFudF90eXBlcxgMIAEoBRINCgVub3RlcxgNIAEo",
            "CUoECAMQBEoECAQQBUoECAcQCEoECAkQClIIaW50ZXJ2YWxSBnRpbWluZ1IG",
            "Y19jb2RlUgRub3RlQhqqAhdUcmFuc2Rvay5EYXRhLlN0YW5kYXJkc2IGcHJv",
            "dG8z"));
      // The Data descriptor is passed as the sole dependency, so it is built first and its types
      // can be resolved. Each listed property name must exist on its message class, or building
      // the descriptor fails.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Telbezo.Data.DataReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Standards.StdReason), global::Telbezo.Data.Standards.StdReason.Parser, new[]{ "Id", "Keyword", "Text", "TagList", "Rank" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Standards.StdTask), global::Telbezo.Data.Standards.StdTask.Parser, new[]{ "Id", "Keyword", "Span", "TagList", "DataCollection", "Regex", "Rank", "TenantTypes", "Notes" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
