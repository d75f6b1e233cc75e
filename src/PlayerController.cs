/*
 * Moves the player one grid cell at a time with DOTween and keeps integer grid coordinates in step
 * with each move. Each move first asks PlayerBehavoir whether the way is open. If it is not, the
 * move raycasts one cell in that direction and sends "SomethingHitThis" to the collider it hits
 * instead of moving. Update runs the buff callback chain every frame, and one blink coroutine at a
 * time toggles an object's visibility.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public delegate void BuffUpdate();
public class PlayerController : Singleton<PlayerController> 
{
    /// <summary>
    /// Handlers added here run once per frame from Update; PlayerStatus attaches its shield timer
    /// here while a buff is active.
    /// </summary>
    public BuffUpdate BuffUpdate;
    // 一个格子子多高,多移
    public float moveDistance;
    // 移动所需要的时间,越大越慢
    public float duration;
    /// <summary>
	/// 闪烁时的等待时间
	/// </summary>
	private WaitForSeconds _waitTime;
    /// <summary>
	/// 闪烁协程
	/// </summary>
	private Coroutine _twincleCoroutine;
    /// <summary>
	/// 闪烁中的物体
	/// </summary>
	private GameObject _twincleTarget;
    
    #region 网格坐标
    
    /// <summary>
    /// Cell counters relative to the last InitGrid call, not world positions; each successful move
    /// changes one of them by exactly one.
    /// </summary>
    private int _gridX = 0;
    private int _gridY = 0;
    public int GridX => _gridX;
    public int GridY => _gridY;

    public void InitGrid()
    {
        _gridX = 0;
        _gridY = 0;
    }

    #endregion

    // 向上移动
    public void MoveUp()
    {
        //判断前面是否有东西
        if (!PlayerBehavoir.Instance.CanMoveToUp)
        {
            // The ray reaches one cell and only hits the collider layer; the blocked object is
            // notified and the grid counters stay unchanged.
            Physics2D.Raycast(transform.position, Vector2.up, moveDistance, 1 << Const.COLLIDER_LAYER)
                .collider.gameObject.SendMessage("SomethingHitThis");

            return;
        }

        // 移动，传入角色坐标Y加1得到的移动格子，再传入移动时间得到移动速度
        transform.DOMoveY(transform.position.y + moveDistance, duration).SetEase(Ease.Linear);
        // The counter changes as soon as the tween starts, so it already names the target cell
        // while the player is still sliding there for duration seconds.
        _gridY += 1;
    }

    public void MoveDown()
    {
        if (!PlayerBehavoir.Instance.CanMoveToDown)
        {
            Physics2D.Raycast(transform.position, Vector2.down, moveDistance, 1 << Const.COLLIDER_LAYER)
                .collider.gameObject.SendMessage("SomethingHitThis");
            return;
        }

        transform.DOMoveY(transform.position.y - moveDistance, duration).SetEase(Ease.Linear);
        _gridY -= 1;
    }

    public void MoveRight()
    {
        if (!PlayerBehavoir.Instance.CanMoveToRight)
        {
            Physics2D.Raycast(transform.position, Vector2.right, moveDistance, 1 << Const.COLLIDER_LAYER)
                .collider.gameObject.SendMessage("SomethingHitThis");
            return;
        }

        transform.DOMoveX(transform.position.x + moveDistance, duration).SetEase(Ease.Linear);
        _gridX += 1;
    }

    public void MoveLeft()
    {
        //判断前面是否有东西
        if (!PlayerBehavoir.Instance.CanMoveToLeft)
        {
            Physics2D.Raycast(transform.position, Vector2.left, moveDistance, 1 << Const.COLLIDER_LAYER)
                .collider.gameObject.SendMessage("SomethingHitThis");
         
            return;
        }
       
        //移动
        transform.DOMoveX(transform.position.x - moveDistance, duration).SetEase(Ease.Linear);
        _gridX -= 1;
    }

	private void Update()
	{
		BuffUpdate?.Invoke();  // 执行作用buff
	}


    #region 闪烁与时间相关

    /// <summary>
	/// 执行闪烁
	/// </summary>
	/// <param name="target">目标物体</param>
	/// <param name="lastTime">持续时间</param>
	/// <param name="times">次数</param>
	public void DoTwincle(GameObject target, float lastTime, int times)
	{
		// Only one blink runs at a time; a new call cancels the old one and shows its target again.
		if (_twincleCoroutine != null)
		{
			StopCoroutine(_twincleCoroutine);  // 如果已有闪烁协程，先停止
			if (_twincleTarget) _twincleTarget.SetActive(true);
		}
		_twincleTarget = target;
		// 开始协程。这里没有使用DoTween。DT多用于 盾牌打开之类的操作下
		_twincleCoroutine = StartCoroutine(StartTwincle(target, lastTime, times));
	}
	
	/// <summary>
	/// 闪烁协程函数
	/// </summary>
	/// <param name="target">目标物体</param>
	/// <param name="lastTime">持续时间</param>
	/// <param name="times">次数</param>
	private IEnumerator StartTwincle(GameObject target, float lastTime, int times)
	{
		if (target == null)
		{
			Debug.LogError("预制件丢失无法执行闪烁");
			yield break;
		}
		// Each blink cycle gets lastTime/times seconds, split evenly between hidden and shown; for
		// lastTime 2 and times 4, each half waits 0.25 s.
		float time = lastTime / times;
		// 换一个等待时间
		_waitTime = new WaitForSeconds(time * 0.5f);
		// 执行times次
		for (int i = 0; i < times; i++)
		{
			// 关闭和开放
			for (int j = 1; j < 3; j++)
			{
				// Ends quietly if the target is destroyed between waits.
				if (target == null) yield break;
				// j is 1 then 2, so each cycle hides first and then shows, which leaves the target
				// visible when the loop ends.
				target.SetActive(j % 2 == 0);
				yield return _waitTime;
			}
		}
	}

    #endregion
}
