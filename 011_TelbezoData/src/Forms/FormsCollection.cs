/*
 * Declares an int-keyed set of forms for one subject text and date range, and named, typed
 * visitors that can test whether they apply and then apply to such a set.
 */
using Telbezo.Common;
using Telbezo.Data.Cqrs.DataObjects;
using Telbezo.Data.DataObject;

namespace Telbezo.Data.Forms;

public interface IFormsCollection
{
    Uid SubjectId { get; }
    Uid SubjectTextId { get; }
    DateTime Date { get; }
    DateTime To { get; }

    IEnumerable<KeyValuePair<int, IForm>> Forms { get; }

    void AddForm(IForm form);

    void RemoveForm(int key);
}

public interface IFormCollectionVisitor
{
    string Name { get; }
    int FormType { get; }

    Task Apply(IFormsCollection formsCollection);

    Task<bool> CanVisit(IFormsCollection formsCollection);
}
