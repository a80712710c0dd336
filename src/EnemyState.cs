using UnityEngine;

/// <summary>
/// Values that every enemy script shares. moveSpeed is the distance the scripts move the enemy
/// each frame. An enemy whose health is 0 or less destroys its object.
/// </summary>
public class EnemyState : MonoBehaviour
{

  public float moveSpeed;
  public int health = 1;

  // Update is called once per frame
  void Update()
  {
    if (health <= 0) {
      Destroy(gameObject);
    }
  }

}
