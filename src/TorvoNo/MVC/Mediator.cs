/*
 * MonoBehaviour that links a View to the scene's Contex. Awake looks the context up by tag.
 * Listener and dispatch calls then go to the context's mediator dispatcher, which every mediator
 * in the scene shares, or to its command dispatcher. A private dispatcher, made on the first
 * AddObjectListener, carries messages aimed at this one GameObject. Without a context the
 * shared-channel calls do nothing, some of them logging.
 */
using UnityEngine;

namespace TorvoNo.MVC
{
    public class Mediator : MonoBehaviour
    {
        /// <summary>
        /// Set by View.BindMediator before OnInit runs.
        /// </summary>
        private View _view;
        private Contex _contex;
        private Dispatcher _objectDispatcher;

        public View View
        {
            get
            {
                return _view;
            }
            set
            {
                _view = value;
            }
        }

        private void Awake()
        {
            // Returns one active object with that tag; if there is none, _contex stays null for
            // this mediator's lifetime, since the lookup happens only here.
            GameObject contex = GameObject.FindWithTag(Contex.ContexName);
            if (contex != null)
            {
                _contex = contex.GetComponent<Contex>();
            }
        }

        // Use this for initialization
        private void Start()
        {
            OnStart();
        }

        // Update is called once per frame
        private void Update()
        {
            OnUpdate();
        }

        /// <summary>
        /// Called by View.BindMediator right after AddComponent, and Unity has already run Awake by
        /// then on an active object, so the context lookup is done.
        /// </summary>
        public virtual void OnInit() { }

        protected virtual void OnStart() { }

        protected virtual void OnUpdate() { }

        public void AddListener(object obj, Action.Do doFunc)
        {
            if (null == _contex)
            {
                return;
            }
            // Listeners here hear DispatchMediator from any mediator, view or command in the
            // scene.
            _contex.MediatorDispatcher.AddListener(obj, doFunc);
        }

        public void AddObjectListener(object obj, Action.Do doFunc)
        {
            if (_objectDispatcher == null)
            {
                // Created lazily, so objects that never register a per-object listener carry none.
                _objectDispatcher = new Dispatcher();
            }
            _objectDispatcher.AddListener(obj, doFunc);
        }

        public void RemoveListener(object obj)
        {
            if (null == _contex)
            {
                return;
            }
            // Removes every listener on this key from the shared dispatcher, including ones other
            // mediators added.
            _contex.MediatorDispatcher.RemoveListener(obj);
        }

        public void RemoveObjectListener(object obj)
        {
            if (_objectDispatcher == null)
            {
                return;
            }
            _objectDispatcher.RemoveListener(obj);
        }

        public void RemoveListener(object obj, Action.Do doFunc)
        {
            if (null == _contex)
            {
                return;
            }
            _contex.MediatorDispatcher.RemoveListener(obj, doFunc);
        }

        public void RemoveObjectListener(object obj, Action.Do doFunc)
        {
            if (_objectDispatcher == null)
            {
                return;
            }
            _objectDispatcher.RemoveListener(obj, doFunc);
        }


        public void DispatchMediator(object obj)
        {
            if (null == _contex)
            {
                return;
            }
            _contex.MediatorDispatcher.Dispatch(obj);
        }

        public void DispatchObject(object obj)
        {
            if (_objectDispatcher == null)
            {
                // Silent when no per-object listener was ever added, unlike the overload with
                // params, which logs.
                return;
            }
            _objectDispatcher.Dispatch(obj);
        }


        public void DispatchMediator(object obj, params object[] param)
        {
            if (null == _contex)
            {
                Debug.LogError("contex is null");
                return;
            }
            _contex.MediatorDispatcher.Dispatch(obj, param);
        }

        public void DispatchObject(object obj, params object[] param)
        {
            if (_objectDispatcher == null)
            {
                Debug.LogError("_objectDispatcher is null");
                return;
            }
            _objectDispatcher.Dispatch(obj, param);
        }

        public void DispatchCommand(object obj)
        {
            if (null == _contex)
            {
                Debug.LogError("contex is null");
                return;
            }
            _contex.CommandDispatcher.Dispatch(obj);
        }

        public void DispatchCommand(object obj, params object[] param)
        {
            if (null == _contex)
            {
                return;
            }
            _contex.CommandDispatcher.Dispatch(obj, param);
        }

    }
}
