/*
 * Extends a list row with a two-part view of its name and with a badge text. Name1 and Name2 are
 * not stored. They are recomputed from Name on every read by matching the shared name pattern. The
 * overridden notification method keeps bindings to both in step whenever Name changes.
 */
using System.Runtime.CompilerServices;

using Autofac;

using Telbezo.Data;
using Telbezo.Data.Adm;
using Telbezo.Infrastructure;


namespace Telbezo.Module.Administration
{
    #region CurrentSubjectItem

    public class CurrentSubjectItem : CurrentItem
    {
        #region Basic

        public CurrentSubjectItem(Uid subjectId, string? name = null) : base(subjectId, name)
        {
        }

        #endregion

        #region Property Name1

        public string Name1
        {
            get
            {
                string? name1 = null;

                // With an empty Name, name1 stays null and the getter returns "?".
                if (!string.IsNullOrEmpty(Name))
                {
                    var match = Telbezo.Data.Adm.Name.Name12Pattern.Match(Name);

                    // If the pattern does not match, the whole Name is returned as Name1.
                    name1 = match.Success ? match.Groups[Telbezo.Data.Adm.Name.Name1PatternGroup].Value : Name;
                }

                return name1 ?? "?";
            }
        }

        #endregion

        #region Property Name2

        public string Name2
        {
            get
            {
                string? name2 = null;

                if (!string.IsNullOrEmpty(Name))
                {
                    var match = Telbezo.Data.Adm.Name.Name12Pattern.Match(Name);

                    // Name2 is empty both when Name is empty and when the pattern does not match,
                    // so it never returns null.
                    name2 = match.Success ? match.Groups[Telbezo.Data.Adm.Name.Name2PatternGroup].Value : string.Empty;
                }

                return name2 ?? string.Empty;
            }
        }

        #endregion

        #region Property BadgeText

        private string _badgeText = string.Empty;

        public string BadgeText
        {
            get => _badgeText;
            set
            {
                if (_badgeText != (value ?? string.Empty))
                {
                    _badgeText = value ?? string.Empty;

                    OnPropertyChanged();
                }
            }
        }

        #endregion

        protected override void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Raising Name1 and Name2 re-enters this override, but with other property names, so
            // the recursion stops after one level.
            if (propertyName == nameof(Name))
            {
                OnPropertyChanged(nameof(Name1));
                OnPropertyChanged(nameof(Name2));
            }
        }
    }

    #endregion
}
