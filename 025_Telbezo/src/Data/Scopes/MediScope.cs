namespace Telbezo.Data.Scopes;

// The medication scopes Data/Poco/AutofacModule registers for the views. No view of this tree
// reads them, so they carry no data yet.

public class MediScope
{
}

public class MediDataScope
{
}
