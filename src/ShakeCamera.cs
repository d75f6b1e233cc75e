using UnityEngine;

public class ShakeCamera : Singleton<ShakeCamera>
{
    private Vector3 mCurPos;
    private int shakeCount = 0;
    private float radius = 0.2f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        ShakeWithCount();
    }

    /// <summary>
    /// Lasts 10 to 19 frames, as the max is exclusive; the duration counts frames, not time.
    /// </summary>
    public void ShakeCameraWithCount()
    {
        // A shake that is still running keeps the rest position it saved.
        if (shakeCount == 0) mCurPos = Camera.main.transform.position;
        shakeCount = Random.Range(10, 20);        
    }

    void ShakeWithCount()
    {
        if (shakeCount > 0)
        {
            shakeCount--;
            float a = Random.Range(-radius, radius);
            if (shakeCount == 0)
            {
                Camera.main.transform.position = mCurPos;
            }
            else
            {
                // The same offset goes on all three axes, up to 0.2 each way; the final frame
                // restores the saved position.
                Camera.main.transform.position = mCurPos + Vector3.one * a;
            }
        }
        
    }
}
