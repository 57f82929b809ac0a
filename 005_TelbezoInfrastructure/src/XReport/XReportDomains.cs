namespace Telbezo.Infrastructure.XReport;
    
public static class XReportDomains
{
    // real enums not possible due to result missmatch of SetDomain
    public const string PrintCare = "xReportdomain_PrintCare";
    public const string Masterdata = "xReportdomain_Masterdata";
}
