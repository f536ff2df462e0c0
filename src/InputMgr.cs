/*
 * While the game is in Gaming, turns a single-finger swipe into one direction event. The touch
 * start is stored, and the first move more than 20 pixels away fires Up, Down, Left or Right
 * through EventMgr.
 */
using UnityEngine;

public class InputMgr : MonoBehaviour
{
    private bool activeInput;
    private Vector3 mousePos;
    public void Init()
    {

    }
    private void Update()
    {
        if (Singleton.Instance.m_GameMgr.m_GameState != GameState.Gaming) return;
        // Only exactly one touch counts; multi-touch is ignored.
        if (Input.touchCount > 0 && Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                activeInput = true;
                mousePos = Input.GetTouch(0).position;
            }

            if (Input.GetTouch(0).phase == TouchPhase.Moved && activeInput)
            {
                Vector3 dir = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0) - mousePos;
                // Example: a drag of (30, -10) is 108 degrees from up, so neither up nor down, and
                // 18 degrees from right, so Right fires.
                if (dir.magnitude > 20)
                {
                    float angle1 = Vector3.Dot(Vector3.up, dir.normalized);
                    float a = Mathf.Acos(angle1) * Mathf.Rad2Deg;

                    float angle2 = Vector3.Dot(Vector3.right, dir.normalized);
                    float a2 = Mathf.Acos(angle2) * Mathf.Rad2Deg;

                    if (a <= 45)
                    {
                        Singleton.Instance.m_EventMgr.DisEvent(EventName.Up, null);
                    }
                    else if (a >= 135)
                    {
                        Singleton.Instance.m_EventMgr.DisEvent(EventName.Down, null);
                    }
                    else if (a2 < 45)
                    {
                        Singleton.Instance.m_EventMgr.DisEvent(EventName.Right, null);
                    }
                    else if (a2 >= 135)
                    {
                        Singleton.Instance.m_EventMgr.DisEvent(EventName.Left, null);
                    }
                    // Clearing activeInput ignores the rest of this touch until a new one begins.
                    activeInput = false;
                }
            }
        }
    }
}
