using System;
using UnityEngine;
using Xunit;

// The scene and the singletons are static: tests run one at a time, each on a new scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Frames
{
  protected Frames()
  {
    Host.Reset();
    SoundState.instance = null;
    PlayerState.instance = null;
  }

  protected static void Run(int frames)
  {
    for (int i = 0; i < frames; i++) Host.Step();
  }

  // Steps until done, failing past the limit; returns the frames stepped.
  protected static int RunUntil(Func<bool> done, int limit)
  {
    int frames = 0;
    while (!done()) {
      Assert.True(frames++ < limit, "not done in " + limit + " frames");
      Host.Step();
    }
    return frames;
  }

  protected static void Near(Vector3 expected, Vector3 actual)
  {
    Assert.Equal(expected.x, actual.x, 3);
    Assert.Equal(expected.y, actual.y, 3);
    Assert.Equal(expected.z, actual.z, 3);
  }
}
