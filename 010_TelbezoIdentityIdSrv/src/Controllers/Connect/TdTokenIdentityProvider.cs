/*
 * Turns a token and a database name into identity claims: the name is mapped to a connection
 * string, the user store validates the token against that database, and a null result becomes an
 * empty array rather than null.
 */
using Microsoft.AspNetCore.Mvc;
using System.Security.Claims;
using Telbezo.Identity.IdSrv.Bravizo;

namespace Telbezo.Identity.IdSrv.Controllers.Connect;

public class TdTokenIdentityProvider
{
  private readonly UserStore userStore;
  private readonly ConnectionStringProvider connectionStringProvider;

  public TdTokenIdentityProvider(UserStore userStore, ConnectionStringProvider connectionStringProvider)
  {
    this.userStore = userStore;
    this.connectionStringProvider = connectionStringProvider;
  }

  public async Task<Claim[]> GetClaims(string token, string db)
  {
    var connectionString = connectionStringProvider.ForDB(db);
    var result = await userStore.ValidateTokenAndReturnIdentityClaims(token, connectionString);
    return result ?? [];
  }
}
