/*
 * Shows the crosshair image only while the player camera's ray hits a collider tagged
 * "interactable" within interactionDistance, by setting crosshairColor's alpha to 255 or 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class crosshair : MonoBehaviour
{
    public Camera playerCamera;
    public Image crosshairPanel;
    public float interactionDistance = 4f;
    public Color32 crosshairColor;
    void Update()
    {
        // The color is applied before this frame's raycast, so the image reflects the previous
        // frame's result.
        crosshairPanel.color = crosshairColor;
        RaycastHit hit;
        if (Physics.Raycast(playerCamera.transform.position, playerCamera.transform.forward, out hit, interactionDistance))
        {
            if (hit.collider.tag == "interactable")
            {
                crosshairColor.a = 255;
            }
            else
            {
                crosshairColor.a = 0;
            }
        }
        else
        {
            crosshairColor.a = 0;
        }
    }
}
