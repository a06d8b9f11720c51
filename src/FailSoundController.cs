/*
 * Runs hooks for a fail animation object based on customer type. Start caches the object's own
 * GAFMovieClip, reads the customer type from the object's name, and branches on it once for each
 * child clip. The dic table lists the same fourteen type keys as the switch. Stomp has the shape
 * of a GAF frame-trigger handler and plays "Drawf_tap".
 */
using UnityEngine;
using System.Collections.Generic;
using GAF.Core;

public class FailSoundController : MonoBehaviour {

    /// <summary>
    /// Each of the fourteen customer type names maps to 1; the keys match the switch cases in
    /// Start.
    /// </summary>
    static Dictionary<string, int> dic = new Dictionary<string, int>() {
									{"KOBESCH", 1},
									{"PIMO", 1},
									{"VAMPIRE", 1},
									{"REPTILE", 1},
                                    {"SNORC", 1},
                                    {"KNIGHT", 1},
                                    {"DWARF", 1},
									{"REDELF", 1},
									{"OWLLADY", 1},
									{"GOBLIN", 1},
									{"ORC", 1},
                                    {"GIRL", 1},
                                    {"DEATHKNIGHT", 1},
									{"PRINCE", 1},
								};

    public GAFMovieClip clip;

    void Start() {
        clip = GetComponent<GAFMovieClip>();

        // The type is the text before the first underscore; for example,
        // "GIRL_CUSTOMER_POTION_FAIL" gives "GIRL", and a name with no underscore is used whole.
        string[] nameSplit = name.Split(new char[] { '_' });
        string anim = nameSplit[0];

        // The array includes the clip on the object itself, because GetComponentsInChildren
        // searches the root as well as its children.
        GAFMovieClip[] clips = clip.GetComponentsInChildren<GAFMovieClip>();
        foreach (var currentClip in clips) {
            // Types outside the listed fourteen match no case.
            switch (anim) {
                case "KOBESCH":
                    break;
                case "PIMO":
                    break;
                case "VAMPIRE":
                    break;
                case "REPTILE":
                    break;
                case "SNORC":
                    break;
                case "KNIGHT":
                    break;
                case "DWARF":
                    break;
                case "REDELF":
                    break;
                case "OWLLADY":
                    break;
                case "GOBLIN":
                    break;
                case "ORC":
                    break;
                case "GIRL":
                    break;
                case "DEATHKNIGHT":
                    break;
                case "PRINCE":
                    break;
            }
        }
    }

    /// <summary>
    /// Matches the GAF trigger signature used with addTrigger elsewhere.
    /// </summary>
    void Stomp(GAFInternal.Core.GAFBaseClip clip) {
        AudioController.Play("Drawf_tap");
    }
}
