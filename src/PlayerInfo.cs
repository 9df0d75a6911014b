/*
 * Holds a player's profile fields as read-only strings set once at construction, with a ToString
 * that lists them all for logging.
 */
using Facebook.MiniJSON;

public class PlayerInfo
{
    public readonly string firstName;
    public readonly string lastName;
    public readonly string fullName;
    public readonly string id;
    public readonly string gender;
    public readonly string urlProfilePic;
    public readonly string email;
    
    /// <summary>
    /// Every field starts as an empty string, so a default instance never holds null.
    /// </summary>
    public PlayerInfo()
    {
        firstName = string.Empty;
        lastName = string.Empty;
        fullName = string.Empty;
        id = string.Empty;
        gender = string.Empty;
        urlProfilePic = string.Empty;
        email = string.Empty;
    }

    /// <summary>
    /// Values are stored as given, with no null or format checks.
    /// </summary>
    public PlayerInfo(string firstName, string lastName, string fullName, string id,
        string gender, string urlProfilePic, string email)
    {
        this.firstName = firstName;
        this.lastName = lastName;
        this.fullName = fullName;
        this.id = id;
        this.gender = gender;
        this.urlProfilePic = urlProfilePic;
        this.email = email;
    }

    public override string ToString()
    {
        // The order here differs from the field order: full name, id and picture come first.
        return string.Format("[Name: {0}], [Id: {1}], [Pic: {2}], [First: {3}], [Last: {4}], [Gender: {5}] [Email: {6}]", fullName, id, urlProfilePic, firstName, lastName, gender, email);
    }
}
