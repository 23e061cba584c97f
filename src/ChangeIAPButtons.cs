/*
 * Switches the buy and restore buttons to an inactive look. It disables them, swaps their button
 * and icon sprites for the inactive versions, and removes their ButtonScaler so they no longer
 * scale or play the press sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeIAPButtons : MonoBehaviour {
    public Button btnBuy;
    public Button btnRestore;
    public Image iconBuy;
    public Image iconRestore;
    public Sprite sBtnBuyInactive;
    public Sprite sBtnRestoreInactive;
    public Sprite sIconBuyInactive;
    public Sprite sIconRestoreInactive;

	public void Change () {
        btnBuy.interactable = false;
        ((Image)btnBuy.targetGraphic).sprite = sBtnBuyInactive;

        btnRestore.interactable = false;
        ((Image)btnRestore.targetGraphic).sprite = sBtnRestoreInactive;

        iconBuy.sprite = sIconBuyInactive;
        iconRestore.sprite = sIconRestoreInactive;

        Destroy(btnBuy.GetComponent<ButtonScaler>());
        Destroy(btnRestore.GetComponent<ButtonScaler>());
    }
}
