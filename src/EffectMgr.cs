/*
 * Spawns particle effect prefabs by resource name through Gutil, placing them under a given parent
 * or as siblings beside it. When m_SoundOpen is false it mutes the effect's AudioSource. It can
 * tint the effect's particle systems and switch them to looping. A non-looping effect is scheduled
 * for destruction after the longest constant start lifetime among its particle systems.
 * ShowEffectOut pools the "EnemyHitEffect" name in m_ListEffectCatch instead of destroying it. All
 * access goes through the lazily created Instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectMgr
{
    /// <summary>
    /// Created on the first read of Instance and reused afterwards; EffectMgr is a plain class, not
    /// a component, so it needs no scene object.
    /// </summary>
    private static EffectMgr instance;

    /// <summary>
    /// 单例
    /// </summary>
    public static EffectMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new EffectMgr();
            }
            return instance;
        }
    }

    /// <summary>
    /// Each MainModule is a struct that writes straight through to its particle system, so setting
    /// startColor on the local copy recolours every particle system in the effect and its children.
    /// </summary>
    public void ChangeEffectColor(Color color, GameObject effect)
    {
        ParticleSystem[] items = effect.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < items.Length; i++)
        {
            ParticleSystem.MainModule mainModule = items[i].main;
            mainModule.startColor = color;
        }
    }

    /// <summary>
    /// 动态添加特效
    /// </summary>
    /// <param name="effectName"></param>
    /// <param name="parent"></param>
    /// <param name="offset"></param>
    public GameObject ShowEffect(string effectName, GameObject parent, Vector3 offset, Color color,bool isLoop=false)
    {
        // The effect becomes a child of parent, so offset is read in parent's local space.
        GameObject effect =Gutil.InstanceGameObject(effectName, parent.gameObject);
        effect.transform.localPosition = offset;
        // Muting only touches an AudioSource on the effect's root object; sources on children keep
        // their volume.
        if (!Singleton.Instance.m_GameDataMgr.m_SoundOpen && effect.GetComponent<AudioSource>() != null)
        {
            effect.GetComponent<AudioSource>().volume = 0;
        }
        ParticleSystem[] particleSystems = effect.GetComponentsInChildren<ParticleSystem>();
        // The destroy delay is the largest constant start lifetime, e.g. lifetimes 0.4, 1.5 and
        // 0.9 give 1.5 seconds; with no particle systems it stays 0.
        float time = 0;
        for (int i = 0; i < particleSystems.Length; i++)
        {
            if (particleSystems[i].main.startLifetime.constant > time)
            {
                time = particleSystems[i].main.startLifetime.constant;
            }
            ParticleSystem.MainModule mainModule = particleSystems[i].main;
            // Loop is only ever switched on here, so a prefab that already loops keeps looping
            // when isLoop is false.
            if (isLoop)
            {
                mainModule.loop = isLoop;
            }
            mainModule.startColor = color;
        }
        // A looping effect is never scheduled for destruction; the caller owns the returned object
        // and must remove it.
        if (!isLoop)
        {
            GameObject.Destroy(effect, time);
        }
        return effect;
    }

    /// <summary>
    /// 动态添加特效
    /// </summary>
    /// <param name="effectName"></param>
    /// <param name="parent"></param>
    /// <param name="offset"></param>
    public GameObject ShowEffectOut(string effectName, GameObject parent, Vector3 offset, Color color, bool isLoop = false)
    {
        GameObject effect = null;

        if (effectName == "EnemyHitEffect")
        {
            // Takes the front pooled instance. The pool only grows through the timer callback
            // below; instances destroyed with their parent meanwhile are dropped first.
            m_ListEffectCatch.RemoveAll(item => item == null);
            if (m_ListEffectCatch.Count > 0)
            {
                effect = m_ListEffectCatch[0];
                m_ListEffectCatch.RemoveAt(0);
                // Reused and new instances alike go under parent's own parent, making the effect a
                // sibling of parent.
                effect.transform.SetParent(parent.transform.parent);
                effect.SetActive(true);
            }
            else
            {
                effect = Gutil.InstanceGameObject(effectName, parent.transform.parent.gameObject);
            }
        }
        else
        {
            effect = Gutil.InstanceGameObject(effectName, parent.transform.parent.gameObject);
        }

        // Because the effect is a sibling, parent's local position plus offset places it at
        // parent's spot in the shared parent space.
        effect.transform.localPosition = parent.transform.localPosition + offset;
        if (!Singleton.Instance.m_GameDataMgr.m_SoundOpen && effect.GetComponent<AudioSource>() != null)
        {
            effect.GetComponent<AudioSource>().volume = 0;
        }
        ParticleSystem[] particleSystems = effect.GetComponentsInChildren<ParticleSystem>();
        float time = 0;
        for (int i = 0; i < particleSystems.Length; i++)
        {
            if (particleSystems[i].main.startLifetime.constant > time)
            {
                time = particleSystems[i].main.startLifetime.constant;
            }
            ParticleSystem.MainModule mainModule = particleSystems[i].main;
            if (isLoop)
            {
                mainModule.loop = isLoop;
            }
            mainModule.startColor = color;
        }

        if (!isLoop)
        {
            if (effectName == "EnemyHitEffect")
            {
                // Instead of being destroyed, a pooled hit effect is hidden and parked at x =
                // 10000 after the same lifetime delay, then waits at the end of the pool list.
                Singleton.Instance.m_TimeUtil.AddTimer(new TimerData(time, () =>
                    {
                        m_ListEffectCatch.Add(effect);
                        effect.gameObject.SetActive(false);
                        effect.transform.localPosition = new Vector3(10000, 0, 0);
                    }));
            }
            else
            {
                GameObject.Destroy(effect, time);
            }
        }
        return effect;
    }

    /// <summary>
    /// 动态添加特效
    /// </summary>
    /// <param name="effectName"></param>
    /// <param name="parent"></param>
    /// <param name="offset"></param>
    public GameObject ShowEffect(string effectName, GameObject parent, Vector3 offset, bool isLoop = false)
    {
        // Same sibling placement as ShowEffectOut but without pooling or tinting, so the prefab's
        // own colours stay.
        GameObject effect = Gutil.InstanceGameObject(effectName, parent.transform.parent.gameObject);
        effect.transform.localPosition = parent.transform.localPosition + offset;
        if (!Singleton.Instance.m_GameDataMgr.m_SoundOpen && effect.GetComponent<AudioSource>() != null)
        {
            effect.GetComponent<AudioSource>().volume = 0;
        }
        ParticleSystem[] particleSystems = effect.GetComponentsInChildren<ParticleSystem>();
        float time = 0;
        for (int i = 0; i < particleSystems.Length; i++)
        {
            if (particleSystems[i].main.startLifetime.constant > time)
            {
                time = particleSystems[i].main.startLifetime.constant;
            }

            if (isLoop)
            {
                // Here loop is set on the ParticleSystem itself rather than through its main
                // module.
                particleSystems[i].loop = isLoop;
            }
        }
        if (!isLoop)
        {
            GameObject.Destroy(effect, time);
        }
        return effect;
    }

    /// <summary>
    /// 动态添加特效
    /// </summary>
    /// <param name="effectName"></param>
    /// <param name="parent"></param>
    /// <param name="offset"></param>
    public GameObject ShowEffectLocal(string effectName, GameObject parent, Vector3 offset, bool isLoop = false)
    {
        // Like the coloured ShowEffect but without the tint: the effect is a child of parent at
        // local offset.
        GameObject effect = Gutil.InstanceGameObject(effectName, parent.gameObject);
        effect.transform.localPosition = offset;
        if (!Singleton.Instance.m_GameDataMgr.m_SoundOpen && effect.GetComponent<AudioSource>() != null)
        {
            effect.GetComponent<AudioSource>().volume = 0;
        }
        ParticleSystem[] particleSystems = effect.GetComponentsInChildren<ParticleSystem>();
        float time = 0;
        for (int i = 0; i < particleSystems.Length; i++)
        {
            if (particleSystems[i].main.startLifetime.constant > time)
            {
                time = particleSystems[i].main.startLifetime.constant;
            }

            if (isLoop)
            {
                particleSystems[i].loop = isLoop;
            }
        }
        if (!isLoop)
        {
            GameObject.Destroy(effect, time);
        }
        return effect;
    }

    /// <summary>
    /// 动态添加特效
    /// </summary>
    /// <param name="effectName"></param>
    /// <param name="parent"></param>
    /// <param name="pos"></param>
    public void ShowEffectAtPos(string effectName, GameObject parent, Vector3 pos, bool isLoop = false)
    {
        // The effect is placed at a world position while parented under parent, is scheduled for
        // destruction whatever isLoop is, and is not returned, so callers cannot reach it.
        GameObject effect = Gutil.InstanceGameObject(effectName, parent);
        effect.transform.position = pos;
        if (!Singleton.Instance.m_GameDataMgr.m_SoundOpen && effect.GetComponent<AudioSource>() != null)
        {
            effect.GetComponent<AudioSource>().volume = 0;
        }
        ParticleSystem[] particleSystems = effect.GetComponentsInChildren<ParticleSystem>();
        float time = 0;
        for (int i = 0; i < particleSystems.Length; i++)
        {
            if (particleSystems[i].main.startLifetime.constant > time)
            {
                time = particleSystems[i].main.startLifetime.constant;
            }

            if (isLoop)
            {
                particleSystems[i].loop = isLoop;
            }
        }
        GameObject.Destroy(effect, time);
    }

    private List<GameObject> listEffect = new List<GameObject>();
    /// <summary>
    /// Parked "EnemyHitEffect" instances; ShowEffectOut takes from the front and its timer callback
    /// appends at the end.
    /// </summary>
    private List<GameObject> m_ListEffectCatch = new List<GameObject>();
}
