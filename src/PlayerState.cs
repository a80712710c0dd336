using UnityEngine;

/// <summary>
/// The player's state that other scripts read. freeze follows SoundState's freeze callback.
/// </summary>
public class PlayerState : MonoBehaviour
{

  public static PlayerState instance;
  public bool freeze;

  void Awake()
  {
    instance = this;
  }

  void Start()
  {
    SoundState.instance.SubscribeToFreezeGameCallback(Freeze);
  }

  void OnDestroy()
  {
    SoundState.instance.UnsubscribeToFreezeGameCallback(Freeze);
  }

  private void Freeze(bool frozen)
  {
    freeze = frozen;
  }

  public Vector3 whereIs()
  {
    return transform.position;
  }

}
