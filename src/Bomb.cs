/*
 * Flashes the bomb sprite for 1.5 seconds (0.5+0.3+0.3+0.4). It then shakes the camera, plays the
 * "Bomb" sound, spawns the effect prefab and destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class Bomb : MonoBehaviour , IHitReceive
{
	public GameObject BombEffects;
    // Use this for initialization
    void Start()
    {
        StartCoroutine(Boom());
    }

    /// <summary>
    /// Hits only log, so the bomb always runs its full timer.
    /// </summary>
    public void SomethingHitThis()
    {
        Debug.Log("Bomb be hitted but do nothing");
    }

    public IEnumerator Boom()
    {
        yield return new WaitForSeconds(0.5f);
        // Tints dark red, then fades back to white in 0.15 s within a 0.3 s wait.
        GetComponent<SpriteRenderer>().DOColor(new Color(0.6f, 0.3f, 0.3f), 0.3f).SetEase(Ease.Unset);
        yield return new WaitForSeconds(0.3f);
        GetComponent<SpriteRenderer>().DOColor(new Color(1f, 1f, 1f), 0.15f).SetEase(Ease.Unset);
        yield return new WaitForSeconds(0.3f);
        GetComponent<SpriteRenderer>().DOColor(new Color(1f, 0f, 0f), 0.4f).SetEase(Ease.Unset);
        yield return new WaitForSeconds(0.4f);
        ShakeCamera.Instance.ShakeCameraWithCount();
        AudioManager.Instance.PlaySE("Bomb");
		// Keeps x and y but places the effect at z = 2.
		Instantiate(BombEffects,new Vector3(transform.position.x,transform.position.y,2),Quaternion.identity);
		Destroy(gameObject);
    }


}
