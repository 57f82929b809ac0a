/*
 * Carries one mutable text value and has no other behavior.
 */
namespace Telbezo.Infrastructure.Notes
{
    public class InfoViewModel
    {
        public string Text { get; set; }
    }
}
