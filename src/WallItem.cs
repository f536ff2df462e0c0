/*
 * Builds a wall from two Resources prefabs and gives each child collider an EventItem that reports
 * the side hit. A car-tagged hit counts only while the player moves toward that side, and then
 * plays the wall animation, a hit effect and the car's hit-back animation.
 */
using UnityEngine;

public class WallItem : MonoBehaviour
{
    GameObject m_Event;

    Animator m_Ani;

    string pathEvent = "Game/Event/WallEvent";

    void Awake()
    {
        // Both prefabs are spawned before the Animator and colliders are gathered, so those
        // searches include the spawned children.
        m_Event = Gutil.InstanceGameObject(pathEvent, gameObject);

        Gutil.InstanceGameObject(PathMgr.pathWell, gameObject);
        m_Ani = gameObject.GetComponentInChildren<Animator>();

        Collider[] wallCols = GetComponentsInChildren<Collider>();

        for (int i = 0; i < wallCols.Length; i++)
        {
            wallCols[i].gameObject.AddComponent<EventItem>().Init(OnWallTriggerEnter);
        }

    }

    void OnWallTriggerEnter(string side, Collider other)
    {
        // Contacts while the player is stationary are ignored.
        if (!Singleton.Instance.m_SceneBuild.m_Player.m_IsMove)
        {
            return;
        }
        if (other.CompareTag("car"))
        {
            // Each side accepts only the input moving into it: left needs Right, right needs Left,
            // top needs Down, down needs Up; an unknown side still shows the effect.
            switch (side)
            {
                case "left":
                    if (Singleton.Instance.m_SceneBuild.m_Player.m_InputType != InputType.Right)
                    {
                        return;
                    }
                    m_Ani.Play("AniWall_right", 0, 0);
                    break;
                case "right":
                    if (Singleton.Instance.m_SceneBuild.m_Player.m_InputType != InputType.Left)
                    {
                        return;
                    }
                    m_Ani.Play("AniWall_left", 0, 0);
                    break;
                case "top":
                    if (Singleton.Instance.m_SceneBuild.m_Player.m_InputType != InputType.Down)
                    {
                        return;
                    }
                    m_Ani.Play("AniWall_under", 0, 0);
                    break;
                case "down":
                    if (Singleton.Instance.m_SceneBuild.m_Player.m_InputType != InputType.Up)
                    {
                        return;
                    }
                    m_Ani.Play("AniWall_top", 0, 0);
                    break;
                default:
                    break;
            }


            EffectMgr.Instance.ShowEffect(PathMgr.pathEffectHit, gameObject, Vector3.zero, false);
            other.GetComponentInChildren<Animation>().Play("aniHitBack");
        }

    }
}
