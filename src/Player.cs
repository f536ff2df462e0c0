/*
 * Moves the player across the level grid in response to the four swipe events and cuts grass it
 * passes over. A direction accepted by SceneBuild's IsCanMove starts a slide from the current cell
 * to the last open cell before a wall. A swipe on the other axis made mid-slide is stored and
 * replayed when the slide ends. Each OnUpdate, called by GameMgr while Gaming, advances the slide.
 * It also casts rays along the path three child points travelled that frame to cut grass pieces,
 * and drives the cut effect and Shake.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
    private Vector3 beginPos = Vector3.zero;
    private Vector3 targetPos = Vector3.zero;
    private Vector3 playerPos = Vector3.zero;

    private Vector2Xy m_CurXy = new Vector2Xy();

    private GameObject m_Lawn2;
    private GameObject m_SkinPos;//皮肤位置
    private GameObject m_CarEffectPos;//车效果位置
    //是否移动
    public bool m_IsMove;
    

    float timer;

    LayerMask m_LayerMask;
   
    GameObject m_RayPos1;
    GameObject m_RayPos2;
    GameObject m_RayPos3;
    List<GameObject> m_RayList = new List<GameObject>();
    /// <summary>
    /// Positions of the three ray points at the start of the frame, one per entry of m_RayList.
    /// </summary>
    Vector3[] m_oriPos = { Vector3.zero, Vector3.zero, Vector3.zero };
    private float speed=1;
    public float totalSpeed = 3;

    public GameObject cutEffect;
    private float effectTimer;
    float effectContinueTime = 0.2f;
    private float shakeTimer;
    public InputType m_InputType;
    private InputType m_RememberInputType;
    private float waitTimer;
    /// <summary>
    /// Move treats InputType values above this as one axis and values below as the other.
    /// </summary>
    private const int directionSplit = 10;
    /// <summary>
    /// Same rotations the swipe callbacks pass to Move; used when replaying a stored direction.
    /// </summary>
    Dictionary<InputType, Vector3> dicRot = new Dictionary<InputType, Vector3>
        {
            {InputType.Up,new Vector3(0,0,0) },
            {InputType.Down,new Vector3(0,180,0) },
            {InputType.Right,new Vector3(0,90,0) },
            {InputType.Left,new Vector3(0,-90,0) },
        };
    private void Awake()
    {
        Singleton.Instance.m_EventMgr.AddEvent(EventName.Up, UpCallBack);
        Singleton.Instance.m_EventMgr.AddEvent(EventName.Down, DownCallBack);
        Singleton.Instance.m_EventMgr.AddEvent(EventName.Left, LeftCallBack);
        Singleton.Instance.m_EventMgr.AddEvent(EventName.Right, RightCallBack);

        m_SkinPos = Gutil.FindChildInParent("SkinPos", transform);
        m_CarEffectPos = Gutil.FindChildInParent("CarEffectPos", transform);
        UpdateSkin();


        m_RayPos1 = Gutil.FindChildInParent("RayPos1", transform);
        m_RayPos2 = Gutil.FindChildInParent("RayPos2", transform);
        m_RayPos3 = Gutil.FindChildInParent("RayPos3", transform);

        m_RayList.Add(m_RayPos1);
        m_RayList.Add(m_RayPos2);
        m_RayList.Add(m_RayPos3);
        m_LayerMask = 1 << 8;
        // Both effects loop, so EffectMgr never destroys them; the cut effect stays hidden until
        // grass is hit.
        EffectMgr.Instance.ShowEffectLocal(PathMgr.pathEffectCarStay, m_CarEffectPos, Vector3.zero,true);
        cutEffect = EffectMgr.Instance.ShowEffectLocal(PathMgr.pathEffectCutGrass, m_CarEffectPos, Vector3.zero, true);
        cutEffect.SetActive(false);
        cutEffect.transform.localPosition = new Vector3(0, 0, 0);
    }


    public void Init()
    {
    }
    private void UpdateSkin()
    {
        if (m_Lawn2 == null)
        {
            m_Lawn2 = Gutil.InstanceGameObject(PathMgr.pathLawnMower, m_SkinPos);
        }
    }
    private void OnDestroy()
    {
        // EventMgr keeps the delegates, so without removal a later dispatch would call back into
        // this destroyed Player.
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.Up, UpCallBack);
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.Down, DownCallBack);
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.Left, LeftCallBack);
        Singleton.Instance.m_EventMgr.RemoveEvent(EventName.Right, RightCallBack);
    }

    private void UpCallBack(int id, object param)
    {
        Move(InputType.Up, new Vector3(0, 0, 0));
    }
    private void DownCallBack(int id, object param)
    {
        Move(InputType.Down, new Vector3(0, 180, 0));
    }
    private void LeftCallBack(int id, object param)
    {
        Move(InputType.Left, new Vector3(0, -90, 0));
    }
    private void RightCallBack(int id, object param)
    {
        Move(InputType.Right, new Vector3(0, 90, 0));
    }

    private void Move(InputType inputType,Vector3 rot)
    {
        // Mid-slide, repeating the current direction is ignored and any other direction is stored.
        // A direction on the other axis returns here and runs when the slide ends; the opposite
        // direction on the same axis starts at once.
        if (m_IsMove && m_InputType != InputType.None)
        {
            if (m_InputType == inputType)
            {
                return;
            }

            m_RememberInputType = inputType;

            if ((int)m_InputType > directionSplit && (int)inputType < directionSplit)//竖直方向缓存处理
            {
                return;
            }
            if ((int)m_InputType < directionSplit && (int)inputType > directionSplit)//横着方向缓存处理
            {
                return;
            }
        }

        // The grid cell comes from the rounded current position, so a reversal mid-slide starts
        // from the nearest cell.
        m_CurXy = Singleton.Instance.m_SceneBuild.ConvertPosToXy(transform.localPosition);

        
        // IsCanMove checks only the adjacent cell; if it is a wall nothing changes.
        if (Singleton.Instance.m_SceneBuild.IsCanMove(m_CurXy, inputType))
        {
            m_InputType = inputType;
            beginPos = transform.localPosition;
            targetPos = Singleton.Instance.m_SceneBuild.MovePos(m_CurXy, inputType);//计算下一个目标位置
            m_Lawn2.transform.localEulerAngles = rot;//设置车的朝向
            m_CarEffectPos.transform.localEulerAngles = rot;
            // Example: a 6 unit slide with totalSpeed 3 gives speed 2; timer then grows by
            // deltaTime / 2 and the lerp uses timer * 2, so the player arrives after about 1
            // second.
            speed = Vector3.Distance(beginPos, targetPos) / totalSpeed;
            m_RememberInputType = InputType.None;

            m_IsMove = true;
            timer = 0;

        }
    }
    int cutIndex;
    bool isShake;
    public void OnUpdate()
    {

        if (m_IsMove)
        {
            for (int i = 0; i < m_RayList.Count; i++)
            {
                // Recorded before the position changes so this frame's rays cover exactly the
                // distance moved.
                m_oriPos[i] = m_RayList[i].transform.position;
            }


            //手动移动操作
            if (timer <= 0.9f)
            {
                timer += Time.deltaTime / speed;
                transform.localPosition = Vector3.Lerp(beginPos, targetPos, timer * 2);
                if (Vector3.Distance(transform.localPosition, targetPos) < 0.1f)
                {
                    timer = 1f;
                }
            }
            else
            {
                m_IsMove = false;
                timer = 0;

                if (m_RememberInputType != InputType.None)
                {
                    // The stored direction is replayed from the end cell with its rotation from
                    // dicRot.
                    Move(m_RememberInputType, dicRot[m_RememberInputType]);
                }
            }
            //碰撞逻辑
            for (int i = 0; i < m_RayList.Count; i++)
            {
                float distance = (m_RayList[i].transform.position - m_oriPos[i]).magnitude;
                Vector3 dir = (m_RayList[i].transform.position - m_oriPos[i]);

                RaycastHit[] ray = Physics.RaycastAll(m_oriPos[i], dir, distance, m_LayerMask);
                if (ray.Length > 0)
                {
                    for (int j = 0; j < ray.Length; j++)
                    {
                        if (ray[j].transform.CompareTag("gress"))
                        {
                            GressSmallItem item = ray[j].transform.GetComponent<GressSmallItem>();
                            if (!item.isCut)
                            {
                                cutIndex++;
                                // A cut sound plays on every ninth new cut.
                                if (cutIndex % 9 == 0)
                                {
                                    item.Play();
                                }
                            }
                            item.Cut(i);
                            // Each hit refreshes effectTimer, even on an already cut piece,
                            // keeping the cut effect on for 0.2 seconds after the last contact.
                            effectTimer = effectContinueTime;
                        }
                    }
                }
                else
                {
                }
            }

            if ( effectTimer > 0)
            {
                effectTimer -= Time.deltaTime;
                shakeTimer += Time.deltaTime;
                cutEffect.SetActive(true);
                isShake = true;
            }
            else
            {
                cutEffect.SetActive(false);
                isShake = false;
            }

            if (isShake)
            {
                // Shake fires at most about once per 0.03 seconds of contact; shakeTimer is not
                // reset when contact stops, so it carries over.
                if (shakeTimer > 0.03f)
                {
                    shakeTimer = 0;
                    if (Singleton.Instance.m_GameDataMgr.m_MobleOpen)
                    {
                        Singleton.Instance.m_GSdk.Shake(30, 1);
                    }
                }
            }
        }
        else
        {
            // When still, the cut effect is hidden and any remaining effect time is dropped.
            cutEffect.SetActive(false);
            effectTimer = 0;
        }

    }

    /// <summary>
    /// Clears slide state, direction and cut count so a rebuilt level starts still.
    /// </summary>
    public void Reset()
    {
        m_IsMove = false;
        timer = 0;
        cutIndex = 0;
        m_InputType = InputType.None;
        isShake = false;
        shakeTimer = 0;
    }
}
