// Stand-in for the Android immersive full-screen plugin (AndroidFullScreen). Not the plugin: there
// is no system UI to hide here, so the call does nothing.
public static class AndroidFullScreen
{
    public static void HideSystemUI() { }
}
