/*
 * Shows a slide-in prompt with yes and later buttons, and passes the answer to a
 * ResultMenuController through its checkingCanConnectDone and canConnect fields. Awake wires both
 * buttons, fills in localized texts, raises the menu above the current highest sort layer and
 * slides it in. Either button records the answer, slides the menu out and destroys it. While the
 * menu is up, colliders on objects tagged resultButton are turned off so the buttons beneath
 * cannot be clicked.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class ConnectionMenuController : MonoBehaviour {

    public tk2dUIItem okButton;
    public tk2dSprite okButtonSprite;
    public tk2dUIItem laterButton;
    public tk2dSprite laterButtonSprite;
    public tk2dTextMesh descText;
    public tk2dTextMesh okText;
    public tk2dTextMesh laterText;
    public tk2dSlicedSprite bg;

    public ResultMenuController rMC;

    /// <summary>
    /// Background sorts at layer+1, the description and button sprites at layer+2, and button
    /// labels at layer+3, so each label draws over its button.
    /// </summary>
    void MoveToLayer(int layer) {
        bg.SortingOrder = layer + 1;
        descText.SortingOrder = layer + 2;
        laterButtonSprite.SortingOrder = layer + 2;
        laterText.SortingOrder = layer + 3;
        okButtonSprite.SortingOrder = layer + 2;
        okText.SortingOrder = layer + 3;
    }

    void Awake() {

        okButton.sendMessageTarget = gameObject;
        // The button calls the method by this name, so renaming Confirm or Later without updating
        // these strings breaks the click.
        okButton.SendMessageOnClickMethodName = "Confirm";

        laterButton.sendMessageTarget = gameObject;
        laterButton.SendMessageOnClickMethodName = "Later";

        descText.SetText(LanguageManager.GetText("connection.desc.google"));
        okText.SetText(LanguageManager.GetText("button.yes"));
        laterText.SetText(LanguageManager.GetText("button.later"));

        // For example, if GetNextHighestSortLayer returns 10, layer is 11, so the background sorts
        // at 12 and the labels at 14.
        MoveToLayer(GameController.Instance.GetNextHighestSortLayer()+1);

        StartCoroutine(CoToggleMenu(true));

    }

    void Confirm() {
        rMC.checkingCanConnectDone = true;
        rMC.canConnect = true;
        StartCoroutine(CoToggleMenu(false));
    }
    void Later() {
        rMC.checkingCanConnectDone = true;
        rMC.canConnect = false;

        // Only Later writes a persistent flag, so this choice is kept after the menu is gone;
        // Confirm stores nothing.
        ObscuredPrefs.SetBool("autoConnectDisabled", true);
        ObscuredPrefs.Save();

        StartCoroutine(CoToggleMenu(false));
    }

    public void ToggleButtons(bool active) {
        GameObject[] resultButtons = GameObject.FindGameObjectsWithTag("resultButton");
        foreach (var currentButton in resultButtons)
        {
            currentButton.GetComponent<BoxCollider>().enabled = active;
        }
    }

    IEnumerator CoToggleMenu(bool display) {
        if (display) {
            ToggleButtons(false);
            float adsPos = 0;
            // On screens with a ratio of 2 or more, the menu stops lower by half the screen
            // offset.
            if (UIUtility.GetScreenRatio() >= 2f) {
                adsPos = UIUtility.GetScreenOffset() / 2f;
            }
            transform.DOLocalMove(new Vector3(0, -(UIUtility.GetScreenHeight() / 2) - adsPos, 0), 0.5f).SetEase(Ease.OutBack);
        }
        else {
            transform.DOLocalMove(new Vector3(0, 3000, 0), 0.25f).SetEase(Ease.InSine);
            // The 0.3 second wait outlasts the 0.25 second slide-out, so the buttons come back and
            // the object is destroyed only after the menu has left the screen.
            yield return new WaitForSeconds(0.3f);
            ToggleButtons(true);
            Destroy(gameObject);
        }
    }

}
