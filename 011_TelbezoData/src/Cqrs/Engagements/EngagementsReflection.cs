#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Telbezo.Data.Cqrs.Engagements {

#region Static file descriptor
/// <summary>
/// Static holder whose only state is the descriptor built on first use; it has no instance members
/// and no setters, so the descriptor is fixed for the life of the application domain once the type
/// initializer has run.
/// </summary>
public static class EngagementsReflection {

  /// <summary>
  /// Stays null until the static constructor assigns it; since the runtime runs that constructor
  /// before any static member is read, callers of Descriptor never observe the unset value unless
  /// initialization throws.
  /// </summary>
  private static pbr::FileDescriptor descriptor;

  /// <summary>
  /// Returns the shared descriptor without copying or rebuilding it, so every caller gets the same
  /// object. Reading it is what triggers the static constructor, and that in turn triggers the
  /// initializers of the two dependency reflection classes it references.
  /// </summary>
  public static pbr::FileDescriptor Descriptor =>
      descriptor;
  /// <summary>
  /// Runs at most once per application domain, and the runtime serializes it across threads, so no
  /// locking is needed here. If decoding or descriptor building throws, the type is left unusable
  /// and later accesses surface a TypeInitializationException rather than retrying, which would
  /// also break every message type that depends on this descriptor.
  /// </summary>
  static EngagementsReflection() {
    // The serialized descriptor is split into many short base64 chunks only so each line stays
    // readable; they carry meaning only after being concatenated in exactly this order, because
    // base64 groups can straddle chunk boundaries. Changing, dropping or reordering any chunk
    // makes the decode or the descriptor parse fail inside the type initializer.
    string[] descriptorData = new string[] {
      "CiJDUVJTL0VuZ2FnZW1lbnRzL2VuZ2FnZW1lbnRzLnByb3RvEh5UcmFuc2Rv",
      "ay5EYXRhLkNxcnMuRW5nYWdlbWVudHMaD2RhdGEvZGF0YS5wcm90bxoPY3Fy",
      "cy9jcXJzLnByb3RvIv4BChtTZXRTdWJqZWN0RW5nYWdlbWVudENvbW1hbmQS",
      "JgoKc3ViamVjdF9pZBgBIAEoCzISLlRyYW5zZG9rLkRhdGEuVWlkEjEKFWVu",
      "Z2FnZWRfYXRfc3ViamVjdF9pZBgCIAEoCzISLlRyYW5zZG9rLkRhdGEuVWlk",
      "EiYKBGRhdGUYAyABKAsyGC5UcmFuc2Rvay5EYXRhLkxvY2FsRGF0ZRISCgpj",
      "b250ZXh0X2lkGAQgASgFEg4KBnJlbW92ZRgFIAEoCBIMCgRzb3J0GAYgASgF",
      "EgwKBG5vdGUYByABKAkSDgoGdGltaW5nGAggASgJEgwKBHNwYW4YCSABKAUi",
      "OwofU2V0U3ViamVjdEVuZ2FnZW1lbnROb3RlQ29tbWFuZBIKCgJpZBgBIAEo",
      "BRIMCgRub3RlGAIgASgJIvcBChpHZXRTdWJqZWN0RW5nYWdlbWVudHNRdWVy",
      "eRIxChVlbmdhZ2VkX2F0X3N1YmplY3RfaWQYASABKAsyEi5UcmFuc2Rvay5E",
      "YXRhLlVpZBIrCglkYXRlX2Zyb20YAiABKAsyGC5UcmFuc2Rvay5EYXRhLkxv",
      "Y2FsRGF0ZRIpCgdkYXRlX3RvGAMgASgLMhguVHJhbnNkb2suRGF0YS5Mb2Nh",
      "bERhdGUSEgoKY29udGV4dF9pZBgEIAEoBRISCgpzaG93X3NwYW5zGAUgASgI",
      "EiYKCnN1YmplY3RfaWQYBiABKAsyEi5UcmFuc2Rvay5EYXRhLlVpZCLiAgoi",
      "R2V0U3ViamVjdEVuZ2FnZW1lbnRzT2ZTb3VyY2VRdWVyeRIrCglkYXRlX2Zy",
      "b20YAiABKAsyGC5UcmFuc2Rvay5EYXRhLkxvY2FsRGF0ZRIpCgdkYXRlX3Rv",
      "GAMgASgLMhguVHJhbnNkb2suRGF0YS5Mb2NhbERhdGUSJgoIZ3JvdXBfaWQY",
      "ASABKAsyEi5UcmFuc2Rvay5EYXRhLlVpZEgAEicKCWJyYW5jaF9pZBgEIAEo",
      "CzISLlRyYW5zZG9rLkRhdGEuVWlkSAASMQoTb3duZWRfYnlfc3ViamVjdF9p",
      "ZBgFIAEoCzISLlRyYW5zZG9rLkRhdGEuVWlkSAASKwoNb2Zfc3ViamVjdF9p",
      "ZBgGIAEoCzISLlRyYW5zZG9rLkRhdGEuVWlkSAASEgoKY29udGV4dF9pZBgH",
      "IAEoBRISCgpzaG93X3NwYW5zGAggASgIQgsKCXNvdXJjZV9pZCLFAgoRU3Vi",
      "amVjdEVuZ2FnZW1lbnQSCgoCaWQYASABKAUSJgoKc3ViamVjdF9pZBgCIAEo",
      "CzISLlRyYW5zZG9rLkRhdGEuVWlkEjEKFWVuZ2FnZWRfYXRfc3ViamVjdF9p",
      "ZBgDIAEoCzISLlRyYW5zZG9rLkRhdGEuVWlkEicKC2VudHJ5X2J5X2lkGAQg",
      "ASgLMhIuVHJhbnNkb2suRGF0YS5VaWQSJgoEZGF0ZRgFIAEoCzIYLlRyYW5z",
      "ZG9rLkRhdGEuTG9jYWxEYXRlEhIKCmNvbnRleHRfaWQYBiABKAUSDAoEc29y",
      "dBgHIAEoBRIMCgRub3RlGAggASgJEg4KBnRpbWluZxgJIAEoCRIMCgRzcGFu",
      "GAogASgFEioKCGVudHJ5X2F0GAsgASgLMhguVHJhbnNkb2suRGF0YS5Mb2Nh",
      "bERhdGUi/wEKHlN1YmplY3RFbmdhZ2VtZW50RW50cmllc1BlckRheRImCgpz",
      "dWJqZWN0X2lkGAEgASgLMhIuVHJhbnNkb2suRGF0YS5VaWQSJgoEZGF0ZRgC",
      "IAEoCzIYLlRyYW5zZG9rLkRhdGEuTG9jYWxEYXRlEkcKB2VudHJpZXMYAyAD",
      "KAsyNi5UcmFuc2Rvay5EYXRhLkNxcnMuRW5nYWdlbWVudHMuU3ViamVjdEVu",
      "Z2FnZW1lbnRFbnRyeRJECgVub3RlcxgEIAMoCzI1LlRyYW5zZG9rLkRhdGEu",
      "Q3Fycy5FbmdhZ2VtZW50cy5TdWJqZWN0RW5nYWdlbWVudE5vdGUi7AMKFVN1",
      "YmplY3RFbmdhZ2VtZW50Tm90ZRIeCgJpZBgBIAEoCzISLlRyYW5zZG9rLkRh",
      "dGEuVWlkEiYKCnN1YmplY3RfaWQYAiABKAsyEi5UcmFuc2Rvay5EYXRhLlVp",
      "ZBImCgRmcm9tGAMgASgLMhguVHJhbnNkb2suRGF0YS5Mb2NhbERhdGUSJAoC",
      "dG8YBCABKAsyGC5UcmFuc2Rvay5EYXRhLkxvY2FsRGF0ZRISCgpjdXJyZW50",
      "X25yGAUgASgFEgwKBHRleHQYBiABKAkSDgoGYXV0aG9yGAcgASgJEg4KBnRh",
      "Z2dlZBgIIAEoCRILCgNhdHMYCSABKAkSJwoLcmVhZF9ieV9pZHMYCiADKAsy",
      "Ei5UcmFuc2Rvay5EYXRhLlVpZBIPCgdyZWFkX2J5GAsgASgJEhIKCmlzX2Rl",
      "bGV0ZWQYDCABKAgSDwoHaXNfbWluZRgNIAEoCBIOCgZpc19uZXcYDiABKAgS",
      "LwoTc3ViamVjdF90YWdnZWRfZmVlZBgPIAMoCzISLlRyYW5zZG9rLkRhdGEu",
      "VWlkEk4KCGNvbW1lbnRzGBAgAygLMjwuVHJhbnNkb2suRGF0YS5DcXJzLkVu",
      "Z2FnZW1lbnRzLlN1YmplY3RFbmdhZ2VtZW50Tm90ZUNvbW1lbnQiiwEKHFN1",
      "YmplY3RFbmdhZ2VtZW50Tm90ZUNvbW1lbnQSHgoCaWQYASABKAsyEi5UcmFu",
      "c2Rvay5EYXRhLlVpZBIMCgR0ZXh0GAIgASgJEgwKBGRhdGUYAyABKAkSDgoG",
      "YXV0aG9yGAQgASgJEg8KB2lzX21pbmUYBSABKAgSDgoGaXNfbmV3GAYgASgI",
      "IqIBChZTdWJqZWN0RW5nYWdlbWVudEVudHJ5EiYKCnN1YmplY3RfaWQYASAB",
      "KAsyEi5UcmFuc2Rvay5EYXRhLlVpZBIMCgRuYW1lGAIgASgJEgwKBGluZm8Y",
      "AyABKAkSDAoEc29ydBgEIAEoBRImCgRkYXRlGAUgASgLMhguVHJhbnNkb2su",
      "RGF0YS5Mb2NhbERhdGUSDgoGYmFkZ2VzGAYgASgJIsEBChZTdWJqZWN0RW5n",
      "YWdlbWVudFNjb3BlEk8KB2VudHJpZXMYASADKAsyPi5UcmFuc2Rvay5EYXRh",
      "LkNxcnMuRW5nYWdlbWVudHMuU3ViamVjdEVuZ2FnZW1lbnRFbnRyaWVzUGVy",
      "RGF5Ei0KBW5hbWVzGAIgAygLMh4uVHJhbnNkb2suRGF0YS5DcXJzLklkV2l0",
      "aFRleHQSJwoFZGF0ZXMYAyADKAsyGC5UcmFuc2Rvay5EYXRhLkxvY2FsRGF0",
      "ZSLoAgoeR2V0U3ViamVjdEVuZ2FnZW1lbnRTY29wZVF1ZXJ5EicKC3N1Ympl",
      "Y3RfaWRzGAEgAygLMhIuVHJhbnNkb2suRGF0YS5VaWQSTgoTc3ViamVjdF9l",
      "bmdhZ2VtZW50cxgCIAMoCzIxLlRyYW5zZG9rLkRhdGEuQ3Fycy5FbmdhZ2Vt",
      "ZW50cy5TdWJqZWN0RW5nYWdlbWVudBImCgRmcm9tGAMgASgLMhguVHJhbnNk",
      "b2suRGF0YS5Mb2NhbERhdGUSJAoCdG8YBCABKAsyGC5UcmFuc2Rvay5EYXRh",
      "LkxvY2FsRGF0ZRISCgp3aXRoX25vdGVzGAUgASgIEhQKDHdpdGhfYWRkcmVz",
      "cxgGIAEoCBIRCgl3aXRoX2NpdHkYByABKAgSEgoKd2l0aF9zcGFucxgIIAEo",
      "CBISCgp3aXRoX3Bob25lGAkgASgIEhoKEndpdGhfYmlydGhkYXlfaW5mbxgK",
      "IAEoCCLFAQocR2V0U3ViamVjdEVuZ2FnZW1lbnRQZGZRdWVyeRJNCgVxdWVy",
      "eRgBIAEoCzI+LlRyYW5zZG9rLkRhdGEuQ3Fycy5FbmdhZ2VtZW50cy5HZXRT",
      "dWJqZWN0RW5nYWdlbWVudFNjb3BlUXVlcnkSVgoIc2V0dGluZ3MYAiABKAsy",
      "RC5UcmFuc2Rvay5EYXRhLkNxcnMuRW5nYWdlbWVudHMuR2V0U3ViamVjdEVu",
      "Z2FnZW1lbnRQZGZRdWVyeVNldHRpbmdzIrcBCiRHZXRTdWJqZWN0RW5nYWdl",
      "bWVudFBkZlF1ZXJ5U2V0dGluZ3MSQAoLcGFnZV9mb3JtYXQYASABKA4yKy5U",
      "cmFuc2Rvay5EYXRhLkNxcnMuRW5nYWdlbWVudHMuUGFnZUZvcm1hdHMSHgoW",
      "c3BhY2VfYmV0d2Vlbl9zdWJqZWN0cxgCIAEoCBIcChRuZXdfcGFnZV9wZXJf",
      "c3ViamVjdBgDIAEoCBIPCgdhc19saXN0GAQgASgIInMKGkdldEVuZ2FnZWRB",
      "dFN1YmplY3RzUmVzdWx0EiYKCnN1YmplY3RfaWQYASABKAsyEi5UcmFuc2Rv",
      "ay5EYXRhLlVpZBItCgtlbmdhZ2VtZW50cxgCIAMoCzIYLlRyYW5zZG9rLkRh",
      "dGEuTG9jYWxEYXRlIs8BChxNb3ZlU3ViamVjdEVuZ2FnZW1lbnRDb21tYW5k",
      "EgwKBHNvcnQYASABKAUSCgoCaWQYAiABKAUSJgoKc3ViamVjdF9pZBgDIAEo",
      "CzISLlRyYW5zZG9rLkRhdGEuVWlkEjEKFWVuZ2FnZWRfYXRfc3ViamVjdF9p",
      "ZBgEIAEoCzISLlRyYW5zZG9rLkRhdGEuVWlkEiYKBGRhdGUYBSABKAsyGC5U",
      "cmFuc2Rvay5EYXRhLkxvY2FsRGF0ZRISCgpjb250ZXh0X2lkGAYgASgFIswB",
      "ChRHZXRTdWJqZWN0VG91cnNRdWVyeRInCgtzdWJqZWN0X2lkcxgBIAMoCzIS",
      "LlRyYW5zZG9rLkRhdGEuVWlkEiYKBGZyb20YAiABKAsyGC5UcmFuc2Rvay5E",
      "YXRhLkxvY2FsRGF0ZRIkCgJ0bxgDIAEoCzIYLlRyYW5zZG9rLkRhdGEuTG9j",
      "YWxEYXRlEj0KBHR5cGUYBCABKA4yLy5UcmFuc2Rvay5EYXRhLkNxcnMuRW5n",
      "YWdlbWVudHMuU3ViamVjdFRvdXJUeXBlIqQCChVHZXRTdWJqZWN0VG91cnNS",
      "ZXN1bHQSJgoEZGF0ZRgBIAEoCzIYLlRyYW5zZG9rLkRhdGEuTG9jYWxEYXRl",
      "EiYKCnN1YmplY3RfaWQYAiABKAsyEi5UcmFuc2Rvay5EYXRhLlVpZBI9CgR0",
      "eXBlGAMgASgOMi8uVHJhbnNkb2suRGF0YS5DcXJzLkVuZ2FnZW1lbnRzLlN1",
      "YmplY3RUb3VyVHlwZRIyChZlbmdhZ2VkX2F0X3N1YmplY3RfaWRzGAQgAygL",
      "MhIuVHJhbnNkb2suRGF0YS5VaWQSSAoFbm90ZXMYBiADKAsyOS5UcmFuc2Rv",
      "ay5EYXRhLkNxcnMuRW5nYWdlbWVudHMuR2V0U3ViamVjdFRvdXJzUmVzdWx0",
      "Tm90ZSJRChlHZXRTdWJqZWN0VG91cnNSZXN1bHROb3RlEiYKCnN1YmplY3Rf",
      "aWQYASABKAsyEi5UcmFuc2Rvay5EYXRhLlVpZBIMCgRub3RlGAIgASgJIpAB",
      "ChdHZXRTdWJqZWN0RGF0ZUluZm9RdWVyeRImCgRmcm9tGAEgASgLMhguVHJh",
      "bnNkb2suRGF0YS5Mb2NhbERhdGUSJAoCdG8YAiABKAsyGC5UcmFuc2Rvay5E",
      "YXRhLkxvY2FsRGF0ZRInCgtzdWJqZWN0X2lkcxgDIAMoCzISLlRyYW5zZG9r",
      "LkRhdGEuVWlkIn0KHUdldFN1YmplY3REYXRlSW5mb1F1ZXJ5UmVzdWx0EiYK",
      "CnN1YmplY3RfaWQYASABKAsyEi5UcmFuc2Rvay5EYXRhLlVpZBImCgRkYXRl",
      "GAIgASgLMhguVHJhbnNkb2suRGF0YS5Mb2NhbERhdGUSDAoEaW5mbxgDIAEo",
      "CSqUAQoLUGFnZUZvcm1hdHMSHAoYUEFHRV9GT1JNQVRTX1VOU1BFQ0lGSUVE",
      "EAASDwoLQTRfUE9SVFJBSVQQARIQCgxBNF9MQU5EU0NBUEUQAhIPCgtBM19Q",
      "T1JUUkFJVBADEhAKDEEzX0xBTkRTQ0FQRRAEEg8KC0E1X1BPUlRSQUlUEAUS",
      "EAoMQTVfTEFORFNDQVBFEAYqXwoPU3ViamVjdFRvdXJUeXBlEiEKHVNVQkpF",
      "Q1RfVE9VUl9UWVBFX1VOU1BFQ0lGSUVEEAASCgoGUExBTkVEEAESCgoGQUNU",
      "VUFMEAISEQoNUExBTkVEX0FDVFVBTBADQiGqAh5UcmFuc2Rvay5EYXRhLkNx",
      "cnMuRW5nYWdlbWVudHNiBnByb3RvMw=="};
    descriptor = pbr::FileDescriptor.FromGeneratedCode(global::System.Convert.FromBase64String(string.Concat(descriptorData)),
        new pbr::FileDescriptor[] { global::Telbezo.Data.DataReflection.Descriptor, CqrsReflection.Descriptor, },
        new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Telbezo.Data.Cqrs.Engagements.PageFormats), typeof(global::Telbezo.Data.Cqrs.Engagements.SubjectTourType), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Engagements.SetSubjectEngagementCommand), global::Telbezo.Data.Cqrs.Engagements.SetSubjectEngagementCommand.Parser, new[]{ "SubjectId", "EngagedAtSubjectId", "Date", "ContextId", "Remove", "Sort", "Note", "Timing", "Span" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Engagements.SetSubjectEngagementNoteCommand), global::Telbezo.Data.Cqrs.Engagements.SetSubjectEngagementNoteCommand.Parser, new[]{ "Id", "Note" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Engagements.GetSubjectEngagementsQuery), global::Telbezo.Data.Cqrs.Engagements.GetSubjectEngagementsQuery.Parser, new[]{ "EngagedAtSubjectId", "DateFrom", "DateTo", "ContextId", "ShowSpans", "SubjectId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Engagements.GetSubjectEngagementsOfSourceQuery), global::Telbezo.Data.Cqrs.Engagements.GetSubjectEngagementsOfSourceQuery.Parser, new[]{ "DateFrom", "DateTo", "GroupId", "BranchId", "OwnedBySubjectId", "OfSubjectId", "ContextId", "ShowSpans" }, new[]{ "SourceId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Engagements.SubjectEngagement), global::Telbezo.Data.Cqrs.Engagements.SubjectEngagement.Parser, new[]{ "Id", "SubjectId", "EngagedAtSubjectId", "EntryById", "Date", "ContextId", "Sort", "Note", "Timing", "Span", "EntryAt" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Engagements.SubjectEngagementEntriesPerDay), global::Telbezo.Data.Cqrs.Engagements.SubjectEngagementEntriesPerDay.Parser, new[]{ "SubjectId", "Date", "Entries", "Notes" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Engagements.SubjectEngagementNote), global::Telbezo.Data.Cqrs.Engagements.SubjectEngagementNote.Parser, new[]{ "Id", "SubjectId", "From", "To", "CurrentNr", "Text", "Author", "Tagged", "Ats", "ReadByIds", "ReadBy", "IsDeleted", "IsMine", "IsNew", "SubjectTaggedFeed", "Comments" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Engagements.SubjectEngagementNoteComment), global::Telbezo.Data.Cqrs.Engagements.SubjectEngagementNoteComment.Parser, new[]{ "Id", "Text", "Date", "Author", "IsMine", "IsNew" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Engagements.SubjectEngagementEntry), global::Telbezo.Data.Cqrs.Engagements.SubjectEngagementEntry.Parser, new[]{ "SubjectId", "Name", "Info", "Sort", "Date", "Badges" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Engagements.SubjectEngagementScope), global::Telbezo.Data.Cqrs.Engagements.SubjectEngagementScope.Parser, new[]{ "Entries", "Names", "Dates" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Engagements.GetSubjectEngagementScopeQuery), global::Telbezo.Data.Cqrs.Engagements.GetSubjectEngagementScopeQuery.Parser, new[]{ "SubjectIds", "SubjectEngagements", "From", "To", "WithNotes", "WithAddress", "WithCity", "WithSpans", "WithPhone", "WithBirthdayInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Engagements.GetSubjectEngagementPdfQuery), global::Telbezo.Data.Cqrs.Engagements.GetSubjectEngagementPdfQuery.Parser, new[]{ "Query", "Settings" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Engagements.GetSubjectEngagementPdfQuerySettings), global::Telbezo.Data.Cqrs.Engagements.GetSubjectEngagementPdfQuerySettings.Parser, new[]{ "PageFormat", "SpaceBetweenSubjects", "NewPagePerSubject", "AsList" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Engagements.GetEngagedAtSubjectsResult), global::Telbezo.Data.Cqrs.Engagements.GetEngagedAtSubjectsResult.Parser, new[]{ "SubjectId", "Engagements" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Engagements.MoveSubjectEngagementCommand), global::Telbezo.Data.Cqrs.Engagements.MoveSubjectEngagementCommand.Parser, new[]{ "Sort", "Id", "SubjectId", "EngagedAtSubjectId", "Date", "ContextId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Engagements.GetSubjectToursQuery), global::Telbezo.Data.Cqrs.Engagements.GetSubjectToursQuery.Parser, new[]{ "SubjectIds", "From", "To", "Type" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Engagements.GetSubjectToursResult), global::Telbezo.Data.Cqrs.Engagements.GetSubjectToursResult.Parser, new[]{ "Date", "SubjectId", "Type", "EngagedAtSubjectIds", "Notes" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Engagements.GetSubjectToursResultNote), global::Telbezo.Data.Cqrs.Engagements.GetSubjectToursResultNote.Parser, new[]{ "SubjectId", "Note" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Engagements.GetSubjectDateInfoQuery), global::Telbezo.Data.Cqrs.Engagements.GetSubjectDateInfoQuery.Parser, new[]{ "From", "To", "SubjectIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Engagements.GetSubjectDateInfoQueryResult), global::Telbezo.Data.Cqrs.Engagements.GetSubjectDateInfoQueryResult.Parser, new[]{ "SubjectId", "Date", "Info" }, null, null, null, null)
          }));
  }
  #endregion
}

}
#endregion Designer generated code
