// One campaign level.
public class LevelValues
{
	public LevelDesign design;
	public LevelSetUp levelSetUp = new LevelSetUp();
	public int gold;
	public int army;
	/// <summary>
	/// True only when bossReward is above zero, which is how MainScene.Level sets it.
	/// </summary>
	public bool isBossLevel;
	public int bossReward;
}
