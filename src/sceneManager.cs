/*
 * Runs the opening of the outside scene in one of two ways, chosen at Start by the PlayerPrefs key
 * "first time". NormalStart plays the bus ride with the player locked and the intro camera active.
 * Update spins the tires, and when the bus animator reaches "idle arrived" it starts exitBus,
 * which hands control and the camera back to the player and sends the bus off. OtherStart instead
 * places the player at spawnpos2, fades in from white and hides or disables the bus and a few
 * props.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class sceneManager : MonoBehaviour
{
    private bool playerInBus = true;
    public dialogueHost dialogue;
    public characterHost character;
    public GameObject player;
    public GameObject spawnpos2;
    public permissions permScript;
    public transition transitionScript;
    public float tireSpeedTrue;
    public float tireSpeedMoving;
    public float tireSpeedStop;
    public AudioSource speaker_bus;
    public GameObject[] tires;
    public Animator busAnim;
    public Camera playerCamera, introCamera;
    void Start()
    {
        // An absent key reads as 0, so without a stored 1 the OtherStart path runs; vehicleInside
        // stores 0 before loading this scene.
        if (PlayerPrefs.GetInt("first time") == 1)
        {
            NormalStart();
        }
        else
        {
            OtherStart();
        }
    }
    void Update()
    {
        foreach (GameObject tire in tires)
        {
            // tireSpeedTrue is in degrees per second about each tire's local Z; NormalStart, the
            // arrival branch and exitBus switch it between the moving and stop speeds.
            tire.transform.Rotate(Vector3.forward * tireSpeedTrue * Time.deltaTime);
        }
        if (busAnim.GetCurrentAnimatorStateInfo(0).IsName("idle arrived"))
        {
            // Clearing playerInBus here makes the arrival handling run once and arms the bus
            // hiding below for the "idle waiting" state.
            if (playerInBus)
            {
                tireSpeedTrue = tireSpeedStop;
                playerInBus = false;
                StartCoroutine(exitBus());
            }
        }
        if (busAnim.GetCurrentAnimatorStateInfo(0).IsName("idle waiting"))
        {
            if (!playerInBus)
            {
                GameObject.Find("bus").GetComponent<MeshRenderer>().enabled = false;
                GameObject.Find("bus").transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
                GameObject.Find("bus").transform.GetChild(1).GetComponent<MeshRenderer>().enabled = false;
                GameObject.Find("bus").transform.GetChild(2).GetComponent<MeshRenderer>().enabled = false;
                GameObject.Find("bus").transform.GetChild(3).GetComponent<MeshRenderer>().enabled = false;
            }
        }
    }
    public void NormalStart()
    {
        speaker_bus.Play();
        // Bus audio is fully 2D during the ride; exitBus sets it back to fully 3D.
        speaker_bus.spatialBlend = 0f;
        transitionScript.FadeToOpaque();
        tireSpeedTrue = tireSpeedMoving;
        permScript.disablePlayer();
        introCamera.enabled = true;
        playerCamera.enabled = false;
        playerInBus = true;
        busAnim.SetBool("drive to work", true);
    }
    public void OtherStart()
    {
        player.transform.position = spawnpos2.transform.position;
        player.transform.rotation = spawnpos2.transform.rotation;
        // At 0.2 alpha per second, a fade from full alpha takes about five seconds.
        transitionScript.transitionSpeed = 0.2f;
        transitionScript.FadeToOpaqueFromWhite();
        character.arrived = true;
        StartCoroutine(CharacterArrival());
        GameObject.Find("bus").GetComponent<MeshRenderer>().enabled = false;
        GameObject.Find("bus").transform.GetChild(0).GetComponent<MeshRenderer>().enabled = false;
        GameObject.Find("bus").transform.GetChild(1).GetComponent<MeshRenderer>().enabled = false;
        GameObject.Find("bus").transform.GetChild(2).GetComponent<MeshRenderer>().enabled = false;
        GameObject.Find("bus").transform.GetChild(3).GetComponent<MeshRenderer>().enabled = false;
        GameObject.Find("coffee machine").GetComponent<coffeeMachine>().enabled = false;
        GameObject.Find("coffee machine").tag = "Untagged";
        GameObject.Find("document parent").GetComponent<BoxCollider>().enabled = false;
    }
    public IEnumerator CharacterArrival()
    {
        yield return null;
    }
    public IEnumerator exitBus()
    {
        yield return new WaitForSeconds(1f);
        transitionScript.FadeToBlack();
        yield return new WaitForSeconds(1f);
        speaker_bus.spatialBlend = 1f;
        transitionScript.FadeToOpaque();
        permScript.enablePlayer();
        introCamera.enabled = false;
        playerCamera.enabled = true;
        yield return new WaitForSeconds(1f);
        tireSpeedTrue = tireSpeedMoving;
        busAnim.SetBool("drive away", true);
        busAnim.SetBool("drive to work", false);
    }
}
