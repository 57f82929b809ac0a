/*
 * Defines an employee record that reads and writes the protocol buffer wire format, raises
 * property-change notifications when its single-valued fields are reassigned, and offers the
 * birthdate as a display field. Parsing goes from Parser or MergeFrom(CodedInputStream) into
 * InternalMergeFrom, and writing goes from WriteTo into InternalWriteTo. CalculateSize gives the
 * byte count that writing produces. The setters share the cached arguments in
 * PropertyChangedEventArgsCache, so assignments made while parsing or merging also notify
 * subscribers when the value changes. Tags that are not recognised during parsing are kept in
 * _unknownFields and written back out, so a read-then-write round trip keeps them.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime;
using System.Runtime.CompilerServices;
using Telbezo.Data.Poco;
#nullable enable

namespace Telbezo.Data.Poco
{
/// <summary>
/// Cached change notifications for the message properties
/// </summary>
internal static class PropertyChangedEventArgsCache
{
	/// <summary>
	/// Shared instances that the setters pass to subscribers, so each change reuses one argument
	/// object per property instead of allocating a new one.
	/// </summary>
	public static readonly PropertyChangedEventArgs Id = new PropertyChangedEventArgs("Id");
	public static readonly PropertyChangedEventArgs SubjectId = new PropertyChangedEventArgs("SubjectId");
	public static readonly PropertyChangedEventArgs Birthdate = new PropertyChangedEventArgs("Birthdate");
	public static readonly PropertyChangedEventArgs OegkNumber = new PropertyChangedEventArgs("OegkNumber");
}

}

namespace Telbezo.Data.Adm
{

#region Messages
[global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
public sealed class EmployeeMasterData : DataObject.IDataObject, pb::IMessage<EmployeeMasterData>
    , pb::IBufferMessage, INotifyPropertyChanged
{
  /// <summary>
  /// Stays null until parsing meets a tag this class does not handle. It is included in equality,
  /// hashing, size and output.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

    /// <summary>
    /// Only the birthdate contributes, so an employee without a birthdate yields an empty sequence.
    /// </summary>
    public scg::IEnumerable<Forms.Field> GetFields()
    {
        if (Birthdate != null)
            yield return new Forms.Field("Geburtsdatum", Birthdate.ToString("dd.MMM.yyyy"), "", false, true);
    }

  private static readonly pb::MessageParser<EmployeeMasterData> _parser = new pb::MessageParser<EmployeeMasterData>(() => new EmployeeMasterData());

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pb::MessageParser<EmployeeMasterData> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pbr::MessageDescriptor Descriptor {
    // Index 5 picks this message's descriptor from the reflection data's message list, so it must
    // match the type's position there.
    get { return AdmReflection.Descriptor.MessageTypes[5]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public EmployeeMasterData() {
  }

  /// <summary>
  /// Nested messages are cloned rather than shared, so editing the copy's Id or Birthdate leaves
  /// the original unchanged. Subscribers to PropertyChanged are not carried over, and the new
  /// instance starts with none.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public EmployeeMasterData(EmployeeMasterData other) : this() {
    id_ = other.id_ != null ? other.id_.Clone() : null;
    subjectId_ = other.subjectId_ != null ? other.subjectId_.Clone() : null;
    birthdate_ = other.birthdate_ != null ? other.birthdate_.Clone() : null;
    employments_ = other.employments_.Clone();
    oegkNumber_ = other.oegkNumber_;

    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public EmployeeMasterData Clone() {
    return new EmployeeMasterData(this);
  }
  /// <summary>Field number for the "id" field.</summary>
  public const int IdFieldNumber = 1;
  private Uid id_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public Uid Id {
    get { return id_; }
    set {
      // Assigning the value already held returns early, so no event is raised.
      if (id_ == value) return;
      id_ = value;
      OnPropertyChanged(PropertyChangedEventArgsCache.Id);
    }
  }

  /// <summary>Field number for the "subjectId" field.</summary>
  public const int SubjectIdFieldNumber = 2;
  private Uid subjectId_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public Uid SubjectId {
    get { return subjectId_; }
    set {
      if (subjectId_ == value) return;
      subjectId_ = value;
      OnPropertyChanged(PropertyChangedEventArgsCache.SubjectId);
    }
  }

  /// <summary>Field number for the "birthdate" field.</summary>
  public const int BirthdateFieldNumber = 3;
  private LocalDate birthdate_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public LocalDate Birthdate {
    get { return birthdate_; }
    set {
      if (birthdate_ == value) return;
      birthdate_ = value;
      OnPropertyChanged(PropertyChangedEventArgsCache.Birthdate);
    }
  }

  /// <summary>Field number for the "employments" field.</summary>
  public const int EmploymentsFieldNumber = 5;
  /// <summary>
  /// Tag 42 is field 5 shifted left by three, OR wire type 2 (length-delimited). This codec both
  /// reads and writes every element.
  /// </summary>
  private static readonly pb::FieldCodec<Employment> _repeated_employments_codec
      = pb::FieldCodec.ForMessage(42, Employment.Parser);
  /// <summary>
  /// The list is readonly and never null, so callers change it in place. Adding to or removing from
  /// it raises no PropertyChanged.
  /// </summary>
  private readonly pbc::RepeatedField<Employment> employments_ = new pbc::RepeatedField<Employment>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public pbc::RepeatedField<Employment> Employments {
    get { return employments_; }
  }

  /// <summary>Field number for the "oegkNumber" field.</summary>
  public const int OegkNumberFieldNumber = 6;
  /// <summary>
  /// Starts as the empty string, which counts as unset: it is neither written, sized nor hashed.
  /// </summary>
  private string oegkNumber_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public string OegkNumber {
    get { return oegkNumber_; }
    set {
      if (oegkNumber_ == value) return;
      // The equality test runs first, but null never equals the stored string, so assigning null
      // always throws here and the field never holds null.
      oegkNumber_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      OnPropertyChanged(PropertyChangedEventArgsCache.OegkNumber);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override bool Equals(object other) {
    return Equals(other as EmployeeMasterData);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Equals(EmployeeMasterData other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (!object.Equals(Id, other.Id)) return false;
    if (!object.Equals(SubjectId, other.SubjectId)) return false;
    if (!object.Equals(Birthdate, other.Birthdate)) return false;
    // The lists are compared element by element in order, so the same employments in a different
    // order make the objects unequal.
    if(!employments_.Equals(other.employments_)) return false;
    if (OegkNumber != other.OegkNumber) return false;
    // Two objects with equal known fields are still unequal if they parsed different unrecognised
    // data.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    // Each set field's hash is XORed into a start value of 1. Null messages and an empty
    // OegkNumber are skipped.
    int hash = 1;
    if (id_ != null) hash ^= Id.GetHashCode();
    if (subjectId_ != null) hash ^= SubjectId.GetHashCode();
    if (birthdate_ != null) hash ^= Birthdate.GetHashCode();
    hash ^= employments_.GetHashCode();
    if (OegkNumber.Length != 0) hash ^= OegkNumber.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Each tag is the field number shifted left by three, OR wire type 2: 10 for field 1, 18 for
    // 2, 26 for 3, 50 for 6. Fields are written in ascending number order.
    if (id_ != null) {
      output.WriteRawTag(10);
      output.WriteMessage(Id);
    }
    if (subjectId_ != null) {
      output.WriteRawTag(18);
      output.WriteMessage(SubjectId);
    }
    if (birthdate_ != null) {
      output.WriteRawTag(26);
      output.WriteMessage(Birthdate);
    }
    // Writes every employment with tag 42. An empty list writes nothing.
    employments_.WriteTo(ref output, _repeated_employments_codec);
    if (OegkNumber.Length != 0) {
      output.WriteRawTag(50);
      output.WriteString(OegkNumber);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CalculateSize() {
    int size = 0;
    if (id_ != null) {
      // The 1 is the tag byte: every tag here is below 128, so it fits in one varint byte.
      // ComputeMessageSize adds the length prefix and the body.
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(Id);
    }
    if (subjectId_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(SubjectId);
    }
    if (birthdate_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(Birthdate);
    }
    size += employments_.CalculateSize(_repeated_employments_codec);
    if (OegkNumber.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(OegkNumber);
    }
    // Unknown fields must be counted because InternalWriteTo emits them too, or the size would
    // fall short of the bytes written.
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(EmployeeMasterData other) {
    // A null source leaves this object unchanged.
    if (other == null) {
      return;
    }
    if (other.id_ != null) {
      // A missing nested message is created first, which raises PropertyChanged through the
      // setter. It is then merged, so values in this Id that other leaves unset are kept.
      if (id_ == null) {
        Id = new Uid();
      }
      Id.MergeFrom(other.Id);
    }
    if (other.subjectId_ != null) {
      if (subjectId_ == null) {
        SubjectId = new Uid();
      }
      SubjectId.MergeFrom(other.SubjectId);
    }
    if (other.birthdate_ != null) {
      if (birthdate_ == null) {
        Birthdate = new LocalDate();
      }
      Birthdate.MergeFrom(other.Birthdate);
    }
    // Employments are appended, not replaced, so merging the same source twice duplicates its
    // entries.
    employments_.Add(other.employments_);
    // An empty OegkNumber in other counts as unset, so merging never clears this object's value.
    if (other.OegkNumber.Length != 0) {
      OegkNumber = other.OegkNumber;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of input, which ends the loop.
    while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks the end of a group. Returning here hands control back to whichever
      // caller is parsing that group.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag not listed below, including one for field number 4 such as 34, is stored so
            // that it can be written back out.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // A repeated tag 10 merges into the Id already read rather than replacing it. Tags 18
            // and 26 behave the same way.
            if (id_ == null) {
              Id = new Uid();
            }
            input.ReadMessage(Id);
            break;
          }
          case 18: {
            if (subjectId_ == null) {
              SubjectId = new Uid();
            }
            input.ReadMessage(SubjectId);
            break;
          }
          case 26: {
            if (birthdate_ == null) {
              Birthdate = new LocalDate();
            }
            input.ReadMessage(Birthdate);
            break;
          }
          case 42: {
            employments_.AddEntriesFrom(ref input, _repeated_employments_codec);
            break;
          }
          case 50: {
            // This goes through the setter, so the last occurrence wins and PropertyChanged fires
            // during parsing whenever the value changes.
            OegkNumber = input.ReadString();
            break;
          }
      }
    }
  }

  #region INotifyPropertyChanged
  public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;

  /// <summary>
  /// Builds fresh event arguments from the caller's member name. The setters in this class use the
  /// overload below, which takes cached arguments.
  /// </summary>
  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
  private void OnPropertyChanged([CallerMemberName] string propertyName = null)
  {
    PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
  }

  [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.CodeDom.Compiler.GeneratedCode("PropertyChanged.Fody", "4.1.0.0")]
  private void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs eventArgs)
  {
    // With no subscribers the null-conditional call does nothing.
    PropertyChanged?.Invoke(this, eventArgs);
  }
  #endregion
  /// <summary>
  /// Registers this class with DataObjectInfo as type Class, with the descriptor string passed as
  /// given.
  /// </summary>
  public static DataObjectInfo DoInfo = DataObjectInfo.Create(DataObjectType.Class, "F=EmployeeMasterdata");
}

#endregion


}
#endregion Designer generated code
