/*
 * A postpone message that shifts the schedule date by a day offset and holds a note; NewDate is
 * computed on read, so the offset setter also announces NewDate.
 */
using System;
using System.ComponentModel;

namespace Telbezo.Data.Care.Signing; 

public class SigningMessagePostpone : SigningMessage, IDocumentationMessageWithNote, IDocumentationMessage, INotifyPropertyChanged {

	private int diffDays;
	private string note;

	[field: NonSerialized]
	public event PropertyChangedEventHandler PropertyChanged;

	public LocalDate NewDate => Schedule.Date.AddDays(DiffDays);

	public int DiffDays {
		get {
			return diffDays;
		}
		set {
			if(diffDays == value) return;
			diffDays = value;
			OnPropertyChanged(nameof(NewDate));
			OnPropertyChanged(nameof(DiffDays));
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
	
	
	/// <summary>
	/// Steps over zero: -1 becomes 1, and other values rise by one, so -2 goes to -1, then 1, then
	/// 2.
	/// </summary>
	public void IncDiff() {
		if(DiffDays == -1) {
			DiffDays = 1;
			return;
		}

		DiffDays += 1;
	}
	
	/// <summary>
	/// Mirror of IncDiff: 1 becomes -1, so stepping down from 2 gives 1, then -1, then -2.
	/// </summary>
	public void DecDiff() {
		if(DiffDays == 1) {
			DiffDays = -1;
			return;
		}
		DiffDays -= 1;
	}

	public override SignCode? GetSignCode() {
		return SignCode.Postpone;
	}

	protected void OnPropertyChanged(string propertyName) {
		PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
	}
}
