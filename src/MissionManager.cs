/*
 * Tracks tiered missions: five tiers, each with a coin, jar, enemy and bomb mission, with progress
 * and claimed flags kept in PlayerPrefs. MissionItem holds one mission, and its current setter
 * saves progress, clamps it at the goal, marks completion and calls the manager's callback.
 * MissionManager builds the tier table and initializes every item from saved values. It then moves
 * the active tier forward past tiers whose four missions are all completed and claimed. Record is
 * the entry point for game events and adds to the active tier's matching mission. LoadAndStart
 * must run before Record or the query methods, since they read the active tier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Invoked with the mission whose progress has reached its goal.
/// </summary>
public delegate void MissionCallBack(MissionItem mi);

public class MissionItem
{
    /// <summary>
    /// Set only through identity, so that the preferences key stays in step with it.
    /// </summary>
    private Idenity _id;
    public int goal = 0;
    public int reward = 0;
    public bool complete = false;
    public bool gotReward = false;
    public string Describe = "";
    public int level = 0;

    /// <summary>
    /// Clamped to goal by the current setter.
    /// </summary>
    private int _current = 0;

    public int current
    {
        get { return _current; }
        set
        {
            _current = value;
            
            // Coin progress is not written under its key here, because "CoinNum" is also the saved
            // coin balance. A completed mission saves no more, so the saved count stays at the goal
            // it shows. Init clears complete first, so it writes back the loaded count, which a
            // later tier may have taken past this goal.
            if (identity!=Idenity.Coin && !complete)
            {
                SetPrefsValue();
            }
            // Once progress is at or above goal, every later assignment calls the callback again,
            // including each Record increment and Init of a finished mission. Example: goal 10 and
            // current 9, then +2, stores 10 and marks the mission complete.
            if (_current >= goal)
            {
                _current = goal;
                if (!complete)
                {
                    complete = true;
                }
                if (ISingleton<MissionManager>.Instance.missionCallBack != null)
                {
                    ISingleton<MissionManager>.Instance.missionCallBack(this);
                }
            }
        }
    }
    /// <summary>
    /// Progress key for each mission kind, shared by all tiers. The claimed flag appends the level,
    /// e.g. JarNum2result for the tier-2 jar mission.
    /// </summary>
    private string _typeKey = "";

    public Idenity identity
    {
        get { return _id; }
        set
        {
            _id = value;
            // The key must be set before Init reads preferences; each initializer in the tier
            // table sets identity for this reason.
            SetKeyName();
        }
    }

   
    public void Init()
    {
        // Cleared first so the current setter saves the loaded value and re-evaluates completion
        // from it.
        complete = false;
        current = GetPrefsValue();
        // The claimed flag is kept per tier, under the level-suffixed key.
        gotReward = GetPrefsValue(true) == 1;
    }

    public int GetReward()
    {
        // An unfinished mission pays nothing and leaves gotReward unchanged.
        if (!complete) return 0;
        gotReward = true;
        SetPrefsValue(true);
        return reward;
    }

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key, so a fresh install starts with zero progress
    /// and nothing claimed.
    /// </summary>
    private int GetPrefsValue(bool isResult = false)
    {
        if (isResult)
        {
            return PlayerPrefs.GetInt(_typeKey + level + "result");
        }
        return PlayerPrefs.GetInt(_typeKey);
    }

    private void SetPrefsValue(bool isResult = false)
    {
        if (isResult)
        {
            PlayerPrefs.SetInt(_typeKey + level + "result",gotReward?1:0);
            return;
        }
        PlayerPrefs.SetInt(_typeKey, current);
    }

    void SetKeyName()
    {
        switch (_id)
        {
            case Idenity.Jar:
                _typeKey = "JarNum";
                break;
            case Idenity.Coin:
                _typeKey = "CoinNum";
                break;
            case Idenity.Enemy:
                _typeKey = "EnemyNum";
                break;
            case Idenity.Boom:
                _typeKey = "BoomNum";
                break;
        }
    }
}

public class MissionManager : ISingleton<MissionManager>
{
    /// <summary>
    /// Maps tier numbers 1 to 5 to that tier's missions, keyed by kind; tiers are looked up by
    /// consecutive keys starting at 1.
    /// </summary>
    private Dictionary<int, Dictionary<Idenity, MissionItem>> _missionConfig;                       //  任务列表      1： 任务1: 目标数值
     /// <summary>
     /// The active tier's dictionary, which is one of the entries of _missionConfig.
     /// </summary>
     private Dictionary<Idenity, MissionItem> _curMissionsDict;   

    public MissionCallBack missionCallBack;

    public Dictionary<Idenity, MissionItem> CurMissionDict
    {
        get { return _curMissionsDict; }
    }

    private int _coinNum = 0;
    private int _boxNum = 0;
    private int _jarNum = 0;
    private int _iceNum = 0;
    private int _enemyNum = 0;
    private int _boomNum = 0;
    private int _curLevel = 0;

    public void LoadAndStart()
    {
        // InitConfig must come first, because ResetAllMission indexes the table it builds.
        InitConfig();
        ResetAllMission();
    }

    void InitConfig()
    {
        // Every tier lists the same four kinds, which CurMissionComplete and HasAvailableMission
        // index directly.
        _missionConfig = new Dictionary<int, Dictionary<Idenity, MissionItem>>
        {
            {
                1,
                new Dictionary<Idenity, MissionItem>
                {
                    {
                        Idenity.Coin,
                        new MissionItem { goal = 10, reward = 10, Describe = "游戏中累计获得 10 分",identity = Idenity.Coin,level = 1}
                    },
                    {
                        Idenity.Jar,
                        new MissionItem { goal = 20, reward = 10, Describe = "游戏中累计砸碎 20 个罐子" ,identity = Idenity.Jar,level = 1}
                    },
                    {
                        Idenity.Enemy,
                        new MissionItem { goal = 50, reward = 15, Describe = "游戏中累计躲避 50 个飞镖" ,identity = Idenity.Enemy,level = 1}
                    },
                    {
                        Idenity.Boom,
                        new MissionItem { goal = 5, reward = 20, Describe = "游戏中累计躲避 5 个炸弹" ,identity = Idenity.Boom,level = 1}
                    },
                }
            },
             {
                2,
                new Dictionary<Idenity, MissionItem>
                {
                    {
                        Idenity.Coin,
                        new MissionItem { goal = 50, reward = 30, Describe = "游戏中累计获得 50 分",identity = Idenity.Coin  ,level = 2}
                    },
                    {
                        Idenity.Jar,
                        new MissionItem { goal = 40, reward = 30, Describe = "游戏中累计砸碎 40 个罐子" ,identity = Idenity.Jar ,level = 2}
                    },
                    {
                        Idenity.Enemy,
                        new MissionItem { goal = 100, reward = 40, Describe = "游戏中累计躲避 100 个飞镖" ,identity = Idenity.Enemy,level = 2}
                    },
                    {
                        Idenity.Boom,
                        new MissionItem { goal = 10, reward = 45, Describe = "游戏中累计躲避 10 个炸弹" ,identity = Idenity.Boom,level = 2}
                    },
                }
            }, 
            {
                3,
                new Dictionary<Idenity, MissionItem>
                {
                    {
                        Idenity.Coin,
                        new MissionItem { goal = 100, reward = 50, Describe = "游戏中累计获得 100 分" ,identity = Idenity.Coin ,level = 3}
                    },
                    {
                        Idenity.Jar,
                        new MissionItem { goal = 50, reward = 50, Describe = "游戏中累计砸碎 50 个罐子" ,identity = Idenity.Jar,level = 3 }
                    },
                    {
                        Idenity.Enemy,
                        new MissionItem { goal = 200, reward = 50, Describe = "游戏中累计躲避 200 个飞镖" ,identity = Idenity.Enemy,level = 3}
                    },
                    {
                        Idenity.Boom,
                        new MissionItem { goal = 20, reward = 50, Describe = "游戏中累计躲避 20 个炸弹" ,identity = Idenity.Boom,level = 3}
                    },
                }
            }, 
            {
                4,
                new Dictionary<Idenity, MissionItem>
                {
                    {
                        Idenity.Coin,
                        new MissionItem { goal = 500, reward = 60, Describe = "游戏中累计获得 500 分" ,identity = Idenity.Coin,level = 4}
                    },
                    {
                        Idenity.Jar,
                        new MissionItem { goal = 200, reward = 60, Describe = "游戏中累计砸碎 200 个罐子" ,identity = Idenity.Jar ,level = 4}
                    },
                    {
                        Idenity.Enemy,
                        new MissionItem { goal = 600, reward = 60, Describe = "游戏中累计躲避 600 个飞镖" ,identity = Idenity.Enemy,level = 4}
                    },
                    {
                        Idenity.Boom,
                        new MissionItem { goal = 150, reward = 100, Describe = "游戏中累计躲避 150 个炸弹" ,identity = Idenity.Boom ,level = 4}
                    },
                }
            }, 
            {
                5,
                new Dictionary<Idenity, MissionItem>
                {
                    {
                        Idenity.Coin,
                        new MissionItem { goal = 999, reward = 200, Describe = "游戏中累计获得 999 分" ,identity = Idenity.Coin ,level = 5}
                    },
                    {
                        Idenity.Jar,
                        new MissionItem { goal = 999, reward = 200, Describe = "游戏中累计砸碎 999 个罐子" ,identity = Idenity.Jar ,level = 5}
                    },
                    {
                        Idenity.Enemy,
                        new MissionItem { goal = 999, reward = 200, Describe = "游戏中累计躲避 999 个飞镖" ,identity = Idenity.Enemy ,level = 5}
                    },
                    {
                        Idenity.Boom,
                        new MissionItem { goal = 999, reward = 200, Describe = "游戏中累计躲避 999 个炸弹" ,identity = Idenity.Boom,level = 5}
                    },
                }
            }, 
           
        };
           
    }

    public void ResetAllMission()
    {
        _jarNum = 0;
        _iceNum = 0;
        _curLevel = 1;
        _boxNum = 0;
        _coinNum = 0;
        _boomNum = 0;
        _enemyNum = 0;
        // Walks keys 1 to Count and initializes every item in every tier, coin items included, so
        // all claimed flags are loaded.
        for (int i = 1; i <= _missionConfig.Count; i++)
        {
            foreach (var item in _missionConfig[i])
            {
                item.Value.Init();
            }
        }
        
        // Restarts at tier 1; UpdateCurMissions then moves on past every tier already all claimed.
        _curMissionsDict = _missionConfig[_curLevel];
        
        UpdateCurMissions();

    }

    public bool CurMissionComplete()
    {
        // A tier is finished only when all four of its missions are both complete and claimed.
        return _curMissionsDict[Idenity.Coin].complete
               && _curMissionsDict[Idenity.Jar].complete
               && _curMissionsDict[Idenity.Enemy].complete
               && _curMissionsDict[Idenity.Boom].complete
               && _curMissionsDict[Idenity.Coin].gotReward
               && _curMissionsDict[Idenity.Jar].gotReward
               && _curMissionsDict[Idenity.Enemy].gotReward
               && _curMissionsDict[Idenity.Boom].gotReward;
    }

    public void UpdateCurMissions()
    {
        // Stops at the last tier even if that tier is finished. Example: with tiers 1 and 2 fully
        // claimed, _curLevel moves from 1 to 3.
        while (CurMissionComplete() && _curLevel < _missionConfig.Count)
        {
            _curMissionsDict = _missionConfig[++_curLevel];
            // The Jar, Enemy and Boom counters, saved for all tiers, may have moved on since this
            // tier was loaded.
            foreach (var item in _curMissionsDict.Values) if (item.identity != Idenity.Coin) item.Init();
        }
    }

    public bool HasAvailableMission()
    {
        // True if the active tier has any mission that is complete but not yet claimed.
        return _curMissionsDict[Idenity.Coin].complete && !_curMissionsDict[Idenity.Coin].gotReward
            || _curMissionsDict[Idenity.Jar].complete && !_curMissionsDict[Idenity.Jar].gotReward
            || _curMissionsDict[Idenity.Enemy].complete && !_curMissionsDict[Idenity.Enemy].gotReward
            || _curMissionsDict[Idenity.Boom].complete && !_curMissionsDict[Idenity.Boom].gotReward;
    }

    public void Record(BaseIdentity bi,int boxGold = 0,bool minus=false)
    {
        // Box and Ice only increase private counters; Wall counts nothing.
        switch (bi.identity)
        {
            case Idenity.Box:
                _boxNum++;
                break;
            case Idenity.Jar:
                _curMissionsDict[Idenity.Jar].current++;
                break;
            case Idenity.Ice:
                _iceNum++;
                break;
            case Idenity.Coin:
                // A boxGold of 0 means a single coin, which adds 1, or 2 for the special role. A
                // nonzero boxGold adds that amount instead, e.g. 5 adds 5.
                if (boxGold == 0)
                {
                    if (!ISingleton<PlayerStatus>.Instance.IsSpecialRole)
                    {
                        _curMissionsDict[Idenity.Coin].current++;
                    }
                    else
                    {
                        _curMissionsDict[Idenity.Coin].current += 2;
                    }
                }
                
                else
                {
                    _curMissionsDict[Idenity.Coin].current += boxGold;
                }
                break;
            case Idenity.Enemy:
                _curMissionsDict[Idenity.Enemy].current++;
                break;
            case Idenity.Wall:
                break;
            case Idenity.Boom:
                // A bomb that killed the player is not counted; the flag is reset here, so the
                // next bomb counts again.
                if (!ISingleton<PlayerStatus>.Instance.dieBecauseBoom)
                {
                    _curMissionsDict[Idenity.Boom].current++;
                }
                else
                {
                    ISingleton<PlayerStatus>.Instance.dieBecauseBoom = false;
                }
                break;
        }
    }
}
