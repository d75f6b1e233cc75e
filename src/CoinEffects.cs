using UnityEngine;
using UnityEngine.UI;

public class CoinEffects : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        GetComponent<Animator>().updateMode = AnimatorUpdateMode.UnscaledTime;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
