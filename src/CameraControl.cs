/*
 * Keeps a camera following a target GameObject from a fixed orbit rotation and distance. Init
 * stores the target and picks a preset by active scene name. InitCamera copies the preset's
 * distance, angles, height and damping into the fields that FixedUpdate reads on every physics
 * step. Until Init sets a target, FixedUpdate moves nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement; 
public class CameraControl : MonoBehaviour
{
    private Vector3 m_CameraBeginPos;
    private Vector3 m_PlayerBeginPos;
    public CameraData beginCameraData = new CameraData(19.42f, 0, 49.1f, 5.5f, 100);
    public CameraData WidthCameraData = new CameraData(30, 0, 55, 5.5f, 100);
    public CameraData bigCameraData = new CameraData(45, 0, 55, 5.5f, 100);
    public float distance = 4.98f;
    public float mX = 180;
    public float mY = 15;
    public float mHeight = 0.36f;
    public float OffsetX = 0;
    public float OffsetZ = -5.5f;
    public bool isNeedDamping = true;
    public float damping = 1;
    GameObject target;

    //初始化摄像机;
    public void Init(GameObject target, int width = 0)
    {
        Debug.Log(width);
        this.target = target;
        // Saved so Reset can restore this local position; Reset leaves rotation and the current
        // preset as they are.
        m_CameraBeginPos = transform.localPosition;
        if (SceneManager.GetActiveScene().name == "StartUp")
        {
            BeginCamera();

        }
        else
        {
            BigCamera();
        }

    }
    public void Reset()
    {
        transform.localPosition = m_CameraBeginPos;
    }
    public void BeginCamera()
    {
        isNeedDamping = true;
        InitCamera(beginCameraData);
    }

    public void WidthCamera()
    {
        isNeedDamping = true;
        InitCamera(WidthCameraData);
    }

    public void BigCamera()
    {
        isNeedDamping = true;
        InitCamera(bigCameraData);
    }
    //初始化摄像机数据;
    public void InitCamera(CameraData cameraData)
    {
        this.distance = cameraData.distance;
        this.mX = cameraData.mX;
        this.mY = cameraData.mY;
        this.mHeight = cameraData.mHeight;
        // OffsetX, OffsetZ and isNeedDamping are not part of a preset and keep their values.
        this.damping = cameraData.damping;
    }
    private void FixedUpdate()
    {
        if (target != null)
        {
            Quaternion rotation = Quaternion.Euler(mY, mX, 0);
            // With mX=180, mY=15 and distance=4.98, the orbit term is about (0, 1.29, 4.81) from
            // the target, and the offset shifts it to about (0, 1.65, -0.69).
            Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.transform.position + new Vector3(OffsetX, mHeight, OffsetZ);
            if (isNeedDamping)
            {
                // Inside FixedUpdate, deltaTime is the fixed step, so with a 0.02 step and
                // damping=1 each step closes 2% of the gap; Lerp clamps t at 1, so damping at or
                // above 1/step snaps.
                transform.rotation = Quaternion.Lerp(transform.rotation, rotation, Time.deltaTime * damping);
                transform.position = Vector3.Lerp(transform.position, position, Time.deltaTime * damping);
            }
            else
            {
                transform.rotation = rotation;
                transform.position = position;
            }
        }
    }

    private float ClampAngle(float angle, float min, float max)
    {
        // Wraps only once, so -400 becomes -40 before the clamp.
        if (angle < -360)
        {
            angle += 360;
        }
        if (angle > 360)
        {
            angle -= 360;
        }
        return Mathf.Clamp(angle, min, max);
    }
}
