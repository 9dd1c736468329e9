using UnityEngine;
using UnityEngine.UI;

// The level tiles of the settings screen's level-stats panel.
public class LevelStats_Gui : MonoBehaviour
{
	public RectTransform scrollView;
	public Image img1_Row1;
	public Vector2 img_Size = new Vector2(200, 200);
	public float img1PosX = 150;
	public float img2PosX = 400;
	public float imgY = -150;
	public float imgDiffY = 250;
	public Sprite completed;
	public Sprite incompleted;
}
