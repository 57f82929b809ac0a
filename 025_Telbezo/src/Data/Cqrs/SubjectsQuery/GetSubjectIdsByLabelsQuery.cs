/*
 * Holds a query made of a label-type number, a category, a name and an optional From/To date pair,
 * and reads and writes it in protobuf wire format. Parsing starts from an empty instance made by
 * Parser and fills it tag by tag in InternalMergeFrom. Writing walks the same five fields in
 * field-number order in InternalWriteTo, and CalculateSize must report exactly the bytes that
 * method emits, because enclosing length prefixes depend on it. Fields at their default are
 * skipped throughout, and unrecognised wire fields are kept in _unknownFields so they survive
 * copying, comparison and re-serialisation.
 */
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using System.Diagnostics;
using pbc = Google.Protobuf.Collections;
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

namespace Telbezo.Data.Cqrs.SubjectsQuery;

/// <summary>
///     Get SubjectIds filtered by LabelType, Category and Name.
/// </summary>
[DebuggerDisplay("{ToString(),nq}")]
public sealed class GetSubjectIdsByLabelsQuery
  : IQueryMany<Uid>, IQuery, IMessage<GetSubjectIdsByLabelsQuery>, IMessage,
    System.IEquatable<GetSubjectIdsByLabelsQuery>, IDeepCloneable<GetSubjectIdsByLabelsQuery>, IBufferMessage
{
  /// <summary>
  /// One parser is shared by all callers. Its factory builds a new empty query for every parse, so
  /// parsed instances are never reused between calls.
  /// </summary>
  private static readonly MessageParser<GetSubjectIdsByLabelsQuery> _parser =
    new (() => new GetSubjectIdsByLabelsQuery());

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style",
    "IDE0079:Remove unnecessary suppression",
    Justification = "Generated code")]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static MessageParser<GetSubjectIdsByLabelsQuery> Parser
    => _parser;

  /// <summary>
  /// Index 3 ties this class to the fourth message in its descriptor file; reordering messages in
  /// the schema without regenerating breaks reflection and JSON formatting.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style",
    "IDE0079:Remove unnecessary suppression",
    Justification = "Generated code")]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static MessageDescriptor Descriptor
    => global::Telbezo.Data.Cqrs.SubjectsQuery.SubjectsqueryReflection.Descriptor.MessageTypes[3];

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style",
    "IDE0079:Remove unnecessary suppression",
    Justification = "Generated code")]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  MessageDescriptor IMessage.Descriptor
    => Descriptor;

  /// <summary>
  /// Keeps wire fields that have no case in InternalMergeFrom. It stays null until one arrives,
  /// which is why every method below tests it for null before use.
  /// </summary>
  private UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style",
    "IDE0079:Remove unnecessary suppression",
    Justification = "Generated code")]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public GetSubjectIdsByLabelsQuery()
  {
  }

  /// <summary>
  /// Copies the int and both strings directly, since strings cannot be changed in place. Each
  /// non-null date gets its own Clone call instead of a shared reference, and a null date stays
  /// null.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style",
    "IDE0079:Remove unnecessary suppression",
    Justification = "Generated code")]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public GetSubjectIdsByLabelsQuery(GetSubjectIdsByLabelsQuery other)
    : this()
  {
    labelType_ = other.labelType_;
    category_ = other.category_;
    name_ = other.name_;
    from_ = other.from_ != null ? other.from_.Clone() : null;
    to_ = other.to_ != null ? other.to_.Clone() : null;
    _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style",
    "IDE0079:Remove unnecessary suppression",
    Justification = "Generated code")]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public GetSubjectIdsByLabelsQuery Clone()
  {
    return new GetSubjectIdsByLabelsQuery(this);
  }

  /// <summary>Field number for the "label_type" field.</summary>
  public const int LabelTypeFieldNumber = 1;
  /// <summary>
  /// Zero is the default, so it is not written, not hashed and not merged. As a result, MergeFrom
  /// cannot push an explicit zero over a nonzero value.
  /// </summary>
  private int labelType_;

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style",
    "IDE0079:Remove unnecessary suppression",
    Justification = "Generated code")]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int LabelType
  {
    get => labelType_;
    set => labelType_ = value;
  }

  /// <summary>Field number for the "category" field.</summary>
  public const int CategoryFieldNumber = 2;
  private string category_ = "";

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style",
    "IDE0079:Remove unnecessary suppression",
    Justification = "Generated code")]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string Category
  {
    get => category_;
    // Assigning null throws ArgumentNullException from ProtoPreconditions. Clear the field with an
    // empty string instead, which writing, sizing and merging all treat as unset.
    set => category_ = ProtoPreconditions.CheckNotNull(value, "value");
  }

  /// <summary>Field number for the "name" field.</summary>
  public const int NameFieldNumber = 3;
  private string name_ = "";

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style",
    "IDE0079:Remove unnecessary suppression",
    Justification = "Generated code")]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public string Name
  {
    get => name_;
    set => name_ = ProtoPreconditions.CheckNotNull(value, "value");
  }

  /// <summary>Field number for the "from" field.</summary>
  public const int FromFieldNumber = 4;
  /// <summary>
  /// Null means no date was sent. Any non-null date, even one whose own fields are all defaults, is
  /// still written as field 4, so its presence survives a round trip.
  /// </summary>
  private LocalDate? from_;

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style",
    "IDE0079:Remove unnecessary suppression",
    Justification = "Generated code")]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public LocalDate? From
  {
    get => from_;
    set => from_ = value;
  }

  /// <summary>Field number for the "to" field.</summary>
  public const int ToFieldNumber = 5;
  private LocalDate? to_;

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style",
    "IDE0079:Remove unnecessary suppression",
    Justification = "Generated code")]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public LocalDate? To
  {
    get => to_;
    set => to_ = value;
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style",
    "IDE0079:Remove unnecessary suppression",
    Justification = "Generated code")]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other)
  {
    // An object of any other type becomes null through the as cast, and the typed overload returns
    // false for null.
    return Equals(other as GetSubjectIdsByLabelsQuery);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style",
    "IDE0079:Remove unnecessary suppression",
    Justification = "Generated code")]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(GetSubjectIdsByLabelsQuery other)
  {
    if (other == null) return false;
    if (ReferenceEquals(other, this)) return true;
    if (LabelType != other.LabelType) return false;
    if (Category != other.Category) return false;
    if (Name != other.Name) return false;
    // The static object.Equals treats two null dates as equal and a single null as unequal;
    // otherwise it defers to the date's own Equals.
    if (!Equals(From, other.From)) return false;
    if (!Equals(To, other.To)) return false;
    // Unknown fields count too, so two queries with identical known fields but different
    // unrecognised wire data are not equal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style",
    "IDE0079:Remove unnecessary suppression",
    Justification = "Generated code")]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode()
  {
    // Starts at 1 and XORs in the hash of each non-default field, which keeps it consistent with
    // Equals. Because XOR cancels equal values, Category "x" together with Name "x" adds the same
    // hash twice, and those two fields then contribute nothing.
    var hash = 1;
    if (LabelType != 0) hash ^= LabelType.GetHashCode();
    if (Category.Length != 0) hash ^= Category.GetHashCode();
    if (Name.Length != 0) hash ^= Name.GetHashCode();
    if (from_ != null) hash ^= From.GetHashCode();
    if (to_ != null) hash ^= To.GetHashCode();
    if (_unknownFields != null) hash ^= _unknownFields.GetHashCode();
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style",
    "IDE0079:Remove unnecessary suppression",
    Justification = "Generated code")]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString()
  {
    return JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style",
    "IDE0079:Remove unnecessary suppression",
    Justification = "Generated code")]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(CodedOutputStream output)
  {
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style",
    "IDE0079:Remove unnecessary suppression",
    Justification = "Generated code")]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void IBufferMessage.InternalWriteTo(ref WriteContext output)
  {
    // Each tag is the field number times 8 plus the wire type. Tag 8 is field 1 as a varint, and
    // tags 18, 26, 34 and 42 are fields 2 to 5 as length-delimited data (for example, 4 × 8 + 2 =
    // 34).
    if (LabelType != 0)
    {
      output.WriteRawTag(8);
      output.WriteInt32(LabelType);
    }

    if (Category.Length != 0)
    {
      output.WriteRawTag(18);
      output.WriteString(Category);
    }

    if (Name.Length != 0)
    {
      output.WriteRawTag(26);
      output.WriteString(Name);
    }

    if (from_ != null)
    {
      output.WriteRawTag(34);
      output.WriteMessage(From);
    }

    if (to_ != null)
    {
      output.WriteRawTag(42);
      output.WriteMessage(To);
    }

    if (_unknownFields != null) _unknownFields.WriteTo(ref output);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style",
    "IDE0079:Remove unnecessary suppression",
    Justification = "Generated code")]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize()
  {
    // Mirrors InternalWriteTo field by field, and each "1 +" is the single tag byte, which
    // suffices because every field number is at most 15. For example, LabelType 5 costs 1 + 1 = 2
    // bytes, Category "ab" costs 1 + (1 length byte + 2) = 4, and a negative LabelType takes 10
    // varint bytes.
    var size = 0;
    if (LabelType != 0) size += 1 + CodedOutputStream.ComputeInt32Size(LabelType);
    if (Category.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Category);
    if (Name.Length != 0) size += 1 + CodedOutputStream.ComputeStringSize(Name);
    if (from_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(From);
    if (to_ != null) size += 1 + CodedOutputStream.ComputeMessageSize(To);
    if (_unknownFields != null) size += _unknownFields.CalculateSize();
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style",
    "IDE0079:Remove unnecessary suppression",
    Justification = "Generated code")]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(GetSubjectIdsByLabelsQuery other)
  {
    if (other == null) return;
    // Only non-default values are copied, so merging never clears a field. For the int and the
    // strings, the value from other replaces the current one.
    if (other.LabelType != 0) LabelType = other.LabelType;
    if (other.Category.Length != 0) Category = other.Category;
    if (other.Name.Length != 0) Name = other.Name;
    if (other.from_ != null)
    {
      // Merges into the existing date instead of replacing it, creating an empty date first when
      // none exists, so date fields that only this side has set stay put.
      if (from_ == null) From = new LocalDate(); 
      From.MergeFrom(other.From);
    }

    if (other.to_ != null)
    {
      if (to_ == null) To = new LocalDate(); 
      To.MergeFrom(other.To);
    }

    _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style",
    "IDE0079:Remove unnecessary suppression",
    Justification = "Generated code")]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(CodedInputStream input)
  {
    // ReadRawMessage feeds InternalMergeFrom below, so parsing adds to the existing contents
    // instead of resetting them.
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCode]
  [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style",
    "IDE0079:Remove unnecessary suppression",
    Justification = "Generated code")]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void IBufferMessage.InternalMergeFrom(ref ParseContext input)
  {
    uint tag;
    // ReadTag returns 0 at the end of the input, which ends the loop. A tag whose low three bits
    // are 4 closes a group, so reading stops there and control returns to whatever opened that
    // group.
    while ((tag = input.ReadTag()) != 0)
      if ((tag & 7) == 4)
        break;
      else
        switch (tag)
        {
          // Any tag without a case, including a known field number with an unexpected wire type,
          // is kept as unknown. For example, field 1 sent as fixed32 arrives as tag 13 (1 × 8 + 5)
          // and does not set LabelType.
          default:
            _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8:
            // If a scalar field appears more than once, the last value read wins.
            LabelType = input.ReadInt32();
            break;
          case 18:
            Category = input.ReadString();
            break;
          case 26:
            Name = input.ReadString();
            break;
          case 34:
            {
              // Repeated occurrences of field 4 merge into the same date, which is created the
              // first time the tag is seen.
              if (from_ == null) From = new LocalDate(); 
              input.ReadMessage(From);
              break;
            }
          case 42:
            {
              if (to_ == null) To = new LocalDate(); 
              input.ReadMessage(To);
              break;
            }
        }
  }
}

#endregion Designer generated code
