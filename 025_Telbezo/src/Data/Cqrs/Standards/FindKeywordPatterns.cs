/*
 * A Protocol Buffers message with no declared fields, used as a query for a collection of
 * IdWithText results. Anything read from the wire lands in the unknown-field set, so parsing,
 * merging, equality, hashing, size and writing depend only on that set. Two instances with no
 * unknown data are equal and produce the same cache key.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;


namespace Telbezo.Data.Cqrs.Standards
{

	using global::Google.Protobuf;
	using global::Google.Protobuf.Reflection;
	using Telbezo.Data.Cqrs;

	[DebuggerDisplay("{ToString(),nq}")]
	public sealed class FindKeywordPatterns : IQueryMany<IdWithText>,  IQuery, IQueryWithCacheKey, IMessage<FindKeywordPatterns>, IMessage, IEquatable<FindKeywordPatterns>, IDeepCloneable<FindKeywordPatterns>, IBufferMessage
	{
		/// <summary>
		/// A single shared parser whose factory builds an empty instance.
		/// </summary>
		private static readonly MessageParser<FindKeywordPatterns> _parser = new MessageParser<FindKeywordPatterns>(() => new FindKeywordPatterns());

		private UnknownFieldSet _unknownFields;

		/// <summary>
		/// The key is the type name followed by the content hash. For example, an instance with no
		/// unknown fields hashes to 1, giving "FindKeywordPatterns1".
		/// </summary>
		string IQueryWithCacheKey.GetCacheKey() => $"{GetType().Name}{GetHashCode()}";

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public static MessageParser<FindKeywordPatterns> Parser => _parser;

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public static MessageDescriptor Descriptor => StandardsReflection.Descriptor.MessageTypes[4];

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		MessageDescriptor IMessage.Descriptor => Descriptor;

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public FindKeywordPatterns()
		{
		}

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public FindKeywordPatterns(FindKeywordPatterns other) : this()
		{
			// Gives the copy its own unknown-field set, so later merges into one instance leave
			// the other unchanged.
			_unknownFields = UnknownFieldSet.Clone(other._unknownFields);
		}

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public FindKeywordPatterns Clone() => new FindKeywordPatterns(this);

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public override bool Equals(object other) => Equals(other as FindKeywordPatterns);

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public bool Equals(FindKeywordPatterns other)
		{
			if (other == null)
			{
				return false;
			}
			if (ReferenceEquals(other, this))
			{
				return true;
			}
			// Static object.Equals treats two null sets as equal, so instances that never read
			// unknown data compare equal.
			return Equals(_unknownFields, other._unknownFields);
		}

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public override int GetHashCode()
		{
			// Starts at 1 and XORs in the unknown-field hash only when a set exists, so empty
			// instances always hash to 1.
			int hash = 1;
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
			if (_unknownFields != null)
			{
				_unknownFields.WriteTo(ref output);
			}
		}

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public int CalculateSize()
		{
			int size = 0;
			if (_unknownFields != null)
			{
				size += _unknownFields.CalculateSize();
			}
			return size;
		}

		[DebuggerNonUserCode, GeneratedCode("protoc", null)]
		public void MergeFrom(FindKeywordPatterns other)
		{
			if (other == null)
			{
				return;
			}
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
			// ReadTag returns 0 at the end of input, which ends the loop.
			while ((tag = input.ReadTag()) != 0)
			{
				// Wire type 4 marks an end-group tag. Returning here lets this message be read as
				// a group inside an enclosing message.
				if ((tag & 7) == 4)
				{
					return;
				}
				// With no declared fields, every field read is stored as unknown, so writing the
				// message again reproduces it.
				_unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
			}
		}
	}
}
