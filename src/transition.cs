/*
 * Fades a full-screen RawImage between clear and black or white. The public Fade methods only set
 * mode flags. While fadeToBlack or fadeToOpaque is set, Update pushes color to viewblocker and
 * moves alpha by transitionSpeed per second toward 1 or 0. fadeToWhite and fadeToOpaqueFromWhite
 * choose white instead of black.
 */
using UnityEngine;
using UnityEngine.UI;

public class transition : MonoBehaviour
{
    public RawImage viewblocker;
    public Color color;
    public float transitionSpeed, transitionSpeed_white;
    bool fadeToBlack, fadeToOpaque, fadeToOpaqueFromWhite, fadeToWhite;
    void Update()
    {
        // Alpha is checked before each step, so it can end slightly past 0 or 1; e.g. speed 0.5
        // fades from 1 to 0 in about 2 seconds.
        viewblocker.color = color;
        if (fadeToBlack)
        {
            if (color.a < 1)
            {
                FadingToBlack();
            }
        }
        if (fadeToOpaque)
        {
            if (color.a > 0)
            {
                FadingToOpaque();
            }
        }
    }
    public void FadeToBlack()
    {
        fadeToWhite = false;
        fadeToOpaque = false;
        fadeToOpaqueFromWhite = false;
        fadeToBlack = true;
    }
    public void FadeToOpaque()
    {
        fadeToWhite = false;
        fadeToBlack = false;
        fadeToOpaqueFromWhite = false;
        fadeToOpaque = true;
    }
    public void FadeToOpaqueFromWhite()
    {
        fadeToWhite = false;
        fadeToBlack = false;
        fadeToOpaqueFromWhite = true;
        fadeToOpaque = true;
    }
    public void FadeToWhite()
    {
        fadeToOpaqueFromWhite = false;
        fadeToOpaque = false;
        // White fading rides the fadeToBlack path, with fadeToWhite selecting the white branch.
        fadeToBlack = true;
        fadeToWhite = true;
    }
    public void CutAway()
    {
        fadeToOpaqueFromWhite = false;
        fadeToOpaque = false;
        fadeToBlack = false;
        fadeToWhite = false;
        // Clears every mode and makes the overlay transparent at once.
        color.a = 0;
    }
    void FadingToBlack()
    {
        if (!fadeToWhite)
        {
            if (color.a < 1)
            {
                color.r = 0;
                color.g = 0;
                color.b = 0;
                color.a += Time.deltaTime * transitionSpeed;
            }
        }
        else
        {
            // This overwrite persists, so later fades also use the white speed until
            // transitionSpeed is set again.
            transitionSpeed = transitionSpeed_white;
            if (color.a < 1)
            {
                color.r = 255;
                color.g = 255;
                color.b = 255;
                color.a += Time.deltaTime * transitionSpeed;
            }
        }
    }
    void FadingToOpaque()
    {
        if (!fadeToOpaqueFromWhite)
        {
            if (color.a > 0)
            {
                color.a += Time.deltaTime * transitionSpeed * -1;
            }
        }
        else
        {
            if (color.a > 0)
            {
                color.r = 255;
                color.g = 255;
                color.b = 255;
                color.a += Time.deltaTime * transitionSpeed * -1;
            }
        }
    }
}
