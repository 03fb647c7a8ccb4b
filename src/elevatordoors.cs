/*
 * Plays the matching sound and sets the animator's open and close bools to opposite values, so
 * after either call exactly one of them is true.
 */
using UnityEngine;

public class elevatordoors : MonoBehaviour
{
    public Animator anim;
    public AudioSource speaker_doors;
    public AudioClip sound_open;
    public AudioClip sound_close;
    

    public void OpenDoors()
    {
        speaker_doors.PlayOneShot(sound_open);
        anim.SetBool("open", true);
        anim.SetBool("close", false);
    }

    public void CloseDoors()
    {
        speaker_doors.PlayOneShot(sound_close);
        anim.SetBool("open", false);
        anim.SetBool("close", true);
    }
}
