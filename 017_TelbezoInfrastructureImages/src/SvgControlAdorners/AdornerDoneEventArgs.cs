/*
 * Event arguments for adorner completion that carry one settable Ok flag.
 */
namespace Telbezo.Infrastructure.Images.SvgControlAdorners;

public class AdornerDoneEventArgs : EventArgs
{
    public bool Ok { get; set; }
}
