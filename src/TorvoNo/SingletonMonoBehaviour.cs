using UnityEngine;

namespace TorvoNo
{
    /// <summary>
    /// A component that lives on a GameObject of its own, made on first use and made again when
    /// that object was destroyed.
    /// </summary>
    public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    _instance = go.AddComponent<T>();
                }
                return _instance;
            }
        }

        /// <summary>
        /// The object the instance lives on.
        /// </summary>
        public static GameObject CorrespondingGameObject
        {
            get
            {
                return Instance.gameObject;
            }
        }
    }
}
