/*
 * Takes a snapshot of an RNote when constructed and later tells whether another RNote differs from
 * it. Text, form data and document references are stored as hash codes, while keyword, labels,
 * date range and mutability are stored as values. HasChanged checks these one by one and returns
 * true at the first mismatch. Equal hashes count as unchanged. AddForm lets callers record extra
 * forms after construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf;
using Telbezo.Data;
using Telbezo.Data.Care;
using Telbezo.Data.Documents;
using Telbezo.Data.Forms;
using Telbezo.Data.UnitOfWork;

namespace Telbezo.Module.Care.RNotes;

public class RNoteChangedAuditor
{
    /// <summary>
    /// Maps form key to the hash of its serialized data; AddForm uses Dictionary.Add, so recording
    /// a key that is already present throws.
    /// </summary>
    private Dictionary<int, int> _formHashes = new();
    private int _rNoteTextHash;
    private Dictionary<string, int> _docRefHashes;
    private string[] _labels;

    public RNoteChangedAuditor(RNote rNote)
    {
        if (rNote == null) return;
        // string.GetHashCode is randomized per process in .NET, so a snapshot can only be compared
        // within the same run.
        _rNoteTextHash = rNote.Text.GetHashCode();
        _rNoteKeyword = rNote.Keyword;
        
        foreach (var form in rNote.Forms)
        {
            _formHashes.Add(form.Key, form.Value.Data.GetHashCode());
        }

        _docRefHashes = rNote.DocumentReferences.ToDictionary(x => x.Key, x => x.Value.GetHashCode());

        _labels = rNote.Labels.ToArray();

        _range = new DateRange(rNote.From, rNote.To);
        _mutable = rNote.Mutable;
    }

    public void AddForm(int key, IForm form)
    {
        if (form is null)
            throw new NotImplementedException("not allowed");

        if (form is IFormWithVersion)
            return;

        // ByteString hashes by content, so a form added here compares as unchanged later if the
        // note's container holds the same bytes under this key; forms implementing
        // IFormWithVersion are not recorded.
        _formHashes.Add(key, form.ToByteString().GetHashCode());
    }

    public void RemoveForm(int key) 
    {
    }

    private string _rNoteKeyword;
    private DateRange _range;
    private bool _mutable;

    /// <summary>
    /// A null note counts as changed only if a non-zero text hash was recorded; otherwise forms,
    /// then document references, range, labels and mutability are compared in that order.
    /// </summary>
    public bool HasChanged(RNote rNote)
    {
        if (rNote == null)
            return _rNoteTextHash != 0;

        if (rNote.Text.GetHashCode() != _rNoteTextHash)
            return true;

        if (!string.Equals(rNote.Keyword, _rNoteKeyword))
            return true;

        if (_formHashes.Count != rNote.Forms.Count)
            return true;

        if (_formHashes.Count > 0)
        {
            if (_formHashes.Select(x => x.Key).Max() != rNote.Forms.Select(x=>x.Key).Max())
                return true;
        }
        

        foreach (var where in _formHashes)
        {
            if (!rNote.Forms.ContainsKey(where.Key) || rNote.Forms[where.Key].Data.GetHashCode() != where.Value)
                return true;
        }

        if (rNote.DocumentReferences.Count != _docRefHashes.Count)
            return true;

        if (_docRefHashes.Count > 0)
        {
            // SequenceEqual compares keys in enumeration order, so the same keys in a different
            // order count as a change.
            if (!_docRefHashes.Select(x => x.Key).SequenceEqual(rNote.DocumentReferences.Select(x => x.Key)))
                return true;

        }

        foreach (var where in _docRefHashes)
        {
            if (!rNote.DocumentReferences.ContainsKey(where.Key) || rNote.DocumentReferences[where.Key].GetHashCode() != where.Value)
                return true;
        }

        if (new DateRange(rNote.From, rNote.To) != _range)
            return true;

        // With equal counts, each current label must appear in the snapshot; order is ignored.
        if (_labels.Length != rNote.Labels.Count)
            return true;

        if (_labels.Length != 0)
        {
            foreach (var label in rNote.Labels)
            {
                if (!_labels.Contains(label))
                    return true;
            }
        }

        if (_mutable != rNote.Mutable)
            return true;

        return false;
    }
}
