/*
 * When a Player-tagged collider enters this trigger, this fires the static OnCollected event and
 * destroys its own object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using TMPro;


public class Collectable : MonoBehaviour{

    public static event Action OnCollected;

    private void OnTriggerEnter(Collider other){
        if (other.CompareTag("Player")){
            OnCollected?.Invoke();
            Destroy(gameObject);
        }
    }
}
