// Plays the host's part: builds one small level in code, runs eight seconds of frames and prints
// what the enemies do. Level joins the scripts as a scene would; the tests build with it too.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Level
{
  /// <summary>
  /// Makes a scene object at (x, y, 0) with a BoxCollider of w by h by 1 centred on it, so
  /// Physics.Raycast can meet it. The defaults give a one-unit square.
  /// </summary>
  public static GameObject Box(string name, string tag, float x, float y, float w = 1, float h = 1)
  {
    GameObject o = new GameObject(name) { tag = tag };
    o.transform.position = new Vector3(x, y, 0);
    o.AddComponent<BoxCollider>().size = new Vector3(w, h, 1);
    return o;
  }

  /// <summary>
  /// FindGameObjectsWithTag lists only active scene objects. This turns false once a destroyed
  /// object leaves the scene at the end of Host.Step, or while it or a parent is inactive.
  /// </summary>
  public static bool InScene(GameObject o) => Array.IndexOf(GameObject.FindGameObjectsWithTag(o.tag), o) >= 0;

  /// <summary>
  /// An enemy is a one-unit box tagged Enemy, and its health keeps the default of 1.
  /// </summary>
  static EnemyState Enemy(string name, float x, float y, float moveSpeed)
  {
    EnemyState state = Box(name, "Enemy", x, y).AddComponent<EnemyState>();
    state.moveSpeed = moveSpeed;
    return state;
  }

  public static StrobeAnimation Strobe(GameObject o, int interval)
  {
    // AddComponent runs Awake at once, before the fields below are set. Start waits for the first
    // Host.Step that finds the behaviour enabled, and by then every field is filled.
    StrobeAnimation strobe = o.AddComponent<StrobeAnimation>();
    strobe.spriteRenderer = o.AddComponent<SpriteRenderer>();
    strobe.sprites = new[] { new Sprite(), new Sprite() };
    strobe.interval = interval;
    return strobe;
  }

  static AudioSource Source(GameObject owner, float length)
  {
    AudioSource source = owner.AddComponent<AudioSource>();
    // The clip has only a length: the stub source's isPlaying holds for that many seconds of
    // Host.time after Play.
    source.clip = new AudioClip { length = length };
    return source;
  }

  // Theme 60 s, damage 0.5 s, jingle 2 s; the item text starts hidden.
  public static SoundState Sound()
  {
    GameObject o = new GameObject("sound");
    SoundState sound = o.AddComponent<SoundState>();
    sound.brinstarTheme = Source(o, 60);
    sound.enemyTakeDamage = Source(o, 0.5f);
    sound.collectItemSound = Source(o, 2);
    sound.itemText = new GameObject("itemText");
    sound.itemText.AddComponent<Text>();
    sound.itemText.SetActive(false);
    return sound;
  }

  /// <summary>
  /// PlayerState.Start reads SoundState.instance on the first step, so Main and the tests build
  /// Sound before stepping.
  /// </summary>
  public static PlayerState Player(float x, float y) => Box("player", "Player", x, y).AddComponent<PlayerState>();

  public static RipperState Ripper(float x, float y)
  {
    EnemyState state = Enemy("ripper", x, y, 0.05f);
    RipperState ripper = state.gameObject.AddComponent<RipperState>();
    ripper.enemyState = state;
    return ripper;
  }

  public static ZoomerState Zoomer(float x, float y)
  {
    EnemyState state = Enemy("zoomer", x, y, 0.03f);
    ZoomerState zoomer = state.gameObject.AddComponent<ZoomerState>();
    zoomer.enemyState = state;
    return zoomer;
  }

  // The strobe starts off; the swoop turns it on.
  public static ReoState Reo(PlayerState player, float x, float y)
  {
    EnemyState state = Enemy("reo", x, y, 0.08f);
    // Host.Step skips a disabled behaviour, so the strobe gets neither Start nor Update until
    // something enables it.
    Strobe(state.gameObject, 4).enabled = false;
    ReoState reo = state.gameObject.AddComponent<ReoState>();
    reo.enemyState = state;
    reo.player = player;
    return reo;
  }

  // Its bullets are tagged "Bullet"; the four corners are its children.
  public static SkreeState Skree(PlayerState player, float x, float y)
  {
    EnemyState state = Enemy("skree", x, y, 0.1f);
    Strobe(state.gameObject, 6);
    SkreeState skree = state.gameObject.AddComponent<SkreeState>();
    skree.enemyState = state;
    skree.player = player;
    skree.firingSpeed = 5;
    // The prefab sits outside the scene. Instantiate copies its tag and components, Rigidbody
    // included, into each new bullet, and each bullet joins the scene.
    skree.bulletPrefab = Host.Prefab("bullet");
    skree.bulletPrefab.tag = "Bullet";
    skree.bulletPrefab.AddComponent<Rigidbody>();
    skree.bottomRight = Corner(skree, 0.5f, -0.5f);
    skree.topRight = Corner(skree, 0.5f, 0.5f);
    skree.topLeft = Corner(skree, -0.5f, 0.5f);
    skree.bottomLeft = Corner(skree, -0.5f, -0.5f);
    return skree;
  }

  static Transform Corner(SkreeState skree, float x, float y)
  {
    Transform corner = new GameObject("corner").transform;
    corner.position = skree.transform.position + new Vector3(x, y, 0);
    // The corner is parented only after it is placed. From then on the position setter shifts it
    // by each step the skree moves, and Remove takes it out of the scene with the skree.
    corner.parent = skree.transform;
    return corner;
  }

  public static ZebSpawner Spawner(GameObject player, float x, float y)
  {
    GameObject zeb = Host.Prefab("zeb");
    zeb.tag = "Enemy";
    ZebState zebState = zeb.AddComponent<ZebState>();
    // Clone remaps fields that point at the prefab's own object or components, so each copy's tf
    // and enemyState point at the copy itself.
    zebState.tf = zeb.transform;
    zebState.enemyState = zeb.AddComponent<EnemyState>();
    zebState.enemyState.moveSpeed = 0.1f;
    GameObject o = new GameObject("zebSpawner");
    o.transform.position = new Vector3(x, y, 0);
    ZebSpawner spawner = o.AddComponent<ZebSpawner>();
    spawner.player = player;
    spawner.zebPrefab = zeb;
    // The spawner's object joins the scene at (x, y); the tests find its zebs as children of this
    // transform.
    spawner.tf = o.transform;
    return spawner;
  }
}

public static class Program
{
  static string At(Component c) => $"({c.transform.position.x:0.00}, {c.transform.position.y:0.00})";

  public static void Main()
  {
    // A room: floor top at y 0, ceiling bottom at y 8, walls inside at x -7.5 and 7.5, a block.
    Level.Box("floor", "Untagged", 0, -0.5f, 17, 1);
    Level.Box("ceiling", "Untagged", 0, 8.5f, 17, 1);
    Level.Box("leftWall", "Wall", -8, 4, 1, 10);
    Level.Box("rightWall", "Wall", 8, 4, 1, 10);
    // The block spans x -5.5 to -3.5 and y 2 to 3, so the zoomer placed at (-4.5, 3.5) starts
    // resting on its top.
    Level.Box("block", "Untagged", -4.5f, 2.5f, 2, 1);
    // The 60 s theme outlasts the 8 s run, so its isPlaying stays true throughout.
    Level.Sound().brinstarTheme.Play();
    PlayerState player = Level.Player(0, 0.5f);
    RipperState ripper = Level.Ripper(-2, 5.5f);
    ZoomerState zoomer = Level.Zoomer(-4.5f, 3.5f);
    ReoState reo = Level.Reo(player, -1, 7.4f);
    SkreeState skree = Level.Skree(player, 0.5f, 7.4f);
    StrobeAnimation skreeStrobe = skree.GetComponent<StrobeAnimation>();
    ZebSpawner spawner = Level.Spawner(player.gameObject, 4, -2);

    int shots = 0;
    bool skreeAlive = true;
    ZebState zeb = null;
    // 480 frames of a fixed 1/60 s make 8 s. The time is printed after the step, so frame 60 reads
    // t=1.00s.
    for (int frame = 1; frame <= 480; frame++) {
      Host.Step();
      string time = $"t={frame / 60f:0.00}s";
      int bullets = GameObject.FindGameObjectsWithTag("Bullet").Length;
      if (bullets > shots) Console.WriteLine($"{time} skree fired {bullets - shots} shots");
      // Only a rise in the bullet count is reported. Shots still follows a drop, so a later rise
      // is counted from the lower number.
      shots = bullets;
      bool alive = Level.InScene(skree.gameObject);
      if (skreeAlive && !alive) Console.WriteLine($"{time} skree removed");
      skreeAlive = alive;
      // The spawner object holds no ZebState, so this returns its first active child zeb. Because
      // references are compared, a zeb replaced within one frame prints only the spawn.
      ZebState current = spawner.GetComponentInChildren<ZebState>();
      if (current != zeb) Console.WriteLine(current == null ? $"{time} zeb gone" : $"{time} zeb spawned at {At(current)}");
      zeb = current;
      // A status line is printed every 30 frames, half a second. A skree strobe at interval 1
      // reads as falling, any other interval as waiting, and a disabled strobe as landed.
      if (frame % 30 == 0) {
        string skreeText = !skreeAlive ? "gone"
          : $"{At(skree)} {(skreeStrobe.enabled ? (skreeStrobe.interval == 1 ? "falling" : "waiting") : "landed")}";
        Console.WriteLine($"{time} ripper {At(ripper)} {(ripper.facingLeft ? "left" : "right")} | zoomer {At(zoomer)} {zoomer.orientation}"
          + $" | reo {At(reo)} {(reo.GetComponent<StrobeAnimation>().enabled ? "swooping" : "idle")} | skree {skreeText}"
          + $" | zeb {(zeb == null ? "none" : At(zeb))}");
      }
    }
  }
}
