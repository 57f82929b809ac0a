using System;
using System.Linq;
using Telbezo.Common;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Store;

namespace Telbezo.Data.DataObject
{
    /// <summary>
    /// Extension methods for <see cref="ISubjectText"/>.
    /// This can be used to retrieve typed versions of an <see cref="ISubjectText"/> 
    /// or <see cref="IIdSubjectText"/>.
    /// </summary>
    public static class ISubjectTextExtensions
    {
        /// <summary>
        /// Gets all basic information about a <see cref="ISubjectText"/>.
        /// </summary>
        /// <param name="subjectText">Text which information should be retrieved.</param>
        /// <returns>An object containing all basic information about the <see cref="ISubjectText"/>.</returns>
        public static DataObjectInfo GetDataObjectInfo(this ISubjectText subjectText)
        {
            return new DataObjectInfo(subjectText.DataObjectType, subjectText.TypeId);
        }

        /// <summary>
        /// Returns the date until which the subject text is valid.
        /// </summary>
        /// <param name="subjectText">Subject text to retrieve information from.</param>
        /// <returns>The validity date.</returns>
        public static LocalDate GetValidUntil(this ISubjectText subjectText)
        {
            if (subjectText == null) new ArgumentNullException(nameof(subjectText));
            // Takes the first date offered when the search starts at LocalDate.MinDate and treats
            // it as the end of validity. If the text offers no dates at all, First() throws
            // InvalidOperationException.
            return subjectText.GetAvailableDates(LocalDate.MinDate).First().Date;
        }


        /// <summary>
        /// Creates a data access object for accessing a data object.
        /// Operations will work with a database connection that only allows read operations.
        /// </summary>
        /// <typeparam name="T">Type to which an object should be created.</typeparam>
        /// <param name="subjectText">Data reference to build object from.</param>
        /// <returns>An object to access a data object.</returns>
        public static T GetReadOnlyDataObject<T>(this ISubjectText subjectText) where T : IDataObject
        {
            if (subjectText == null) new ArgumentNullException(nameof(subjectText));
            // A request for the base interface itself is routed to the registry, which picks the
            // concrete type from the text. The cast to T always succeeds here because T is
            // IDataObject in this branch. Every other T goes through the factory for that type.
            if (typeof(T) == typeof(IDataObject)) return (T)UnspecificDataObjectTypeRegistry.Instance.Create(subjectText);
            return DataObjectFactory<T>.Instance.Create(subjectText);
        }

        /// <summary>
        /// Creates a data access object for accessing a data object.
        /// Operations will work with a database connection that only allows read operations.
        /// </summary>
        /// <param name="subjectText">Data reference to build object from.</param>
        /// <returns>An object to access a data object.</returns>
        public static IDataObject GetReadOnlyDataObject( this ISubjectText subjectText)
        {
            if (subjectText == null) new ArgumentNullException(nameof(subjectText));
            // The registry decides the concrete type, so callers get only the IDataObject view and
            // must test or cast for anything more specific.
            return UnspecificDataObjectTypeRegistry.Instance.Create(subjectText);
        }

        /// <summary>
        /// Creates a data access object for accessing a data object.
        /// Operations will work with a database connection that only allows read operations.
        /// </summary>
        /// <typeparam name="T">Type to which an object should be created.</typeparam>
        /// <param name="subjectText">Data reference to build object from.</param>
        /// <param name="date">Date to validate version against.</param>
        /// <returns>An object to access a data object.</returns>
        public static T GetReadOnlyDataObject<T>(this ISubjectText subjectText, LocalDate date) where T : IDataObject
        {
            if (subjectText == null) new ArgumentNullException(nameof(subjectText));
            // Unlike the undated generic overload, there is no branch for T being IDataObject, so
            // that request goes to DataObjectFactory<IDataObject> rather than the registry. The
            // date is passed on to select which version is checked.
            return DataObjectFactory<T>.Instance.Create(subjectText,date);
        }

        /// <summary>
        /// Creates a data access object for accessing a data object.
        /// Operations will work with a database connection that only allows read operations.
        /// </summary>
        /// <param name="subjectText">Data reference to build object from.</param>
        /// <param name="date">Date to validate version against.</param>
        /// <returns>An object to access a data object.</returns>
        public static IDataObject GetReadOnlyDataObject(this ISubjectText subjectText, LocalDate date)
        {
            if (subjectText == null) new ArgumentNullException(nameof(subjectText));
            // Same as the undated registry call, except the date is passed on so the registry can
            // check the version against it.
            return UnspecificDataObjectTypeRegistry.Instance.Create(subjectText, date);
        }
    }
}
