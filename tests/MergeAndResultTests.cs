/*
 * Runs gameplay scenes to check merging heroes by drag, moving a hero to an empty slot, and the
 * speed button. It also follows the win flow from the last enemy's death through the result panel,
 * payouts and ad doubling to the return to level select. Heroes are placed by tapping slot
 * positions with the enemy spawner off, and input is driven by setting the mouse and stepping
 * frames.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MergeAndResultTests
{
	static PlayerController Hero (string slot) { return World.Get<PlayerController> ("Characters_dummy/" + slot); }

	static int Heroes { get { return Host.Find ("Characters_dummy").transform.childCount; } }

	// Base heroes in slots 0 (-3.4, 2.4) and 1 (-2.2, 2.4), past their create clip, and no waves.
	static MainGame TwoHeroes (int coins)
	{
		MainGame game = World.ToGameplay (1, 1);
		GameObject.FindGameObjectWithTag ("EnemySpawn").SetActive (false);
		Host.Tap (-3.4f, 2.4f);
		Host.Tap (-2.2f, 2.4f);
		// UpdateCoin takes a change, so passing the difference leaves exactly the requested coins.
		game.UpdateCoin (coins - game.coin);
		Engine.Run (0.6f);
		return game;
	}

	// Holding first shifts the release to a frame of one or of two fixed steps.
	static void Drag (int holdFrames, float x1, float y1, float x2, float y2)
	{
		Input.SetMouse (true, Camera.main.WorldToScreenPoint (new Vector3 (x1, y1, 0)));
		for (int i = 0; i < holdFrames; i++)
			Engine.Frame ();
		Host.Drag (x1, y1, x2, y2);
	}

	[Theory]
	[InlineData (0)]
	[InlineData (1)]
	public void TwoBaseHeroesOfOneLevelMergeIntoATeamHeroOfTheNextLevelForFiftyCoinsALevel (int holdFrames)
	{
		// 120 coins less 50 for a level-1 merge leaves 70. The dragged hero is absorbed into slot
		// 0, and its old slot marker shows again.
		MainGame game = TwoHeroes (120);
		// Each team hero's rank is set to its id + 1, so the merged hero's rank can be checked
		// against its type's id.
		foreach (string id in World.Setting.charID)
			PlayerPrefs.SetInt ("char_" + id + "rank", int.Parse (id) + 1);
		Drag (holdFrames, -2.2f, 2.4f, -3.4f, 2.4f);
		Engine.Frame ();
		Assert.Equal (1, Heroes);
		PlayerController merged = Hero ("0");
		Assert.Equal (2, merged.playerLevel);
		Assert.InRange (merged.playerType, 0, 5);
		Assert.Equal (int.Parse (World.Setting.charID [merged.playerType]) + 1, merged.charRank);
		Assert.Equal (70, game.coin);
		Assert.True (Host.Find ("slogs/1").activeSelf);
		Assert.False (Host.Find ("slogs/0").activeSelf);
	}

	[Theory]
	[InlineData (3, 3, 3)]
	[InlineData (2, 4, -1)]
	public void SameTypesMergeIntoTheirTypeAndOthersIntoAnotherTeamType (int dragged, int target, int expected)
	{
		TwoHeroes (120);
		Hero ("1").playerType = dragged;
		Hero ("0").playerType = target;
		Host.Drag (-2.2f, 2.4f, -3.4f, 2.4f);
		Engine.Frame ();
		int type = Hero ("0").playerType;
		// A negative expected value selects the check that the new type differs from both sources
		// and from 99.
		if (expected >= 0)
			Assert.Equal (expected, type);
		else
			Assert.DoesNotContain (type, new[] { dragged, target, 99 });
		Assert.Equal (Resources.Load<GameObject> ("Character/" + World.Setting.charID [type]).GetComponent<PlayerController> ().charName, Hero ("0").charName);
	}

	[Theory]
	[InlineData (49, 1)]
	[InlineData (500, 2)]
	public void NoMergeWithoutTheCoinsOrAtDifferentLevels (int coins, int draggedLevel)
	{
		// 49 coins is one short of the 50 a merge costs, and a level-2 hero does not merge into a
		// level-1 one. In either case both heroes stay, the coins are unchanged and the dragged
		// sprite returns home.
		MainGame game = TwoHeroes (coins);
		Hero ("1").playerLevel = draggedLevel;
		Host.Drag (-2.2f, 2.4f, -3.4f, 2.4f);
		Engine.Frame ();
		Assert.Equal (2, Heroes);
		Assert.Equal (coins, game.coin);
		Assert.Equal (Vector3.zero, Host.Find ("Characters_dummy/1/char00").transform.localPosition);
	}

	[Fact]
	public void AHeroDroppedOnAnEmptySlotMovesThereAndElsewhereGoesBackWhileTheMaskSlowsTime ()
	{
		TwoHeroes (0);
		Hero ("1").curEXP = 3;
		Input.SetMouse (true, Camera.main.WorldToScreenPoint (new Vector3 (-2.2f, 2.4f, 0)));
		// Two held frames start the drag: time runs at 1.5 and the black mask shows until release
		// restores both.
		Engine.Frame ();
		Engine.Frame ();
		Assert.Equal (1.5f, Time.timeScale);
		Assert.True (Host.Find ("black_mask").activeSelf);
		Input.SetMouse (true, Camera.main.WorldToScreenPoint (new Vector3 (0, 0, 0)));
		Engine.Run (0.1f);
		Input.SetMouse (false, Input.mousePosition);
		Engine.Frame ();
		Assert.Equal (1f, Time.timeScale);
		Assert.False (Host.Find ("black_mask").activeSelf);
		Assert.Equal (Vector3.zero, Host.Find ("Characters_dummy/1/char00").transform.localPosition);

		// Dropped at (-2.2, 1.6), the hero moves into slot 3 and sits at (-2.2, 1.4). Its
		// experience of 3 is kept, showing that the same object moved.
		Drag (1, -2.2f, 2.4f, -2.2f, 1.6f);
		Engine.Frame ();
		Assert.Equal (2, Heroes);
		Assert.Equal (3, Hero ("3").curEXP);
		Assert.Equal (new Vector3 (-2.2f, 1.4f, 0), Hero ("3").transform.position);
		Assert.False (Host.Find ("slogs/3").activeSelf);
		Assert.True (Host.Find ("slogs/1").activeSelf);

		// Passing over the empty slot 1 and dropped beyond it, the hero goes back.
		Engine.Run (0.6f);
		Host.Drag (-2.2f, 1.4f, -2.2f, 3.7f);
		Engine.Frame ();
		Assert.Equal (new Vector3 (-2.2f, 1.4f, 0), Hero ("3").transform.position);
		Assert.True (Host.Find ("slogs/1").activeSelf);
	}

	[Fact]
	public void TheSpeedButtonTurnsTripleSpeedOnAndOff ()
	{
		World.ToGameplay (1, 1);
		World.Click ("btn_speed");
		Assert.Equal (3f, Time.timeScale);
		Assert.True (Host.Find ("canvasSpeedUp").activeSelf);
		World.Click ("btn_speed");
		Assert.Equal (1f, Time.timeScale);
		Assert.Equal (0.5f, World.Get<Image> ("btn_speed").color.a);
	}

	// Slays the stage's last enemy with the spawner stopped.
	static MainGame Win (int schedule)
	{
		MainGame game = World.ToGameplay (2, 3, ("playerSchedule", schedule), ("godHp", 40), ("coins", 5), ("playerCurExp", 30));
		GameObject.FindGameObjectWithTag ("EnemySpawn").SetActive (false);
		// The god's HP falls from 40 to 30, which the result shows as 75.00%, and 125 seconds
		// shows as 02m05s.
		game.UpdateHp (-10);
		game.gameTime = 125;
		EnemyController last = Object.Instantiate (Prefabs.Enemy, new Vector3 (5, 0, 0), Quaternion.identity).GetComponent<EnemyController> ();
		last.GetComponent<EnemyStatus> ().isLastEnemy = true;
		// One frame lets the new enemy start before its HP is zeroed and UpdateHp runs its death.
		Engine.Frame ();
		last.curHp = 0;
		last.UpdateHp ();
		Engine.Run (0.1f);
		return game;
	}

	[Theory]
	[InlineData (8, 9)]
	[InlineData (12, 12)]
	public void WinningTheNewestLevelAdvancesProgress (int schedule, int after)
	{
		// Schedule 8 is chapter 2 stage 3, the level being won, so progress moves to 9. At 12
		// progress is already past it and nothing changes.
		Win (schedule);
		Assert.True (Host.Find ("CanvasResult").activeSelf);
		Assert.Equal (after, PlayerPrefs.GetInt ("playerSchedule"));
		Assert.Equal (after, World.Setting.playerSchedule);
	}

	[Fact]
	public void TheResultShowsTheRunPaysItInAndOkReturnsWithTheNextStageOpen ()
	{
		MainGame game = Win (8);
		Assert.Equal ("02m05s", World.Text ("txt_time"));
		Assert.Equal ("75.00%", World.Text ("txt_hp_remain"));
		Assert.Equal ("x 40", World.Text ("txt_exp"));
		Assert.Equal ("x " + (70 + game.GetPlasticCoins), World.Text ("txt_coins"));
		Engine.Run (1.5f);
		// The 5 saved coins are added to the reward of 70 plus the collected coins. 30 + 40
		// experience at level 1 ends at level 2 with 20 of 80, so 50 went to the level.
		Assert.Equal (75 + game.GetPlasticCoins, PlayerPrefs.GetInt ("coins"));
		Assert.Equal (2, PlayerPrefs.GetInt ("playerLevel"));
		Assert.Equal (20, PlayerPrefs.GetInt ("playerCurExp"));
		Assert.Equal ("2", World.Text ("txt_top_level"));
		Assert.Equal ("20/80", World.Text ("txt_top_exp"));

		World.Click ("btn_ok");
		Engine.Run (1);
		Assert.True (World.Loaded ("ui01_select_level"));
		Assert.False (World.Loaded ("ui04_gameplay_02"));
		Assert.Equal (4, World.Get<LevelState> ("chapter_2").curStage);
		Assert.Equal ("20/80", World.Text ("txt_player_exp"));
	}

	[Fact]
	public void AFinishedAdDoublesTheCoinsOnce ()
	{
		MainGame game = Win (8);
		Engine.Run (1.5f);
		int reward = 70 + game.GetPlasticCoins;
		World.Click ("btn_AD");
		Assert.Equal ("x " + 2 * reward, World.Text ("txt_coins"));
		Assert.Equal (5 + 2 * reward, PlayerPrefs.GetInt ("coins"));
		// Host.Click is used directly because the button is now disabled and World.Click would
		// fail its assertion.
		Assert.EndsWith ("not interactable", Host.Click ("btn_AD"));
		Assert.Equal (5 + 2 * reward, World.Setting.coinNum);
	}
}
