/*
 * A signing message holding a free-text note and a key-value data collection, raising
 * PropertyChanged when either is replaced; subclasses reuse OnPropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Telbezo.Data.Care.Signing; 

public class SigningMessageEditNote : SigningMessage, IDocumentationMessageWithDataCollection, IDocumentationMessage, IDocumentationMessageWithNote, INotifyPropertyChanged {

	private string note;
	private IDictionary<string, string> dataCollection;

	/// <summary>
	/// NonSerialized on the backing field keeps subscribers out of serialized state.
	/// </summary>
	[field: NonSerialized]
	public event PropertyChangedEventHandler PropertyChanged;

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
			// Assigning the same dictionary again raises nothing, and edits inside it raise no
			// event.
			if(Equals(dataCollection, value)) return;
			dataCollection = value;
			OnPropertyChanged(nameof(DataCollection));
		}
	}

	protected void OnPropertyChanged(string propertyName) {
		PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
	}
}
