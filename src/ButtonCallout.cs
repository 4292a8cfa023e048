/*
 * Shows a text label next to a single controller-button icon. Set writes the label, hides every
 * icon field that is assigned, and then turns on the icon matching the enum value. The hiding
 * steps skip unassigned fields, but the switch does not, so the icon being chosen must be
 * assigned.
 */
using UnityEngine;
using TMPro;

public class ButtonCallout : MonoBehaviour
{
    public TextMeshPro Text;

    public GameObject Icon_ButtonA;
    public GameObject Icon_ButtonB;
    public GameObject Icon_ButtonX;
    public GameObject Icon_ButtonY;
    public GameObject Icon_DPad;

    public enum IconEnum
    {
        Button_A,
        Button_B,
        Button_X,
        Button_Y,
        DPad
    }

    public void Set(string label, IconEnum icon)
    {
        this.Text.text = label;

        if (this.Icon_ButtonA != null)
        {
            this.Icon_ButtonA.SetActive(false);
        }

        if (this.Icon_ButtonB != null)
        {
            this.Icon_ButtonB.SetActive(false);
        }

        if (this.Icon_ButtonX != null)
        {
            this.Icon_ButtonX.SetActive(false);
        }

        if (this.Icon_ButtonY != null)
        {
            this.Icon_ButtonY.SetActive(false);
        }

        if (this.Icon_DPad != null)
        {
            this.Icon_DPad.SetActive(false);
        }

        // All icons were hidden first, so after this switch only the chosen icon is visible,
        // whatever an earlier call left showing.
        switch (icon)
        {
            case IconEnum.Button_A:
                this.Icon_ButtonA.SetActive(true);
                break;

            case IconEnum.Button_B:
                this.Icon_ButtonB.SetActive(true);
                break;

            case IconEnum.Button_X:
                this.Icon_ButtonX.SetActive(true);
                break;

            case IconEnum.Button_Y:
                this.Icon_ButtonY.SetActive(true);
                break;

            case IconEnum.DPad:
                this.Icon_DPad.SetActive(true);
                break;
        }
    }
}
