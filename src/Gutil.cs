/*
 * Static helpers shared across the game: instantiating prefabs under a parent with a reset local
 * transform, searching and clearing children, wiring button triggers, loading Resources assets,
 * formatting numbers and ranks, converting hex to colors, and mapping world positions onto the UI
 * canvas. CreateCamerRender builds on the path-based InstanceGameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;

public class Gutil : MonoBehaviour
{
    /// <summary>
    /// Loads the prefab from a Resources-relative path and parents it, then resets local position
    /// and scale so the copy sits at the parent's origin at unit size.
    /// </summary>
    public static GameObject InstanceGameObject(string path, GameObject parent)
    {
        GameObject instance = Instantiate(Resources.Load(path) as GameObject, parent.transform);
        instance.transform.localPosition = Vector3.zero;
        instance.transform.localScale = Vector3.one;
        return instance;
    }

    /// <summary>
    /// 实例化物体
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static GameObject InstanceGameObject(GameObject obj, GameObject parent)
    {
        // Same transform reset as the path overload, for an already-loaded object.
        GameObject instance = Instantiate(obj, parent.transform);
        instance.transform.localPosition = Vector3.zero;
        instance.transform.localScale = Vector3.one;
        return instance;
    }

    /// <summary>
    /// 查找子物体
    /// </summary>
    /// <param name="name"></param>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static GameObject FindChildInParent(string name, Transform parent)
    {
        // Depth-first search: each child's name is tested before its subtree, so the first
        // pre-order match wins; the parent itself is never compared, and null means no match.
        for (int i = 0; i < parent.childCount; i++)
        {
            if (name == parent.GetChild(i).name)
            {
                return parent.GetChild(i).gameObject;
            }

            GameObject temp = FindChildInParent(name, parent.GetChild(i));

            if (temp != null)
            {
                return temp;
            }
        }

        return null;
    }

    /// <summary>
    /// 销毁所有子物体
    /// </summary>
    /// <param name="tran"></param>
    public static void ClearList(Transform tran)
    {
        // Destroy is deferred to the end of the frame, so children stay attached and childCount
        // stays constant while the loop indexes through them.
        for (int i = 0; i < tran.childCount; i++)
        {
            Destroy(tran.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// 设置按钮事件方法
    /// </summary>
    /// <param name="btn">Button 对象</param>
    /// <param name="triggerType">触发类型</param>
    /// <param name="action">执行的方法</param>
    public static void SetBtnEvent(Button btn, EventTriggerType triggerType, UnityEngine.Events.UnityAction<BaseEventData> action)
    {
        // A new EventTrigger component is added on every call, so two calls on one button leave
        // two components, each firing its own listener.
        EventTrigger trigger = btn.gameObject.AddComponent(typeof(EventTrigger)) as EventTrigger;
        EventTrigger.Entry enter = new EventTrigger.Entry();
        enter.eventID = triggerType;
        enter.callback = new EventTrigger.TriggerEvent();
        enter.callback.AddListener(action);
        trigger.triggers.Add(enter);
    }

    /// <summary>
    /// 根据名称获取 相应的Sprite 资源
    /// </summary>
    /// <param name="spriteName"></param>
    /// <returns></returns>
    public static Sprite GetUISprite(string spriteName)
    {
        // The name is resolved under Sprite/UI/ in a Resources folder; on a miss it logs a
        // rich-text message and returns null.
        Sprite tempSprite = Resources.Load("Sprite/UI/" + spriteName, typeof(Sprite)) as Sprite;
        if (tempSprite == null)
        {
            Debug.Log("<color=#00FFB5>Sprite</color>" + spriteName + " Not Found!!");
        }
        return tempSprite;
    }

    public static Sprite GetUISpriteByPath(string spriteName)
    {
        Sprite tempSprite = Resources.Load(spriteName, typeof(Sprite)) as Sprite;
        if (tempSprite == null)
        {
            Debug.Log("<color=#00FFB5>Sprite</color>" + spriteName + " Not Found!!");
        }
        return tempSprite;
    }

    public static string ConvertNum(float num)
    {

        string temp = string.Empty;
        // Values below 1000, negatives included, print as whole numbers; each higher band divides
        // by its threshold and keeps one decimal, e.g. 1234567 gives 1.2M; 10^18 and above yields
        // an empty string.
        if (num < 1000)
        {
            temp = num.ToString("f0");
        }
        else if (num >= 1000 && num < 1000000)
        {

            temp = (num / 1000f).ToString("f1") + "K";
        }
        else if (num >= 1000000 && num < 1000000000)
        {
            temp = (num / 1000000f).ToString("f1") + "M";
        }
        else if (num >= 1000000000 && num < 1000000000000)
        {
            temp = (num / 1000000000f).ToString("f1") + "B";
        }
        else if (num >= 1000000000000 && num < 1000000000000000)
        {
            temp = (num / 1000000000000f).ToString("f1") + "AA";
        }
        else if (num >= 1000000000000000 && num < 1000000000000000000)
        {
            temp = (num / 1000000000000000f).ToString("f1") + "BB";
        }

        return temp;
    }

    public static GameObject CreateCamerRender(GameObject parent, int offsetIndex = 0)
    {
        GameObject instance = InstanceGameObject("UI/CamerRenderTex", parent);
        // Each offsetIndex adds 2000 along x from 10000, e.g. index 2 gives 14000, keeping several
        // instances apart.
        instance.transform.localPosition = new Vector3(10000 + offsetIndex * 2000, 0, 0);
        return instance;
    }

    public static Vector2 ConvertWorldPosToUguiPos(Vector3 pos)
    {
        Canvas canvas = Singleton.Instance.m_UIMgr.GetCanvas();

        Vector2 sizeDelta = canvas.GetComponent<RectTransform>().sizeDelta;
        //屏幕坐标
        Vector2 screenPos = Camera.main.WorldToScreenPoint(pos);
        Vector2 tempScreenPos;

        // Moves the origin to the screen centre, then scales by canvas size over screen size; e.g.
        // x 1440 on a 1920-wide screen becomes 480, and with a 1280-wide canvas 320.
        tempScreenPos.x = screenPos.x - Screen.width / 2;
        tempScreenPos.y = screenPos.y - Screen.height / 2;
        //UGUI坐标
        Vector2 uguiPos;
        uguiPos.x = tempScreenPos.x / Screen.width * sizeDelta.x;
        uguiPos.y = tempScreenPos.y / Screen.height * sizeDelta.y;
        return uguiPos;
    }

    public static Color StringToColor(string colorStr)
    {
        // Null or empty input gives an all-zero Color; otherwise the text must be bare hex digits
        // or Int32.Parse throws.
        if (string.IsNullOrEmpty(colorStr))
        {
            return new Color();
        }

        int colorInt = Int32.Parse(colorStr, System.Globalization.NumberStyles.AllowHexSpecifier);

        return IntToColor(colorInt);
    }

    public static Color IntToColor(int colorInt)
    {
        float colorValue = 255;
        // Masks the low three bytes as blue, green and red and scales each to 0..1, ignoring the
        // top byte and fixing alpha at 1; e.g. FF8000 gives red 1, green about 0.5, blue 0.
        int blue = 255 & colorInt;
        int green = 0xff00 & colorInt;
        green = green >> 8;
        int red = 0xff0000 & colorInt;
        red = red >> 16;

        return new Color(red / colorValue, green / colorValue, blue / colorValue, 1);
    }


    public static string GetRankInfo(int Rank)
    {
        // Above 10000 shows >10000, 5000 to 9999 shows >5000, 1000 to 4999 shows >1000, and other
        // values return their digits.
        if (Rank > 10000)
        {
            return ">10000";
        }
        else if (Rank >= 5000 && Rank < 10000)
        {
            return ">5000";
        }
        else if (Rank >= 1000 && Rank < 5000)
        {
            return ">1000";
        }
        else
        {
            return Rank.ToString();
        }
    }

    public static void SetColorGrey(Image image)
    {
        Material mat = Resources.Load("Mat/btn_DefaultGray") as Material;
        image.material = mat;
    }
    public static bool IsInternet()
    {
        // Only NotReachable counts as offline; carrier data and local network both return true.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        return true;
    }

}
