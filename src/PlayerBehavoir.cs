/*
 * A singleton that tracks which of the four directions the player may move, by raycasting against
 * the collider layer. It also reports whether the player sits exactly on a whole step measured
 * from its start position. The direction flags change only when ChangeWillMoveCondition runs,
 * which happens in Start and whenever other code calls it.
 */
using UnityEngine;

public class PlayerBehavoir : Singleton<PlayerBehavoir>
{
    [Header("Check Distance(Player & Wall")]
    public float checkDistance;

    [Header("The max value")]
    public float mapSize;

    private bool _canMoveToUp;
    private bool _canMoveToDown;
    private bool _canMoveToRight;
    private bool _canMoveToLeft;
    private Vector3 _initPosition;

    public bool CanMoveToUp
    {
        get
        {
            return _canMoveToUp;
        }
    }

    public bool CanMoveToDown
    {
        get
        {
            return _canMoveToDown;
        }
    }

    public bool CanMoveToRight
    {
        get
        {
            return _canMoveToRight;
        }
    }

    public bool CanMoveToLeft
    {
        get
        {
            return _canMoveToLeft;
        }
    }

    public Vector3 InitPosition
    {
        get
        {
            return _initPosition;
        }
    }

    public bool LastMoveIsFinish()
    {
        // Adding moveDistance * mapSize keeps the numerator positive for offsets down to minus
        // that amount. With moveDistance 2 and mapSize 10, an offset of 4 gives (4 + 20) / 2 = 12,
        // which is a whole step.
        var x = (transform.position.x - _initPosition.x + PlayerController.Instance.moveDistance * mapSize) / PlayerController.Instance.moveDistance;
        var y = (transform.position.y - _initPosition.y + PlayerController.Instance.moveDistance * mapSize) / PlayerController.Instance.moveDistance;

        // When the ceiling equals the value, the value is a whole number. So an offset of 3 gives
        // 11.5 and returns false while the player is between steps.
        if (Mathf.Ceil(x) == x && Mathf.Ceil(y) == y)
            return true;
        else
            return false;
    }


    // Start is called before the first frame update
    void Start()
    {
        ChangeWillMoveCondition();
        _initPosition = transform.position;
    }

    public void ChangeWillMoveCondition()
    {
        RaycastHit2D hitInfo;

        // The mask 1 << Const.COLLIDER_LAYER makes each ray hit only that layer. Any hit within
        // checkDistance blocks that direction.
        hitInfo = Physics2D.Raycast(transform.position, Vector2.up, checkDistance, 1 << Const.COLLIDER_LAYER);
        if(hitInfo)   
            _canMoveToUp = false;       
        else        
            _canMoveToUp = true;
        

        hitInfo = Physics2D.Raycast(transform.position, Vector2.down, checkDistance, 1 << Const.COLLIDER_LAYER);
        if (hitInfo)
            _canMoveToDown = false;
        else
            _canMoveToDown = true;


        hitInfo = Physics2D.Raycast(transform.position, Vector2.right, checkDistance, 1 << Const.COLLIDER_LAYER);
        if (hitInfo)
            _canMoveToRight = false;
        else
            _canMoveToRight = true;


        hitInfo = Physics2D.Raycast(transform.position, Vector2.left, checkDistance, 1 << Const.COLLIDER_LAYER);
        if (hitInfo)
            _canMoveToLeft = false;
        else
            _canMoveToLeft = true;


    }
}
