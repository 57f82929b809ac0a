/*
 * Holds one query request as a protobuf message that carries at most one of ten alternatives, from
 * a next-user-id lookup to a password check. The live alternative sits in the shared query_ slot,
 * and queryCase_ records which one it is. Each typed property reads the slot only when its case
 * matches, and writes the slot and the case together, so the two always change as a pair.
 * CalculateSize and InternalWriteTo emit only the live alternative plus any unknown fields.
 * InternalMergeFrom reads input by wire tag and keeps unrecognised fields, so they survive a round
 * trip; Clone, Equals, GetHashCode and MergeFrom all branch on the same case value.
 */
#pragma warning disable 0414, 1591, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Telbezo.Identity.Models {
  /// <summary>
  /// The debugger shows the JSON diagnostic text from ToString, without quotes, in place of the
  /// bare type name.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class QueryRequest : pb::IMessage<QueryRequest>
      , pb::IBufferMessage
  {
    /// <summary>
    /// One parser instance is shared by all callers, and its factory lambda supplies a fresh, empty
    /// QueryRequest for each parse.
    /// </summary>
    private static readonly pb::MessageParser<QueryRequest> _parser = new pb::MessageParser<QueryRequest>(() => new QueryRequest());
    /// <summary>
    /// Holds fields read from input whose tags no case in InternalMergeFrom recognises. It stays
    /// null until such a field appears, and it is written out, sized, cloned, merged and compared
    /// along with the known fields.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<QueryRequest> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // The descriptor is looked up by position in the message list of the shared ModelsReflection
      // descriptor. Reflection-based code such as the JSON formatter behind ToString works from
      // it.
      get { return global::Telbezo.Identity.Models.ModelsReflection.Descriptor.MessageTypes[28]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // Forwards to the static Descriptor, so code that holds only an IMessage sees the same
      // descriptor.
      get { return Descriptor; }
    }

    /// <summary>
    /// A new message has queryCase_ None and query_ null. It therefore serializes to zero bytes and
    /// hashes to 1.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public QueryRequest() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public QueryRequest(QueryRequest other) : this() {
      // Copies only the alternative that is live in other, calling Clone on it so the two messages
      // do not hold the same sub-message object. A source in case None copies no payload.
      switch (other.QueryCase) {
        case QueryOneofCase.GetNextUserId:
          GetNextUserId = other.GetNextUserId.Clone();
          break;
        case QueryOneofCase.GetUsers:
          GetUsers = other.GetUsers.Clone();
          break;
        case QueryOneofCase.GetUser:
          GetUser = other.GetUser.Clone();
          break;
        case QueryOneofCase.GetUserTenants:
          GetUserTenants = other.GetUserTenants.Clone();
          break;
        case QueryOneofCase.GetUserClaims:
          GetUserClaims = other.GetUserClaims.Clone();
          break;
        case QueryOneofCase.GetUserTokens:
          GetUserTokens = other.GetUserTokens.Clone();
          break;
        case QueryOneofCase.GetFido2GetAttestationOptions:
          GetFido2GetAttestationOptions = other.GetFido2GetAttestationOptions.Clone();
          break;
        case QueryOneofCase.GetTenants:
          GetTenants = other.GetTenants.Clone();
          break;
        case QueryOneofCase.GetTenant:
          GetTenant = other.GetTenant.Clone();
          break;
        case QueryOneofCase.CheckPassword:
          CheckPassword = other.CheckPassword.Clone();
          break;
      }

      // Unknown fields are cloned as well, so Equals between the copy and its source holds.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public QueryRequest Clone() {
      // Builds the copy through the copy constructor, so Clone and new QueryRequest(x) behave
      // identically.
      return new QueryRequest(this);
    }

    /// <summary>Field number for the "GetNextUserId" field.</summary>
    public const int GetNextUserIdFieldNumber = 1;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Google.Protobuf.WellKnownTypes.Empty GetNextUserId {
      // When a different alternative is live, the getter returns null instead of throwing. For
      // example, reading GetNextUserId while GetUsers is set yields null.
      get { return queryCase_ == QueryOneofCase.GetNextUserId ? (global::Google.Protobuf.WellKnownTypes.Empty) query_ : null; }
      set {
        // Assigning null clears the whole oneof, whatever case was live, so setting GetNextUserId
        // = null while GetUsers is live also drops GetUsers. A non-null value replaces any
        // previous alternative.
        query_ = value;
        queryCase_ = value == null ? QueryOneofCase.None : QueryOneofCase.GetNextUserId;
      }
    }

    /// <summary>Field number for the "GetUsers" field.</summary>
    public const int GetUsersFieldNumber = 2;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Identity.Models.UsersRequest GetUsers {
      get { return queryCase_ == QueryOneofCase.GetUsers ? (global::Telbezo.Identity.Models.UsersRequest) query_ : null; }
      set {
        query_ = value;
        queryCase_ = value == null ? QueryOneofCase.None : QueryOneofCase.GetUsers;
      }
    }

    /// <summary>Field number for the "GetUser" field.</summary>
    public const int GetUserFieldNumber = 3;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Identity.Models.IdRequest GetUser {
      // GetUser, GetUserTenants, GetUserClaims, GetUserTokens and GetTenant all carry an
      // IdRequest, so only queryCase_ tells them apart. An IdRequest stored through GetUser and
      // read back through GetTenant yields null.
      get { return queryCase_ == QueryOneofCase.GetUser ? (global::Telbezo.Identity.Models.IdRequest) query_ : null; }
      set {
        query_ = value;
        queryCase_ = value == null ? QueryOneofCase.None : QueryOneofCase.GetUser;
      }
    }

    /// <summary>Field number for the "GetUserTenants" field.</summary>
    public const int GetUserTenantsFieldNumber = 4;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Identity.Models.IdRequest GetUserTenants {
      // To move an IdRequest to another of the IdRequest alternatives, assign it to that property;
      // the assignment also switches the case.
      get { return queryCase_ == QueryOneofCase.GetUserTenants ? (global::Telbezo.Identity.Models.IdRequest) query_ : null; }
      set {
        query_ = value;
        queryCase_ = value == null ? QueryOneofCase.None : QueryOneofCase.GetUserTenants;
      }
    }

    /// <summary>Field number for the "GetUserClaims" field.</summary>
    public const int GetUserClaimsFieldNumber = 5;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Identity.Models.IdRequest GetUserClaims {
      get { return queryCase_ == QueryOneofCase.GetUserClaims ? (global::Telbezo.Identity.Models.IdRequest) query_ : null; }
      set {
        query_ = value;
        queryCase_ = value == null ? QueryOneofCase.None : QueryOneofCase.GetUserClaims;
      }
    }

    /// <summary>Field number for the "GetUserTokens" field.</summary>
    public const int GetUserTokensFieldNumber = 6;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Identity.Models.IdRequest GetUserTokens {
      get { return queryCase_ == QueryOneofCase.GetUserTokens ? (global::Telbezo.Identity.Models.IdRequest) query_ : null; }
      set {
        query_ = value;
        queryCase_ = value == null ? QueryOneofCase.None : QueryOneofCase.GetUserTokens;
      }
    }

    /// <summary>Field number for the "GetFido2GetAttestationOptions" field.</summary>
    public const int GetFido2GetAttestationOptionsFieldNumber = 7;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Identity.Models.GetAttestationOptionsRequest GetFido2GetAttestationOptions {
      get { return queryCase_ == QueryOneofCase.GetFido2GetAttestationOptions ? (global::Telbezo.Identity.Models.GetAttestationOptionsRequest) query_ : null; }
      set {
        query_ = value;
        queryCase_ = value == null ? QueryOneofCase.None : QueryOneofCase.GetFido2GetAttestationOptions;
      }
    }

    /// <summary>Field number for the "GetTenants" field.</summary>
    public const int GetTenantsFieldNumber = 8;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Identity.Models.GetTenantsRequest GetTenants {
      get { return queryCase_ == QueryOneofCase.GetTenants ? (global::Telbezo.Identity.Models.GetTenantsRequest) query_ : null; }
      set {
        query_ = value;
        queryCase_ = value == null ? QueryOneofCase.None : QueryOneofCase.GetTenants;
      }
    }

    /// <summary>Field number for the "GetTenant" field.</summary>
    public const int GetTenantFieldNumber = 9;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Identity.Models.IdRequest GetTenant {
      get { return queryCase_ == QueryOneofCase.GetTenant ? (global::Telbezo.Identity.Models.IdRequest) query_ : null; }
      set {
        query_ = value;
        queryCase_ = value == null ? QueryOneofCase.None : QueryOneofCase.GetTenant;
      }
    }

    /// <summary>Field number for the "CheckPassword" field.</summary>
    public const int CheckPasswordFieldNumber = 10;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Identity.Models.CheckPasswordRequest CheckPassword {
      // The cast cannot fail, because query_ is assigned only by these setters and by ClearQuery,
      // and each of them pairs the value with its matching case.
      get { return queryCase_ == QueryOneofCase.CheckPassword ? (global::Telbezo.Identity.Models.CheckPasswordRequest) query_ : null; }
      set {
        query_ = value;
        queryCase_ = value == null ? QueryOneofCase.None : QueryOneofCase.CheckPassword;
      }
    }

    /// <summary>
    /// Single storage slot for whichever alternative is live. It is typed as object because the
    /// alternatives are of different message types.
    /// </summary>
    private object query_;
    /// <summary>Enum of possible cases for the "query" oneof.</summary>
    public enum QueryOneofCase {
      /// <summary>
      /// None is the default for a new message and the state after ClearQuery or after any null
      /// assignment. Each other value equals that alternative's field-number constant, so
      /// (int)queryCase_ in GetHashCode mixes in the field number.
      /// </summary>
      None = 0,
      GetNextUserId = 1,
      GetUsers = 2,
      GetUser = 3,
      GetUserTenants = 4,
      GetUserClaims = 5,
      GetUserTokens = 6,
      GetFido2GetAttestationOptions = 7,
      GetTenants = 8,
      GetTenant = 9,
      CheckPassword = 10,
    }
    /// <summary>
    /// Must always agree with query_: None exactly when query_ is null, and otherwise naming the
    /// property whose type query_ holds.
    /// </summary>
    private QueryOneofCase queryCase_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public QueryOneofCase QueryCase {
      get { return queryCase_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearQuery() {
      // Resets both halves of the oneof at once, leaving the same state as a freshly constructed
      // message.
      queryCase_ = QueryOneofCase.None;
      query_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // A null argument, or an object of another type, becomes null through the as cast and so
      // compares unequal.
      return Equals(other as QueryRequest);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(QueryRequest other) {
      // A null argument is unequal, and the same instance is equal without walking the payload.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Every inactive alternative's getter returns null, so these checks compare only the live
      // payloads by value. Messages with different live cases fail as soon as one side's payload
      // is non-null and the other's is null.
      if (!object.Equals(GetNextUserId, other.GetNextUserId)) return false;
      if (!object.Equals(GetUsers, other.GetUsers)) return false;
      if (!object.Equals(GetUser, other.GetUser)) return false;
      if (!object.Equals(GetUserTenants, other.GetUserTenants)) return false;
      if (!object.Equals(GetUserClaims, other.GetUserClaims)) return false;
      if (!object.Equals(GetUserTokens, other.GetUserTokens)) return false;
      if (!object.Equals(GetFido2GetAttestationOptions, other.GetFido2GetAttestationOptions)) return false;
      if (!object.Equals(GetTenants, other.GetTenants)) return false;
      if (!object.Equals(GetTenant, other.GetTenant)) return false;
      if (!object.Equals(CheckPassword, other.CheckPassword)) return false;
      if (QueryCase != other.QueryCase) return false;
      // Unknown fields take part too, so two messages that differ only in unrecognised data
      // compare unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // At most one branch below fires. For example, with GetUser live the result is 1 ^
      // GetUser.GetHashCode() ^ 3, and an empty message gives 1 ^ 0 = 1. Equal messages therefore
      // get equal hashes.
      int hash = 1;
      if (queryCase_ == QueryOneofCase.GetNextUserId) hash ^= GetNextUserId.GetHashCode();
      if (queryCase_ == QueryOneofCase.GetUsers) hash ^= GetUsers.GetHashCode();
      if (queryCase_ == QueryOneofCase.GetUser) hash ^= GetUser.GetHashCode();
      if (queryCase_ == QueryOneofCase.GetUserTenants) hash ^= GetUserTenants.GetHashCode();
      if (queryCase_ == QueryOneofCase.GetUserClaims) hash ^= GetUserClaims.GetHashCode();
      if (queryCase_ == QueryOneofCase.GetUserTokens) hash ^= GetUserTokens.GetHashCode();
      if (queryCase_ == QueryOneofCase.GetFido2GetAttestationOptions) hash ^= GetFido2GetAttestationOptions.GetHashCode();
      if (queryCase_ == QueryOneofCase.GetTenants) hash ^= GetTenants.GetHashCode();
      if (queryCase_ == QueryOneofCase.GetTenant) hash ^= GetTenant.GetHashCode();
      if (queryCase_ == QueryOneofCase.CheckPassword) hash ^= CheckPassword.GetHashCode();
      // Folding in the case number separates cases whose payload hashes happen to coincide. For
      // None it XORs 0 and changes nothing.
      hash ^= (int) queryCase_;
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces the JSON form of the message for logs and debugging; this text is not the wire
      // format.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands the stream to the buffer-based path, which ends in InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (queryCase_ == QueryOneofCase.GetNextUserId) {
        // Each tag is the field number shifted left three bits, with wire type 2 for
        // length-delimited data: field 1 gives 1*8+2 = 10, and CheckPassword's field 10 gives 82.
        // WriteMessage then writes the length prefix and the sub-message body.
        output.WriteRawTag(10);
        output.WriteMessage(GetNextUserId);
      }
      if (queryCase_ == QueryOneofCase.GetUsers) {
        output.WriteRawTag(18);
        output.WriteMessage(GetUsers);
      }
      if (queryCase_ == QueryOneofCase.GetUser) {
        output.WriteRawTag(26);
        output.WriteMessage(GetUser);
      }
      if (queryCase_ == QueryOneofCase.GetUserTenants) {
        output.WriteRawTag(34);
        output.WriteMessage(GetUserTenants);
      }
      if (queryCase_ == QueryOneofCase.GetUserClaims) {
        output.WriteRawTag(42);
        output.WriteMessage(GetUserClaims);
      }
      if (queryCase_ == QueryOneofCase.GetUserTokens) {
        output.WriteRawTag(50);
        output.WriteMessage(GetUserTokens);
      }
      if (queryCase_ == QueryOneofCase.GetFido2GetAttestationOptions) {
        output.WriteRawTag(58);
        output.WriteMessage(GetFido2GetAttestationOptions);
      }
      if (queryCase_ == QueryOneofCase.GetTenants) {
        output.WriteRawTag(66);
        output.WriteMessage(GetTenants);
      }
      if (queryCase_ == QueryOneofCase.GetTenant) {
        // Field 9 gives 9*8+2 = 74, the same value InternalMergeFrom matches when reading
        // GetTenant back.
        output.WriteRawTag(74);
        output.WriteMessage(GetTenant);
      }
      if (queryCase_ == QueryOneofCase.CheckPassword) {
        output.WriteRawTag(82);
        output.WriteMessage(CheckPassword);
      }
      if (_unknownFields != null) {
        // Unknown fields are written after the known alternative, so data this type did not
        // understand is passed on unchanged.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must agree with InternalWriteTo byte for byte, because callers can use this size to
      // allocate the output buffer.
      int size = 0;
      if (queryCase_ == QueryOneofCase.GetNextUserId) {
        // The 1 is the tag byte: every tag in this message is below 128, so its varint takes one
        // byte. ComputeMessageSize adds the length prefix and the body; an empty GetNextUserId
        // costs 1 + 1 = 2 bytes in all.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(GetNextUserId);
      }
      if (queryCase_ == QueryOneofCase.GetUsers) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(GetUsers);
      }
      if (queryCase_ == QueryOneofCase.GetUser) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(GetUser);
      }
      if (queryCase_ == QueryOneofCase.GetUserTenants) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(GetUserTenants);
      }
      if (queryCase_ == QueryOneofCase.GetUserClaims) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(GetUserClaims);
      }
      if (queryCase_ == QueryOneofCase.GetUserTokens) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(GetUserTokens);
      }
      if (queryCase_ == QueryOneofCase.GetFido2GetAttestationOptions) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(GetFido2GetAttestationOptions);
      }
      if (queryCase_ == QueryOneofCase.GetTenants) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(GetTenants);
      }
      if (queryCase_ == QueryOneofCase.GetTenant) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(GetTenant);
      }
      if (queryCase_ == QueryOneofCase.CheckPassword) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(CheckPassword);
      }
      if (_unknownFields != null) {
        // Adds the bytes that _unknownFields.WriteTo will emit, keeping the total in step with
        // InternalWriteTo.
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(QueryRequest other) {
      // Merging from null changes nothing.
      if (other == null) {
        return;
      }
      // If other's live case differs from this message's case, the getter here returns null, so a
      // new sub-message is created and assigned, replacing this message's alternative. If both
      // cases match, the existing sub-message is merged into in place, so outside references to it
      // see the change.
      switch (other.QueryCase) {
        case QueryOneofCase.GetNextUserId:
          if (GetNextUserId == null) {
            GetNextUserId = new global::Google.Protobuf.WellKnownTypes.Empty();
          }
          GetNextUserId.MergeFrom(other.GetNextUserId);
          break;
        case QueryOneofCase.GetUsers:
          if (GetUsers == null) {
            GetUsers = new global::Telbezo.Identity.Models.UsersRequest();
          }
          GetUsers.MergeFrom(other.GetUsers);
          break;
        case QueryOneofCase.GetUser:
          if (GetUser == null) {
            GetUser = new global::Telbezo.Identity.Models.IdRequest();
          }
          GetUser.MergeFrom(other.GetUser);
          break;
        case QueryOneofCase.GetUserTenants:
          if (GetUserTenants == null) {
            GetUserTenants = new global::Telbezo.Identity.Models.IdRequest();
          }
          GetUserTenants.MergeFrom(other.GetUserTenants);
          break;
        case QueryOneofCase.GetUserClaims:
          if (GetUserClaims == null) {
            GetUserClaims = new global::Telbezo.Identity.Models.IdRequest();
          }
          GetUserClaims.MergeFrom(other.GetUserClaims);
          break;
        case QueryOneofCase.GetUserTokens:
          if (GetUserTokens == null) {
            GetUserTokens = new global::Telbezo.Identity.Models.IdRequest();
          }
          GetUserTokens.MergeFrom(other.GetUserTokens);
          break;
        case QueryOneofCase.GetFido2GetAttestationOptions:
          if (GetFido2GetAttestationOptions == null) {
            GetFido2GetAttestationOptions = new global::Telbezo.Identity.Models.GetAttestationOptionsRequest();
          }
          GetFido2GetAttestationOptions.MergeFrom(other.GetFido2GetAttestationOptions);
          break;
        case QueryOneofCase.GetTenants:
          if (GetTenants == null) {
            GetTenants = new global::Telbezo.Identity.Models.GetTenantsRequest();
          }
          GetTenants.MergeFrom(other.GetTenants);
          break;
        case QueryOneofCase.GetTenant:
          if (GetTenant == null) {
            GetTenant = new global::Telbezo.Identity.Models.IdRequest();
          }
          GetTenant.MergeFrom(other.GetTenant);
          break;
        case QueryOneofCase.CheckPassword:
          if (CheckPassword == null) {
            CheckPassword = new global::Telbezo.Identity.Models.CheckPasswordRequest();
          }
          CheckPassword.MergeFrom(other.CheckPassword);
          break;
      }
      // Unknown fields from other are added to this message's set, which is created if it was
      // null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads through the buffer-based path, which ends in InternalMergeFrom below.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of input, which ends the loop; reading stops there or at an
      // end-group tag.
      while ((tag = input.ReadTag()) != 0) {
        // The low three bits of a tag hold the wire type, and 4 marks the end of a group.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Any tag not matched below goes here. This includes a known field number arriving
            // with another wire type, such as field 1 as a varint (tag 8).
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // A fresh builder is seeded from the existing value only when the same alternative is
            // already live. A repeated field therefore merges into the earlier value, while a
            // field for a different alternative replaces it. For example, input holding GetUser
            // and then GetTenant ends with only GetTenant.
            global::Google.Protobuf.WellKnownTypes.Empty subBuilder = new global::Google.Protobuf.WellKnownTypes.Empty();
            if (queryCase_ == QueryOneofCase.GetNextUserId) {
              subBuilder.MergeFrom(GetNextUserId);
            }
            // Reads the length prefix and parses exactly that many bytes into the builder.
            input.ReadMessage(subBuilder);
            // Assigning through the property sets query_ and switches queryCase_ together.
            GetNextUserId = subBuilder;
            break;
          }
          case 18: {
            global::Telbezo.Identity.Models.UsersRequest subBuilder = new global::Telbezo.Identity.Models.UsersRequest();
            if (queryCase_ == QueryOneofCase.GetUsers) {
              subBuilder.MergeFrom(GetUsers);
            }
            input.ReadMessage(subBuilder);
            GetUsers = subBuilder;
            break;
          }
          case 26: {
            global::Telbezo.Identity.Models.IdRequest subBuilder = new global::Telbezo.Identity.Models.IdRequest();
            if (queryCase_ == QueryOneofCase.GetUser) {
              subBuilder.MergeFrom(GetUser);
            }
            input.ReadMessage(subBuilder);
            GetUser = subBuilder;
            break;
          }
          case 34: {
            global::Telbezo.Identity.Models.IdRequest subBuilder = new global::Telbezo.Identity.Models.IdRequest();
            if (queryCase_ == QueryOneofCase.GetUserTenants) {
              subBuilder.MergeFrom(GetUserTenants);
            }
            input.ReadMessage(subBuilder);
            GetUserTenants = subBuilder;
            break;
          }
          case 42: {
            global::Telbezo.Identity.Models.IdRequest subBuilder = new global::Telbezo.Identity.Models.IdRequest();
            if (queryCase_ == QueryOneofCase.GetUserClaims) {
              subBuilder.MergeFrom(GetUserClaims);
            }
            input.ReadMessage(subBuilder);
            GetUserClaims = subBuilder;
            break;
          }
          case 50: {
            global::Telbezo.Identity.Models.IdRequest subBuilder = new global::Telbezo.Identity.Models.IdRequest();
            if (queryCase_ == QueryOneofCase.GetUserTokens) {
              subBuilder.MergeFrom(GetUserTokens);
            }
            input.ReadMessage(subBuilder);
            GetUserTokens = subBuilder;
            break;
          }
          case 58: {
            global::Telbezo.Identity.Models.GetAttestationOptionsRequest subBuilder = new global::Telbezo.Identity.Models.GetAttestationOptionsRequest();
            if (queryCase_ == QueryOneofCase.GetFido2GetAttestationOptions) {
              subBuilder.MergeFrom(GetFido2GetAttestationOptions);
            }
            input.ReadMessage(subBuilder);
            GetFido2GetAttestationOptions = subBuilder;
            break;
          }
          case 66: {
            global::Telbezo.Identity.Models.GetTenantsRequest subBuilder = new global::Telbezo.Identity.Models.GetTenantsRequest();
            if (queryCase_ == QueryOneofCase.GetTenants) {
              subBuilder.MergeFrom(GetTenants);
            }
            input.ReadMessage(subBuilder);
            GetTenants = subBuilder;
            break;
          }
          case 74: {
            // Tag 74 is field 9 with wire type 2, matching what InternalWriteTo emits for
            // GetTenant.
            global::Telbezo.Identity.Models.IdRequest subBuilder = new global::Telbezo.Identity.Models.IdRequest();
            if (queryCase_ == QueryOneofCase.GetTenant) {
              subBuilder.MergeFrom(GetTenant);
            }
            input.ReadMessage(subBuilder);
            GetTenant = subBuilder;
            break;
          }
          case 82: {
            // CheckPassword follows the same seed, read and assign pattern as the other
            // alternatives. After the loop ends, at most one alternative remains live.
            global::Telbezo.Identity.Models.CheckPasswordRequest subBuilder = new global::Telbezo.Identity.Models.CheckPasswordRequest();
            if (queryCase_ == QueryOneofCase.CheckPassword) {
              subBuilder.MergeFrom(CheckPassword);
            }
            input.ReadMessage(subBuilder);
            CheckPassword = subBuilder;
            break;
          }
        }
      }
    }
  }
}

#endregion Designer generated code
