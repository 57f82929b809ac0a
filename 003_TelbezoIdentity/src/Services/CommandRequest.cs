/*
 * Holds one command out of seventeen kinds, each a nested message, in a protobuf message whose
 * "Command" oneof is kept in a single object slot tagged by a case enum. The typed properties read
 * that slot only when the tag matches, and writing one of them switches the tag, so at most one
 * command is present at a time. Copying, equality, hashing, sizing, writing and both merge paths
 * all branch on the tag alone. Writing goes from CodedOutputStream into InternalWriteTo, and
 * parsing goes from CodedInputStream into InternalMergeFrom; the per-field sizes CalculateSize
 * adds mirror the tag bytes InternalWriteTo writes. Fields read with tags the class does not
 * handle are kept in an unknown-field set and written back after the command.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Telbezo.Identity.Services;
#region Messages
/// <summary>
/// Makes the debugger show the message as the JSON text returned by ToString, without surrounding
/// quotes.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class CommandRequest : pb::IMessage<CommandRequest>
    , pb::IBufferMessage
{
  /// <summary>
  /// One shared parser, static and readonly; its factory gives it a fresh empty CommandRequest for
  /// each parse, so parsing never touches an existing instance.
  /// </summary>
  private static readonly pb::MessageParser<CommandRequest> _parser = new pb::MessageParser<CommandRequest>(() => new CommandRequest());
  /// <summary>
  /// Holds fields read with tags this class does not handle, so they survive a parse-and-write
  /// round trip. It stays null until the first such field arrives, which is why sizing, writing and
  /// hashing test it for null first.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  /// <summary>Field number for the "UpdateUser" field.</summary>
  public const int UpdateUserFieldNumber = 1;

  /// <summary>Field number for the "DeleteUser" field.</summary>
  public const int DeleteUserFieldNumber = 2;

  /// <summary>Field number for the "ResetUserPassword" field.</summary>
  public const int ResetUserPasswordFieldNumber = 3;

  /// <summary>Field number for the "UpdateUserTenant" field.</summary>
  public const int UpdateUserTenantFieldNumber = 4;

  /// <summary>Field number for the "CreateUserClaim" field.</summary>
  public const int CreateUserClaimFieldNumber = 5;

  /// <summary>Field number for the "DeleteUserClaim" field.</summary>
  public const int DeleteUserClaimFieldNumber = 6;

  /// <summary>Field number for the "CreateTenant" field.</summary>
  public const int CreateTenantFieldNumber = 7;

  /// <summary>Field number for the "UpdateTenant" field.</summary>
  public const int UpdateTenantFieldNumber = 8;

  /// <summary>Field number for the "DeleteTenant" field.</summary>
  public const int DeleteTenantFieldNumber = 9;

  /// <summary>Field number for the "RegisterFido2Credentials" field.</summary>
  public const int RegisterFido2CredentialsFieldNumber = 10;

  /// <summary>Field number for the "MoveToken" field.</summary>
  public const int MoveTokenFieldNumber = 11;

  /// <summary>Field number for the "DeleteToken" field.</summary>
  public const int DeleteTokenFieldNumber = 12;

  /// <summary>Field number for the "SetPassword" field.</summary>
  public const int SetPasswordFieldNumber = 13;

  /// <summary>Field number for the "InitializeTenants" field.</summary>
  public const int InitializeTenantsFieldNumber = 14;

  /// <summary>Field number for the "UpdateDeployment" field.</summary>
  public const int UpdateDeploymentFieldNumber = 15;

  /// <summary>Field number for the "DeleteDeployment" field.</summary>
  public const int DeleteDeploymentFieldNumber = 16;

  /// <summary>Field number for the "CreateDeployment" field.</summary>
  public const int CreateDeploymentFieldNumber = 17;

  /// <summary>
  /// Single slot shared by all seventeen cases. It holds whichever nested message is active, or
  /// null when commandCase_ is None. Its static type is object, so each getter casts it only after
  /// checking commandCase_.
  /// </summary>
  private object command_;
  /// <summary>Enum of possible cases for the "Command" oneof.</summary>
  public enum CommandOneofCase {
    /// <summary>
    /// The value of a new instance, and the value after ClearCommand or after any command property
    /// is set to null.
    /// </summary>
    None = 0,
    /// <summary>
    /// Each value equals its field number, so the case number folded into GetHashCode and the wire
    /// tag share one numbering. For example, UpdateUser is 1 and its tag is 1 &lt;&lt; 3 | 2 = 10.
    /// </summary>
    UpdateUser = 1,
    DeleteUser = 2,
    ResetUserPassword = 3,
    UpdateUserTenant = 4,
    CreateUserClaim = 5,
    DeleteUserClaim = 6,
    CreateTenant = 7,
    UpdateTenant = 8,
    DeleteTenant = 9,
    RegisterFido2Credentials = 10,
    MoveToken = 11,
    DeleteToken = 12,
    SetPassword = 13,
    InitializeTenants = 14,
    UpdateDeployment = 15,
    DeleteDeployment = 16,
    CreateDeployment = 17,
  }
  /// <summary>
  /// Tag saying which property owns command_. Every setter and ClearCommand update it together with
  /// command_, and the getters read it before casting.
  /// </summary>
  private CommandOneofCase commandCase_;
  /// <summary>
  /// Entry point for turning bytes into a new CommandRequest, for example through Parser.ParseFrom.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<CommandRequest> Parser { get { return _parser; } }

  /// <summary>
  /// Looks up the schema for this message by position: index 2 is the third message type in the
  /// file descriptor exposed by ServicesReflection.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    get { return global::Telbezo.Identity.Services.ServicesReflection.Descriptor.MessageTypes[2]; }
  }

  /// <summary>
  /// Explicit interface member, so code that holds only an IMessage reaches the same static
  /// Descriptor.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  /// <summary>
  /// Leaves commandCase_ at None and both command_ and _unknownFields null; the setters and parsing
  /// fill them in later.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public CommandRequest() {
  }

  /// <summary>
  /// Deep copy. Only the active case is cloned, because the inactive properties read as null. With
  /// case None, no branch matches and only the unknown fields are copied.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public CommandRequest(CommandRequest other) : this() {
    switch (other.CommandCase) {
      case CommandOneofCase.UpdateUser:
        UpdateUser = other.UpdateUser.Clone();
        break;
      case CommandOneofCase.DeleteUser:
        DeleteUser = other.DeleteUser.Clone();
        break;
      case CommandOneofCase.ResetUserPassword:
        ResetUserPassword = other.ResetUserPassword.Clone();
        break;
      case CommandOneofCase.UpdateUserTenant:
        UpdateUserTenant = other.UpdateUserTenant.Clone();
        break;
      case CommandOneofCase.CreateUserClaim:
        CreateUserClaim = other.CreateUserClaim.Clone();
        break;
      case CommandOneofCase.DeleteUserClaim:
        DeleteUserClaim = other.DeleteUserClaim.Clone();
        break;
      case CommandOneofCase.CreateTenant:
        CreateTenant = other.CreateTenant.Clone();
        break;
      case CommandOneofCase.UpdateTenant:
        UpdateTenant = other.UpdateTenant.Clone();
        break;
      case CommandOneofCase.DeleteTenant:
        DeleteTenant = other.DeleteTenant.Clone();
        break;
      case CommandOneofCase.RegisterFido2Credentials:
        RegisterFido2Credentials = other.RegisterFido2Credentials.Clone();
        break;
      case CommandOneofCase.MoveToken:
        MoveToken = other.MoveToken.Clone();
        break;
      case CommandOneofCase.DeleteToken:
        DeleteToken = other.DeleteToken.Clone();
        break;
      case CommandOneofCase.SetPassword:
        SetPassword = other.SetPassword.Clone();
        break;
      case CommandOneofCase.InitializeTenants:
        InitializeTenants = other.InitializeTenants.Clone();
        break;
      case CommandOneofCase.UpdateDeployment:
        UpdateDeployment = other.UpdateDeployment.Clone();
        break;
      case CommandOneofCase.DeleteDeployment:
        DeleteDeployment = other.DeleteDeployment.Clone();
        break;
      case CommandOneofCase.CreateDeployment:
        CreateDeployment = other.CreateDeployment.Clone();
        break;
    }

    // Copies the unknown fields as well, so the clone writes the same bytes as its source.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public CommandRequest Clone() {
    // Goes through the copy constructor, so later changes to the clone's nested command do not
    // reach this instance.
    return new CommandRequest(this);
  }

  /// <summary>
  /// The getter returns null unless UpdateUser is the active case, even when command_ holds some
  /// other message. Setting a message makes UpdateUser active and drops any previous command.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Telbezo.Identity.Models.User UpdateUser {
    get { return commandCase_ == CommandOneofCase.UpdateUser ? (global::Telbezo.Identity.Models.User) command_ : null; }
    set {
      command_ = value;
      // Setting null clears the oneof whatever case was active. For example, with DeleteUser
      // active, UpdateUser = null sets command_ to null and the case to None, so DeleteUser then
      // reads null too.
      commandCase_ = value == null ? CommandOneofCase.None : CommandOneofCase.UpdateUser;
    }
  }

  /// <summary>
  /// Same pattern as UpdateUser with an IdRequest. DeleteUser, ResetUserPassword, CreateTenant,
  /// DeleteTenant, DeleteDeployment and CreateDeployment all use IdRequest, so only the case tells
  /// them apart.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Telbezo.Identity.Models.IdRequest DeleteUser {
    // The case check, not the runtime type of command_, decides the result. An IdRequest stored as
    // ResetUserPassword reads null here.
    get { return commandCase_ == CommandOneofCase.DeleteUser ? (global::Telbezo.Identity.Models.IdRequest) command_ : null; }
    set {
      command_ = value;
      commandCase_ = value == null ? CommandOneofCase.None : CommandOneofCase.DeleteUser;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Telbezo.Identity.Models.IdRequest ResetUserPassword {
    get { return commandCase_ == CommandOneofCase.ResetUserPassword ? (global::Telbezo.Identity.Models.IdRequest) command_ : null; }
    set {
      command_ = value;
      commandCase_ = value == null ? CommandOneofCase.None : CommandOneofCase.ResetUserPassword;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Telbezo.Identity.Models.UpdateUserTenantRequest UpdateUserTenant {
    get { return commandCase_ == CommandOneofCase.UpdateUserTenant ? (global::Telbezo.Identity.Models.UpdateUserTenantRequest) command_ : null; }
    set {
      command_ = value;
      commandCase_ = value == null ? CommandOneofCase.None : CommandOneofCase.UpdateUserTenant;
    }
  }

  /// <summary>
  /// CreateUserClaim and DeleteUserClaim both carry a UserClaimRequest; the tag alone records which
  /// of the two was set.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Telbezo.Identity.Models.UserClaimRequest CreateUserClaim {
    get { return commandCase_ == CommandOneofCase.CreateUserClaim ? (global::Telbezo.Identity.Models.UserClaimRequest) command_ : null; }
    set {
      command_ = value;
      commandCase_ = value == null ? CommandOneofCase.None : CommandOneofCase.CreateUserClaim;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Telbezo.Identity.Models.UserClaimRequest DeleteUserClaim {
    get { return commandCase_ == CommandOneofCase.DeleteUserClaim ? (global::Telbezo.Identity.Models.UserClaimRequest) command_ : null; }
    set {
      command_ = value;
      commandCase_ = value == null ? CommandOneofCase.None : CommandOneofCase.DeleteUserClaim;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Telbezo.Identity.Models.IdRequest CreateTenant {
    get { return commandCase_ == CommandOneofCase.CreateTenant ? (global::Telbezo.Identity.Models.IdRequest) command_ : null; }
    set {
      command_ = value;
      commandCase_ = value == null ? CommandOneofCase.None : CommandOneofCase.CreateTenant;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Telbezo.Identity.Models.UpdateTenantRequest UpdateTenant {
    get { return commandCase_ == CommandOneofCase.UpdateTenant ? (global::Telbezo.Identity.Models.UpdateTenantRequest) command_ : null; }
    set {
      command_ = value;
      commandCase_ = value == null ? CommandOneofCase.None : CommandOneofCase.UpdateTenant;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Telbezo.Identity.Models.IdRequest DeleteTenant {
    get { return commandCase_ == CommandOneofCase.DeleteTenant ? (global::Telbezo.Identity.Models.IdRequest) command_ : null; }
    set {
      command_ = value;
      commandCase_ = value == null ? CommandOneofCase.None : CommandOneofCase.DeleteTenant;
    }
  }

  /// <summary>
  /// Carries a RegisterCredentialRequest under field number 10, which is written with the
  /// single-byte tag 82.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Telbezo.Identity.Models.RegisterCredentialRequest RegisterFido2Credentials {
    get { return commandCase_ == CommandOneofCase.RegisterFido2Credentials ? (global::Telbezo.Identity.Models.RegisterCredentialRequest) command_ : null; }
    set {
      command_ = value;
      commandCase_ = value == null ? CommandOneofCase.None : CommandOneofCase.RegisterFido2Credentials;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Telbezo.Identity.Models.MoveTokenRequest MoveToken {
    get { return commandCase_ == CommandOneofCase.MoveToken ? (global::Telbezo.Identity.Models.MoveTokenRequest) command_ : null; }
    set {
      command_ = value;
      commandCase_ = value == null ? CommandOneofCase.None : CommandOneofCase.MoveToken;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Telbezo.Identity.Models.DeleteTokenRequest DeleteToken {
    get { return commandCase_ == CommandOneofCase.DeleteToken ? (global::Telbezo.Identity.Models.DeleteTokenRequest) command_ : null; }
    set {
      command_ = value;
      commandCase_ = value == null ? CommandOneofCase.None : CommandOneofCase.DeleteToken;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Telbezo.Identity.Models.SetPasswordRequest SetPassword {
    get { return commandCase_ == CommandOneofCase.SetPassword ? (global::Telbezo.Identity.Models.SetPasswordRequest) command_ : null; }
    set {
      command_ = value;
      commandCase_ = value == null ? CommandOneofCase.None : CommandOneofCase.SetPassword;
    }
  }

  /// <summary>
  /// The only case whose type is declared in the Services namespace rather than Models. Otherwise
  /// it behaves like the other cases.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Telbezo.Identity.Services.InitializeTenantsRequest InitializeTenants {
    get { return commandCase_ == CommandOneofCase.InitializeTenants ? (global::Telbezo.Identity.Services.InitializeTenantsRequest) command_ : null; }
    set {
      command_ = value;
      commandCase_ = value == null ? CommandOneofCase.None : CommandOneofCase.InitializeTenants;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Telbezo.Identity.Models.UpdateDeploymentRequest UpdateDeployment {
    get { return commandCase_ == CommandOneofCase.UpdateDeployment ? (global::Telbezo.Identity.Models.UpdateDeploymentRequest) command_ : null; }
    set {
      command_ = value;
      commandCase_ = value == null ? CommandOneofCase.None : CommandOneofCase.UpdateDeployment;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Telbezo.Identity.Models.IdRequest DeleteDeployment {
    get { return commandCase_ == CommandOneofCase.DeleteDeployment ? (global::Telbezo.Identity.Models.IdRequest) command_ : null; }
    set {
      command_ = value;
      commandCase_ = value == null ? CommandOneofCase.None : CommandOneofCase.DeleteDeployment;
    }
  }

  /// <summary>
  /// Field 17, the highest here; like field 16, its tag takes two bytes on the wire.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public global::Telbezo.Identity.Models.IdRequest CreateDeployment {
    get { return commandCase_ == CommandOneofCase.CreateDeployment ? (global::Telbezo.Identity.Models.IdRequest) command_ : null; }
    set {
      command_ = value;
      commandCase_ = value == null ? CommandOneofCase.None : CommandOneofCase.CreateDeployment;
    }
  }

  /// <summary>
  /// Reports which property currently holds the command, so a receiver can switch on one value
  /// instead of testing all seventeen properties for null.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public CommandOneofCase CommandCase {
    get { return commandCase_; }
  }

  /// <summary>
  /// Resets the tag and the slot together, so no getter can see a stale message. Unknown fields are
  /// left as they are.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearCommand() {
    commandCase_ = CommandOneofCase.None;
    command_ = null;
  }

  /// <summary>
  /// Any object that is not a CommandRequest becomes null through the as cast and so compares
  /// unequal.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as CommandRequest);
  }

  /// <summary>
  /// Compares all seventeen properties, but inactive ones read as null on both sides, so in
  /// practice only the active command is compared by value. After that come the case and the
  /// unknown fields.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(CommandRequest other) {
    // A null argument is never equal, while comparing an instance with itself returns true without
    // walking the fields.
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (!object.Equals(UpdateUser, other.UpdateUser)) return false;
    if (!object.Equals(DeleteUser, other.DeleteUser)) return false;
    if (!object.Equals(ResetUserPassword, other.ResetUserPassword)) return false;
    if (!object.Equals(UpdateUserTenant, other.UpdateUserTenant)) return false;
    if (!object.Equals(CreateUserClaim, other.CreateUserClaim)) return false;
    if (!object.Equals(DeleteUserClaim, other.DeleteUserClaim)) return false;
    if (!object.Equals(CreateTenant, other.CreateTenant)) return false;
    if (!object.Equals(UpdateTenant, other.UpdateTenant)) return false;
    if (!object.Equals(DeleteTenant, other.DeleteTenant)) return false;
    if (!object.Equals(RegisterFido2Credentials, other.RegisterFido2Credentials)) return false;
    if (!object.Equals(MoveToken, other.MoveToken)) return false;
    if (!object.Equals(DeleteToken, other.DeleteToken)) return false;
    if (!object.Equals(SetPassword, other.SetPassword)) return false;
    if (!object.Equals(InitializeTenants, other.InitializeTenants)) return false;
    if (!object.Equals(UpdateDeployment, other.UpdateDeployment)) return false;
    if (!object.Equals(DeleteDeployment, other.DeleteDeployment)) return false;
    if (!object.Equals(CreateDeployment, other.CreateDeployment)) return false;
    if (CommandCase != other.CommandCase) return false;
    // Resolves to the static object.Equals, so two null unknown-field sets count as equal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    // Starts at 1, then XORs in the active command's hash, the case number and the unknown fields'
    // hash, so messages that Equals treats as equal get equal hashes. For example, with DeleteUser
    // active, hash = 1 ^ DeleteUser.GetHashCode() ^ 2.
    int hash = 1;
    if (commandCase_ == CommandOneofCase.UpdateUser) hash ^= UpdateUser.GetHashCode();
    if (commandCase_ == CommandOneofCase.DeleteUser) hash ^= DeleteUser.GetHashCode();
    if (commandCase_ == CommandOneofCase.ResetUserPassword) hash ^= ResetUserPassword.GetHashCode();
    if (commandCase_ == CommandOneofCase.UpdateUserTenant) hash ^= UpdateUserTenant.GetHashCode();
    if (commandCase_ == CommandOneofCase.CreateUserClaim) hash ^= CreateUserClaim.GetHashCode();
    if (commandCase_ == CommandOneofCase.DeleteUserClaim) hash ^= DeleteUserClaim.GetHashCode();
    if (commandCase_ == CommandOneofCase.CreateTenant) hash ^= CreateTenant.GetHashCode();
    if (commandCase_ == CommandOneofCase.UpdateTenant) hash ^= UpdateTenant.GetHashCode();
    if (commandCase_ == CommandOneofCase.DeleteTenant) hash ^= DeleteTenant.GetHashCode();
    if (commandCase_ == CommandOneofCase.RegisterFido2Credentials) hash ^= RegisterFido2Credentials.GetHashCode();
    if (commandCase_ == CommandOneofCase.MoveToken) hash ^= MoveToken.GetHashCode();
    if (commandCase_ == CommandOneofCase.DeleteToken) hash ^= DeleteToken.GetHashCode();
    if (commandCase_ == CommandOneofCase.SetPassword) hash ^= SetPassword.GetHashCode();
    if (commandCase_ == CommandOneofCase.InitializeTenants) hash ^= InitializeTenants.GetHashCode();
    if (commandCase_ == CommandOneofCase.UpdateDeployment) hash ^= UpdateDeployment.GetHashCode();
    if (commandCase_ == CommandOneofCase.DeleteDeployment) hash ^= DeleteDeployment.GetHashCode();
    if (commandCase_ == CommandOneofCase.CreateDeployment) hash ^= CreateDeployment.GetHashCode();
    // Folding in the case number separates commands that hash alike but sit in different cases.
    // With the same inner hash h, DeleteUser gives 1 ^ h ^ 2 and DeleteTenant gives 1 ^ h ^ 9.
    hash ^= (int) commandCase_;
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    // Returns JSON text for diagnostics, such as logs and the DebuggerDisplay on this class.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    // Hands the stream to the buffer-based writer, which ends up in InternalWriteTo below.
    output.WriteRawMessage(this);
  }
  /// <summary>
  /// Writes at most one command, because only the active case matches: a tag, then the nested
  /// message with its length prefix, then any unknown fields.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (commandCase_ == CommandOneofCase.UpdateUser) {
      // A tag is the field number shifted left three bits, with wire type 2 (length-delimited) in
      // the low bits. UpdateUser gives 1 << 3 | 2 = 10, DeleteUser gives 18, and so on up to
      // UpdateDeployment, 15 << 3 | 2 = 122.
      output.WriteRawTag(10);
      output.WriteMessage(UpdateUser);
    }
    if (commandCase_ == CommandOneofCase.DeleteUser) {
      output.WriteRawTag(18);
      output.WriteMessage(DeleteUser);
    }
    if (commandCase_ == CommandOneofCase.ResetUserPassword) {
      output.WriteRawTag(26);
      output.WriteMessage(ResetUserPassword);
    }
    if (commandCase_ == CommandOneofCase.UpdateUserTenant) {
      output.WriteRawTag(34);
      output.WriteMessage(UpdateUserTenant);
    }
    if (commandCase_ == CommandOneofCase.CreateUserClaim) {
      output.WriteRawTag(42);
      output.WriteMessage(CreateUserClaim);
    }
    if (commandCase_ == CommandOneofCase.DeleteUserClaim) {
      output.WriteRawTag(50);
      output.WriteMessage(DeleteUserClaim);
    }
    if (commandCase_ == CommandOneofCase.CreateTenant) {
      output.WriteRawTag(58);
      output.WriteMessage(CreateTenant);
    }
    if (commandCase_ == CommandOneofCase.UpdateTenant) {
      output.WriteRawTag(66);
      output.WriteMessage(UpdateTenant);
    }
    if (commandCase_ == CommandOneofCase.DeleteTenant) {
      output.WriteRawTag(74);
      output.WriteMessage(DeleteTenant);
    }
    if (commandCase_ == CommandOneofCase.RegisterFido2Credentials) {
      output.WriteRawTag(82);
      output.WriteMessage(RegisterFido2Credentials);
    }
    if (commandCase_ == CommandOneofCase.MoveToken) {
      output.WriteRawTag(90);
      output.WriteMessage(MoveToken);
    }
    if (commandCase_ == CommandOneofCase.DeleteToken) {
      output.WriteRawTag(98);
      output.WriteMessage(DeleteToken);
    }
    if (commandCase_ == CommandOneofCase.SetPassword) {
      output.WriteRawTag(106);
      output.WriteMessage(SetPassword);
    }
    if (commandCase_ == CommandOneofCase.InitializeTenants) {
      output.WriteRawTag(114);
      output.WriteMessage(InitializeTenants);
    }
    if (commandCase_ == CommandOneofCase.UpdateDeployment) {
      output.WriteRawTag(122);
      output.WriteMessage(UpdateDeployment);
    }
    if (commandCase_ == CommandOneofCase.DeleteDeployment) {
      // Field 16 gives 16 << 3 | 2 = 130, which is over 127, so the varint tag takes two bytes.
      // The low seven bits, 2, go out with the continuation bit set as 130, followed by 130 >> 7 =
      // 1.
      output.WriteRawTag(130, 1);
      output.WriteMessage(DeleteDeployment);
    }
    if (commandCase_ == CommandOneofCase.CreateDeployment) {
      // Field 17 gives 17 << 3 | 2 = 138, written as 138 then 1 by the same varint rule.
      output.WriteRawTag(138, 1);
      output.WriteMessage(CreateDeployment);
    }
    // Written after the command, so reparsing the output puts them back into _unknownFields.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  /// <summary>
  /// Must equal the byte count InternalWriteTo produces, because a parent message uses this value
  /// for the length prefix it writes ahead of these bytes.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    // Zero when no command is set and there are no unknown fields, so an empty message costs no
    // bytes.
    int size = 0;
    if (commandCase_ == CommandOneofCase.UpdateUser) {
      // The 1 counts the single-byte tag, and ComputeMessageSize adds the nested message's length
      // prefix plus its body. For example, a 5-byte User costs 1 + 1 + 5 = 7.
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(UpdateUser);
    }
    if (commandCase_ == CommandOneofCase.DeleteUser) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(DeleteUser);
    }
    if (commandCase_ == CommandOneofCase.ResetUserPassword) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(ResetUserPassword);
    }
    if (commandCase_ == CommandOneofCase.UpdateUserTenant) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(UpdateUserTenant);
    }
    if (commandCase_ == CommandOneofCase.CreateUserClaim) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(CreateUserClaim);
    }
    if (commandCase_ == CommandOneofCase.DeleteUserClaim) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(DeleteUserClaim);
    }
    if (commandCase_ == CommandOneofCase.CreateTenant) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(CreateTenant);
    }
    if (commandCase_ == CommandOneofCase.UpdateTenant) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(UpdateTenant);
    }
    if (commandCase_ == CommandOneofCase.DeleteTenant) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(DeleteTenant);
    }
    if (commandCase_ == CommandOneofCase.RegisterFido2Credentials) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(RegisterFido2Credentials);
    }
    if (commandCase_ == CommandOneofCase.MoveToken) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(MoveToken);
    }
    if (commandCase_ == CommandOneofCase.DeleteToken) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(DeleteToken);
    }
    if (commandCase_ == CommandOneofCase.SetPassword) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(SetPassword);
    }
    if (commandCase_ == CommandOneofCase.InitializeTenants) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(InitializeTenants);
    }
    if (commandCase_ == CommandOneofCase.UpdateDeployment) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(UpdateDeployment);
    }
    if (commandCase_ == CommandOneofCase.DeleteDeployment) {
      // Counts 2 because the tags for fields 16 and 17 need two varint bytes, matching the 130, 1
      // and 138, 1 pairs written in InternalWriteTo.
      size += 2 + pb::CodedOutputStream.ComputeMessageSize(DeleteDeployment);
    }
    if (commandCase_ == CommandOneofCase.CreateDeployment) {
      size += 2 + pb::CodedOutputStream.ComputeMessageSize(CreateDeployment);
    }
    // Adds the unknown fields' own size, which covers their tags and values as written.
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  /// <summary>
  /// Merges another message into this one. When both sides hold the same case, other's contents
  /// merge into the existing nested message; when the cases differ, other's command replaces this
  /// one's.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(CommandRequest other) {
    // A null argument leaves this message unchanged.
    if (other == null) {
      return;
    }
    // When other's case is None, no branch matches and only the unknown fields are merged.
    switch (other.CommandCase) {
      case CommandOneofCase.UpdateUser:
        // The getter reads null both when no command is set and when another case is active, so a
        // fresh message is created and the setter switches the case. For example, if this holds
        // DeleteUser and other holds UpdateUser, a new User becomes active and the DeleteUser data
        // is dropped.
        if (UpdateUser == null) {
          UpdateUser = new global::Telbezo.Identity.Models.User();
        }
        // Merges into the instance held by command_ itself, so the result lands in this message
        // without a further assignment.
        UpdateUser.MergeFrom(other.UpdateUser);
        break;
      case CommandOneofCase.DeleteUser:
        if (DeleteUser == null) {
          DeleteUser = new global::Telbezo.Identity.Models.IdRequest();
        }
        DeleteUser.MergeFrom(other.DeleteUser);
        break;
      case CommandOneofCase.ResetUserPassword:
        if (ResetUserPassword == null) {
          ResetUserPassword = new global::Telbezo.Identity.Models.IdRequest();
        }
        ResetUserPassword.MergeFrom(other.ResetUserPassword);
        break;
      case CommandOneofCase.UpdateUserTenant:
        if (UpdateUserTenant == null) {
          UpdateUserTenant = new global::Telbezo.Identity.Models.UpdateUserTenantRequest();
        }
        UpdateUserTenant.MergeFrom(other.UpdateUserTenant);
        break;
      case CommandOneofCase.CreateUserClaim:
        if (CreateUserClaim == null) {
          CreateUserClaim = new global::Telbezo.Identity.Models.UserClaimRequest();
        }
        CreateUserClaim.MergeFrom(other.CreateUserClaim);
        break;
      case CommandOneofCase.DeleteUserClaim:
        if (DeleteUserClaim == null) {
          DeleteUserClaim = new global::Telbezo.Identity.Models.UserClaimRequest();
        }
        DeleteUserClaim.MergeFrom(other.DeleteUserClaim);
        break;
      case CommandOneofCase.CreateTenant:
        if (CreateTenant == null) {
          CreateTenant = new global::Telbezo.Identity.Models.IdRequest();
        }
        CreateTenant.MergeFrom(other.CreateTenant);
        break;
      case CommandOneofCase.UpdateTenant:
        if (UpdateTenant == null) {
          UpdateTenant = new global::Telbezo.Identity.Models.UpdateTenantRequest();
        }
        UpdateTenant.MergeFrom(other.UpdateTenant);
        break;
      case CommandOneofCase.DeleteTenant:
        if (DeleteTenant == null) {
          DeleteTenant = new global::Telbezo.Identity.Models.IdRequest();
        }
        DeleteTenant.MergeFrom(other.DeleteTenant);
        break;
      case CommandOneofCase.RegisterFido2Credentials:
        if (RegisterFido2Credentials == null) {
          RegisterFido2Credentials = new global::Telbezo.Identity.Models.RegisterCredentialRequest();
        }
        RegisterFido2Credentials.MergeFrom(other.RegisterFido2Credentials);
        break;
      case CommandOneofCase.MoveToken:
        if (MoveToken == null) {
          MoveToken = new global::Telbezo.Identity.Models.MoveTokenRequest();
        }
        MoveToken.MergeFrom(other.MoveToken);
        break;
      case CommandOneofCase.DeleteToken:
        if (DeleteToken == null) {
          DeleteToken = new global::Telbezo.Identity.Models.DeleteTokenRequest();
        }
        DeleteToken.MergeFrom(other.DeleteToken);
        break;
      case CommandOneofCase.SetPassword:
        if (SetPassword == null) {
          SetPassword = new global::Telbezo.Identity.Models.SetPasswordRequest();
        }
        SetPassword.MergeFrom(other.SetPassword);
        break;
      case CommandOneofCase.InitializeTenants:
        if (InitializeTenants == null) {
          InitializeTenants = new global::Telbezo.Identity.Services.InitializeTenantsRequest();
        }
        InitializeTenants.MergeFrom(other.InitializeTenants);
        break;
      case CommandOneofCase.UpdateDeployment:
        if (UpdateDeployment == null) {
          UpdateDeployment = new global::Telbezo.Identity.Models.UpdateDeploymentRequest();
        }
        UpdateDeployment.MergeFrom(other.UpdateDeployment);
        break;
      case CommandOneofCase.DeleteDeployment:
        if (DeleteDeployment == null) {
          DeleteDeployment = new global::Telbezo.Identity.Models.IdRequest();
        }
        DeleteDeployment.MergeFrom(other.DeleteDeployment);
        break;
      case CommandOneofCase.CreateDeployment:
        if (CreateDeployment == null) {
          CreateDeployment = new global::Telbezo.Identity.Models.IdRequest();
        }
        CreateDeployment.MergeFrom(other.CreateDeployment);
        break;
    }
    // Unknown fields from both sides are combined rather than replaced.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    // Delegates to the buffer-based reader, which calls InternalMergeFrom. Fields already present
    // stay unless the input overrides them.
    input.ReadRawMessage(this);
  }
  /// <summary>
  /// Each case label is a full tag value, field number times 8 plus wire type 2, the same numbers
  /// InternalWriteTo writes, so each label matches one oneof field.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of the input, which ends the loop.
    while ((tag = input.ReadTag()) != 0) {
      // The low three bits of a tag are its wire type; for example 130 & 7 = 2, an ordinary
      // length-delimited field.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag without a case, including a known field number sent with a different wire
            // type (which gives a different tag value), goes into _unknownFields instead of being
            // dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Builds into a fresh instance, which then replaces command_ through the setter.
            global::Telbezo.Identity.Models.User subBuilder = new global::Telbezo.Identity.Models.User();
            // If the same field already appeared earlier in the input, its value is copied in
            // first so the two occurrences merge. If another case is active, its data is not
            // carried over.
            if (commandCase_ == CommandOneofCase.UpdateUser) {
              subBuilder.MergeFrom(UpdateUser);
            }
            // Reads the length prefix, then fills subBuilder from exactly that many bytes.
            input.ReadMessage(subBuilder);
            // The setter switches commandCase_ to UpdateUser, which is how a later field from
            // another case overwrites this one. For example, input carrying tag 10 and then tag 18
            // ends with DeleteUser active.
            UpdateUser = subBuilder;
            break;
          }
          case 18: {
            global::Telbezo.Identity.Models.IdRequest subBuilder = new global::Telbezo.Identity.Models.IdRequest();
            if (commandCase_ == CommandOneofCase.DeleteUser) {
              subBuilder.MergeFrom(DeleteUser);
            }
            input.ReadMessage(subBuilder);
            DeleteUser = subBuilder;
            break;
          }
          case 26: {
            global::Telbezo.Identity.Models.IdRequest subBuilder = new global::Telbezo.Identity.Models.IdRequest();
            if (commandCase_ == CommandOneofCase.ResetUserPassword) {
              subBuilder.MergeFrom(ResetUserPassword);
            }
            input.ReadMessage(subBuilder);
            ResetUserPassword = subBuilder;
            break;
          }
          case 34: {
            global::Telbezo.Identity.Models.UpdateUserTenantRequest subBuilder = new global::Telbezo.Identity.Models.UpdateUserTenantRequest();
            if (commandCase_ == CommandOneofCase.UpdateUserTenant) {
              subBuilder.MergeFrom(UpdateUserTenant);
            }
            input.ReadMessage(subBuilder);
            // As with every case, the last oneof field in the input decides which command the
            // parsed message holds.
            UpdateUserTenant = subBuilder;
            break;
          }
          case 42: {
            global::Telbezo.Identity.Models.UserClaimRequest subBuilder = new global::Telbezo.Identity.Models.UserClaimRequest();
            if (commandCase_ == CommandOneofCase.CreateUserClaim) {
              subBuilder.MergeFrom(CreateUserClaim);
            }
            input.ReadMessage(subBuilder);
            CreateUserClaim = subBuilder;
            break;
          }
          case 50: {
            global::Telbezo.Identity.Models.UserClaimRequest subBuilder = new global::Telbezo.Identity.Models.UserClaimRequest();
            if (commandCase_ == CommandOneofCase.DeleteUserClaim) {
              subBuilder.MergeFrom(DeleteUserClaim);
            }
            input.ReadMessage(subBuilder);
            DeleteUserClaim = subBuilder;
            break;
          }
          case 58: {
            global::Telbezo.Identity.Models.IdRequest subBuilder = new global::Telbezo.Identity.Models.IdRequest();
            if (commandCase_ == CommandOneofCase.CreateTenant) {
              subBuilder.MergeFrom(CreateTenant);
            }
            input.ReadMessage(subBuilder);
            CreateTenant = subBuilder;
            break;
          }
          case 66: {
            global::Telbezo.Identity.Models.UpdateTenantRequest subBuilder = new global::Telbezo.Identity.Models.UpdateTenantRequest();
            if (commandCase_ == CommandOneofCase.UpdateTenant) {
              subBuilder.MergeFrom(UpdateTenant);
            }
            input.ReadMessage(subBuilder);
            UpdateTenant = subBuilder;
            break;
          }
          case 74: {
            global::Telbezo.Identity.Models.IdRequest subBuilder = new global::Telbezo.Identity.Models.IdRequest();
            if (commandCase_ == CommandOneofCase.DeleteTenant) {
              subBuilder.MergeFrom(DeleteTenant);
            }
            input.ReadMessage(subBuilder);
            DeleteTenant = subBuilder;
            break;
          }
          case 82: {
            global::Telbezo.Identity.Models.RegisterCredentialRequest subBuilder = new global::Telbezo.Identity.Models.RegisterCredentialRequest();
            if (commandCase_ == CommandOneofCase.RegisterFido2Credentials) {
              subBuilder.MergeFrom(RegisterFido2Credentials);
            }
            input.ReadMessage(subBuilder);
            RegisterFido2Credentials = subBuilder;
            break;
          }
          case 90: {
            global::Telbezo.Identity.Models.MoveTokenRequest subBuilder = new global::Telbezo.Identity.Models.MoveTokenRequest();
            if (commandCase_ == CommandOneofCase.MoveToken) {
              subBuilder.MergeFrom(MoveToken);
            }
            input.ReadMessage(subBuilder);
            MoveToken = subBuilder;
            break;
          }
          case 98: {
            global::Telbezo.Identity.Models.DeleteTokenRequest subBuilder = new global::Telbezo.Identity.Models.DeleteTokenRequest();
            if (commandCase_ == CommandOneofCase.DeleteToken) {
              subBuilder.MergeFrom(DeleteToken);
            }
            input.ReadMessage(subBuilder);
            DeleteToken = subBuilder;
            break;
          }
          case 106: {
            global::Telbezo.Identity.Models.SetPasswordRequest subBuilder = new global::Telbezo.Identity.Models.SetPasswordRequest();
            if (commandCase_ == CommandOneofCase.SetPassword) {
              subBuilder.MergeFrom(SetPassword);
            }
            input.ReadMessage(subBuilder);
            SetPassword = subBuilder;
            break;
          }
          case 114: {
            global::Telbezo.Identity.Services.InitializeTenantsRequest subBuilder = new global::Telbezo.Identity.Services.InitializeTenantsRequest();
            if (commandCase_ == CommandOneofCase.InitializeTenants) {
              subBuilder.MergeFrom(InitializeTenants);
            }
            input.ReadMessage(subBuilder);
            InitializeTenants = subBuilder;
            break;
          }
          case 122: {
            global::Telbezo.Identity.Models.UpdateDeploymentRequest subBuilder = new global::Telbezo.Identity.Models.UpdateDeploymentRequest();
            if (commandCase_ == CommandOneofCase.UpdateDeployment) {
              subBuilder.MergeFrom(UpdateDeployment);
            }
            input.ReadMessage(subBuilder);
            UpdateDeployment = subBuilder;
            break;
          }
          // ReadTag decodes the two bytes 130, 1 to (130 & 127) + 1 * 128 = 130, which is 16 << 3
          // | 2, so this label matches DeleteDeployment.
          case 130: {
            global::Telbezo.Identity.Models.IdRequest subBuilder = new global::Telbezo.Identity.Models.IdRequest();
            if (commandCase_ == CommandOneofCase.DeleteDeployment) {
              subBuilder.MergeFrom(DeleteDeployment);
            }
            input.ReadMessage(subBuilder);
            DeleteDeployment = subBuilder;
            break;
          }
          // Likewise 138 is 17 << 3 | 2, decoded from the bytes 138, 1.
          case 138: {
            global::Telbezo.Identity.Models.IdRequest subBuilder = new global::Telbezo.Identity.Models.IdRequest();
            if (commandCase_ == CommandOneofCase.CreateDeployment) {
              subBuilder.MergeFrom(CreateDeployment);
            }
            input.ReadMessage(subBuilder);
            CreateDeployment = subBuilder;
            break;
          }
        }
    }
  }
}
#endregion
#endregion Designer generated code
