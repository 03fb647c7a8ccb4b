/*
 * Drives the elevator boarding sequence that ends by loading the "inside" scene. Update raycasts
 * from the main camera to track whether the player looks at playerPreventer, and it switches off
 * the "trig_open latches" object when it is looked at. Closeness to detector runs two one-shot
 * stages, guarded by doorsClosed and latchesClosed. The first raises the barrier, closes the
 * elevator doors and starts a five-second timer. The second needs that timer, closer range and the
 * barrier in view; it seals the latches, parents the player to subvehicle and starts descend.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class vehicle : MonoBehaviour
{
    public transition transitionScript;

    public GameObject rotators;

    public GameObject mainElevatorParent;

    public GameObject subvehicle;

    public GameObject vehicleParent;

    public elevatordoors elevator;

    public GameObject playerPreventer;

    public GameObject detector;
    public GameObject player;
    public GameObject[] exteriorDoorParts;
    public Animator anim;
    public Animator anim_main;
    public AudioSource speaker_standalone, speaker_elevatorride, speaker_insertionmusic, speaker_drone, speaker_portal;
    public AudioClip sound_creak, sound_latchclose;
    bool doorsClosed = false;
    bool latchesClosed = false;

    bool timermet = false;

    bool lookingAtPreventer;

    void Start()
    {
        // The rotators stay hidden until descend switches them on.
        rotators.SetActive(false);
    }

    void Update()
    {
        RaycastHit hit;
        // The nearest object on the camera ray within 4000 units counts, so the distance is no real
        // limit here.
        Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();
        float distance = 4000f;
        if (Physics.Raycast(cam.transform.position, cam.transform.forward, out hit, distance))
        {
            if (hit.collider.gameObject.name == "trig_open latches")
            {
                hit.collider.gameObject.SetActive(false);
            }
            if (hit.collider.gameObject == playerPreventer)
            {
                lookingAtPreventer = true;
            }
            else
            {
                // A miss leaves lookingAtPreventer as it was on the last hit.
                lookingAtPreventer = false;
            }
        }

        // At 3 units the barrier appears, the doors close and a five-second timer starts;
        // doorsClosed keeps this to once.
        if (Vector3.Distance(detector.transform.position, player.transform.position) < 3)
        {
            if (!doorsClosed)
            {
                playerPreventer.SetActive(true);
                elevator.CloseDoors();
                StartCoroutine(timer());
                doorsClosed = true;
            }
        }

        if (Vector3.Distance(detector.transform.position, player.transform.position) < 1.7f && timermet && lookingAtPreventer)
        {
            if (!latchesClosed)
            {
                speaker_standalone.PlayOneShot(sound_creak);
                closeLatches();
                StartCoroutine(close());
                // With its controller off, the player is carried as a child of subvehicle instead
                // of moving itself.
                player.GetComponent<CharacterController>().enabled = false;
                player.transform.parent = subvehicle.transform;
                StartCoroutine(descend());
                latchesClosed = true;
            }
        }
    }
    IEnumerator descend()
    {
        // The elevator is placed straight at a height of -18.72 rather than animated there.
        mainElevatorParent.transform.position = new Vector3(mainElevatorParent.transform.position.x, -18.72f, mainElevatorParent.transform.position.z);
        rotators.SetActive(true);
        foreach (GameObject part in exteriorDoorParts)
        {
            part.GetComponent<MeshRenderer>().enabled = false;
        }
        speaker_drone.Play();
        // From here the waits add up to 34 seconds: ride sound at 2, doors and portal at 15,
        // insertion at 18, white fade at 30 and scene load at 34.
        yield return new WaitForSeconds(2);
        speaker_elevatorride.Play();
        yield return new WaitForSeconds(13);
        elevator.OpenDoors();
        speaker_portal.Play();
        yield return new WaitForSeconds(3);
        anim_main.SetBool("inserting", true);
        speaker_insertionmusic.Play();
        yield return new WaitForSeconds(12);
        transitionScript.FadeToWhite();
        yield return new WaitForSeconds(4);
        SceneManager.LoadScene("inside");
    }
    IEnumerator timer()
    {
        yield return new WaitForSeconds(5);
        timermet = true;
    }
    IEnumerator close()
    {
        // The latch sound trails the creak by 0.27 seconds.
        yield return new WaitForSeconds(.27f);
        speaker_standalone.PlayOneShot(sound_latchclose);
    }
    public void openLatches()
    {
        // Each latch method sets one animator bool and clears the other, so after either call only
        // one of open and close is set.
        anim.SetBool("open", true);
        anim.SetBool("close", false);
    }
    public void closeLatches()
    {
        anim.SetBool("close", true);
        anim.SetBool("open", false);
    }
}
