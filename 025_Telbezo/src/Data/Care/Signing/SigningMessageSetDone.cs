/*
 * A signing message holding a sign code, a done date, a note and a data collection, each raising
 * PropertyChanged only when the new value differs. GetSignCode reports the stored code and GetDate
 * prefers the done date, so subclasses can pin the code or add further date fallbacks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Telbezo.Data.Care.Signing; 

public class SigningMessageSetDone : SigningMessage, IDocumentationMessageWithDataCollection, IDocumentationMessage, IDocumentationMessageWithDoneAt, IDocumentationMessageWithNote, INotifyPropertyChanged {

	private SignCode signCode;
	private LocalDate doneAt;
	private string note;
	private IDictionary<string, string> dataCollection;

	[field: NonSerialized]
	public event PropertyChangedEventHandler PropertyChanged;

	public SignCode SignCode {
		get {
			return signCode;
		}
		set {
			if(signCode == value) return;
			signCode = value;
			OnPropertyChanged(nameof(SignCode));
		}
	}
	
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
	
	public IDictionary<string, string> DataCollection {
		get {
			return dataCollection;
		}
		set {
			// Assigning the same dictionary again raises nothing, and changes inside the
			// dictionary raise no event.
			if(Equals(dataCollection, value)) return;
			dataCollection = value;
			OnPropertyChanged(nameof(DataCollection));
		}
	}

	public override SignCode? GetSignCode() {
		return SignCode;
	}
	
	public override LocalDate GetDate() {
		// Falls back to the base date only when DoneAt is null.
		return DoneAt ?? base.GetDate();
	}

	protected void OnPropertyChanged(string propertyName) {
		PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
	}
}
