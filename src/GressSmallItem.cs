/*
 * One grass piece: Cut hides it once and tells its owning GressItem, which Init must have set;
 * Init shows it again for reuse.
 */
using UnityEngine;

public class GressSmallItem : MonoBehaviour
{
    private GressItem m_GressItem;
    public bool isCut;
    void Awake()
    {
       
    }

    public void Init(GressItem gressItem)
    {
        m_GressItem = gressItem;
        gameObject.SetActive(true);
        isCut = false;
    }

    public void Cut(int index)
    {
        if (isCut)
        {
            return;
        }
        gameObject.SetActive(false);
        m_GressItem.MoveEnd();
        isCut = true;
    }

    public void Play()
    {
        Singleton.Instance.m_MusicMgr.PlayerSound(MusicMgr.Cut2,0.7f);
    }
}
