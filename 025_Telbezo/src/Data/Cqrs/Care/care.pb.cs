/*
 * Defines the protobuf reflection data for a set of care queries and commands, and implements one
 * of those messages, GetSigningSubjectResponse, which carries a repeated list of SigningSubject
 * values. CareReflection builds a single shared file descriptor once, in its static constructor,
 * and the response message finds its own descriptor by position in that descriptor's message list.
 * Writing goes from WriteTo through the output stream back into InternalWriteTo, and reading goes
 * from MergeFrom through the input stream into InternalMergeFrom. Fields the parser does not
 * recognise are kept in an unknown-field set, so they are written out again unchanged.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
using _cc = global::System.CodeDom.Compiler;
namespace Telbezo.Data.Cqrs.Care {

  /// <summary>Holder for reflection information generated from CQRS/Care/care.proto</summary>
  public static class CareReflection {
    /// <summary>
    /// Assigned only by the static constructor, so it is set before any code can read Descriptor.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    static CareReflection() {
      // The embedded bytes are the serialized descriptor of the proto file; they are used as given
      // and not interpreted here.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChRDUVJTL0NhcmUvY2FyZS5wcm90bxIXVHJhbnNkb2suRGF0YS5DcXJzLkNh",
            "cmUaD2RhdGEvZGF0YS5wcm90bxoaY2FyZS9zaWduaW5nL3NpZ25pbmcucHJv",
            "dG8iiQEKFkdldFNpZ25pbmdTdWJqZWN0UXVlcnkSJwoLc3ViamVjdF9pZHMY",
            "ASADKAsyEi5UcmFuc2Rvay5EYXRhLlVpZBJGCgdvcHRpb25zGAIgASgLMjUu",
            "VHJhbnNkb2suRGF0YS5DYXJlLlNpZ25pbmcuU2lnbmluZ1N1YmplY3RGaWxs",
            "T3B0aW9ucyIhCh9HZXRTaWduaW5nU3ViamVjdENyYXNoVGVzdFF1ZXJ5ImEK",
            "GUdldFNpZ25pbmdTdWJqZWN0UmVzcG9uc2USRAoQc2lnbmluZ19zdWJqZWN0",
            "cxgBIAMoCzIqLlRyYW5zZG9rLkRhdGEuQ2FyZS5TaWduaW5nLlNpZ25pbmdT",
            "dWJqZWN0IkkKH0NsZWFyU2lnbmluZ1N1YmplY3RDYWNoZUNvbW1hbmQSJgoK",
            "c3ViamVjdF9pZBgBIAEoCzISLlRyYW5zZG9rLkRhdGEuVWlkIv4BCh1HZXRF",
            "bmdhZ2VtZW50c1N1YmplY3RJZHNRdWVyeRImCgRmcm9tGAEgASgLMhguVHJh",
            "bnNkb2suRGF0YS5Mb2NhbERhdGUSJAoCdG8YAiABKAsyGC5UcmFuc2Rvay5E",
            "YXRhLkxvY2FsRGF0ZRImCghncm91cF9pZBgDIAEoCzISLlRyYW5zZG9rLkRh",
            "dGEuVWlkSAASJwoJYnJhbmNoX2lkGAQgASgLMhIuVHJhbnNkb2suRGF0YS5V",
            "aWRIABIxChNvd25lZF9ieV9zdWJqZWN0X2lkGAUgASgLMhIuVHJhbnNkb2su",
            "RGF0YS5VaWRIAEILCglzb3VyY2VfaWQizwEKCEFzcEVudHJ5EgwKBGNvZGUY",
            "ASABKAkSEwoLYmV6ZWljaG51bmcYAiABKAkSDwoHZGlzcGxheRgDIAEoCRIj",
            "ChttZWRpa2F0aW9uX2RhcnJlaWNodW5nc2Zvcm0YBCABKAkSIAoYbWVkaWth",
            "dGlvbl9hcnRfYW53ZW5kdW5nGAUgASgJEhkKEWFjdGl2ZV9pbmdyZWRpZW50",
            "GAYgASgJEhwKFG1lZGlrYXRpb25fbWVuZ2VuYXJ0GAcgASgJEg8KB2luaGFi",
            "ZXIYCCABKAkiPgoIQXNwTGlzdGUSMgoHZW50cmllcxgBIAMoCzIhLlRyYW5z",
            "ZG9rLkRhdGEuQ3Fycy5DYXJlLkFzcEVudHJ5IiIKEEdldEFzcExpc3RlUXVl",
            "cnkSDgoGc2VhcmNoGAEgASgJIiAKEEdldEFzcEVudHJ5UXVlcnkSDAoEY29k",
            "ZRgBIAEoCUIaqgIXVHJhbnNkb2suRGF0YS5DcXJzLkNhcmViBnByb3RvMw=="));
      // The two dependency descriptors are passed in so that types this file refers to can be
      // resolved. Reading them runs their own static initialisation first. The order of the
      // type-info entries must match the order of messages in the descriptor, because messages
      // look themselves up by index. Only GetEngagementsSubjectIdsQuery declares a oneof, named
      // SourceId.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Telbezo.Data.DataReflection.Descriptor, global::Telbezo.Data.Care.Signing.SigningReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Care.GetSigningSubjectQuery), global::Telbezo.Data.Cqrs.Care.GetSigningSubjectQuery.Parser, new[]{ "SubjectIds", "Options" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Care.GetSigningSubjectCrashTestQuery), global::Telbezo.Data.Cqrs.Care.GetSigningSubjectCrashTestQuery.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Care.GetSigningSubjectResponse), global::Telbezo.Data.Cqrs.Care.GetSigningSubjectResponse.Parser, new[]{ "SigningSubjects" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Care.ClearSigningSubjectCacheCommand), global::Telbezo.Data.Cqrs.Care.ClearSigningSubjectCacheCommand.Parser, new[]{ "SubjectId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Care.GetEngagementsSubjectIdsQuery), global::Telbezo.Data.Cqrs.Care.GetEngagementsSubjectIdsQuery.Parser, new[]{ "From", "To", "GroupId", "BranchId", "OwnedBySubjectId" }, new[]{ "SourceId" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Care.AspEntry), global::Telbezo.Data.Cqrs.Care.AspEntry.Parser, new[]{ "Code", "Bezeichnung", "Display", "MedikationDarreichungsform", "MedikationArtAnwendung", "ActiveIngredient", "MedikationMengenart", "Inhaber" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Care.AspListe), global::Telbezo.Data.Cqrs.Care.AspListe.Parser, new[]{ "Entries" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Care.GetAspListeQuery), global::Telbezo.Data.Cqrs.Care.GetAspListeQuery.Parser, new[]{ "Search" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Cqrs.Care.GetAspEntryQuery), global::Telbezo.Data.Cqrs.Care.GetAspEntryQuery.Parser, new[]{ "Code" }, null, null, null, null)
          }));
    }
    #endregion

  }
  #region Messages

  /// <summary>
  ///
  /// GetSigningSubjectResponse
  ///
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
  public sealed class GetSigningSubjectResponse : pb::IMessage<GetSigningSubjectResponse>
      , pb::IBufferMessage
  {
    /// <summary>
    /// The factory makes an empty instance that the parser then fills through MergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<GetSigningSubjectResponse> _parser = new pb::MessageParser<GetSigningSubjectResponse>(() => new GetSigningSubjectResponse());
    /// <summary>
    /// Stays null until a parse or merge meets a field this message does not define; every use
    /// checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [_cc::GeneratedCode("protoc", null)]
    public static pb::MessageParser<GetSigningSubjectResponse> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [_cc::GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 2 matches this message's position in the type-info list: the signing-subject query
      // is 0, the crash-test query is 1, and this response is 2.
      get { return global::Telbezo.Data.Cqrs.Care.CareReflection.Descriptor.MessageTypes[2]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [_cc::GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Tag 10 is field number 1 with wire type 2, the length-delimited form, since (1 &lt;&lt; 3) |
    /// 2 = 10.
    /// </summary>
    private static readonly pb::FieldCodec<global::Telbezo.Data.Care.Signing.SigningSubject> _repeated_signingSubjects_codec
        = pb::FieldCodec.ForMessage(10, global::Telbezo.Data.Care.Signing.SigningSubject.Parser);
    /// <summary>
    /// Readonly and never null. Callers change the contents through SigningSubjects and cannot swap
    /// in another list.
    /// </summary>
    private readonly pbc::RepeatedField<global::Telbezo.Data.Care.Signing.SigningSubject> signingSubjects_ = new pbc::RepeatedField<global::Telbezo.Data.Care.Signing.SigningSubject>();

    [global::System.Diagnostics.DebuggerNonUserCode]
    [_cc::GeneratedCode("protoc", null)]
    public GetSigningSubjectResponse() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [_cc::GeneratedCode("protoc", null)]
    public GetSigningSubjectResponse(GetSigningSubjectResponse other) : this() {
      // Cloning the list keeps the copy from sharing it with the original, so adding to one does
      // not change the other.
      signingSubjects_ = other.signingSubjects_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [_cc::GeneratedCode("protoc", null)]
    public GetSigningSubjectResponse Clone() {
      return new GetSigningSubjectResponse(this);
    }

    /// <summary>Field number for the "signing_subjects" field.</summary>
    public const int SigningSubjectsFieldNumber = 1;

    [global::System.Diagnostics.DebuggerNonUserCode]
    [_cc::GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Telbezo.Data.Care.Signing.SigningSubject> SigningSubjects {
      get { return signingSubjects_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [_cc::GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as cast turns an object of any other type into null, which the typed overload treats
      // as not equal.
      return Equals(other as GetSigningSubjectResponse);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [_cc::GeneratedCode("protoc", null)]
    public bool Equals(GetSigningSubjectResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // RepeatedField equality compares the elements in order, so the same subjects in a different
      // order are not equal.
      if(!signingSubjects_.Equals(other.signingSubjects_)) return false;
      // The static Equals treats two null unknown-field sets as equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [_cc::GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in each part. Messages that are equal therefore produce the same
      // hash, because both parts are compared in Equals.
      int hash = 1;
      hash ^= signingSubjects_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [_cc::GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces a JSON rendering for debugging; the debugger display attribute uses it as well.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [_cc::GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // The stream calls back into InternalWriteTo through IBufferMessage, so the actual
      // field-writing logic lives only there.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCode]
    [_cc::GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // An empty list writes nothing. Each element is written as tag 10, then a length, then the
      // element's bytes.
      signingSubjects_.WriteTo(ref output, _repeated_signingSubjects_codec);
      if (_unknownFields != null) {
        // Unknown fields are written after the known ones, which preserves data from fields this
        // message does not define.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [_cc::GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      // The codec counts the tag and length prefix for each element, so an empty list adds 0.
      size += signingSubjects_.CalculateSize(_repeated_signingSubjects_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [_cc::GeneratedCode("protoc", null)]
    public void MergeFrom(GetSigningSubjectResponse other) {
      // A null source is ignored and leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Merging appends and does not replace. For example, [A] merged with [B, C] becomes [A, B,
      // C].
      signingSubjects_.Add(other.signingSubjects_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [_cc::GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // The stream calls back into InternalMergeFrom, which holds the parsing loop.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCode]
    [_cc::GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 marks the end of a group. Returning here stops parsing when this message is
        // nested inside a group.
        if ((tag & 7) == 4) {
          // Abort on any end group tag.
          return;
        }
        switch(tag) {
          default:
            // Any other tag, including field 1 sent with an unexpected wire type, is kept as an
            // unknown field rather than dropped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // Entries are appended, so several occurrences of field 1 in the input add up in the
            // list.
            signingSubjects_.AddEntriesFrom(ref input, _repeated_signingSubjects_codec);
            break;
          }
        }
      }
    }

  }
}

#endregion
