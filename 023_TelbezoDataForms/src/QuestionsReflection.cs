/*
 * Exposes the schema description for the form question messages, built once from serialized
 * descriptor bytes embedded as Base64 text. The static constructor decodes those bytes and passes
 * them to FileDescriptor.FromGeneratedCode together with the CLR type, parser and property names
 * of each of the five message classes. This lets protobuf reflection over QuestionAnswer,
 * StringList, IntList, NotedStringList and NotedString resolve each field to a property. Callers
 * only read the Descriptor property, and the type initializer fills it before the first read.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Telbezo.Data.Forms {
  public static class QuestionsReflection {

    #region Descriptor
    /// <summary>
    /// Returns the descriptor built by the static constructor. The runtime runs that constructor
    /// before this getter is first used, so no lazy check is needed here.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static QuestionsReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChZQcm90b3MvcXVlc3Rpb25zLnByb3RvEhNUcmFuc2Rvay5EYXRhLkZvcm1z",
            "IpECCg5RdWVzdGlvbkFuc3dlchIUCgp0ZXh0X3ZhbHVlGAEgASgJSAASNgoL",
            "dGV4dF92YWx1ZXMYAiABKAsyHy5UcmFuc2Rvay5EYXRhLkZvcm1zLlN0cmlu",
            "Z0xpc3RIABITCglpbnRfdmFsdWUYAyABKAVIABIyCgppbnRfdmFsdWVzGAQg",
            "ASgLMhwuVHJhbnNkb2suRGF0YS5Gb3Jtcy5JbnRMaXN0SAASQwoTbm90ZWRf",
            "c3RyaW5nX3ZhbHVlcxgFIAEoCzIkLlRyYW5zZG9rLkRhdGEuRm9ybXMuTm90",
            "ZWRTdHJpbmdMaXN0SAASEQoEbm90ZRgKIAEoCUgBiAEBQgcKBXZhbHVlQgcK",
            "BV9ub3RlIhwKClN0cmluZ0xpc3QSDgoGdmFsdWVzGAEgAygJIhkKB0ludExp",
            "c3QSDgoGdmFsdWVzGAEgAygFIkMKD05vdGVkU3RyaW5nTGlzdBIwCgZ2YWx1",
            "ZXMYASADKAsyIC5UcmFuc2Rvay5EYXRhLkZvcm1zLk5vdGVkU3RyaW5nIioK",
            "C05vdGVkU3RyaW5nEg0KBXZhbHVlGAEgASgJEgwKBG5vdGUYAiABKAlCFqoC",
            "E1RyYW5zZG9rLkRhdGEuRm9ybXNiBnByb3RvMw=="));
      // The empty array declares no dependency on other descriptor files. Each nested entry is
      // matched by position to a message in the decoded bytes. The first name array maps fields to
      // properties, and QuestionAnswer's second array names its oneof groups, Value and Note.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Forms.QuestionAnswer), global::Telbezo.Data.Forms.QuestionAnswer.Parser, new[]{ "TextValue", "TextValues", "IntValue", "IntValues", "NotedStringValues", "Note" }, new[]{ "Value", "Note" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Forms.StringList), global::Telbezo.Data.Forms.StringList.Parser, new[]{ "Values" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Forms.IntList), global::Telbezo.Data.Forms.IntList.Parser, new[]{ "Values" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Forms.NotedStringList), global::Telbezo.Data.Forms.NotedStringList.Parser, new[]{ "Values" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Telbezo.Data.Forms.NotedString), global::Telbezo.Data.Forms.NotedString.Parser, new[]{ "Value", "Note" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
