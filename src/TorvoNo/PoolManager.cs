/*
 * Keeps one GameObjectPool per prefab listed in Resdef.Prefab.Prefabs, keyed by its Name. Init
 * loads each prefab from Resources and builds its pool; GetInstance looks a pool up by enum or
 * name and hands out an instance. Destroy only deactivates, which is what lets the pool reuse the
 * object. All static members reach the table through Singleton<PoolManager>.Instance.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TorvoNo
{
    public class PoolManager
    {
        private readonly Dictionary<string, GameObjectPool> _poolDict = new Dictionary<string, GameObjectPool>();

        public static PoolManager Instance
        {
            get
            {
                return Singleton<PoolManager>.Instance;
            }
        }


        /// <summary>
        /// 加载预制资源
        /// </summary>
        private void LoadPrefabsResources()
        {
            foreach (Resdef.PrefabData prefabData in Resdef.Prefab.Prefabs)
            {
                GameObject resource = Resources.Load<GameObject>(prefabData.Path);
                if (null == resource)
                {
                    // A prefab that fails to load gets no pool, so later requests for it log "Can
                    // not find pool" and return null.
                    Debug.LogError("Can not load prefab resources:" + prefabData.Path);
                    continue;
                }

                GameObjectPool pool = new GameObjectPool();
                pool.Name = prefabData.Name;
                pool.Prefab = resource;
                pool.MaxAmout = prefabData.MaxAmout;
                // Dictionary.Add throws on a repeated name, so Init must run once and pool names
                // must be unique.
                _poolDict.Add(prefabData.Name, pool);
            }
        }

        public static void Init()
        {
            Instance.LoadPrefabsResources();
        }

        public static GameObject GetInstance(Resdef.Prefab.Type type, GameObjectPool.Restart restartFunc, object restartParam, GameObjectPool.IsNotActive isNotActiveFunc, object isNotActiveParam)
        {
            GameObjectPool pool;
            // The enum value indexes the table; for example Type.Sphere is 9, giving
            // Prefabs[9].Name "Sphere" and then that pool.
            string name = Resdef.Prefab.Prefabs[(int) type].Name;
            if (!Instance._poolDict.TryGetValue(name, out pool))
            {
                Debug.LogError("Can not find pool:" + name);
                return null;
            }

            return pool.GetInstance(restartFunc, restartParam, isNotActiveFunc, isNotActiveParam);
        }

        public static GameObject GetInstance(string name, GameObjectPool.Restart restartFunc, object restartParam, GameObjectPool.IsNotActive isNotActiveFunc, object isNotActiveParam)
        {
            GameObjectPool pool;
            if (!Instance._poolDict.TryGetValue(name, out pool))
            {
                Debug.LogError("Can not find pool:" + name);
                return null;
            }

            return pool.GetInstance(restartFunc, restartParam, isNotActiveFunc, isNotActiveParam);
        }

        public static GameObject GetInstance(Resdef.Prefab.Type type, GameObjectPool.Restart restartFunc, object restartParam)
        {
            return GetInstance(type, restartFunc, restartParam, null, null);
        }

        public static GameObject GetInstance(string name, GameObjectPool.Restart restartFunc, object restartParam)
        {
            return GetInstance(name, restartFunc, restartParam, null, null);
        }

        public static void Destroy(GameObject go)
        {
            if (null == go)
            {
                Debug.LogError("go is null, maybe your pool is too small");
                return;
            }
            // An inactive object fails activeInHierarchy, so its pool can return it from the next
            // GetInstance.
            go.SetActive(false);
        }

        /// <summary>
        /// 清空所有缓冲池
        /// </summary>
        public static void Clear()
        {
            foreach (GameObjectPool pool in Instance._poolDict.Values)
            {
                if (pool != null)
                {
                    // Pools stay registered but forget their instances; those objects remain in
                    // the scene, and new requests instantiate afresh.
                    pool.Clear();
                }
            }
        }
    }
}
