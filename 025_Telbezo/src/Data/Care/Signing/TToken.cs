/*
 * Serializes, parses, copies, compares and merges a protobuf message made of id, schedule, date,
 * text, enum, flag and string-map fields, and adds static helpers that treat an id as a base id
 * plus a three-digit number. The helpers work on the GUID string form of a Uid: characters 20 to
 * 22 hold "000" for a base id and a number from 001 to 999 for a derived id, and the rest of the
 * string is shared. GetTokenId(baseId, nr) builds a derived id, ToBaseId turns it back into the
 * base id, GetTokenId(id) reads the number and IsBaseId tests for "000". The protobuf members
 * share one rule: a field at its default (null message, empty string, false, NoCause or None)
 * counts as absent when writing, sizing, hashing and merging.
 */
using System;
using Google.Protobuf.Collections;

namespace Telbezo.Data.Care.Signing;

/// <summary>
/// The debugger shows each instance through ToString, so a watch window displays the JSON
/// diagnostic text without surrounding quotes.
/// </summary>
[global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
public sealed class TToken : Google.Protobuf.IMessage<TToken>, Google.Protobuf.IMessage, System.IEquatable<TToken>, Google.Protobuf.IDeepCloneable<TToken>, Google.Protobuf.IBufferMessage
{
	/// <summary>
	/// Holds the tags that InternalMergeFrom could not match to a known field, so that WriteTo,
	/// CalculateSize, Equals and the copy constructor carry them along. It stays null until the
	/// first such tag is read.
	/// </summary>
	private Google.Protobuf.UnknownFieldSet _unknownFields;

    /// <summary>
    /// Derives a token id by writing nr, zero-padded to three decimal digits, into characters 20 to
    /// 22 of the base id's GUID string and parsing the result back. For example, nr 7 becomes
    /// "007", so a base string with "000" at those positions yields the same GUID with "007" there
    /// instead.
    /// </summary>
    public static Uid GetTokenId(
	    Uid baseId, 
	    int nr)
		  
    {
	    // The base must pass IsBaseId, so an id that already carries a number cannot serve as the
	    // base for another token id.
	    if (!IsBaseId(baseId)) throw new InvalidOperationException($"JournalEntryText.GetTokenId: Ungültiger baseID {baseId}");
	    // The range 1..999 keeps the number within three digits and away from "000", which marks a
	    // base id, so ToBaseId and IsBaseId can always tell the two kinds apart.
	    if (nr > 999 || nr < 1) throw new InvalidOperationException($"JournalEntryText.GetTokenId: Ungültiger taskID {nr}");
	    var baseGuid = baseId.ToGuidString();
	    
	    // The slices keep characters 0 to 19 and everything from index 23 onward, so only the
	    // three characters in between change. Decimal digits from the D3 format are also valid hex
	    // digits, so Guid.Parse accepts the string.
	    return System.Guid.Parse($"{baseGuid[..20]}{nr:D3}{baseGuid.Substring(23)}").ToUidEx();
    }

    /// <summary>
    /// Reverses GetTokenId(baseId, nr) by writing "000" over characters 20 to 22. Every token id
    /// built from a base id therefore maps back to that base id, and a base id maps to itself. A
    /// null or empty id returns null rather than throwing.
    /// </summary>
    public static Uid ToBaseId(Uid id)
    {
	    if (id.IsNullOrEmpty()) return null;
	    var baseGuid = id.ToGuidString();
	    return System.Guid.Parse($"{baseGuid[..20]}000" + baseGuid.Substring(23)).ToUidEx();
    }

    /// <summary>
    /// Reads characters 20 to 22 as a decimal number. It returns 1 to 999 for an id built by
    /// GetTokenId(baseId, nr) and 0 for a base id. A null or empty id also returns 0, so 0 alone
    /// does not separate a base id from a missing one. short.Parse expects decimal digits at those
    /// positions and throws FormatException if it finds anything else.
    /// </summary>
    public static short GetTokenId(Uid id)
    {
	    if (id.IsNullOrEmpty()) return 0;
	    return short.Parse(id.ToGuidString().Substring(20, 3));
    }

    /// <summary>
    /// Returns true only for a non-null, non-empty id whose characters 20 to 22 are exactly "000".
    /// Null and Uid.Empty are rejected before ToGuidString is called.
    /// </summary>
    public static bool IsBaseId (Uid baseId)
    {
	    if (baseId == null) return false;
	    if (baseId == Uid.Empty) return false;
	    var baseGuid = baseId.ToGuidString();
	    return (baseGuid[20..23] == "000");
    }

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public TToken(TToken other) : this() {
		Id = other.Id != null ? other.Id.Clone() : null;
		SubjectId = other.SubjectId != null ? other.SubjectId.Clone() : null;
		PTaskId = other.PTaskId != null ? other.PTaskId.Clone() : null;
		ScheduledFor = other.ScheduledFor != null ? other.ScheduledFor.Clone() : null;
		ScheduledSpan = other.ScheduledSpan != null ? other.ScheduledSpan.Clone() : null;
		keyword_ = other.keyword_;
		date_ = other.date_ != null ? other.date_.Clone() : null;
		cause_ = other.cause_;
		signCode_ = other.signCode_;
		note_ = other.note_;
		deleted_ = other.deleted_;
		ownerId_ = other.ownerId_ != null ? other.ownerId_.Clone() : null;
		owner_ = other.owner_;
		// The map field is never null, so it is cloned without a null check; the clone replaces
		// the empty map created by the field initializer.
		dataCollection_ = other.dataCollection_.Clone();
		StandardTaskId = other.StandardTaskId != null ? other.StandardTaskId.Clone() : null;
		_unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
	}

	/// <summary>Field number for the "id" field.</summary>
	public const int IdFieldNumber = 1;
	private Uid id_;

	/// <summary>Field number for the "subjectId" field.</summary>
	public const int SubjectIdFieldNumber = 2;
	private Uid subjectId_;

	/// <summary>Field number for the "pTaskId" field.</summary>
	public const int PTaskIdFieldNumber = 3;
	private Uid pTaskId_;

	/// <summary>Field number for the "ScheduledFor" field.</summary>
	public const int ScheduledForFieldNumber = 4;
	private LocalDate scheduledFor_;

	/// <summary>Field number for the "ScheduledSpan" field.</summary>
	public const int ScheduledSpanFieldNumber = 5;
	private Period scheduledSpan_;

	/// <summary>Field number for the "keyword" field.</summary>
	public const int KeywordFieldNumber = 6;

	/// <summary>Field number for the "Date" field.</summary>
	public const int DateFieldNumber = 7;
	private LocalDate date_;

	/// <summary>Field number for the "cause" field.</summary>
	public const int CauseFieldNumber = 8;
	/// <summary>
	/// NoCause is the default value. The write, size, hash and merge code treat it as unset, so a
	/// message with NoCause writes no field 8.
	/// </summary>
	private global::Telbezo.Data.Care.Cause cause_ = global::Telbezo.Data.Care.Cause.NoCause;

	/// <summary>Field number for the "signCode" field.</summary>
	public const int SignCodeFieldNumber = 9;
	/// <summary>
	/// None plays the same role for field 9: a message left at None writes nothing for that field.
	/// </summary>
	private global::Telbezo.Data.Care.SignCode signCode_ = global::Telbezo.Data.Care.SignCode.None;

	/// <summary>Field number for the "note" field.</summary>
	public const int NoteFieldNumber = 10;

	/// <summary>Field number for the "deleted" field.</summary>
	public const int DeletedFieldNumber = 11;
	/// <summary>
	/// False is the default and is never written, so a parsed message without field 11 reads as not
	/// deleted.
	/// </summary>
	private bool deleted_;

	/// <summary>Field number for the "ownerId" field.</summary>
	public const int OwnerIdFieldNumber = 12;
	private Uid ownerId_;
	
	/// <summary>Field number for the "owner" field.</summary>
	public const int OwnerFieldNumber = 13;

	/// <summary>Field number for the "data_collection" field.</summary>
	public const int DataCollectionFieldNumber = 14;

	/// <summary>Field number for the "standardTaskId" field.</summary>
	public const int StandardTaskIdFieldNumber = 15;
	private Uid standardTaskId_;

	/// <summary>Gets the parser.</summary>
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public static Google.Protobuf.MessageParser<TToken> Parser { get { return _parser; } }

	/// <summary>Gets the reflection descriptor for this type.</summary>
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public static Google.Protobuf.Reflection.MessageDescriptor Descriptor {
		// Returns the first message type listed in the Signing reflection descriptor.
		get { return global::Telbezo.Data.Care.Signing.SigningReflection.Descriptor.MessageTypes[0]; }
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor {
		get { return Descriptor; }
	}

	/// <summary>
	/// The three strings start as "" rather than null, and their setters reject null through
	/// CheckNotNull. The Length checks in hashing, writing, sizing and merging therefore never meet
	/// null.
	/// </summary>
	private string keyword_ = "";
	private string note_ = "";
	private string owner_ = "";
	/// <summary>
	/// The map is readonly and has no property setter, so callers fill or clear it in place through
	/// DataCollection.
	/// </summary>
	private readonly Google.Protobuf.Collections.MapField<string, string> dataCollection_ = new Google.Protobuf.Collections.MapField<string, string>();

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public TToken() {
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public TToken Clone() {
		return new TToken(this);
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public Uid Id {
		get { return id_; }
		set {
			id_ = value;
		}
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public Uid SubjectId {
		get { return subjectId_; }
		set {
			subjectId_ = value;
		}
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public Uid PTaskId {
		get { return pTaskId_; }
		set {
			pTaskId_ = value;
		}
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public LocalDate ScheduledFor {
		get { return scheduledFor_; }
		set {
			scheduledFor_ = value;
		}
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public Period ScheduledSpan {
		get { return scheduledSpan_; }
		set {
			scheduledSpan_ = value;
		}
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public string Keyword {
		get { return keyword_; }
		set {
			keyword_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
		}
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public LocalDate Date {
		get { return date_; }
		set {
			date_ = value;
		}
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public global::Telbezo.Data.Care.Cause Cause {
		get { return cause_; }
		set {
			cause_ = value;
		}
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public global::Telbezo.Data.Care.SignCode SignCode {
		get { return signCode_; }
		set {
			signCode_ = value;
		}
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public string Note {
		get { return note_; }
		set {
			note_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
		}
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool Deleted {
		get { return deleted_; }
		set {
			deleted_ = value;
		}
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public Uid OwnerId {
		get { return ownerId_; }
		set {
			ownerId_ = value;
		}
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public string Owner {
		get { return owner_; }
		set {
			owner_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
		}
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public Google.Protobuf.Collections.MapField<string, string> DataCollection {
		get { return dataCollection_; }
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public Uid StandardTaskId {
		get { return standardTaskId_; }
		set {
			standardTaskId_ = value;
		}
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override bool Equals(object other) {
		// Any object that is not a TToken, and null, becomes null through the as cast, so the
		// comparison returns false.
		return Equals(other as TToken);
	}
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public bool Equals(TToken other) {
		// Checks each field in turn and stops at the first difference. Message fields go through
		// object.Equals, which treats two nulls as equal. The map is compared by its entries, and
		// unknown fields take part as well.
		if (ReferenceEquals(other, null)) {
			return false;
		}
		if (ReferenceEquals(other, this)) {
			return true;
		}
		if (!object.Equals(Id, other.Id)) return false;
		if (!object.Equals(SubjectId, other.SubjectId)) return false;
		if (!object.Equals(PTaskId, other.PTaskId)) return false;
		if (!object.Equals(ScheduledFor, other.ScheduledFor)) return false;
		if (!object.Equals(ScheduledSpan, other.ScheduledSpan)) return false;
		if (Keyword != other.Keyword) return false;
		if (!object.Equals(Date, other.Date)) return false;
		if (Cause != other.Cause) return false;
		if (SignCode != other.SignCode) return false;
		if (Note != other.Note) return false;
		if (Deleted != other.Deleted) return false;
		if (!object.Equals(OwnerId, other.OwnerId)) return false;
		if (Owner != other.Owner) return false;
		if (!DataCollection.Equals(other.DataCollection)) return false;
		if (!object.Equals(StandardTaskId, other.StandardTaskId)) return false;
		return Equals(_unknownFields, other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override int GetHashCode() {
		// XORs the hashes of the fields that differ from their defaults. An empty Keyword and a
		// default Cause add nothing to the result, and this matches Equals, where such fields
		// compare equal.
		int hash = 1;
		if (id_ != null) hash ^= Id.GetHashCode();
		if (subjectId_ != null) hash ^= SubjectId.GetHashCode();
		if (pTaskId_ != null) hash ^= PTaskId.GetHashCode();
		if (scheduledFor_ != null) hash ^= ScheduledFor.GetHashCode();
		if (scheduledSpan_ != null) hash ^= ScheduledSpan.GetHashCode();
		if (Keyword.Length != 0) hash ^= Keyword.GetHashCode();
		if (date_ != null) hash ^= Date.GetHashCode();
		if (Cause != global::Telbezo.Data.Care.Cause.NoCause) hash ^= Cause.GetHashCode();
		if (SignCode != global::Telbezo.Data.Care.SignCode.None) hash ^= SignCode.GetHashCode();
		if (Note.Length != 0) hash ^= Note.GetHashCode();
		if (Deleted != false) hash ^= Deleted.GetHashCode();
		if (ownerId_ != null) hash ^= OwnerId.GetHashCode();
		if (Owner.Length != 0) hash ^= Owner.GetHashCode();
		// The map is hashed even when empty; the map is never null, and every empty map hashes the
		// same.
		hash ^= DataCollection.GetHashCode();
		if (standardTaskId_ != null) hash ^= StandardTaskId.GetHashCode();
		if (_unknownFields != null) {
			hash ^= _unknownFields.GetHashCode();
		}
		return hash;
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public override string ToString() {
		return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void WriteTo(Google.Protobuf.CodedOutputStream output) {
		// WriteRawMessage runs InternalWriteTo below against the stream.
		output.WriteRawMessage(this);
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output) {
		// Each raw tag is the field number times 8 plus the wire type. For example, 10 is field 1
		// with wire type 2 (length-delimited), 64 is field 8 with wire type 0 (varint), and 88 is
		// field 11 as a varint. Fields are written in ascending number order, and the map (field
		// 14) sits between Owner and StandardTaskId.
		if (id_ != null) {
			output.WriteRawTag(10);
			output.WriteMessage(Id);
		}
		if (subjectId_ != null) {
			output.WriteRawTag(18);
			output.WriteMessage(SubjectId);
		}
		if (pTaskId_ != null) {
			output.WriteRawTag(26);
			output.WriteMessage(PTaskId);
		}
		if (scheduledFor_ != null) {
			output.WriteRawTag(34);
			output.WriteMessage(ScheduledFor);
		}
		if (scheduledSpan_ != null) {
			output.WriteRawTag(42);
			output.WriteMessage(ScheduledSpan);
		}
		if (Keyword.Length != 0) {
			output.WriteRawTag(50);
			output.WriteString(Keyword);
		}
		if (date_ != null) {
			output.WriteRawTag(58);
			output.WriteMessage(Date);
		}
		if (Cause != global::Telbezo.Data.Care.Cause.NoCause) {
			output.WriteRawTag(64);
			output.WriteEnum((int) Cause);
		}
		if (SignCode != global::Telbezo.Data.Care.SignCode.None) {
			output.WriteRawTag(72);
			output.WriteEnum((int) SignCode);
		}
		if (Note.Length != 0) {
			output.WriteRawTag(82);
			output.WriteString(Note);
		}
		if (Deleted != false) {
			output.WriteRawTag(88);
			output.WriteBool(Deleted);
		}
		if (ownerId_ != null) {
			output.WriteRawTag(98);
			output.WriteMessage(OwnerId);
		}
		if (Owner.Length != 0) {
			output.WriteRawTag(106);
			output.WriteString(Owner);
		}
		// Writes each map entry as its own field-14 record, using the codec defined at the end of
		// the class; an empty map writes nothing.
		dataCollection_.WriteTo(ref output, _map_dataCollection_codec);
		if (standardTaskId_ != null) {
			output.WriteRawTag(122);
			output.WriteMessage(StandardTaskId);
		}
		if (_unknownFields != null) {
			_unknownFields.WriteTo(ref output);
		}
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public int CalculateSize() {
		// Must add up exactly what InternalWriteTo writes, field by field, so the two methods
		// change together. Every tag here takes one byte, because a field number up to 15 combined
		// with its wire type fits in a single varint byte; this is the leading 1 in each sum.
		int size = 0;
		if (id_ != null) {
			size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(Id);
		}
		if (subjectId_ != null) {
			size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(SubjectId);
		}
		if (pTaskId_ != null) {
			size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(PTaskId);
		}
		if (scheduledFor_ != null) {
			size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(ScheduledFor);
		}
		if (scheduledSpan_ != null) {
			size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(ScheduledSpan);
		}
		if (Keyword.Length != 0) {
			size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Keyword);
		}
		if (date_ != null) {
			size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(Date);
		}
		if (Cause != global::Telbezo.Data.Care.Cause.NoCause) {
			size += 1 + Google.Protobuf.CodedOutputStream.ComputeEnumSize((int) Cause);
		}
		if (SignCode != global::Telbezo.Data.Care.SignCode.None) {
			size += 1 + Google.Protobuf.CodedOutputStream.ComputeEnumSize((int) SignCode);
		}
		if (Note.Length != 0) {
			size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Note);
		}
		if (Deleted != false) {
			// One byte is for tag 88 and one for the bool, which is encoded as a one-byte varint.
			size += 1 + 1;
		}
		if (ownerId_ != null) {
			size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(OwnerId);
		}
		if (Owner.Length != 0) {
			size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Owner);
		}
		size += dataCollection_.CalculateSize(_map_dataCollection_codec);
		if (standardTaskId_ != null) {
			size += 1 + Google.Protobuf.CodedOutputStream.ComputeMessageSize(StandardTaskId);
		}
		if (_unknownFields != null) {
			size += _unknownFields.CalculateSize();
		}
		return size;
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void MergeFrom(TToken other) {
		// Merging from null does nothing.
		if (other == null) {
			return;
		}
		// A message field is merged into the existing instance, which is created first if absent,
		// rather than replaced. Sub-fields already set here survive unless other sets them.
		if (other.id_ != null) {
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
		if (other.pTaskId_ != null) {
			if (pTaskId_ == null) {
				PTaskId = new Uid();
			}
			PTaskId.MergeFrom(other.PTaskId);
		}
		if (other.scheduledFor_ != null) {
			if (scheduledFor_ == null) {
				ScheduledFor = new LocalDate();
			}
			ScheduledFor.MergeFrom(other.ScheduledFor);
		}
		if (other.scheduledSpan_ != null) {
			if (scheduledSpan_ == null) {
				ScheduledSpan = new Period();
			}
			ScheduledSpan.MergeFrom(other.ScheduledSpan);
		}
		// Strings, enums and the flag are overwritten only when other holds a non-default value. A
		// merge can therefore never clear Keyword to "" or set Deleted back to false.
		if (other.Keyword.Length != 0) {
			Keyword = other.Keyword;
		}
		if (other.date_ != null) {
			if (date_ == null) {
				Date = new LocalDate();
			}
			Date.MergeFrom(other.Date);
		}
		if (other.Cause != global::Telbezo.Data.Care.Cause.NoCause) {
			Cause = other.Cause;
		}
		if (other.SignCode != global::Telbezo.Data.Care.SignCode.None) {
			SignCode = other.SignCode;
		}
		if (other.Note.Length != 0) {
			Note = other.Note;
		}
		if (other.Deleted != false) {
			Deleted = other.Deleted;
		}
		if (other.ownerId_ != null) {
			if (ownerId_ == null) {
				OwnerId = new Uid();
			}
			OwnerId.MergeFrom(other.OwnerId);
		}
		if (other.Owner.Length != 0) {
			Owner = other.Owner;
		}
		// Entries from other are added to this map, and a key present in both takes other's value.
		dataCollection_.MergeFrom(other.dataCollection_);
		if (other.standardTaskId_ != null) {
			if (standardTaskId_ == null) {
				StandardTaskId = new Uid();
			}
			StandardTaskId.MergeFrom(other.StandardTaskId);
		}
		// Unknown fields from both sides are combined, so data this class cannot interpret is kept
		// across the merge.
		_unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	public void MergeFrom(Google.Protobuf.CodedInputStream input) {
		// ReadRawMessage runs InternalMergeFrom below, reading into this instance without clearing
		// it first.
		input.ReadRawMessage(this);
	}

	[global::System.Diagnostics.DebuggerNonUserCodeAttribute]
	[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
	void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input) {
		uint tag;
		// ReadTag returns 0 at the end of the input, which ends the loop.
		while ((tag = input.ReadTag()) != 0) {
			// Wire type 4 closes a group; returning here leaves that tag for the enclosing group
			// parser.
			if ((tag & 7) == 4) {
				// Abort on any end group tag.
				return;
			}
			switch(tag) {
				default:
					// Tags not listed below are kept rather than dropped, so writing the message
					// again reproduces them.
					_unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
					break;
				// When a message field appears more than once in the input, later occurrences
				// merge into the instance already read instead of replacing it.
				case 10: {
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
					if (pTaskId_ == null) {
						PTaskId = new Uid();
					}
					input.ReadMessage(PTaskId);
					break;
				}
				case 34: {
					if (scheduledFor_ == null) {
						ScheduledFor = new LocalDate();
					}
					input.ReadMessage(ScheduledFor);
					break;
				}
				case 42: {
					if (scheduledSpan_ == null) {
						ScheduledSpan = new Period();
					}
					input.ReadMessage(ScheduledSpan);
					break;
				}
				case 50: {
					// A repeated string field keeps its last value, because each read overwrites
					// the previous one.
					Keyword = input.ReadString();
					break;
				}
				case 58: {
					if (date_ == null) {
						Date = new LocalDate();
					}
					input.ReadMessage(Date);
					break;
				}
				case 64: {
					// The integer read from the input is cast without a range check, so a number
					// with no named member is kept as it stands.
					Cause = (global::Telbezo.Data.Care.Cause) input.ReadEnum();
					break;
				}
				case 72: {
					SignCode = (global::Telbezo.Data.Care.SignCode) input.ReadEnum();
					break;
				}
				case 82: {
					Note = input.ReadString();
					break;
				}
				case 88: {
					Deleted = input.ReadBool();
					break;
				}
				case 98: {
					if (ownerId_ == null) {
						OwnerId = new Uid();
					}
					input.ReadMessage(OwnerId);
					break;
				}
				case 106: {
					Owner = input.ReadString();
					break;
				}
				case 114: {
					// Each tag-114 record carries one key/value pair, so the map fills one entry
					// per record.
					dataCollection_.AddEntriesFrom(ref input, _map_dataCollection_codec);
					break;
				}
				case 122: {
					if (standardTaskId_ == null) {
						StandardTaskId = new Uid();
					}
					input.ReadMessage(StandardTaskId);
					break;
				}
			}
		}
	}

	#region Static Lookup Tables
	/// <summary>
	/// Creates an empty TToken for each parse and then merges the input into it.
	/// </summary>
	private static readonly Google.Protobuf.MessageParser<TToken> _parser = new Google.Protobuf.MessageParser<TToken>(() => new TToken());
	/// <summary>
	/// Each map entry is encoded as a nested message with the key as string field 1 (tag 10) and
	/// the value as string field 2 (tag 18). Tag 114 marks the outer field 14 as length-delimited.
	/// </summary>
	private static readonly Google.Protobuf.Collections.MapField<string, string>.Codec _map_dataCollection_codec = new Google.Protobuf.Collections.MapField<string, string>.Codec(Google.Protobuf.FieldCodec.ForString(10), Google.Protobuf.FieldCodec.ForString(18), 114);
	#endregion

}
