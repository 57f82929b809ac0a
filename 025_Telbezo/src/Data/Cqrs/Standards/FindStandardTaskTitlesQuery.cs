/*
 * A Protocol Buffers message that asks for IdWithText results for a list of Uid identifiers held
 * in field 1. Callers fill the list through the convenience constructor or the Ids property. That
 * list drives equality, hashing, the cache key, size calculation and serialization. Parsing reads
 * field 1 entries into the list and keeps any other field in the unknown-field set, so it is
 * written back unchanged.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;

namespace Telbezo.Data.Cqrs.Standards
{
	using global::Google.Protobuf;
	using global::Google.Protobuf.Collections;
	using global::Google.Protobuf.Reflection;
	using Telbezo.Data.Cqrs;

	[DebuggerDisplay("{ToString(),nq}")]
	public sealed class FindStandardTaskTitlesQuery : IQueryMany<IdWithText>,  IQuery, IQueryWithCacheKey, IMessage<FindStandardTaskTitlesQuery>, IMessage, IEquatable<FindStandardTaskTitlesQuery>, IDeepCloneable<FindStandardTaskTitlesQuery>, IBufferMessage
	{
		public const int IdsFieldNumber = 1;

		private static readonly MessageParser<FindStandardTaskTitlesQuery> _parser = new MessageParser<FindStandardTaskTitlesQuery>(() => new FindStandardTaskTitlesQuery());
		/// <summary>
		/// Tag 10 is field 1 with wire type 2 (length-delimited), that is (1 &lt;&lt; 3) | 2. Each
		/// Uid is encoded as a nested message under it.
		/// </summary>
		private static readonly FieldCodec<Uid> _repeated_ids_codec = FieldCodec.ForMessage(10, Uid.Parser);

		private UnknownFieldSet _unknownFields;
		/// <summary>
		/// The field is readonly, so the Ids property keeps returning the same list; only the copy
		/// constructor assigns a different one.
		/// </summary>
		private readonly RepeatedField<Uid> ids_ = new RepeatedField<Uid>();

		public FindStandardTaskTitlesQuery(IEnumerable<Uid> ids)
		{
			// A null sequence leaves the list empty.
			if (ids != null)
			{
				Ids.AddRange(ids);
			}
		}
		/// <summary>
		/// The hash comes from the ids, so two queries holding the same ids in the same order
		/// produce the same key.
		/// </summary>
		string IQueryWithCacheKey.GetCacheKey() => $"{GetType().Name}{GetHashCode()}";

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public static MessageParser<FindStandardTaskTitlesQuery> Parser => _parser;

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public static MessageDescriptor Descriptor => StandardsReflection.Descriptor.MessageTypes[6];

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		MessageDescriptor IMessage.Descriptor => Descriptor;

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public FindStandardTaskTitlesQuery()
		{
		}

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public FindStandardTaskTitlesQuery(FindStandardTaskTitlesQuery other) : this()
		{
			// Clones the list so that adding ids to the copy does not change the original.
			ids_ = other.ids_.Clone();
			_unknownFields = UnknownFieldSet.Clone(other._unknownFields);
		}

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public FindStandardTaskTitlesQuery Clone() => new FindStandardTaskTitlesQuery(this);

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public RepeatedField<Uid> Ids => ids_;

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public override bool Equals(object other) => Equals(other as FindStandardTaskTitlesQuery);

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public bool Equals(FindStandardTaskTitlesQuery other)
		{
			if (other == null)
			{
				return false;
			}
			if (ReferenceEquals(other, this))
			{
				return true;
			}
			// List equality compares elements in order, so [a, b] and [b, a] are different
			// queries.
			if (!ids_.Equals(other.ids_))
			{
				return false;
			}
			return Equals(_unknownFields, other._unknownFields);
		}

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public override int GetHashCode()
		{
			int hash = 1;
			hash ^= ids_.GetHashCode();
			if (_unknownFields != null)
			{
				hash ^= _unknownFields.GetHashCode();
			}
			return hash;
		}

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public override string ToString() => JsonFormatter.ToDiagnosticString(this);

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public void WriteTo(CodedOutputStream output)
		{
			output.WriteRawMessage(this);
		}

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		void IBufferMessage.InternalWriteTo(ref WriteContext output)
		{
			// An empty list writes nothing, so an instance with no ids and no unknown fields
			// serializes to zero bytes.
			ids_.WriteTo(ref output, _repeated_ids_codec);
			if (_unknownFields != null)
			{
				_unknownFields.WriteTo(ref output);
			}
		}

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public int CalculateSize()
		{
			int size = 0;
			size += ids_.CalculateSize(_repeated_ids_codec);
			if (_unknownFields != null)
			{
				size += _unknownFields.CalculateSize();
			}
			return size;
		}

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public void MergeFrom(FindStandardTaskTitlesQuery other)
		{
			if (other == null)
			{
				return;
			}
			// Appends the other list and keeps duplicates: merging [a, b] into [a] gives [a, a,
			// b].
			ids_.Add(other.ids_);
			_unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
		}

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public void MergeFrom(CodedInputStream input)
		{
			input.ReadRawMessage(this);
		}

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		void IBufferMessage.InternalMergeFrom(ref ParseContext input)
		{
			uint tag;
			while ((tag = input.ReadTag()) != 0)
			{
				if ((tag & 7) == 4)
				{
					return;
				}
				switch (tag)
				{
					// Each tag-10 entry appends one Uid, so repeated occurrences build up the list
					// in wire order.
					case 10:
						ids_.AddEntriesFrom(ref input, _repeated_ids_codec);
						break;
					default:
						_unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
						break;
				}
			}
		}
	}
}
