/*
 * Destroys its GameObject once the configured number of seconds has passed after Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour {

    public float time;

	void Start () {

        StartCoroutine(CoRemove());
		
	}

    IEnumerator CoRemove() {
        yield return new WaitForSeconds(time);
        Destroy(gameObject);
    }
	
}
