/*
 * Holds one response outcome out of thirteen alternatives: an error text, a boolean password-check
 * answer, or one of eleven reply messages. It converts that outcome to and from the protobuf
 * binary wire format. Every alternative shares the single slot result_, and resultCase_ records
 * which one it holds, so setting any member replaces the previous one. Writing runs through
 * InternalWriteTo, with sizes from CalculateSize, and parsing runs through InternalMergeFrom; the
 * copy constructor, MergeFrom, Equals and GetHashCode all branch on the same case value. Tags the
 * parser has no case for are kept in _unknownFields and written back out after the known member.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Telbezo.Identity.Services {

  #region Messages
  /// <summary>
  /// The class models a protobuf oneof, so at most one of its result members is set at a time, and
  /// the DebuggerDisplay attribute makes debuggers show the JSON text from ToString.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class ResultContainer : pb::IMessage<ResultContainer>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory builds an empty instance for each parse; callers reach it
    /// through Parser to read a message from bytes or a stream, and every such read ends in
    /// InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<ResultContainer> _parser = new pb::MessageParser<ResultContainer>(() => new ResultContainer());
    /// <summary>
    /// Stays null until the parser meets a tag it has no case for, at which point MergeFieldFrom
    /// creates or extends the set; the copy constructor, MergeFrom, Equals, hashing, sizing and
    /// writing all carry it along.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<ResultContainer> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Takes the entry at index 4 of the message types declared in ServicesReflection's file
      // descriptor; that index must match this message's position in the descriptor, or
      // reflection-based tools such as the JSON formatter would describe the wrong message.
      get { return ServicesReflection.Descriptor.MessageTypes[4]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ResultContainer() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ResultContainer(ResultContainer other) : this() {
      // Only the active member is copied, so the new instance ends up with the same case; when the
      // source case is None nothing is assigned, and the case stays None from the field
      // initializer.
      switch (other.ResultCase) {
        case ResultOneofCase.Error:
          // The string here and the bool below are assigned directly, since neither can be changed
          // through the copy, while each sub-message is cloned so that editing the copy's nested
          // reply does not alter the original's.
          Error = other.Error;
          break;
        case ResultOneofCase.IdReply:
          IdReply = other.IdReply.Clone();
          break;
        case ResultOneofCase.UserReply:
          UserReply = other.UserReply.Clone();
          break;
        case ResultOneofCase.UsersReply:
          UsersReply = other.UsersReply.Clone();
          break;
        case ResultOneofCase.UserTenantsReply:
          UserTenantsReply = other.UserTenantsReply.Clone();
          break;
        case ResultOneofCase.UserClaimsReply:
          UserClaimsReply = other.UserClaimsReply.Clone();
          break;
        case ResultOneofCase.TokensReply:
          TokensReply = other.TokensReply.Clone();
          break;
        case ResultOneofCase.GetAttestationOptionsReply:
          GetAttestationOptionsReply = other.GetAttestationOptionsReply.Clone();
          break;
        case ResultOneofCase.GetTenantsReply:
          GetTenantsReply = other.GetTenantsReply.Clone();
          break;
        case ResultOneofCase.GetTenantReply:
          GetTenantReply = other.GetTenantReply.Clone();
          break;
        case ResultOneofCase.CheckPasswordReply:
          CheckPasswordReply = other.CheckPasswordReply;
          break;
        case ResultOneofCase.GetDeploymentsReply:
          GetDeploymentsReply = other.GetDeploymentsReply.Clone();
          break;
        case ResultOneofCase.GetDeploymentReply:
          GetDeploymentReply = other.GetDeploymentReply.Clone();
          break;
      }

      // Unknown fields are cloned as well, so a copied message writes the same unrecognised data
      // as its source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ResultContainer Clone() {
      // Delegates to the copy constructor, so Clone does the same per-case copying of the active
      // member and the unknown fields.
      return new ResultContainer(this);
    }

    /// <summary>Field number for the "error" field.</summary>
    public const int ErrorFieldNumber = 1;
    /// <summary>
    /// Ошибка
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string Error {
      // Reading Error while another case is active returns an empty string rather than null, so
      // callers must check HasError to tell no error from an error with empty text.
      get { return HasError ? (string) result_ : ""; }
      set {
        // Null is rejected with an exception, whereas on the message members null clears the
        // oneof. An empty string is accepted and still makes Error the active case, so it is
        // written as tag 10 with length 0, two bytes in all.
        result_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
        resultCase_ = ResultOneofCase.Error;
      }
    }
    /// <summary>Gets whether the "Error" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasError {
      get { return resultCase_ == ResultOneofCase.Error; }
    }
    /// <summary>Clears the value of the oneof if it's currently set to "Error"</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearError() {
      // The guard makes ClearError leave any other active member untouched; calling it while, say,
      // TokensReply is set does nothing.
      if (HasError) {
        ClearResult();
      }
    }

    /// <summary>Field number for the "IdReply" field.</summary>
    public const int IdReplyFieldNumber = 2;
    /// <summary>
    /// Id
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Identity.Models.IdReply IdReply {
      // Each message getter returns null unless its own case is active, so testing a property for
      // null tells whether that member is the one set.
      get { return resultCase_ == ResultOneofCase.IdReply ? (global::Telbezo.Identity.Models.IdReply) result_ : null; }
      set {
        result_ = value;
        // Assigning null to any message member clears the whole oneof to None, even when a
        // different member was active; assigning an object switches the case and drops whatever
        // was held before.
        resultCase_ = value == null ? ResultOneofCase.None : ResultOneofCase.IdReply;
      }
    }

    /// <summary>Field number for the "UserReply" field.</summary>
    public const int UserReplyFieldNumber = 3;
    /// <summary>
    /// User
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Identity.Models.UserReply UserReply {
      get { return resultCase_ == ResultOneofCase.UserReply ? (global::Telbezo.Identity.Models.UserReply) result_ : null; }
      set {
        result_ = value;
        // The setter stores the given object itself, so later changes the caller makes to that
        // object are seen through this container.
        resultCase_ = value == null ? ResultOneofCase.None : ResultOneofCase.UserReply;
      }
    }

    /// <summary>Field number for the "UsersReply" field.</summary>
    public const int UsersReplyFieldNumber = 4;
    /// <summary>
    /// Users
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Identity.Models.UsersReply UsersReply {
      get { return resultCase_ == ResultOneofCase.UsersReply ? (global::Telbezo.Identity.Models.UsersReply) result_ : null; }
      set {
        result_ = value;
        resultCase_ = value == null ? ResultOneofCase.None : ResultOneofCase.UsersReply;
      }
    }

    /// <summary>Field number for the "UserTenantsReply" field.</summary>
    public const int UserTenantsReplyFieldNumber = 5;
    /// <summary>
    /// UserTenants
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Identity.Models.UserTenantsReply UserTenantsReply {
      get { return resultCase_ == ResultOneofCase.UserTenantsReply ? (global::Telbezo.Identity.Models.UserTenantsReply) result_ : null; }
      set {
        result_ = value;
        resultCase_ = value == null ? ResultOneofCase.None : ResultOneofCase.UserTenantsReply;
      }
    }

    /// <summary>Field number for the "UserClaimsReply" field.</summary>
    public const int UserClaimsReplyFieldNumber = 6;
    /// <summary>
    /// UserClaims
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Identity.Models.UserClaimsReply UserClaimsReply {
      get { return resultCase_ == ResultOneofCase.UserClaimsReply ? (global::Telbezo.Identity.Models.UserClaimsReply) result_ : null; }
      set {
        result_ = value;
        resultCase_ = value == null ? ResultOneofCase.None : ResultOneofCase.UserClaimsReply;
      }
    }

    /// <summary>Field number for the "TokensReply" field.</summary>
    public const int TokensReplyFieldNumber = 7;
    /// <summary>
    /// Tokens
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Identity.Models.TokensReply TokensReply {
      get { return resultCase_ == ResultOneofCase.TokensReply ? (global::Telbezo.Identity.Models.TokensReply) result_ : null; }
      set {
        result_ = value;
        resultCase_ = value == null ? ResultOneofCase.None : ResultOneofCase.TokensReply;
      }
    }

    /// <summary>Field number for the "GetAttestationOptionsReply" field.</summary>
    public const int GetAttestationOptionsReplyFieldNumber = 8;
    /// <summary>
    /// GetAttestationOptions
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Identity.Models.GetAttestationOptionsReply GetAttestationOptionsReply {
      get { return resultCase_ == ResultOneofCase.GetAttestationOptionsReply ? (global::Telbezo.Identity.Models.GetAttestationOptionsReply) result_ : null; }
      set {
        result_ = value;
        resultCase_ = value == null ? ResultOneofCase.None : ResultOneofCase.GetAttestationOptionsReply;
      }
    }

    /// <summary>Field number for the "GetTenantsReply" field.</summary>
    public const int GetTenantsReplyFieldNumber = 9;
    /// <summary>
    /// GetTenants
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Identity.Models.GetTenantsReply GetTenantsReply {
      get { return resultCase_ == ResultOneofCase.GetTenantsReply ? (global::Telbezo.Identity.Models.GetTenantsReply) result_ : null; }
      set {
        result_ = value;
        resultCase_ = value == null ? ResultOneofCase.None : ResultOneofCase.GetTenantsReply;
      }
    }

    /// <summary>Field number for the "GetTenantReply" field.</summary>
    public const int GetTenantReplyFieldNumber = 10;
    /// <summary>
    /// GetTenant
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Identity.Models.GetTenantReply GetTenantReply {
      get { return resultCase_ == ResultOneofCase.GetTenantReply ? (global::Telbezo.Identity.Models.GetTenantReply) result_ : null; }
      set {
        result_ = value;
        resultCase_ = value == null ? ResultOneofCase.None : ResultOneofCase.GetTenantReply;
      }
    }

    /// <summary>Field number for the "CheckPasswordReply" field.</summary>
    public const int CheckPasswordReplyFieldNumber = 11;
    /// <summary>
    /// CheckPassword
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool CheckPasswordReply {
      // An inactive CheckPasswordReply reads as false, the same as a set false, so
      // HasCheckPasswordReply is the only way to tell the two apart.
      get { return HasCheckPasswordReply ? (bool) result_ : false; }
      set {
        // Any assignment, false included, makes this the active case; the bool is stored boxed in
        // the shared object slot, which is why the getter casts it back.
        result_ = value;
        resultCase_ = ResultOneofCase.CheckPasswordReply;
      }
    }
    /// <summary>Gets whether the "CheckPasswordReply" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasCheckPasswordReply {
      get { return resultCase_ == ResultOneofCase.CheckPasswordReply; }
    }
    /// <summary>Clears the value of the oneof if it's currently set to "CheckPasswordReply"</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearCheckPasswordReply() {
      // Same guard as ClearError, so this clears the oneof only when CheckPasswordReply is the
      // member that is set.
      if (HasCheckPasswordReply) {
        ClearResult();
      }
    }

    /// <summary>Field number for the "GetDeploymentsReply" field.</summary>
    public const int GetDeploymentsReplyFieldNumber = 12;
    /// <summary>
    /// GetDeployments
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Identity.Models.GetDeploymentsReply GetDeploymentsReply {
      get { return resultCase_ == ResultOneofCase.GetDeploymentsReply ? (global::Telbezo.Identity.Models.GetDeploymentsReply) result_ : null; }
      set {
        result_ = value;
        resultCase_ = value == null ? ResultOneofCase.None : ResultOneofCase.GetDeploymentsReply;
      }
    }

    /// <summary>Field number for the "GetDeploymentReply" field.</summary>
    public const int GetDeploymentReplyFieldNumber = 13;
    /// <summary>
    /// GetDeployment
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Telbezo.Identity.Models.GetDeploymentReply GetDeploymentReply {
      get { return resultCase_ == ResultOneofCase.GetDeploymentReply ? (global::Telbezo.Identity.Models.GetDeploymentReply) result_ : null; }
      set {
        result_ = value;
        resultCase_ = value == null ? ResultOneofCase.None : ResultOneofCase.GetDeploymentReply;
      }
    }

    /// <summary>
    /// Single storage slot for every member of the oneof; the setters keep its runtime type matched
    /// to resultCase_, which the getters' casts rely on.
    /// </summary>
    private object result_;
    /// <summary>Enum of possible cases for the "Result" oneof.</summary>
    public enum ResultOneofCase {
      /// <summary>
      /// Each member's number equals the field number of the matching property, 1 through 13, so
      /// the case value also names the field on the wire; None, 0, means nothing is set.
      /// </summary>
      None = 0,
      Error = 1,
      IdReply = 2,
      UserReply = 3,
      UsersReply = 4,
      UserTenantsReply = 5,
      UserClaimsReply = 6,
      TokensReply = 7,
      GetAttestationOptionsReply = 8,
      GetTenantsReply = 9,
      GetTenantReply = 10,
      CheckPasswordReply = 11,
      GetDeploymentsReply = 12,
      GetDeploymentReply = 13,
    }
    /// <summary>
    /// Starts at None, so a fresh message, or one parsed from empty input, reports no result and
    /// every getter returns its default.
    /// </summary>
    private ResultOneofCase resultCase_ = ResultOneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ResultOneofCase ResultCase {
      // Switching on ResultCase tells which getter returns real data, and the copy constructor and
      // MergeFrom use it that way.
      get { return resultCase_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearResult() {
      // Resetting both fields lets the previous member's object be collected and keeps the getters
      // from reading stale data under a later case.
      resultCase_ = ResultOneofCase.None;
      result_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as ResultContainer);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(ResultContainer other) {
      // A null argument compares unequal, and so does an object of another type passed through the
      // object overload, since the as-cast turns it into null.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // The property comparisons alone cannot tell an unset member from one holding its default,
      // because Error reads "" and CheckPasswordReply reads false when inactive. For example, one
      // instance with CheckPasswordReply set to false and one with nothing set pass every check up
      // to the case comparison.
      if (Error != other.Error) return false;
      if (!object.Equals(IdReply, other.IdReply)) return false;
      if (!object.Equals(UserReply, other.UserReply)) return false;
      if (!object.Equals(UsersReply, other.UsersReply)) return false;
      if (!object.Equals(UserTenantsReply, other.UserTenantsReply)) return false;
      if (!object.Equals(UserClaimsReply, other.UserClaimsReply)) return false;
      if (!object.Equals(TokensReply, other.TokensReply)) return false;
      if (!object.Equals(GetAttestationOptionsReply, other.GetAttestationOptionsReply)) return false;
      if (!object.Equals(GetTenantsReply, other.GetTenantsReply)) return false;
      if (!object.Equals(GetTenantReply, other.GetTenantReply)) return false;
      if (CheckPasswordReply != other.CheckPasswordReply) return false;
      if (!object.Equals(GetDeploymentsReply, other.GetDeploymentsReply)) return false;
      if (!object.Equals(GetDeploymentReply, other.GetDeploymentReply)) return false;
      // This case comparison settles that example, because CheckPasswordReply against None gives
      // false; the message members above are compared with object.Equals, which for protobuf
      // messages compares their contents.
      if (ResultCase != other.ResultCase) return false;
      // Unknown fields must match too, so two messages with the same result but different
      // unrecognised data are unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // The hash starts at 1 and XORs in only the active member's hash plus the case number, which
      // keeps it consistent with Equals. For example, CheckPasswordReply set to false gives 1 ^ 0
      // ^ 11 = 10, while an empty message gives 1 ^ 0 = 1.
      int hash = 1;
      if (HasError) hash ^= Error.GetHashCode();
      if (resultCase_ == ResultOneofCase.IdReply) hash ^= IdReply.GetHashCode();
      if (resultCase_ == ResultOneofCase.UserReply) hash ^= UserReply.GetHashCode();
      if (resultCase_ == ResultOneofCase.UsersReply) hash ^= UsersReply.GetHashCode();
      if (resultCase_ == ResultOneofCase.UserTenantsReply) hash ^= UserTenantsReply.GetHashCode();
      if (resultCase_ == ResultOneofCase.UserClaimsReply) hash ^= UserClaimsReply.GetHashCode();
      if (resultCase_ == ResultOneofCase.TokensReply) hash ^= TokensReply.GetHashCode();
      if (resultCase_ == ResultOneofCase.GetAttestationOptionsReply) hash ^= GetAttestationOptionsReply.GetHashCode();
      if (resultCase_ == ResultOneofCase.GetTenantsReply) hash ^= GetTenantsReply.GetHashCode();
      if (resultCase_ == ResultOneofCase.GetTenantReply) hash ^= GetTenantReply.GetHashCode();
      if (HasCheckPasswordReply) hash ^= CheckPasswordReply.GetHashCode();
      if (resultCase_ == ResultOneofCase.GetDeploymentsReply) hash ^= GetDeploymentsReply.GetHashCode();
      if (resultCase_ == ResultOneofCase.GetDeploymentReply) hash ^= GetDeploymentReply.GetHashCode();
      // The case number goes into the hash as well, matching the case comparison in Equals.
      hash ^= (int) resultCase_;
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Uses the diagnostic JSON formatter for text output, and the debugger shows the same text
      // through the attribute on the class.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Writing goes through WriteRawMessage, which ends in InternalWriteTo below.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each tag byte is the field number shifted left three bits plus the wire type. Error is (1
      // << 3) | 2 = 10 for length-delimited data, and the message members also use wire type 2,
      // giving 18, 26 and so on up to (13 << 3) | 2 = 106.
      if (HasError) {
        output.WriteRawTag(10);
        output.WriteString(Error);
      }
      // Every condition tests the case, so at most one member block writes anything, and fields go
      // out in field-number order.
      if (resultCase_ == ResultOneofCase.IdReply) {
        output.WriteRawTag(18);
        output.WriteMessage(IdReply);
      }
      if (resultCase_ == ResultOneofCase.UserReply) {
        output.WriteRawTag(26);
        output.WriteMessage(UserReply);
      }
      if (resultCase_ == ResultOneofCase.UsersReply) {
        output.WriteRawTag(34);
        output.WriteMessage(UsersReply);
      }
      if (resultCase_ == ResultOneofCase.UserTenantsReply) {
        output.WriteRawTag(42);
        output.WriteMessage(UserTenantsReply);
      }
      if (resultCase_ == ResultOneofCase.UserClaimsReply) {
        output.WriteRawTag(50);
        output.WriteMessage(UserClaimsReply);
      }
      if (resultCase_ == ResultOneofCase.TokensReply) {
        output.WriteRawTag(58);
        output.WriteMessage(TokensReply);
      }
      if (resultCase_ == ResultOneofCase.GetAttestationOptionsReply) {
        output.WriteRawTag(66);
        output.WriteMessage(GetAttestationOptionsReply);
      }
      if (resultCase_ == ResultOneofCase.GetTenantsReply) {
        output.WriteRawTag(74);
        output.WriteMessage(GetTenantsReply);
      }
      if (resultCase_ == ResultOneofCase.GetTenantReply) {
        output.WriteRawTag(82);
        output.WriteMessage(GetTenantReply);
      }
      if (HasCheckPasswordReply) {
        // CheckPasswordReply uses varint wire type 0, so its tag is (11 << 3) | 0 = 88, and the
        // value follows as a single byte, 0 or 1.
        output.WriteRawTag(88);
        output.WriteBool(CheckPasswordReply);
      }
      if (resultCase_ == ResultOneofCase.GetDeploymentsReply) {
        output.WriteRawTag(98);
        output.WriteMessage(GetDeploymentsReply);
      }
      if (resultCase_ == ResultOneofCase.GetDeploymentReply) {
        output.WriteRawTag(106);
        output.WriteMessage(GetDeploymentReply);
      }
      if (_unknownFields != null) {
        // Unknown fields are written after the known member, so fields this class cannot decode
        // survive a read-then-write pass.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // The total must equal what InternalWriteTo writes, since the length prefixes of enclosing
      // messages come from it. Each present member adds one tag byte, because every tag here is
      // below 128 and so fits in a single varint byte.
      int size = 0;
      if (HasError) {
        // ComputeStringSize includes the length prefix, so an empty Error adds 1 + 1 = 2 bytes and
        // a five-byte UTF-8 string adds 1 + 1 + 5 = 7.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Error);
      }
      if (resultCase_ == ResultOneofCase.IdReply) {
        // ComputeMessageSize likewise counts the nested message's length prefix along with its
        // body.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(IdReply);
      }
      if (resultCase_ == ResultOneofCase.UserReply) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(UserReply);
      }
      if (resultCase_ == ResultOneofCase.UsersReply) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(UsersReply);
      }
      if (resultCase_ == ResultOneofCase.UserTenantsReply) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(UserTenantsReply);
      }
      if (resultCase_ == ResultOneofCase.UserClaimsReply) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(UserClaimsReply);
      }
      if (resultCase_ == ResultOneofCase.TokensReply) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(TokensReply);
      }
      if (resultCase_ == ResultOneofCase.GetAttestationOptionsReply) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(GetAttestationOptionsReply);
      }
      if (resultCase_ == ResultOneofCase.GetTenantsReply) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(GetTenantsReply);
      }
      if (resultCase_ == ResultOneofCase.GetTenantReply) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(GetTenantReply);
      }
      if (HasCheckPasswordReply) {
        // One tag byte plus one byte for the bool value, whichever value it holds.
        size += 1 + 1;
      }
      if (resultCase_ == ResultOneofCase.GetDeploymentsReply) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(GetDeploymentsReply);
      }
      if (resultCase_ == ResultOneofCase.GetDeploymentReply) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(GetDeploymentReply);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(ResultContainer other) {
      // A null source leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Scalars from the source overwrite the current result. Message members are merged field by
      // field into the current one when the case already matches; otherwise a fresh instance is
      // assigned, which switches the case, and the source is merged into that. If the source has
      // no result, only its unknown fields are merged.
      switch (other.ResultCase) {
        case ResultOneofCase.Error:
          Error = other.Error;
          break;
        case ResultOneofCase.IdReply:
          // If this container currently holds a different member, IdReply reads null here, so the
          // new instance replaces that member rather than combining with it.
          if (IdReply == null) {
            IdReply = new global::Telbezo.Identity.Models.IdReply();
          }
          IdReply.MergeFrom(other.IdReply);
          break;
        case ResultOneofCase.UserReply:
          if (UserReply == null) {
            UserReply = new global::Telbezo.Identity.Models.UserReply();
          }
          UserReply.MergeFrom(other.UserReply);
          break;
        case ResultOneofCase.UsersReply:
          if (UsersReply == null) {
            UsersReply = new global::Telbezo.Identity.Models.UsersReply();
          }
          UsersReply.MergeFrom(other.UsersReply);
          break;
        case ResultOneofCase.UserTenantsReply:
          if (UserTenantsReply == null) {
            UserTenantsReply = new global::Telbezo.Identity.Models.UserTenantsReply();
          }
          UserTenantsReply.MergeFrom(other.UserTenantsReply);
          break;
        case ResultOneofCase.UserClaimsReply:
          if (UserClaimsReply == null) {
            UserClaimsReply = new global::Telbezo.Identity.Models.UserClaimsReply();
          }
          UserClaimsReply.MergeFrom(other.UserClaimsReply);
          break;
        case ResultOneofCase.TokensReply:
          if (TokensReply == null) {
            TokensReply = new global::Telbezo.Identity.Models.TokensReply();
          }
          TokensReply.MergeFrom(other.TokensReply);
          break;
        case ResultOneofCase.GetAttestationOptionsReply:
          if (GetAttestationOptionsReply == null) {
            GetAttestationOptionsReply = new global::Telbezo.Identity.Models.GetAttestationOptionsReply();
          }
          GetAttestationOptionsReply.MergeFrom(other.GetAttestationOptionsReply);
          break;
        case ResultOneofCase.GetTenantsReply:
          if (GetTenantsReply == null) {
            GetTenantsReply = new global::Telbezo.Identity.Models.GetTenantsReply();
          }
          GetTenantsReply.MergeFrom(other.GetTenantsReply);
          break;
        case ResultOneofCase.GetTenantReply:
          if (GetTenantReply == null) {
            GetTenantReply = new global::Telbezo.Identity.Models.GetTenantReply();
          }
          GetTenantReply.MergeFrom(other.GetTenantReply);
          break;
        case ResultOneofCase.CheckPasswordReply:
          // A set false in the source still overwrites, because the switch runs on the source's
          // case and not on its value.
          CheckPasswordReply = other.CheckPasswordReply;
          break;
        case ResultOneofCase.GetDeploymentsReply:
          if (GetDeploymentsReply == null) {
            GetDeploymentsReply = new global::Telbezo.Identity.Models.GetDeploymentsReply();
          }
          GetDeploymentsReply.MergeFrom(other.GetDeploymentsReply);
          break;
        case ResultOneofCase.GetDeploymentReply:
          if (GetDeploymentReply == null) {
            GetDeploymentReply = new global::Telbezo.Identity.Models.GetDeploymentReply();
          }
          GetDeploymentReply.MergeFrom(other.GetDeploymentReply);
          break;
      }

      // Unknown fields from both messages are combined rather than replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reading from a CodedInputStream goes through ReadRawMessage into InternalMergeFrom, so the
      // fields read are merged over whatever this instance already holds.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop and the message.
      while ((tag = input.ReadTag()) != 0) {
        if ((tag & 7) == 4) {
          // An end-group tag stops reading this message.
          return;
        }
        // The cases match whole tag values, field number and wire type together. A known field
        // sent with another wire type, for example field 1 as a varint with tag 8, does not match
        // and is kept as an unknown field.
        switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Repeated members on the wire follow last-one-wins, so a later Error, or any later
            // member, replaces what earlier tags set.
            Error = input.ReadString();
            break;
          }
          case 18: {
            // The fresh builder is first filled with the current member when the case already
            // matches, then with the stream data, so two occurrences of tag 18 merge into one
            // IdReply; an earlier different member is dropped when the setter switches the case.
            global::Telbezo.Identity.Models.IdReply subBuilder = new global::Telbezo.Identity.Models.IdReply();
            if (resultCase_ == ResultOneofCase.IdReply) {
              subBuilder.MergeFrom(IdReply);
            }
            input.ReadMessage(subBuilder);
            IdReply = subBuilder;
            break;
          }
          case 26: {
            global::Telbezo.Identity.Models.UserReply subBuilder = new global::Telbezo.Identity.Models.UserReply();
            if (resultCase_ == ResultOneofCase.UserReply) {
              subBuilder.MergeFrom(UserReply);
            }
            input.ReadMessage(subBuilder);
            UserReply = subBuilder;
            break;
          }
          case 34: {
            global::Telbezo.Identity.Models.UsersReply subBuilder = new global::Telbezo.Identity.Models.UsersReply();
            if (resultCase_ == ResultOneofCase.UsersReply) {
              subBuilder.MergeFrom(UsersReply);
            }
            input.ReadMessage(subBuilder);
            UsersReply = subBuilder;
            break;
          }
          case 42: {
            global::Telbezo.Identity.Models.UserTenantsReply subBuilder = new global::Telbezo.Identity.Models.UserTenantsReply();
            if (resultCase_ == ResultOneofCase.UserTenantsReply) {
              subBuilder.MergeFrom(UserTenantsReply);
            }
            input.ReadMessage(subBuilder);
            UserTenantsReply = subBuilder;
            break;
          }
          case 50: {
            global::Telbezo.Identity.Models.UserClaimsReply subBuilder = new global::Telbezo.Identity.Models.UserClaimsReply();
            if (resultCase_ == ResultOneofCase.UserClaimsReply) {
              subBuilder.MergeFrom(UserClaimsReply);
            }
            input.ReadMessage(subBuilder);
            UserClaimsReply = subBuilder;
            break;
          }
          case 58: {
            global::Telbezo.Identity.Models.TokensReply subBuilder = new global::Telbezo.Identity.Models.TokensReply();
            if (resultCase_ == ResultOneofCase.TokensReply) {
              subBuilder.MergeFrom(TokensReply);
            }
            input.ReadMessage(subBuilder);
            TokensReply = subBuilder;
            break;
          }
          case 66: {
            global::Telbezo.Identity.Models.GetAttestationOptionsReply subBuilder = new global::Telbezo.Identity.Models.GetAttestationOptionsReply();
            if (resultCase_ == ResultOneofCase.GetAttestationOptionsReply) {
              subBuilder.MergeFrom(GetAttestationOptionsReply);
            }
            input.ReadMessage(subBuilder);
            GetAttestationOptionsReply = subBuilder;
            break;
          }
          case 74: {
            global::Telbezo.Identity.Models.GetTenantsReply subBuilder = new global::Telbezo.Identity.Models.GetTenantsReply();
            if (resultCase_ == ResultOneofCase.GetTenantsReply) {
              subBuilder.MergeFrom(GetTenantsReply);
            }
            input.ReadMessage(subBuilder);
            GetTenantsReply = subBuilder;
            break;
          }
          case 82: {
            global::Telbezo.Identity.Models.GetTenantReply subBuilder = new global::Telbezo.Identity.Models.GetTenantReply();
            if (resultCase_ == ResultOneofCase.GetTenantReply) {
              subBuilder.MergeFrom(GetTenantReply);
            }
            input.ReadMessage(subBuilder);
            GetTenantReply = subBuilder;
            break;
          }
          case 88: {
            // Like Error, the bool simply replaces any member that was active before, even a
            // message read from an earlier tag.
            CheckPasswordReply = input.ReadBool();
            break;
          }
          case 98: {
            global::Telbezo.Identity.Models.GetDeploymentsReply subBuilder = new global::Telbezo.Identity.Models.GetDeploymentsReply();
            if (resultCase_ == ResultOneofCase.GetDeploymentsReply) {
              subBuilder.MergeFrom(GetDeploymentsReply);
            }
            input.ReadMessage(subBuilder);
            GetDeploymentsReply = subBuilder;
            break;
          }
          case 106: {
            global::Telbezo.Identity.Models.GetDeploymentReply subBuilder = new global::Telbezo.Identity.Models.GetDeploymentReply();
            if (resultCase_ == ResultOneofCase.GetDeploymentReply) {
              subBuilder.MergeFrom(GetDeploymentReply);
            }
            input.ReadMessage(subBuilder);
            GetDeploymentReply = subBuilder;
            break;
          }
        }
      }
    }
  }

  #endregion

}
#endregion Designer generated code
