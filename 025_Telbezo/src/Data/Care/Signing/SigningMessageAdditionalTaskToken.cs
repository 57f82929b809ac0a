/*
 * A done-signing message for an additional entry that carries its own subject, standard task and
 * keyword instead of a task object; every setter raises a change event through the inherited
 * OnPropertyChanged only when the value differs.
 */
using System;

namespace Telbezo.Data.Care.Signing; 

public class SigningMessageAdditionalTaskToken : SigningMessageSetDone {

	private LocalDate date;
	private Uid subjectId;
	private Uid standardTaskId;
	private string keyword;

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

	public Uid SubjectId {
		get {
			return subjectId;
		}
		set {
			if(subjectId == value) return;
			subjectId = value;
			OnPropertyChanged(nameof(SubjectId));
		}
	}

	public Uid StandardTaskId {
		get {
			return standardTaskId;
		}
		set {
			if(standardTaskId == value) return;
			standardTaskId = value;
			OnPropertyChanged(nameof(StandardTaskId));
		}
	}

	public string Keyword {
		get {
			return keyword;
		}
		set {
			if(string.Equals(keyword, value, StringComparison.Ordinal)) return;
			keyword = value;
			OnPropertyChanged(nameof(Keyword));
		}
	}

	public override SignCode? GetSignCode() {
		return Care.SignCode.Done;
	}

	public override Cause? GetCause() {
		return Cause.Additional;
	}

	public override string GetKeyword() {
		return Keyword;
	}

	public override LocalDate GetDate() {
		// DoneAt wins over Date, and the base date is used only when both are null; for example,
		// with DoneAt null and Date set, Date is returned.
		return DoneAt ?? Date ?? base.GetDate();
	}
}
