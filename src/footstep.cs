using UnityEngine;

/// <summary>
/// Plays a footstep every stepDelay while the player's controller moves them; footstepsEnabled
/// switches the sounds off.
/// </summary>
public class footstep : MonoBehaviour
{
    public bool footstepsEnabled = true;
    public CharacterController playerController;
    public AudioSource speaker_footsteps;
    public AudioClip sound_footstep;
    public float stepDelay;

    private float stepTimer;

    // Update is called once per frame
    void Update()
    {
        stepTimer -= Time.deltaTime;
        if (footstepsEnabled && playerController.velocity.magnitude > 0 && stepTimer <= 0)
        {
            speaker_footsteps.PlayOneShot(sound_footstep);
            stepTimer = stepDelay;
        }
    }
}
