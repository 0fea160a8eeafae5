/*
 * MonoBehaviour base for view components. Awake calls InitMediator, the hook in which a subclass
 * can call BindMediator with a Mediator subtype, and then OnAwake. Dispatch calls go through the
 * bound mediator to the shared mediator or command channel, or to a per-object channel, either
 * this view's own or that of another GameObject's Mediator. With no mediator each call logs an
 * error and returns.
 */
using UnityEngine;

namespace  TorvoNo.MVC
{
    public class View : MonoBehaviour
    {
        private Mediator _mediator;

        private void Awake()
        {
            // InitMediator runs first, so the mediator exists by the time OnAwake runs.
            InitMediator();
            OnAwake();
        }

        private void Start()
        {
            OnStart();
        }

        private void Update()
        {
            OnUpdate();
        }

        private void FixedUpdate()
        {
            OnFixUpdate();
        }

        protected virtual void OnAwake(){}

        protected virtual void OnStart(){}

        protected virtual void OnUpdate(){}

        protected virtual void InitMediator(){}

        protected virtual void OnFixUpdate(){}

        public void BindMediator(System.Type componentType)
        {
            // A type that is not a Mediator leaves _mediator null, and every later dispatch from
            // this view only logs.
            _mediator = gameObject.AddComponent(componentType) as Mediator;
            if (_mediator != null)
            {
                // View is set before OnInit so that OnInit can already reach this view.
                _mediator.View = this;
                _mediator.OnInit();
            }
        }

        public void DispatchMediator(object obj)
        {
            if (null == _mediator)
            {
                Debug.LogError("mediator is null");
                return;
            }
            _mediator.DispatchMediator(obj);
        }

        public void DispatchMediator(object obj, params object[] param)
        {
            if (null == _mediator)
            {
                Debug.LogError("mediator is null");
                return;
            }
            _mediator.DispatchMediator(obj, param);
        }

        public void DispatchObject(object obj)
        {
            if (null == _mediator)
            {
                Debug.LogError("mediator is null");
                return;
            }
            // Goes to the per-object channel of this view's own mediator; it is silent if that
            // mediator has no object listeners.
            _mediator.DispatchObject(obj);
        }

        public void DispatchObject(object obj, params object[] param)
        {
            if (null == _mediator)
            {
                Debug.LogError("mediator is null");
                return;
            }
            _mediator.DispatchObject(obj, param);
        }

        public void DispatchObject(GameObject go, object obj)
        {
            if (null == go)
            {
                Debug.LogError("go is null");
                return;
            }
            // Finds a Mediator-derived component on the target and fires on its per-object
            // dispatcher, so only listeners that the target added with AddObjectListener hear it.
            Mediator mediator = go.GetComponent<Mediator>();
            if (null == mediator)
            {
                Debug.LogError("mediator is null");
                return;
            }
            mediator.DispatchObject(obj);
        }

        public void DispatchObject(GameObject go, object obj, params object[] param)
        {
            if (null == go)
            {
                Debug.LogError("go is null");
                return;
            }
            Mediator mediator = go.GetComponent<Mediator>();
            if (null == mediator)
            {
                Debug.LogError("mediator is null");
                return;
            }
            mediator.DispatchObject(obj, param);
        }

        public void DispatchCommand(object obj)
        {
            if (null == _mediator)
            {
                Debug.LogError("mediator is null");
                return;
            }
            _mediator.DispatchCommand(obj);
        }

        public void DispatchCommand(object obj, params object[] param)
        {
            if (null == _mediator)
            {
                Debug.LogError("mediator is null");
                return;
            }
            // Travels through the mediator to the context's command dispatcher, where Command
            // listeners receive it.
            _mediator.DispatchCommand(obj, param);
        }
    }
}
