/*
 * Applies identity changes through an Entity Framework Core context: tenant and role memberships,
 * claims and secrets, subjects, U2F and FIDO2 devices, and tenants or deployments. The claim,
 * secret, subject and device methods first pass the operation name and arguments to the injected
 * validator and stop with an exception if it rejects them. Each change is saved with
 * SaveChangesAsync and only then handed to the inherited Persist as a matching command object, so
 * a failed save means no command is issued. Device ids are routed by DeviceIdStrategy to the U2F
 * or FIDO2 table, and tenant ids that start with DeploymentPrefix address Deployment rows instead
 * of Tenant rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using System.Threading.Tasks;
using UAParser;
using Telbezo.Identity.Legacy.Commands;
using Telbezo.Identity.Legacy.Model;
using Telbezo.Identity.Legacy.Validation;
using Telbezo.Identity.Model;

namespace Telbezo.Identity.Legacy
{
    /// <summary>
    /// Adds the write operations to the inherited repository, reusing its _dbContext, _logger,
    /// Persist and the GetUserId/GetSubjectId conversions between string subject ids and numeric
    /// user ids.
    /// </summary>
    public class IdentityRepository2 : IdentityRepository, IIdentityRepository2
    {
        /// <summary>
        /// Consulted at the start of every claim, secret, subject and device change; the tenant
        /// methods and GetNewSubjectId do not use it.
        /// </summary>
        IdentityOperationValidator _validator;
        /// <summary>
        /// May be null; GetCurrentUserId checks for that before using it.
        /// </summary>
        IAuthenticationContext _authenticationContext;
        public IdentityRepository2(TdIdentityDbContext dbContext, IdentityOperationValidator validator, IAuthenticationContext authenticationContext, Microsoft.Extensions.Logging.ILogger<IdentityRepository> logger) : base(dbContext, logger)
        {
            _validator = validator;
            _authenticationContext = authenticationContext;
        }

        public async Task AddClaim(string subjectId, string type, string value)
        {
            // The context carries this repository, the operation name and the raw arguments; a
            // rejected result is logged as a warning and thrown as InvalidOperationException
            // before anything touches the database.
            var validationResult = _validator.Check(new ValidationContext(this, "AddClaim", subjectId, type, value));
            if (!validationResult.IsValid)
            {
                _logger?.LogWarning(validationResult.Message, Array.Empty<object>());
                throw new InvalidOperationException(validationResult.Message);
            }
            // Only "tenant" and "role" are handled; any other type passes validation but then
            // throws NotImplementedException, before any save or Persist.
            switch (type)
            {
                case "tenant":
                    // The tenant is matched by name; if none exists, no membership row is added,
                    // yet the save and the Persist call below still run.
                    var tenant = await _dbContext.Tenants.Where(x => x.Name == value).FirstOrDefaultAsync();
                    if (tenant != null)
                    {
                        _dbContext.UserTenants.Add(new UserTenant { UserId = GetUserId(subjectId), Tenant = tenant });
                    }
                    break;
                case "role":
                    // With createIfNotExists set, a missing role is inserted and saved inside
                    // GetRoleId, so the role row is committed before the membership row is even
                    // added.
                    var roleId = await GetRoleId(value, true);
                    _dbContext.UserRoles.Add(new UserRole { UserId = GetUserId(subjectId), RoleId = roleId });
                    break;
                default:
                    throw new NotImplementedException("AddClaim: " + type);
            }
            // Save comes first so that Persist is reached only if the database accepted the
            // change.
            await _dbContext.SaveChangesAsync();
            await Persist(new AddClaimCommand(subjectId, type, value));
        }

        public async Task RemoveClaim(string subjectId, string type, string value)
        {
            var validationResult = _validator.Check(new ValidationContext(this, "RemoveClaim", subjectId, type, value));
            if (!validationResult.IsValid)
            {
                _logger?.LogWarning(validationResult.Message, Array.Empty<object>());
                throw new InvalidOperationException(validationResult.Message);
            }
            switch (type)
            {
                case "tenant":
                    // The membership is found through the user id and the tenant's name via the
                    // navigation property; when absent, nothing is removed but the command is
                    // still persisted.
                    var ut = await _dbContext.UserTenants.Where(x => x.UserId == GetUserId(subjectId) && x.Tenant.Name == value).FirstOrDefaultAsync();
                    if (ut != null)
                    {
                        _dbContext.UserTenants.Remove(ut);
                    }
                    break;
                case "role":
                    // The role membership is matched by role name through the navigation property,
                    // not by role id, and the Role row itself is left in place.
                    var ur = await _dbContext.UserRoles.Where(x => (x.UserId == GetUserId(subjectId) && x.Role.Name == value)).FirstOrDefaultAsync();
                    if (ur != null)
                    {
                        _dbContext.UserRoles.Remove(ur);
                    }
                    break;
                default:
                    throw new NotImplementedException("GetClaim: " + type);
            }
            await _dbContext.SaveChangesAsync();
            await Persist(new RemoveClaimCommand(subjectId, type, value));
        }

        public async Task SetClaim(string subjectId, string type, string value)
        {
            var validationResult = _validator.Check(new ValidationContext(this, "SetClaim", subjectId, type, value));
            if (!validationResult.IsValid)
            {
                _logger?.LogWarning(validationResult.Message, Array.Empty<object>());
                throw new InvalidOperationException(validationResult.Message);
            }
            // ClaimSurrogate.Create receives the claim type and a delegate that loads the user
            // row; assigning Value on the returned object is what produces the tracked change
            // saved next.
            var claim = await ClaimSurrogate.Create(type, () => _dbContext.Users.Where(x => x.Id == GetUserId(subjectId)).FirstOrDefaultAsync());
            claim.Value = value;
            await _dbContext.SaveChangesAsync();
            await Persist(new SetClaimCommand(subjectId, type, value));
        }

        public async Task SetSecret(string subjectId, string type, string value)
        {
            var validationResult = _validator.Check(new ValidationContext(this, "SetSecret", subjectId, type, value));
            if (!validationResult.IsValid)
            {
                _logger?.LogWarning(validationResult.Message, Array.Empty<object>());
                throw new InvalidOperationException(validationResult.Message);
            }
            // Same surrogate path as SetClaim; only the validation operation name and the
            // persisted command type differ.
            var secret = await ClaimSurrogate.Create(type, () => _dbContext.Users.Where(x => x.Id == GetUserId(subjectId)).FirstOrDefaultAsync());
            secret.Value = value;
            await _dbContext.SaveChangesAsync();
            await Persist(new SetSecretCommand(subjectId, type, value));
        }

        public async Task RemoveSubject(string subjectId)
        {
            var validationResult = _validator.Check(new ValidationContext(this, "RemoveSubject", subjectId));
            if (!validationResult.IsValid)
            {
                _logger?.LogWarning(validationResult.Message, Array.Empty<object>());
                throw new InvalidOperationException(validationResult.Message);
            }
            // Changelog rows naming this user as ChangedById are detached (set to null) and saved
            // first, so the later user delete leaves no changelog rows pointing at the removed
            // user.
            var id = GetUserId(subjectId);
            var myChanges = await _dbContext.Changelog.Where(x => x.ChangedById == id).ToArrayAsync();
            foreach (var c in myChanges)
            {
                c.ChangedById = null;
            }
            await _dbContext.SaveChangesAsync();
            var user = await _dbContext.Users.Where(x => x.Id == id).FirstOrDefaultAsync();
            _dbContext.Users.Remove(user);
            await _dbContext.SaveChangesAsync();
            // Two commands are issued for one subject removal, one for claims and one for secrets,
            // in that order.
            await Persist(new RemoveSubjectFromClaimsCommand(subjectId));
            await Persist(new RemoveSubjectFromSecretsCommand(subjectId));
        }

        public async Task AddU2FDevice(string subjectId, Model.U2FDevice device)
        {
            var validationResult = _validator.Check(new ValidationContext(this, "AddU2FDevice", subjectId, device));
            if (!validationResult.IsValid)
            {
                _logger?.LogWarning(validationResult.Message, Array.Empty<object>());
                throw new InvalidOperationException(validationResult.Message);
            }
            // A new database entity is built from the model device's fields and bound to the
            // subject's user id; the caller's model object, not the entity, goes into the command.
            var newDevice = Identity.Model.U2FDevice.Create(device.AttestationCert, device.KeyHandle, device.PublicKey, device.AppId);
            newDevice.UserId = GetUserId(subjectId);
            _dbContext.U2FDevices.Add(newDevice);
            await _dbContext.SaveChangesAsync();
            await Persist(new AddU2FDeviceCommand(subjectId, device));
        }

        public async Task AddFido2Device(string subjectId, Identity.Model.Fido2Device device)
        {
            var validationResult = _validator.Check(new ValidationContext(this, "AddFido2Device", subjectId, device));
            if (!validationResult.IsValid)
            {
                _logger?.LogWarning(validationResult.Message, Array.Empty<object>());
                throw new InvalidOperationException(validationResult.Message);
            }
            // Here the passed database entity is added as is; after saving, a Model.Fido2Device
            // copy built from its fields is what the command carries.
            _dbContext.Fido2Devices.Add(device);
            await _dbContext.SaveChangesAsync();
            var cloneDevice = Model.Fido2Device.Create(
                device.DeviceId,
                device.CredentialId,
                device.PublicKey,
                device.UserHandle,
                device.Created,
                device.Rp
                );
            await Persist(new AddFido2DeviceCommand(subjectId, cloneDevice));
        }

        public async Task RemoveU2FDevice(string subjectId, string deviceId)
        {
            var validationResult = _validator.Check(new ValidationContext(this, "RemoveU2FDevice", subjectId, deviceId));
            if (!validationResult.IsValid)
            {
                _logger?.LogWarning(validationResult.Message, Array.Empty<object>());
                throw new InvalidOperationException(validationResult.Message);
            }
            // The device id string decides which table is searched; a type other than U2f or Fido2
            // matches no case, so the method returns without saving or persisting.
            var deviceType = DeviceIdStrategy.GetDeviceType(deviceId);

            switch (deviceType)
            {
                case DeviceType.U2f:

                    // The lookup requires both the converted device id and the subject's user id,
                    // so a device owned by another subject is not found; a miss skips the save and
                    // the Persist.
                    var existingU2fDevice = await _dbContext.U2FDevices.Where(x => x.Id == Identity.Model.U2FDevice.LetterToInt(deviceId) && x.UserId == GetUserId(subjectId)).FirstOrDefaultAsync();
                    if (existingU2fDevice != null)
                    {
                        _dbContext.U2FDevices.Remove(existingU2fDevice);
                        await _dbContext.SaveChangesAsync();
                        await Persist(new RemoveU2FDeviceCommand(subjectId, deviceId));
                    }
                    break;
                case DeviceType.Fido2:
                    var existingFido2Device = await _dbContext.Fido2Devices.Where(x => x.Id == Identity.Model.U2FDevice.LetterToInt(deviceId) && x.UserId == GetUserId(subjectId)).FirstOrDefaultAsync();
                    if (existingFido2Device != null)
                    {
                        _dbContext.Fido2Devices.Remove(existingFido2Device);
                        await _dbContext.SaveChangesAsync();
                        // The FIDO2 branch persists the same RemoveU2FDeviceCommand as the U2F
                        // branch, with the original deviceId string.
                        await Persist(new RemoveU2FDeviceCommand(subjectId, deviceId));
                    }
                    break;
            }
        }

        public async Task MoveU2FDevice(string subjectId, string deviceId)
        {
            var validationResult = _validator.Check(new ValidationContext(this, "MoveU2FDevice", subjectId, deviceId));
            if (!validationResult.IsValid)
            {
                _logger?.LogWarning(validationResult.Message, Array.Empty<object>());
                throw new InvalidOperationException(validationResult.Message);
            }
            var deviceType = DeviceIdStrategy.GetDeviceType(deviceId);

            switch (deviceType)
            {
                case DeviceType.U2f:
                    // Unlike removal, this lookup ignores the current owner, so any device with
                    // this id is reassigned to subjectId.
                    var existingU2fDevice = await _dbContext.U2FDevices.Where(x => x.Id == Identity.Model.U2FDevice.LetterToInt(deviceId)).FirstOrDefaultAsync();
                    if (existingU2fDevice != null)
                    {
                        // The previous owner is captured before UserId is overwritten so the
                        // command can record both the source and target subjects.
                        var fromSubjectID = existingU2fDevice.UserId;
                        existingU2fDevice.UserId = GetUserId(subjectId);
                        await _dbContext.SaveChangesAsync();
                        await Persist(new MoveU2FDeviceCommand(deviceId, GetSubjectId(fromSubjectID), subjectId));
                    }
                    break;
                case DeviceType.Fido2:
                    var existingFido2Device = await _dbContext.Fido2Devices.Where(x => x.Id == Identity.Model.Fido2Device.LetterToInt(deviceId)).FirstOrDefaultAsync();
                    if (existingFido2Device != null)
                    {
                        var fromSubjectID = existingFido2Device.UserId;
                        existingFido2Device.UserId = GetUserId(subjectId);
                        await _dbContext.SaveChangesAsync();
                        await Persist(new MoveU2FDeviceCommand(deviceId, GetSubjectId(fromSubjectID), subjectId));
                    }
                    break;
            }
        }

        /// <summary>
        /// An empty User row is saved so the database assigns its Id, which is then turned into a
        /// subject id; no validation or Persist is involved.
        /// </summary>
        public async Task<string> GetNewSubjectId()
        {
            var user = new User();
            _dbContext.Users.Add(user);
            await _dbContext.SaveChangesAsync();
            return GetSubjectId(user.Id);
        }

        public async Task AddTenant(string tenantId)
        {
            if (tenantId.StartsWith(DeploymentPrefix))
            {
                // Strips the prefix; for example, DeploymentPrefix followed by "abc" yields
                // deployment Id "abc". The length argument equals the remaining length, so
                // everything after the prefix is kept.
                var id = tenantId.Substring(DeploymentPrefix.Length, tenantId.Length - DeploymentPrefix.Length);
                _dbContext.Deployments.Add(new Deployment { Id = id });
            }
            else
            {
                _dbContext.Tenants.Add(new Tenant { Name = tenantId });
            }
            await _dbContext.SaveChangesAsync();
            // Persisted for both deployments and tenants, and without any validator check.
            await Persist(new AddTenantCommand(tenantId));
        }

        public async Task RemoveTenant(string tenantId)
        {
            if (tenantId.StartsWith(DeploymentPrefix))
            {
                string id = tenantId.Substring(DeploymentPrefix.Length, tenantId.Length - DeploymentPrefix.Length);

                var deployment = await _dbContext.Deployments.Where(x => x.Id == id).FirstOrDefaultAsync();
                if (deployment != null)
                {
                    _dbContext.Deployments.Remove(deployment);
                    await _dbContext.SaveChangesAsync();
                }
            }
            else
            {
                var tenant = await _dbContext.Tenants.Where(x => x.Name == tenantId).FirstOrDefaultAsync();
                if (tenant != null)
                {
                    _dbContext.Tenants.Remove(tenant);
                    await _dbContext.SaveChangesAsync();
                }
            }
            // Persist runs even when no matching deployment or tenant was found and nothing was
            // deleted.
            await Persist(new RemoveTenantCommand(tenantId));
        }
        public async Task SetTenantClaim(string tenantId, string type, string value)
        {
            if (tenantId.StartsWith(DeploymentPrefix))
            {
                string id = tenantId.Substring(DeploymentPrefix.Length, tenantId.Length - DeploymentPrefix.Length);
                var deployment = await _dbContext.Deployments.Where(x => x.Id == id).FirstOrDefaultAsync();
                if (deployment != null)
                {
                    // Only "endpoint", "squirrelurl" and "feature" are applied to deployments;
                    // other types leave the row unchanged.
                    switch (type)
                    {
                        case "endpoint":
                            deployment.Endpoint = value;
                            break;
                        case "squirrelurl":
                            deployment.SquirrelUrl = value;
                            break;
                        case "feature":
                            deployment.Features = value;
                            break;
                    }
                }
            }
            else
            {
                var tenant = await _dbContext.Tenants.Where(x => x.Name == tenantId).FirstOrDefaultAsync();
                if (tenant != null)
                {
                    // Tenants accept "deployment" and "feature"; any other type is silently
                    // ignored.
                    switch (type)
                    {
                        case "deployment":
                            tenant.Deployment = value;
                            break;
                        case "feature":
                            tenant.Features = value;
                            break;
                    }
                }
            }
            // Saving and persisting happen only when the context tracks a change: a missing row,
            // an unhandled type, or a value equal to the stored one (Entity Framework Core
            // compares against the original snapshot) produces no command.
            if (_dbContext.ChangeTracker.HasChanges())
            {
                await _dbContext.SaveChangesAsync();
                await Persist(new SetTenantsClaimCommand(tenantId, type, value));
            }
        }

        /// <summary>
        /// The queries run synchronously and the results are wrapped with Task.FromResult; null is
        /// returned for an unknown device, a miss, or an unrecognized device type.
        /// </summary>
        public Task<DeviceSearchResult> GetDevice(string deviceId)
        {
            var deviceType = DeviceIdStrategy.GetDeviceType(deviceId);

            switch (deviceType)
            {
                case DeviceType.U2f:
                    var u2fdevice = _dbContext.U2FDevices.Where(x => x.Id == Identity.Model.U2FDevice.LetterToInt(deviceId)).FirstOrDefault();
                    if (u2fdevice == null)
                    {
                        return Task.FromResult<DeviceSearchResult>(null);
                    }
                    // The owning subject id and the converted device model are combined into the
                    // search result.
                    return Task.FromResult(DeviceSearchResult.Create(GetSubjectId(u2fdevice.UserId), GetU2fDevice(u2fdevice)));

                case DeviceType.Fido2:
                    var fido2device = _dbContext.Fido2Devices.Where(x => x.Id == Identity.Model.Fido2Device.LetterToInt(deviceId)).FirstOrDefault();
                    if (fido2device == null)
                    {
                        return Task.FromResult<DeviceSearchResult>(null);
                    }
                    return Task.FromResult(DeviceSearchResult.Create(GetSubjectId(fido2device.UserId), GetFido2Device(fido2device)));
            }
            return Task.FromResult<DeviceSearchResult>(null);
        }

        async Task<int> GetRoleId(string role, bool createIfNotExists)
        {
            // Because Id is an int, FirstOrDefaultAsync yields 0 when no role has this name, and 0
            // is treated as not found.
            int roleId = await _dbContext.Roles.Where(x => x.Name == role).Select(x => x.Id).FirstOrDefaultAsync();
            if (roleId == 0 & createIfNotExists)
            {
                // The new role is saved immediately so the database-generated Id is available to
                // return.
                var r = new Role { Name = role };
                _dbContext.Roles.Add(r);
                await _dbContext.SaveChangesAsync();
                roleId = r.Id;
            }
            return roleId;
        }


        /// <summary>
        /// Supplies the current user id to the base repository; with no authentication context it
        /// reports null instead of calling through.
        /// </summary>
        protected override Task<int?> GetCurrentUserId()
        {
            if (_authenticationContext == null)
            { 
                return Task.FromResult<int?>(null);
            }
            return _authenticationContext.GetCurrentUserId();
        }
    }
}
