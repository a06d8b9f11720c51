/*
 * Plays "Drawf_tap" each time a child clip named "66_clip" reaches frame 426, through a trigger
 * registered in Start.
 */
using UnityEngine;
using GAF.Core;

public class DRAWFSoundController : MonoBehaviour {

	public GAFMovieClip clip;

	void Start () {
		clip = GetComponent<GAFMovieClip>();

		GAFMovieClip[] clips = clip.GetComponentsInChildren<GAFMovieClip> ();
		foreach (var currentClip in clips) {
			if (currentClip.name == "66_clip") {
				currentClip.addTrigger (Stomp, 426);
			}
		}
	}

	void Stomp(GAFInternal.Core.GAFBaseClip clip) {
		AudioController.Play ("Drawf_tap");
	}
}
