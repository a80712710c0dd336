using UnityEngine;

/// <summary>
/// Swooping flyer. swooping is -1 descending, 1 rising, 0 idle; heading is -1, 0 or 1 for
/// horizontal travel. A swoop starts only when both are 0.
/// </summary>
public class ReoState : MonoBehaviour

{

  public EnemyState enemyState;
  public PlayerState player;

  private Transform tform;
  private StrobeAnimation strober;
  private int swooping;
  private int heading;

  void Start()
  {
  
  tform = GetComponent<Transform>();
  strober = GetComponent<StrobeAnimation>();

  }

  // Update is called once per frame
  void Update()
  {

    // Calculate the direction from enemy to player.
    Vector3 dirDown = (player.whereIs() - tform.position).normalized;

    // Swooping starts once the player is roughly directly below.
    if (Vector3.Dot(Vector3.down, dirDown) > 0.9f && swooping == 0 && heading == 0){
      swooping = -1;
      GetComponent<StrobeAnimation>().enabled = true;
      if (player.whereIs().x - tform.position.x >= 0) {
        heading = 1;
      }
      else {
        heading = -1;
      }
    }

    // Vertical speed drops as the enemy nears the player's height; for example, a player 1.8 units
    // below gives 0.4. Later checks overwrite earlier ones, so thresholds must run from loosest to
    // tightest.
    float speedScale = 1.0f;
    if (player.whereIs().y - tform.position.y > -3.0f) {
      speedScale = 0.8f;
    }
    if (player.whereIs().y - tform.position.y > -2.5f) {
      speedScale = 0.6f;
    }
    if (player.whereIs().y - tform.position.y > -2.0f) {
      speedScale = 0.4f;
    }
    if (player.whereIs().y - tform.position.y > -1.5f) {
      speedScale = 0.2f;
    }

    // Swooping turns upward once the enemy is below and just past the player.
    if (heading != 0 && swooping != 1 && player.whereIs().y - tform.position.y >= 0.7f 
        && (player.whereIs().x - tform.position.x) * heading >= 0.0f 
        && (player.whereIs().x - tform.position.x) * heading <= 5.0f){
      swooping = 1;
    }
    // Verticle swooping has stopped if enemy has hit a ceiling.
    if (swooping == 1 && isCeiling()) {
      swooping = 0;
      heading = 0;
      strober.spriteRenderer.sprite = strober.sprites[0];
      GetComponent<StrobeAnimation>().enabled = false;
    }

    // Horizontal swooping has stopped if enemy is blocked.
    else if (isBlocked()){
      // A descending enemy that is blocked turns up and reverses horizontally, unless a ceiling is
      // also overhead, which ends the swoop.
      if (swooping == -1) {
        // Flip the verticle swooping only if it is not at a ceiling.
        if (!isCeiling()) {
          swooping *= -1;
          heading *= -1;
        }
        else {
          swooping = 0;
          heading = 0;
        }
      }
      else if (swooping == 1) {
        heading = 0;
      }
      else {
        heading *= -1;
      }
    }

    // Move vertically unless it is descending while grounded.
    if (!(swooping == -1 && isGrounded())) {
      // Because swooping multiplies the step, an idle enemy (0) never moves vertically.
      tform.Translate(Vector3.up * enemyState.moveSpeed * swooping * speedScale);
    }

    // Move horizontally
    tform.Translate(Vector3.right * enemyState.moveSpeed * heading * 0.5f);
    
  }


  // Check if it is grounded
  private bool isGrounded() {
    RaycastHit hit;
    if (Physics.Raycast(tform.position, Vector3.down, out hit, 0.75f)) {
      // Player and Enemy hits are ignored, so only level geometry counts as ground, ceiling or
      // wall.
      if (hit.transform.tag != "Player" && hit.transform.tag != "Enemy"){ 
        return true;
      }
    }
    return false;
  }

  // Check if enemy is hitting a ceiling.
  private bool isCeiling() {
    RaycastHit hit;
    if (Physics.Raycast(tform.position, Vector3.up, out hit, 0.75f)) {
      if (hit.transform.tag != "Player" && hit.transform.tag != "Enemy"){ 
        return true;
      }
    }
    return false;
  }

  // Check if it is blocked.
  private bool isBlocked() {
    RaycastHit hit;
    if (Physics.Raycast(tform.position, Vector3.right * heading, out hit, 0.75f)) {
      if (hit.transform.tag != "Player" && hit.transform.tag != "Enemy"){ 
        return true;
      }
    }
    return false;
  }

}
