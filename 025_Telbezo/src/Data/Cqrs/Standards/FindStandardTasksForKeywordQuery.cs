/*
 * A Protocol Buffers message that asks for IdWithText results matching keyword strings held in
 * field 1. The convenience constructor seeds the list with at most one keyword, while parsing and
 * merging can add more. Equality, hashing, the cache key, size and writing all follow the keyword
 * list plus any preserved unknown fields. Parsing routes field 1 into the list and everything else
 * into the unknown-field set.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;

namespace Telbezo.Data.Cqrs.Standards
{

	using global::Google.Protobuf;
	using global::Google.Protobuf.Collections;
	using global::Google.Protobuf.Reflection;
	using Telbezo.Data.Cqrs;

	[DebuggerDisplay("{ToString(),nq}")]
	public sealed class FindStandardTasksForKeywordQuery : IQueryMany<IdWithText>,  IQuery, IQueryWithCacheKey, IMessage<FindStandardTasksForKeywordQuery>, IMessage, IEquatable<FindStandardTasksForKeywordQuery>, IDeepCloneable<FindStandardTasksForKeywordQuery>, IBufferMessage
	{
		public const int KeywordsFieldNumber = 1;

		private static readonly MessageParser<FindStandardTasksForKeywordQuery> _parser = new MessageParser<FindStandardTasksForKeywordQuery>(() => new FindStandardTasksForKeywordQuery());
		/// <summary>
		/// Tag 10 is field 1 with wire type 2, (1 &lt;&lt; 3) | 2, which carries each keyword as a
		/// length-delimited UTF-8 string.
		/// </summary>
		private static readonly FieldCodec<string> _repeated_keywords_codec = FieldCodec.ForString(10);

		private UnknownFieldSet _unknownFields;
		private readonly RepeatedField<string> keywords_ = new RepeatedField<string>();

		public FindStandardTasksForKeywordQuery(string text)
		{
			// Null or empty text adds nothing, so an instance built from "" has an empty list and
			// equals a parameterless instance.
			if (!string.IsNullOrEmpty(text))
			{
				Keywords.Add(text);
			}
		}
		/// <summary>
		/// Keywords feed the hash, so queries built from the same text produce the same key.
		/// Comparison is ordinal and case-sensitive, so "Pump" and "pump" give different queries.
		/// </summary>
		string IQueryWithCacheKey.GetCacheKey() => $"{GetType().Name}{GetHashCode()}";

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public static MessageParser<FindStandardTasksForKeywordQuery> Parser => _parser;

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public static MessageDescriptor Descriptor => StandardsReflection.Descriptor.MessageTypes[5];

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		MessageDescriptor IMessage.Descriptor => Descriptor;

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public FindStandardTasksForKeywordQuery()
		{
		}

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public FindStandardTasksForKeywordQuery(FindStandardTasksForKeywordQuery other) : this()
		{
			// Cloning the list keeps the copy's keywords independent of the source.
			keywords_ = other.keywords_.Clone();
			_unknownFields = UnknownFieldSet.Clone(other._unknownFields);
		}

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public FindStandardTasksForKeywordQuery Clone() => new FindStandardTasksForKeywordQuery(this);

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public RepeatedField<string> Keywords => keywords_;

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public override bool Equals(object other) => Equals(other as FindStandardTasksForKeywordQuery);

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public bool Equals(FindStandardTasksForKeywordQuery other)
		{
			if (other == null)
			{
				return false;
			}
			if (ReferenceEquals(other, this))
			{
				return true;
			}
			if (!keywords_.Equals(other.keywords_))
			{
				return false;
			}
			return Equals(_unknownFields, other._unknownFields);
		}

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public override int GetHashCode()
		{
			int hash = 1;
			hash ^= keywords_.GetHashCode();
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
			// Each keyword is written as its own tag-10 entry, and an empty list writes nothing.
			keywords_.WriteTo(ref output, _repeated_keywords_codec);
			if (_unknownFields != null)
			{
				_unknownFields.WriteTo(ref output);
			}
		}

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public int CalculateSize()
		{
			int size = 0;
			// The size is the encoded length of all keyword entries plus the unknown fields, and
			// it is 0 for an empty instance.
			size += keywords_.CalculateSize(_repeated_keywords_codec);
			if (_unknownFields != null)
			{
				size += _unknownFields.CalculateSize();
			}
			return size;
		}

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public void MergeFrom(FindStandardTasksForKeywordQuery other)
		{
			if (other == null)
			{
				return;
			}
			// Appending keeps duplicates and order: merging ["b"] into ["a"] gives ["a", "b"].
			keywords_.Add(other.keywords_);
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
				// An end-group tag ends this message when it is being read as a group.
				if ((tag & 7) == 4)
				{
					return;
				}
				switch (tag)
				{
					case 10:
						// Reads one string per tag-10 entry and appends it.
						keywords_.AddEntriesFrom(ref input, _repeated_keywords_codec);
						break;
					default:
						// Unrecognised fields are kept so that a later write reproduces them.
						_unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
						break;
				}
			}
		}
	}
}
