/*
 * Makes a TweenPosition play at random moments. Each call draws a wait between 0.5 and 1.0 s and
 * reschedules itself with Invoke after that wait.
 */
using UnityEngine;

public class HandBuru : MonoBehaviour
{
    private TweenPosition twpObj;
    public float fIntervalQ = 0.8f;

    // Use this for initialization
    void Awake()
    {
        twpObj = gameObject.GetComponent<TweenPosition>();
    }

    // Start is called before the first frame update
    void Start()
    {
        handBuruFunc();
    }

    public void handBuruFunc()
    {
        float fSec = UnityEngine.Random.Range( 0.5f, 1.0f );
        // The tween restarts only when the draw is above fIntervalQ; with 0.8 that is about 40% of
        // draws, and otherwise it stays disabled. A value of 1.0 or more means it never restarts.
        if( fIntervalQ < fSec )
        {
            twpObj.enabled = false;
            twpObj.ResetToBeginning();
            twpObj.enabled = true;
            Invoke( "handBuruFunc", fSec );
        }
        else
        {
            twpObj.enabled = false;
            Invoke( "handBuruFunc", fSec );
        }       
    }
}
