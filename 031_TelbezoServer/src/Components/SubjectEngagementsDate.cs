/*
 * Holds one day's subject engagements and a display label: today or tomorrow as German words,
 * other days as a formatted date.
 */
namespace Telbezo.Server.Components;

public class SubjectEngagementsDate {
    public Guid SubjectId { get; set; }
    public DateTime Date { get; set; }

    public string Name {
        get {                
            // Only exact differences of 0 or 1 days match, so a Date carrying a time, e.g. 1.25
            // days ahead, gets the formatted date.
            var diff = Date.Subtract(DateTime.Today).TotalDays;
            return diff switch {
                0 => "heute",
                1 => "morgen",
                _ => Date.ToString("ddd. dd.MM.yyyy")
            };
        } 
    }
    
    public SubjectEngagementInfo[] Engagements { get; set; }
}
