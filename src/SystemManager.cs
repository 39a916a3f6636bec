/// <summary>
/// Holds a static day number and load-start flag; Reset restores both defaults.
/// </summary>
public class SystemManager
{
    public static int day = 0;

    public static bool isLoadStart = false;

    public static void Reset()
    {
        day = 0;
        isLoadStart = false;
    }
}
