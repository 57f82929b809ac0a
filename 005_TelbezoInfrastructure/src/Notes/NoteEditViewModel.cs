/*
 * A view model for showing and editing one note, along with who it mentions, its tags and its
 * comments. StartEdit must run first: it stores the note and decides whether the user may edit it.
 * It then builds the lookup tables that the other members read: initials of the branch's staff,
 * groups and branches. The SubjectAtFeed setter compares the new label list with the old one and
 * keeps the note's mentioned ids in step with it. Labels starting with GroupPrefix are handed to
 * AddTeam, which adds every employee of that branch or group.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Caliburn.Micro;
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data;
using Telbezo.Data.Cqrs;
using Telbezo.Data.Cqrs.Notes;
using Telbezo.Data.Cqrs.SBAccount;
using Telbezo.Data.Cqrs.SbXxx;
using Telbezo.Data.Cqrs.SubjectGroups;
using Telbezo.Data.DataObject;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Notes;
using Telbezo.Infrastructure.Dialog;

namespace Telbezo.Infrastructure.Notes;

public class NoteEditViewModel : IDataObjectEditVM, INotifyPropertyChanged, IChild
{
    /// <summary>
    /// Marks a label that stands for a branch or group. AllInitials prepends it, and the
    /// SubjectAtFeed setter drops just the first character, so it must stay one character long.
    /// </summary>
    private static string GroupPrefix = ">";

    private readonly ICmdQryEngine _cmdQryEngine;
    private readonly IAuthenticationContext _authenticationContext;
    private readonly IInformationProvider<string, Uid> _initialsProvider;
    private readonly IInformationProvider<string, Uid> _nameProvider;
    private readonly IInformationProvider<GroupInfo, Uid> _groupsProvider;
    private readonly IInformationProvider<string, Uid> _branchesProvider;

    private Note _note;
    private string[] _subjectAtFeed;
    private string[] _subjectTaggedFeed;
    /// <summary>
    /// Maps subject id to initials for the selectable staff of the user's branch. It stays null
    /// until StartEdit has run.
    /// </summary>
    private Dictionary<Uid, string> _allInitials;
    private Dictionary<Uid, string> _allBranches;
    private Dictionary<Uid, string> _allGroups;
    private Uid _mySubjectId;
    public NoteEditViewModel(
        ICmdQryEngine cmdQryEngine,
        IInformationProviderFactory informationProviderFactory,
        IAuthenticationContext authenticationContext)
    {
        _cmdQryEngine = cmdQryEngine;
        _authenticationContext = authenticationContext;
        _initialsProvider = informationProviderFactory.OfInitial();
        _nameProvider = informationProviderFactory.OfName();
        _groupsProvider = informationProviderFactory.OfGroups();
        _branchesProvider = informationProviderFactory.OfBranchName();
    }

    /// <summary>
    /// Starts as true and is set false only when the signed-in subject is the note's author.
    /// </summary>
    public bool IsReadOnly { get; private set; } = true;
    public bool CanComment { get; set; } = true;

    public string Text
    {
        get => _note?.Text;
        set
        {
            // Dereferences _note, so a Note must already have been given to StartEdit.
            _note.Text = value;
            OnPropertyChanged();
        }
    }

    public string Author { get; private set; }

    /// <summary>
    /// While the note is editable the label always shows. When read-only it shows only if at least
    /// one subject is mentioned; a null list counts as none.
    /// </summary>
    public bool IsAtsLabelVisible => IsReadOnly ? SubjectAtFeed?.Any() == true : true;

    public string[] SubjectAtFeed
    {
        get => _subjectAtFeed;
        set
        {
            // The diff runs only when both old and new lists exist. Otherwise the list is just
            // rebuilt from the note. Example: old ["AB","CD"], new ["ab",">Sales"] adds nothing
            // for "ab" (already present in the old list ignoring case is not checked, so it is
            // looked up and found already in the note), expands "Sales", and removes CD.
            if (value != null && _subjectAtFeed != null)
            {
                foreach (var add in value.Except(_subjectAtFeed))
                {
                    if (add.StartsWith(GroupPrefix))
                    {
                        // AddTeam is not awaited, so this setter finishes first. The team's
                        // members appear once AddTeam's queries return and it raises its own
                        // notification.
                        AddTeam(add.Substring(1));
                    }
                    else
                    {
                        // Finds the first id whose initials match ignoring case. An unknown label
                        // yields null and is skipped.
                        var e = _allInitials.Where(x => string.Equals(x.Value, add, StringComparison.OrdinalIgnoreCase))
                            .Select(x => x.Key)
                            .FirstOrDefault();

                        if (e != null && !_note.SubjectAtFeed.Contains(e))
                        {
                            _note.SubjectAtFeed.Add(e);
                        }
                    }
                }

                // Removed group labels are ignored, so members added through a team stay
                // mentioned.
                foreach (var remove in _subjectAtFeed.Except(value))
                {
                    if (!remove.StartsWith(GroupPrefix))
                    {
                        var e = _allInitials.Where(x => string.Equals(x.Value, remove, StringComparison.OrdinalIgnoreCase))
                            .Select(x => x.Key)
                            .FirstOrDefault();

                        if (e != null && _note.SubjectAtFeed.Contains(e))
                        {
                            _note.SubjectAtFeed.Remove(e);
                        }
                    }
                }
            }

            // The displayed list is rebuilt from the note's ids rather than taken from the value,
            // so a typed label with no matching initials, or a group label, does not stay in the
            // list. A mentioned id that is not among the selectable staff of the user's branch is
            // looked up in the initials provider.
            _subjectAtFeed = _note.SubjectAtFeed
                .Select(x => _allInitials.TryGetValue(x, out var initials) ? initials : _initialsProvider.GetSync(x))
                .ToArray();

            OnPropertyChanged();
        }
    }

    public string[] SubjectTaggedFeed
    {
        get => _subjectTaggedFeed;
        set
        {
            // Stores the labels only; the note's tagged ids are not changed and no notification is
            // raised.
            _subjectTaggedFeed = value;
        }
    }

    /// <summary>
    /// Combines staff initials with prefixed group and branch names. Union drops duplicate labels,
    /// and StartEdit must have filled all three tables.
    /// </summary>
    public string[] AllInitials =>
        _allInitials.Select(x => x.Value).Union(
            _allGroups.Select(x => GroupPrefix + x.Value)).Union(
                _allBranches.Select(x => GroupPrefix + x.Value)).ToArray();

    /// <summary>
    /// Empty when no note has been loaded.
    /// </summary>
    public string Date => _note?.DateAsString() ?? string.Empty;
    public NoteViewModelDataFiller.DataComment[] Comments { get; private set; }
    public bool AddCommentFlag { get; private set; }

    object IChild.Parent { get; set; }

    public async Task StartEdit(IDataObject d)
    {
        // Input that is not a Note leaves every field and table unset.
        _note = d as Note;
        if (_note != null)
        {
            var principal = await _authenticationContext.GetPrincipal();
            this._mySubjectId = principal.GetSubjectId();
            IsReadOnly = principal.Identity.SubjectId.ToUidEx() != _note?.SubjectId;

            // Each id list is passed to Catch before the GetSync calls that read its values.
            await _initialsProvider.Catch(new[] { _note.SubjectId });

            if (_note.SubjectAtFeed.Count > 0)
            {
                await _initialsProvider.Catch(_note.SubjectAtFeed);
            }
            if (_note.SubjectTaggedFeed.Count > 0)
            {
                await _nameProvider.Catch(_note.SubjectTaggedFeed);
            }


            Author = _initialsProvider.GetSync(_note.SubjectId);

            var findSubjectQuery = new FindSubjectsOfSbxxxAtLevel(
                principal.BranchId.ToUidEx(),
                SBEntryLevel.Fach,
                SubjectAttribute.Employee);

            var subjects = await _cmdQryEngine.QueryEx(findSubjectQuery);

            // Leaves out one seeded subject id. It also leaves out anyone attached to a branch
            // whose Sub1 part is the archive or bin.
            var all = subjects.Where(x => x.Id != InitialSeedHelper.SubjectUIdDaniel)
                .Where(x => !x.BranchIds.Where(xx =>
                    (BranchHelper.GetSub1(xx.ToGuid()) == BranchHelper.Sub1Archive
                     || BranchHelper.GetSub1(xx.ToGuid()) == BranchHelper.Sub1Bin))
                    .Any()).ToArray();

            await _initialsProvider.Catch(all.Select(x => x.Id));

            // ToDictionary throws if the query returned the same id twice.
            _allInitials = all.Select(x => x.Id).ToDictionary(x => x,
                 x => _initialsProvider.GetSync(x));

            _subjectAtFeed = _note.SubjectAtFeed.Select(x => _initialsProvider.GetSync(x)).ToArray();
            // Tag labels carry a leading "#" and come from the name provider, not initials.
            _subjectTaggedFeed = _note.SubjectTaggedFeed.Select(x => "#" + _nameProvider.GetSync(x)).ToArray();

            // comments
            var query = new GetNoteCommentsQuery();
            query.NoteIds.Add(_note.Id);

            var comments = await _cmdQryEngine.QueryEx(query);

            // With no comments, Comments keeps its previous value, which is null for a new
            // instance.
            if (comments.Length > 0)
            {
                await _initialsProvider.Catch(comments.Select(x => x.SubjectId));

                Comments = comments.Select(x => new NoteViewModelDataFiller.DataComment()
                {
                    Id = x.Id,
                    Author = _initialsProvider.GetSync(x.SubjectId),
                    Text = x.Text,
                    Date = x.Date.ToString("dd.MM.yyyy HH:mm")
                }).ToArray();
            }


            var allGroups= await _groupsProvider.GetAll();
            _allGroups = allGroups.ToDictionary(x=>x.Key,x=>x.Value.Name);

            var all2 = await _branchesProvider.GetAll();
            // The branch list also drops the base branch, which the staff filter above does not.
            var exclude = new[]{
                BranchHelper.Sub1Archive,
                BranchHelper.Sub1Base,
                BranchHelper.Sub1Bin
            }.ToArray();

            _allBranches = all2
                .Where(x => !exclude.Contains(BranchHelper.GetSub1(x.Key.ToGuid())))
                .ToDictionary(x => x.Key, x => x.Value);
        }
    }


    public void AddComment()
    {
        // The flag is set before the dialog closes so the caller can read it after the close
        // returns.
        AddCommentFlag = true;
        DialogHostViewModel.GetCurrent(this)?.TryClose(DialogResult.Ok);
    }

    /// <summary>
    /// Resolves a label to a branch first and then to a group, matching names exactly and
    /// case-sensitively. The author's own id and ids already mentioned are not added again.
    /// </summary>
    private async Task AddTeam(string label)
    {
        // Uses the first branch with this exact name; a label shared by a branch and a group
        // always resolves as the branch.
        var bid = _allBranches
            .Where(x => x.Value == label)
            .Select(x => x.Key)
            .FirstOrDefault();

        if (bid != null)
        {
            var findSubjectQuery = new FindSubjectsOfSbxxxAtLevel(
               bid,
               SBEntryLevel.Fach,
               SubjectAttribute.Employee);

            var subjects = await _cmdQryEngine.QueryEx(findSubjectQuery);

            var add = subjects.Select(x => x.Id)
                .Where(x => x != _mySubjectId)
                .Except(_note.SubjectAtFeed)
                .ToArray();

            _note.SubjectAtFeed.AddRange(add);

            await _initialsProvider.Catch(add);
            // Union keeps each initials label once, even if two new members share initials with an
            // existing entry.
            _subjectAtFeed = _subjectAtFeed.Union(
                add.Select(x => _initialsProvider.GetSync(x)))
                .ToArray();

            OnPropertyChanged(nameof(SubjectAtFeed));
        }
        else
        {
            var gid = _allGroups.Where(x => x.Value == label)
                .Select(x => x.Key)
                .FirstOrDefault();
            if (gid != null)
            {
                // Asks for the group's employees over today's range, from the start of today to
                // its end.
                var findSubjectQuery = new FindSubjectsOfGroupIdQuery
                {
                    Attribute = (int)SubjectAttribute.Employee,
                    From = LocalDate.Today,
                    To = LocalDate.Today.DayEndDate(),
                    GroupId = gid
                };

                var subjects = await _cmdQryEngine.QueryEx(findSubjectQuery);

                var add = subjects.Select(x => x.SubjectId)
                    .Where(x => x != _mySubjectId)
                    .Except(_note.SubjectAtFeed)
                    .ToArray();

                _note.SubjectAtFeed.AddRange(add);

                await _initialsProvider.Catch(add);
                _subjectAtFeed = _subjectAtFeed.Union(
                    add.Select(x => _initialsProvider.GetSync(x)))
                    .ToArray();

                OnPropertyChanged(nameof(SubjectAtFeed));
            }
        }
    }


    public event PropertyChangedEventHandler PropertyChanged;


    /// <summary>
    /// CallerMemberName fills in the calling property's name, so setters can call this with no
    /// argument.
    /// </summary>
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }


}
