/// <summary>
/// Keeps one static count that each ClickedOnBtn call raises by one.
/// </summary>
public class ClickCounter
{
    public static int clicks = 0;

    public static void ClickedOnBtn()
    {
        clicks++;
    }
}
