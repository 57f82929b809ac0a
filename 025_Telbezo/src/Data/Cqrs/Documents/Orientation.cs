/*
 * A protobuf-mapped enum of image orientations, with eight named cases numbered 1 to 8. Each
 * OriginalName attribute gives the wire name, and zero Unspecified is the value an unset protobuf
 * field reads as.
 */
using Google.Protobuf.Reflection;

namespace Telbezo.Data.Cqrs.Documents;

public enum Orientation
{
    [OriginalName("ORIENTATION_UNSPECIFIED")] Unspecified = 0,
    [OriginalName("NORMAL")] Normal = 1,
    [OriginalName("FLIP_HORIZONTAL")] FlipHorizontal = 2,
    [OriginalName("ROTATE180")] Rotate180 = 3,
    [OriginalName("FLIP_VERTICAL")] FlipVertical = 4,
    [OriginalName("TRANSPOSE")] Transpose = 5,
    [OriginalName("ROTATE90")] Rotate90 = 6,
    [OriginalName("TRANSVERSE")] Transverse = 7,
    [OriginalName("ROTATE270")] Rotate270 = 8
}
