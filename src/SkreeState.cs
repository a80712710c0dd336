using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drops when the player is almost directly below. After landing it waits 2 seconds, fires four
/// shots, then sets health to 0.
/// </summary>
public class SkreeState : MonoBehaviour
{

  public float firingSpeed;
  public EnemyState enemyState;
  public PlayerState player;
  public GameObject bulletPrefab;
  public Transform bottomRight;
  public Transform topRight;
  public Transform bottomLeft;
  public Transform topLeft;


  private Transform tform;
  private StrobeAnimation strober;
  private bool falling;
  private bool landed;

  void Start()
  {
    strober = GetComponent<StrobeAnimation>();
    tform = GetComponent<Transform>();
    
  }

  // Update is called once per frame
  void Update()
  {

    // Calculate the direction from enemy to player.
    Vector3 dirDown = (player.whereIs() - tform.position).normalized;

    float dotDown = Vector3.Dot(Vector3.down, dirDown);

    // Enemies will begin falling if the player is aligned with them directly. A landed enemy does
    // not fall again, so it fires only once.
    if (dotDown > .96 && !landed) {
      falling = true;
      // An interval of 1 changes the sprite every frame while falling.
      strober.interval = 1;
    }
    // Once started, the fall continues until the enemy is grounded. Only the sideways drift needs
    // the player to stay aligned.
    if (falling){

      // Detect if enemy has hit the ground. If so, start the 2s death countdown.
      if (isGrounded()){
        falling = false;
        landed = true;
        strober.spriteRenderer.sprite = strober.sprites[0];
        GetComponent<StrobeAnimation>().enabled = false;
        StartCoroutine(SelfDestruct());
      }
      else {

        // Move the enemy down.
        tform.Translate(Vector3.down * enemyState.moveSpeed);

        // While the player is nearly directly below, there is a horizontal
        // component by which we move the enemy so that it collides with the player.
        if (dotDown > .96) {
          // When the x positions are exactly equal, there is no horizontal drift.
          if (tform.position.x - player.whereIs().x < 0) {
            tform.Translate(Vector3.right * enemyState.moveSpeed*0.35f);
          }
          if (tform.position.x - player.whereIs().x > 0) {
            tform.Translate(Vector3.left * enemyState.moveSpeed*0.35f);
          }
        }
      }

    }

  }

  public bool isGrounded(){  
    // Detect if enemy is somewhat near the ground.
    RaycastHit hit;
    // Reaches 1.05 units down. Only the player is ignored, so another enemy below counts as
    // ground.
    if (Physics.Raycast(tform.position, Vector3.down, out hit, 1.05f)) {
      // Things that should not count.
      if (hit.transform.tag != "Player"){ 
        return true;
      }
    }
    return false;
  }

  private IEnumerator SelfDestruct (){
    yield return new WaitForSeconds(2f);
    for (int i = 0; i < 4; i++) {
      FireBullet(i);
    }
    // Shots leave before health is zeroed.
    enemyState.health = 0;
  }

  /// <summary>
  /// Index 0 fires right, 3 fires left, and 1 and 2 fire mostly upward with 0.3 of the speed
  /// sideways. Other indices fire nothing. bulletPrefab needs a Rigidbody.
  /// </summary>
  private void FireBullet (int i) {
    if (i == 0) {
      GameObject projectile = Instantiate(bulletPrefab);
      projectile.transform.position = bottomRight.position;
      projectile.GetComponent<Rigidbody>().velocity = Vector3.right * firingSpeed;
    }
    else if (i == 1) {
      GameObject projectile = Instantiate(bulletPrefab);
      projectile.transform.position = topRight.position;
      projectile.GetComponent<Rigidbody>().velocity = Vector3.right * firingSpeed * 0.3f + Vector3.up * firingSpeed;
    }
    else if (i == 2) {
      GameObject projectile = Instantiate(bulletPrefab);
      projectile.transform.position = topLeft.position;
      projectile.GetComponent<Rigidbody>().velocity = Vector3.left * firingSpeed * 0.3f + Vector3.up * firingSpeed;
    }
    else if (i == 3) {
      GameObject projectile = Instantiate(bulletPrefab);
      projectile.transform.position = bottomLeft.position;
      projectile.GetComponent<Rigidbody>().velocity = Vector3.left * firingSpeed;
    }
  }

}
