/*
 * Plays the intro hallucination. With the player disabled, it plays a sound and swaps random
 * textures into a raw image every delayBeforeNext seconds. After 8.14 seconds it hides the image,
 * returns control except the controller and sets finishedIntro on the pc manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class hallucinationHost : MonoBehaviour
{
    public pcManager pc;
    public permissions permissionScript;
    
    public RawImage mainImage;
    public Texture[] images;

    public float delayBeforeNext;
    public AudioSource speaker_hallucination;

    private int index;
    private int index_prev;

    private bool hallucinating;
    // Start is called before the first frame update
    void Start()
    {
        permissionScript.disablePlayer();
        StartHallucinating();
    }

    void StartHallucinating()
    {
        speaker_hallucination.Play();
        mainImage.enabled = true;
        hallucinating = true;
        StartCoroutine(hallucination());
        StartCoroutine(stopAfterDelay());
    }

    void StopHallucinating()
    {
        hallucinating = false;
        mainImage.enabled = false;

    }

    public IEnumerator hallucination()
    {
        while (hallucinating)
        {
            // Because index_prev is set to index right after, the two are equal at the top of
            // every pass, so a new index is drawn each time. The draw can still land on the same
            // image again.
            if (index == index_prev)
            {
                index = Random.Range(0, images.Length);
            }

            index_prev = index;

            mainImage.texture = images[index];
            yield return new WaitForSeconds(delayBeforeNext);
        }
        yield return null;
    }

    IEnumerator stopAfterDelay()
    {
        yield return new WaitForSeconds(8.14f);
        StopHallucinating();
        permissionScript.enablePlayerExceptController();
        pc.finishedIntro = true;
    }
}
