/*************************************
 * 炸弹可消滅敵人
 * 可使玩家死亡
 ***************************/

using UnityEngine;

/// <summary>
/// Acts as a trigger hazard: a collider carrying PlayerController ends the run through
/// PlayerDie(true), and any other object that enters the trigger is destroyed.
/// </summary>
public class Boom : BaseIdentity
{
    private Idenity _identity = Idenity.Boom;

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

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.transform.GetComponent<PlayerController>() != null)
        {
            GameManager.Instance.PlayerDie(true);
        }
        else
        {
            // Anything that is not the player is removed here, whatever kind of object it is.
            Destroy(collision.gameObject);    
        }
    }
}
