/*
 * Per-scene hub MonoBehaviour. It owns two dispatchers, one for mediators and one for commands, a
 * model table keyed by any object, the bound commands and an optional message queue component.
 * Unity's lifecycle drives the order: Awake runs InitApp, the app's init, InitScene and OnAwake;
 * Start optionally starts the queue, then runs OnStart and InitCommand; OnDestroy runs ExitScene
 * before the app's exit hook. Subclasses fill in the virtual hooks and call BindApp and
 * BindCommand from them.
 */
using UnityEngine;
using System.Collections.Generic;


namespace  TorvoNo.MVC
{
    public class Contex : MonoBehaviour
    {
        /// <summary>
        /// Used as a tag: Mediator.Awake finds the context with FindWithTag, so the GameObject
        /// carrying this component must have that tag.
        /// </summary>
        public const string ContexName = "TellaVel";

        private App _app;
        /// <summary>
        /// Stays null until StartMessageQueue runs; OnMessage and PostMessage ignore calls until
        /// then.
        /// </summary>
        private MSG msg;

        private Dispatcher _mediatorDispatcher = new Dispatcher();

        private Dispatcher _commandDispatcher = new Dispatcher();

        private List<Command> _commandList = new List<Command>();

        private SafeDictionary<object, Model> _modelDictionary = new SafeDictionary<object, Model>();
        
        public Dispatcher MediatorDispatcher
        {
            get
            {
                return _mediatorDispatcher;
            }
        }

        /// <summary>
        /// Command模块调用
        /// </summary>
        public Dispatcher CommandDispatcher
        {
            get
            {
                return _commandDispatcher;
            }
        }

        private void Awake()
        {
            // _app is only non-null if the InitApp override called BindApp.
            InitApp();
            if (null != _app)
            {
                _app.InitInstance();
            }
            InitScene();           
            OnAwake();
        }

        private void Start()
        {
            // The queue starts before InitCommand, so commands may call OnMessage from their Start
            // hooks.
            if (OnEnableMessageQueue())
            {
                StartMessageQueue();
            }
            
            OnStart();
            InitCommand();
        }

        private void Update()
        {
            OnUpdate();
        }

        private void OnDestroy()
        {
            ExitScene();
            if (null != _app)
            {
                _app.ExitInstance();
            }
        }

        /// <summary>
        /// 绑定命令
        /// </summary>
        /// <param name="command">命令</param>
        public void BindCommand(Command command)
        {
            // The command is started as soon as it is bound, so binding order decides which
            // commands' listeners and models exist first.
            command.Start();
            _commandList.Add(command);
        }

        /// <summary>
        /// 绑定模型
        /// </summary>
        /// <param name="key">模型键值</param>
        /// <param name="model">模型对象</param>
        public void BindModel(object key, Model model)
        {
            _modelDictionary.Add(key, model);
        }

        /// <summary>
        /// 获取模型
        /// </summary>
        /// <typeparam name="T">模型类型</typeparam>
        /// <param name="key">模型键值</param>
        /// <returns>模型对象</returns>
        public T GetModel<T>(object key) where T : Model
        {
            Model model;
            _modelDictionary.TryGetValue(key, out model);

            // Null when the key is missing or the stored model is not a T.
            return model == null ? null : model as T;
        }

        /// <summary>
        /// 绑定应用程序对象
        /// </summary>
        /// <param name="app">应用程序对象</param>
        public void BindApp(App app)
        {
            // The first bound app wins; later calls are ignored.
            if (null != _app)
            {
                return;
            }
            _app = app;
        }

        /// <summary>
        /// 初始化应用程序对象
        /// </summary>
        public virtual void InitApp(){}

        /// <summary>
        /// 用户自定义Awake
        /// </summary>
        public virtual void OnAwake(){}

        /// <summary>
        /// 用户自定义的Start
        /// </summary>
        public virtual void OnStart(){}

        /// <summary>
        /// 用户自定义的UPdate
        /// </summary>
        public virtual void OnUpdate(){}

        /// <summary>
        /// 用户自定义绑定命令的接口
        /// </summary>
        public virtual void InitCommand(){}

        public virtual void InitScene(){}

        public virtual void ExitScene(){}

        /// <summary>
        /// 用户自定义启用消息队列的接口
        /// </summary>
        /// <returns>返回true启动消息队列，否则不启动消息队列</returns>
        public virtual bool OnEnableMessageQueue()
        {
            return false;
        }

        /// <summary>
        /// 启动消息队列
        /// </summary>
        private void StartMessageQueue()
        {
            // The queue component lives on this same GameObject, so its coroutine runs with it.
            msg = gameObject.AddComponent<MSG>();
            if (null == msg)
            {
                Debug.LogError("add msg component error");
                return;
            }
            Debug.Log("StartMessageQueue");
            msg.StartHandleMessage();
        }

        public void OnMessage(object obj, Action.Do doFunc)
        {
            if (null == msg)
            {
                return;
            }
            msg.OnMessage(obj, doFunc);
        }

        public void PostMessage(object obj, object[] param)
        {
            if (null == msg)
            {
                return;
            }
            msg.PostMessage(obj, param);
        }
    }
}
