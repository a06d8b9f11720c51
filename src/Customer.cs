using UnityEngine;
using GAF.Core;

/// <summary>
/// A customer: its type, such as "GIRL", and the clip it shows now.
/// </summary>
public class Customer : MonoBehaviour {

    public GAFMovieClip swf;
    public string customerType;
}
