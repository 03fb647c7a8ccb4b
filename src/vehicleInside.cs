/*
 * Runs the return ride. When the player comes within 2.11 units of detector, it seals the latches,
 * parents the player to mainvehicle with the controller off and starts Ascend. Ascend waits, plays
 * the elevator sound and lets Update lift end_vehiclesubparent by vehicleSpeed per second. It then
 * fades to white, stores 0 under "first time" and loads "outside".
 */
using System.Collections;
using System.Collections.Generic;
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.SceneManagement;

public class vehicleInside : MonoBehaviour
{
    public transition transitionScript;
    public Animator anim;
    public GameObject end_vehiclesubparent;
    public GameObject player;
    public GameObject detector;
    public GameObject mainvehicle;
    public AudioSource speaker_standalone, speaker_endelevator;
    public AudioClip sound_creak, sound_latchclose;
    bool vehicleMoving;
    public float vehicleSpeed;
    bool latchesClosed = false;
    void Start()
    {
        vehicleMoving = false;
    }

    void Update()
    {
        if (vehicleMoving)
        {
            end_vehiclesubparent.transform.position += Vector3.up * Time.deltaTime * vehicleSpeed;
        }
        // latchesClosed keeps the seal sequence to once while the player stays inside 2.11 units.
        if (Vector3.Distance(detector.transform.position, player.transform.position) < 2.11f)
        {
            if (!latchesClosed)
            {
                speaker_standalone.PlayOneShot(sound_creak);
                CloseLatches();
                StartCoroutine(Close());
                player.GetComponent<CharacterController>().enabled = false;
                player.transform.parent = mainvehicle.transform;
                StartCoroutine(Ascend());
                latchesClosed = true;
            }
        }
    }
    IEnumerator Ascend()
    {
        // Timeline: sound at 3 s, motion at 4 s, white fade at 17 s and scene load at 22 s.
        yield return new WaitForSeconds(3);
        speaker_endelevator.Play();
        yield return new WaitForSeconds(1);
        vehicleMoving = true;
        yield return new WaitForSeconds(13);
        transitionScript.FadeToWhite();
        yield return new WaitForSeconds(5);
        // Stored before the load so sceneManager in "outside" reads 0 and takes its OtherStart
        // path.
        PlayerPrefs.SetInt("first time", 0);
        SceneManager.LoadScene("outside");

    }
    IEnumerator Close()
    {
        // Delays the latch sound 0.27 seconds after the creak played in Update.
        yield return new WaitForSeconds(.27f);
        speaker_standalone.PlayOneShot(sound_latchclose);
    }
    public void OpenLatches()
    {
        anim.SetBool("open", true);
        anim.SetBool("close", false);
    }
    public void CloseLatches()
    {
        anim.SetBool("close", true);
        anim.SetBool("open", false);
    }
}
