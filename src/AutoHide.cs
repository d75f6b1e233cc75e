/*
 * Deactivates its object 1.5 seconds after each enable, restarting the timer every time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoHide : MonoBehaviour
{
    void OnEnable()
    {
        StartCoroutine(Hide());
    }

    IEnumerator Hide()
    {
        yield return new WaitForSeconds(1.5f);
        gameObject.SetActive(false);
    }


}
