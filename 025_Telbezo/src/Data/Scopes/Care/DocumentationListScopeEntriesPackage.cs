/*
 * Collects token entries and RNote scopes for a date range and lists each distinct calendar day
 * they fall on, newest first. It can also break itself into one package per day, and its queries
 * either cover everything or keep one day, matched by the day part of each date.
 */
using System.Diagnostics.CodeAnalysis;
using Telbezo.Common;

// ReSharper disable once CheckNamespace
namespace Telbezo.Data.Scopes.Care;

public sealed partial class DocumentationListScopeEntriesPackage {
	/// <summary>
	/// Null sources leave that list empty. Dates is built after both lists are filled: for tokens
	/// on days A and B and an RNote on B, with B later, Dates holds B then A.
	/// </summary>
	public DocumentationListScopeEntriesPackage( DateRange range, IEnumerable<KeyValuePair<TokenPackageKey, TokenEntry[]>>? tokens, IEnumerable<RNoteScope>? rnotes ) {
		Range = range;
		
		if( tokens != null ) {
			TokenEntries.AddRange( tokens.Select( x => new DocumentationListScopeEntry( x.Key, x.Value ) ) );
		}
		
		if( rnotes != null ) {
			RNotes.AddRange( rnotes );
		}
		
		Dates.AddRange( TokenEntries
			.Where( x => x.Key.Date != null )
			.Select( x => x.Key.Date.Date )
			.Union( RNotes
				.Where( x => x.RNote.From != null )
				.Select( x => x.RNote.From.Date ) )
			.Distinct()
			.OrderByDescending( x => x ) );
	}
	
	/// <summary>
	/// Tokens must be non-empty and ordered by date, because the range runs from the first key's
	/// day to the end of the last key's day.
	/// </summary>
	public DocumentationListScopeEntriesPackage( IEnumerable<KeyValuePair<TokenPackageKey, TokenEntry[]>> tokens )
		: this( new DateRange( tokens.First().Key.Date.Date, tokens.Last().Key.Date.DayEndDate() ), tokens, null ) {
	}
	
	public DocumentationListScopeEntriesPackage( IEnumerable<RNoteScope> rnotes )
		: this( new DateRange( rnotes.First().RNote.From.Date, rnotes.Last().RNote.From.DayEndDate() ), null, rnotes ) {
	}
	
	/// <summary>
	/// Entries whose date is null match no day, so no split package contains them.
	/// </summary>
	public IEnumerable<DocumentationListScopeEntriesPackage> SplitDates() {
		foreach( LocalDate date in Dates ) {
			IEnumerable<KeyValuePair<TokenPackageKey, TokenEntry[]>> tokens = TokenEntries
				.Where( x => date == x.Key.Date?.Date )
				.Select( x => new KeyValuePair<TokenPackageKey, TokenEntry[]>( x.Key, x.Tokens.ToArray() ) );
			
			IEnumerable<RNoteScope> rNotes = RNotes
				.Where( x => date == x.RNote?.From?.Date );
			
			yield return new DocumentationListScopeEntriesPackage( new DateRange( date.Date, date.DayEndDate() ), tokens, rNotes );
		}
	}
	
	public bool HasTokens( LocalDate? date = null ) =>
		date != null
			? GetTokens( date ).Any()
			: TokenEntries.Count != 0;
	
	public bool HasRNotes( LocalDate? date = null ) =>
		date != null
			? GetRNotes( date ).Any()
			: RNotes.Count != 0;
	
	/// <summary>
	/// As in SplitDates, entries with a null Date are skipped here when a date is given.
	/// </summary>
	public IEnumerable<KeyValuePair<TokenPackageKey, TokenEntry[]>> GetTokens( LocalDate? date = null ) => TokenEntries
		.Where( x => date == null || x.Key.Date?.Date == date!.Date )
		.Select( x => new KeyValuePair<TokenPackageKey, TokenEntry[]>( x.Key, x.Tokens.ToArray() ) );
	
	public IEnumerable<RNoteScope> GetRNotes( LocalDate? date = null ) => date != null
		? RNotes.Where( x => x.RNote.From?.Date == date.Date )
		: RNotes;
}
