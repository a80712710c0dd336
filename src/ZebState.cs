/*
 * Drives an enemy through three phases. It waits until the player comes within 8 units
 * horizontally, then rises until it is level with the player, pauses for half a second, and
 * finally flies sideways. Once it is flying sideways and at least 8 units from the player, it sets
 * its own health to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZebState : MonoBehaviour
{
    public GameObject player;
    public EnemyState enemyState;
    public Transform tf;

    bool shouldMove;
    private bool facingLeft = true;
    private bool moveUp = true;
    private bool waiting;
    // Start is called before the first frame update
    void Start()
    {
        // The side is fixed once, from where the player stands at start. A negative x scale
        // mirrors the object to face right.
        if (player.transform.position.x > tf.position.x)
        {
            facingLeft = false;
            tf.localScale = new Vector3(-1f, 1f, 1f);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // This check applies only after the pause ends, so an enemy spawned far off is not removed
        // while it waits or rises.
        if (shouldMove && !moveUp) {
            if (Mathf.Abs(tf.position.x - player.transform.position.x) >= 8){
                GetComponent<EnemyState>().health = 0;
            }
        }
        // shouldMove latches, because nothing resets it to false.
        if (Mathf.Abs(tf.position.x - player.transform.position.x) <= 8){
            shouldMove = true;
        }
        if (!shouldMove) return;

        if (waiting) return;

        if (moveUp && transform.position.y < player.transform.position.y) {
            tf.position += Vector3.up * enemyState.moveSpeed * .65f; 
            return;
        }

        if (facingLeft) {
            if (!moveUp) {
                tf.position += Vector3.left * enemyState.moveSpeed; 
            }
            else {
                // The coroutine sets waiting before its first yield, so the next frame returns
                // early and it is started only once.
                StartCoroutine(WaitBeforeMovingForward());
            }
        }
        else {
            if (!moveUp) {
                tf.position += Vector3.right * enemyState.moveSpeed; 
            }
            else {
                StartCoroutine(WaitBeforeMovingForward());
            }
        }
    }

    IEnumerator WaitBeforeMovingForward() {
        waiting = true;
        yield return new WaitForSeconds(.5f);
        waiting = false;
        moveUp = false;
    }
}
