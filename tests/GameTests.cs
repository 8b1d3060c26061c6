/*
 * Checks the game's scripts against the stub engine through the Scenes helpers: a test loads a
 * scene, runs frames, sends contacts with hit or touch, and asserts on Main's texts, the life
 * bar's x scale, the hero's animator and PlayerPrefs. Engine objects, PlayerPrefs, Time and Input
 * are static and shared, so parallel runs are turned off and tests set the stored values they
 * depend on.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Scenes;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test starts from a fresh scene, built and run as the example does.
public class GameTests {
	static Main main => Main.instance;
	static float life => main.lifebar.transform.localScale.x;
	/// <summary>
	/// Reads the hero's hit trigger; it throws if hit was never set on this scene's animator, so
	/// use it only after a hurting contact.
	/// </summary>
	static bool hurt => Hero.instance.GetComponent<Animator> ().parameters ["hit"];
	const string none = "Zombie : 0  Witch : 0  Ninja : 0";

	static void hit (Component a, GameObject b){ touch (a.gameObject, b); }

	// Play, opened past the circle; go drops enemies and coins of these types only.
	static void play (int enemy = 1, int coin = 1, int tutorialMode = 1){
		// Stores 1 by default so checkTutorial shows ready, not the guide; the 1.6 seconds let the
		// circle open.
		PlayerPrefs.SetInt ("tutorialMode", tutorialMode);
		load ("Play");
		run (1.6f);
		// Changed after Play wakes but before go, so every spawn picks from these alone; enemy
		// counts from 1, as the enemy types do.
		main.enemies = new [] { main.enemies [enemy - 1] };
		main.coins = main.coins.Where (c => c.GetComponent<Coin> ().type == coin).ToArray ();
	}

	static T drop<T> (){
		// Each call starts another spawn coroutine, whose first drop happens at once; the frame
		// then wakes the copies, and Last is the newest.
		main.go ();
		run (0.01f);
		return all<T> ().Last ();
	}

	[Fact]
	public void homeScreen (){
		PlayerPrefs.SetInt ("hiscore", 7);
		load ("Home");
		Assert.Equal ("Hi-Score : 7", Home.instance.tScore.text);
		Assert.False (Home.instance.coverPanel.activeSelf);
		Home.instance.play ();
		Assert.True (Home.instance.coverPanel.activeSelf);
		Home.instance.playTutorial ();
		Assert.Equal (0, PlayerPrefs.GetInt ("tutorialMode"));
		Home.instance.coverPanel.GetComponent<Cover> ().play ();
		run (1.6f);
		main.guidePanel.GetComponent<Guide> ().next ();
		run (1.6f);
		Assert.True (main.ready.activeSelf);
	}

	[Fact]
	public void homeHeroRunsToTheBase (){
		load ("Home");
		HeroHome hero = HeroHome.instance;
		hit (hero, zombie);
		run (0.1f);
		Assert.DoesNotContain (zombie, Engine.objects);
		Assert.Single (all<Blood> ());
		hero.play ();
		run (0.1f);
		Assert.Equal (1.5f, hero.transform.position.x, 0.1f);
		hit (hero, homeBase);
		run (0.01f);
		Assert.Single (all<Main> ());
	}

	[Theory, InlineData (0), InlineData (1)]
	public void playOpens (int tutorialMode){
		play (tutorialMode: tutorialMode);
		Assert.Equal (20, MaskedCircle.instance.myScale, 0.3f);
		Assert.False (main.endPanel.activeSelf);
		Assert.Equal (tutorialMode == 0, main.guidePanel.activeSelf);
		Assert.Equal (tutorialMode == 1, main.ready.activeSelf);
	}

	[Fact]
	public void readyAndGo (){
		// Traced: go spawns a witch, a power-up coin and a bullet; 2 seconds later a second witch
		// and bullet come, but the coin is skipped while the first power-up is still available.
		play (2, 10);
		main.ready.SendMessage ("readyTimer", null);
		Assert.Equal ("2", main.tReady.text);
		main.ready.SendMessage ("go", null);
		run (main.spawnInterval + 0.1f);
		Assert.False (main.ready.activeSelf);
		Assert.Equal ("Zombie : 0  Witch : 2  Ninja : 0", main.tKillStats.text);
		Assert.Equal (2, all<Bullet> ().Length);
		Assert.Single (all<Coin> ());
	}

	[Theory, InlineData (1), InlineData (3)]
	public void enemyLandsHurtsJumpsAndLeaves (int type){
		play (type);
		Enemy enemy = drop<Enemy> ();
		Rigidbody2D body2D = enemy.GetComponent<Rigidbody2D> ();
		hit (enemy, head);
		hit (enemy, ground);
		hit (enemy, head);
		Assert.Equal (1 - enemy.hp, life, 0.001f);
		Assert.Equal (type == 1, body2D.isKinematic);
		Assert.Equal (type == 1, main.audioSource.played.Contains (main.sfxZombie));
		hit (enemy, body);
		Assert.Equal (1 - 2 * enemy.hp, life, 0.001f);
		enemy.jump ();
		Assert.False (body2D.isKinematic);
		Assert.Equal (type == 1 ? 200 : 0, body2D.force.y);
		hit (enemy, finish);
		run (0.01f);
		Assert.Empty (all<Enemy> ());
		// Spawning counted the enemy, so leaving through finish has to take it off again for the
		// stats to read none.
		Assert.Equal (none, main.tKillStats.text);
	}

	[Fact]
	public void swordKillsOnlyWhileRunning (){
		PlayerPrefs.SetInt ("hiscore", 0);
		play ();
		Enemy enemy = drop<Enemy> ();
		hit (enemy, ground);
		Input.screenHeld = true;
		// One frame lets Hero.Update read the held screen and set isRun.
		run (0.01f);
		hit (enemy, sword);
		Assert.Equal (0.6f, enemy.powerBar.transform.localScale.x, 0.001f);
		hit (enemy, sword);
		hit (enemy, sword);
		Assert.Equal (0, enemy.powerBar.transform.localScale.x);
		Assert.Equal ("Score : 1", main.tScore.text);
		Assert.Equal (1, PlayerPrefs.GetInt ("hiscore"));
		enemy.gameObject.SendMessage ("dead", null);
		// Released, so the next sword contact hurts the hero instead of the enemy.
		Input.screenHeld = false;
		enemy = drop<Enemy> ();
		hit (enemy, ground);
		hit (enemy, sword);
		Assert.Equal (0.9f, life, 0.001f);
		Assert.True (hurt);
		Assert.Equal ("Zombie : 1  Witch : 0  Ninja : 0", main.tKillStats.text);
	}

	[Theory, InlineData (1, false), InlineData (5, true), InlineData (10, false), InlineData (1000, false)]
	public void coinsLandExpireAndAreCrushedOrTaken (int type, bool crushed){
		play (coin: type);
		Enemy enemy = drop<Enemy> ();
		Coin coin = all<Coin> ().Single ();
		hit (enemy, ground);
		hit (enemy, coin.gameObject);
		run (0.01f);
		Assert.Contains (coin, all<Coin> ());
		hit (coin, ground);
		hit (enemy, coin.gameObject);
		run (coin.lifeSpan - 0.1f);
		Assert.Equal (crushed, !all<Coin> ().Contains (coin));
		run (0.2f);
		Assert.Equal (type == 1000, all<Coin> ().Contains (coin));
		Assert.False (main.powerupIsAvailable);
		if (type == 1000) hit (coin, head);
		// tCoin is built with a null text and is set only when a counted coin is taken.
		Assert.Equal (type == 1000 ? "1000" : null, main.tCoin.text);
		run (0.01f);
		Assert.DoesNotContain (coin, all<Coin> ());
	}

	[Fact]
	public void powerUpKillsEveryEnemyOnce (){
		play (coin: 10);
		Enemy dying = drop<Enemy> ();
		dying.isDead = true;
		// The second go spawns another enemy but no coin, since the first power-up is still
		// available, so Last gives that same coin.
		hit (drop<Coin> (), head);
		run (0.7f);
		Assert.False (main.powerupIsAvailable || main.firePower);
		Assert.Same (dying, all<Enemy> ().Single ());
		dying.dead ();
		Assert.Equal ("Score : 1", main.tScore.text);
		Assert.Equal (none, main.tKillStats.text);
	}

	[Fact]
	public void bulletFliesAtTheHero (){
		play ();
		Bullet bullet = drop<Bullet> ();
		// The bullet starts at (9, 3) and the hero at the origin; the bound of 99 frames stops the
		// loop if it never passes x 0.
		for (int i = 0; i < 99 && bullet.transform.position.x > 0; i++) run (0.01f);
		Assert.Equal (0.2f, bullet.transform.position.y, 0.05f);
		hit (bullet, body);
		Assert.Equal (0.9f, life, 0.001f);
		Assert.True (hurt);
		hit (bullet, finish);
		run (0.01f);
		Assert.DoesNotContain (bullet, all<Bullet> ());
	}

	[Fact]
	public void lifeRunsOutAndTheCircleCloses (){
		play ();
		// Traced: 1 to 0.4, then 0 (clamped, hero dead), then still 0, with the end panel shown
		// once.
		main.updateLifebar (-0.6f);
		main.updateLifebar (-0.6f);
		main.updateLifebar (-0.6f);
		Assert.Equal (0, life);
		Assert.True (main.endPanel.activeSelf);
		run (1.2f);
		Assert.Equal (4, MaskedCircle.instance.myScale, 0.3f);
		run (0.6f);
		Assert.False (main.endPanel.activeSelf);
		Assert.Equal (0, Time.timeScale);
		Assert.True (main.pausePanel.activeSelf);
		main.pausePanel.GetComponent<Cover> ().play ();
		run (0.01f);
		Assert.Equal (1, Time.timeScale);
	}
}
