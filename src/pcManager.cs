/*
 * Runs the computer test. After finishedIntro is set, pressing E on the pc boots it, switches to
 * the monitor camera and shows entries from questions one at a time. W and S move a three-position
 * cursor and Space confirms; each answer hides the question, lowers valueTrue by one and loads the
 * next. Questions 3 and 6 take no answer and run a time-skip instead, index 5 is preceded by a
 * warning that adds 50000, and index 10 runs the ending. Coroutines chain into each other, so most
 * state changes happen on timers rather than in Update.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class pcManager : MonoBehaviour
{
    public GameObject player;
    public vehicleInside vehicleScript;
    public permissions permissionScript;
    public transition transitionScript;
    public GameObject pc;
    public Camera playerCamera;
    public Camera monitorCamera;
    public GameObject bootup_parent;
    public GameObject bootup_infineural;
    public GameObject bootup_paragraph1;
    public GameObject bootup_paragraph2;
    public GameObject bootup_paragraph3;
    public GameObject ecap_parent;
    public GameObject ecap_remaining;
    public GameObject ecap_remainingvalue;
    public GameObject questions_parent;
    public GameObject[] questions;
    public GameObject data_parent;
    public GameObject data_question;
    public GameObject data_context;
    public GameObject data_answers;
    public int question_index;
    public GameObject wd_wasPresent;
    public GameObject wd_answeredIncorrectly;
    public GameObject wd_50kAdded;
    public GameObject wd_payMoreAttention;
    public GameObject wd_infineuralThanksYou;
    public GameObject end_testover;
    public GameObject end_chairnormal;
    public GameObject end_chairmoved;
    public GameObject end_ambientlight;
    public GameObject end_vehiclesubparent;
    public GameObject viewfinder;
    public int viewfinder_pos;
    public bool playerCanAnswer;
    public TMP_Text valueText;
    public int valueTrue;
    public AudioSource speaker_pc;
    public AudioSource speaker_beep;
    public AudioSource speaker_beep2;
    public AudioSource speaker_pcloop;
    public AudioSource speaker_victory;
    public AudioSource speaker_standalone;
    public AudioSource speaker_timepass;
    public AudioSource speaker_music;
    public AudioClip sound_key1;
    public AudioClip sound_key2;
    public AudioClip sound_key3;
    public AudioClip sound_bootup;

    private bool timepass_fs;
    private bool playerCanSpace;
    /// <summary>
    /// False until the first time-skip finishes, and decides which of its two value changes
    /// PassTime applies.
    /// </summary>
    private bool passingtime_forsecondtime;
    /// <summary>
    /// True while a time-skip runs. ShowQuestion reads it after its 5.2-second wait to decide
    /// whether Space is allowed.
    /// </summary>
    private bool passingtime_rn;
    /// <summary>
    /// Set by the ending, after which W and S no longer move the cursor.
    /// </summary>
    private bool playerStoodUp;
    /// <summary>
    /// Set by the hallucination host when its intro ends; the pc cannot be started before that.
    /// </summary>
    public bool finishedIntro;
    private bool fs1;
    // Start is called before the first frame update
    void Start()
    {
        end_vehiclesubparent.SetActive(false);
        playerStoodUp = false;
        playerCamera.enabled = true;
        monitorCamera.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // The victory sound is played at pitch 0.44 for answers that reach index 7 and 8, and at
        // pitch 0 once index 9 is reached.
        if (question_index > 6 && question_index < 9)
        {
            speaker_victory.pitch = 0.44f;
        }

        if (question_index == 9)
        {
            speaker_victory.pitch = 0f;
        }
        
        // The shown number is rewritten from valueTrue every frame, so coroutines only change the
        // integer.
        valueText.text = valueTrue.ToString();
        
        RaycastHit rayhit;
        Camera playerCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        // The ray reaches 4000 units, so the pc starts from any distance as long as it is the
        // first collider hit.
        float raylength = 4000f;
        
        if (Physics.Raycast(playerCamera.transform.position, playerCamera.transform.forward, out rayhit, raylength))
        {
            // Clearing the tag right after starting the boot coroutines lets this branch run only
            // once.
            if (Input.GetKeyDown("e") && rayhit.collider.gameObject == pc && pc.tag == "interactable" && finishedIntro)
            {
                StartCoroutine(TurnOnComputer());
                StartCoroutine(computerLoopSound());
                pc.tag = "Untagged";
            }
        }

        if (viewfinder.activeSelf && playerCanAnswer)
        {
            // Positions 0, 1 and 2 map to local heights -23.8, -27.9 and -32.3, one per answer
            // line.
            if (viewfinder_pos == 0)
            {
                viewfinder.transform.localPosition = new Vector3(viewfinder.transform.localPosition.x, -23.8f, viewfinder.transform.localPosition.z);
            }
            
            if (viewfinder_pos == 1)
            {
                viewfinder.transform.localPosition = new Vector3(viewfinder.transform.localPosition.x, -27.9f, viewfinder.transform.localPosition.z);
            }
            
            if (viewfinder_pos == 2)
            {
                viewfinder.transform.localPosition = new Vector3(viewfinder.transform.localPosition.x, -32.3f, viewfinder.transform.localPosition.z);
            }
            
            // At index 9, W and S are ignored, and since each answer resets the cursor to 0, the
            // last question is answered from the top position.
            if (question_index != 9)
            {
                if (Input.GetKeyDown("w") && viewfinder_pos > 0 && !playerStoodUp)
                {
                    viewfinder_pos -= 1;
                    speaker_standalone.PlayOneShot(sound_key1);
                }
                if (Input.GetKeyDown("s") && viewfinder_pos < 2 && !playerStoodUp)
                {
                    viewfinder_pos += 1;
                    speaker_standalone.PlayOneShot(sound_key2);
                }
            }


            // Confirms the current position, advances question_index and resets the cursor to the
            // top. Clearing playerCanSpace allows only one answer until ShowQuestion reopens it.
            if (Input.GetKeyDown(KeyCode.Space) && playerCanSpace)
            {
                speaker_standalone.PlayOneShot(sound_key3);
                speaker_beep2.Play();
                // Zero alpha hides the cursor text while the object stays active.
                viewfinder.GetComponent<TMP_Text>().color = new Color(0f, 255f, 0f, 0f);
                question_index += 1;
                viewfinder_pos = 0;
                StartCoroutine(answer_coroutine());
                // The answer that reaches index 9 also starts the music two seconds later.
                if (question_index == 9)
                {
                    StartCoroutine(playMusic());
                }

                playerCanSpace = false;
            }
        }
    }

    /// <summary>
    /// Fifteen seconds after boot, a beep plays, then speaker_pc is stopped and the loop sound
    /// takes over.
    /// </summary>
    IEnumerator computerLoopSound()
    {
        yield return new WaitForSeconds(15f);
        speaker_beep.Play();
        yield return new WaitForSeconds(0.1f);
        speaker_pc.Stop();
        speaker_pcloop.Play();
    }

    /// <summary>
    /// Boot timeline: cameras switch at 1 s, the title shows at 2 s, the three paragraphs at 7, 7.1
    /// and 7.2 s, the boot screen hides at 11.2 s, the value panel shows at 13.2 s, value and
    /// question frame at 14.2 s, and the first question loads at 16.2 s.
    /// </summary>
    IEnumerator TurnOnComputer()
    {
        bootup_parent.SetActive(true);
        speaker_pc.PlayOneShot(sound_bootup);
        yield return new WaitForSeconds(1f);
        playerCamera.enabled = false;
        monitorCamera.enabled = true;
        yield return new WaitForSeconds(1f);
        bootup_infineural.SetActive(true);
        yield return new WaitForSeconds(5f);
        bootup_paragraph1.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        bootup_paragraph2.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        bootup_paragraph3.SetActive(true);
        yield return new WaitForSeconds(4f);
        bootup_parent.SetActive(false);
        yield return new WaitForSeconds(2f);
        ecap_parent.SetActive(true);
        yield return new WaitForSeconds(1f);
        ecap_remainingvalue.SetActive(true);
        questions_parent.SetActive(true);
        yield return new WaitForSeconds(2f);
        GetQuestion();
    }
    
    /// <summary>
    /// Each entry in questions must have the question, context and answers as its first three
    /// children, in that order. A valueTrue of 0 leaves the entry unshown.
    /// </summary>
    void GetQuestion()
    {
        data_parent = questions[question_index];
        data_question = data_parent.transform.GetChild(0).gameObject;
        data_context = data_parent.transform.GetChild(1).gameObject;
        data_answers = data_parent.transform.GetChild(2).gameObject;

        if (valueTrue != 0)
        {
            StartCoroutine(ShowQuestion());
        }
    }

    /// <summary>
    /// Questions 3 and 6 start a time-skip alongside their display and keep answering off. For the
    /// others, answering opens after the parts appear at 0, 0.1 and 0.2 s plus a 5-second wait, and
    /// Space is allowed only if no time-skip is running at that moment.
    /// </summary>
    IEnumerator ShowQuestion()
    {
        if (question_index == 3 || question_index == 6)
        {
            playerCanAnswer = false;
            StartCoroutine(PassTime());
        }
        data_question.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        data_context.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        data_answers.SetActive(true);
        yield return new WaitForSeconds(5f);
        viewfinder.SetActive(true);
        viewfinder.GetComponent<TMP_Text>().color = new Color(0f, 255f, 0f, 255f);
        if (question_index != 3 && question_index != 6)
        {
            playerCanAnswer = true;
            if (passingtime_rn == false)
            {
                playerCanSpace = true;
            }
        }
    }

    /// <summary>
    /// Four seconds after an answer the value drops by one. Below index 10, the victory sound plays
    /// and two seconds later either the warning sequence (new index 5) or the next question
    /// follows; at index 10 the ending starts instead.
    /// </summary>
    IEnumerator answer_coroutine()
    {
        yield return new WaitForSeconds(2f);
        data_parent.SetActive(false);
        yield return new WaitForSeconds(2f);
        valueTrue -= 1;
        StartCoroutine(BlinkNumber());
        if (question_index != 10)
        {
            speaker_victory.Play();
            yield return new WaitForSeconds(2f);
            if (question_index == 5)
            {
                StartCoroutine(WatchDog());
            }

            if (question_index != 5)
            {
                GetQuestion();
            }
        }
        
        if (question_index == 10)
        {
            StartCoroutine(Ending());
        }
    }

    /// <summary>
    /// Runs in parallel with ShowQuestion for index 3 or 6. After the 7.15 s fade it advances the
    /// index and loads the next question itself, because those questions take no answer.
    /// </summary>
    public IEnumerator PassTime()
    {
        passingtime_rn = true;
        speaker_timepass.Play();
        transitionScript.FadeToBlack();
        yield return new WaitForSeconds(7.15f);
        transitionScript.CutAway();
        // The first skip subtracts 5492943 from the value; the second sets it to 3. The answers at
        // index 7, 8 and 9 then count that 3 down to 0 just as the ending starts.
        if (passingtime_forsecondtime == false)
        {
            valueTrue -= 5492943;
        }
        else
        {
            valueTrue = 3;
        }
        StartCoroutine(BlinkNumber());
        question_index += 1;
        viewfinder.GetComponent<TMP_Text>().color = new Color(0f, 255f, 0f, 0f);
        data_parent.SetActive(false);
        if (question_index != 5)
        {
            GetQuestion();
        }
        passingtime_forsecondtime = true;
        passingtime_rn = false;

    }

    /// <summary>
    /// Shows the warning texts in turn until 15 s, adds 50000 to the value at 17 s and shows
    /// question 5 at 19 s.
    /// </summary>
    public IEnumerator WatchDog()
    {
        data_parent.SetActive(false);
        yield return new WaitForSeconds(1f);
        wd_wasPresent.SetActive(true);
        yield return new WaitForSeconds(2f);
        wd_answeredIncorrectly.SetActive(true);
        yield return new WaitForSeconds(3f);
        wd_wasPresent.SetActive(false);
        wd_answeredIncorrectly.SetActive(false);
        wd_50kAdded.SetActive(true);
        yield return new WaitForSeconds(3f);
        wd_payMoreAttention.SetActive(true);
        yield return new WaitForSeconds(3f);
        wd_50kAdded.SetActive(false);
        wd_payMoreAttention.SetActive(false);
        wd_infineuralThanksYou.SetActive(true);
        yield return new WaitForSeconds(3f);
        wd_infineuralThanksYou.SetActive(false);
        yield return new WaitForSeconds(2f);
        speaker_beep2.Play();
        valueTrue += 50000;
        StartCoroutine(BlinkNumber());
        yield return new WaitForSeconds(2f);
        GetQuestion();
    }

    /// <summary>
    /// Flashes the number three times by alternating zero and nonzero alpha every 0.2 s, ending
    /// visible after 1 s.
    /// </summary>
    IEnumerator BlinkNumber()
    {
        valueText.color = new Color(0f, 255f, 0f, 0f);
        yield return new WaitForSeconds(0.2f);
        valueText.color = new Color(0f, 255f, 0f, 255f);
        yield return new WaitForSeconds(0.2f);
        valueText.color = new Color(0f, 255f, 0f, 0f);
        yield return new WaitForSeconds(0.2f);
        valueText.color = new Color(0f, 255f, 0f, 255f);
        yield return new WaitForSeconds(0.2f);
        valueText.color = new Color(0f, 255f, 0f, 0f);
        yield return new WaitForSeconds(0.2f);
        valueText.color = new Color(0f, 255f, 0f, 255f);
    }

    IEnumerator playMusic()
    {
        yield return new WaitForSeconds(2f);
        speaker_music.Play();
    }

    /// <summary>
    /// After the test-over screen, it fades to black and, while the screen is black, swaps in the
    /// stood-up state: the chair changes, control returns, and the view goes back to the player
    /// camera with a fixed yaw of 29.48. Then the latches open.
    /// </summary>
    IEnumerator Ending()
    {
        yield return new WaitForSeconds(2f);
        end_testover.SetActive(true);
        yield return new WaitForSeconds(4f);
        transitionScript.transitionSpeed = 1f;
        transitionScript.FadeToBlack();
        yield return new WaitForSeconds(2f);
        // A spatialBlend of 1 makes the pc loop fully 3D, so it is heard from the pc's position
        // once the player is back in the room.
        speaker_pcloop.spatialBlend = 1f;
        end_vehiclesubparent.SetActive(true);
        permissionScript.enablePlayer();
        end_chairnormal.SetActive(false);
        end_chairmoved.SetActive(true);
        end_ambientlight.SetActive(true);
        transitionScript.FadeToOpaque();
        playerCamera.transform.localRotation = Quaternion.Euler(playerCamera.transform.eulerAngles.x,29.48f,playerCamera.transform.eulerAngles.z);
        monitorCamera.enabled = false;
        playerCamera.enabled = true;
        playerStoodUp = true;
        vehicleScript.OpenLatches();
    }
}
