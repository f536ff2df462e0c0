/*
 * Shrinks the button toward m_Scale while it is held and eases it back to unit scale on release.
 * Awake hooks pointer-down and pointer-up through Gutil, the handlers flip the pressed flag and
 * zero the shared timer, and Update lerps each frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonScale : MonoBehaviour
{
    bool isPress = false;
    float timer = 0f;

    public Vector3 m_Scale = new Vector3(0.9f,0.9f,0.9f);

    private void Awake()
    {
        Button btn = GetComponent<Button>();

        Gutil.SetBtnEvent(btn, EventTriggerType.PointerDown, OnPress);
        Gutil.SetBtnEvent(btn, EventTriggerType.PointerUp, OnPressUp);
    }

    private void OnPress(BaseEventData data)
    {
        isPress = true;
        timer = 0f;
    }

    private void OnPressUp(BaseEventData data)
    {
        isPress = false;
        timer = 0f;
    }

    private void Update()
    {
        if (isPress)
        {
            if (timer < 1f)
            {
                // The timer gains five per second, so an ease ends after about 0.2 seconds;
                // lerping from the current scale lets a release mid-press start from wherever the
                // scale is.
                timer += Time.deltaTime * 5f;
                transform.localScale = Vector3.Lerp(transform.localScale, m_Scale, timer);
            }
        }
        else
        {
            if (timer < 1f)
            {
                timer += Time.deltaTime * 5f;
                transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, timer);
            }
        }
    }
}
