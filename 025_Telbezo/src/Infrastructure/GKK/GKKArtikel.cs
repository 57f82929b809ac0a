/*
 * Plain data holder for one article row: group, article number, name, detail, content and unit.
 */
namespace Telbezo.Infrastructure.GKK
{
	public class GKKArtikel
	{
		public string Gruppe { get; set; }
		public string Artikelnr { get; set; }
		public string Name { get; set; }
		public string Detail { get; set; }
		public string Inhalt { get; set; }
		public string Einheit { get; set; }
	}
}
