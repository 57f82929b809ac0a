/*
 * Creates a new subject inside a unit of work. CreateAsync generates a fresh subject id and
 * registers a BranchAttribute and an Adm.Name for that id with the unit of work's edit context,
 * then returns the name. The branch entry is derived from the signed-in principal's branch. The
 * subject attribute given to the constructor (client or employee) is written into that entry and,
 * when a provider exists, into the subject-attribute information provider. Nothing is committed
 * here; the caller's unit of work does that.
 */
using Telbezo.Common;
using Telbezo.Common.Session;
using Telbezo.Data.Adm;
using Telbezo.Data.DataObject;
using Telbezo.Data.DataObject.Store;
using Telbezo.Data.InformationProvider;
using Telbezo.Data.Org;

namespace Telbezo.Data.UnitOfWork;

public class SubjectFactory : ISubjectFactory
{
    private IUnitOfWork uow;

    private IAuthenticationContext authenticationContext;

    private SubjectAttribute attr;

    private readonly IInformationProvider<long, Uid> _subjectAttributeInfoProvider;

    public SubjectFactory(IUnitOfWork uow, IAuthenticationContext authenticationContext, SubjectAttribute attribute,
        IInformationProviderFactory informationProviderFactory)
    {
        this.uow = uow;
        this.authenticationContext = authenticationContext;
        this.attr = attribute;
        // A null factory leaves the provider null, and CreateAsync then skips recording the
        // attribute.
        _subjectAttributeInfoProvider = informationProviderFactory?.OfSubjectAttribute();
    }

    async Task<IDataObject> ISubjectFactory.CreateAsync()
    {
        Uid subjectId = Uid.NewGuid();
        var ba = new BranchAttribute
        {
            Id = Uid.NewGuid(),
            SubjectId = subjectId
        };
        // The attribute is registered while still empty; SetBranchAttribute fills its entries
        // afterwards on the same object.
        uow.DoE.AddEntity(ba);
        await SetBranchAttribute(ba);
        var name = new Adm.Name
        {
            Id = Uid.NewGuid(),
            SubjectId = subjectId
        };
        uow.DoE.AddEntity(name);
        SetName(name, Adm.Name.EmptyName, string.Empty);
        _subjectAttributeInfoProvider?.Set(subjectId, (long)attr);
        return name;
    }

    private async Task SetBranchAttribute(BranchAttribute ba)
    {
        var header = await authenticationContext.GetPrincipal();
        var branchBaseId = BranchHelper.GetBranchBaseId(header.BranchId);
        // The entry always targets the branch built from the principal's branch base id with the
        // arguments 1 and 0, not the principal's own branch id.
        Uid branchId = BranchHelper.GetBranchId(branchBaseId, 1, 0).ToUidEx();
        var ba1 = new BranchAttributeEntry
        {
            BranchId = branchId,
            Attribute = (int)attr
        };
        ba.Entries.Add(ba1);
    }

    private void SetName(Adm.Name name, string name1, string name2)
    {
        name.Name1 = name1;
        name.Name2 = name2;
    }
}
