/*
 * A Protocol Buffers message that asks for string values for a list of Uid identifiers held in
 * field 1, and that also presents itself as an information query through IInfoQuery. The
 * information-query view exposes a fixed name and the same id list, so it always reflects the
 * current ids. The id list and the preserved unknown fields drive equality, hashing, the cache
 * key, size, writing and parsing.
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
	using Telbezo.Data.InformationProvider;

	[DebuggerDisplay("{ToString(),nq}")]
	public sealed class FindStandardTitlesQuery : IInfoQuery<string>, IInfoQuery, IQueryMany<IIdWithValue<string>>,  IQuery, IQueryWithCacheKey, IMessage<FindStandardTitlesQuery>, IMessage, IEquatable<FindStandardTitlesQuery>, IDeepCloneable<FindStandardTitlesQuery>, IBufferMessage
	{
		public const int IdsFieldNumber = 1;

		private static readonly MessageParser<FindStandardTitlesQuery> _parser = new MessageParser<FindStandardTitlesQuery>(() => new FindStandardTitlesQuery());
		/// <summary>
		/// Tag 10 is field 1 with wire type 2, (1 &lt;&lt; 3) | 2. Each Uid is written as a nested
		/// length-delimited message.
		/// </summary>
		private static readonly FieldCodec<Uid> _repeated_ids_codec = FieldCodec.ForMessage(10, Uid.Parser);

		private UnknownFieldSet _unknownFields;
		private readonly RepeatedField<Uid> ids_ = new RepeatedField<Uid>();

		public FindStandardTitlesQuery(IEnumerable<Uid> ids)
		{
			// A null sequence leaves the list empty.
			if (ids != null)
			{
				Ids.AddRange(ids);
			}
		}
		/// <summary>
		/// The information-query name is the constant "standardreason", whatever the content.
		/// </summary>
		string IInfoQuery.Name => "standardreason";
		/// <summary>
		/// Returns the live list rather than a snapshot, so later changes to Ids show through this
		/// view.
		/// </summary>
		IEnumerable<Uid> IInfoQuery.Ids => Ids;
		/// <summary>
		/// The key ends with the content hash. For example, an empty instance hashes to 1 ^ 0 = 1,
		/// giving "FindStandardTitlesQuery1".
		/// </summary>
		string IQueryWithCacheKey.GetCacheKey() => $"{GetType().Name}{GetHashCode()}";

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public static MessageParser<FindStandardTitlesQuery> Parser => _parser;

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public static MessageDescriptor Descriptor => StandardsReflection.Descriptor.MessageTypes[7];

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		MessageDescriptor IMessage.Descriptor => Descriptor;

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public FindStandardTitlesQuery()
		{
		}

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public FindStandardTitlesQuery(FindStandardTitlesQuery other) : this()
		{
			// Clones the list so the copy can be changed without touching the source.
			ids_ = other.ids_.Clone();
			_unknownFields = UnknownFieldSet.Clone(other._unknownFields);
		}

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public FindStandardTitlesQuery Clone() => new FindStandardTitlesQuery(this);

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public RepeatedField<Uid> Ids => ids_;

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public override bool Equals(object other) => Equals(other as FindStandardTitlesQuery);

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public bool Equals(FindStandardTitlesQuery other)
		{
			if (other == null)
			{
				return false;
			}
			if (ReferenceEquals(other, this))
			{
				return true;
			}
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
			// XOR-combines the list hash with the unknown-field hash, starting from 1.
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
			// Ids are written first and unknown fields after them, so re-serializing a parsed
			// message puts the known data before the preserved data.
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
		public void MergeFrom(FindStandardTitlesQuery other)
		{
			if (other == null)
			{
				return;
			}
			// Appends the other instance's ids after the current ones, duplicates included.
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
				// Wire type 4 is an end-group tag, and returning stops reading at the group
				// boundary.
				if ((tag & 7) == 4)
				{
					return;
				}
				switch (tag)
				{
					case 10:
						// Each tag-10 entry adds one Uid, in wire order.
						ids_.AddEntriesFrom(ref input, _repeated_ids_codec);
						break;
					default:
						// Other fields go to the unknown-field set, and InternalWriteTo writes
						// them out again.
						_unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
						break;
				}
			}
		}
	}
}
