// The prefabs and Resources assets: heroes, enemies, spawners with their waves, and effects.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// Fields are null until Register runs; Register fills them in an order where each builder finds
/// the fields it reads already set.
/// </summary>
public static class Prefabs
{
	public const int HeroCount = 32;
	/// <summary>
	/// Indexed by job 0 to 8; a hero id maps to job id % 9.
	/// </summary>
	public static readonly string[] JobNames = { "小白兵", "火法", "冰法", "雷法", "暗魔", "箭手", "戰士", "刺客", "拳王" };

	public static GameObject HP, CreateChar, PlasticCoin, Skill1, Skill2, Explosion, FireLight, GodBullet, HeroBullet;
	public static GameObject NotEnoughAP, NotEnoughCoins, AddCoins, UpgradeSpark, UpgradeSpark2, Coin, PSCoins;
	public static GameObject BaseHero, Enemy, FastEnemy, Boss;
	public static GameObject[] Sparks, EndlessSpawner;
	public static GameObject[][] Spawners;

	public static void Register ()
	{
		// Unlike the Vfx effects, this one has no SpriteRenderer or SpriteAnimator: it is two
		// TextMesh children under hp, with a 0.8 s SelfDestroy.
		HP = Go ("VFXHP");
		HP.Add<SelfDestroy> ().lifeTime = 0.8f;
		GameObject hp = Go ("hp", HP);
		Mesh ("txt_hp", hp);
		Mesh ("txt_hp_bg", hp);
		CreateChar = Vfx ("VFXCreateChar", 0.5f);
		PlasticCoin = Vfx ("VFXPlasticCoin", 1f);
		Skill1 = Vfx ("VFXSkill1", 1f);
		Skill2 = Vfx ("VFXSkill2", 2f);
		Skill2.Add<CircularGravity> ().radius = 5f;
		Explosion = Vfx ("VFXExplosion", 0.3f);
		FireLight = Vfx ("VFXFireLight", 0.1f);
		NotEnoughAP = Vfx ("VFXNotEnoughAP", 1f);
		NotEnoughCoins = Vfx ("VFXNotEnoughCoins", 1f);
		AddCoins = Vfx ("VFXAddCoins", 1f);
		UpgradeSpark = Vfx ("VFXUpgradeSpark", 0.5f);
		UpgradeSpark2 = Vfx ("VFXUpgradeSpark2", 0.5f);
		PSCoins = Vfx ("PSCoins", 1f);
		Coin = Ui ("coin");
		Coin.Add<Image> ();
		Coin.Add<CoinAutoMove> ().speed = 2000f;

		GodBullet = Go ("god_bullet");
		GodSkill2BulletController gb = GodBullet.Add<GodSkill2BulletController> ();
		gb.spdX = 0.2f;
		gb.VFXHP = HP;
		gb.VFXExplosion = Explosion;
		gb.damageColor = new Color (1f, 0.8f, 0.2f);
		// A trigger circle of radius 0.2; the 0 height is ignored for circles.
		Box<CircleCollider2D> (GodBullet, 0.2f, 0, true);
		GodBullet.Add<SelfDestroy> ().lifeTime = 2f;
		HeroBullet = Go ("bullet");
		HeroBullet.Add<SpriteRenderer> ();
		HeroBullet.Add<BulletController> ().speed = 20f;

		// Each job's hit: more targets, slow, stun, kick-back or poison.
		Sparks = new GameObject[9];
		// Sparks are built before any hero, because Hero reads Sparks [job].
		for (int job = 0; job < 9; job++) {
			Sparks [job] = Vfx ("VFXAtkSpark" + job, 0.3f);
			GameObject range = Go ("AttackRange", Sparks [job]);
			Box<CircleCollider2D> (range, 0.8f, 0, true);
			PlayerAtkExplosion ex = range.Add<PlayerAtkExplosion> ();
			// Target counts: job 4 hits five, jobs 1 and 5 three, every other job one. Jobs 0, 1,
			// 5 and 7 set no flag.
			ex.maxAtkCount = job == 4 ? 5 : job == 1 || job == 5 ? 3 : 1;
			ex.isSlow = job == 2;
			ex.isStun = job == 3;
			ex.isPoison = job == 4;
			ex.isKickBack = job == 6 || job == 8;
		}

		// Ids run 00 to 31: id 13 is job 4, named JobNames [4] + "13", registered as Character/13
		// with sprite Character/Textures/T_13.
		for (int id = 0; id < HeroCount; id++) {
			string nn = id.ToString ("00");
			Sprite sprite = Blank ("T_" + nn);
			Resources.Register ("Character/Textures/T_" + nn, sprite);
			Resources.Register ("Character/" + nn, Hero (nn, id, id % 9, JobNames [id % 9] + nn, sprite));
		}
		// BaseHero is built with type 99 and is not registered in Resources; type 99 also turns
		// off auto-heal.
		BaseHero = Hero ("base", 99, 0, JobNames [0], Blank ("T_base"));

		// Enemies are made before the spawner loop, since Spawner reads Enemy and the waves read
		// all three.
		Enemy = MakeEnemy ("enemy01", 20, 5, 2f, 0.8f);
		FastEnemy = MakeEnemy ("enemy02", 14, 4, 3f, 0.6f);
		Boss = MakeEnemy ("boss01", 120, 10, 1f, 1.4f);

		// Stage s of chapter c: three waves of enemies at level (c - 1) x 5 + s, a boss on the last.
		Spawners = new GameObject[9][];
		// Index 0 stays null; chapters 1 to 8 fill the array. Chapter 3, stage 2 gets enemy level
		// 12 and strength 1.5.
		for (int c = 1; c <= 8; c++) {
			Spawners [c] = new GameObject[5];
			for (int s = 1; s <= 5; s++) {
				GameObject sp = Spawner ("EnemySpawner" + c + "_" + s, 1f + (c - 1) * 0.25f);
				WaveSpawner ws = sp.Add<WaveSpawner> ();
				ws.enemyBoss = Boss;
				ws.timeBetweenWave = 8f;
				ws.countdown = 3f;
				for (int w = 1; w <= 3; w++)
					ws.Waves.Add (new MobWave { EnemyPrefab = w == 2 ? FastEnemy : Enemy, EnemyLevel = (c - 1) * 5 + s, SpawnTime = 1.5f, Count = 2 + w,
						Type = w == 3 ? MobWave.WaveType.Boss : MobWave.WaveType.Normal });
				Spawners [c] [s - 1] = sp;
			}
		}
		GameObject endless = Spawner ("EnemySpawnerEndless", 1f);
		WaveSpawnerEndless we = endless.Add<WaveSpawnerEndless> ();
		we.enemyList = new[] { Enemy, FastEnemy };
		// Eight entries, all the same Boss prefab.
		we.enemyBossList = new[] { Boss, Boss, Boss, Boss, Boss, Boss, Boss, Boss };
		we.timeBetweenWave = 8f;
		we.countdown = 3f;
		// Wrapped in a one-element array to match the spawners array the gameplay scenes take.
		EndlessSpawner = new[] { endless };
	}

	static GameObject Spawner (string name, float strength)
	{
		GameObject sp = Go (name);
		sp.tag = "EnemySpawn";
		EnemySpawnController esc = sp.Add<EnemySpawnController> ();
		// Every spawner starts with the plain Enemy, whatever its waves send.
		esc.enemy = Enemy;
		esc.EnemyStrength = strength;
		return sp;
	}

	static GameObject Hero (string name, int type, int job, string charName, Sprite sprite)
	{
		GameObject h = Go (name);
		PlayerController pc = h.Add<PlayerController> ();
		pc.playerType = type;
		pc.charJobID = job;
		pc.charName = charName;
		pc.playerLevel = 1;
		pc.playerColor = Color.white;
		pc.VFXHP = HP;
		pc.VFXAtkSpark = Sparks [job];
		pc.VFXCreateChar = CreateChar;
		pc.bullet = HeroBullet;
		PlayerStatus st = h.Add<PlayerStatus> ();
		// Attack grows by 2 a job: job 4 starts at 18.
		st.baseAtk = 10 + job * 2;
		st.baseSpd = 1f;
		st.baseExp = 5;
		st.atkCoefficient = 2.4f;
		st.spdCoefficient = 1.8f;
		st.expCoefficient = 3f;
		st.crit = 10;
		// Only registered job-0 heroes heal themselves: ids 00, 09, 18 and 27.
		st.isAutoHeal = job == 0 && type != 99;
		Anim (h, Clip ("char00_create", 0.5f, false, Ev (0.5f, "Idle")), Clip ("char00_atk", 0.3f, false, Ev (0.3f, "Idle")));
		Mesh ("level", h);
		Go ("exp_bar", Go ("exp_bg", h, 0, -0.5f));
		GameObject body = Go ("char00", h);
		// Tag and collider sit on the char00 child, not on the hero's root.
		body.tag = "Player";
		body.Add<SpriteRenderer> ().sprite = sprite;
		body.Add<PlayerDrag> ();
		Box<BoxCollider2D> (body, 0.8f, 0.8f);
		GameObject icon = Go ("icon_merge", body, 0, 0.6f);
		Anim (icon);
		Mesh ("txt_price", Go ("yes", icon));
		Mesh ("txt_price", Go ("no", icon));
		GameObject target = Go ("merge_target", body);
		target.tag = "MergeTargetCollider";
		Box<CircleCollider2D> (target, 0.2f, 0, true);
		target.Add<PlayerMergeTarget> ();
		return h;
	}

	static GameObject MakeEnemy (string name, int hp, float atk, float speed, float size)
	{
		GameObject e = Go (name);
		e.tag = "Enemy";
		e.Add<EnemyController> ();
		EnemyStatus st = e.Add<EnemyStatus> ();
		st.baseHp = hp;
		st.baseAtk = atk;
		st.moveSpd = speed;
		st.Hpcoefficient = 2.4f;
		st.atkCoefficient = 2.2f;
		e.Add<EnemyDebuff> ();
		e.Add<EnemyHpBarHide> ().showTime = 1.5f;
		e.Add<Rigidbody2D> ().drag = 5f;
		// A square trigger of side size, with the hp bar placed size above the centre: boss01 uses
		// 1.4.
		Box<BoxCollider2D> (e, size, size, true);
		Anim (e, Clip ("enemy01_idle", 1f, true), Clip ("enemy01_atk", 1f, true, Ev (0.5f, "EnemyAtk")));
		GameObject bar = Go ("hp_bg", e, 0, size);
		// Both bar renderers start disabled.
		bar.Add<SpriteRenderer> ().enabled = false;
		Go ("hp", bar).Add<SpriteRenderer> ().enabled = false;
		Mesh ("txt_level", bar);
		Go ("char00", e).Add<SpriteRenderer> ();
		return e;
	}
}
