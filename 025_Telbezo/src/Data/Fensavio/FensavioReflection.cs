/*
 * Builds the protobuf reflection descriptor for the Fensavio message and enum types and makes it
 * available through a static property. The static constructor joins the embedded base64 text,
 * decodes it into serialized descriptor bytes, and passes them to
 * FileDescriptor.FromGeneratedCode. Along with the bytes it passes the descriptors this file
 * depends on and a table tying each enum and message to its CLR type, parser and property names.
 * The CLR runs the static constructor once, before the first access to Descriptor, so readers
 * never see the field unset.
 */
#pragma warning disable CS0414, CS0649, CS1591, CS1573, CS0105, CS0162
#region Designer generated code

using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;
namespace Telbezo.Data.Fensavio {

  /// <summary>Holder for reflection information generated from the Fensavio proto file</summary>
  public static class FensavioReflection {
    #region Descriptor
    /// <summary>File descriptor for the Fensavio proto file</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the field without locking or checking for null. The static constructor has already
      // run by the time this getter executes, so the value is the finished descriptor. If that
      // constructor threw, each access here raises TypeInitializationException instead.
      get { return descriptor; }
    }
    /// <summary>
    /// The static constructor is the only place that assigns this field. Nothing else writes it, so
    /// it holds one shared descriptor for the life of the process.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The CLR runs this once per application domain and makes other threads wait until it
    /// finishes, so no explicit locking is needed. The order matters: the bytes must be decoded
    /// before FromGeneratedCode can parse them.
    /// </summary>
    static FensavioReflection() {
      // string.Concat joins the chunks in the order written, with no separators, so the pieces
      // must stay in sequence and unchanged. Convert.FromBase64String throws FormatException on
      // malformed text. Any exception here leaves the whole class unusable, because the static
      // constructor fails.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChdDb25uZXhpYS9jb25uZXhpYS5wcm90bxIWVHJhbnNkb2suRGF0YS5Db25u",
            "ZXhpYRoPZGF0YS9kYXRhLnByb3RvGh9nb29nbGUvcHJvdG9idWYvdGltZXN0",
            "YW1wLnByb3RvInAKF0Nvbm5leGlhU3RhbW1kYXRlbkVudHJ5EiYKBGRhdGUY",
            "ASABKAsyGC5UcmFuc2Rvay5EYXRhLkxvY2FsRGF0ZRIQCghmaWVsZF9pZBgC",
            "IAEoCRINCgV2YWx1ZRgDIAEoCRIMCgRub3RlGAQgASgJIuoGChJDb25uZXhp",
            "YVN0YW1tZGF0ZW4SHgoCaWQYASABKAsyEi5UcmFuc2Rvay5EYXRhLlVpZBIm",
            "CgpzdWJqZWN0X2lkGAIgASgLMhIuVHJhbnNkb2suRGF0YS5VaWQSHAoUdmVy",
            "c2ljaGVydW5nc19udW1tZXIYBCABKAkSFAoMdmVyc2ljaGVydW5nGAUgASgJ",
            "Ei4KDGdlYnVydHNkYXR1bRgGIAEoCzIYLlRyYW5zZG9rLkRhdGEuTG9jYWxE",
            "YXRlEhsKE3N0YWF0c2J1ZXJnZXJzY2hhZnQYByABKAkSQwoPY2FyZV9hbGxv",
            "d2FuY2VzGAsgAygLMiouVHJhbnNkb2suRGF0YS5Db25uZXhpYS5DYXJlQWxs",
            "b3dhbmNlRW50cnkSQgoObWtrcF9kaWFnbm9zZXMYDCADKA4yKi5UcmFuc2Rv",
            "ay5EYXRhLkNvbm5leGlhLk1ra3BEaWFnbm9zaXNHcm91cBI7Cg1ta2twX3Jl",
            "ZmVycmVyGA0gASgOMiQuVHJhbnNkb2suRGF0YS5Db25uZXhpYS5Na2twUmVm",
            "ZXJyZXISFgoOb3RoZXJfcmVmZXJyZXIYDiABKAkSFwoPaG9zcGl0YWxfZG9j",
            "dG9yGA8gASgJEhQKDGxvY2FsX2RvY3RvchgQIAEoCRJACg1hZ3BfZGlhZ25v",
            "c2VzGBEgAygOMikuVHJhbnNkb2suRGF0YS5Db25uZXhpYS5BZ3BEaWFnbm9z",
            "aXNHcm91cBI5CgxhZ3BfcmVmZXJyZXIYEiABKA4yIy5UcmFuc2Rvay5EYXRh",
            "LkNvbm5leGlhLkFncFJlZmVycmVyEk4KGHZvZGFtZXBfcHJldmlvdXNfZW50",
            "cmllcxgTIAMoCzIsLlRyYW5zZG9rLkRhdGEuQ29ubmV4aWEuVm9kYW1lcFBy",
            "ZXZpb3VzRW50cnkSIAoYb2Jzb2xldGVfbWl0Z2xpZWRzbnVtbWVyGAMgASgJ",
            "EhcKD29ic29sZXRlX3ZlcmVpbhgIIAEoCRIdChVvYnNvbGV0ZV9hZHJlc3Nu",
            "dW1tZXIYCSABKAUSSQoQb2Jzb2xldGVfZW50cmllcxgKIAMoCzIvLlRyYW5z",
            "ZG9rLkRhdGEuQ29ubmV4aWEuQ29ubmV4aWFTdGFtbWRhdGVuRW50cnkSDAoE",
            "bm90ZRgUIAEoCSKSAQoUVm9kYW1lcFByZXZpb3VzRW50cnkSQAoFZmllbGQY",
            "ASABKA4yMS5UcmFuc2Rvay5EYXRhLkNvbm5leGlhLlZvZGFtZXBQcmV2aW91",
            "c0VudHJ5RmllbGQSKQoHZGF0ZV90bxgCIAEoCzIYLlRyYW5zZG9rLkRhdGEu",
            "TG9jYWxEYXRlEg0KBXZhbHVlGAMgASgJIoYBChRTZXR0aW5nc0xlaXN0dW5n",
            "RnJvbRIeCgJpZBgBIAEoCzISLlRyYW5zZG9rLkRhdGEuVWlkEiYKCnN1Ympl",
            "Y3RfaWQYAiABKAsyEi5UcmFuc2Rvay5EYXRhLlVpZBImCgRkYXRlGAMgASgL",
            "MhguVHJhbnNkb2suRGF0YS5Mb2NhbERhdGUiiAEKFlNldHRpbmdzTGVpc3R1",
            "bmdGcm9tNDASHgoCaWQYASABKAsyEi5UcmFuc2Rvay5EYXRhLlVpZBImCgpz",
            "dWJqZWN0X2lkGAIgASgLMhIuVHJhbnNkb2suRGF0YS5VaWQSJgoEZGF0ZRgD",
            "IAEoCzIYLlRyYW5zZG9rLkRhdGEuTG9jYWxEYXRlIqgBChBWb2RhbWVwUmVw",
            "b3J0TG9nEh4KAmlkGAEgASgLMhIuVHJhbnNkb2suRGF0YS5VaWQSJgoKc3Vi",
            "amVjdF9pZBgCIAEoCzISLlRyYW5zZG9rLkRhdGEuVWlkEgwKBHllYXIYAyAB",
            "KAUSPgoHRW50cmllcxgEIAMoCzItLlRyYW5zZG9rLkRhdGEuQ29ubmV4aWEu",
            "Vm9kYW1lcFJlcG9ydExvZ0VudHJ5IokCChVWb2RhbWVwUmVwb3J0TG9nRW50",
            "cnkSDQoFbW9udGgYASABKAUSEAoIaXNfdmFsaWQYAiABKAgSDwoHbWVzc2Fn",
            "ZRgDIAEoCRIPCgdwZXJzb25zGAQgASgFEg4KBnN0YWZmcxgFIAEoBRISCgph",
            "Y3Rpdml0aWVzGAYgASgFEgoKAmxwGAcgASgFEigKBGRhdGUYCCABKAsyGi5n",
            "b29nbGUucHJvdG9idWYuVGltZXN0YW1wEgwKBG5hbWUYCSABKAkSDAoEaGFz",
            "aBgKIAEoCRI3CgR0eXBlGAsgASgOMikuVHJhbnNkb2suRGF0YS5Db25uZXhp",
            "YS5Wb2RhbWVwUmVwb3J0VHlwZSK/AQoRVm9kYW1lcFJlcG9ydERhdGESHgoC",
            "aWQYASABKAsyEi5UcmFuc2Rvay5EYXRhLlVpZBImCgpzdWJqZWN0X2lkGAIg",
            "ASgLMhIuVHJhbnNkb2suRGF0YS5VaWQSDQoFbW9udGgYAyABKAUSDAoEeWVh",
            "chgEIAEoBRI3CgR0eXBlGAUgASgOMikuVHJhbnNkb2suRGF0YS5Db25uZXhp",
            "YS5Wb2RhbWVwUmVwb3J0VHlwZRIMCgRkYXRhGAYgASgMInIKEkNhcmVBbGxv",
            "d2FuY2VFbnRyeRImCgRkYXRlGAEgASgLMhguVHJhbnNkb2suRGF0YS5Mb2Nh",
            "bERhdGUSNAoFdmFsdWUYAiABKA4yJS5UcmFuc2Rvay5EYXRhLkNvbm5leGlh",
            "LkNhcmVBbGxvd2FuY2UipQEKB0xvZ0Jvb2sSHgoCaWQYASABKAsyEi5UcmFu",
            "c2Rvay5EYXRhLlVpZBImCgpzdWJqZWN0X2lkGAIgASgLMhIuVHJhbnNkb2su",
            "RGF0YS5VaWQSDAoEeWVhchgDIAEoBRINCgVtb250aBgEIAEoBRI1CgdlbnRy",
            "aWVzGAUgAygLMiQuVHJhbnNkb2suRGF0YS5Db25uZXhpYS5Mb2dCb29rRW50",
            "cnkiqAEKDExvZ0Jvb2tFbnRyeRImCgRkYXRlGAEgASgLMhguVHJhbnNkb2su",
            "RGF0YS5Mb2NhbERhdGUSDQoFdGltZTEYAiABKAUSDwoHY29tbWVudBgDIAEo",
            "CRINCgV0aW1lMhgEIAEoBRINCgV0aW1lMxgFIAEoBRINCgV0aW1lNBgGIAEo",
            "BRIQCghkaXN0YW5jZRgHIAEoBRIRCglkaXN0YW5jZTIYCCABKAUqVwoZVm9k",
            "YW1lcFByZXZpb3VzRW50cnlGaWVsZBIsCihWT0RBTUVQX1BSRVZJT1VTX0VO",
            "VFJZX0ZJRUxEX1VOU1BFQ0lGSUVEEAASDAoIUE9TVENPREUQASpTChFWb2Rh",
            "bWVwUmVwb3J0VHlwZRIhCh1WT0RBTUVQUkVQT1JUVFlQRV9VTlNQRUNJRklF",
            "RBAAEggKBEhLUFYQARIICgRNS0tQEAISBwoDQUdQEAMqgAEKDUNhcmVBbGxv",
            "d2FuY2USFwoTdW5kZWZpbmVkX2FsbG93YW5jZRAAEgYKAkwxEAESBgoCTDIQ",
            "AhIGCgJMMxADEgYKAkw0EAQSBgoCTDUQBRIGCgJMNhAGEgYKAkw3EAcSBwoD",
            "YW55EAkSCwoHdW5rbm93bhBYEggKBG5vbmUQYyqkAgoSTWtrcERpYWdub3Np",
            "c0dyb3VwEiIKHlVOREVGSU5FRF9NS0tQX0RJQUdOT1NJU19HUk9VUBAAEhcK",
            "E09OQ09MT0dJQ0FMX0RJU0VBU0UQARINCglQUkVNQVRVUkUQAhIVChFNRVRB",
            "Qk9MSUNfRElTRUFTRRADEhgKFE5FVVJPTE9HSUNBTF9ESVNFQVNFEAQSEQoN",
            "U1VSR0lDQUxfQ0FSRRAFEhEKDUhFQVJUX0RJU0VBU0UQBhITCg9HRU5FVElD",
            "X0RJU0VBU0UQBxIUChBQQUxMSUFUSVZFX0NBUkUxEAgSFAoQUEFMTElBVElW",
            "RV9DQVJFMhAJEhQKEFBBTExJQVRJVkVfQ0FSRTMQChIUChBQQUxMSUFUSVZF",
            "X0NBUkU0EAsqtgEKDE1ra3BSZWZlcnJlchIbChdVTkRFRklORURfTUtLUF9S",
            "RUZFUlJFUhAAEhoKFkxLSF9GRUxES0lSQ0hfUkVGRVJSRVIQARIYChRLSF9E",
            "T1JOQklSTl9SRUZFUlJFUhACEhgKFExLSF9CUkVHRU5aX1JFRkVSUkVSEAMS",
            "IAocUFJJVkFURV9TUEVDSUFMSVNUc19SRUZFUlJFUhAEEhcKE09USEVSX01L",
            "S1BfUkVGRVJSRVIQBSryAQoRQWdwRGlhZ25vc2lzR3JvdXASIQodVU5ERUZJ",
            "TkVEX0FHUF9ESUFHTk9TSVNfR1JPVVAQABIUChBERU1FTlRJQV9ESVNFQVNF",
            "EAESFgoSQUZGRUNUSVZFX0RJU09SREVSEAISJQohU0NISVpPUEhSRU5JQV9E",
            "RUxVU0lPTkFMX0RJU09SREVSEAMSKQolQU5YSUVUWV9BREpVU1RNRU5UX09C",
            "U0VTU0lWRV9ESVNPUkRFUhAEEhcKE0RFUEVOREVOQ0VfSUxMTkVTU0UQBRIh",
            "Ch1OT05fT1JHQU5JQ19TTEVFUElOR19ESVNPUkRFUhAGKqMCCgtBZ3BSZWZl",
            "cnJlchIaChZVTkRFRklORURfQUdQX1JFRkVSUkVSEAASGgoWRkFNSUxZX0RP",
            "Q1RPUl9SRUZFUlJFUhABEh8KG01FRElDQUxfU1BFQ0lBTElTVF9SRUZFUlJF",
            "UhACEhYKElJFTEFUSVZFU19SRUZFUlJFUhADEhkKFUxLSF9SQU5LV0VJTF9S",
            "RUZFUlJFUhAEEh0KGUhPTUVfSEVBTFRIX0NBUkVfUkVGRVJSRVIQBRIcChhD",
            "QVNFX01BTkFHRU1FTlRfUkVGRVJSRVIQBhIgChxNT0JJTEVfQ0FSRV9TRVJW",
            "SUNFX1JFRkVSUkVSEAcSEQoNU0VMRl9SRUZFUlJFUhAIEhYKEk9USEVSX0FH",
            "UF9SRUZFUlJFUhAJQhmqAhZUcmFuc2Rvay5EYXRhLkNvbm5leGlhYgZwcm90",
            "bzM="));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::Telbezo.Data.DataReflection.Descriptor, global::Google.Protobuf.WellKnownTypes.TimestampReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Telbezo.Data.Fensavio.VodamepPreviousEntryField), typeof(global::Telbezo.Data.Fensavio.VodamepReportType), typeof(global::Telbezo.Data.Fensavio.CareAllowance), typeof(global::Telbezo.Data.Fensavio.MkkpDiagnosisGroup), typeof(global::Telbezo.Data.Fensavio.MkkpReferrer), typeof(global::Telbezo.Data.Fensavio.ValmetraDiagnosisGroup), typeof(global::Telbezo.Data.Fensavio.ValmetraReferrer), }, null, new pbr::GeneratedClrTypeInfo[] {
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Fensavio.FensavioStammdatenEntry), global::Telbezo.Data.Fensavio.FensavioStammdatenEntry.Parser, new[]{ "Date", "FieldId", "Value", "Note" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Fensavio.FensavioStammdaten), global::Telbezo.Data.Fensavio.FensavioStammdaten.Parser, new[]{ "Id", "SubjectId", "VersicherungsNummer", "Versicherung", "Geburtsdatum", "Staatsbuergerschaft", "CareAllowances", "MkkpDiagnoses", "MkkpReferrer", "OtherReferrer", "HospitalDoctor", "LocalDoctor", "ValmetraDiagnoses", "ValmetraReferrer", "VodamepPreviousEntries", "ObsoleteMitgliedsnummer", "ObsoleteVerein", "ObsoleteAdressnummer", "ObsoleteEntries", "Note" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Fensavio.VodamepPreviousEntry), global::Telbezo.Data.Fensavio.VodamepPreviousEntry.Parser, new[]{ "Field", "DateTo", "Value" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Fensavio.SettingsLeistungFrom), global::Telbezo.Data.Fensavio.SettingsLeistungFrom.Parser, new[]{ "Id", "SubjectId", "Date" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Fensavio.SettingsLeistungFrom40), global::Telbezo.Data.Fensavio.SettingsLeistungFrom40.Parser, new[]{ "Id", "SubjectId", "Date" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Fensavio.VodamepReportLog), global::Telbezo.Data.Fensavio.VodamepReportLog.Parser, new[]{ "Id", "SubjectId", "Year", "Entries" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Fensavio.VodamepReportLogEntry), global::Telbezo.Data.Fensavio.VodamepReportLogEntry.Parser, new[]{ "Month", "IsValid", "Message", "Persons", "Staffs", "Activities", "Lp", "Date", "Name", "Hash", "Type" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Fensavio.VodamepReportData), global::Telbezo.Data.Fensavio.VodamepReportData.Parser, new[]{ "Id", "SubjectId", "Month", "Year", "Type", "Data" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Fensavio.CareAllowanceEntry), global::Telbezo.Data.Fensavio.CareAllowanceEntry.Parser, new[]{ "Date", "Value" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Fensavio.LogBook), global::Telbezo.Data.Fensavio.LogBook.Parser, new[]{ "Id", "SubjectId", "Year", "Month", "Entries" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Fensavio.LogBookEntry), global::Telbezo.Data.Fensavio.LogBookEntry.Parser, new[]{ "Date", "Time1", "Comment", "Time2", "Time3", "Time4", "Distance", "Distance2" }, null, null, null, null)
        }));
    }
    #endregion

  }
}

#endregion Designer generated code
