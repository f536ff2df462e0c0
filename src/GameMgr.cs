/*
 * Per-frame game state machine: Ready becomes Gaming on the next Update, which counts a play and
 * sends PlayAction, Gaming drives the player every frame, and entering Result sends WinAction. The
 * camera controller is created lazily on first access.
 */
using UnityEngine;

public class GameMgr : MonoBehaviour
{
    private GameState gameState = GameState.Begin;
    /// <summary>
    /// The setter stores the state; entering Result sends WinAction once per cleared level.
    /// </summary>
    public GameState m_GameState
    {
        set
        {
            gameState = value;
            switch (gameState)
            {
                case GameState.Begin:
                    break;
                case GameState.Ready:
                    break;
                case GameState.Gaming:
                    break;
                case GameState.Result:
                    Singleton.Instance.m_GSdk.MyEvent(LogEventType.WinAction, Singleton.Instance.m_GameDataMgr.m_CurActionLevel.ToString());//过关
                    break;
            }
        }
        get
        {
            return gameState;
        }
    }

    public void Init()
    {

    }

    public void Update()
    {
        switch (gameState)
        {
            case GameState.Begin:

                break;
            case GameState.Ready:
                // Assigning through the property, not the field, so the setter's switch runs for
                // the new state.
                m_GameState = GameState.Gaming;
                Singleton.Instance.m_GameDataMgr.m_GameTimes++;
                Singleton.Instance.m_GSdk.MyEvent(LogEventType.PlayAction, Singleton.Instance.m_GameDataMgr.m_CurActionLevel.ToString());//开始游戏
                break;
            case GameState.Gaming:
               
                // Player has no Update of its own, so its movement and cutting run only from here
                // and stop outside Gaming.
                Singleton.Instance.m_SceneBuild.m_Player.OnUpdate();
                break;
            case GameState.Result:
                break;
            default:
                break;
        }
    }
    private Camera m_Camera;
    CameraControl cameraControl;
    public CameraControl m_CameraControl
    {
        get
        {
            if (cameraControl == null)
            {
                // GameObject.Find returns null when no object named "Main Camera" is active, which
                // makes the GetComponent call throw.
                m_Camera = GameObject.Find("Main Camera").GetComponent<Camera>();
                cameraControl = m_Camera.gameObject.AddComponent<CameraControl>();
            }
            return cameraControl;
        }
    }
}
