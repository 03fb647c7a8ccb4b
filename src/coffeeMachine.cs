/*
 * Runs the coffee machine choice. Pressing E while looking at the machine drops and fills a cup.
 * Pressing E on the filled cup picks it up, and two seconds later a two-button prompt opens that
 * pauses the player, frees the cursor and mutes ambience. Yes restores these, teleports the player
 * and marks the character as arrived; No restores them and opens the elevator and then the vehicle
 * latches. Both E checks use a 4-unit ray from the Main Camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class coffeeMachine : MonoBehaviour
{
    public vehicle latches;
    public elevatordoors elevator;
    public characterHost character;
    public dialogueHost dialogue;
    public permissions permScript;
    public GameObject trig_latch;
    public GameObject player;
    public Transform playerpos_aftedrink;
    public GameObject cupinhand;
    public GameObject trig_cup;
    public GameObject machine;
    public GameObject cup;
    public GameObject coffee;
    public GameObject button1;
    public GameObject button2;
    public Rigidbody cup_rb;
    public GameObject machineUI;
    
    public AudioSource speaker_standalone;
    public AudioClip sound_cupfall;
    public AudioClip sound_machine;
    public AudioClip sound_prompt;
    public AudioClip sound_ding;
    public AudioClip sound_grabcup;
    public AudioClip sound_gulp;
    public AudioClip sound_crumple;
    public AudioClip sound_jolt;
    public AudioSource speaker_machine;
    public AudioSource speaker_amb_elevator;
    public AudioSource speaker_amb_outside;
    public AudioSource speaker_amb_inside;
    
    /// <summary>
    /// Blocks a second brew, and also flips the machine's tag so it is no longer marked
    /// interactable after use.
    /// </summary>
    private bool playerHasUsedMachine;
    
    // Start is called before the first frame update
    void Start()
    {
        button1.SetActive(false);
        button2.SetActive(false);
        trig_cup.SetActive(false);
        // The cup's first child is treated as the coffee inside it and stays hidden until brewing
        // reaches its midpoint.
        coffee = cup.transform.GetChild(0).gameObject;
        coffee.SetActive(false);
        cup.tag = "Untagged";

        playerHasUsedMachine = false;

        Cursor.lockState = CursorLockMode.Locked;
    }

    // Update is called once per frame
    void Update()
    {
        if (playerHasUsedMachine)
        {
            machine.tag = "Untagged";
        }
        else
        {
            machine.tag = "interactable";
        }
        RaycastHit rayhit;
        // The camera is looked up by name every frame, so an object named Main Camera with a
        // Camera must exist or the GetComponent call throws.
        Camera playerCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        float raylength = 4f;
        
        if (Physics.Raycast(playerCamera.transform.position, playerCamera.transform.forward, out rayhit, raylength))
        {
            if (Input.GetKeyDown("e") && playerHasUsedMachine == false && rayhit.collider.gameObject == machine)
            {
                playerHasUsedMachine = true;
                StartCoroutine(brewing());
            }

            // Picking up only works after brewing has reactivated trig_cup, because the ray cannot
            // hit an inactive trigger.
            if (Input.GetKeyDown("e") && rayhit.collider.gameObject == trig_cup)
            {
                StartCoroutine(showPromptAfterDelay());
                trig_cup.SetActive(false);
                cup.SetActive(false);
                speaker_standalone.PlayOneShot(sound_grabcup);
                cupinhand.SetActive(true);
            }
        }
        
    }

    public IEnumerator showPromptAfterDelay()
    {
        yield return new WaitForSeconds(2f);
        button1.SetActive(true);
        button2.SetActive(true);
        speaker_standalone.PlayOneShot(sound_prompt);
        machineUI.SetActive(true);
        permScript.disablePlayer();
        Cursor.lockState = CursorLockMode.None;
        MuteAmbience();
    }

    /// <summary>
    /// Releases the cup to fall under physics, then runs on a timeline: fall sound at 0.5 s, coffee
    /// visible at 6.75 s, and the ding plus a pickable cup at 13 s.
    /// </summary>
    public IEnumerator brewing()
    {
        cup_rb.isKinematic = false;
        yield return new WaitForSeconds(0.5f);
        speaker_standalone.PlayOneShot(sound_cupfall);
        speaker_machine.PlayOneShot(sound_machine);
        yield return new WaitForSeconds(6.25f);
        coffee.SetActive(true);
        yield return new WaitForSeconds(6.25f);
        speaker_machine.PlayOneShot(sound_ding);
        cup.tag = "interactable";
        trig_cup.SetActive(true);
    }

    /// <summary>
    /// Yes and No share the same teardown of the prompt and differ only in the sound they play and
    /// the coroutine they start.
    /// </summary>
    public void Yes()
    {
        button1.SetActive(false);
        button2.SetActive(false);
        UnmuteAmbience();
        StartCoroutine(Coroutine_Yes());
        permScript.enablePlayer();
        Cursor.lockState = CursorLockMode.Locked;
        machineUI.SetActive(false);
        cupinhand.SetActive(false);
        speaker_standalone.PlayOneShot(sound_gulp);
    }

    public void No()
    {
        button1.SetActive(false);
        button2.SetActive(false);
        UnmuteAmbience();
        StartCoroutine(Coroutine_No());
        permScript.enablePlayer();
        Cursor.lockState = CursorLockMode.Locked;
        machineUI.SetActive(false);
        cupinhand.SetActive(false);
        speaker_standalone.PlayOneShot(sound_crumple);
    }

   

    /// <summary>
    /// After one second the character is flagged as arrived, so its host shows it, and the player
    /// is moved and turned to the after-drink spot.
    /// </summary>
    public IEnumerator Coroutine_Yes()
    {
        yield return new WaitForSeconds(1f);
        character.arrived = true;
        player.transform.position = playerpos_aftedrink.transform.position;
        player.transform.rotation = playerpos_aftedrink.transform.rotation;
        speaker_standalone.PlayOneShot(sound_jolt);
        yield return new WaitForSeconds(1f);
        dialogue.dialogue = "Is the test over? I don't remember a single thing.";
        dialogue.reachedEnd = false;
        dialogue.StartCoroutine("typing");
        yield return new WaitForSeconds(8f);
        dialogue.dialogue = "Maybe I should talk to that person over there.";
        dialogue.reachedEnd = false;
        dialogue.StartCoroutine("typing");
    }

    public IEnumerator Coroutine_No()
    {
        yield return new WaitForSeconds(2f);
        elevator.OpenDoors();
        speaker_amb_elevator.Play();
        yield return new WaitForSeconds(1f);
        latches.openLatches();
    }

    /// <summary>
    /// Mute and unmute set the volume straight to 0 and 1, so any other volume set in the scene
    /// becomes 1 after an answer.
    /// </summary>
    private void MuteAmbience()
    {
        speaker_amb_elevator.volume = 0f;
        speaker_amb_inside.volume = 0f;
        speaker_amb_outside.volume = 0f;
    }

    private void UnmuteAmbience()
    {
        speaker_amb_elevator.volume = 1f;
        speaker_amb_inside.volume = 1f;
        speaker_amb_outside.volume = 1f;
    }
}
