/*
 * Casts a ray each frame from the player camera along its view direction and records in
 * CanPressButton whether the first collider within RayCastDistance is tagged "button".
 */
using UnityEngine;
using TMPro;
using Unity.VisualScripting;

public class ButtonPress : MonoBehaviour
{
    public float RayCastDistance;
    public Camera PlayerCamera;
    bool CanPressButton;
    void Start()
    {
    }
    void Update()
    {
        RaycastHit hit;
        if (Physics.Raycast(PlayerCamera.transform.position, PlayerCamera.transform.forward, out hit, RayCastDistance))
        {
            if (hit.collider.tag == "button")
            {
                CanPressButton = true;
                
            }
            else
            {
                CanPressButton = false;
            }
        }
        else if(CanPressButton == true)
        {
            CanPressButton = false;
        }
    }
}
