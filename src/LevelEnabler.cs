public class LevelEnabler
{
    // Set once the Facebook share's coin reward has been given.
    public static bool SharedDone;
}
