/*
 * Covers endless mode and the story scene. The endless tests open the field with World.ToGameplay
 * (0, 1). They then write the spawner's waveNumber and countdown directly to jump to a floor, and
 * check the floor label, the enemy levels, the boss warning and the record kept at game over. The
 * story test walks from level select into the first story scene. It follows the team's walk, the
 * dialogue typed one character at a time, the speed-up key, and the mask that hands over to the
 * gameplay scene of level 1.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EndlessAndStoryTests
{
	/// <summary>
	/// Found by tag on every access, so it reaches the spawner of whichever field is current, even
	/// after a second ToGameplay.
	/// </summary>
	static WaveSpawnerEndless Spawner { get { return GameObject.FindGameObjectWithTag ("EnemySpawn").GetComponent<WaveSpawnerEndless> (); } }

	/// <summary>
	/// Reads the level label an enemy carries under hp_bg, such as lv1.
	/// </summary>
	static string Level (GameObject enemy) { return enemy.transform.Find ("hp_bg/txt_level").GetComponent<TextMesh> ().text; }

	[Fact]
	public void EndlessWavesAreComputedFromTheirNumberWithABossEveryTenth ()
	{
		// A godHp of 10000 keeps the god alive through the long runs below.
		MainGame game = World.ToGameplay (0, 1, ("godHp", 10000));
		// Just past the 3 s countdown, floor 1 has exactly one lv1 enemy.
		Engine.Run (3.1f);
		Assert.Equal ("第 1 層", World.Text ("txt_endless_wave"));
		Assert.Equal (1, game.curWave);
		Assert.Equal ("lv1", Level (World.Enemies.Single ()));

		Engine.Run (20);
		Assert.Equal (2, game.curWave);
		Assert.Equal ("第 2 層", World.Text ("txt_endless_wave"));
		Assert.Contains (World.Enemies, e => e.name == "enemy02(Clone)");

		game = World.ToGameplay (0, 1, ("godHp", 10000));
		// Writing 7 before the countdown ends starts at floor 7. The run is 3 s of countdown, then
		// six gaps of 1.94 s, plus 0.1 s, 14.74 s in all, which covers six spawns, all lv2.
		Spawner.waveNumber = 7;
		Engine.Run (3 + 1.94f * 6 + 0.1f);
		Assert.Equal (6, World.Enemies.Length);
		Assert.All (World.Enemies, e => Assert.Equal ("lv2", Level (e)));
		Assert.Equal ("第 7 層", World.Text ("txt_endless_wave"));
		Assert.Equal (7, game.curWave);

		Engine.Run (0.3f);
		// Jumping to floor 10 with the third boss entry swapped; the tap at (0, 3) hits the
		// next-wave icon, which starts the floor at once with the warning.
		Spawner.waveNumber = 10;
		Spawner.enemyBossList [2] = Prefabs.FastEnemy;
		Host.Tap (0, 3);
		Engine.Frame ();
		Assert.Equal ("第 10 層", World.Text ("txt_endless_wave"));
		Assert.True (game.canvasWarning.activeSelf);
		Assert.Equal (2, World.Enemies.Count (e => e.name == "enemy02(Clone)"));
	}

	[Theory]
	[InlineData (5, 7)]
	[InlineData (9, 9)]
	public void AtGameOverTheFloorReachedIsKeptWhenItBeatsTheRecord (int record, int kept)
	{
		// A record of 5 is beaten by floor 7 and replaced; a record of 9 is not, so it stays.
		MainGame game = World.ToGameplay (0, 1, ("endlessRecord", record));
		Spawner.waveNumber = 7;
		// Countdown 0 starts floor 7 on the next frame, so the god falls on that floor.
		Spawner.countdown = 0;
		Engine.Frame ();
		game.UpdateHp (-100);
		Engine.Frame ();
		Assert.Equal ("第 7 層", World.Text ("txt_gameover/txt_wave"));
		Assert.Equal (kept, PlayerPrefs.GetInt ("endlessRecord"));

		// Six seconds lets the game over move on to a screen with btn_endless; reopening endless
		// shows the kept record as top score.
		Engine.Run (6);
		World.Click ("btn_endless");
		Engine.Run (0.5f);
		Assert.Equal ("第 " + kept + " 層", World.Text ("txt_top_score"));
	}

	/// <summary>
	/// Looked up on each use, because the story scene only exists after it is loaded mid-test.
	/// </summary>
	static Text Dialogue { get { return World.Get<Text> ("txt_dialogue"); } }

	[Fact]
	public void TheStoryMovesTheTeamTypesItsLinesAndEndsInTheLevel ()
	{
		World.ToLevelSelect ();
		World.Click ("btn_start_level");
		// 1.5 s after the start button the story is loaded; a frame later the hero walks, and
		// stops within another 1.5 s.
		Engine.Run (1.5f);
		Assert.True (World.Loaded ("ui05_story_01"));
		Engine.Frame ();
		Animator hero = World.Get<Animator> ("story_char_01");
		Assert.True (hero.GetBool ("isMove"));
		Engine.Run (1.5f);
		Assert.False (hero.GetBool ("isMove"));

		// Half a second on, the message box opens, the hero talks, and the first line is styled at
		// size 32 with red 0.1.
		Engine.Run (0.5f);
		Assert.Equal ("msgbox_active", World.Get<Animator> ("msgbox").currentState);
		Assert.Equal ("story_char_talk", hero.currentState);
		Assert.Equal (32, Dialogue.fontSize);
		Assert.Equal (0.1f, Dialogue.color.r);
		string line = "第 1 章：魔物來襲，守住神殿！";
		// After 0.1 s only a proper prefix of the line shows; by 0.4 s the whole line is typed.
		Engine.Run (0.1f);
		Assert.InRange (Dialogue.text.Length, 1, line.Length - 1);
		Assert.StartsWith (Dialogue.text, line);
		Engine.Run (0.3f);
		Assert.Equal (line, Dialogue.text);

		Engine.Run (1.1f);
		// Clicking story_02 moves to the next line, which has size 28 and its own colour.
		World.Click ("story_02");
		Assert.Equal (28, Dialogue.fontSize);
		Assert.Equal (new Color (0.9f, 0.3f, 0.2f), Dialogue.color);
		// Holding 0 runs the story at three times the speed: the next button comes in 0.5 s, not 1.5 s.
		Input.SetKey ("0", true);
		Engine.Run (0.4f);
		Assert.Equal (3f, Time.timeScale);
		Assert.Null (Host.Find ("story_03"));
		Engine.Run (0.12f);
		Assert.True (Host.Find ("story_03").activeSelf);
		Assert.Equal ("眾神啊，請賜予我們力量！", Dialogue.text);
		// Releasing 0 gives back normal speed on the next frame.
		Input.SetKey ("0", false);
		Engine.Frame ();
		Assert.Equal (1f, Time.timeScale);

		World.Click ("story_03");
		// Clicking story_03 hides it. The mask starts 0.5 s later, and 0.5 s after that the level
		// 1 gameplay scene replaces the story.
		Assert.False (Host.Find ("story_03").activeSelf);
		Engine.Run (0.5f);
		Assert.Equal ("canvasMask_active", World.Get<Animator> ("CanvasMask").currentState);
		Engine.Run (0.5f);
		Assert.True (World.Loaded ("ui04_gameplay_01"));
		Assert.False (World.Loaded ("ui05_story_01"));
		Assert.Equal (1, World.Get<MainGame> ("MainGame").levelID);
	}
}
