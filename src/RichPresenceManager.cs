/// <summary>
/// The platform's presence is a host service; this keeps the status it would publish.
/// </summary>
public static class RichPresenceManager
{
    public static string Status;

    public static void Set_MainMenu()
    {
        Status = "Main Menu";
    }
}
