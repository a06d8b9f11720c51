/*
 * Registers WaterDrop as a trigger at frames 60 and 264 on each child clip named "74_clip", so
 * each pass through those frames prints a message.
 */
using UnityEngine;
using GAF.Core;

public class FlashEventReciever : MonoBehaviour {

	public GAFMovieClip clip;

	void Start () {

        clip = GetComponent<GAFMovieClip>();

        GAFMovieClip[] clips = clip.GetComponentsInChildren<GAFMovieClip>();
        foreach (var currentClip in clips) {
            if (currentClip.name == "74_clip") {

                currentClip.addTrigger(WaterDrop, 60);
                currentClip.addTrigger(WaterDrop, 264);
            }
        }


	}
	

    void WaterDrop(GAFInternal.Core.GAFBaseClip clip) {
        print("dorop");
    }



}
