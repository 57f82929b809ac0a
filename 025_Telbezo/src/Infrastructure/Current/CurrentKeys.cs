/*
 * String keys for the current branch, client, clients, client labels, contact, employee, standard
 * and standard task. The _noMediator suffix appears only in the constant names, not in their
 * values.
 */
namespace Telbezo.Infrastructure.Current;

public static class CurrentKeys
{
    public const string Branch_noMediator = "current_branch";
    public const string Client = "current_client";
    public const string Clients = "current_client_s";
    public const string ClientLabels_noMediator = "current_client_labels";
    public const string Contact = "current_contact";
    public const string Employee = "current_employee";
    public const string Standard = "current_standard";
    public const string StandardTask = "current_standardtask";
}
