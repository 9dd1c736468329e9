// The full-screen overlay that fades in and out between screens.
public class Animation_Gui : Canvas_Gui
{
}
