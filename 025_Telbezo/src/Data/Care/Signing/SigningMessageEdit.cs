/*
 * Adds a change-notifying done date to the base's note and data edit message.
 */
namespace Telbezo.Data.Care.Signing; 

public class SigningMessageEdit : SigningMessageEditNote, IDocumentationMessageWithDoneAt, IDocumentationMessage {

	private LocalDate doneAt;

	public LocalDate DoneAt {
		get {
			return doneAt;
		}
		set {
			if(doneAt == value) return;
			doneAt = value;
			OnPropertyChanged(nameof(DoneAt));
		}
	}
}
