/*
 * A shield pickup that lasts GameManager.IceExistTime seconds of scaled time and then vanishes. If
 * the player touches it first, the player gets Buff.Shield and the pickup is destroyed at once.
 */
using UnityEngine;

public class Ice : BaseIdentity, IHitReceive
{
    private float _existingTime = 0;
    private float _existingTotalTime = 0;
    private Idenity _identity = Idenity.Ice;
    public override Idenity identity
    {
        get
        {
            return _identity;
        }
    }
    private void Awake()
    {
        // This is read in Awake, so the lifetime is fixed when the object is created.
        _existingTotalTime = GameManager.Instance.IceExistTime;
    }

    public override void SomethingHitThis()
    {
    }

    void Update()
    {
        if (_existingTime < _existingTotalTime)
        {
            // Because deltaTime is scaled, the lifetime stops counting while Time.timeScale is
            // zero.
            _existingTime += Time.deltaTime;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.transform.GetComponent<PlayerController>() != null)
        {
            PlayerStatus.Instance.AddStatus(Buff.Shield);
            Destroy(this.gameObject);
        }

    }
}
