/*
 * Waits on the menu for Space. The first press plays a click, clears the prompt text, fades to
 * black and stores the "first time" preference as 1; six seconds later it loads the outside scene.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class menuHost : MonoBehaviour
{
    public transition transitionScript;
    public TMP_Text pressSpace;
    public AudioSource speaker_standalone;
    public AudioClip sound_menubutton;

    private bool pressed;
    
    // Start is called before the first frame update
    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space) && !pressed)
        {
            speaker_standalone.PlayOneShot(sound_menubutton);
            pressSpace.text = "";
            transitionScript.FadeToBlack();
            StartCoroutine(SceneChange());
            PlayerPrefs.SetInt("first time", 1);
            // pressed keeps later Space presses from starting another fade and scene load.
            pressed = true;
        }
    }

    IEnumerator SceneChange()
    {
        yield return new WaitForSeconds(6f);
        SceneManager.LoadScene("outside");
    }
}
