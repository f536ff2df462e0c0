/*
 * Renders a child camera into an offscreen 2048x2048 ARGB32 texture created in Awake. It hands
 * that texture, the camera's object and the Pos child to callers.
 */
using UnityEngine;

public class EffectComplate : MonoBehaviour
{
    private Camera m_Camera;

    private RenderTexture m_Render;
    private GameObject m_Pos;
    void Awake()
    {
        m_Camera = Gutil.FindChildInParent("Camera",this.transform).GetComponent<Camera>();
        m_Pos = Gutil.FindChildInParent("Pos",this.transform);
        m_Render = new RenderTexture(2048, 2048, 1, RenderTextureFormat.ARGB32);
        m_Camera.targetTexture = m_Render;
    }

    private void OnDestroy() {
        // The camera stops targeting the texture before the texture is destroyed.
        m_Camera.targetTexture = null;
        Destroy(m_Render);
        m_Render = null;
    }

    public GameObject GetPos() {
        return m_Pos;
    }

    public RenderTexture GetRenderTex() {
        return m_Render;
    }

    public GameObject GetCamera() {
        return m_Camera.gameObject;
    }
}
