/*
 * Gathers the three switches that let the player act: CharacterController movement, MouseLook
 * looking and the footstep flag. Each preset sets all three at once.
 */
using UnityEngine;

public class permissions : MonoBehaviour
{
    public MouseLook mouseLookScript;
    public CharacterController playerController;
    public footstep footstepScript;
    public void enablePlayer()
    {
        playerController.enabled = true;
        mouseLookScript.playerCanLookAround = true;
        footstepScript.footstepsEnabled = true;
    }
    /// <summary>
    /// Looking and footsteps stay on while movement is off.
    /// </summary>
    public void enablePlayerExceptController()
    {
        playerController.enabled = false;
        mouseLookScript.playerCanLookAround = true;
        footstepScript.footstepsEnabled = true;
    }
    public void disablePlayer()
    {
        playerController.enabled = false;
        mouseLookScript.playerCanLookAround = false;
        footstepScript.footstepsEnabled = false;
    }
}
