// The host: does the engine's and the scenes' part for the game's scripts and plays one session.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Scenes;

// Main.instance is set again by each Play scene's Awake, so main() reads it afresh instead of
// keeping one reference.
Main main () => Main.instance;
void say (object line) => System.Console.WriteLine (line);

// Loading marks every object destroyed and raises the loading flag; run's single frame then builds
// the Home scene and gives it a zero-length frame, so Awake and Start have run before the next
// line.
load ("Home");
say (Home.instance.tScore.text);
Home.instance.play ();
HeroHome hero = HeroHome.instance;
hero.play ();
// The homeHeroRunsToTheBase test expects the zombie gone and one Blood left after a frame of this
// contact.
touch (hero.gameObject, zombie);
while (hero.transform.position.x < homeBase.transform.position.x) run (0.01f);
say ("Play: the hero kills the zombie, blood " + all<Blood> ().Length + ", and runs to the base");
// Per the tests, touching the base loads Play; the 1.6 seconds that follow are what playOpens
// gives the circle to open.
touch (hero.gameObject, homeBase);
run (1.6f);
// A fresh process has no tutorialMode stored, so GetInt gives 0 and checkTutorial shows the guide
// instead of the ready count.
say ("The circle opens to " + MaskedCircle.instance.myScale + ", guide shown: " + main ().guidePanel.activeSelf);
main ().guidePanel.GetComponent<Guide> ().next ();
run (1.6f);
GameObject ready = main ().ready;
// SendMessage reaches only the Ready object's own behaviours; the readyAndGo test expects each
// call to lower the count by one, as from "3" to "2".
ready.SendMessage ("readyTimer", null);
ready.SendMessage ("readyTimer", null);
say ("Again, ready shown: " + ready.activeSelf + ", ready " + main ().tReady.text);
// go starts the spawn coroutine, whose first pass runs inside the call, so one enemy, one coin and
// one bullet exist before any frame runs.
ready.SendMessage ("go", null);
run (0.5f);
say ("Go: " + main ().tKillStats.text);

// Templates are built hidden and all skips inactive objects, so only spawned copies are found
// here.
Enemy enemy = all<Enemy> ().First ();
touch (enemy.gameObject, ground);
say ("Enemy " + enemy.type + " lands, kinematic: " + enemy.GetComponent<Rigidbody2D> ().isKinematic);
Bullet bullet = all<Bullet> ().First ();
touch (bullet.gameObject, body);
touch (bullet.gameObject, finish);
say ("A bullet hits: life " + main ().lifebar.transform.localScale.x);

// Hero.Update reads the held screen only on a frame, so one frame runs before the sword;
// swordKillsOnlyWhileRunning expects the sword to hurt the hero instead when he is not running.
Input.screenHeld = true;
run (0.01f);
while (!enemy.isDead) touch (enemy.gameObject, sword);
enemy.gameObject.SendMessage ("dead", null);
say ("The sword kills it: " + main ().tScore.text + ", hi-score " + PlayerPrefs.GetInt ("hiscore"));
// The coin type is random among 1, 5, 10 and 1000; type 10 is the power-up, which adds nothing to
// the coin text.
Coin coin = all<Coin> ().First ();
touch (coin.gameObject, head);
say ("Coin " + coin.type + " taken: coins " + main ().tCoin.text);

while (!all<Coin> ().Any (c => c.type == 10)) run (main ().spawnInterval);
touch (all<Coin> ().First (c => c.type == 10).gameObject, head);
// firePower lasts 0.5 seconds, so 0.6 covers it; powerUpKillsEveryEnemyOnce expects every enemy
// not already dead to be gone.
run (0.6f);
say ("Power-up taken: enemies " + all<Enemy> ().Length + ", " + main ().tScore.text);

while (!main ().heroIsDead) {
	run (main ().spawnInterval);
	all<Bullet> ().ToList ().ForEach (b => touch (b.gameObject, body));
	say ("Bullets hit: life " + main ().lifebar.transform.localScale.x);
}
// lifeRunsOutAndTheCircleCloses expects the circle to close within about 1.8 seconds, then time
// scale 0 and the pause panel; run counts unscaled frames, so it still returns.
run (2);
say ("The circle closes: time scale " + Time.timeScale + ", paused: " + main ().pausePanel.activeSelf);

/// <summary>
/// Builds both scenes the way the scripts expect to find them and drives the stub engine; its
/// static fields keep the objects the example and tests touch.
/// </summary>
public static class Scenes {
	/// <summary>
	/// Reassigned by each scene build; the previous scene's objects are destroyed on load, so these
	/// only refer to the scene now loaded.
	/// </summary>
	public static GameObject wall, homeBase, zombie, body, head, sword, ground, finish;

	/// <summary>
	/// Only tagged objects get a Collider2D, so touch passes null as the other collider for an
	/// untagged one; a child is hidden and destroyed with its parent and copied with it by
	/// Instantiate.
	/// </summary>
	static GameObject make (string name, string tag = null, GameObject parent = null){
		var g = new GameObject (name) { tag = tag };
		if (tag != null) g.AddComponent<Collider2D> ();
		if (parent != null) g.transform.parent = parent.transform;
		return g;
	}

	/// <summary>
	/// Hidden objects are neither woken by the engine nor found by all, which keeps the templates
	/// Main copies out of play.
	/// </summary>
	static GameObject hidden (string name, string tag = null){
		GameObject g = make (name, tag);
		g.SetActive (false);
		return g;
	}

	/// <summary>
	/// Returns the object so calls nest; the innermost with adds its component first, and
	/// GetComponent returns the first match.
	/// </summary>
	static GameObject with<T> (GameObject g) where T : Component, new (){
		g.AddComponent<T> ();
		return g;
	}

	/// <summary>
	/// With no value the text stays null, which is what tCoin shows until a counted coin is taken.
	/// </summary>
	static Text text (string name, string value = null){
		Text t = make (name).AddComponent<Text> ();
		t.text = value;
		return t;
	}

	public static void home (){
		Home home = make ("Home").AddComponent<Home> ();
		home.panel = make ("Panel");
		home.tScore = text ("Hi-Score");
		home.bloodSplash = with<Blood> (hidden ("Blood"));
		home.coverPanel = with<Cover> (make ("CoverPanel"));
		home.hero = with<HeroHome> (with<Animator> (make ("HeroHome", "hero")));
		wall = make ("Wall", "wall");
		homeBase = make ("Base", "base");
		homeBase.transform.position = new Vector2 (6, 0);
		zombie = make ("Zombie", "zombie");
	}

	/// <summary>
	/// The power bar is a child, so each spawned copy gets its own bar and loses it when destroyed.
	/// </summary>
	static GameObject enemy (string name, int type, float hp, float shield){
		GameObject g = with<SpriteRenderer> (with<Rigidbody2D> (with<Animator> (hidden (name, "enemy"))));
		Enemy e = g.AddComponent<Enemy> ();
		e.type = type;
		e.hp = hp;
		e.shield = shield;
		e.powerBar = make ("PowerBar", null, g);
		return g;
	}

	static GameObject coin (int type){
		GameObject g = with<Rigidbody2D> (hidden ("Coin " + type, "coin"));
		Coin c = g.AddComponent<Coin> ();
		c.type = type;
		c.lifeSpan = 3;
		return g;
	}

	/// <summary>
	/// Wires every field Main reads; the hero sits at the origin with body, head and sword as
	/// tagged children, so contacts can be sent to each part.
	/// </summary>
	public static void play (){
		Main main = make ("Main").AddComponent<Main> ();
		main.endPanel = make ("EndPanel");
		main.guidePanel = with<Guide> (hidden ("GuidePanel"));
		main.ready = with<ReadyAnimation> (hidden ("Ready"));
		main.pausePanel = with<Cover> (hidden ("PausePanel"));
		main.tReady = text ("ReadyText", "3");
		main.tScore = text ("Score");
		main.tCoin = text ("Coins");
		main.tKillStats = text ("KillStats");
		main.lifebar = make ("LifeBar");
		main.audioSource = make ("Audio").AddComponent<AudioSource> ();
		main.sfxZombie = new AudioClip ();
		main.sfxWitch = new AudioClip ();
		main.sfxOuch = new [] { new AudioClip (), new AudioClip (), new AudioClip () };
		main.enemies = new [] { enemy ("Zombie", 1, 0.1f, 0.1f), enemy ("Witch", 2, 0.2f, 0), enemy ("Ninja", 3, 0.3f, 0.2f) };
		main.coins = new [] { coin (1), coin (5), coin (10), coin (1000) };
		main.bullet = hidden ("Bullet", "bullet");
		// Bullet copies start at (9, 3) and fly toward the hero position given to Init.
		main.bullet.transform.position = new Vector2 (9, 3);
		Bullet bullet = main.bullet.AddComponent<Bullet> ();
		bullet.speed = 6;
		bullet.hitPoint = 0.1f;
		main.bloodSplash = with<Blood> (hidden ("Blood"));
		main.spawnInterval = 2;
		GameObject hero = with<Animator> (make ("Hero"));
		hero.AddComponent<Hero> ().attackPoint = 0.5f;
		body = make ("Body", "hero", hero);
		head = make ("Head", "head", hero);
		sword = make ("Sword", "sword", hero);
		make ("Circle").AddComponent<MaskedCircle> ().speed = 16;
		ground = make ("Ground", "ground");
		finish = make ("Finish", "finish");
	}

	// Runs frames at 60 a second, building the scene that the scripts load.
	public static void run (float seconds){
		// t counts unscaled time, so run returns even at time scale 0; at 1/60 a step, run(0.01f)
		// is one frame and run(1.6f) about 96.
		for (float t = 0; t < seconds; t += 1 / 60f) {
			Engine.frame (1 / 60f);
			if (Application.isLoadingLevel) {
				Application.isLoadingLevel = false;
				// The load's frame removed every old object, so the new scene is built into an
				// empty world; frame(0) wakes it without moving time.
				if (Application.loadedLevelName == "Play") play (); else home ();
				Engine.frame (0);
			}
		}
	}

	/// <summary>
	/// The single frame builds the scene, so it is ready when load returns.
	/// </summary>
	public static void load (string scene){
		Application.LoadLevel (scene);
		run (0.01f);
	}

	// A contact: each object gets OnTriggerEnter2D with the other's collider.
	public static void touch (GameObject a, GameObject b){
		a.SendMessage ("OnTriggerEnter2D", b.GetComponent<Collider2D> ());
		b.SendMessage ("OnTriggerEnter2D", a.GetComponent<Collider2D> ());
	}

	public static T[] all<T> (){
		// Engine.objects keeps creation order, so First is the oldest live match and Last the
		// newest.
		return Engine.objects.Where (o => o.activeInHierarchy).Select (o => o.GetComponent<T> ()).Where (c => c != null).ToArray ();
	}
}
