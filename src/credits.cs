/*
 * Scrolls the credits upward once ShowCredits is called and stops them near height 177.7. After
 * they pass 176, it waits four seconds, swaps the ending objects for the thanks object, fades to
 * black and loads the menu scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class credits : MonoBehaviour
{
    public transition transitionScript;
    public GameObject ending1;
    public GameObject ending2;
    public GameObject thanks_;
    public GameObject creditsParent;
    public float speed;

    private bool showingCredits = false;
    private bool thanksStarted = false;
    
    // Update is called once per frame
    void Update()
    {
        if (showingCredits && creditsParent.transform.position.y < 177.7f)
        {
            // Movement is scaled by frame time, so speed is in units per second.
            creditsParent.transform.position += Vector3.up * Time.deltaTime * speed;
        }

        // Checked every frame whether or not credits are showing. thanksStarted makes sure the
        // closing coroutine starts only once.
        if (creditsParent.transform.position.y > 176 && !thanksStarted)
        {
            thanksStarted = true;
            StartCoroutine(thanks());
        }
    }

    public void ShowCredits()
    {
        showingCredits = true;
    }

    IEnumerator thanks()
    {
        yield return new WaitForSeconds(4f);
        ending1.SetActive(false);
        ending2.SetActive(false);
        thanks_.SetActive(true);
        yield return new WaitForSeconds(4f);
        transitionScript.transitionSpeed = 1f;
        transitionScript.FadeToBlack();
        yield return new WaitForSeconds(2f);
        SceneManager.LoadScene("menu");
    }
}
