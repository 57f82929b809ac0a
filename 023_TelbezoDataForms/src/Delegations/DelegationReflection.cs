/*
 * Builds the protobuf file descriptor for the delegation messages once and exposes it through
 * Descriptor. The static constructor decodes an embedded base64 serialized descriptor and links it
 * to the descriptors of the data and signing files it depends on. It also maps the Delegation and
 * DelegationPdfQuery classes to their parsers and property names, so reflection can resolve their
 * fields.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using System;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Telbezo.Data.Forms.Delegations {
  /// <summary>Holder for reflection information generated from Delegations/delegation.proto</summary>
  public static partial class DelegationReflection {

    #region Descriptor
    /// <summary>File descriptor for Delegations/delegation.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs before the first access to Descriptor; the dependency descriptors are evaluated as
    /// arguments first, so their own static initialization finishes before this descriptor is
    /// built.
    /// </summary>
    static DelegationReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChxEZWxlZ2F0aW9ucy9kZWxlZ2F0aW9uLnByb3RvEh9UcmFuc2Rvay5EYXRh",
            "LkZvcm1zLkRlbGVnYXRpb25zGg9kYXRhL2RhdGEucHJvdG8aGmNhcmUvc2ln",
            "bmluZy9zaWduaW5nLnByb3RvIpoBCgpEZWxlZ2F0aW9uEiYKBGZyb20YASAB",
            "KAsyGC5UcmFuc2Rvay5EYXRhLkxvY2FsRGF0ZRIkCgJ0bxgCIAEoCzIYLlRy",
            "YW5zZG9rLkRhdGEuTG9jYWxEYXRlEgoKAmF0GAMgASgJEjIKB3BfdGFza3MY",
            "BCADKAsyIS5UcmFuc2Rvay5EYXRhLkNhcmUuU2lnbmluZy5QVGFzayI0ChJE",
            "ZWxlZ2F0aW9uUGRmUXVlcnkSHgoCaWQYASABKAsyEi5UcmFuc2Rvay5EYXRh",
            "LlVpZEIiqgIfVHJhbnNkb2suRGF0YS5Gb3Jtcy5EZWxlZ2F0aW9uc2IGcHJv",
            "dG8z"));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Telbezo.Data.DataReflection.Descriptor, global::Telbezo.Data.Care.Signing.SigningReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Forms.Delegations.Delegation), global::Telbezo.Data.Forms.Delegations.Delegation.Parser, new[]{ "From", "To", "At", "PTasks" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Forms.Delegations.DelegationPdfQuery), global::Telbezo.Data.Forms.Delegations.DelegationPdfQuery.Parser, new[]{ "Id" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
