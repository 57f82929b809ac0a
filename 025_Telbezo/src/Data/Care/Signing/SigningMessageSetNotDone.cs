/*
 * A signing message holding a settable sign code and a note, and GetSignCode reports that code as
 * is; both setters raise PropertyChanged only on a real change, and the ordinal note comparison
 * counts case-only edits as changes.
 */
using System;
using System.ComponentModel;

namespace Telbezo.Data.Care.Signing; 

public class SigningMessageSetNotDone : SigningMessage, IDocumentationMessageWithNote, IDocumentationMessage, INotifyPropertyChanged {

	private Care.SignCode signCode;
	private string note;

	[field: NonSerialized]
	public event PropertyChangedEventHandler PropertyChanged;

	public Care.SignCode SignCode {
		get {
			return signCode;
		}
		set {
			if(signCode == value) return;
			signCode = value;
			OnPropertyChanged(nameof(SignCode));
		}
	}
	
	public string Note {
		get {
			return note;
		}
		set {
			if(string.Equals(note, value, StringComparison.Ordinal)) return;
			note = value;
			OnPropertyChanged(nameof(Note));
		}
	}

	public override Care.SignCode? GetSignCode() {
		return SignCode;
	}

	protected void OnPropertyChanged(string propertyName) {
		PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
	}
}
