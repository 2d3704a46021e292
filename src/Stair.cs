/*
 * Invokes OnTrigger whenever a collider tagged Player enters this trigger volume.
 */
using UnityEngine;
using UnityEngine.Events;

public class Stair : MonoBehaviour {

    public UnityEvent OnTrigger;

    public void OnTriggerEnter(Collider _coll) {

        if (!_coll.CompareTag("Player"))
            return;

        OnTrigger.Invoke();

    }
}
