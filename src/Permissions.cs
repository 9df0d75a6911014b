using Facebook.MiniJSON;

/// <summary>
/// An immutable pair of Facebook permission flags, both set once by the constructor and readable
/// but never changed afterwards.
/// </summary>
public class Permissions
{
    public readonly bool hasFbBasicPermissions; //Basic Permissions => [user_about_me, public_profile, email]
    public readonly bool hasFbWritePermissions; //Write Permissions => [publish_actions]
    
    public Permissions(bool hasFbBasicPermissions, bool hasFbWritePermissions)
    {
        this.hasFbBasicPermissions = hasFbBasicPermissions;
        this.hasFbWritePermissions = hasFbWritePermissions;
    }
}
