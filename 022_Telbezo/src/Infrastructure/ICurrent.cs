using System;
using System.Collections.Generic;

namespace Telbezo.Infrastructure
{
    /// <summary>
    /// Supplies the selectable values for a current-item property and a text describing them.
    /// </summary>
    public interface ICurrentOptions<T>
    {
        IEnumerable<T> Options { get; }

        string GetOptionsDescription();
    }

    /// <summary>
    /// Adds the selected items for when IsMultiselect permits more than one selection.
    /// </summary>
    public interface ICurrentWithIsMultiselect<T> : ICurrent<T>, ICurrent, IWithIsMultiselect
    {
        IEnumerable<T> SelectedItems
        {
            get;
        }
    }

    public interface ICurrent<T> : ICurrent
    {
        T Current { get; set; }

        /// <summary>
        /// Declared new, so it hides any same-named ICurrent member and carries typed change
        /// arguments.
        /// </summary>
        new event EventHandler<CurrentChanged2EventArgs<T>> CurrentChanged3;
    }
}
