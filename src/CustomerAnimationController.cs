/*
 * Swaps a customer's pooled animation object for the one that matches the requested state, and
 * places it under this transform. CoPlayAnimation returns the current customer.swf to the pool
 * named "Pool", spawns a prefab named from the customer type plus a state suffix, and stores it
 * back in customer.swf. It then resets the object's local transform, sorting order and playback.
 * Setup is separate: it looks up four named child clips inside whatever swf is current.
 */
using System.Collections;
using UnityEngine;
using GAF.Core;
using PathologicalGames;

public class CustomerAnimationController : MonoBehaviour {

    public Customer customer;

    public GAFMovieClip idleClip;
    public GAFMovieClip walkClip;
    public GAFMovieClip potionDoneClip;
    public GAFMovieClip potionFailClip;

    /// <summary>
    /// Each pass scans every child clip of the current swf and keeps the last one with the matching
    /// name. A field keeps its previous value if no child matches.
    /// </summary>
    public void Setup() {

        GAFMovieClip[] movieChildren = customer.swf.GetComponentsInChildren<GAFMovieClip>();
        foreach (var currentMovie in movieChildren) {
            if (currentMovie.name == "idle_clip")
                idleClip = currentMovie;
        }

        movieChildren = customer.swf.GetComponentsInChildren<GAFMovieClip>();
        foreach (var currentMovie in movieChildren) {
            if (currentMovie.name == "walk_clip")
                walkClip = currentMovie;
        }

        movieChildren = customer.swf.GetComponentsInChildren<GAFMovieClip>();
        foreach (var currentMovie in movieChildren) {
            if (currentMovie.name == "potionDone_clip")
                potionDoneClip = currentMovie;
        }

        movieChildren = customer.swf.GetComponentsInChildren<GAFMovieClip>();
        foreach (var currentMovie in movieChildren) {
            if (currentMovie.name == "potionFail_clip")
                potionFailClip = currentMovie;
        }

    }

    public enum CustomerAnimation {
        idle,
        walk,
        potionDone,
        potionFail
    }

    public enum WalkState {
        toFront,
        toPreview,
        toOut
    }

    /// <summary>
    /// All the work runs before the single yield, so the swap finishes on the coroutine's first
    /// step.
    /// </summary>
    public IEnumerator CoPlayAnimation(CustomerAnimation customerAnimation, WalkState walkState = WalkState.toFront) {
        // The old object is despawned before the new one is spawned, so the customer holds only
        // one animation object at a time; a null swf is skipped.
        if(customer.swf != null)
            PoolManager.Pools["Pool"].Despawn(customer.swf.transform, PoolManager.Pools["Pool"].transform);

        // Set for every state except idle, so an idle clip keeps whatever frame it had, while the
        // other states restart from frame 1.
        bool restartAnim = false;

        switch (customerAnimation) {
            case CustomerAnimation.idle:
                // For example, customerType "GIRL" spawns the prefab "GIRL_CUSTOMER_IDLE".
                customer.swf = PoolManager.Pools["Pool"].Spawn(customer.customerType + "_CUSTOMER_IDLE").GetComponent<GAFMovieClip>();
                break;
            case CustomerAnimation.walk:
                customer.swf = PoolManager.Pools["Pool"].Spawn(customer.customerType + "_CUSTOMER_WALK").GetComponent<GAFMovieClip>();
                // Walking to the preview spot plays the step sound at half volume and walking to
                // the front plays it at full volume; toOut plays no sound.
                if(walkState == WalkState.toPreview) {
                    AudioController.Play(customer.customerType + "_walk", 0.5f);
                } else if (walkState == WalkState.toFront) {
                    AudioController.Play(customer.customerType + "_walk", 1f);
                }
                restartAnim = true;
                break;
            case CustomerAnimation.potionDone:
                customer.swf = PoolManager.Pools["Pool"].Spawn(customer.customerType + "_CUSTOMER_POTION_DONE").GetComponent<GAFMovieClip>();
                restartAnim = true;
                AudioController.Play("Happy_" + customer.customerType);
                break;
            case CustomerAnimation.potionFail:
                customer.swf = PoolManager.Pools["Pool"].Spawn(customer.customerType + "_CUSTOMER_POTION_FAIL").GetComponent<GAFMovieClip>();
                restartAnim = true;
                break;
        }
       

        customer.swf.transform.parent = transform;
        customer.swf.transform.localPosition = Vector3.zero;
        customer.swf.transform.localScale = Vector3.one;

        // Position was just reset to zero. GIRL is then lowered to y -130 and PRINCE to y -32,
        // keeping x, and other types stay at the origin.
        switch (customer.customerType) {
            case "GIRL":
                customer.swf.transform.localPosition = new Vector3(customer.swf.transform.localPosition.x,-130, 0);	
            break;
            case "PRINCE":
                customer.swf.transform.localPosition = new Vector3(customer.swf.transform.localPosition.x,-32,0);	   
            break;
        }

        // Every renderer of the spawned clip is set to sorting order 4 on each spawn, whatever
        // order the pooled instance had before.
        Renderer[] renderers = customer.swf.GetComponentsInChildren<Renderer>();
        foreach (var currentRenderer in renderers) {
            currentRenderer.sortingOrder = 4;
        }

        if (restartAnim) {
            GAFMovieClip[] movieChildren = customer.swf.GetComponentsInChildren<GAFMovieClip>();
            foreach (var currentMovie in movieChildren) {
                currentMovie.gotoAndPlay(1);             
            }
        }

        
        yield return null;
    }

}
