/*
 * Defines the User protobuf message. It holds an id, a given name and a family name, tenant and
 * role string lists, an optional birth date, and optional bool and string fields that track
 * whether they are set. Reads and writes go through the Google.Protobuf buffer interfaces: the
 * parser builds an empty instance and fills it through InternalMergeFrom. Writing goes through
 * InternalWriteTo, and CalculateSize must predict its output byte for byte. Bool presence lives in
 * one shared bit mask, string presence in null fields, and tags the schema does not list are kept
 * in an unknown-field set.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Telbezo.Identity.IdMng.Models.Protos {

#region Messages
/// <summary>
/// The debugger shows the JSON text from ToString. IBufferMessage lets the library call the
/// ref-context read and write methods below directly.
/// </summary>
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class User : pb::IMessage<User>
    , pb::IBufferMessage
{
  /// <summary>
  /// Holds fields whose tags the switch in InternalMergeFrom does not list. Stays null until one is
  /// read, and is written back, sized, hashed and compared so those bytes survive a round trip.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  /// <summary>
  /// Presence mask for the three bool fields only: bit 1 is PasswordSet, bit 2 is Trainee and bit 4
  /// is Verwaltung. The optional string fields mark absence with null instead.
  /// </summary>
  private int _hasBits0;
    /// <summary>
    /// Shared parser whose factory creates a blank User and then merges the input into it.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
    public static pb::MessageParser<User> Parser { get { return _parser; } }

    /// <summary>
    /// Looked up by position in the message list of UsersReflection's file descriptor, so it
    /// depends on that list's order.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Telbezo.Identity.IdMng.Models.Protos.UsersReflection.Descriptor.MessageTypes[18]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// The factory passed here is what Parser uses to get an empty target before parsing.
    /// </summary>
    private static readonly pb::MessageParser<User> _parser = new pb::MessageParser<User>(() => new User());
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public User() {
  }

  /// <summary>
  /// Copies the presence mask first so the bool getters of the copy report the same set/unset
  /// state. Strings are immutable and can be shared, while the lists and the timestamp get their
  /// own copies.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public User(User other) : this() {
    _hasBits0 = other._hasBits0;
    id_ = other.id_;
    givenName_ = other.givenName_;
    familyName_ = other.familyName_;
    tenants_ = other.tenants_.Clone();
    roles_ = other.roles_.Clone();
    // A null birth date stays null, so the copy keeps the field absent rather than getting an
    // empty timestamp.
    birthDate_ = other.birthDate_ != null ? other.birthDate_.Clone() : null;
    passwordSet_ = other.passwordSet_;
    trainee_ = other.trainee_;
    gbrNumber_ = other.gbrNumber_;
    qualification_ = other.qualification_;
    externalReference_ = other.externalReference_;
    totp_ = other.totp_;
    verwaltung_ = other.verwaltung_;
    yubikey_ = other.yubikey_;
    userName_ = other.userName_;
    // UnknownFieldSet.Clone returns null for a null set, keeping the copy free of an empty set.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  /// <summary>
  /// Deep copy through the copy constructor, so later edits to either instance's lists or birth
  /// date do not reach the other.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public User Clone() {
    return new User(this);
  }

  /// <summary>Field number for the "id" field.</summary>
  public const int IdFieldNumber = 1;
  /// <summary>
  /// Implicit presence: 0 counts as not set and is neither written, hashed nor merged.
  /// </summary>
  private int id_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public int Id {
    get { return id_; }
    set {
      id_ = value;
    }
  }

  /// <summary>Field number for the "given_name" field.</summary>
  public const int GivenNameFieldNumber = 2;
  /// <summary>
  /// Starts as "" and can never become null, because the setter below throws on null. An empty name
  /// is treated as absent when writing and merging.
  /// </summary>
  private string givenName_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public string GivenName {
    get { return givenName_; }
    set {
      givenName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "family_name" field.</summary>
  public const int FamilyNameFieldNumber = 3;
  private string familyName_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public string FamilyName {
    get { return familyName_; }
    set {
      familyName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "tenants" field.</summary>
  public const int TenantsFieldNumber = 4;
  /// <summary>
  /// Tag 34 is field 4 with wire type 2 (4 &lt;&lt; 3 | 2), used for every tenant string written
  /// and checked against in the read switch.
  /// </summary>
  private static readonly pb::FieldCodec<string> _repeated_tenants_codec
      = pb::FieldCodec.ForString(34);
  /// <summary>
  /// Readonly and never replaced. Callers add to it through Tenants, and merging and parsing append
  /// to it instead of swapping it.
  /// </summary>
  private readonly pbc::RepeatedField<string> tenants_ = new pbc::RepeatedField<string>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public pbc::RepeatedField<string> Tenants {
    get { return tenants_; }
  }

  /// <summary>Field number for the "roles" field.</summary>
  public const int RolesFieldNumber = 5;
  private static readonly pb::FieldCodec<string> _repeated_roles_codec
      = pb::FieldCodec.ForString(42);
  private readonly pbc::RepeatedField<string> roles_ = new pbc::RepeatedField<string>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public pbc::RepeatedField<string> Roles {
    get { return roles_; }
  }

  /// <summary>Field number for the "birth_date" field.</summary>
  public const int BirthDateFieldNumber = 6;
  /// <summary>
  /// Null means absent. A non-null timestamp is written even if all its own fields are zero.
  /// </summary>
  private global::Google.Protobuf.WellKnownTypes.Timestamp birthDate_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public global::Google.Protobuf.WellKnownTypes.Timestamp BirthDate {
    get { return birthDate_; }
    set {
      birthDate_ = value;
    }
  }

  /// <summary>Field number for the "password_set" field.</summary>
  public const int PasswordSetFieldNumber = 7;
  /// <summary>
  /// Returned by the getter whenever bit 1 of _hasBits0 is clear.
  /// </summary>
  private static readonly bool PasswordSetDefaultValue = false;

  private bool passwordSet_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public bool PasswordSet {
    // Reads the stored value only when the presence bit is set. After ClearPasswordSet this
    // returns false even if passwordSet_ still holds true.
    get { if ((_hasBits0 & 1) != 0) { return passwordSet_; } else { return PasswordSetDefaultValue; } }
    set {
      _hasBits0 |= 1;
      passwordSet_ = value;
    }
  }
  /// <summary>Gets whether the "password_set" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public bool HasPasswordSet {
    get { return (_hasBits0 & 1) != 0; }
  }
  /// <summary>Clears the value of the "password_set" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public void ClearPasswordSet() {
    // Only drops the presence bit and leaves passwordSet_ as it was, relying on the getter to hide
    // it.
    _hasBits0 &= ~1;
  }

  /// <summary>Field number for the "trainee" field.</summary>
  public const int TraineeFieldNumber = 8;
  private static readonly bool TraineeDefaultValue = false;

  private bool trainee_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public bool Trainee {
    get { if ((_hasBits0 & 2) != 0) { return trainee_; } else { return TraineeDefaultValue; } }
    set {
      _hasBits0 |= 2;
      trainee_ = value;
    }
  }
  /// <summary>Gets whether the "trainee" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public bool HasTrainee {
    get { return (_hasBits0 & 2) != 0; }
  }
  /// <summary>Clears the value of the "trainee" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public void ClearTrainee() {
    _hasBits0 &= ~2;
  }

  /// <summary>Field number for the "gbr_number" field.</summary>
  public const int GbrNumberFieldNumber = 9;
  private static readonly string GbrNumberDefaultValue = "";

  /// <summary>
  /// Null means not set. An explicitly set "" is present, so HasGbrNumber is true and an empty
  /// string is written.
  /// </summary>
  private string gbrNumber_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public string GbrNumber {
    // Callers never see null: an unset field reads as "".
    get { return gbrNumber_ ?? GbrNumberDefaultValue; }
    set {
      gbrNumber_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }
  /// <summary>Gets whether the "gbr_number" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public bool HasGbrNumber {
    get { return gbrNumber_ != null; }
  }
  /// <summary>Clears the value of the "gbr_number" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public void ClearGbrNumber() {
    // Resetting to null makes the field absent, so WriteTo and CalculateSize skip it.
    gbrNumber_ = null;
  }

  /// <summary>Field number for the "qualification" field.</summary>
  public const int QualificationFieldNumber = 10;
  private static readonly string QualificationDefaultValue = "";

  private string qualification_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public string Qualification {
    get { return qualification_ ?? QualificationDefaultValue; }
    set {
      qualification_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }
  /// <summary>Gets whether the "qualification" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public bool HasQualification {
    get { return qualification_ != null; }
  }
  /// <summary>Clears the value of the "qualification" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public void ClearQualification() {
    qualification_ = null;
  }

  /// <summary>Field number for the "external_reference" field.</summary>
  public const int ExternalReferenceFieldNumber = 11;
  private static readonly string ExternalReferenceDefaultValue = "";

  private string externalReference_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public string ExternalReference {
    get { return externalReference_ ?? ExternalReferenceDefaultValue; }
    set {
      externalReference_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }
  /// <summary>Gets whether the "external_reference" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public bool HasExternalReference {
    get { return externalReference_ != null; }
  }
  /// <summary>Clears the value of the "external_reference" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public void ClearExternalReference() {
    externalReference_ = null;
  }

  /// <summary>Field number for the "totp" field.</summary>
  public const int TotpFieldNumber = 12;
  private static readonly string TotpDefaultValue = "";

  private string totp_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public string Totp {
    get { return totp_ ?? TotpDefaultValue; }
    set {
      totp_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }
  /// <summary>Gets whether the "totp" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public bool HasTotp {
    get { return totp_ != null; }
  }
  /// <summary>Clears the value of the "totp" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public void ClearTotp() {
    totp_ = null;
  }

  /// <summary>Field number for the "verwaltung" field.</summary>
  public const int VerwaltungFieldNumber = 13;
  private static readonly bool VerwaltungDefaultValue = false;

  /// <summary>
  /// Backing value for Verwaltung, only visible while bit 4 of _hasBits0 is set.
  /// </summary>
  private bool verwaltung_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public bool Verwaltung {
    get { if ((_hasBits0 & 4) != 0) { return verwaltung_; } else { return VerwaltungDefaultValue; } }
    set {
      _hasBits0 |= 4;
      verwaltung_ = value;
    }
  }
  /// <summary>Gets whether the "verwaltung" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public bool HasVerwaltung {
    get { return (_hasBits0 & 4) != 0; }
  }
  /// <summary>Clears the value of the "verwaltung" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public void ClearVerwaltung() {
    _hasBits0 &= ~4;
  }

  /// <summary>Field number for the "yubikey" field.</summary>
  public const int YubikeyFieldNumber = 14;
  private static readonly string YubikeyDefaultValue = "";

  private string yubikey_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public string Yubikey {
    get { return yubikey_ ?? YubikeyDefaultValue; }
    set {
      yubikey_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }
  /// <summary>Gets whether the "yubikey" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public bool HasYubikey {
    get { return yubikey_ != null; }
  }
  /// <summary>Clears the value of the "yubikey" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public void ClearYubikey() {
    yubikey_ = null;
  }

  /// <summary>Field number for the "user_name" field.</summary>
  public const int UserNameFieldNumber = 15;
  private static readonly string UserNameDefaultValue = "";

  private string userName_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public string UserName {
    get { return userName_ ?? UserNameDefaultValue; }
    set {
      userName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }
  /// <summary>Gets whether the "user_name" field is set</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public bool HasUserName {
    get { return userName_ != null; }
  }
  /// <summary>Clears the value of the "user_name" field</summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public void ClearUserName() {
    userName_ = null;
  }

  /// <summary>
  /// Routes to the typed overload. A non-User argument becomes null there and yields false.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public override bool Equals(object other) {
    return Equals(other as User);
  }

  /// <summary>
  /// Compares every field through its getter, then the unknown fields.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public bool Equals(User other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (Id != other.Id) return false;
    if (GivenName != other.GivenName) return false;
    if (FamilyName != other.FamilyName) return false;
    if(!tenants_.Equals(other.tenants_)) return false;
    if(!roles_.Equals(other.roles_)) return false;
    // object.Equals treats two null birth dates as equal and otherwise defers to Timestamp's own
    // equality.
    if (!object.Equals(BirthDate, other.BirthDate)) return false;
    if (PasswordSet != other.PasswordSet) return false;
    if (Trainee != other.Trainee) return false;
    // The getter turns null into "", so this comparison does not tell an unset string from one set
    // to "".
    if (GbrNumber != other.GbrNumber) return false;
    if (Qualification != other.Qualification) return false;
    if (ExternalReference != other.ExternalReference) return false;
    if (Totp != other.Totp) return false;
    if (Verwaltung != other.Verwaltung) return false;
    if (Yubikey != other.Yubikey) return false;
    if (UserName != other.UserName) return false;
    // Two null unknown-field sets compare equal through the static object.Equals.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public override int GetHashCode() {
    // Starts at 1 and XORs in the hash of each field that would be written, following the same
    // presence tests as InternalWriteTo.
    int hash = 1;
    if (Id != 0) hash ^= Id.GetHashCode();
    if (GivenName.Length != 0) hash ^= GivenName.GetHashCode();
    if (FamilyName.Length != 0) hash ^= FamilyName.GetHashCode();
    // Lists are always mixed in, since an empty RepeatedField still has a hash.
    hash ^= tenants_.GetHashCode();
    hash ^= roles_.GetHashCode();
    if (birthDate_ != null) hash ^= BirthDate.GetHashCode();
    if (HasPasswordSet) hash ^= PasswordSet.GetHashCode();
    if (HasTrainee) hash ^= Trainee.GetHashCode();
    if (HasGbrNumber) hash ^= GbrNumber.GetHashCode();
    if (HasQualification) hash ^= Qualification.GetHashCode();
    if (HasExternalReference) hash ^= ExternalReference.GetHashCode();
    if (HasTotp) hash ^= Totp.GetHashCode();
    if (HasVerwaltung) hash ^= Verwaltung.GetHashCode();
    if (HasYubikey) hash ^= Yubikey.GetHashCode();
    if (HasUserName) hash ^= UserName.GetHashCode();
    // Only a parsed message that met unlisted tags contributes here.
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public override string ToString() {
    // Produces JSON text for diagnostics, which the DebuggerDisplay on the class also uses.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public void WriteTo(pb::CodedOutputStream output) {
    // WriteRawMessage ends up calling InternalWriteTo below through the IBufferMessage interface.
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Each tag is the field number shifted left by three, ORed with the wire type. For example, 8
    // is field 1 as a varint and 18 is field 2 as length-delimited (2 << 3 | 2).
    if (Id != 0) {
      output.WriteRawTag(8);
      output.WriteInt32(Id);
    }
    if (GivenName.Length != 0) {
      output.WriteRawTag(18);
      output.WriteString(GivenName);
    }
    if (FamilyName.Length != 0) {
      output.WriteRawTag(26);
      output.WriteString(FamilyName);
    }
    // Each list element is written with its own tag through its codec, in list order. An empty
    // list writes nothing.
    tenants_.WriteTo(ref output, _repeated_tenants_codec);
    roles_.WriteTo(ref output, _repeated_roles_codec);
    // Tag 50 is field 6, length-delimited, so the nested timestamp is written with a length
    // prefix.
    if (birthDate_ != null) {
      output.WriteRawTag(50);
      output.WriteMessage(BirthDate);
    }
    // Tag 56 is field 7 as a varint. Because presence is tracked, a set false is still written,
    // unlike Id, where 0 is skipped.
    if (HasPasswordSet) {
      output.WriteRawTag(56);
      output.WriteBool(PasswordSet);
    }
    if (HasTrainee) {
      output.WriteRawTag(64);
      output.WriteBool(Trainee);
    }
    if (HasGbrNumber) {
      output.WriteRawTag(74);
      output.WriteString(GbrNumber);
    }
    if (HasQualification) {
      output.WriteRawTag(82);
      output.WriteString(Qualification);
    }
    if (HasExternalReference) {
      output.WriteRawTag(90);
      output.WriteString(ExternalReference);
    }
    if (HasTotp) {
      output.WriteRawTag(98);
      output.WriteString(Totp);
    }
    if (HasVerwaltung) {
      output.WriteRawTag(104);
      output.WriteBool(Verwaltung);
    }
    if (HasYubikey) {
      output.WriteRawTag(114);
      output.WriteString(Yubikey);
    }
    if (HasUserName) {
      output.WriteRawTag(122);
      output.WriteString(UserName);
    }
    // Unknown fields go last, after the known ones, in the order they were read.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public int CalculateSize() {
    // Uses the same presence tests as InternalWriteTo. Changing a condition in one without the
    // other makes the predicted size disagree with the bytes written.
    int size = 0;
    if (Id != 0) {
      // The tag costs one byte because every field number here is 15 or less, so each tag fits one
      // varint byte. For example, Id 300 costs 1 + 2 = 3 bytes, and any negative Id costs 1 + 10.
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(Id);
    }
    if (GivenName.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(GivenName);
    }
    if (FamilyName.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(FamilyName);
    }
    size += tenants_.CalculateSize(_repeated_tenants_codec);
    size += roles_.CalculateSize(_repeated_roles_codec);
    if (birthDate_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(BirthDate);
    }
    if (HasPasswordSet) {
      // One byte of tag plus one byte for the bool varint, whatever the value.
      size += 1 + 1;
    }
    if (HasTrainee) {
      size += 1 + 1;
    }
    if (HasGbrNumber) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(GbrNumber);
    }
    if (HasQualification) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Qualification);
    }
    if (HasExternalReference) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(ExternalReference);
    }
    if (HasTotp) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Totp);
    }
    if (HasVerwaltung) {
      size += 1 + 1;
    }
    if (HasYubikey) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(Yubikey);
    }
    if (HasUserName) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(UserName);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public void MergeFrom(User other) {
    // A null source is ignored rather than rejected.
    if (other == null) {
      return;
    }
    // Zero and empty values in the source do not overwrite this instance, so a merge cannot reset
    // Id, GivenName or FamilyName to their defaults.
    if (other.Id != 0) {
      Id = other.Id;
    }
    if (other.GivenName.Length != 0) {
      GivenName = other.GivenName;
    }
    if (other.FamilyName.Length != 0) {
      FamilyName = other.FamilyName;
    }
    // Appends the source's entries after the existing ones. Duplicates are kept, so merging the
    // same user twice doubles both lists.
    tenants_.Add(other.tenants_);
    roles_.Add(other.roles_);
    // Merges into an existing timestamp field by field instead of replacing it, creating one first
    // if this instance has none.
    if (other.birthDate_ != null) {
      if (birthDate_ == null) {
        BirthDate = new global::Google.Protobuf.WellKnownTypes.Timestamp();
      }
      BirthDate.MergeFrom(other.BirthDate);
    }
    // Copies only fields the source has set, but does copy a set false or set "", which overwrites
    // a value here.
    if (other.HasPasswordSet) {
      PasswordSet = other.PasswordSet;
    }
    if (other.HasTrainee) {
      Trainee = other.Trainee;
    }
    if (other.HasGbrNumber) {
      GbrNumber = other.GbrNumber;
    }
    if (other.HasQualification) {
      Qualification = other.Qualification;
    }
    if (other.HasExternalReference) {
      ExternalReference = other.ExternalReference;
    }
    if (other.HasTotp) {
      Totp = other.Totp;
    }
    if (other.HasVerwaltung) {
      Verwaltung = other.Verwaltung;
    }
    if (other.HasYubikey) {
      Yubikey = other.Yubikey;
    }
    if (other.HasUserName) {
      UserName = other.UserName;
    }
    // Combines both unknown-field sets. The result stays null if both are null.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  public void MergeFrom(pb::CodedInputStream input) {
    // ReadRawMessage drives InternalMergeFrom below. Reading into a non-empty User merges with its
    // current contents.
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.Runtime.CompilerServices.CompilerGenerated]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of the input, which ends the loop.
    while ((tag = input.ReadTag()) != 0)
    {
    // Wire type 4 marks the end of a group, so parsing stops here and leaves the rest of the input
    // to the caller.
    if ((tag & 7) == 4) {
      // Abort on any end group tag.
      return;
    }
    switch(tag) {
        default:
          // Unlisted tags, including a known field number arriving with an unexpected wire type,
          // are stored rather than dropped.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        // A repeated singular field is read again, so the last value in the input wins.
        case 8: {
          Id = input.ReadInt32();
          break;
        }
        case 18: {
          GivenName = input.ReadString();
          break;
        }
        case 26: {
          FamilyName = input.ReadString();
          break;
        }
        // Each occurrence of tag 34 appends one tenant, so entries accumulate across the input.
        case 34: {
          tenants_.AddEntriesFrom(ref input, _repeated_tenants_codec);
          break;
        }
        case 42: {
          roles_.AddEntriesFrom(ref input, _repeated_roles_codec);
          break;
        }
        // Several occurrences of field 6 merge into one timestamp instead of keeping only the
        // last.
        case 50: {
          if (birthDate_ == null) {
            BirthDate = new global::Google.Protobuf.WellKnownTypes.Timestamp();
          }
          input.ReadMessage(BirthDate);
          break;
        }
        // The setter also sets the presence bit, so a false read from the input counts as set.
        case 56: {
          PasswordSet = input.ReadBool();
          break;
        }
        case 64: {
          Trainee = input.ReadBool();
          break;
        }
        // The setter's null check cannot fail here because ReadString returns a string, so the
        // field becomes present even when the string is empty.
        case 74: {
          GbrNumber = input.ReadString();
          break;
        }
        case 82: {
          Qualification = input.ReadString();
          break;
        }
        case 90: {
          ExternalReference = input.ReadString();
          break;
        }
        case 98: {
          Totp = input.ReadString();
          break;
        }
        case 104: {
          Verwaltung = input.ReadBool();
          break;
        }
        case 114: {
          Yubikey = input.ReadString();
          break;
        }
        case 122: {
          UserName = input.ReadString();
          break;
        }
      }
    }
  }
}

#endregion

}

#endregion Designer generated code
