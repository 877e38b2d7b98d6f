/// <summary>
/// Holds no members, so it stores no friend details at all.
/// </summary>
public class FriendsDetails
{
}
