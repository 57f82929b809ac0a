/*
 * Unit of work that builds one UowContext at construction and exposes that context's data-object
 * read access (DoA) and edit context (DoE), along with the authentication context. ClientFactory
 * and EmployeeFactory return a new SubjectFactory on every read. Each one resolves the
 * InformationProviderFactory from the application-wide composition provider, so the subjects it
 * creates are added to this unit of work's edit context.
 */
using Telbezo.Common.Composition;
using Telbezo.Common.Configuration;
using Telbezo.Common.Session;
using Telbezo.Data.Read;

namespace Telbezo.Data.UnitOfWork;

public class TelbezoUoW : IUnitOfWork
{
    private readonly UowContext _uowContext;

    public TelbezoUoW(UoWContextBuilder uoWContextBuilder, IAuthenticationContext authenticationContext)
    {
        _uowContext = uoWContextBuilder.Build();
        AuthContext = authenticationContext;
    }

    public ISubjectFactory ClientFactory
    {
        get
        {
            var informationProviderFactory = TdAppContext.Instance.Get<ICompositionProvider>()
                .GetInstance<InformationProvider.InformationProviderFactory>();
            return new SubjectFactory(this, AuthContext, SubjectAttribute.Client, informationProviderFactory);
        }
    }

    public ISubjectFactory EmployeeFactory
    {
        get
        {
            var informationProviderFactory = TdAppContext.Instance.Get<ICompositionProvider>()
                .GetInstance<InformationProvider.InformationProviderFactory>();
            return new SubjectFactory(this, AuthContext, SubjectAttribute.Employee, informationProviderFactory);
        }
    }

    public IAuthenticationContext AuthContext { get; }

    public IDataObjectAccess DoA => _uowContext.DataObjectAccess;

    public IDataObjectEditContext DoE => _uowContext.DataObjectEditContext;
}
