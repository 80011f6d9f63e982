/*
 * Spawns one enemy at a time from a pool at this object's position. Start looks up the enemy
 * prefab by type in the asset manager, builds a pool for it and starts a delayed spawn. Update
 * watches the tracked enemy; when it dies, Update clears the reference and, if auto-respawn is on,
 * starts another delayed spawn. Each successful spawn raises the enemy-spawned event.
 */
using QUARILOR.AssetsManager;
using QUARILOR.Pooling;
using FPS;
using FPS.Events;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

public class EnemySpawner : MonoBehaviour
{
    [SerializeField] private float m_AutoRespawnRate = 1;

    /// <summary>
    /// Hides Component.transform; Awake fills it with this object's transform for Start and Spawn
    /// to use.
    /// </summary>
    private Transform transform = null;

    [SerializeField][Required][GUIColor(0,1f,0)]
    private EnemyTypeSO m_EnemyType = null;

    [SerializeField]
    private bool m_AutoRespawn = false;


    private Pool m_EnemyPool = null;
    private Enemy m_EnemyReference = null;



    // gizmos icon drawer
    [SerializeField] 
    private GizmosDrawIcon m_IconDrawer = null;




    private void Awake()
    {
        transform = gameObject.transform;
    }

    // Start is called before the first frame update
    void Start()
    {
        GameObject enemyObject = null;
        if (AssetsManager.Instance.Get("enemies", m_EnemyType.TypeStr, out enemyObject))
        {
            // The pool is named "<spawner name>_<prefab name>".
            m_EnemyPool = PoolManager.CreatePool(new PoolData(gameObject.name + "_" + enemyObject.name, enemyObject,2),transform);
            StartCoroutine(Spawn());
        }
        else
        {
            Debug.LogError(gameObject.name + ": Cannot find enemy prefab [" + m_EnemyType.TypeStr + "]");
        }
    }

    IEnumerator Spawn()
    {
        // m_AutoRespawnRate is a wait in seconds before each spawn, not a rate: 1 means a
        // one-second delay.
        yield return new WaitForSeconds(m_AutoRespawnRate);

        Enemy enemy = null;
        if ( m_EnemyPool.GetObject<Enemy>(transform.position,transform.rotation,out enemy) )
        {
            m_EnemyReference = enemy;
            
            EventManager.SpawnEvents.InvokeEnemySpawnedEvent();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The reference is cleared before the coroutine starts, so one dead enemy triggers only
        // one respawn.
        if (m_EnemyReference != null && !m_EnemyReference.FightLogic.IsAlive)
        {
            m_EnemyReference = null;
            if (m_AutoRespawn)
            {
                StartCoroutine(Spawn());
            }
                
        }
    }

    private void OnValidate()
    {
        if (m_IconDrawer != null && m_EnemyType != null)
        {
            m_IconDrawer.Set("enemies/giz_enemy_" + m_EnemyType.TypeStr);
        }
    }
}
