/*
 * Step ripper, zoomer and reo through small rooms of boxes and check where they stand, which way
 * they face and turn, and when reo's swoop begins and ends. Walls, doors and liners are plain
 * boxes told apart only by their tags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Direction = ZoomerState.ZoomerDirection;

public class RipperTests : Frames
{
  [Fact]
  public void TurnsAtAWallAndHeadsForTheOther()
  {
    Level.Box("leftWall", "Wall", -3, 0);
    Level.Box("rightWall", "Wall", 3, 0);
    // Walls at x -3 and 3 have inner faces at -2.5 and 2.5, so a one-unit ripper touches them with
    // its centre at -2 or 2. Each turn is expected within 0.1 of that point.
    RipperState ripper = Level.Ripper(0.02f, 0);
    RunUntil(() => !ripper.facingLeft, 60);
    Assert.Equal(-1f, ripper.transform.localScale.x);
    Assert.InRange(ripper.transform.position.x, -1.99f, -1.9f);
    RunUntil(() => ripper.facingLeft, 100);
    Assert.Equal(1f, ripper.transform.localScale.x);
    Assert.InRange(ripper.transform.position.x, 1.9f, 1.99f);
  }
}

public class ZoomerTests : Frames
{
  [Fact]
  public void CrawlsRoundABlocksCorners()
  {
    Level.Box("block", "Untagged", 0, 0, 2, 1);
    // The zoomer's bottom rests on the block's top at y 0.5, and the block ends at x -1 and 1.
    ZoomerState zoomer = Level.Zoomer(0, 1);
    List<Direction> turns = new List<Direction>();
    RunUntil(() => zoomer.orientation != Direction.UP, 60);
    // Past the right edge it turns down, steps 0.8 round the corner and crawls on by 0.03.
    Near(new Vector3(1.41f, 1 - 0.8f - 0.03f, 0), zoomer.transform.position);
    // The zoomer's right axis now points down and its up axis points right. This is a quarter
    // turn, kept exact by the rounding in Transform.Turn.
    Near(Vector3.down, zoomer.transform.right);
    Near(Vector3.right, zoomer.transform.up);
    while (turns.Count < 3) {
      Direction before = zoomer.orientation;
      RunUntil(() => zoomer.orientation != before, 150);
      turns.Add(zoomer.orientation);
    }
    Assert.Equal(new[] { Direction.DOWN, Direction.LEFT, Direction.UP }, turns);
    // After turning down, left and up, it is back on top with its right axis pointing right again.
    Assert.True(zoomer.transform.position.y > 0.5f);
    Near(Vector3.right, zoomer.transform.right);
  }

  [Theory]
  [InlineData("Wall")]
  [InlineData("BlueDoor")]
  public void ClimbsAWallOrDoorAhead(string tag)
  {
    Level.Box("floor", "Untagged", 0, -0.5f, 10, 1);
    Level.Box("wall", tag, 3, 2, 1, 5);
    ZoomerState zoomer = Level.Zoomer(0.01f, 0.5f);
    RunUntil(() => zoomer.orientation != Direction.UP, 80);
    Assert.Equal(Direction.LEFT, zoomer.orientation);
    Run(20);
    Assert.Equal(Direction.LEFT, zoomer.orientation);
    // While climbing, its right axis points up, and 20 frames lift it to between y 1 and 1.2.
    Near(Vector3.up, zoomer.transform.right);
    Assert.InRange(zoomer.transform.position.y, 1f, 1.2f);
  }

  [Fact]
  public void TurnsBackFromALiner()
  {
    Level.Box("floor", "Untagged", 0, -0.5f, 10, 1);
    Level.Box("liner", "Liner", 3, 0.5f);
    ZoomerState zoomer = Level.Zoomer(0.01f, 0.5f);
    RunUntil(() => zoomer.transform.right.x < 0, 80);
    float x = zoomer.transform.position.x;
    Run(20);
    Assert.Equal(Direction.UP, zoomer.orientation);
    // After turning back it keeps orientation UP and moves 20 × 0.03 = 0.6 the other way.
    Assert.Equal(x - 0.6f, zoomer.transform.position.x, 3);
  }

  [Fact]
  public void NeverTakesThePlayerForASurface()
  {
    Level.Box("player", "Player", 0, 0);
    ZoomerState zoomer = Level.Zoomer(0, 1);
    // The Player-tagged box under it gives no ground, so one frame leaves it facing RIGHT.
    Run(1);
    Assert.Equal(Direction.RIGHT, zoomer.orientation);
  }
}

public class ReoTests : Frames
{
  [Fact]
  public void SwoopsFromIdleToTheCeiling()
  {
    Level.Box("floor", "Untagged", 0, -0.5f, 12, 1);
    Level.Box("ceiling", "Untagged", 0, 5.5f, 12, 1);
    Level.Box("rightWall", "Wall", 6, 2.5f, 1, 5);
    Level.Sound();
    PlayerState player = Level.Player(0, 0.5f);
    ReoState reo = Level.Reo(player, -0.5f, 4.4f);
    StrobeAnimation strobe = reo.GetComponent<StrobeAnimation>();
    Run(1);
    Assert.True(strobe.enabled);
    float lowest = 5, rightmost = -1;
    for (int frame = 0; strobe.enabled; frame++) {
      Assert.True(frame < 400);
      Vector3 at = reo.transform.position;
      Host.Step();
      // 1.5 to 2 above the player, the vertical step is 0.4 of moveSpeed.
      if (at.y - 0.5f >= 1.5f && at.y - 0.5f < 2f) {
        Assert.Equal(0.4f * 0.08f, Math.Abs(reo.transform.position.y - at.y), 4);
      }
      lowest = Math.Min(lowest, reo.transform.position.y);
      rightmost = Math.Max(rightmost, reo.transform.position.x);
    }
    // The swoop is expected to bottom out 0.1 to 0.25 above the player's centre and to reach x
    // 4.75 to 4.8, short of the wall's face at 5.5.
    Assert.InRange(lowest, 0.6f, 0.75f);
    Assert.InRange(rightmost, 4.75f, 4.8f);
    Assert.InRange(reo.transform.position.y, 4.25f, 4.5f);
    Assert.True(reo.transform.position.x < 1);
    Assert.Same(strobe.sprites[0], strobe.spriteRenderer.sprite);
  }

  [Fact]
  public void BlockedUnderACeilingStopsTheSwoop()
  {
    Level.Box("ceiling", "Untagged", 0, 5.5f, 12, 1);
    // The wall spans x 0.2 to 1.2, leaving a 0.2 gap to reo's right side at 0. Reo is expected not
    // to move at all.
    Level.Box("wall", "Wall", 0.7f, 4.4f);
    Level.Sound();
    ReoState reo = Level.Reo(Level.Player(0, 0.5f), -0.5f, 4.4f);
    Run(10);
    Assert.Equal(new Vector3(-0.5f, 4.4f, 0), reo.transform.position);
  }

  [Fact]
  public void TurnsUpUnderThePlayerAndRisesStraightWhenBlocked()
  {
    Level.Box("wall", "Wall", 0.8f, 4.4f);
    Level.Sound();
    PlayerState player = Level.Player(0, 0.5f);
    ReoState reo = Level.Reo(player, -0.5f, 4.4f);
    Run(1);
    // The player is now 0.7 or more above and ahead.
    player.transform.position = new Vector3(0.5f, 5.5f, 0);
    Run(20);
    // The values -0.42 and 4.32 are one moveSpeed of 0.08 right and down from the start. After
    // that, x is expected to stay put while y rises 0.2 × 0.08 = 0.016 a frame, reaching 4.64
    // after 20 frames.
    Assert.Equal(-0.42f, reo.transform.position.x, 4);
    Assert.Equal(4.32f + 20 * 0.2f * 0.08f, reo.transform.position.y, 4);
  }
}
