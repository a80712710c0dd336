/*
 * Plays the game's sounds and runs the item-pickup pause. One kept instance stops the theme, shows
 * the item name and tells every subscriber to freeze. It then waits out the pickup clip,
 * unfreezes, restores the theme and destroys the item. The collecting flag keeps a second pickup
 * from starting while one is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SoundState : MonoBehaviour
{
    public delegate void FreezeGame(bool frozen);
    public static SoundState instance;
    public AudioSource brinstarTheme;
    public AudioSource enemyTakeDamage;
    public AudioSource collectItemSound;
    public GameObject itemText;
    public bool collecting = false;

    public FreezeGame freezeGameCallbacks;

    // notifies subscriber that something has changed
    public void SubscribeToFreezeGameCallback(FreezeGame callback){
      freezeGameCallbacks += callback;
    }

    // it's important for a subscriber to unsubscribe at the end of its lifetime since
    // this script is persistent
    // subscribe to this in start and unsubscribe in ondestroy
    public void UnsubscribeToFreezeGameCallback(FreezeGame callback){
      freezeGameCallbacks -= callback;
    }

    private void Awake()
    {
        // The first instance to wake becomes the shared one, and any later copy destroys its own
        // object, so subscribers register on a single callback list.
        if (instance == null) 
            instance = this;
        else if (instance != this) 
            Destroy(gameObject);  
    }

    public void EnemyTakeDamage() {
        enemyTakeDamage.Play();
    }

    public void CollectItem(string itemName, GameObject item) {
        print("collect " + itemName);
        // A pickup that arrives while another is running is only printed, and this call does not
        // destroy its item.
        if (!collecting) {
            StartCoroutine(collectItemFreezeGame(itemName, item));   
        }
    }

    private IEnumerator collectItemFreezeGame(string itemName, GameObject item) {
        print("coroutine");
        collecting = true;
        brinstarTheme.Stop();
        itemText.SetActive(true);
        itemText.GetComponentInChildren<Text>().text = itemName;

        freezeGameCallbacks.Invoke(true);

        collectItemSound.Play();
        // The freeze lasts as long as the pickup clip, since the wait uses the clip's length in
        // seconds.
        yield return new WaitForSeconds(collectItemSound.clip.length);
        freezeGameCallbacks(false);

        itemText.SetActive(false);
        brinstarTheme.Play();
        collecting = false;
        Destroy(item);
    }
}
