#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;

namespace Telbezo.Index.Service.Model
{
    /// <summary>
    /// Enum defining likeliness of IndexAttributes
    /// </summary>
    public enum Likeness
    {
        /// <summary>
        /// Zero is the proto3 default, so an unset likeness reads as Undefined, not NotEqual. The
        /// values run from least to most alike.
        /// </summary>
        [pbr::OriginalName("UNDEFINED")] Undefined = 0,
        [pbr::OriginalName("NOT_EQUAL")] NotEqual = 1,
        [pbr::OriginalName("MAYBE_EQUAL")] MaybeEqual = 2,
        [pbr::OriginalName("ALMOST_EQUAL")] AlmostEqual = 3,
        [pbr::OriginalName("EQUAL")] Equal = 4,
    }
    /// <summary>
    /// Enum defining if an IndexAttribute has been changed since last Index update 
    /// </summary>
    public enum AttributeChangedType
    {
        /// <summary>
        /// Default value
        /// </summary>
        [pbr::OriginalName("NOT_MODIFIED")] NotModified = 0,
        /// <summary>
        /// Indiciates that attribute is new (earlier fail without value by present key)
        /// </summary>
        [pbr::OriginalName("NEW")] New = 1,
        /// <summary>
        /// Indicates that attribute is modified (value is not what it was earlier)
        /// </summary>
        [pbr::OriginalName("MODIFIED")] Modified = 2,
    }
    /// <summary>
    /// Enum defining predefined types of IndexAttributes available. 
    /// None is used to specify that an array of attributes doesn't follow any defined type
    /// </summary>
    public enum AttributeType
    {
        /// <summary>
        /// Zero is the default, so an attribute whose type was never set reads as None. The numbers
        /// are the values sent to and read from the service, so changing them breaks the exchange
        /// with it.
        /// </summary>
        [pbr::OriginalName("NONE")] None = 0,
        [pbr::OriginalName("FAMILYNAME")] Familyname = 1,
        [pbr::OriginalName("GIVENNAME")] Givenname = 2,
        [pbr::OriginalName("SSN")] Ssn = 3,
        [pbr::OriginalName("STREET")] Street = 4,
        [pbr::OriginalName("CITY")] City = 5,
        [pbr::OriginalName("POSTCODE")] Postcode = 6,
    }
}
#endregion
