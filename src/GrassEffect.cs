/*
 * Spawns a grass model under this object in Init and, every frame, submits one instanced draw of
 * that model's shared mesh and material using instanceCount transform matrices.
 */
using System.Collections.Generic;
using UnityEngine;

public class GrassEffect : MonoBehaviour
{
    private GameObject m_grass;
    public void Init()
    {
        m_Listpos.Clear();
        m_grass=Gutil.InstanceGameObject("Action/Gress/gress_Model", gameObject);
        for (int i = 0; i < instanceCount; ++i)
        {
            
        }
    }

    private int instanceCount = 10;
    List<Vector3> m_Listpos = new List<Vector3>();
    void Update()
    {
        // Update reads the model spawned by Init, so Init must run before this component's first
        // Update.
        MeshRenderer meshRenderer = m_grass.GetComponent<MeshRenderer>();
        MeshFilter meshfilter = m_grass.GetComponent<MeshFilter>();
        Mesh instanceMesh = meshfilter.sharedMesh;
        Matrix4x4[] matrices = new Matrix4x4[instanceCount];
        //1、传入需要Instance的mesh,2、如果Mesh中有多个子Mesh，指定Mesh的id,3.第一步中mesh的Material4.需要被Instance的各个mesh的矩阵
        Graphics.DrawMeshInstanced(instanceMesh, 0, meshRenderer.sharedMaterial, matrices);
    }
}
