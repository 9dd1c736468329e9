/*
 * Runs the battle loop. Level_Manager adds the bots and sets isPlaying. Each frame the timer fires
 * at most one Hit round, and the battle ends as soon as either team has no living unit. Ui_Manager
 * then receives the result through four calls in a fixed order.
 */
using System.Collections.Generic;
using UnityEngine;

// The battle: every second each living unit hits the first living unit of the other team.
public class GameController : MonoBehaviour
{
	public Ui_Manager ui_Manager;
	public float hitTime = 1f;
	public List<Bot> bots = new List<Bot>();
	public bool isPlaying;
	float timer;

	public void AddBot(Bot bot)
	{
		bots.Add(bot);
		timer = 0;
	}

	void Update()
	{
		if (!isPlaying)
			return;

		timer += Time.deltaTime;
		if (timer >= hitTime)
		{
			// Keeps the remainder, so a 1.3 s frame leaves 0.3 s toward the next round; a very
			// long frame still fires only one round.
			timer -= hitTime;
			Hit();
		}

		bool playerStands = bots.Exists(bot => bot.playerTeam && bot.health > 0);
		bool enemyStands = bots.Exists(bot => !bot.playerTeam && bot.health > 0);
		if (playerStands && enemyStands)
			return;

		isPlaying = false;
		// If both teams die in the same round, the result is Draw.
		BattleResult result = playerStands ? BattleResult.Victory : enemyStands ? BattleResult.Defeat : BattleResult.Draw;
		ui_Manager.SaveGameOver(result);
		ui_Manager.SetGameOver(result);
		ui_Manager.SetConsumablesReward(result);
		ui_Manager.GameOverBegin();
	}

	// All hits of a round land together, so the side listed first has no edge.
	void Hit()
	{
		List<Bot> living = bots.FindAll(bot => bot.health > 0);
		foreach (Bot bot in living)
		{
			// Every unit strikes the first enemy in the living list, so all damage piles onto that
			// one target and any excess is not carried over to the next unit.
			Bot target = living.Find(other => other.playerTeam != bot.playerTeam && other.health > 0);
			if (target != null)
				target.pendingDamage += bot.damage;
		}
		foreach (Bot bot in living)
		{
			bot.health -= bot.pendingDamage;
			bot.pendingDamage = 0;
			if (bot.health <= 0)
				bot.gameObject.SetActive(false);
		}
	}

	public void Reset()
	{
		isPlaying = false;
		RemoveHeadCameraFromBot();
		foreach (Bot bot in bots)
			Destroy(bot.gameObject);
		bots.Clear();
	}

	public void RemoveHeadCameraFromBot()
	{
		ui_Manager.game_Gui.cameraHead.target = null;
	}
}
