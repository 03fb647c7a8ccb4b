/*
 * Plays the closing scene. Once another script sets arrived and the player comes within 5 units of
 * the now visible character, it fades out, moves the player into the seat and locks them there,
 * then types a timed conversation through the dialogue host. The stored "first time" preference
 * picks either the long conversation with ending1 or the cut-off one with ending2. Both finish by
 * starting the credits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class characterHost : MonoBehaviour
{
    public credits credits;
    public GameObject ending1;
    public GameObject ending2;
    public dialogueHost dialogue;
    public transition transitionScript;
    public GameObject character;
    public GameObject player;
    public Transform pos_sitting;
    public bool arrived;
    public AudioSource speaker_standalone;
    public AudioClip sound_squeak;

    /// <summary>
    /// Latches the sit-down sequence so it starts only once, even though the distance check keeps
    /// passing on later frames.
    /// </summary>
    private bool satDown;

    // Update is called once per frame
    void Update()
    {
        character.SetActive(arrived);

        // All three conditions must hold. Setting satDown right after starting the coroutine keeps
        // later frames from starting a second copy.
        if (Vector3.Distance(player.transform.position, character.transform.position) < 5f && satDown == false && arrived)
        {
            StartCoroutine(SitDown());
            satDown = true;
        }
    }

    public IEnumerator SitDown()
    {
        transitionScript.transitionSpeed = 1;
        transitionScript.FadeToBlack();
        // Waits for the fade to reach black, so the move to the seat happens unseen.
        yield return new WaitForSeconds(1f);
        speaker_standalone.PlayOneShot(sound_squeak);
        player.transform.position = pos_sitting.position;
        // Disabling the CharacterController stops it from moving the player off the seat.
        player.GetComponent<CharacterController>().enabled = false;
        transitionScript.FadeToOpaque();
        // A stored value of 1 selects the full conversation and the first ending. Any other value,
        // including a missing key that GetInt reads as 0, selects the cut-off conversation.
        if (PlayerPrefs.GetInt("first time") == 1)
        {
            yield return new WaitForSeconds(3f);
            // Each line is shown by setting the text, clearing reachedEnd and restarting the
            // host's typing coroutine by name. The wait that follows gives the line time to type
            // out and be read.
            dialogue.dialogue = "PERSON: Oh, hey there. I got off the test just a few\nminutes before you.";
            dialogue.reachedEnd = false;
            dialogue.StartCoroutine("typing");
            yield return new WaitForSeconds(10f);
            dialogue.dialogue = "PERSON: Isn't it crazy? We're gone for 5 minutes, but over\nthere it's 50 years! Warp-drives really are fascinating.";
            dialogue.reachedEnd = false;
            dialogue.StartCoroutine("typing");
            yield return new WaitForSeconds(15f);
            dialogue.dialogue = "PERSON: I am curious about what it's like over there.\nI knew a few people who remembered everything. They killed\nthemselves shortly after.";
            dialogue.reachedEnd = false;
            dialogue.StartCoroutine("typing");
            yield return new WaitForSeconds(15f);
            dialogue.dialogue = "PERSON: It leaves me thinking - why did they end their\nlives? Is this reality nowhere near as good as the one over\nthere? I guess we'll never find out.";
            dialogue.reachedEnd = false;
            dialogue.StartCoroutine("typing");
            yield return new WaitForSeconds(15f);
            dialogue.dialogue = "PERSON: ...";
            dialogue.reachedEnd = false;
            dialogue.StartCoroutine("typing");
            yield return new WaitForSeconds(10f);
            dialogue.dialogue = "PERSON: And maybe that's for the best.";
            dialogue.reachedEnd = false;
            dialogue.StartCoroutine("typing");
            yield return new WaitForSeconds(5f);
            ending2.SetActive(false);
            ending1.SetActive(true);
            credits.ShowCredits();
            
        }
        else
        {
            yield return new WaitForSeconds(3f);
            dialogue.dialogue = "PERSON: Oh, hey there. I got off the test just a few\nminutes before yo-";
            dialogue.reachedEnd = false;
            dialogue.StartCoroutine("typing");
            yield return new WaitForSeconds(10f);
            dialogue.dialogue = "PERSON: ...";
            dialogue.reachedEnd = false;
            dialogue.StartCoroutine("typing");
            yield return new WaitForSeconds(10f);
            dialogue.dialogue = "PERSON: Are you okay?";
            dialogue.reachedEnd = false;
            dialogue.StartCoroutine("typing");
            yield return new WaitForSeconds(5f);
            ending1.SetActive(false);
            ending2.SetActive(true);
            credits.ShowCredits();
        }
        
        

    }
}
