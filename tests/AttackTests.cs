/*
 * Drive the skree and the zeb through scenes built by Level and check, frame by frame, when they
 * drop, land, fire, spawn, fly and leave. Frames gives every test a fresh Host scene with the
 * singletons cleared.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SkreeTests : Frames
{
  [Fact]
  public void DropsLandsThenFiresFourShotsAndIsRemoved()
  {
    Level.Sound();
    Level.Box("floor", "Untagged", 0, -0.5f, 10, 1);
    PlayerState player = Level.Player(0, 0.5f);
    SkreeState skree = Level.Skree(player, 0.5f, 5);
    StrobeAnimation strobe = skree.GetComponent<StrobeAnimation>();
    Run(1);
    // One frame into the drop, the strobe is expected to run at interval 1.
    Assert.Equal(1, strobe.interval);
    RunUntil(() => !strobe.enabled, 60);
    Assert.Same(strobe.sprites[0], strobe.spriteRenderer.sprite);
    // Two seconds after landing, one shot from each corner, then it is removed.
    Run(119);
    // The shots are expected on the 120th frame after landing, 2 s at 60 frames a second, and not
    // one frame sooner.
    Assert.Empty(GameObject.FindGameObjectsWithTag("Bullet"));
    Run(1);
    GameObject[] shots = GameObject.FindGameObjectsWithTag("Bullet");
    Vector3[] corners = { new Vector3(0.5f, -0.5f, 0), new Vector3(0.5f, 0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(-0.5f, -0.5f, 0) };
    Vector3[] velocities = { new Vector3(5, 0, 0), new Vector3(1.5f, 5, 0), new Vector3(-1.5f, 5, 0), new Vector3(-5, 0, 0) };
    Assert.Equal(4, shots.Length);
    for (int i = 0; i < 4; i++) {
      // Scene order is creation order, so shots[i] is the i-th bullet instantiated; it is expected
      // at corners[i] with velocities[i].
      Near(skree.transform.position + corners[i], shots[i].transform.position);
      Near(velocities[i], shots[i].GetComponent<Rigidbody>().velocity);
    }
    // Health is 0 on the firing frame. EnemyState's next Update destroys the object, which leaves
    // the scene at the end of that step, while the four bullets stay.
    Assert.Equal(0, skree.enemyState.health);
    Run(1);
    Assert.False(Level.InScene(skree.gameObject));
    Assert.Equal(4, GameObject.FindGameObjectsWithTag("Bullet").Length);
  }

  // The player below is not ground, so it falls past the player's head to the floor; another enemy
  // below is ground.
  [Theory]
  [InlineData(false, 0.93f)]
  [InlineData(true, 4.03f)]
  public void LandsOnAnEnemyButNotOnThePlayer(bool enemyBelow, float landsAt)
  {
    Level.Sound();
    Level.Box("floor", "Untagged", 0, -0.5f, 10, 1);
    if (enemyBelow) Level.Box("enemy", "Enemy", 0, 2.5f);
    SkreeState skree = Level.Skree(Level.Player(0, 0.5f), 0, 5.03f);
    StrobeAnimation strobe = skree.GetComponent<StrobeAnimation>();
    RunUntil(() => !strobe.enabled, 60);
    Assert.Equal(landsAt, skree.transform.position.y, 3);
  }
}

public class ZebTests : Frames
{
  [Fact]
  public void RisesWaitsThenFliesToThePlayersSideUntilOutOfRange()
  {
    Level.Sound();
    PlayerState player = Level.Player(3, 0.5f);
    ZebSpawner spawner = Level.Spawner(player.gameObject, 0, -2);
    Run(2);
    ZebState zeb = spawner.GetComponentInChildren<ZebState>();
    // With the player to its right, the zeb's localScale.x is -1. The spawner test, with the
    // player to the left, expects 1.
    Assert.Equal(-1f, zeb.transform.localScale.x);
    // The zeb spawns at the spawner plus (0.5, 1), which is y -1. One frame then raises it by 0.65
    // times moveSpeed 0.1, which is 0.065.
    Near(new Vector3(0.5f, -1 + 0.65f * 0.1f, 0), zeb.transform.position);
    Run(24);
    Vector3 level = zeb.transform.position;
    Assert.InRange(level.y, 0.5f, 0.57f);
    Run(30);
    // The zeb holds still for 30 frames, then moves 0.1, one moveSpeed, toward the player's side.
    Assert.Equal(level, zeb.transform.position);
    Run(1);
    Near(level + new Vector3(0.1f, 0, 0), zeb.transform.position);
    RunUntil(() => !Level.InScene(zeb.gameObject), 120);
    Assert.InRange(zeb.transform.position.x - 3, 8f, 8.2f);
  }
}

public class ZebSpawnerTests : Frames
{
  static ZebState[] Zebs() => GameObject.FindGameObjectsWithTag("Enemy").Select(o => o.GetComponent<ZebState>()).ToArray();

  [Fact]
  public void SpawnsOneDespawnsOutOfRangeAndSpawnsAgain()
  {
    Level.Sound();
    ZebSpawner spawner = Level.Spawner(Level.Player(-3, 0.5f).gameObject, 0, -2);
    Run(10);
    ZebState zeb = Assert.Single(Zebs());
    Assert.Equal(1f, zeb.transform.localScale.x);
    RunUntil(() => !Level.InScene(zeb.gameObject), 200);
    Run(1);
    ZebState next = Assert.Single(Zebs());
    Assert.NotSame(zeb, next);
    Assert.Same(spawner.transform, next.transform.parent);
    // The new zeb hangs under the spawner at the same point, (0.5, -1) for a spawner at (0, -2).
    Near(new Vector3(0.5f, -1, 0), next.transform.position);
  }

  [Theory]
  [InlineData("HealthPickUp")]
  [InlineData("MissilePickUp")]
  public void PickupInTheZoneStopsSpawningUntilCooldownEnds(string tag)
  {
    Level.Sound();
    Level.Spawner(Level.Player(-3, 0.5f).gameObject, 0, -2);
    GameObject pickup = new GameObject("pickup") { tag = tag };
    // At x 1.4 the pickup is in the zone and at 1.5 it is out, which brackets the zone's edge.
    pickup.transform.position = new Vector3(1.4f, 0, 0);
    Run(10);
    Assert.Empty(Zebs());
    // Out of the zone, spawning stays off for 0.75 seconds.
    pickup.transform.position = new Vector3(1.5f, 0, 0);
    Run(46);
    Assert.Empty(Zebs());
    Run(1);
    // There is nothing for 46 frames after the move and a zeb on the 47th; the 0.75 s cooldown is
    // 45 frames.
    Assert.Single(Zebs());
  }
}
