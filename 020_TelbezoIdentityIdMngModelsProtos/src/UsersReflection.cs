/*
 * Builds, once per process, the protobuf file descriptor that binds the message classes of this
 * namespace to their wire schema. A static constructor decodes an embedded base64 text into
 * serialized descriptor bytes and passes them, along with the Timestamp well-known descriptor and
 * a table of CLR type information, to FileDescriptor.FromGeneratedCode. The result is cached in a
 * private static field and exposed read-only through Descriptor. Reflection-based features such as
 * JSON formatting or descriptor lookups start from this property, so the CLR runs the constructor
 * before the first read and never runs it again.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Telbezo.Identity.IdMng.Models.Protos {

  /// <summary>Holder for reflection information generated from Protos/users.proto</summary>
  public static partial class UsersReflection {

    #region Descriptor
    /// <summary>File descriptor for Protos/users.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Reading this getter first makes the CLR run the static constructor, so callers always get
      // a fully built descriptor rather than null; the same instance is returned on every call.
      get { return descriptor; }
    }
    /// <summary>
    /// Holds the only descriptor instance, written once by the static constructor; nothing else in
    /// the shown code assigns it, so it is effectively read-only after type initialization.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The CLR runs a static constructor at most once and blocks other threads until it finishes,
    /// so concurrent first reads of Descriptor cannot build two descriptors. If anything in here
    /// throws, the runtime rethrows it as a TypeInitializationException on that access and on every
    /// later use of the class, so the descriptor stays unavailable for the life of the process.
    /// </summary>
    static UsersReflection() {
      // The string pieces are joined before decoding, so the split points carry no meaning and
      // only the concatenated text matters. Convert.FromBase64String throws FormatException for
      // malformed base64, which would surface through the static constructor as described above.
      // The decoded bytes are the serialized schema that FromGeneratedCode parses, and they must
      // stay consistent with the type table passed alongside them.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChJQcm90b3MvdXNlcnMucHJvdG8SBWlkbW5nGh9nb29nbGUvcHJvdG9idWYv",
            "dGltZXN0YW1wLnByb3RvIjwKDFVzZXJzUmVxdWVzdBIOCgZmaWx0ZXIYASAB",
            "KAkSDQoFc3RhcnQYAiABKAUSDQoFY291bnQYAyABKAUiFwoJSWRSZXF1ZXN0",
            "EgoKAmlkGAEgASgFImsKCVVzZXJSZXBseRIPCgdzdWNjZXNzGAEgASgIEhYK",
            "CWVycm9yX21zZxgCIAEoCUgAiAEBEh4KBHVzZXIYAyABKAsyCy5pZG1uZy5V",
            "c2VySAGIAQFCDAoKX2Vycm9yX21zZ0IHCgVfdXNlciKzAQoKVXNlcnNSZXBs",
            "eRIPCgdzdWNjZXNzGAEgASgIEhYKCWVycm9yX21zZxgCIAEoCUgAiAEBEhgK",
            "C3N0YXJ0X2luZGV4GAMgASgFSAGIAQESGAoLdG90YWxfY291bnQYBCABKAVI",
            "AogBARIaCgV1c2VycxgFIAMoCzILLmlkbW5nLlVzZXJCDAoKX2Vycm9yX21z",
            "Z0IOCgxfc3RhcnRfaW5kZXhCDgoMX3RvdGFsX2NvdW50IlIKEVVzZXJVcGRh",
            "dGVSZXF1ZXN0EhkKBHVzZXIYASABKAsyCy5pZG1uZy5Vc2VyEhUKCHBhc3N3",
            "b3JkGAIgASgJSACIAQFCCwoJX3Bhc3N3b3JkIiUKElVzZXJUZW5hbnRzUmVx",
            "dWVzdBIPCgd1c2VyX2lkGAEgASgFImkKEFVzZXJUZW5hbnRzUmVwbHkSDwoH",
            "c3VjY2VzcxgBIAEoCBIWCgllcnJvcl9tc2cYAiABKAlIAIgBARIeCgd0ZW5h",
            "bnRzGAMgAygLMg0uaWRtbmcuVGVuYW50QgwKCl9lcnJvcl9tc2ciTAoXVXBk",
            "YXRlVXNlclRlbmFudFJlcXVlc3QSDwoHdXNlcl9pZBgBIAEoBRIRCgl0ZW5h",
            "bnRfaWQYAiABKAUSDQoFc3RhdGUYAyABKAgiRAoLVXBkYXRlUmVwbHkSDwoH",
            "c3VjY2VzcxgBIAEoCBIWCgllcnJvcl9tc2cYAiABKAlIAIgBAUIMCgpfZXJy",
            "b3JfbXNnIiQKEVVzZXJEZWxldGVSZXF1ZXN0Eg8KB3VzZXJfaWQYASABKAUi",
            "RAoLU2ltcGxlUmVwbHkSDwoHU3VjY2VzcxgBIAEoCBIWCgllcnJvcl9tc2cY",
            "AiABKAlIAIgBAUIMCgpfZXJyb3JfbXNnImoKD1VzZXJDbGFpbXNSZXBseRIP",
            "CgdTdWNjZXNzGAEgASgIEhYKCWVycm9yX21zZxgCIAEoCUgAiAEBEiAKBmNs",
            "YWltcxgDIAMoCzIQLmlkbW5nLlVzZXJDbGFpbUIMCgpfZXJyb3JfbXNnIkAK",
            "EFVzZXJDbGFpbVJlcXVlc3QSDwoHdXNlcl9pZBgBIAEoBRIMCgR0eXBlGAIg",
            "ASgJEg0KBXZhbHVlGAMgASgJIiMKE0NyZWF0ZVRlbmFudFJlcXVlc3QSDAoE",
            "bmFtZRgBIAEoCSJiCgtUb2tlbnNSZXBseRIPCgdzdWNjZXNzGAEgASgIEhYK",
            "CWVycm9yX21zZxgCIAEoCUgAiAEBEhwKBnRva2VucxgDIAMoCzIMLmlkbW5n",
            "LlRva2VuQgwKCl9lcnJvcl9tc2ciVwoSRGVsZXRlVG9rZW5SZXF1ZXN0Eg8K",
            "B3VzZXJfaWQYASABKAUSEAoIdG9rZW5faWQYAiABKAUSHgoEdHlwZRgDIAEo",
            "DjIQLmlkbW5nLlRva2VuVHlwZSIoCglVc2VyQ2xhaW0SDAoEdHlwZRgBIAEo",
            "CRINCgV2YWx1ZRgCIAEoCSKKAQoFVG9rZW4SCgoCaWQYASABKAUSHgoEdHlw",
            "ZRgCIAEoDjIQLmlkbW5nLlRva2VuVHlwZRIrCgdjcmVhdGVkGAMgASgLMhou",
            "Z29vZ2xlLnByb3RvYnVmLlRpbWVzdGFtcBIoCgRsYXN0GAQgASgLMhouZ29v",
            "Z2xlLnByb3RvYnVmLlRpbWVzdGFtcCKHBAoEVXNlchIKCgJJZBgBIAEoBRIS",
            "CgpnaXZlbl9uYW1lGAIgASgJEhMKC2ZhbWlseV9uYW1lGAMgASgJEg8KB3Rl",
            "bmFudHMYBCADKAkSDQoFcm9sZXMYBSADKAkSMwoKYmlydGhfZGF0ZRgGIAEo",
            "CzIaLmdvb2dsZS5wcm90b2J1Zi5UaW1lc3RhbXBIAIgBARIZCgxwYXNzd29y",
            "ZF9zZXQYByABKAhIAYgBARIUCgd0cmFpbmVlGAggASgISAKIAQESFwoKZ2Jy",
            "X251bWJlchgJIAEoCUgDiAEBEhoKDXF1YWxpZmljYXRpb24YCiABKAlIBIgB",
            "ARIfChJleHRlcm5hbF9yZWZlcmVuY2UYCyABKAlIBYgBARIRCgR0b3RwGAwg",
            "ASgJSAaIAQESFwoKdmVyd2FsdHVuZxgNIAEoCEgHiAEBEhQKB3l1YmlrZXkY",
            "DiABKAlICIgBARIWCgl1c2VyX25hbWUYDyABKAlICYgBAUINCgtfYmlydGhf",
            "ZGF0ZUIPCg1fcGFzc3dvcmRfc2V0QgoKCF90cmFpbmVlQg0KC19nYnJfbnVt",
            "YmVyQhAKDl9xdWFsaWZpY2F0aW9uQhUKE19leHRlcm5hbF9yZWZlcmVuY2VC",
            "BwoFX3RvdHBCDQoLX3ZlcndhbHR1bmdCCgoIX3l1YmlrZXlCDAoKX3VzZXJf",
            "bmFtZSIUCgRSb2xlEgwKBG5hbWUYASABKAkiogEKBlRlbmFudBIKCgJpZBgB",
            "IAEoBRIMCgRuYW1lGAIgASgJEhcKCmRlcGxveW1lbnQYAyABKAlIAIgBARIV",
            "CghmZWF0dXJlcxgEIAEoCUgBiAEBEh0KEHVzZXJfaXNfYXNzaWduZWQYBSAB",
            "KAhIAogBAUINCgtfZGVwbG95bWVudEILCglfZmVhdHVyZXNCEwoRX3VzZXJf",
            "aXNfYXNzaWduZWQidAoRQ3JlYXRlVXNlclJlcXVlc3QSEgoKZ2l2ZW5fbmFt",
            "ZRgBIAEoCRITCgtmYW1pbHlfTmFtZRgCIAEoCRIRCgl1c2VyX25hbWUYAyAB",
            "KAkSEgoKdmVyd2FsdHVuZxgEIAEoCBIPCgd0cmFpbmVlGAUgASgIInIKD0Ny",
            "ZWF0ZVVzZXJSZXBseRIPCgdzdWNjZXNzGAEgASgIEhgKC25lbV91c2VyX2lk",
            "GAIgASgFSACIAQESFgoJZXJyb3JfbXNnGAMgASgJSAGIAQFCDgoMX25lbV91",
            "c2VyX2lkQgwKCl9lcnJvcl9tc2ciLwocR2V0QXR0ZXN0YXRpb25PcHRpb25z",
            "UmVxdWVzdBIPCgd1c2VyX2lkGAEgASgFIn8KGkdldEF0dGVzdGF0aW9uT3B0",
            "aW9uc1JlcGx5Eg8KB3N1Y2Nlc3MYASABKAgSGQoMb3B0aW9uc19qc29uGAIg",
            "ASgJSACIAQESFgoJZXJyb3JfbXNnGAMgASgJSAGIAQFCDwoNX29wdGlvbnNf",
            "anNvbkIMCgpfZXJyb3JfbXNnIkgKGVJlZ2lzdGVyQ3JlZGVudGlhbFJlcXVl",
            "c3QSGgoSdG9rZW5fcmVzcG9uc2VfcmF3GAEgASgJEg8KB3VzZXJfaWQYAiAB",
            "KAUiIwoRR2V0VGVuYW50c1JlcXVlc3QSDgoGZmlsdGVyGAEgASgJImgKD0dl",
            "dFRlbmFudHNSZXBseRIPCgdzdWNjZXNzGAEgASgIEhYKCWVycm9yX21zZxgC",
            "IAEoCUgAiAEBEh4KB3RlbmFudHMYAyADKAsyDS5pZG1uZy5UZW5hbnRCDAoK",
            "X2Vycm9yX21zZyJ2Cg5HZXRUZW5hbnRSZXBseRIPCgdzdWNjZXNzGAEgASgI",
            "EhYKCWVycm9yX21zZxgCIAEoCUgAiAEBEiIKBnRlbmFudBgDIAEoCzINLmlk",
            "bW5nLlRlbmFudEgBiAEBQgwKCl9lcnJvcl9tc2dCCQoHX3RlbmFudCJtChNV",
            "cGRhdGVUZW5hbnRSZXF1ZXN0EgoKAmlkGAEgASgFEhcKCmRlcGxveW1lbnQY",
            "AiABKAlIAIgBARIVCghmZWF0dXJlcxgDIAEoCUgBiAEBQg0KC19kZXBsb3lt",
            "ZW50QgsKCV9mZWF0dXJlcyosCglUb2tlblR5cGUSCwoHdW5rbm93bhAAEgcK",
            "A3UyZhABEgkKBWZpZG8yEAIyyQkKBVVzZXJzEjIKCEdldFVzZXJzEhMuaWRt",
            "bmcuVXNlcnNSZXF1ZXN0GhEuaWRtbmcuVXNlcnNSZXBseRI+CgpDcmVhdGVV",
            "c2VyEhguaWRtbmcuQ3JlYXRlVXNlclJlcXVlc3QaFi5pZG1uZy5DcmVhdGVV",
            "c2VyUmVwbHkSLQoHR2V0VXNlchIQLmlkbW5nLklkUmVxdWVzdBoQLmlkbW5n",
            "LlVzZXJSZXBseRI4CgpVcGRhdGVVc2VyEhguaWRtbmcuVXNlclVwZGF0ZVJl",
            "cXVlc3QaEC5pZG1uZy5Vc2VyUmVwbHkSOgoKRGVsZXRlVXNlchIYLmlkbW5n",
            "LlVzZXJEZWxldGVSZXF1ZXN0GhIuaWRtbmcuU2ltcGxlUmVwbHkSRAoOR2V0",
            "VXNlclRlbmFudHMSGS5pZG1uZy5Vc2VyVGVuYW50c1JlcXVlc3QaFy5pZG1u",
            "Zy5Vc2VyVGVuYW50c1JlcGx5EkYKEFVwZGF0ZVVzZXJUZW5hbnQSHi5pZG1u",
            "Zy5VcGRhdGVVc2VyVGVuYW50UmVxdWVzdBoSLmlkbW5nLlVwZGF0ZVJlcGx5",
            "EjkKDUdldFVzZXJDbGFpbXMSEC5pZG1uZy5JZFJlcXVlc3QaFi5pZG1uZy5V",
            "c2VyQ2xhaW1zUmVwbHkSPgoPRGVsZXRlVXNlckNsYWltEhcuaWRtbmcuVXNl",
            "ckNsYWltUmVxdWVzdBoSLmlkbW5nLlNpbXBsZVJlcGx5Ej4KD0NyZWF0ZVVz",
            "ZXJDbGFpbRIXLmlkbW5nLlVzZXJDbGFpbVJlcXVlc3QaEi5pZG1uZy5TaW1w",
            "bGVSZXBseRI1Cg1HZXRVc2VyVG9rZW5zEhAuaWRtbmcuSWRSZXF1ZXN0GhIu",
            "aWRtbmcuVG9rZW5zUmVwbHkSQAoPRGVsZXRlVXNlclRva2VuEhkuaWRtbmcu",
            "RGVsZXRlVG9rZW5SZXF1ZXN0GhIuaWRtbmcuU2ltcGxlUmVwbHkSPgoMQ3Jl",
            "YXRlVGVuYW50EhouaWRtbmcuQ3JlYXRlVGVuYW50UmVxdWVzdBoSLmlkbW5n",
            "LlNpbXBsZVJlcGx5EmcKHUdldEZpZG8yR2V0QXR0ZXN0YXRpb25PcHRpb25z",
            "EiMuaWRtbmcuR2V0QXR0ZXN0YXRpb25PcHRpb25zUmVxdWVzdBohLmlkbW5n",
            "LkdldEF0dGVzdGF0aW9uT3B0aW9uc1JlcGx5ElAKGFJlZ2lzdGVyRmlkbzJD",
            "cmVkZW50aWFscxIgLmlkbW5nLlJlZ2lzdGVyQ3JlZGVudGlhbFJlcXVlc3Qa",
            "Ei5pZG1uZy5TaW1wbGVSZXBseRI+CgpHZXRUZW5hbnRzEhguaWRtbmcuR2V0",
            "VGVuYW50c1JlcXVlc3QaFi5pZG1uZy5HZXRUZW5hbnRzUmVwbHkSNAoJR2V0",
            "VGVuYW50EhAuaWRtbmcuSWRSZXF1ZXN0GhUuaWRtbmcuR2V0VGVuYW50UmVw",
            "bHkSPgoMVXBkYXRlVGVuYW50EhouaWRtbmcuVXBkYXRlVGVuYW50UmVxdWVz",
            "dBoSLmlkbW5nLlNpbXBsZVJlcGx5EjQKDERlbGV0ZVRlbmFudBIQLmlkbW5n",
            "LklkUmVxdWVzdBoSLmlkbW5nLlNpbXBsZVJlcGx5QiiqAiVUcmFuc2Rvay5J",
            "ZGVudGl0eS5JZE1uZy5Nb2RlbHMuUHJvdG9zYgZwcm90bzM="));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Telbezo.Identity.IdMng.Models.Protos.TokenType), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.IdMng.Models.Protos.UsersRequest), global::Telbezo.Identity.IdMng.Models.Protos.UsersRequest.Parser, new[]{ "Filter", "Start", "Count" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.IdMng.Models.Protos.IdRequest), global::Telbezo.Identity.IdMng.Models.Protos.IdRequest.Parser, new[]{ "Id" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.IdMng.Models.Protos.UserReply), global::Telbezo.Identity.IdMng.Models.Protos.UserReply.Parser, new[]{ "Success", "ErrorMsg", "User" }, new[]{ "ErrorMsg", "User" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.IdMng.Models.Protos.UsersReply), global::Telbezo.Identity.IdMng.Models.Protos.UsersReply.Parser, new[]{ "Success", "ErrorMsg", "StartIndex", "TotalCount", "Users" }, new[]{ "ErrorMsg", "StartIndex", "TotalCount" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.IdMng.Models.Protos.UserUpdateRequest), global::Telbezo.Identity.IdMng.Models.Protos.UserUpdateRequest.Parser, new[]{ "User", "Password" }, new[]{ "Password" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.IdMng.Models.Protos.UserTenantsRequest), global::Telbezo.Identity.IdMng.Models.Protos.UserTenantsRequest.Parser, new[]{ "UserId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.IdMng.Models.Protos.UserTenantsReply), global::Telbezo.Identity.IdMng.Models.Protos.UserTenantsReply.Parser, new[]{ "Success", "ErrorMsg", "Tenants" }, new[]{ "ErrorMsg" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.IdMng.Models.Protos.UpdateUserTenantRequest), global::Telbezo.Identity.IdMng.Models.Protos.UpdateUserTenantRequest.Parser, new[]{ "UserId", "TenantId", "State" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.IdMng.Models.Protos.UpdateReply), global::Telbezo.Identity.IdMng.Models.Protos.UpdateReply.Parser, new[]{ "Success", "ErrorMsg" }, new[]{ "ErrorMsg" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.IdMng.Models.Protos.UserDeleteRequest), global::Telbezo.Identity.IdMng.Models.Protos.UserDeleteRequest.Parser, new[]{ "UserId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.IdMng.Models.Protos.SimpleReply), global::Telbezo.Identity.IdMng.Models.Protos.SimpleReply.Parser, new[]{ "Success", "ErrorMsg" }, new[]{ "ErrorMsg" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.IdMng.Models.Protos.UserClaimsReply), global::Telbezo.Identity.IdMng.Models.Protos.UserClaimsReply.Parser, new[]{ "Success", "ErrorMsg", "Claims" }, new[]{ "ErrorMsg" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.IdMng.Models.Protos.UserClaimRequest), global::Telbezo.Identity.IdMng.Models.Protos.UserClaimRequest.Parser, new[]{ "UserId", "Type", "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.IdMng.Models.Protos.CreateTenantRequest), global::Telbezo.Identity.IdMng.Models.Protos.CreateTenantRequest.Parser, new[]{ "Name" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.IdMng.Models.Protos.TokensReply), global::Telbezo.Identity.IdMng.Models.Protos.TokensReply.Parser, new[]{ "Success", "ErrorMsg", "Tokens" }, new[]{ "ErrorMsg" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.IdMng.Models.Protos.DeleteTokenRequest), global::Telbezo.Identity.IdMng.Models.Protos.DeleteTokenRequest.Parser, new[]{ "UserId", "TokenId", "Type" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.IdMng.Models.Protos.UserClaim), global::Telbezo.Identity.IdMng.Models.Protos.UserClaim.Parser, new[]{ "Type", "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.IdMng.Models.Protos.Token), global::Telbezo.Identity.IdMng.Models.Protos.Token.Parser, new[]{ "Id", "Type", "Created", "Last" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.IdMng.Models.Protos.User), global::Telbezo.Identity.IdMng.Models.Protos.User.Parser, new[]{ "Id", "GivenName", "FamilyName", "Tenants", "Roles", "BirthDate", "PasswordSet", "Trainee", "GbrNumber", "Qualification", "ExternalReference", "Totp", "Verwaltung", "Yubikey", "UserName" }, new[]{ "BirthDate", "PasswordSet", "Trainee", "GbrNumber", "Qualification", "ExternalReference", "Totp", "Verwaltung", "Yubikey", "UserName" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.IdMng.Models.Protos.Role), global::Telbezo.Identity.IdMng.Models.Protos.Role.Parser, new[]{ "Name" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.IdMng.Models.Protos.Tenant), global::Telbezo.Identity.IdMng.Models.Protos.Tenant.Parser, new[]{ "Id", "Name", "Deployment", "Features", "UserIsAssigned" }, new[]{ "Deployment", "Features", "UserIsAssigned" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.IdMng.Models.Protos.CreateUserRequest), global::Telbezo.Identity.IdMng.Models.Protos.CreateUserRequest.Parser, new[]{ "GivenName", "FamilyName", "UserName", "Verwaltung", "Trainee" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.IdMng.Models.Protos.CreateUserReply), global::Telbezo.Identity.IdMng.Models.Protos.CreateUserReply.Parser, new[]{ "Success", "NemUserId", "ErrorMsg" }, new[]{ "NemUserId", "ErrorMsg" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.IdMng.Models.Protos.GetAttestationOptionsRequest), global::Telbezo.Identity.IdMng.Models.Protos.GetAttestationOptionsRequest.Parser, new[]{ "UserId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.IdMng.Models.Protos.GetAttestationOptionsReply), global::Telbezo.Identity.IdMng.Models.Protos.GetAttestationOptionsReply.Parser, new[]{ "Success", "OptionsJson", "ErrorMsg" }, new[]{ "OptionsJson", "ErrorMsg" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.IdMng.Models.Protos.RegisterCredentialRequest), global::Telbezo.Identity.IdMng.Models.Protos.RegisterCredentialRequest.Parser, new[]{ "TokenResponseRaw", "UserId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.IdMng.Models.Protos.GetTenantsRequest), global::Telbezo.Identity.IdMng.Models.Protos.GetTenantsRequest.Parser, new[]{ "Filter" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.IdMng.Models.Protos.GetTenantsReply), global::Telbezo.Identity.IdMng.Models.Protos.GetTenantsReply.Parser, new[]{ "Success", "ErrorMsg", "Tenants" }, new[]{ "ErrorMsg" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.IdMng.Models.Protos.GetTenantReply), global::Telbezo.Identity.IdMng.Models.Protos.GetTenantReply.Parser, new[]{ "Success", "ErrorMsg", "Tenant" }, new[]{ "ErrorMsg", "Tenant" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.IdMng.Models.Protos.UpdateTenantRequest), global::Telbezo.Identity.IdMng.Models.Protos.UpdateTenantRequest.Parser, new[]{ "Id", "Deployment", "Features" }, new[]{ "Deployment", "Features" }, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
