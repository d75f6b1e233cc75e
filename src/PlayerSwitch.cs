/*
 * Drives the character animator: SwitchToPlayer leaves the gaming state and selects a character by
 * index, and StartGaming enters the gaming state.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class PlayerSwitch : Singleton<PlayerSwitch>
{
    public Animator _animator;


    // Start is called before the first frame update
    void Start()
    {
        _animator = GetComponent<Animator>();               
    }
    public void SwitchToPlayer(int playerIndex)
    {
        // Every switch clears Gaming, and only StartGaming sets it again.
        _animator.SetBool("Gaming", false);    
        _animator.SetInteger("Player",playerIndex);
    }

    public void StartGaming()
    {
        _animator.SetBool("Gaming",true);
    }

    




}
