// Plain stand-in for the repository's user, role and site-map integration (the sign-in side of a web host), which is not
// part of the source. The data context creates it; nothing in the program calls it. It knows no user, role or page:
// every sign-in, password change and deletion is refused, and every lookup answers empty.
namespace Draritix.Producer.Data
{
    using System;
    using Draritix.Data;

    /// <summary>
    /// The integration manager of the data context: knows no user, role or site-map node, and refuses every change.
    /// </summary>
    public class IntegrationManager : IIntegrationManager
    {
        public bool ChangePassword(string username, string oldPassword, string newPassword)
        {
            return false;
        }

        public bool DeleteUser(string username, bool deleteAllRelatedData)
        {
            return false;
        }

        public UserInfo GetUser(string username)
        {
            return null;
        }

        public bool ValidateUser(string username, string password)
        {
            return false;
        }

        public string[] FindUsersInRole(string roleName, string username)
        {
            return Array.Empty<string>();
        }

        public string[] GetAllRoles()
        {
            return Array.Empty<string>();
        }

        public string GetPassword(string username, string answer)
        {
            return null;
        }

        public string[] GetRolesForUser(string username)
        {
            return Array.Empty<string>();
        }

        public PrivilegeInfo GetUserPrivilege(string username, string privilege)
        {
            return null;
        }

        public string[] GetUsersInRole(string roleName)
        {
            return Array.Empty<string>();
        }

        public bool IsUserInRole(string username, string roleName)
        {
            return false;
        }

        public bool RoleExists(string roleName)
        {
            return false;
        }

        public SiteMapInfo FindSiteMapNode(string rawUrl)
        {
            return null;
        }

        public SiteMapInfo[] GetChildNodes(string nodeKey)
        {
            return Array.Empty<SiteMapInfo>();
        }

        public SiteMapInfo GetParentNode(string nodeKey)
        {
            return null;
        }

        public SiteMapInfo GetRootNodeCore(string rootNodeKey)
        {
            return null;
        }
    }
}
