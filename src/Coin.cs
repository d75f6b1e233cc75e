/*
 * Adds itself to the scene's coin count on Awake. When the player touches it, it spawns an effect,
 * gives its position to the UI, credits the pickup, records it and destroys itself.
 */
using UnityEngine;

public class Coin : BaseIdentity
{
    public GameObject CoinEffects;
    private Idenity _identity = Idenity.Coin;

    public override Idenity identity
    {
        get
        {
            return _identity;
        }
    }

    public override void SomethingHitThis()
    {       
    }

    private void Awake()
    {
        GameManager.Instance.CoinInSceneNum++;
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.transform.GetComponent<PlayerController>() != null)
        {
            // The collider is disabled first, so a second trigger in the same frame does not count
            // the coin twice.
            this.transform.GetComponent<BoxCollider2D>().enabled = false;
            Instantiate(CoinEffects, new Vector3(this.transform.position.x, this.transform.position.y, 4), Quaternion.identity);
            UIManager.Instance.coinPos = this.transform.position;
            GameManager.Instance.PlayerPickUpCoin(0);
            MissionManager.Instance.Record(this, 0, false);
            Destroy(this.gameObject);
        }
    }
}
