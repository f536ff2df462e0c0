/*
 * Twenty seconds after Start, or after each ShowSkipInvoke call, reveals the skip-level button if
 * a skip-level ad is available at that moment.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayUI : MonoBehaviour
{

    private Button btn_SkipLevel;

    void Start()
    {
        btn_SkipLevel = Gutil.FindChildInParent("btn_SkipLevel", transform).GetComponent<Button>();
        ShowSkipInvoke();
    }
    private void ShowSkip() {
        if (Singleton.Instance.m_GSdk.AdAvailable(Adsit.SkipLevel)) {
            btn_SkipLevel.gameObject.SetActive(true);
        }
    }

    public void ShowSkipInvoke() {
        // Invoke finds ShowSkip by its name string.
        this.Invoke("ShowSkip",20f);
    }

}
