/*
 * Types the dialogue string into a TMP text field one character at a time, then clears it five
 * seconds after it is fully shown. The typing coroutine writes visibleDialogue, and Update copies
 * it to dialogueUI each frame. LateUpdate notices when the visible and full text match and starts
 * hideTextAfterDelay. That coroutine resets the text and flags so the next line can run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class dialogueHost : MonoBehaviour
{
    public float charDelay;
    public TMP_Text dialogueUI;
    [TextArea(15, 20)]
    public string dialogue;
    public string visibleDialogue;
    private char[] dialogueArray;
    public bool reachedEnd;
    private bool endHandled = false;
    void Start()
    {
        dialogueArray = dialogue.ToCharArray();
    }

    void Update()
    {
        dialogueUI.text = visibleDialogue;
        dialogueArray = dialogue.ToCharArray();
    }
    void LateUpdate()
    {
        // endHandled keeps the end handling to one run per line; the non-empty check stops a cleared
        // line counting as finished.
        if (visibleDialogue == dialogue && visibleDialogue != "")
        {
            if (!endHandled)
            {
                reachedEnd = true;
                StartCoroutine(hideTextAfterDelay());
                endHandled = true;
            }
        }
    }
    public IEnumerator typing()
    {
        bool looping = true;
        while (looping && !reachedEnd)
        {
            // For "Hi" the loop shows "", "H", "Hi", waiting charDelay after each, and repeats
            // until LateUpdate sets reachedEnd.
            for (int i = 0; i <= dialogue.Length; i++)
            {
                visibleDialogue = dialogue.Substring(0, i);
                yield return new WaitForSeconds(charDelay);
            }
        }
        yield return null;
    }
    public IEnumerator hideTextAfterDelay()
    {
        yield return new WaitForSeconds(5f);
        dialogue = "";
        visibleDialogue = "";
        reachedEnd = false;
        endHandled = false;
    }
}
