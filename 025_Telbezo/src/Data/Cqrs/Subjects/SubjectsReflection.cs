/*
 * Builds the protobuf file descriptor for this namespace's subject commands, queries, search
 * result and Likeness enum, and exposes it through Descriptor. The static constructor decodes an
 * embedded serialized descriptor and links it with DataReflection.Descriptor, its only dependency.
 * It then registers the matching CLR types with their parsers and property names. The runtime runs
 * that constructor once, before the first read of Descriptor, so DataReflection's descriptor is
 * built first and every caller gets the finished result. The registered types and property names
 * must follow the order of messages and fields inside the encoded data, because the library pairs
 * them by position.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Telbezo.Data.Cqrs.Subjects {

  /// <summary>Holder for reflection information generated from Cqrs/Subjects/Subjects.proto</summary>
  public static partial class SubjectsReflection {

    #region Descriptor
    /// <summary>File descriptor for Cqrs/Subjects/Subjects.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Never hands out an unbuilt value: if the static constructor throws, reading this property
      // raises TypeInitializationException instead of returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// Only the static constructor writes this field; it is not readonly, but nothing else in this
    /// class assigns it.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime runs this once per application domain under its type-initialization lock.
    /// Concurrent first readers of Descriptor therefore wait for it and never see a half-built
    /// descriptor.
    /// </summary>
    static SubjectsReflection() {
      // The chunks are joined before decoding, so only the whole concatenation has to be valid
      // Base64. A bad character makes FromBase64String throw FormatException, which callers see as
      // TypeInitializationException.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChxDUVJTL1N1YmplY3RzL1N1YmplY3RzLnByb3RvEhtUcmFuc2Rvay5EYXRh",
            "LkNxcnMuU3ViamVjdHMaD2RhdGEvZGF0YS5wcm90byI/ChVFbnN1cmVCcmFu",
            "Y2hlc0NvbW1hbmQSJgoKYnJhbmNoX2lkcxgBIAMoCzISLlRyYW5zZG9rLkRh",
            "dGEuVWlkIlcKGlNldFN1YmplY3RBdHRyaWJ1dGVDb21tYW5kEiYKCnN1Ympl",
            "Y3RfaWQYASABKAsyEi5UcmFuc2Rvay5EYXRhLlVpZBIRCglhdHRyaWJ1dGUY",
            "AiABKAUiUwoYU2V0U3ViamVjdEluaXRpYWxDb21tYW5kEiYKCnN1YmplY3Rf",
            "aWQYASABKAsyEi5UcmFuc2Rvay5EYXRhLlVpZBIPCgdpbml0aWFsGAIgASgJ",
            "Ik0KFVNldFN1YmplY3ROYW1lQ29tbWFuZBImCgpzdWJqZWN0X2lkGAEgASgL",
            "MhIuVHJhbnNkb2suRGF0YS5VaWQSDAoEbmFtZRgCIAEoCSI4ChVTdWJqZWN0",
            "QXR0cmlidXRlUXVlcnkSHwoDaWRzGAEgAygLMhIuVHJhbnNkb2suRGF0YS5V",
            "aWQiNgoTU3ViamVjdEluaXRpYWxRdWVyeRIfCgNpZHMYASADKAsyEi5UcmFu",
            "c2Rvay5EYXRhLlVpZCI7ChhTdWJqZWN0VGV4dEluaXRpYWxzUXVlcnkSHwoD",
            "aWRzGAEgAygLMhIuVHJhbnNkb2suRGF0YS5VaWQiMwoQU3ViamVjdE5hbWVR",
            "dWVyeRIfCgNpZHMYASADKAsyEi5UcmFuc2Rvay5EYXRhLlVpZCI0ChFTdWJq",
            "ZWN0QmFkZ2VRdWVyeRIfCgNpZHMYASADKAsyEi5UcmFuc2Rvay5EYXRhLlVp",
            "ZCI1ChJTdWJqZWN0TGFiZWxzUXVlcnkSHwoDaWRzGAEgAygLMhIuVHJhbnNk",
            "b2suRGF0YS5VaWQivQEKElN1YmplY3RTZWFyY2hRdWVyeRIOCgZ0ZW5hbnQY",
            "ASABKAkSEAoIcHJvdmlkZXIYAiABKAkSNwoIbGlrZW5lc3MYAyABKA4yJS5U",
            "cmFuc2Rvay5EYXRhLkNxcnMuU3ViamVjdHMuTGlrZW5lc3MSDQoFbmFtZTEY",
            "BCABKAkSDQoFbmFtZTIYBSABKAkSDgoGc3RyZWV0GAYgASgJEhAKCHBvc3Rj",
            "b2RlGAcgASgJEgwKBGNpdHkYCCABKAkiywEKE1N1YmplY3RTZWFyY2hSZXN1",
            "bHQSCgoCaWQYASABKAkSDgoGb3JpZ2luGAIgASgJEjcKCGxpa2VuZXNzGAMg",
            "ASgOMiUuVHJhbnNkb2suRGF0YS5DcXJzLlN1YmplY3RzLkxpa2VuZXNzEg0K",
            "BW5hbWUxGAQgASgJEg0KBW5hbWUyGAUgASgJEg4KBnN0cmVldBgGIAEoCRIQ",
            "Cghwb3N0Y29kZRgHIAEoCRIMCgRjaXR5GAggASgJEhEKCWVudGl0eV9pZBgJ",
            "IAEoCSI4ChRNeVN1YmplY3RTZWFyY2hRdWVyeRIMCgRuYW1lGAEgASgJEhIK",
            "CnNlYXJjaF9hbGwYAiABKAgiMQoPVGVuYW50VHlwZVF1ZXJ5Eh4KAmlkGAEg",
            "ASgLMhIuVHJhbnNkb2suRGF0YS5VaWQiagoLR3JvdXBzUXVlcnkSHwoDaWRz",
            "GAEgAygLMhIuVHJhbnNkb2suRGF0YS5VaWQSOgoRc3ViamVjdF9hdHRyaWJ1",
            "dGUYAiABKA4yHy5UcmFuc2Rvay5EYXRhLlN1YmplY3RBdHRyaWJ1dGUiMgoP",
            "QnJhbmNoTmFtZVF1ZXJ5Eh8KA2lkcxgBIAMoCzISLlRyYW5zZG9rLkRhdGEu",
            "VWlkKl8KCExpa2VuZXNzEhYKEkxJS0VORVNTX1VOREVGSU5FRBAAEg0KCU5P",
            "VF9FUVVBTBABEg8KC01BWUJFX0VRVUFMEAISEAoMQUxNT1NUX0VRVUFMEAMS",
            "CQoFRVFVQUwQBEIeqgIbVHJhbnNkb2suRGF0YS5DcXJzLlN1YmplY3RzYgZw",
            "cm90bzM="));
      // Registers Likeness as the one top-level enum and sixteen message types, each with its
      // Parser and its C# property names in field order. For example, SubjectSearchResult lists
      // nine names, from Id to EntityId. The outer null declares no extensions, and the four nulls
      // on each message declare no oneofs, nested enums, extensions or nested types.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Telbezo.Data.DataReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Telbezo.Data.Cqrs.Subjects.Likeness), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Subjects.EnsureBranchesCommand), global::Telbezo.Data.Cqrs.Subjects.EnsureBranchesCommand.Parser, new[]{ "BranchIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Subjects.SetSubjectAttributeCommand), global::Telbezo.Data.Cqrs.Subjects.SetSubjectAttributeCommand.Parser, new[]{ "SubjectId", "Attribute" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Subjects.SetSubjectInitialCommand), global::Telbezo.Data.Cqrs.Subjects.SetSubjectInitialCommand.Parser, new[]{ "SubjectId", "Initial" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Subjects.SetSubjectNameCommand), global::Telbezo.Data.Cqrs.Subjects.SetSubjectNameCommand.Parser, new[]{ "SubjectId", "Name" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Subjects.SubjectAttributeQuery), global::Telbezo.Data.Cqrs.Subjects.SubjectAttributeQuery.Parser, new[]{ "Ids" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Subjects.SubjectInitialQuery), global::Telbezo.Data.Cqrs.Subjects.SubjectInitialQuery.Parser, new[]{ "Ids" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Subjects.SubjectTextInitialsQuery), global::Telbezo.Data.Cqrs.Subjects.SubjectTextInitialsQuery.Parser, new[]{ "Ids" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Subjects.SubjectNameQuery), global::Telbezo.Data.Cqrs.Subjects.SubjectNameQuery.Parser, new[]{ "Ids" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Subjects.SubjectBadgeQuery), global::Telbezo.Data.Cqrs.Subjects.SubjectBadgeQuery.Parser, new[]{ "Ids" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Subjects.SubjectLabelsQuery), global::Telbezo.Data.Cqrs.Subjects.SubjectLabelsQuery.Parser, new[]{ "Ids" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Subjects.SubjectSearchQuery), global::Telbezo.Data.Cqrs.Subjects.SubjectSearchQuery.Parser, new[]{ "Tenant", "Provider", "Likeness", "Name1", "Name2", "Street", "Postcode", "City" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Subjects.SubjectSearchResult), global::Telbezo.Data.Cqrs.Subjects.SubjectSearchResult.Parser, new[]{ "Id", "Origin", "Likeness", "Name1", "Name2", "Street", "Postcode", "City", "EntityId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Subjects.MySubjectSearchQuery), global::Telbezo.Data.Cqrs.Subjects.MySubjectSearchQuery.Parser, new[]{ "Name", "SearchAll" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Subjects.TenantTypeQuery), global::Telbezo.Data.Cqrs.Subjects.TenantTypeQuery.Parser, new[]{ "Id" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Subjects.GroupsQuery), global::Telbezo.Data.Cqrs.Subjects.GroupsQuery.Parser, new[]{ "Ids", "SubjectAttribute" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Subjects.BranchNameQuery), global::Telbezo.Data.Cqrs.Subjects.BranchNameQuery.Parser, new[]{ "Ids" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
