// Stands in for the Unity engine (no registry serves it outside its editor): audio sources that
// keep time but make no sound, and a UI text, only the members that the scripts call.
namespace UnityEngine
{
  // A clip's length in seconds; there is no sound data.
  public class AudioClip : Object
  {
    public float length;
  }

  // Plays from Play until Stop or until its clip's length has passed.
  public class AudioSource : Behaviour
  {
    public AudioClip clip;
    private double end;

    public bool isPlaying => Host.time < end;

    public void Play() => end = Host.time + clip.length;

    public void Stop() => end = 0;
  }
}

namespace UnityEngine.UI
{
  public class Text : Component
  {
    public string text;
  }
}
