/*
 * Turns single-finger swipes into queued moves and hands them to the player one at a time. Update
 * compares the first touch's current position with where it began and, once the larger axis passes
 * a threshold, enqueues one direction and latches until the finger lifts. LateUpdate runs after
 * every Update in the same frame; it dequeues at most one direction per frame, and only once the
 * player reports its last move finished. It then notifies the UI delegate and calls the matching
 * controller move. Both methods stop while the game is paused, and queued swipes stay in place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InputManager : Singleton<InputManager> {
    enum KeyRecord {
        Up,
        Down,
        Left,
        Right,
        Invalid,
    }

    /// <summary>
    /// Screen position where touch 0 began; every later Moved sample is measured from it.
    /// </summary>
    private Vector2 _fingerBeganTouchPosition;

    /// <summary>
    /// Latch set once a swipe is recorded, so one finger stroke enqueues only one direction; it is
    /// cleared when the touch reaches Ended.
    /// </summary>
    private bool _touched;

    /// <summary>
    /// Buffers swipes made while the player is still moving; LateUpdate drains it one entry per
    /// frame.
    /// </summary>
    private Queue<KeyRecord> _keyRecord = new Queue<KeyRecord>();

    /// <summary>
    /// Minimum swipe length along the dominant axis, in screen pixels. Example: a delta of (15,
    /// -30) gives Down, since 30 &gt; 15 and 30 &gt; 20.
    /// </summary>
    private float _fingerMoveDistance = 20f;
	// Use this for initialization
	void Start () {
	    _touched = false;
	}
    // clean the keyRecord queue
    public void ClearKeyRecord()
    {
        _keyRecord.Clear();
    }
	// Update is called once per frame
	void Update ()
	{
	    if (Singleton<GameManager>.Instance.OnPause)
	    {
	        return;
	    }
        if (Input.touchCount > 0)
        {
            // finger began
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                _fingerBeganTouchPosition = Input.GetTouch(0).position;
            }
            // finger moved
            if (Input.GetTouch(0).phase == TouchPhase.Moved && !_touched)
            {  
                // maxY component
                var maxY = Input.GetTouch(0).position.y - _fingerBeganTouchPosition.y;
                //maxX component
                var maxX = Input.GetTouch(0).position.x - _fingerBeganTouchPosition.x;

                //check if the maxY component is greater than maxX
                if (Mathf.Abs(maxY) > Mathf.Abs(maxX) && Mathf.Abs(maxY) > _fingerMoveDistance)
                {
                    // Screen y grows upward, so a positive delta is Up. When the two axes are
                    // exactly equal, neither branch fires and later Moved samples are tried again.
                    if (maxY > 0)
                    {
                        _keyRecord.Enqueue(KeyRecord.Up);
                    }
                    else
                    {
                        _keyRecord.Enqueue(KeyRecord.Down);
                    }
                    _touched = true;
                }
                //check if the maxX component is greater than maxY
                if (Mathf.Abs(maxX) > Mathf.Abs(maxY) && Mathf.Abs(maxX) > _fingerMoveDistance)
                {
                    // A negative x delta means the finger went left.
                    if (maxX < 0)
                    {
                        _keyRecord.Enqueue(KeyRecord.Left);
                    }
                    else
                    {
                        _keyRecord.Enqueue(KeyRecord.Right);
                    }
                    _touched = true;
                }
            }
            if (Input.GetTouch(0).phase == TouchPhase.Ended && _touched)
            {
                
                _touched = false;
            }
        }
                
	}

    void LateUpdate()
    {
        if (Singleton<GameManager>.Instance.OnPause)
        {
            return;
        }
        // if the keyRecord queue isn't empty
        if (_keyRecord.Count>0 && Singleton<PlayerBehavoir>.Instance.LastMoveIsFinish())
        {
            // Only one key is handled per frame; the rest wait for the next finished move.
            var key = _keyRecord.Dequeue();
            Singleton<PlayerBehavoir>.Instance.ChangeWillMoveCondition();
			if (Singleton<UIManager>._instance.uiDelegate != null) {
				Singleton<UIManager>._instance.uiDelegate();
			}
            switch (key)
            {
                case KeyRecord.Up: Singleton<PlayerController>.Instance.MoveUp();break;
                case KeyRecord.Down: Singleton<PlayerController>.Instance.MoveDown();break;
                case KeyRecord.Left: Singleton<PlayerController>.Instance.MoveLeft();break;
                case KeyRecord.Right: Singleton<PlayerController>.Instance.MoveRight();break;
            }
        }
    }
  
}
