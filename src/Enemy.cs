/*
 * An enemy that kills the player on contact. Update removes it once it nears the end point it
 * checks for, and it records itself with MissionManager when it is removed that way.
 * AvoidDetection records a near miss only once, because _dirt guards it.
 */
using UnityEngine;

public class Enemy : BaseIdentity
{
    private Vector2 _initPosition;
    private bool _dirt = false;
    private Idenity _identity = Idenity.Enemy;
    private float _curDetectTime = 0;
    private float _intervalDetectTime = 0.5f;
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
        _initPosition = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // This uses the sum, not the difference, of the current and start coordinates: an enemy
        // that starts at x = 5 and reaches x = -4.5 gives |0.5| < 1 and is removed.
        var toEndX = Mathf.Abs(transform.position.x + _initPosition.x);
        var toEndY = Mathf.Abs(transform.position.y + _initPosition.y);

        // The != 0 check keeps an exact sum of zero from counting as arrival.
        if (toEndX < 1 && toEndX != 0)
        {
            MissionManager.Instance.Record(this, 0, false);
            Destroy(gameObject);
        }
        else if (toEndY < 1 && toEndY != 0)
        {
            MissionManager.Instance.Record(this, 0, false);
            Destroy(gameObject);
        }
    }

    void AvoidDetection()
    {
        if (_dirt == true) return;

        Debug.Log(Vector3.Distance(PlayerController.Instance.transform.position, transform.position));
        if(Vector3.Distance(PlayerController.Instance.transform.position, transform.position) < 3)
        {
            Vector2 enemyVector = new Vector2(transform.position.x, transform.position.y) - _initPosition;
            Vector2 enemyToPlayerVector = new Vector2((PlayerController.Instance.transform.position - transform.position).x,
                (PlayerController.Instance.transform.position - transform.position).y);


            // An angle over 75 degrees between the enemy's path from its start and the direction
            // to the player sets _dirt, so the record happens only once.
            float angle = Mathf.Abs(Vector2.Angle(enemyVector, enemyToPlayerVector));

            if (angle > 75)
            {
                _dirt = true;
                MissionManager.Instance.Record(this, 0, false);
            }
        }

        


    }


    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.transform.GetComponent<PlayerController>() != null)
        {
            GameManager.Instance.PlayerDie(false);//死因：非炸彈
            Destroy(gameObject);
        }
    }

    public override void SomethingHitThis()
    {
    }
}
