using System;
using System.Collections.Generic;

namespace Telbezo.Infrastructure
{
    /// <summary>
    /// The untyped view of a current-item holder, for code that handles holders of any type.
    /// </summary>
    public interface ICurrent
    {
        object Current { get; set; }

        event EventHandler<EventArgs> CurrentChanged2;
    }

    /// <summary>
    /// Carries the value the holder changed to.
    /// </summary>
    public class CurrentChanged2EventArgs<T>(T toEntity) : EventArgs
    {
        public T ToEntity { get; } = toEntity;
    }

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
