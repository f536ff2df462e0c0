/*
 * One grass tile built from child pieces. On a new tile, the parameterless Init attaches a
 * GressSmallItem to each child and records its starting pose. Init with a grid position re-arms
 * the tile each time SceneBuild places it. The tile hands itself back to SceneBuild when Cut is
 * called or when every piece has reported being cut.
 */
using System.Collections.Generic;
using UnityEngine;


public class GressItem : MonoBehaviour
{
    public Vector2Xy indexPos = new Vector2Xy();
    private bool isCut;
    public int x;
    public int y;

    private List<GressSmallItem> m_GressList = new List<GressSmallItem>();
    private List<Vector3> m_GressPos = new List<Vector3>();
    private List<Vector3> m_GressAngle = new List<Vector3>();
    /// <summary>
    /// Appends to the lists, so a second call would duplicate every child entry.
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).GetComponent<GressSmallItem>() == null)
            {
                transform.GetChild(i).gameObject.AddComponent<GressSmallItem>();
            }

            m_GressList.Add(transform.GetChild(i).GetComponent<GressSmallItem>());
            m_GressPos.Add(transform.GetChild(i).transform.localPosition);
            m_GressAngle.Add(transform.GetChild(i).transform.localEulerAngles);
        }
    }
    public void Init( Vector2Xy pos)
    {
        indexPos = pos;
        x = pos.x;
        y = pos.y;

        // Restores each piece's recorded local position and rotation, undoing any change from a
        // previous use of this pooled tile.
        for (int i = 0; i < m_GressList.Count; ++i)
        {
            m_GressList[i].transform.localPosition = m_GressPos[i];
            m_GressList[i].transform.localEulerAngles = m_GressAngle[i];
            m_GressList[i].Init(this);
        }

        isCut = false;
        destroyCount = 0;
    }

    public void Cut(int index)
    {
        if (isCut)
        {
            return;
        }
        ShowEnd();

        // Only index 0 vibrates, and only when m_MobleOpen is set.
        if (index == 0)
        {
            if (Singleton.Instance.m_GameDataMgr.m_MobleOpen)
            {
                Singleton.Instance.m_GSdk.Shake(30, 1);
            }
        }
        isCut = true;
    }

    public void Play()
    {
        Singleton.Instance.m_MusicMgr.PlayerSound(MusicMgr.Cut2,1);
    }
    void Update()
    {

    }

    private int destroyCount;
    public void MoveEnd()
    {
        destroyCount++;
        if (destroyCount >= m_GressList.Count)
        {
            ShowEnd();
        }
    }
    private void ShowEnd()
    {
        Singleton.Instance.m_SceneBuild.RemoveGressItem(this);
    }
}
