/// <summary>
/// Loading screen that holds only its delay, two seconds by default.
/// </summary>
public class Loading_Gui : Canvas_Gui
{
	public float Loading_Delay = 2f;
}
