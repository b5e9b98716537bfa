/*
 * Exercises the stage field opened by World.ToGameplay with two numbers shown as the level name, 2
 * and 3 as 02 - 03. It covers waves after a countdown, enemies walking and striking the god,
 * buying heroes from slots, hero attacks and level-ups, explosion effects and debuffs, the god's
 * gun and skills, pause, debug keys, and losing at zero hp. Many tests turn the spawner off and
 * place enemies with the Enemy helper, so the enemies present are the ones set up. Time moves
 * through Engine.Run and Engine.Frame. Input comes from Host.Tap at world points and from Host.Key
 * or Input.SetKey, so each checked number follows from the seconds and positions chosen.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameplayTests
{
	/// <summary>
	/// Found by tag on each access, so it follows the field the current test opened.
	/// </summary>
	static WaveSpawner Spawner { get { return GameObject.FindGameObjectWithTag ("EnemySpawn").GetComponent<WaveSpawner> (); } }

	// An enemy of that level placed on the field, started.
	static EnemyController Enemy (float x, int level = 1)
	{
		// The y of -0.55 puts the enemy on the line enemies walk. It is parented where the spawned
		// enemies go.
		GameObject e = Object.Instantiate (Prefabs.Enemy, new Vector3 (x, -0.55f, 0), Quaternion.identity);
		// The level is set before the first frame, because the stats are computed at start from
		// it.
		e.GetComponent<EnemyController> ().enemyLevel = level;
		e.transform.parent = GameObject.Find ("Enemys_dummy").transform;
		// The frame runs the enemy's start, so curHp, maxHp and atk are ready when the caller
		// reads them.
		Engine.Frame ();
		return e.GetComponent<EnemyController> ();
	}

	[Fact]
	public void TheStagesSpawnerRunsItsWavesAfterTheCountdownAndTheIconSkipsIt ()
	{
		MainGame game = World.ToGameplay (2, 3);
		Assert.Equal ("02 - 03", World.Text ("txt_level_name"));
		Assert.Equal ("01/03", World.Text ("txt_wave"));
		Assert.Equal ("EnemySpawner2_3(Clone)", Spawner.name);
		// Before the 3 s countdown ends there is no enemy and the next-wave icon shows; just
		// after, the first enemy, lv8, appears and the icon leaves.
		Engine.Run (2.8f);
		Assert.Empty (World.Enemies);
		Assert.Equal ("icon_next_wave_active", World.Get<Animator> ("icon_next_wave").currentState);
		Engine.Run (0.3f);
		Assert.Equal ("lv8", World.Enemies.Single ().transform.Find ("hp_bg/txt_level").GetComponent<TextMesh> ().text);
		Assert.Equal ("icon_next_wave_quit", World.Get<Animator> ("icon_next_wave").currentState);
		// By 7.6 s the second wave has begun, with three enemies on the field.
		Engine.Run (4.5f);
		Assert.Equal ("02/03", World.Text ("txt_wave"));
		Assert.Equal (3, World.Enemies.Length);

		// Jumping to the last wave and tapping the icon at (0, 3) spawns boss01 at once and shows
		// the warning.
		Spawner.waveNumber = 3;
		Host.Tap (0, 3);
		Engine.Frame ();
		Assert.True (game.canvasWarning.activeSelf);
		Assert.Single (World.Enemies, e => e.name == "boss01(Clone)");
	}

	[Fact]
	public void EnemiesWalkLeftHitTheGodAtTheLineAndPayWhenSlain ()
	{
		MainGame game = World.ToGameplay (1, 1);
		Spawner.enabled = false;
		// The walker measures speed; the striker starts at -3.9, at the god's line; the level-2
		// victim measures the reward.
		EnemyController walker = Enemy (2f), striker = Enemy (-3.9f), victim = Enemy (4f, 2);
		float x = walker.transform.position.x;
		// In one second the walker moves 1 unit left. The striker's hit takes the god from 50 to
		// 45 hp, so the bar scales to 45/50 = 0.9.
		Engine.Run (1);
		Assert.Equal (x - 1f, walker.transform.position.x, 3);
		Assert.Equal (45, game.playerCurHp);
		Assert.Equal (0.9f, Host.Find ("hp_bar").transform.localScale.x);

		// A drop rate of 100 makes the plastic coin certain. The level-2 victim adds 20 coins to
		// the starting 50, giving 70, plus one point.
		game.plasticCoinDropRate = 100;
		victim.curHp = 0;
		victim.UpdateHp ();
		Engine.Frame ();
		Assert.True (victim == null);
		Assert.Equal (70, game.coin);
		Assert.Equal (1, game.score);
		Assert.Equal (1, game.GetPlasticCoins);
		Assert.NotNull (GameObject.Find ("VFXPlasticCoin(Clone)"));
	}

	[Theory]
	[InlineData (3, 1, 28, 6)]
	[InlineData (1, 2, 40, 5)]
	public void EnemyStatsFollowLevelAndStrength (int level, float strength, int hp, int atk)
	{
		World.ToGameplay (1, 1);
		// Neither parented nor spawned; one frame is enough for the stats to be computed from the
		// level and strength set first.
		GameObject e = Object.Instantiate (Prefabs.Enemy, new Vector3 (5, 0, 0), Quaternion.identity);
		e.GetComponent<EnemyController> ().enemyLevel = level;
		e.GetComponent<EnemyController> ().strength = strength;
		Engine.Frame ();
		Assert.Equal (atk, e.GetComponent<EnemyController> ().atk);
		Assert.Equal (hp, e.GetComponent<EnemyController> ().maxHp);
		Assert.Equal (hp, e.GetComponent<EnemyController> ().curHp);
	}

	[Fact]
	public void ASlotBuysTheBaseHeroForTwentyFiveCoins ()
	{
		MainGame game = World.ToGameplay (1, 1);
		// The first slot at (-3.4, 2.4) costs 25 of the starting 50 coins, hides itself, and puts
		// a type-99 hero at Characters_dummy/0.
		Host.Tap (-3.4f, 2.4f);
		Assert.Equal (25, game.coin);
		Assert.False (Host.Find ("slogs/0").activeSelf);
		PlayerController hero = World.Get<PlayerController> ("Characters_dummy/0");
		Assert.Equal (99, hero.playerType);

		// At 24 coins, one short of the price, the second slot stays shown and the canvas plays
		// its no-coins state.
		game.UpdateCoin (-1);
		Host.Tap (-2.2f, 2.4f);
		Assert.Equal (24, game.coin);
		Assert.True (Host.Find ("slogs/1").activeSelf);
		Assert.Equal ("canvasGameplay_no_coins", World.Get<Animator> ("CanvasGameplay").currentState);
	}

	[Fact]
	public void HeroesAttackOnTheirOwnHitWithBulletAndExplosionAndGainExp ()
	{
		World.ToGameplay (1, 1);
		Spawner.enabled = false;
		Host.Tap (-3.4f, 2.4f);
		PlayerController hero = World.Get<PlayerController> ("Characters_dummy/0");
		// A crit of -1 rules out critical hits, so the damage is exact; the crit of 100 below
		// makes every hit critical, doubling each hit.
		hero.GetComponent<PlayerStatus> ().crit = -1;
		EnemyController enemy = Enemy (3f, 9);
		int hp = enemy.curHp;
		// Within 2.1 s the hero targets the enemy, its bullet strikes and explodes, and it gains 1
		// exp.
		Engine.Run (2.1f);
		// The strike and its explosion each deal the hero's attack.
		Assert.Equal (hp - 2 * hero.playerAtk, enemy.curHp);
		Assert.Same (enemy.gameObject, hero.target);
		Assert.Equal (1, hero.curEXP);
		Assert.NotNull (GameObject.Find ("bullet(Clone)"));
		Assert.NotNull (GameObject.Find ("VFXHP(Clone)"));
		Assert.NotNull (GameObject.Find ("VFXAtkSpark0(Clone)"));
		// Half a second later the bullet is gone.
		Engine.Run (0.5f);
		Assert.Null (GameObject.Find ("bullet(Clone)"));

		hero.GetComponent<PlayerStatus> ().crit = 100;
		hp = enemy.curHp;
		Engine.Run (1);
		// The strike and the explosion are now both critical: 2 hits × 2 × atk = 4 × atk.
		Assert.Equal (hp - 4 * hero.playerAtk, enemy.curHp);
	}

	[Fact]
	public void HeroesLevelUpWithExpUntilMax ()
	{
		World.ToGameplay (1, 1);
		Host.Tap (-3.4f, 2.4f);
		PlayerController hero = World.Get<PlayerController> ("Characters_dummy/0");
		// Level 1 needs 5 exp. Exactly 5 gives level 2, resets exp to 0, and scales attack by 1.2
		// truncated, so 11 becomes 13.
		Assert.Equal (5, hero.maxExp);
		int atk = hero.playerAtk;
		hero.UpdateExpBar (5);
		Assert.Equal (2, hero.playerLevel);
		Assert.Equal (0, hero.curEXP);
		Assert.Equal ((int)(atk * 1.2f), hero.playerAtk);
		Assert.Equal ("lv2", hero.transform.Find ("level").GetComponent<TextMesh> ().text);

		// UpdatePlayerStatus applies the forced level 8. Even 1000 exp then leaves level 8, with
		// the label MAX and a full bar.
		hero.playerLevel = 8;
		hero.UpdatePlayerStatus ();
		hero.UpdateExpBar (1000);
		Assert.Equal (8, hero.playerLevel);
		Assert.Equal ("MAX", hero.transform.Find ("level").GetComponent<TextMesh> ().text);
		Assert.Equal (1f, hero.transform.Find ("exp_bg/exp_bar").localScale.x);
	}

	[Theory]
	[InlineData (2, "slow", 1)]
	[InlineData (3, "stun", 1)]
	[InlineData (6, "kick", 1)]
	[InlineData (4, "poison", 3)]
	[InlineData (1, "more targets", 3)]
	public void ExplosionsApplyTheirHerosEffects (int job, string effect, int hits)
	{
		World.ToGameplay (1, 1);
		Spawner.enabled = false;
		// Three level-9 enemies close together, so the hit count tells a single-target explosion
		// from one that reaches all three.
		EnemyController[] enemies = { Enemy (2f, 9), Enemy (2.1f, 9), Enemy (2.2f, 9) };
		GameObject prefab = Resources.Load<GameObject> ("Character/0" + job);
		// Job 1 to 6 loads prefabs Character/01 to Character/06.
		prefab.GetComponent<PlayerController> ().playerType = 0; // a team place, as MainGame.UpdateCharID gives
		PlayerController hero = Object.Instantiate (prefab, new Vector3 (-3, 2, 0), Quaternion.identity).GetComponent<PlayerController> ();
		hero.transform.parent = GameObject.Find ("Characters_dummy").transform;
		// The job's spark lands on the first enemy, and its AttackRange is told its owner, so
		// damage and effect come from that hero.
		GameObject spark = Object.Instantiate (Prefabs.Sparks [job], enemies [0].transform.position, Quaternion.identity);
		spark.transform.Find ("AttackRange").GetComponent<PlayerAtkExplosion> ().player = hero;
		int hp = enemies [0].maxHp;
		Engine.Run (0.3f);
		// 0.3 s lets the explosion land. Slow leaves speed 1.5, stun 0, kick pushes past x 2.3,
		// and poison takes more than one attack.
		if (effect == "slow")
			Assert.Equal (1.5f, enemies [0].moveSpd);
		if (effect == "stun")
			Assert.Equal (0f, enemies [0].moveSpd);
		if (effect == "kick")
			Assert.True (enemies [0].transform.position.x > 2.3f);
		if (effect == "poison")
			Assert.True (enemies [0].curHp < hp - hero.playerAtk);
		// Counts enemies below full hp: 1 for the single-target effects, 3 for poison and more
		// targets.
		Assert.Equal (hits, enemies.Count (e => e.curHp < hp));
	}

	[Fact]
	public void SlowAndStunGiveBackTheSpeedTheyTookWhicheverEndsFirst ()
	{
		World.ToGameplay (1, 1);
		Spawner.enabled = false;
		EnemyController enemy = Enemy (4f);
		EnemyDebuff debuff = enemy.GetComponent<EnemyDebuff> ();
		float speed = enemy.moveSpd;
		// The slow ends during the stun.
		debuff.Slow (2f, 0.5f);
		Engine.Run (1.8f);
		// Stun starts at 1.8 s, with 0.2 s of the 2 s slow left; the slow ends inside the stun,
		// and the base speed returns after both.
		debuff.Stun (0.5f);
		Engine.Run (1f);
		Assert.Equal (speed, enemy.moveSpd);

		// A slow again during a stun restarts the slow and leaves the stun to end.
		debuff.Slow (2f, 0.5f);
		debuff.Stun (0.5f);
		debuff.Slow (2f, 0.5f);
		// One second on, the stun has ended, but the restarted 2 s slow still takes 0.5 off; 1.5 s
		// more passes its end.
		Engine.Run (1f);
		Assert.False (debuff.isStun);
		Assert.Equal (speed - 0.5f, enemy.moveSpd);
		Engine.Run (1.5f);
		Assert.Equal (speed, enemy.moveSpd);
	}

	[Fact]
	public void TappingTheGodSpendsACoinAndFiresTheGunWhoseBulletsHurtEnemies ()
	{
		MainGame game = World.ToGameplay (1, 1);
		Spawner.enabled = false;
		EnemyController enemy = Enemy (-3.5f, 5);
		int hp = enemy.curHp;
		// Tapping the god at (-5, -0.5) spends one of the 50 coins. In a second the gun's bullets
		// take 12 hp, written as 3 × 4, and the hp bar shows, then hides 2 s later.
		Host.Tap (-5f, -0.5f);
		Assert.Equal (49, game.coin);
		Engine.Run (1);
		Assert.Equal (hp - 3 * 4, enemy.curHp);
		Assert.True (enemy.transform.Find ("hp_bg").GetComponent<SpriteRenderer> ().enabled);
		Engine.Run (2);
		Assert.False (enemy.transform.Find ("hp_bg").GetComponent<SpriteRenderer> ().enabled);
	}

	[Fact]
	public void GodSkillsHealAFifthOrPlayTheirEffectThenCountDown ()
	{
		MainGame game = World.ToGameplay (1, 1);
		// From 50 hp down to 20, the first skill heals a fifth of 50, which is 10, to reach 30.
		game.UpdateHp (-30);
		World.Click ("btn_godskill1");
		Assert.Equal (30, game.playerCurHp);
		Assert.False (World.Get<Button> ("btn_godskill1").interactable);
		World.Click ("btn_godskill2");
		Assert.NotNull (GameObject.Find ("VFXSkill2(Clone)"));
		Engine.Run (10);
		// After 10 s the countdown reads 10. By 20.1 s the first skill is ready again with its
		// label hidden, while the second is still cooling.
		Assert.Equal ("10", World.Text ("txt_godskill1_cd"));
		Engine.Run (10.1f);
		Assert.True (World.Get<Button> ("btn_godskill1").interactable);
		Assert.False (Host.Find ("txt_godskill1_cd").activeSelf);
		Assert.False (World.Get<Button> ("btn_godskill2").interactable);
	}

	[Fact]
	public void PauseStopsTimeItsSoundButtonSavesAndItsMenuLeaves ()
	{
		World.ToGameplay (1, 1, ("sound", 1));
		Spawner.enabled = false;
		EnemyController enemy = Enemy (3f);
		World.Click ("btn_pause");
		// With timeScale 0, a second passes and the enemy is still at x 3.
		Engine.Run (1);
		Assert.Equal (0f, Time.timeScale);
		Assert.True (World.Get<Canvas> ("CanvasPause").enabled);
		Assert.Equal (3f, enemy.transform.position.x, 1);
		World.Click ("btn_resume");
		Assert.Equal (1f, Time.timeScale);

		// With sound saved as 1, this button turns it off and saves 0; the menu button then
		// reaches level select within 0.5 s.
		World.Click ("btn_sound_on");
		Assert.Equal (0, PlayerPrefs.GetInt ("sound"));
		Assert.Equal (0f, AudioListener.volume);
		World.Click ("btn_menu");
		Engine.Run (0.5f);
		Assert.True (World.Loaded ("ui01_select_level"));
		Assert.False (World.Loaded ("ui04_gameplay_01"));
	}

	[Fact]
	public void DebugKeysAddCoinsRaiseHeroesAndRunFast ()
	{
		MainGame game = World.ToGameplay (1, 1);
		Host.Tap (-3.4f, 2.4f);
		// Key 0 adds 500 to the 25 coins left after buying. Key 8 raises the hero one level.
		// Holding 9 runs at 30 times speed until it is released.
		Host.Key ("0", 0);
		Assert.Equal (525, game.coin);
		Host.Key ("8", 0);
		Assert.Equal (2, World.Get<PlayerController> ("Characters_dummy/0").playerLevel);
		Input.SetKey ("9", true);
		Engine.Frame ();
		Assert.Equal (30f, Time.timeScale);
		Input.SetKey ("9", false);
		Engine.Frame ();
		Assert.Equal (1f, Time.timeScale);
	}

	[Fact]
	public void AtZeroHpTheLevelIsLostAndLevelSelectReturns ()
	{
		MainGame game = World.ToGameplay (1, 1, ("coins", 10));
		GameObject spawner = Spawner.gameObject;
		// Past the countdown, so there are enemies on the field to be cleared.
		Engine.Run (3.1f);
		game.GetPlasticCoins = 3;
		// Losing all hp clears the enemies, turns the spawner off and shows game over; the 3
		// plastic coins join the saved 10 to make 13.
		game.UpdateHp (-100);
		Engine.Frame ();
		Assert.Empty (World.Enemies);
		Assert.False (spawner.activeSelf);
		Assert.True (game.canvasGameover.activeSelf);
		Assert.Equal ("x 3", World.Text ("txt_fail_reward"));
		Assert.Equal (13, PlayerPrefs.GetInt ("coins"));
		// The gameplay scene is still loaded at 5.4 s, and level select replaces it by 5.6 s.
		Engine.Run (5.4f);
		Assert.True (World.Loaded ("ui04_gameplay_01"));
		Engine.Run (0.2f);
		Assert.True (World.Loaded ("ui01_select_level"));
		Assert.False (World.Loaded ("ui04_gameplay_01"));
	}
}
