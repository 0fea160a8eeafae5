/*
 * Keeps instances of one prefab for reuse. GetInstance first scans the list for an instance that
 * is free, resets it through the restart callback and returns it. Only when none is free does it
 * instantiate a new one, first evicting the oldest entry if MaxAmout is reached. Callers release
 * an instance by deactivating it, as PoolManager.Destroy does.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TorvoNo
{
    public class GameObjectPool
    {
        /// <summary>
        /// Called on every handed-out instance to reset its state, with the caller's opaque param.
        /// </summary>
        public delegate void Restart(GameObject go, object param);

        /// <summary>
        /// Lets the caller mark an instance as free even while it is still active.
        /// </summary>
        public delegate bool IsNotActive(GameObject go, object param);

        /// <summary>
        /// Kept in creation order, so index 0 is always the oldest instance and the first one
        /// scanned.
        /// </summary>
        private List<GameObject> _gameObjectList = new List<GameObject>();

        public string Name { get; set; }

        public GameObject Prefab { get; set; }

        public int MaxAmout { get; set; }

        public GameObject GetInstance(Restart restartFunc, object restartParam, IsNotActive isNotActiveFunc, object isNotActiveParam)
        {
            if (null == Prefab)
            {
                Debug.LogError("Can not instantiate, prefab is null");
                return null;
            }
            foreach (GameObject instance in _gameObjectList)
            {
                bool isNotActive = false;
                if (isNotActiveFunc != null && isNotActiveFunc(instance, isNotActiveParam))
                {
                    isNotActive = true;
                }
                else if (!instance.activeInHierarchy)
                {
                    isNotActive = true;
                }

                if (isNotActive)
                {
                    // Toggling off and on around the restart fires Unity's OnDisable and OnEnable,
                    // and the reset happens while the object is inactive.
                    instance.SetActive(false);
                    if (restartFunc != null)
                    {
                        restartFunc(instance, restartParam);
                    }
                    instance.SetActive(true);
                    return instance;
                }
               
            }

            // Infinite means no limit. An evicted object may still be in use in the scene and is
            // destroyed anyway.
            if (MaxAmout != Resdef.Prefab.Infinite && _gameObjectList.Count >= MaxAmout)
            {
                Object.Destroy(_gameObjectList[0]);
                _gameObjectList.RemoveAt(0);
            }
            // A newly created instance is not toggled; the restart runs on it in the prefab's own
            // active state.
            GameObject go = Object.Instantiate(Prefab);
            if (null == go)
            {
                Debug.LogError("Can not instantiate prefab:" + Prefab);
                return null;
            }


            if (restartFunc != null)
            {
                restartFunc(go, restartParam);
            }
            _gameObjectList.Add(go);

            return go;
        }

        public GameObject GetInstance(Restart restartFunc, object restartParam)
        {
            return GetInstance(restartFunc, restartParam, null, null);
        }


        /// <summary>
        /// 清空缓冲池
        /// </summary>
        public void Clear()
        {
            _gameObjectList.Clear();
        }

        public void Init()
        {
            Clear();
        }
    }
}
