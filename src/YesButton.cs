/*
 * Closes a dialog when one of its buttons is pressed. Clicked and EndClick both pass yesnoButton
 * to GameManager unless okButton is set, then destroy the button's parent object.
 */
using UnityEngine;

public class YesButton : MonoBehaviour {

    public bool yesnoButton;
    public bool okButton;

    void Clicked()
    {
        if (!okButton)
        {
            GameManager.setYesNoButton(yesnoButton);
        }
        Destroy(transform.parent.gameObject);
    }

    void EndClick()
    {
        if (!okButton)
        {
            GameManager.setYesNoButton(yesnoButton);
        }
        Destroy(transform.parent.gameObject);
    }
}
