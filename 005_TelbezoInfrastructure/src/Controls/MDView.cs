/*
 * A Markdown viewer from Markdig.Wpf that adds no members.
 */
using System.Security.Policy;
using System.Windows;
using Markdig.Wpf;

namespace Telbezo.Infrastructure.Controls {
   public class MDView : MarkdownViewer {
   }
}
