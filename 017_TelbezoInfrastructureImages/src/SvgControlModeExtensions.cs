/*
 * Capability checks for each SvgControlMode: rotating and adding a view box, reference length,
 * description or date are allowed in every mode, while adding a path is refused only in Upload
 * mode.
 */
namespace Telbezo.Infrastructure.Images;

public static class SvgControlModeExtensions
{
    public static bool CanRotate(this SvgControlMode mode) => true;

    public static bool CanAddViewBox(this SvgControlMode mode) => true;

    public static bool CanAddRefLength(this SvgControlMode mode) => true;

    public static bool CanAddDescription(this SvgControlMode mode) => true;

    public static bool CanAddDate(this SvgControlMode mode) => true;
    
    public static bool CanAddPath(this SvgControlMode mode) => mode != SvgControlMode.Upload;
}
