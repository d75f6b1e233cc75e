/*
 * Opens a box when something hits it: the box sound and opening animation play, the collider turns
 * off, then after a short real-time delay it awards 20 coins, records the event and removes itself
 * a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Box : BaseIdentity, IHitReceive
{
    Animator _animator;
    private Idenity _identity = Idenity.Coin;

    public override Idenity identity
    {
        get
        {
            return _identity;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        _animator = GetComponent<Animator>();
        // Unscaled time lets the opening animation play even while Time.timeScale is zero.
        _animator.updateMode = AnimatorUpdateMode.UnscaledTime;
    }

    public override void SomethingHitThis()
    {
        StartCoroutine(Open());
    }

    public IEnumerator Open()
    {
        AudioManager.Instance.PlaySE("Box");
        _animator.SetBool("Open", true);
        transform.GetComponent<BoxCollider2D>().enabled = false;
        yield return new WaitForSecondsRealtime(0.55f);
        GameManager.Instance.PlayerPickUpCoin(20);
        MissionManager.Instance.Record(this, 20, false);
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }
}
