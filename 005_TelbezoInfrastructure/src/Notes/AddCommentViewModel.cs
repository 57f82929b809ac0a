/*
 * Holds the text entered for a new comment as a settable property.
 */
namespace Telbezo.Infrastructure.Notes;

public class AddCommentViewModel
{
   public string Text { get; set; }
}
