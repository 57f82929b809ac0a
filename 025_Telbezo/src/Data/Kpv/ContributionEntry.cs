/*
 * Holds one contribution record as a Protocol Buffers message of seven fields and converts it to
 * and from the binary wire format. Values enter through the property setters, the copy
 * constructor, MergeFrom from another entry, or parsing through Parser and InternalMergeFrom. They
 * leave through InternalWriteTo, whose byte count CalculateSize predicts. Fields left at their
 * default (null SubjectId, empty strings, zero numbers) are neither written nor hashed. Tags this
 * type does not recognise are kept in _unknownFields, so a parse followed by a write carries them
 * through.
 */
using System.CodeDom.Compiler;
using System.Diagnostics;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;

namespace Telbezo.Data.Kpv;

[DebuggerDisplay("{ToString(),nq}")]
public sealed class ContributionEntry : pb::IMessage<ContributionEntry>
    , pb::IBufferMessage
{
/// <summary>
/// Shared parser: each parse builds a fresh entry with the parameterless constructor and then fills
/// it from the input.
/// </summary>
private static readonly pb::MessageParser<ContributionEntry> _parser = new pb::MessageParser<ContributionEntry>(() => new ContributionEntry());
/// <summary>
/// Stays null until an unrecognised field is read or merged; Equals, hashing, sizing and writing
/// all take it into account.
/// </summary>
private pb::UnknownFieldSet _unknownFields;
[DebuggerNonUserCode, GeneratedCode("protoc", null)]
public static pb::MessageParser<ContributionEntry> Parser { get { return _parser; } }

[DebuggerNonUserCode, GeneratedCode("protoc", null)]
public static pbr::MessageDescriptor Descriptor {
  // Resolves to the message type at index 1 of the descriptor exposed by KpvReflection, so that
  // list's order must match this class.
  get { return global::Telbezo.Data.Kpv.KpvReflection.Descriptor.MessageTypes[1]; }
}

[DebuggerNonUserCode, GeneratedCode("protoc", null)]
pbr::MessageDescriptor pb::IMessage.Descriptor {
  get { return Descriptor; }
}

/// <summary>
/// String fields start empty rather than null, and their setters reject null, so later code can
/// test Length without a null check.
/// </summary>
private string debitorId_ = "";
private string text_ = "";
private string tenant_ = "";

[DebuggerNonUserCode, GeneratedCode("protoc", null)]
public ContributionEntry() {
}

[DebuggerNonUserCode, GeneratedCode("protoc", null)]
public ContributionEntry(ContributionEntry other) : this() {
  // SubjectId is cloned so that the copy does not share a mutable nested message; strings are
  // immutable and may be shared.
  subjectId_ = other.subjectId_ != null ? other.subjectId_.Clone() : null;
  debitorId_ = other.debitorId_;
  quantity_ = other.quantity_;
  discount_ = other.discount_;
  text_ = other.text_;
  tenant_ = other.tenant_;
  price_ = other.price_;
  _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
}

[DebuggerNonUserCode, GeneratedCode("protoc", null)]
public ContributionEntry Clone() {
  return new ContributionEntry(this);
}

/// <summary>Field number for the "subject_id" field.</summary>
public const int SubjectIdFieldNumber = 1;
private global::Telbezo.Data.Kpv.Uid subjectId_;
[DebuggerNonUserCode, GeneratedCode("protoc", null)]
public global::Telbezo.Data.Kpv.Uid SubjectId {
  get { return subjectId_; }
  set {
    subjectId_ = value;
  }
}

/// <summary>Field number for the "debitor_id" field.</summary>
public const int DebitorIdFieldNumber = 2;
[DebuggerNonUserCode, GeneratedCode("protoc", null)]
public string DebitorId {
  get { return debitorId_; }
  set {
    // CheckNotNull throws ArgumentNullException for null, which leaves the empty string as the
    // only way to mean no value.
    debitorId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
  }
}

/// <summary>Field number for the "quantity" field.</summary>
public const int QuantityFieldNumber = 3;
private float quantity_;
[DebuggerNonUserCode, GeneratedCode("protoc", null)]
public float Quantity {
  get { return quantity_; }
  set {
    quantity_ = value;
  }
}

/// <summary>Field number for the "discount" field.</summary>
public const int DiscountFieldNumber = 4;
private int discount_;
[DebuggerNonUserCode, GeneratedCode("protoc", null)]
public int Discount {
  get { return discount_; }
  set {
    discount_ = value;
  }
}

/// <summary>Field number for the "text" field.</summary>
public const int TextFieldNumber = 5;
[DebuggerNonUserCode, GeneratedCode("protoc", null)]
public string Text {
  get { return text_; }
  set {
    text_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
  }
}

/// <summary>Field number for the "tenant" field.</summary>
public const int TenantFieldNumber = 6;
[DebuggerNonUserCode, GeneratedCode("protoc", null)]
public string Tenant {
  get { return tenant_; }
  set {
    tenant_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
  }
}

/// <summary>Field number for the "price" field.</summary>
public const int PriceFieldNumber = 7;
private float price_;
[DebuggerNonUserCode, GeneratedCode("protoc", null)]
public float Price {
  get { return price_; }
  set {
    price_ = value;
  }
}

[DebuggerNonUserCode, GeneratedCode("protoc", null)]
public override bool Equals(object other) {
  return Equals(other as ContributionEntry);
}

[DebuggerNonUserCode, GeneratedCode("protoc", null)]
public bool Equals(ContributionEntry other) {
  if (ReferenceEquals(other, null)) {
    return false;
  }
  if (ReferenceEquals(other, this)) {
    return true;
  }
  if (!object.Equals(SubjectId, other.SubjectId)) return false;
  if (DebitorId != other.DebitorId) return false;
  // Floats are compared by their bit patterns, so two NaN values with the same bits count as equal
  // here.
  if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(Quantity, other.Quantity)) return false;
  if (Discount != other.Discount) return false;
  if (Text != other.Text) return false;
  if (Tenant != other.Tenant) return false;
  if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(Price, other.Price)) return false;
  return Equals(_unknownFields, other._unknownFields);
}

[DebuggerNonUserCode, GeneratedCode("protoc", null)]
public override int GetHashCode() {
  // Only fields that differ from their default are folded in by XOR, matching the fields that
  // InternalWriteTo would emit.
  int hash = 1;
  if (subjectId_ != null) hash ^= SubjectId.GetHashCode();
  if (DebitorId.Length != 0) hash ^= DebitorId.GetHashCode();
  if (Quantity != 0F) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(Quantity);
  if (Discount != 0) hash ^= Discount.GetHashCode();
  if (Text.Length != 0) hash ^= Text.GetHashCode();
  if (Tenant.Length != 0) hash ^= Tenant.GetHashCode();
  if (Price != 0F) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(Price);
  if (_unknownFields != null) {
    hash ^= _unknownFields.GetHashCode();
  }
  return hash;
}

[DebuggerNonUserCode, GeneratedCode("protoc", null)]
public override string ToString() {
  return pb::JsonFormatter.ToDiagnosticString(this);
}

[DebuggerNonUserCode, GeneratedCode("protoc", null)]
public void WriteTo(pb::CodedOutputStream output) {
  output.WriteRawMessage(this);
}

[DebuggerNonUserCode, GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
  // Each tag is the field number shifted left three bits plus the wire type. Tag 10 is field 1 as
  // length-delimited, 29 is field 3 as fixed 32-bit (3*8+5), 32 is field 4 as a varint and 61 is
  // field 7 as fixed 32-bit.
  if (subjectId_ != null) {
    output.WriteRawTag(10);
    output.WriteMessage(SubjectId);
  }
  if (DebitorId.Length != 0) {
    output.WriteRawTag(18);
    output.WriteString(DebitorId);
  }
  if (Quantity != 0F) {
    output.WriteRawTag(29);
    output.WriteFloat(Quantity);
  }
  if (Discount != 0) {
    output.WriteRawTag(32);
    output.WriteInt32(Discount);
  }
  if (Text.Length != 0) {
    output.WriteRawTag(42);
    output.WriteString(Text);
  }
  if (Tenant.Length != 0) {
    output.WriteRawTag(50);
    output.WriteString(Tenant);
  }
  if (Price != 0F) {
    output.WriteRawTag(61);
    output.WriteFloat(Price);
  }
  // Unknown fields are written last, after all known ones, in the order they were read.
  if (_unknownFields != null) {
    _unknownFields.WriteTo(ref output);
  }
}

[DebuggerNonUserCode, GeneratedCode("protoc", null)]
public int CalculateSize() {
  // Every field number here is below 16, so each tag costs one byte. For example, a DebitorId of
  // "abc" adds 1 tag byte + 1 length byte + 3 bytes = 5.
  int size = 0;
  if (subjectId_ != null) {
    size += 1 + pb::CodedOutputStream.ComputeMessageSize(SubjectId);
  }
  if (DebitorId.Length != 0) {
    size += 1 + pb::CodedOutputStream.ComputeStringSize(DebitorId);
  }
  if (Quantity != 0F) {
    // A float always takes four fixed bytes after its tag.
    size += 1 + 4;
  }
  if (Discount != 0) {
    // Varint size depends on the value; a negative Discount is sign-extended and takes ten bytes.
    size += 1 + pb::CodedOutputStream.ComputeInt32Size(Discount);
  }
  if (Text.Length != 0) {
    size += 1 + pb::CodedOutputStream.ComputeStringSize(Text);
  }
  if (Tenant.Length != 0) {
    size += 1 + pb::CodedOutputStream.ComputeStringSize(Tenant);
  }
  if (Price != 0F) {
    size += 1 + 4;
  }
  if (_unknownFields != null) {
    size += _unknownFields.CalculateSize();
  }
  return size;
}

[DebuggerNonUserCode, GeneratedCode("protoc", null)]
public void MergeFrom(ContributionEntry other) {
  // A null source leaves this entry unchanged.
  if (other == null) {
    return;
  }
  // The nested SubjectId is merged field by field into the existing one instead of being replaced,
  // and it is created first if absent.
  if (other.subjectId_ != null) {
    if (subjectId_ == null) {
      SubjectId = new global::Telbezo.Data.Kpv.Uid();
    }
    SubjectId.MergeFrom(other.SubjectId);
  }
  // Scalars and strings are overwritten only when the source holds a non-default value, so merging
  // can never reset a field to zero or empty.
  if (other.DebitorId.Length != 0) {
    DebitorId = other.DebitorId;
  }
  if (other.Quantity != 0F) {
    Quantity = other.Quantity;
  }
  if (other.Discount != 0) {
    Discount = other.Discount;
  }
  if (other.Text.Length != 0) {
    Text = other.Text;
  }
  if (other.Tenant.Length != 0) {
    Tenant = other.Tenant;
  }
  if (other.Price != 0F) {
    Price = other.Price;
  }
  _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
}

[DebuggerNonUserCode, GeneratedCode("protoc", null)]
public void MergeFrom(pb::CodedInputStream input) {
  input.ReadRawMessage(this);
}

[DebuggerNonUserCode, GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
  uint tag;
  while ((tag = input.ReadTag()) != 0) {
  // Wire type 4 marks the end of a group; returning here hands control back to the enclosing
  // reader.
  if ((tag & 7) == 4) {
    // Abort on any end group tag.
    return;
  }
  switch(tag) {
      default:
        // Any tag not listed, including a known field number sent with another wire type, is
        // stored as an unknown field instead of failing.
        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
        break;
      case 10: {
        // A repeated SubjectId tag merges into the existing message, while repeated scalar or
        // string tags keep the last value read.
        if (subjectId_ == null) {
          SubjectId = new global::Telbezo.Data.Kpv.Uid();
        }
        input.ReadMessage(SubjectId);
        break;
      }
      case 18: {
        DebitorId = input.ReadString();
        break;
      }
      case 29: {
        Quantity = input.ReadFloat();
        break;
      }
      case 32: {
        Discount = input.ReadInt32();
        break;
      }
      case 42: {
        Text = input.ReadString();
        break;
      }
      case 50: {
        Tenant = input.ReadString();
        break;
      }
      case 61: {
        Price = input.ReadFloat();
        break;
      }
    }
  }
}

}
