/*
 * From the start, flips visibility between two mesh renderers every delay seconds, so after each
 * flip only one of phase1 and phase2 shows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class manvisuals : MonoBehaviour
{
    private bool flickering = true;
    public MeshRenderer phase1;
    public MeshRenderer phase2;
    public float delay;

    private bool decimated = false;
    
    // Start is called before the first frame update
    void Start()
    {
        flickering = true;
        StartCoroutine(flickerEffect());
    }

    public IEnumerator flickerEffect()
    {
        while (flickering)
        {
            yield return new WaitForSeconds(delay);
            // decimated records which phase is showing. With delay 0.1, each phase holds for 0.1
            // seconds plus one frame from the extra null yield.
            if (decimated == false)
            {
                phase1.enabled = false;
                phase2.enabled = true;
                decimated = true;
            }
            else
            {
                phase1.enabled = true;
                phase2.enabled = false;
                decimated = false;
            }
            yield return null;
        }
        yield return null;
    }
}
