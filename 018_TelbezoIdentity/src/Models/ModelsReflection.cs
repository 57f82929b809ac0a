#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Telbezo.Identity.Models {

  /// <summary>Holder for reflection information generated from Models/models.proto</summary>
  public static class ModelsReflection {

    #region Descriptor
    /// <summary>
    /// Backing store for Descriptor. Only the static constructor below assigns it, and there is no
    /// setter, so once type initialization succeeds every read sees the same FileDescriptor
    /// instance. Because the CLR finishes the static constructor before any static member is used,
    /// a caller never reads this field while it is still null. If initialization throws instead,
    /// the field is never reached at all.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Entry point for reflection over the models: message descriptors, field lists and names come
    /// from the object returned here. The getter does no work of its own. Any cost of decoding and
    /// cross-linking the descriptor is paid once, on the first touch of any static member of this
    /// class. Because the descriptor lists the Timestamp file as a dependency, reading it also
    /// forces that library type's own descriptor to be built first.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      // Plain field read with no lazy check or lock. The one-time, thread-safe setup comes
      // entirely from the runtime's guarantee for static constructors, so no extra synchronization
      // is needed here.
      get { return descriptor; }
    }

    /// <summary>
    /// Runs at most once per application domain, and the runtime serializes it, so concurrent first
    /// readers wait rather than seeing a half-built descriptor. If anything inside throws, the
    /// failure surfaces as a TypeInitializationException. Examples are invalid Base64, bytes that
    /// do not parse, or a mismatch between the bytes and the CLR type table. After such a failure,
    /// every later access to this class rethrows that exception for the life of the domain, so the
    /// error cannot be retried away.
    /// </summary>
    static ModelsReflection() {
      // The fragments are joined in their listed order into one Base64 text before decoding. The
      // split points carry no meaning, but any edited character, dropped fragment or change of
      // order corrupts the decoded bytes. Convert.FromBase64String throws FormatException when a
      // character falls outside the Base64 alphabet or the padded length is wrong. Even bytes that
      // decode cleanly are still validated by the descriptor parser in the next step.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChNNb2RlbHMvbW9kZWxzLnByb3RvEgZQcm90b3MaH2dvb2dsZS9wcm90b2J1",
            "Zi90aW1lc3RhbXAucHJvdG8i2gEKDFVzZXJzUmVxdWVzdBIOCgZmaWx0ZXIY",
            "ASABKAkSDQoFc3RhcnQYAiABKAUSDQoFY291bnQYAyABKAUSGgoNdGVuYW50",
            "X2ZpbHRlchgEIAEoCUgAiAEBEhYKCW5vX3RlbmFudBgFIAEoCEgBiAEBEhUK",
            "CG5vX3Rva2VuGAYgASgISAKIAQESFgoJb2xkX3Rva2VuGAcgASgISAOIAQFC",
            "EAoOX3RlbmFudF9maWx0ZXJCDAoKX25vX3RlbmFudEILCglfbm9fdG9rZW5C",
            "DAoKX29sZF90b2tlbiIXCglJZFJlcXVlc3QSCgoCaWQYASABKAkibAoJVXNl",
            "clJlcGx5Eg8KB3N1Y2Nlc3MYASABKAgSFgoJZXJyb3JfbXNnGAIgASgJSACI",
            "AQESHwoEdXNlchgDIAEoCzIMLlByb3Rvcy5Vc2VySAGIAQFCDAoKX2Vycm9y",
            "X21zZ0IHCgVfdXNlciJYCgdJZFJlcGx5Eg8KB3N1Y2Nlc3MYASABKAgSFgoJ",
            "ZXJyb3JfbXNnGAIgASgJSACIAQESDwoCaWQYAyABKAlIAYgBAUIMCgpfZXJy",
            "b3JfbXNnQgUKA19pZCK0AQoKVXNlcnNSZXBseRIPCgdzdWNjZXNzGAEgASgI",
            "EhYKCWVycm9yX21zZxgCIAEoCUgAiAEBEhgKC3N0YXJ0X2luZGV4GAMgASgF",
            "SAGIAQESGAoLdG90YWxfY291bnQYBCABKAVIAogBARIbCgV1c2VycxgFIAMo",
            "CzIMLlByb3Rvcy5Vc2VyQgwKCl9lcnJvcl9tc2dCDgoMX3N0YXJ0X2luZGV4",
            "Qg4KDF90b3RhbF9jb3VudCJaChBVc2VyVGVuYW50c1JlcGx5Eg8KB3N1Y2Nl",
            "c3MYASABKAgSFgoJZXJyb3JfbXNnGAIgASgJSACIAQESDwoHdGVuYW50cxgD",
            "IAMoCUIMCgpfZXJyb3JfbXNnIkkKF1VwZGF0ZVVzZXJUZW5hbnRSZXF1ZXN0",
            "Eg8KB3VzZXJfaWQYASABKAkSDgoGdGVuYW50GAIgASgJEg0KBXN0YXRlGAMg",
            "ASgIIkQKC1NpbXBsZVJlcGx5Eg8KB1N1Y2Nlc3MYASABKAgSFgoJZXJyb3Jf",
            "bXNnGAIgASgJSACIAQFCDAoKX2Vycm9yX21zZyJrCg9Vc2VyQ2xhaW1zUmVw",
            "bHkSDwoHU3VjY2VzcxgBIAEoCBIWCgllcnJvcl9tc2cYAiABKAlIAIgBARIh",
            "CgZjbGFpbXMYAyADKAsyES5Qcm90b3MuVXNlckNsYWltQgwKCl9lcnJvcl9t",
            "c2ciQAoQVXNlckNsYWltUmVxdWVzdBIPCgd1c2VyX2lkGAEgASgJEgwKBHR5",
            "cGUYAiABKAkSDQoFdmFsdWUYAyABKAkiNwoSU2V0UGFzc3dvcmRSZXF1ZXN0",
            "Eg8KB3VzZXJfaWQYASABKAkSEAoIcGFzc3dvcmQYAiABKAkiJQoTQ3JlYXRl",
            "VGVuYW50UmVxdWVzdBIOCgZ0ZW5hbnQYASABKAkihwEKC1Rva2Vuc1JlcGx5",
            "Eg8KB3N1Y2Nlc3MYASABKAgSFgoJZXJyb3JfbXNnGAIgASgJSACIAQESHQoG",
            "dG9rZW5zGAMgAygLMg0uUHJvdG9zLlRva2VuEhUKCGlzX2RlcG90GAQgASgI",
            "SAGIAQFCDAoKX2Vycm9yX21zZ0ILCglfaXNfZGVwb3QiNwoSRGVsZXRlVG9r",
            "ZW5SZXF1ZXN0Eg8KB3VzZXJfaWQYASABKAkSEAoIdG9rZW5faWQYAiABKAki",
            "KAoJVXNlckNsYWltEgwKBHR5cGUYASABKAkSDQoFdmFsdWUYAiABKAkiagoF",
            "VG9rZW4SCgoCaWQYASABKAkSKwoHY3JlYXRlZBgCIAEoCzIaLmdvb2dsZS5w",
            "cm90b2J1Zi5UaW1lc3RhbXASKAoEbGFzdBgDIAEoCzIaLmdvb2dsZS5wcm90",
            "b2J1Zi5UaW1lc3RhbXAihwQKBFVzZXISCgoCSWQYASABKAkSEgoKZ2l2ZW5f",
            "bmFtZRgCIAEoCRITCgtmYW1pbHlfbmFtZRgDIAEoCRIPCgd0ZW5hbnRzGAQg",
            "AygJEg0KBXJvbGVzGAUgAygJEjMKCmJpcnRoX2RhdGUYBiABKAsyGi5nb29n",
            "bGUucHJvdG9idWYuVGltZXN0YW1wSACIAQESGQoMcGFzc3dvcmRfc2V0GAcg",
            "ASgISAGIAQESFAoHdHJhaW5lZRgIIAEoCEgCiAEBEhcKCmdicl9udW1iZXIY",
            "CSABKAlIA4gBARIaCg1xdWFsaWZpY2F0aW9uGAogASgJSASIAQESHwoSZXh0",
            "ZXJuYWxfcmVmZXJlbmNlGAsgASgJSAWIAQESEQoEdG90cBgMIAEoCUgGiAEB",
            "EhcKCnZlcndhbHR1bmcYDSABKAhIB4gBARIUCgd5dWJpa2V5GA4gASgJSAiI",
            "AQESFgoJdXNlcl9uYW1lGA8gASgJSAmIAQFCDQoLX2JpcnRoX2RhdGVCDwoN",
            "X3Bhc3N3b3JkX3NldEIKCghfdHJhaW5lZUINCgtfZ2JyX251bWJlckIQCg5f",
            "cXVhbGlmaWNhdGlvbkIVChNfZXh0ZXJuYWxfcmVmZXJlbmNlQgcKBV90b3Rw",
            "Qg0KC192ZXJ3YWx0dW5nQgoKCF95dWJpa2V5QgwKCl91c2VyX25hbWUicAoG",
            "VGVuYW50EgwKBG5hbWUYASABKAkSFwoKZGVwbG95bWVudBgCIAEoCUgAiAEB",
            "EhUKCGZlYXR1cmVzGAMgASgJSAGIAQESDAoESXNfVhgEIAEoCEINCgtfZGVw",
            "bG95bWVudEILCglfZmVhdHVyZXMiRQocR2V0QXR0ZXN0YXRpb25PcHRpb25z",
            "UmVxdWVzdBIPCgd1c2VyX2lkGAEgASgJEhQKDHJlc2lkZW50X2tleRgCIAEo",
            "CCLZAQoaR2V0QXR0ZXN0YXRpb25PcHRpb25zUmVwbHkSDwoHc3VjY2VzcxgB",
            "IAEoCBIZCgxvcHRpb25zX2pzb24YAiABKAlIAIgBARIWCgllcnJvcl9tc2cY",
            "AyABKAlIAYgBARIbCg5hdHRlc3RhdGlvbl9pZBgEIAEoCUgCiAEBEhgKC2Rl",
            "ZmF1bHRfcGluGAUgASgJSAOIAQFCDwoNX29wdGlvbnNfanNvbkIMCgpfZXJy",
            "b3JfbXNnQhEKD19hdHRlc3RhdGlvbl9pZEIOCgxfZGVmYXVsdF9waW4iYAoZ",
            "UmVnaXN0ZXJDcmVkZW50aWFsUmVxdWVzdBIaChJ0b2tlbl9yZXNwb25zZV9y",
            "YXcYASABKAkSDwoHdXNlcl9pZBgCIAEoCRIWCg5hdHRlc3RhdGlvbl9pZBgD",
            "IAEoCSIjChFHZXRUZW5hbnRzUmVxdWVzdBIOCgZmaWx0ZXIYASABKAkiaQoP",
            "R2V0VGVuYW50c1JlcGx5Eg8KB3N1Y2Nlc3MYASABKAgSFgoJZXJyb3JfbXNn",
            "GAIgASgJSACIAQESHwoHdGVuYW50cxgDIAMoCzIOLlByb3Rvcy5UZW5hbnRC",
            "DAoKX2Vycm9yX21zZyJ3Cg5HZXRUZW5hbnRSZXBseRIPCgdzdWNjZXNzGAEg",
            "ASgIEhYKCWVycm9yX21zZxgCIAEoCUgAiAEBEiMKBnRlbmFudBgDIAEoCzIO",
            "LlByb3Rvcy5UZW5hbnRIAYgBAUIMCgpfZXJyb3JfbXNnQgkKB190ZW5hbnQi",
            "bwoTVXBkYXRlVGVuYW50UmVxdWVzdBIMCgRuYW1lGAEgASgJEhcKCmRlcGxv",
            "eW1lbnQYAiABKAlIAIgBARIVCghmZWF0dXJlcxgDIAEoCUgBiAEBQg0KC19k",
            "ZXBsb3ltZW50QgsKCV9mZWF0dXJlcyI1ChBNb3ZlVG9rZW5SZXF1ZXN0EhAK",
            "CHRva2VuX2lkGAEgASgJEg8KB3VzZXJfaWQYAiABKAkiNAoUQ2hlY2tQYXNz",
            "d29yZFJlcXVlc3QSCgoCaWQYASABKAkSEAoIcGFzc3dvcmQYAiABKAkiJwoV",
            "R2V0RGVwbG95bWVudHNSZXF1ZXN0Eg4KBmZpbHRlchgBIAEoCSJECgpEZXBs",
            "b3ltZW50EgoKAmlkGAEgASgJEhAKCGZlYXR1cmVzGAIgASgJEhgKEHByZWZl",
            "cnJlZF9kb21haW4YAyABKAkidQoTR2V0RGVwbG95bWVudHNSZXBseRIPCgdz",
            "dWNjZXNzGAEgASgIEhYKCWVycm9yX21zZxgCIAEoCUgAiAEBEicKC2RlcGxv",
            "eW1lbnRzGAMgAygLMhIuUHJvdG9zLkRlcGxveW1lbnRCDAoKX2Vycm9yX21z",
            "ZyKHAQoSR2V0RGVwbG95bWVudFJlcGx5Eg8KB3N1Y2Nlc3MYASABKAgSFgoJ",
            "ZXJyb3JfbXNnGAIgASgJSACIAQESKwoKZGVwbG95bWVudBgDIAEoCzISLlBy",
            "b3Rvcy5EZXBsb3ltZW50SAGIAQFCDAoKX2Vycm9yX21zZ0INCgtfZGVwbG95",
            "bWVudCJ/ChdVcGRhdGVEZXBsb3ltZW50UmVxdWVzdBIKCgJpZBgBIAEoCRIV",
            "CghmZWF0dXJlcxgCIAEoCUgAiAEBEh4KEXByZWZlcnJlZF9kb21haW5zGAMg",
            "ASgJSAGIAQFCCwoJX2ZlYXR1cmVzQhQKEl9wcmVmZXJyZWRfZG9tYWluc0Ib",
            "qgIYVHJhbnNkb2suSWRlbnRpdHkuTW9kZWxzYgZwcm90bzM="));
      // FromGeneratedCode parses the bytes, resolves references against the dependency array, and
      // links each message descriptor to a CLR type. The outer GeneratedClrTypeInfo passes null
      // for enums and extensions, so the file declares none at top level. The 32 inner entries
      // must follow the file's message order, and each name array must follow field order. The
      // second array names oneofs; each name there repeats a property, giving that field its own
      // presence flag. For example, User lists 15 properties and 10 such names, so the five from
      // Id to Roles have none.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.Models.UsersRequest), global::Telbezo.Identity.Models.UsersRequest.Parser, new[]{ "Filter", "Start", "Count", "TenantFilter", "NoTenant", "NoToken", "OldToken" }, new[]{ "TenantFilter", "NoTenant", "NoToken", "OldToken" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.Models.IdRequest), global::Telbezo.Identity.Models.IdRequest.Parser, new[]{ "Id" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.Models.UserReply), global::Telbezo.Identity.Models.UserReply.Parser, new[]{ "Success", "ErrorMsg", "User" }, new[]{ "ErrorMsg", "User" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.Models.IdReply), global::Telbezo.Identity.Models.IdReply.Parser, new[]{ "Success", "ErrorMsg", "Id" }, new[]{ "ErrorMsg", "Id" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.Models.UsersReply), global::Telbezo.Identity.Models.UsersReply.Parser, new[]{ "Success", "ErrorMsg", "StartIndex", "TotalCount", "Users" }, new[]{ "ErrorMsg", "StartIndex", "TotalCount" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.Models.UserTenantsReply), global::Telbezo.Identity.Models.UserTenantsReply.Parser, new[]{ "Success", "ErrorMsg", "Tenants" }, new[]{ "ErrorMsg" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.Models.UpdateUserTenantRequest), global::Telbezo.Identity.Models.UpdateUserTenantRequest.Parser, new[]{ "UserId", "Tenant", "State" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.Models.SimpleReply), global::Telbezo.Identity.Models.SimpleReply.Parser, new[]{ "Success", "ErrorMsg" }, new[]{ "ErrorMsg" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.Models.UserClaimsReply), global::Telbezo.Identity.Models.UserClaimsReply.Parser, new[]{ "Success", "ErrorMsg", "Claims" }, new[]{ "ErrorMsg" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.Models.UserClaimRequest), global::Telbezo.Identity.Models.UserClaimRequest.Parser, new[]{ "UserId", "Type", "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.Models.SetPasswordRequest), global::Telbezo.Identity.Models.SetPasswordRequest.Parser, new[]{ "UserId", "Password" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.Models.CreateTenantRequest), global::Telbezo.Identity.Models.CreateTenantRequest.Parser, new[]{ "Tenant" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.Models.TokensReply), global::Telbezo.Identity.Models.TokensReply.Parser, new[]{ "Success", "ErrorMsg", "Tokens", "IsDepot" }, new[]{ "ErrorMsg", "IsDepot" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.Models.DeleteTokenRequest), global::Telbezo.Identity.Models.DeleteTokenRequest.Parser, new[]{ "UserId", "TokenId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.Models.UserClaim), global::Telbezo.Identity.Models.UserClaim.Parser, new[]{ "Type", "Value" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.Models.Token), global::Telbezo.Identity.Models.Token.Parser, new[]{ "Id", "Created", "Last" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.Models.User), global::Telbezo.Identity.Models.User.Parser, new[]{ "Id", "GivenName", "FamilyName", "Tenants", "Roles", "BirthDate", "PasswordSet", "Trainee", "GbrNumber", "Qualification", "ExternalReference", "Totp", "Verwaltung", "Yubikey", "UserName" }, new[]{ "BirthDate", "PasswordSet", "Trainee", "GbrNumber", "Qualification", "ExternalReference", "Totp", "Verwaltung", "Yubikey", "UserName" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.Models.Tenant), global::Telbezo.Identity.Models.Tenant.Parser, new[]{ "Name", "Deployment", "Features", "IsV" }, new[]{ "Deployment", "Features" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.Models.GetAttestationOptionsRequest), global::Telbezo.Identity.Models.GetAttestationOptionsRequest.Parser, new[]{ "UserId", "ResidentKey" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.Models.GetAttestationOptionsReply), global::Telbezo.Identity.Models.GetAttestationOptionsReply.Parser, new[]{ "Success", "OptionsJson", "ErrorMsg", "AttestationId", "DefaultPin" }, new[]{ "OptionsJson", "ErrorMsg", "AttestationId", "DefaultPin" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.Models.RegisterCredentialRequest), global::Telbezo.Identity.Models.RegisterCredentialRequest.Parser, new[]{ "TokenResponseRaw", "UserId", "AttestationId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.Models.GetTenantsRequest), global::Telbezo.Identity.Models.GetTenantsRequest.Parser, new[]{ "Filter" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.Models.GetTenantsReply), global::Telbezo.Identity.Models.GetTenantsReply.Parser, new[]{ "Success", "ErrorMsg", "Tenants" }, new[]{ "ErrorMsg" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.Models.GetTenantReply), global::Telbezo.Identity.Models.GetTenantReply.Parser, new[]{ "Success", "ErrorMsg", "Tenant" }, new[]{ "ErrorMsg", "Tenant" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.Models.UpdateTenantRequest), global::Telbezo.Identity.Models.UpdateTenantRequest.Parser, new[]{ "Name", "Deployment", "Features" }, new[]{ "Deployment", "Features" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.Models.MoveTokenRequest), global::Telbezo.Identity.Models.MoveTokenRequest.Parser, new[]{ "TokenId", "UserId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.Models.CheckPasswordRequest), global::Telbezo.Identity.Models.CheckPasswordRequest.Parser, new[]{ "Id", "Password" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.Models.GetDeploymentsRequest), global::Telbezo.Identity.Models.GetDeploymentsRequest.Parser, new[]{ "Filter" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.Models.Deployment), global::Telbezo.Identity.Models.Deployment.Parser, new[]{ "Id", "Features", "PreferredDomain" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.Models.GetDeploymentsReply), global::Telbezo.Identity.Models.GetDeploymentsReply.Parser, new[]{ "Success", "ErrorMsg", "Deployments" }, new[]{ "ErrorMsg" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.Models.GetDeploymentReply), global::Telbezo.Identity.Models.GetDeploymentReply.Parser, new[]{ "Success", "ErrorMsg", "Deployment" }, new[]{ "ErrorMsg", "Deployment" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Identity.Models.UpdateDeploymentRequest), global::Telbezo.Identity.Models.UpdateDeploymentRequest.Parser, new[]{ "Id", "Features", "PreferredDomains" }, new[]{ "Features", "PreferredDomains" }, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
