/*
 * Data shapes and a Dapper query over SQL Server for people who can sign in. LoginsProvider opens
 * a connection per call and maps rows to Entry; User is a separate model that also carries the
 * user name and an optional TdIdentityId.
 */
using Microsoft.Data.SqlClient;
using Dapper;

namespace Telbezo.Identity.IdSrv.Bravizo
{
	public class LoginsProvider
	{
		string connectionString;

		public LoginsProvider(string connectionString) 
		{
			this.connectionString = connectionString;
		}

        /// <summary>
        /// Returns rows with a non-empty Benutzername or a TdIdentityId and the Status bit with
        /// value 2 clear, ordered by Nachname then Vorname; the Status column has no Entry property
        /// and is not mapped.
        /// </summary>
        public async Task<Entry[]> GetEntries(string team)
        {
            using var con = new SqlConnection(connectionString);
            await con.OpenAsync();

            var entries = await con.QueryAsync<Entry>(
                    "select p.PflegerId as Id, p.Nachname, p.Vorname, p.Status\n" +
                    "from tblPfleger p\n" +
                    "WHERE((p.Benutzername IS NOT NULL AND p.Benutzername NOT LIKE '') OR p.TdIdentityId IS NOT NULL) \n" +
                    "AND p.[Status] & CAST(2 AS smallint) = CAST(0 AS smallint)\n" +
                    "ORDER BY p.Nachname, p.Vorname\n");

			return entries?.ToArray() ?? [];
		}

		public class Entry
		{
			public int Id { get; set; }
			/// <summary>
			/// Example: Nachname A and an empty Vorname give A, the trailing space removed by Trim.
			/// </summary>
			public string Name => (Nachname + " " + Vorname).Trim();
			public string Nachname { get; set; } = string.Empty;
			public string Vorname { get; set; } = string.Empty;
		}
	}

	public class User
	{
		public int Id { get; set; }
		public string Name => (Nachname + " " + Vorname).Trim();
		public string Benutzername { get; set; } = string.Empty;
        public string Nachname { get; set; } = string.Empty;
        public string Vorname { get; set; } = string.Empty;
		public int? TdIdentityId { get; set; }
	}

}
