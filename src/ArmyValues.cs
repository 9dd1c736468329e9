using UnityEngine;

// A row of the troop table.
public class ArmyValues
{
	public Army army;
	public int price;
	public Sprite sprite;
	public int health;
	public int damage;
}
