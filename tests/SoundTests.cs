/*
 * Exercises the sound manager, the strobe animation and camera visibility by creating objects
 * through Level, advancing the game loop with Run or Host.Step, and checking state between steps.
 * The pickup tests pin down what CollectItem sets off: the theme stops, the item's name shows, the
 * player freezes and the jingle plays. Only when the jingle ends is all of that undone and the
 * item taken out of the scene. The strobe also reads player.freeze and holds its sprite while it
 * is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SoundStateTests : Frames
{
  [Fact]
  public void PickupFreezesForTheJingleThenRemovesTheItem()
  {
    SoundState sound = Level.Sound();
    PlayerState player = Level.Player(0, 0.5f);
    GameObject item = new GameObject("item");
    Run(1);
    sound.brinstarTheme.Play();
    sound.CollectItem("Missile", item);
    Assert.False(sound.brinstarTheme.isPlaying);
    Assert.True(sound.itemText.activeSelf);
    Assert.Equal("Missile", sound.itemText.GetComponentInChildren<Text>().text);
    Assert.True(player.freeze);
    Assert.True(sound.collectItemSound.isPlaying);
    // The jingle's clip lasts 2 seconds.
    Run(120);
    // After 120 steps the freeze and the item both remain, and the single step after that is the
    // one that undoes everything.
    Assert.True(player.freeze);
    Assert.True(Level.InScene(item));
    Run(1);
    Assert.False(player.freeze);
    Assert.False(sound.itemText.activeSelf);
    Assert.True(sound.brinstarTheme.isPlaying);
    Assert.False(sound.collecting);
    Assert.False(Level.InScene(item));
  }

  [Fact]
  public void PickupDuringTheJingleIsIgnored()
  {
    SoundState sound = Level.Sound();
    PlayerState player = Level.Player(0, 0.5f);
    GameObject first = new GameObject("first"), second = new GameObject("second");
    Run(1);
    sound.CollectItem("Missile", first);
    Run(60);
    // This second pickup comes 60 steps into the jingle, so the shown name stays Missile and the
    // second item is never removed, even 180 steps after the first pickup.
    sound.CollectItem("Energy", second);
    Assert.Equal("Missile", sound.itemText.GetComponentInChildren<Text>().text);
    Run(120);
    Assert.False(player.freeze);
    Assert.False(Level.InScene(first));
    Assert.True(Level.InScene(second));
  }

  [Fact]
  public void SecondCopyDestroysItself()
  {
    SoundState first = Level.Sound();
    SoundState second = Level.Sound();
    Run(1);
    // After one step only the first copy is the shared instance, and the second's whole GameObject
    // has left the scene, not just its component.
    Assert.Same(first, SoundState.instance);
    Assert.True(Level.InScene(first.gameObject));
    Assert.False(Level.InScene(second.gameObject));
  }

  [Fact]
  public void EnemyTakeDamagePlaysTheDamageSound()
  {
    SoundState sound = Level.Sound();
    // No step is run, so the sound must start inside the call itself.
    sound.EnemyTakeDamage();
    Assert.True(sound.enemyTakeDamage.isPlaying);
  }
}

public class StrobeAnimationTests : Frames
{
  [Fact]
  public void ShowsSpritesInTurnEveryIntervalAndHoldsWhileFrozen()
  {
    Level.Sound();
    PlayerState player = Level.Player(0, 0.5f);
    StrobeAnimation strobe = Level.Strobe(new GameObject("enemy"), 7);
    List<int> changes = new List<int>();
    // Runs 61 steps and records each step whose sprite differs from the one before it.
    for (int frame = 0; frame <= 60; frame++) {
      Sprite before = strobe.spriteRenderer.sprite;
      Host.Step();
      if (strobe.spriteRenderer.sprite != before) changes.Add(frame);
    }
    // The counter wraps at 60, so after 56 it fires again at 60.
    Assert.Equal(new[] { 0, 7, 14, 21, 28, 35, 42, 49, 56, 60 }, changes);
    Assert.Same(strobe.sprites[1], strobe.spriteRenderer.sprite);
    // Freezing must hold the sprite for 14 steps, two intervals of 7 that would otherwise have
    // changed it.
    player.freeze = true;
    Run(14);
    Assert.Same(strobe.sprites[1], strobe.spriteRenderer.sprite);
  }
}

public class VisibilityCheckTests : Frames
{
  /// <summary>
  /// Places a SpriteRenderer at the given point so that its bounds can be tested against the
  /// camera's view.
  /// </summary>
  static Renderer Box(float x, float y, float z)
  {
    Renderer renderer = new GameObject("sprite").AddComponent<SpriteRenderer>();
    renderer.transform.position = new Vector3(x, y, z);
    return renderer;
  }

  [Fact]
  public void VisibleWhenTheBoxTouchesTheFrustum()
  {
    Camera camera = new GameObject("camera").AddComponent<Camera>();
    camera.transform.position = new Vector3(0, 0, -10);
    Assert.True(camera.IsObjectVisible(Box(0, 0, 0)));
    // Only its edge is inside the right side of the frustum.
    Assert.True(camera.IsObjectVisible(Box(10.6f, 0, 0)));
    // With default settings the camera looks along +z from ten units back, so z = -20 is behind
    // it, z = 1000 lies 1010 units off past the 1000-unit far plane, and x = 12 and y = 7 fall
    // outside the sides.
    Assert.False(camera.IsObjectVisible(Box(0, 0, -20)));
    Assert.False(camera.IsObjectVisible(Box(12, 0, 0)));
    Assert.False(camera.IsObjectVisible(Box(0, 7, 0)));
    Assert.False(camera.IsObjectVisible(Box(0, 0, 1000)));
  }
}
