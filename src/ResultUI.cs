/*
 * Stops this object's Animation 0.2 seconds after the AniResult clip's length has elapsed from
 * Start.
 */
using UnityEngine;

public class ResultUI :MonoBehaviour
{
    Animation m_Ani;
    // Use this for initialization
	void Start ()
    {
        m_Ani = transform.GetComponent<Animation>();
        Invoke("AniEnd",m_Ani["AniResult"].length+0.2f);
	}

    void AniEnd()
    {
        m_Ani.Stop();
    }
}
