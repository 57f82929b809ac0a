/*
 * Maps each MFA token kind to a protobuf enum value, tagging it with its schema name for protobuf
 * reflection and JSON.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Telbezo.Identity.IdMng.Models.Protos {

  #region Enums
  /// <summary>
  /// Types of MFA tokens
  /// </summary>
  public enum TokenType {
    /// <summary>
    /// Zero is the proto3 default, so an unset field reads as Unknown.
    /// </summary>
    [pbr::OriginalName("unknown")]  Unknown = 0,
    [pbr::OriginalName("u2f")]  U2F = 1,
    [pbr::OriginalName("fido2")]  Fido2 = 2,
  }

  #endregion

}

#endregion Designer generated code
