// Stand-in, for Mono on Linux, for the Windows access-control calls that BuildList makes and
// that Mono lacks (Directory.GetAccessControl, WindowsIdentity.GetCurrent().User and .Groups, and
// enumerating an IdentityReferenceCollection). These global types win over System.IO.Directory and
// the System.Security.Principal types of the same names in the program that references this
// assembly. They read the folder's real owner, group and mode bits as allow rules: owner
// S-1-22-1-<uid>, group S-1-22-2-<gid>, others Everyone S-1-1-0.
using System;
using System.Collections.Generic;
using System.Security.AccessControl;
using System.Security.Principal;
using Mono.Unix;
using Mono.Unix.Native;

public static class Directory
{
    public static DirectorySecurity GetAccessControl(string path)
    {
        return new DirectorySecurity(UnixFileSystemInfo.GetFileSystemEntry(path.Replace('\\', '/')));
    }
}

public class DirectorySecurity
{
    private readonly UnixFileSystemInfo entry;

    public DirectorySecurity(UnixFileSystemInfo entry)
    {
        this.entry = entry;
    }

    public AuthorizationRuleCollection GetAccessRules(bool includeExplicit, bool includeInherited, Type targetType)
    {
        FileAccessPermissions bits = entry.FileAccessPermissions;
        AuthorizationRuleCollection rules = new AuthorizationRuleCollection();
        AddRule(rules, "S-1-22-1-" + entry.OwnerUserId, bits, FileAccessPermissions.UserRead,
            FileAccessPermissions.UserWrite, FileAccessPermissions.UserExecute);
        AddRule(rules, "S-1-22-2-" + entry.OwnerGroupId, bits, FileAccessPermissions.GroupRead,
            FileAccessPermissions.GroupWrite, FileAccessPermissions.GroupExecute);
        AddRule(rules, "S-1-1-0", bits, FileAccessPermissions.OtherRead,
            FileAccessPermissions.OtherWrite, FileAccessPermissions.OtherExecute);
        return rules;
    }

    private static void AddRule(AuthorizationRuleCollection rules, string sid, FileAccessPermissions bits,
        FileAccessPermissions read, FileAccessPermissions write, FileAccessPermissions execute)
    {
        FileSystemRights rights = 0;
        if ((bits & read) != 0) { rights |= FileSystemRights.Read; }
        if ((bits & write) != 0) { rights |= FileSystemRights.Write; }
        if ((bits & execute) != 0) { rights |= FileSystemRights.Traverse; }
        if (rights != 0)
        {
            rules.AddRule(new FileSystemAccessRule(new SecurityIdentifier(sid), rights, AccessControlType.Allow));
        }
    }
}

public class WindowsIdentity
{
    public SecurityIdentifier User { get; private set; }
    public IdentityReferenceCollection Groups { get; private set; }

    public static WindowsIdentity GetCurrent()
    {
        WindowsIdentity identity = new WindowsIdentity();
        identity.User = new SecurityIdentifier("S-1-22-1-" + Syscall.getuid());
        identity.Groups = new IdentityReferenceCollection();
        identity.Groups.Add(new SecurityIdentifier("S-1-22-2-" + Syscall.getgid()));
        identity.Groups.Add(new SecurityIdentifier("S-1-1-0"));
        return identity;
    }
}

public class IdentityReferenceCollection : List<IdentityReference>
{
}
