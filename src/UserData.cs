/// <summary>
/// Holds global flags; the tests set and check adRemoved.
/// </summary>
public static class UserData
{
    public static bool adRemoved;
}
