/*
 * Destroys its object once the first animation layer is 80% through, first reporting any attached
 * Boom to MissionManager.
 */
using UnityEngine;

public class AutoDestory : MonoBehaviour
{
    /// <summary>
    /// Fetched in Awake so Update can poll it every frame.
    /// </summary>
    Animator animator;
    Boom _boom;
    // Use this for initialization
    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.8f)
        {
            _boom = transform.GetComponent<Boom>();
            if (_boom != null)
            {
                MissionManager.Instance.Record(_boom, 0, false);
            }
            Destroy(gameObject);
        }

    }

}
