/*
 * Tracks the player's buffs as bit flags and drives the shield. Adding Shield attaches one
 * reusable ice object to the player and restarts a countdown, and removing it parks the object
 * back under "Recycle". Init must run before any buff is added, because it caches the manager,
 * both transforms and the shield duration. Update runs the countdown; it is hooked onto
 * PlayerController.BuffUpdate while a buff is present and unhooked once none remains.
 */
using System;
using UnityEngine;

[Flags]
public enum Buff
{
    None = 0b0000,
    Shield = 0b0100,
}
public class PlayerStatus : ISingleton<PlayerStatus>
{
	#region 成员变量
	
 	private GameManager _gameMng;

	private GameObject _icePrefab;
	private Transform _recycleRoom;
	private Transform _player;
	
	private Buff _playerBuff = Buff.None;
    private bool _isTwincle = false;
    public bool dieBecauseBoom = false;

	private float _shieldCurTime;
	private float _shieldMaxTime;
	private float _twincleEachTime;
	
	#endregion

	#region property

	public bool IsSpecialRole => (PlayerIndex)PlayerPrefs.GetInt("PlayerIndex") == PlayerIndex.Evilz;
	/// <summary>
	/// True only while the ice object exists and the Shield flag is set.
	/// </summary>
	public bool IsProtected => _icePrefab && HasStatus(Buff.Shield);

	#endregion

	#region buff相关

	/// <summary>
	/// True when every bit of st is set, so a combined mask must be fully present.
	/// </summary>
	public bool HasStatus(Buff st)
	{
		// 这里使用位运算，判断玩家是否存在指定buff
		return (_playerBuff & st) == st;
	}

	public void AddStatus(Buff st)
	{
		if (st == Buff.None)
		{
			return;
		}

		PlayBuff(st);
		_playerBuff |= st;
	}

	public void RemoveStatus(Buff st)
	{
		if (HasStatus(st))
		{
			CloseBuff(st);
			//使用异或来消除玩家状态
			_playerBuff ^= st;
		}
		
        if (_playerBuff == Buff.None) PlayerController.Instance.BuffUpdate -= Update;
        // 如果删除后玩家buff为空，取消监听buff更新事件
    }
	
	#endregion
	
	#region 初始化

	public void Init()
	{
		_gameMng = GameManager.Instance;
		_recycleRoom = GameObject.Find("Recycle").transform;
		_player = _gameMng.Player.transform;
		
		_shieldMaxTime = _gameMng.IceShieldExistTime;
		// Starting at the maximum keeps Update idle until PlayBuff resets the time to zero.
		_shieldCurTime = _shieldMaxTime;
		_twincleEachTime = _gameMng.twincleLastTime / _gameMng.IceShieldTwinkleTime;
	}

	#endregion

	#region 帧更新

	/// <summary>
	/// 持续更新buff状态
	/// </summary>
	private void Update()
	{
        // 护盾出现
		if(_shieldCurTime < _shieldMaxTime)
		{
			// With a 10 s shield, the ice object starts a 2 s blink once the time passes 7.5 s,
			// and at 10 s the shield is removed, which also unhooks Update if no other buff is
			// left.
			_shieldCurTime += Time.deltaTime;
            // 护盾临近结束时进行闪烁提示
			if (_shieldMaxTime - _shieldCurTime < 2.5f  // 剩余时间小于2.5
                && !_isTwincle)
			{
				_isTwincle = true;
				PlayerController.Instance.DoTwincle(_icePrefab, 2, _gameMng.IceShieldTwinkleTime);
            }

            // Buff结束
            if (_shieldCurTime >= _shieldMaxTime)
			{
				_isTwincle = false;
				RemoveStatus(Buff.Shield);
			}
		}
	}

	#endregion

	#region 私有方法

	private void PlayBuff(Buff st)
	{
		switch (st)
		{
			case Buff.Shield:
				if (!_icePrefab)
				{
					_icePrefab = UnityEngine.Object.Instantiate(_gameMng.IcePrefab);
					_icePrefab.transform.SetParent(_recycleRoom);
				}

				_icePrefab.transform.SetParent(_player.transform);
				_icePrefab.transform.localPosition = Vector3.zero;
				_icePrefab.transform.localScale = Vector3.one;
				// Resetting the time and the blink restarts the countdown in Update, including when
				// the shield is refreshed while it is active.
				_shieldCurTime = 0;
				_isTwincle = false;

				break;
		}
		
		// Hooks Update only when no handler at all is attached, so refreshing a buff does not add
		// it twice.
		if (PlayerController.Instance.BuffUpdate == null) PlayerController.Instance.BuffUpdate += Update;
	}

	private void CloseBuff(Buff st)
	{
		_icePrefab.transform.SetParent(_recycleRoom);
		_icePrefab.transform.localPosition = Vector3.zero;
	}

	#endregion
}
