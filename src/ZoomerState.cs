/*
 * Crawls along surfaces, turning at edges and walls. Three short downward rays check for ground
 * under the back, middle and front. When all of them miss, the crawler has passed an edge, so it
 * turns -90 degrees about z and steps around the corner. A ray a short way forward turns it +90
 * degrees up a wall or door, or flips it around on a Liner. Orientation is stepped on each z turn.
 */
using UnityEngine;

public class ZoomerState : MonoBehaviour

{

  /// <summary>
  /// Each -90 degree turn moves orientation one step along UP, RIGHT, DOWN, LEFT, and each +90
  /// degree turn moves it one step back. The 180 degree y flip leaves it unchanged.
  /// </summary>
  public enum ZoomerDirection
  {
    UP,
    RIGHT,
    DOWN,
    LEFT,
  }

  public EnemyState enemyState;
  public ZoomerDirection orientation = ZoomerDirection.UP;

  private Transform tform;

  void Start()
  {
  tform = GetComponent<Transform>();
  }

  // Update is called once per frame
  void Update()
  {

    // Points from which raycasts are fired.
    Vector3 pminus = tform.position - 0.4f * tform.right - 0.4f * tform.up;
    Vector3 pplus = tform.position + 0.5f * tform.right;

    // Shoot downwards to detect a crease.
    Ray backwards = new Ray(pminus, -1f * tform.up);
    // In local units the three rays start at x = -0.4, 0 and 0.4, all at y = -0.4, and reach down
    // to y = -1.3.
    Ray forwards = new Ray(pminus + 0.8f * tform.right, -1f * tform.up);
    Ray ahead = new Ray(pminus + 0.4f * tform.right, -1f * tform.up);
    RaycastHit hitBack, hitFore, hitAhead;
    bool surfaceBack = Physics.Raycast(backwards, out hitBack, 0.9f);
    bool surfaceFore = Physics.Raycast(forwards, out hitFore, 0.9f);
    bool surfaceAhead = Physics.Raycast(ahead, out hitAhead, 0.9f);
    // Hits on the player are ignored, so the player is not taken for floor.
    if (surfaceBack && hitBack.collider.gameObject.tag == "Player") {
      surfaceBack = false;
    }
    if (surfaceFore && hitFore.collider.gameObject.tag == "Player") {
      surfaceFore = false;
    }
    if (surfaceAhead && hitAhead.collider.gameObject.tag == "Player") {
      surfaceAhead = false;
    }

    // Execute the rotation and then move forward.
    if (!surfaceBack && !surfaceFore && !surfaceAhead) {
      // The 0.8 step carries it around the corner onto the new face before the next frame's
      // checks.
      tform.Rotate(0, 0, -90);
      tform.Translate(Vector3.right * 0.8f);

      switch (orientation) {
        case ZoomerDirection.UP:
          orientation = ZoomerDirection.RIGHT;
          break;
        case ZoomerDirection.RIGHT:
          orientation = ZoomerDirection.DOWN;
          break;
        case ZoomerDirection.DOWN:
          orientation = ZoomerDirection.LEFT;
          break;
        case ZoomerDirection.LEFT:
          orientation = ZoomerDirection.UP;
          break;
      }
    }

    // Shoot forwards to detect a wall.
    RaycastHit hit;
    // The probe starts 0.5 ahead of the centre and is only 0.05 long, so it reacts just on
    // contact.
    if (Physics.Raycast(new Ray(pplus, transform.right), out hit, 0.05f)) {
      if (hit.collider.gameObject.tag == "Liner") {
        tform.Rotate(0, 180, 0);
      }
      if (hit.collider.gameObject.tag == "Wall" || hit.collider.gameObject.tag.EndsWith("Door")) {
        tform.Rotate(0, 0, 90);
        switch (orientation) {
          case ZoomerDirection.UP:
            orientation = ZoomerDirection.LEFT;
            break;
          case ZoomerDirection.RIGHT:
            orientation = ZoomerDirection.UP;
            break;
          case ZoomerDirection.DOWN:
            orientation = ZoomerDirection.RIGHT;
            break;
          case ZoomerDirection.LEFT:
            orientation = ZoomerDirection.DOWN;
            break;
        }
      }
    }

    // Movement is per frame along the local right, which the rotations above have already aimed.
    tform.Translate(Vector3.right * enemyState.moveSpeed);

  }
}
