/*
 * Runs a visible countdown each time the object is enabled, then hides the object and sets
 * Time.timeScale back to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Countdown : MonoBehaviour
{
    private Text CountDownText;
    private float time;
    // Awake, as OnEnable needs the text before Start runs
    void Awake()
    {
        CountDownText = GetComponent<Text>();
    }

    private void OnEnable()
    {
        time = 4f;
        StartCoroutine(CountDown());
    }

    IEnumerator CountDown()
    {
        // The pre-decrement shows 3, 2, 1 and 0 from the starting 4. The loop also ends early if
        // runInBackground is false.
        while (--time >= 0 && Application.runInBackground)
        {
            CountDownText.text = time.ToString();
            yield return new WaitForSeconds(1f);
        }
        gameObject.SetActive(false);
        Time.timeScale = 1f;
    }
}
