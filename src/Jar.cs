/* Jar 為打開的陶罐，能讓物件彈性生成道具
 * 
 * 道具有自己的客製產生率 => weightList
 * *********************/
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A breakable jar. When hit, it records the event, plays its sound, picks an item from ItemManager
/// by weighted random choice and spawns it. It then disables its collider and destroys itself half
/// a second later.
/// </summary>
public class Jar : BaseIdentity, IHitReceive
{
    public Animator anim;
    private ItemManager _inst;
    private Idenity _identity = Idenity.Jar;

    public override Idenity identity
    {
        get
        {
            return _identity;
        }
    }

    public override void SomethingHitThis()
    {
        MissionManager.Instance.Record(this, 0, false);
        AudioManager.Instance.PlaySE("Jar");
        OpenToShowANewItem();
        // Turning the collider off stops further hits during the half-second before destruction.
        GetComponent<BoxCollider2D>().enabled = false;
        StartCoroutine(DelayDestroy());        
    }

    IEnumerator DelayDestroy()
    {
        yield return new WaitForSeconds(0.5f);
        Destroy(this.gameObject);
    }

    void Start()
    {
        _inst = ItemManager.Instance;
    }

    void OpenToShowANewItem()
    {
        int weightNum = 0;
        int randomNum = Random.Range(0, _inst.totalWeight); //透過Random決定此次結果， 假設是 25
        for (int i = 0; i < _inst.weightList.Count; i++)    //原陣列 = [ 20, 30, 10, 30 ] 
        {
            weightNum += _inst.weightList[i];               //彈性陣列 = [20, 50(25會命中此格), 60, 90]
                                                            
            if (randomNum < weightNum)                      // => 以人話來說， 結果25，小於第二格50，所以會在第二格
            {
                // From here on weightNum holds the chosen index, so the lookup below reads gos at
                // that slot.
                weightNum = i;                              //結果陶罐上升的idx為1
                break;
            }
        }
        anim.enabled = true;

        // A null slot in gos means this pick spawns nothing, although the jar animation has
        // already been enabled.
        if (_inst.gos[weightNum] == null) return;
        _inst.go = Instantiate(_inst.gos[weightNum], transform.position, Quaternion.identity);
    }
}
