// Stand-in of the AndroidStatusBar plug-in: holds the status bar's state; there is no device bar to change.
public static class AndroidStatusBar
{
    public enum States { Unknown, Visible, VisibleOverContent, TranslucentOverContent, Hidden }
    public static bool dimmed { get; set; }
    public static States statusBarState { get; set; }
}
