/*
 * Blinks a target object from the start: it is hidden for delay seconds, then shown for delay
 * seconds, and this repeats while blinking is true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class blinkingText : MonoBehaviour
{
    public GameObject textToBlink;
    public float delay;
    private bool blinking = true;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(blinkText());
    }
    
    public IEnumerator blinkText()
    {
        while (blinking)
        {
            textToBlink.SetActive(false);
            yield return new WaitForSeconds(delay);
            textToBlink.SetActive(true);
            yield return new WaitForSeconds(delay);
            // Adds one frame after each cycle, so with delay 0.5 one cycle lasts one second plus a
            // frame.
            yield return null;
        }
        
        yield return null;
    }
        
        
        
}
