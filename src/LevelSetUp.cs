using System.Collections.Generic;

// What a level places on the field before the player does.
public class LevelSetUp
{
	// the enemy army
	public List<ButtonArmyValues> ArmySetUp = new List<ButtonArmyValues>();
}
