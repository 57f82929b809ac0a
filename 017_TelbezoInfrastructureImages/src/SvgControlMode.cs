/*
 * Lists two modes, Full and Upload, with no behaviour attached here.
 */
namespace Telbezo.Infrastructure.Images
{
    public enum SvgControlMode
    {
        Full,
        Upload
    }
}
