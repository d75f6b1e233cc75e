/*
 * An obstacle identity whose hit handler only logs a message. It is marked as Wall and as
 * IHitReceive, but it changes no state.
 */
using UnityEngine;


/// <summary>
/// Wall拿來控制碰到牆壁時的障礙
/// </summary>
public class Wall : BaseIdentity, IHitReceive
{
    private Idenity _identity = Idenity.Wall; 
    public override Idenity identity
    {
        get
        {
            return _identity; 
        }
    }

    public override void SomethingHitThis()
    {
        Debug.Log("Wall be hitted but do nothing");
    }
}
