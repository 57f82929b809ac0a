/*
 * A done-signing message for an additional entry tied to a planned task, with a fixed sign code
 * and cause and a keyword read from that task's definition.
 */
namespace Telbezo.Data.Care.Signing; 

public class SigningMessageAdditionalPlaned : SigningMessageSetDone {

	private LocalDate date;
	private PTask planTask;

	public LocalDate Date {
		get {
			return date;
		}
		set {
			if(date == value) return;
			date = value;
			OnPropertyChanged(nameof(Date));
		}
	}

	public PTask PlanTask {
		get {
			return planTask;
		}
		set {
			if(Equals(planTask, value)) return;
			planTask = value;
			OnPropertyChanged(nameof(PlanTask));
		}
	}
	
	public override SignCode? GetSignCode() {
		return Care.SignCode.Done;
	}

	public override Cause? GetCause() {
		return Cause.Additional;
	}

	public override string GetKeyword() {
		// Throws if PlanTask or its Definition is null.
		return PlanTask.Definition.Keyword;
	}

	public override LocalDate GetDate() {
		return DoneAt ?? Date ?? base.GetDate();
	}
}
