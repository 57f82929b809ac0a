/*
 * Wraps one PDF report query in a protobuf message so it can be serialized and sent as a single
 * type. A query can be any of ten concrete query messages, or any other message packed into an
 * Any. Create picks the slot by the query's runtime type, and GetPdfQuery reads it back; the Any
 * slot is unpacked through a TypeRegistry. The oneof state lives in the two fields query_ and
 * queryCase_, and every property setter updates both together. Serialization, size, equality,
 * hashing, cloning and merging all branch on queryCase_, so at most one member is ever written,
 * compared or copied. Fields with unrecognised tags are kept in _unknownFields and written back
 * out.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;
using pbwkt = global::Google.Protobuf.WellKnownTypes;
namespace Telbezo.Data.Cqrs.PdfReport {

  #region Messages
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class ReportPrepareQuery : IQuery<ReportQueryResult>, IQuery, pb::IMessage<ReportPrepareQuery>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory hands each parse a new, empty instance, so parsed messages never
    /// share state.
    /// </summary>
    private static readonly pb::MessageParser<ReportPrepareQuery> _parser = new pb::MessageParser<ReportPrepareQuery>(() => new ReportPrepareQuery());
    /// <summary>
    /// Holds wire data whose tags this type does not recognise, so that a parse followed by a write
    /// keeps it; it stays null until such a field is read or merged in.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>
    /// Builds a wrapper from any IPdfQuery without throwing: a null query or a type that is neither
    /// a listed query nor a protobuf message falls to the default branch. That branch logs an error
    /// and returns an empty instance whose QueryCase is None, so GetPdfQuery on it yields null. A
    /// null query never matches a type pattern, which is why the log call uses query?.GetType().
    /// </summary>
    public static ReportPrepareQuery Create(IPdfQuery query)
    {
        var instance = new ReportPrepareQuery();
        switch (query)
        {
            // The concrete query types are protobuf messages themselves, so they must be matched
            // before the general pb::IMessage case below; otherwise they would all be packed into
            // Any.
            case ClientDataPdfQuery q: instance.ClientDataPdfQuery = q; break;
            case ClientDossierQuery q: instance.ClientDossierQuery = q; break;
            case ClientListPdfQuery q: instance.ClientListPdfQuery = q; break;
            case ContributionsPdfQuery q: instance.ContributionsPdfQuery = q; break;
            case DataEntryPdfReportQuery q: instance.DataEntryPdfReportQuery = q; break;
            case EngagementsPdfQuery q: instance.EngagementsPdfQuery = q; break;
            case HausarztlistePdfQuery q: instance.HausarztlistePdfQuery = q; break;
            case LvPdfReportQuery q: instance.LvPdfReportQuery = q; break;
            case RNotesPdfQuery q: instance.RNotesPdfQuery = q; break;
            case SubjectTokensPdfQuery q: instance.SubjectTokensPdfQuery = q; break;
            // Any.Pack stores the message's type URL and its serialized bytes. GetPdfQuery can
            // turn it back into an object only when the registry passed there contains that
            // message type.
            case pb::IMessage q: instance.Any = pbwkt::Any.Pack(q); break;
            default: Serilog.Log.Error("ReportPrepareQuery.Create not implemented {type}", query?.GetType().Name); break;

        }
        return instance;
    }

    /// <summary>
    /// Reverses Create by returning whichever member the oneof currently holds. For the Any case,
    /// Unpack looks up the packed type URL in the given registry, and the as-cast yields null when
    /// the result is not an IPdfQuery. An empty wrapper (None) also returns null, so callers must
    /// handle null in all three situations.
    /// </summary>
    public IPdfQuery GetPdfQuery(pb::Reflection.TypeRegistry registry) => QueryCase switch
    {
        QueryOneofCase.ClientDataPdfQuery => this.ClientDataPdfQuery,
        QueryOneofCase.ClientDossierQuery => this.ClientDossierQuery,
        QueryOneofCase.ClientListPdfQuery=>this.ClientListPdfQuery,
        QueryOneofCase.ContributionsPdfQuery => this.ContributionsPdfQuery,
        QueryOneofCase.DataEntryPdfReportQuery => this.DataEntryPdfReportQuery,
        QueryOneofCase.EngagementsPdfQuery => this.EngagementsPdfQuery,
        QueryOneofCase.HausarztlistePdfQuery => this.HausarztlistePdfQuery,
        QueryOneofCase.LvPdfReportQuery => this.LvPdfReportQuery,
        QueryOneofCase.RNotesPdfQuery => this.RNotesPdfQuery,
        QueryOneofCase.SubjectTokensPdfQuery => this.SubjectTokensPdfQuery,
        QueryOneofCase.Any => Any.Unpack(registry) as IPdfQuery,
        _ => null
    };

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<ReportPrepareQuery> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Selects this message's descriptor by its position in the generated file's message list, so
      // it depends on the declaration order in the proto file.
      get { return PdfreportReflection.Descriptor.MessageTypes[17]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ReportPrepareQuery() {
    }

    /// <summary>
    /// Deep copy: only the active oneof member is cloned, and every other member stays null in the
    /// copy. Unknown fields are cloned as well, so the copy shares no mutable state with the
    /// source.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ReportPrepareQuery(ReportPrepareQuery other) : this() {
      // A source with QueryCase None matches no case and leaves the copy empty.
      switch (other.QueryCase) {
        case QueryOneofCase.ClientListPdfQuery:
          ClientListPdfQuery = other.ClientListPdfQuery.Clone();
          break;
        case QueryOneofCase.HausarztlistePdfQuery:
          HausarztlistePdfQuery = other.HausarztlistePdfQuery.Clone();
          break;
        case QueryOneofCase.RNotesPdfQuery:
          RNotesPdfQuery = other.RNotesPdfQuery.Clone();
          break;
        case QueryOneofCase.ClientDataPdfQuery:
          ClientDataPdfQuery = other.ClientDataPdfQuery.Clone();
          break;
        case QueryOneofCase.ClientDossierQuery:
          ClientDossierQuery = other.ClientDossierQuery.Clone();
          break;
        case QueryOneofCase.SubjectTokensPdfQuery:
          SubjectTokensPdfQuery = other.SubjectTokensPdfQuery.Clone();
          break;
        case QueryOneofCase.EngagementsPdfQuery:
          EngagementsPdfQuery = other.EngagementsPdfQuery.Clone();
          break;
        case QueryOneofCase.ContributionsPdfQuery:
          ContributionsPdfQuery = other.ContributionsPdfQuery.Clone();
          break;
        case QueryOneofCase.LvPdfReportQuery:
          LvPdfReportQuery = other.LvPdfReportQuery.Clone();
          break;
        case QueryOneofCase.DataEntryPdfReportQuery:
          DataEntryPdfReportQuery = other.DataEntryPdfReportQuery.Clone();
          break;
        case QueryOneofCase.Any:
          Any = other.Any.Clone();
          break;
      }

      // Cloning a null unknown-field set yields null, keeping the copy as lazy as the source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ReportPrepareQuery Clone() {
      // Clone goes through the copy constructor, so it has the same deep-copy behaviour described
      // there.
      return new ReportPrepareQuery(this);
    }

    /// <summary>
    /// Each field number equals the matching QueryOneofCase value and is the number encoded in the
    /// wire tag used by InternalWriteTo and InternalMergeFrom.
    /// </summary>
    public const int ClientListPdfQueryFieldNumber = 1;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ClientListPdfQuery ClientListPdfQuery {
      // Returns null unless this is the active member, so reading an inactive member never fails
      // on the cast from query_.
      get { return queryCase_ == QueryOneofCase.ClientListPdfQuery ? (ClientListPdfQuery) query_ : null; }
      set {
        // Assigning any member replaces whatever member was active before. Assigning null clears
        // the oneof to None even if a different member was active; for example, setting
        // RNotesPdfQuery and then ClientListPdfQuery = null leaves no query at all.
        query_ = value;
        queryCase_ = value == null ? QueryOneofCase.None : QueryOneofCase.ClientListPdfQuery;
      }
    }

    public const int HausarztlistePdfQueryFieldNumber = 2;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public HausarztlistePdfQuery HausarztlistePdfQuery {
      get { return queryCase_ == QueryOneofCase.HausarztlistePdfQuery ? (HausarztlistePdfQuery) query_ : null; }
      set {
        query_ = value;
        queryCase_ = value == null ? QueryOneofCase.None : QueryOneofCase.HausarztlistePdfQuery;
      }
    }

    public const int RNotesPdfQueryFieldNumber = 3;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public RNotesPdfQuery RNotesPdfQuery {
      get { return queryCase_ == QueryOneofCase.RNotesPdfQuery ? (RNotesPdfQuery) query_ : null; }
      set {
        query_ = value;
        queryCase_ = value == null ? QueryOneofCase.None : QueryOneofCase.RNotesPdfQuery;
      }
    }

    public const int ClientDataPdfQueryFieldNumber = 4;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ClientDataPdfQuery ClientDataPdfQuery {
      get { return queryCase_ == QueryOneofCase.ClientDataPdfQuery ? (ClientDataPdfQuery) query_ : null; }
      set {
        query_ = value;
        queryCase_ = value == null ? QueryOneofCase.None : QueryOneofCase.ClientDataPdfQuery;
      }
    }

    public const int ClientDossierQueryFieldNumber = 5;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ClientDossierQuery ClientDossierQuery {
      get { return queryCase_ == QueryOneofCase.ClientDossierQuery ? (ClientDossierQuery) query_ : null; }
      set {
        query_ = value;
        queryCase_ = value == null ? QueryOneofCase.None : QueryOneofCase.ClientDossierQuery;
      }
    }

    public const int SubjectTokensPdfQueryFieldNumber = 6;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SubjectTokensPdfQuery SubjectTokensPdfQuery {
      get { return queryCase_ == QueryOneofCase.SubjectTokensPdfQuery ? (SubjectTokensPdfQuery) query_ : null; }
      set {
        query_ = value;
        queryCase_ = value == null ? QueryOneofCase.None : QueryOneofCase.SubjectTokensPdfQuery;
      }
    }

    public const int EngagementsPdfQueryFieldNumber = 7;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public EngagementsPdfQuery EngagementsPdfQuery {
      get { return queryCase_ == QueryOneofCase.EngagementsPdfQuery ? (EngagementsPdfQuery) query_ : null; }
      set {
        query_ = value;
        queryCase_ = value == null ? QueryOneofCase.None : QueryOneofCase.EngagementsPdfQuery;
      }
    }

    public const int ContributionsPdfQueryFieldNumber = 8;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ContributionsPdfQuery ContributionsPdfQuery {
      get { return queryCase_ == QueryOneofCase.ContributionsPdfQuery ? (ContributionsPdfQuery) query_ : null; }
      set {
        query_ = value;
        queryCase_ = value == null ? QueryOneofCase.None : QueryOneofCase.ContributionsPdfQuery;
      }
    }

    public const int LvPdfReportQueryFieldNumber = 9;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public LvPdfReportQuery LvPdfReportQuery {
      get { return queryCase_ == QueryOneofCase.LvPdfReportQuery ? (LvPdfReportQuery) query_ : null; }
      set {
        query_ = value;
        queryCase_ = value == null ? QueryOneofCase.None : QueryOneofCase.LvPdfReportQuery;
      }
    }

    public const int DataEntryPdfReportQueryFieldNumber = 10;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DataEntryPdfReportQuery DataEntryPdfReportQuery {
      get { return queryCase_ == QueryOneofCase.DataEntryPdfReportQuery ? (DataEntryPdfReportQuery) query_ : null; }
      set {
        query_ = value;
        queryCase_ = value == null ? QueryOneofCase.None : QueryOneofCase.DataEntryPdfReportQuery;
      }
    }

    public const int AnyFieldNumber = 11;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbwkt::Any Any {
      // Same contract as the other members: null unless the Any case is active, and setting null
      // clears the oneof.
      get { return queryCase_ == QueryOneofCase.Any ? (pbwkt::Any) query_ : null; }
      set {
        query_ = value;
        queryCase_ = value == null ? QueryOneofCase.None : QueryOneofCase.Any;
      }
    }

    /// <summary>
    /// The single active member, stored untyped. Its real type is given only by queryCase_, so the
    /// two fields must always be changed together, as the setters and ClearQuery do.
    /// </summary>
    private object query_;
    /// <summary>
    /// The enum values match the proto field numbers, and None (0) means no member is set.
    /// GetHashCode folds these numbers into the hash.
    /// </summary>
    public enum QueryOneofCase {
      None = 0,
      ClientListPdfQuery = 1,
      HausarztlistePdfQuery = 2,
      RNotesPdfQuery = 3,
      ClientDataPdfQuery = 4,
      ClientDossierQuery = 5,
      SubjectTokensPdfQuery = 6,
      EngagementsPdfQuery = 7,
      ContributionsPdfQuery = 8,
      LvPdfReportQuery = 9,
      DataEntryPdfReportQuery = 10,
      Any = 11,
    }
    private QueryOneofCase queryCase_ = QueryOneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public QueryOneofCase QueryCase {
      get { return queryCase_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearQuery() {
      queryCase_ = QueryOneofCase.None;
      query_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // Any object that is not a ReportPrepareQuery, including null, becomes null here and
      // compares unequal.
      return Equals(other as ReportPrepareQuery);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(ReportPrepareQuery other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Inactive members read as null on both sides, and object.Equals(null, null) is true. So
      // these checks come down to comparing the one active member by value, through that message's
      // own Equals.
      if (!object.Equals(ClientListPdfQuery, other.ClientListPdfQuery)) return false;
      if (!object.Equals(HausarztlistePdfQuery, other.HausarztlistePdfQuery)) return false;
      if (!object.Equals(RNotesPdfQuery, other.RNotesPdfQuery)) return false;
      if (!object.Equals(ClientDataPdfQuery, other.ClientDataPdfQuery)) return false;
      if (!object.Equals(ClientDossierQuery, other.ClientDossierQuery)) return false;
      if (!object.Equals(SubjectTokensPdfQuery, other.SubjectTokensPdfQuery)) return false;
      if (!object.Equals(EngagementsPdfQuery, other.EngagementsPdfQuery)) return false;
      if (!object.Equals(ContributionsPdfQuery, other.ContributionsPdfQuery)) return false;
      if (!object.Equals(LvPdfReportQuery, other.LvPdfReportQuery)) return false;
      if (!object.Equals(DataEntryPdfReportQuery, other.DataEntryPdfReportQuery)) return false;
      if (!object.Equals(Any, other.Any)) return false;
      // Also requires the same active case.
      if (QueryCase != other.QueryCase) return false;
      // Unknown fields take part in equality, so two messages that differ only in unrecognised
      // wire data are unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in only the active member's hash, then the case number. For example,
      // an RNotesPdfQuery wrapper ends as 1 ^ member hash ^ 3, which keeps equal messages at equal
      // hashes as Equals requires.
      int hash = 1;
      if (queryCase_ == QueryOneofCase.ClientListPdfQuery) hash ^= ClientListPdfQuery.GetHashCode();
      if (queryCase_ == QueryOneofCase.HausarztlistePdfQuery) hash ^= HausarztlistePdfQuery.GetHashCode();
      if (queryCase_ == QueryOneofCase.RNotesPdfQuery) hash ^= RNotesPdfQuery.GetHashCode();
      if (queryCase_ == QueryOneofCase.ClientDataPdfQuery) hash ^= ClientDataPdfQuery.GetHashCode();
      if (queryCase_ == QueryOneofCase.ClientDossierQuery) hash ^= ClientDossierQuery.GetHashCode();
      if (queryCase_ == QueryOneofCase.SubjectTokensPdfQuery) hash ^= SubjectTokensPdfQuery.GetHashCode();
      if (queryCase_ == QueryOneofCase.EngagementsPdfQuery) hash ^= EngagementsPdfQuery.GetHashCode();
      if (queryCase_ == QueryOneofCase.ContributionsPdfQuery) hash ^= ContributionsPdfQuery.GetHashCode();
      if (queryCase_ == QueryOneofCase.LvPdfReportQuery) hash ^= LvPdfReportQuery.GetHashCode();
      if (queryCase_ == QueryOneofCase.DataEntryPdfReportQuery) hash ^= DataEntryPdfReportQuery.GetHashCode();
      if (queryCase_ == QueryOneofCase.Any) hash ^= Any.GetHashCode();
      hash ^= (int) queryCase_;
      // A null unknown-field set adds nothing, matching a message that never saw unknown data.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as diagnostic JSON; the DebuggerDisplay attribute on the class shows
      // this text in the debugger.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands off to the buffer-based writer, which calls InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each tag is the field number shifted left by three, ORed with wire type 2 for
      // length-delimited data. Field 1 gives 8 | 2 = 10, and field 11 gives 88 | 2 = 90. Because
      // queryCase_ holds one value, at most one of these blocks runs.
      if (queryCase_ == QueryOneofCase.ClientListPdfQuery) {
        output.WriteRawTag(10);
        output.WriteMessage(ClientListPdfQuery);
      }
      if (queryCase_ == QueryOneofCase.HausarztlistePdfQuery) {
        output.WriteRawTag(18);
        output.WriteMessage(HausarztlistePdfQuery);
      }
      if (queryCase_ == QueryOneofCase.RNotesPdfQuery) {
        output.WriteRawTag(26);
        output.WriteMessage(RNotesPdfQuery);
      }
      if (queryCase_ == QueryOneofCase.ClientDataPdfQuery) {
        output.WriteRawTag(34);
        output.WriteMessage(ClientDataPdfQuery);
      }
      if (queryCase_ == QueryOneofCase.ClientDossierQuery) {
        output.WriteRawTag(42);
        output.WriteMessage(ClientDossierQuery);
      }
      if (queryCase_ == QueryOneofCase.SubjectTokensPdfQuery) {
        output.WriteRawTag(50);
        output.WriteMessage(SubjectTokensPdfQuery);
      }
      if (queryCase_ == QueryOneofCase.EngagementsPdfQuery) {
        output.WriteRawTag(58);
        output.WriteMessage(EngagementsPdfQuery);
      }
      if (queryCase_ == QueryOneofCase.ContributionsPdfQuery) {
        output.WriteRawTag(66);
        output.WriteMessage(ContributionsPdfQuery);
      }
      if (queryCase_ == QueryOneofCase.LvPdfReportQuery) {
        output.WriteRawTag(74);
        output.WriteMessage(LvPdfReportQuery);
      }
      if (queryCase_ == QueryOneofCase.DataEntryPdfReportQuery) {
        output.WriteRawTag(82);
        output.WriteMessage(DataEntryPdfReportQuery);
      }
      if (queryCase_ == QueryOneofCase.Any) {
        output.WriteRawTag(90);
        output.WriteMessage(Any);
      }
      // Unknown fields are written after the known member, so data that was read but not
      // understood is passed on unchanged.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must agree byte for byte with InternalWriteTo, because callers use it to size buffers and
      // length prefixes.
      int size = 0;
      if (queryCase_ == QueryOneofCase.ClientListPdfQuery) {
        // One byte for the tag, since every tag here (10 to 90) is below 128 and fits in a single
        // varint byte. ComputeMessageSize adds the length prefix to the nested message's body.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ClientListPdfQuery);
      }
      if (queryCase_ == QueryOneofCase.HausarztlistePdfQuery) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(HausarztlistePdfQuery);
      }
      if (queryCase_ == QueryOneofCase.RNotesPdfQuery) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(RNotesPdfQuery);
      }
      if (queryCase_ == QueryOneofCase.ClientDataPdfQuery) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ClientDataPdfQuery);
      }
      if (queryCase_ == QueryOneofCase.ClientDossierQuery) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ClientDossierQuery);
      }
      if (queryCase_ == QueryOneofCase.SubjectTokensPdfQuery) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SubjectTokensPdfQuery);
      }
      if (queryCase_ == QueryOneofCase.EngagementsPdfQuery) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(EngagementsPdfQuery);
      }
      if (queryCase_ == QueryOneofCase.ContributionsPdfQuery) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ContributionsPdfQuery);
      }
      if (queryCase_ == QueryOneofCase.LvPdfReportQuery) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(LvPdfReportQuery);
      }
      if (queryCase_ == QueryOneofCase.DataEntryPdfReportQuery) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DataEntryPdfReportQuery);
      }
      if (queryCase_ == QueryOneofCase.Any) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Any);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(ReportPrepareQuery other) {
      if (other == null) {
        return;
      }
      switch (other.QueryCase) {
        case QueryOneofCase.ClientListPdfQuery:
          // The getter returns null both when nothing is set and when a different member is
          // active. In either case a new empty message replaces the current member, so merging a
          // different case overwrites what this message held. Merging into a fresh instance also
          // keeps this message from sharing the other message's object.
          if (ClientListPdfQuery == null) {
            ClientListPdfQuery = new ClientListPdfQuery();
          }
          ClientListPdfQuery.MergeFrom(other.ClientListPdfQuery);
          break;
        case QueryOneofCase.HausarztlistePdfQuery:
          if (HausarztlistePdfQuery == null) {
            HausarztlistePdfQuery = new HausarztlistePdfQuery();
          }
          HausarztlistePdfQuery.MergeFrom(other.HausarztlistePdfQuery);
          break;
        case QueryOneofCase.RNotesPdfQuery:
          if (RNotesPdfQuery == null) {
            RNotesPdfQuery = new RNotesPdfQuery();
          }
          RNotesPdfQuery.MergeFrom(other.RNotesPdfQuery);
          break;
        case QueryOneofCase.ClientDataPdfQuery:
          if (ClientDataPdfQuery == null) {
            ClientDataPdfQuery = new ClientDataPdfQuery();
          }
          ClientDataPdfQuery.MergeFrom(other.ClientDataPdfQuery);
          break;
        case QueryOneofCase.ClientDossierQuery:
          if (ClientDossierQuery == null) {
            ClientDossierQuery = new ClientDossierQuery();
          }
          ClientDossierQuery.MergeFrom(other.ClientDossierQuery);
          break;
        case QueryOneofCase.SubjectTokensPdfQuery:
          if (SubjectTokensPdfQuery == null) {
            SubjectTokensPdfQuery = new SubjectTokensPdfQuery();
          }
          SubjectTokensPdfQuery.MergeFrom(other.SubjectTokensPdfQuery);
          break;
        case QueryOneofCase.EngagementsPdfQuery:
          if (EngagementsPdfQuery == null) {
            EngagementsPdfQuery = new EngagementsPdfQuery();
          }
          EngagementsPdfQuery.MergeFrom(other.EngagementsPdfQuery);
          break;
        case QueryOneofCase.ContributionsPdfQuery:
          if (ContributionsPdfQuery == null) {
            ContributionsPdfQuery = new ContributionsPdfQuery();
          }
          ContributionsPdfQuery.MergeFrom(other.ContributionsPdfQuery);
          break;
        case QueryOneofCase.LvPdfReportQuery:
          if (LvPdfReportQuery == null) {
            LvPdfReportQuery = new LvPdfReportQuery();
          }
          LvPdfReportQuery.MergeFrom(other.LvPdfReportQuery);
          break;
        case QueryOneofCase.DataEntryPdfReportQuery:
          if (DataEntryPdfReportQuery == null) {
            DataEntryPdfReportQuery = new DataEntryPdfReportQuery();
          }
          DataEntryPdfReportQuery.MergeFrom(other.DataEntryPdfReportQuery);
          break;
        case QueryOneofCase.Any:
          if (Any == null) {
            Any = new pbwkt::Any();
          }
          Any.MergeFrom(other.Any);
          break;
      }

      // Combines both unknown-field sets; the result stays null only when both are null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Hands off to the buffer-based reader, which calls InternalMergeFrom below; it merges into
      // the current contents instead of resetting them first.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop for a top-level message.
      while ((tag = input.ReadTag()) != 0) {
        // Wire type 4 marks an end-group tag; returning here stops at the end of a group when this
        // message is read as one.
        if ((tag & 7) == 4) {
          return;
        }
        switch(tag) {
          default:
            // Any tag not listed below is kept as an unknown field, and this includes a known
            // field number sent with the wrong wire type. For example, field 1 as a varint has tag
            // 8, which is not 10, so it is stored here and not read as ClientListPdfQuery.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // When the same member appears more than once on the wire, its earlier contents are
            // copied into the new builder first so that later data merges into them. If a
            // different member was active, that member is dropped when the setter runs.
            ClientListPdfQuery subBuilder = new ClientListPdfQuery();
            if (queryCase_ == QueryOneofCase.ClientListPdfQuery) {
              subBuilder.MergeFrom(ClientListPdfQuery);
            }
            // The builder is read completely before it is assigned, so the oneof changes only
            // after the nested message has been parsed.
            input.ReadMessage(subBuilder);
            ClientListPdfQuery = subBuilder;
            break;
          }
          case 18: {
            HausarztlistePdfQuery subBuilder = new HausarztlistePdfQuery();
            if (queryCase_ == QueryOneofCase.HausarztlistePdfQuery) {
              subBuilder.MergeFrom(HausarztlistePdfQuery);
            }
            input.ReadMessage(subBuilder);
            HausarztlistePdfQuery = subBuilder;
            break;
          }
          case 26: {
            RNotesPdfQuery subBuilder = new RNotesPdfQuery();
            if (queryCase_ == QueryOneofCase.RNotesPdfQuery) {
              subBuilder.MergeFrom(RNotesPdfQuery);
            }
            input.ReadMessage(subBuilder);
            RNotesPdfQuery = subBuilder;
            break;
          }
          case 34: {
            ClientDataPdfQuery subBuilder = new ClientDataPdfQuery();
            if (queryCase_ == QueryOneofCase.ClientDataPdfQuery) {
              subBuilder.MergeFrom(ClientDataPdfQuery);
            }
            input.ReadMessage(subBuilder);
            ClientDataPdfQuery = subBuilder;
            break;
          }
          case 42: {
            ClientDossierQuery subBuilder = new ClientDossierQuery();
            if (queryCase_ == QueryOneofCase.ClientDossierQuery) {
              subBuilder.MergeFrom(ClientDossierQuery);
            }
            input.ReadMessage(subBuilder);
            ClientDossierQuery = subBuilder;
            break;
          }
          case 50: {
            SubjectTokensPdfQuery subBuilder = new SubjectTokensPdfQuery();
            if (queryCase_ == QueryOneofCase.SubjectTokensPdfQuery) {
              subBuilder.MergeFrom(SubjectTokensPdfQuery);
            }
            input.ReadMessage(subBuilder);
            SubjectTokensPdfQuery = subBuilder;
            break;
          }
          case 58: {
            EngagementsPdfQuery subBuilder = new EngagementsPdfQuery();
            if (queryCase_ == QueryOneofCase.EngagementsPdfQuery) {
              subBuilder.MergeFrom(EngagementsPdfQuery);
            }
            input.ReadMessage(subBuilder);
            EngagementsPdfQuery = subBuilder;
            break;
          }
          case 66: {
            ContributionsPdfQuery subBuilder = new ContributionsPdfQuery();
            if (queryCase_ == QueryOneofCase.ContributionsPdfQuery) {
              subBuilder.MergeFrom(ContributionsPdfQuery);
            }
            input.ReadMessage(subBuilder);
            ContributionsPdfQuery = subBuilder;
            break;
          }
          case 74: {
            LvPdfReportQuery subBuilder = new LvPdfReportQuery();
            if (queryCase_ == QueryOneofCase.LvPdfReportQuery) {
              subBuilder.MergeFrom(LvPdfReportQuery);
            }
            input.ReadMessage(subBuilder);
            LvPdfReportQuery = subBuilder;
            break;
          }
          case 82: {
            DataEntryPdfReportQuery subBuilder = new DataEntryPdfReportQuery();
            if (queryCase_ == QueryOneofCase.DataEntryPdfReportQuery) {
              subBuilder.MergeFrom(DataEntryPdfReportQuery);
            }
            input.ReadMessage(subBuilder);
            DataEntryPdfReportQuery = subBuilder;
            break;
          }
          // The Any member gets the same treatment: the type URL and bytes are only stored here,
          // and nothing is unpacked until GetPdfQuery is called with a registry.
          case 90: {
            pbwkt::Any subBuilder = new pbwkt::Any();
            if (queryCase_ == QueryOneofCase.Any) {
              subBuilder.MergeFrom(Any);
            }
            input.ReadMessage(subBuilder);
            Any = subBuilder;
            break;
          }
        }
      }
    }

  }
  #endregion

}

#endregion Designer generated code
