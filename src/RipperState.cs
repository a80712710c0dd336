using UnityEngine;

/// <summary>
/// Moves horizontally by moveSpeed every frame and turns around on contact.
/// </summary>
public class RipperState : MonoBehaviour
{

  public EnemyState enemyState;
  public bool facingLeft = true;

  private Transform tform;


  void Start()
  {
  tform = GetComponent<Transform>();
  }

  // Update is called once per frame
  void Update()
  {

    Vector3 start = tform.position + 0.5f * (facingLeft ? Vector3.left : Vector3.right);
    RaycastHit hit;

    // Shoot a small line segment to detect if ripper has hit something.
    if (Physics.Raycast(new Ray(start, facingLeft ? Vector3.left : Vector3.right), out hit, 0.05f)) {
      if (facingLeft) {
        facingLeft = false;
        tform.localScale = new Vector3(-1f, 1f, 1f);
      }
      else {
        facingLeft = true;
        tform.localScale = new Vector3(1f, 1f, 1f);
      }
    }

    if (facingLeft) {
      tform.Translate(Vector3.left * enemyState.moveSpeed);
    }
    else {
      tform.Translate(Vector3.right * enemyState.moveSpeed);
    }

  }

}
