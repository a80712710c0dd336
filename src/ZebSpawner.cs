/*
 * Spawns one enemy at a time from this spot. A spawn happens when the player is within 8 units
 * horizontally, no ZebState is already under the spawner, no health or missile pickup lies over
 * it, and no cooldown is running. When pickups stop lying over the spawner, a 0.75 second cooldown
 * holds off the next spawn, so one does not appear the same frame a pickup is taken.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZebSpawner : MonoBehaviour
{
    public GameObject player;
    public GameObject zebPrefab;
    public Transform tf;
    bool shouldSpawn;
    private bool prevAbove;
    private bool cooldown;

    //while not spawned and in range, spawn, until out of range and despawned (health = 0)

    // Update is called once per frame
    void Update()
    {
        bool above = false;

        shouldSpawn = Mathf.Abs(tf.position.x - player.transform.position.x) <= 8;
        // Spawned enemies are parented under the spawner, so this child check keeps the count at
        // one until the current one is gone.
        shouldSpawn = shouldSpawn && (GetComponentInChildren<ZebState>() == null);
        // The window is lopsided. For a spawner at x = 10, a pickup with x strictly between 9.5
        // and 11.5 blocks spawning and sets above.
        float thisPosMin = transform.position.x - 0.5f;
        float thisPosMax = transform.position.x + 1.5f;
        GameObject[] healthPickupList = GameObject.FindGameObjectsWithTag("HealthPickUp");
        GameObject[] missilePickupList = GameObject.FindGameObjectsWithTag("MissilePickUp");
        foreach(GameObject pickup in healthPickupList)
        {
            if (pickup.transform.position.x > thisPosMin &&
                pickup.transform.position.x < thisPosMax)
            {
                shouldSpawn = false;
                above = true;
            }
        }
        foreach(GameObject pickup in missilePickupList)
        {
             if (pickup.transform.position.x > thisPosMin &&
                pickup.transform.position.x < thisPosMax)
            {
                shouldSpawn = false;
                above = true;
            }
        }
        // This fires only on the frame where above goes from true to false, because prevAbove is
        // written at the end of every frame.
        if (prevAbove && !above)
        {
            StartCoroutine(Cooldown());
        }

        shouldSpawn = shouldSpawn && !cooldown;
        if (shouldSpawn)
        {
            GameObject zeb = Instantiate(zebPrefab);
            zeb.GetComponent<ZebState>().player = player;
            // This parenting is what the child check looks for on the next frame.
            zeb.transform.parent = tf;
            zeb.transform.position = tf.position + new Vector3(.5f, 1f, 0);
        }
        prevAbove = above;
    }

    IEnumerator Cooldown() {
        cooldown = true;
        yield return new WaitForSeconds(.75f);
        cooldown = false;
    }
}
