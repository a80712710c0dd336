using UnityEngine;

public class StrobeAnimation : MonoBehaviour
{

  public SpriteRenderer spriteRenderer;
  public Sprite[] sprites;
  public int interval;

  private int num_frames;
  private int current_sprite;

  // Update is called once per frame
  void Update()
  {
    if (PlayerState.instance.freeze) return;

    // interval must be positive or the modulo throws. The counter wraps at 60, so an interval of 7
    // fires at 56 and then again at 0.
    if (num_frames % interval == 0) {
      spriteRenderer.sprite = sprites[current_sprite];
      // Incrment and loop the current sprite.
      current_sprite = (current_sprite + 1) % sprites.Length;
    }
    // Incremenet and loop the number of frames rendered.
    num_frames = (num_frames + 1) % 60;
  }

}
