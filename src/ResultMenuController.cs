using UnityEngine;

/// <summary>
/// The result menu's answer from the connection prompt (ConnectionMenuController).
/// </summary>
public class ResultMenuController : MonoBehaviour {

    public bool checkingCanConnectDone;
    public bool canConnect;
}
