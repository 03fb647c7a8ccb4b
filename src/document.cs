/*
 * Lets the player pick up a document to read and then put it back. Looking at the document and
 * pressing E hides the world copy, shows the reading UI and pauses the player; pressing E again
 * restores all of it.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class document : MonoBehaviour
{
    public AudioSource speaker_standalone;
    public AudioClip sound_paper;
    
    public permissions permScript;
    public GameObject documentUI;
    public GameObject obj_document;
    private GameObject obj_documentTrue;
    private bool playerHoldingDocument;
    // Start is called before the first frame update
    void Start()
    {
        // The first child is the visible copy hidden while reading. The parent keeps the collider
        // the ray checks against.
        obj_documentTrue = obj_document.transform.GetChild(0).gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit rayhit;
        Camera playerCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        float raylength = 4f;
        
        if (Physics.Raycast(playerCamera.transform.position, playerCamera.transform.forward, out rayhit, raylength) && Input.GetKeyDown("e") && rayhit.collider.gameObject == obj_document)
        {
            obj_document.GetComponent<BoxCollider>().enabled = false;
            obj_documentTrue.SetActive(false);
            permScript.disablePlayer();
            speaker_standalone.PlayOneShot(sound_paper);
            // Holding is set only half a second later, so the same E press that picks up the
            // document does not also pass the put-back check below in that frame.
            StartCoroutine(jank());
            documentUI.SetActive(true);
        }

        if (Input.GetKeyDown("e") && playerHoldingDocument)
        {
            obj_document.GetComponent<BoxCollider>().enabled = true;
            print("ass");
            obj_documentTrue.SetActive(true);
            permScript.enablePlayer();
            speaker_standalone.PlayOneShot(sound_paper);
            playerHoldingDocument = false;
            documentUI.SetActive(false);
        }
    }

    private void LateUpdate()
    {
        
    }

    public IEnumerator jank()
    {
        yield return new WaitForSeconds(0.5f);
        playerHoldingDocument = true;
    }
}
