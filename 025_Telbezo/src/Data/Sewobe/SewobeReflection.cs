/*
 * Exposes the protobuf file descriptor for the Sewobe messages. The static constructor builds it
 * once from embedded serialized bytes, names DataReflection's descriptor as its dependency, and
 * binds the Vmgr class and its parser to the described message.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Telbezo.Data.Sewobe {
  /// <summary>Holder for reflection information generated from Sewobe/sewobe.proto</summary>
  public static class SewobeReflection {

    #region Descriptor
    private static pbr::FileDescriptor descriptor;
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    static SewobeReflection() {
      // The chunks join into one base64 string whose decoded bytes are the serialized descriptor.
      // Any edit must keep it valid base64.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChNTZXdvYmUvc2V3b2JlLnByb3RvEhRUcmFuc2Rvay5EYXRhLlNld29iZRoP",
            "ZGF0YS9kYXRhLnByb3RvIoUBCgRWbWdyEh4KAmlkGAEgASgLMhIuVHJhbnNk",
            "b2suRGF0YS5VaWQSJgoKc3ViamVjdF9pZBgCIAEoCzISLlRyYW5zZG9rLkRh",
            "dGEuVWlkEhAKCGFwYWRyX2lkGAMgASgFEhMKC21pdGdsaWVkX25yGAQgASgF",
            "Eg4KBnRlbmFudBgFIAEoCUIXqgIUVHJhbnNkb2suRGF0YS5TZXdvYmViBnBy",
            "b3RvMw=="));
      // Vmgr's property names are matched to its fields by position, so their order must follow
      // the field order of the message.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Telbezo.Data.DataReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Sewobe.Vmgr), global::Telbezo.Data.Sewobe.Vmgr.Parser, new[]{ "Id", "SubjectId", "ApadrId", "MitgliedNr", "Tenant" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion
