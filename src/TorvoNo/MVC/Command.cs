/*
 * Base class for command objects created with a Contex. Contex.BindCommand calls Start, which runs
 * OnStart and then InitModel, so subclasses register listeners and bind models there. Every other
 * method forwards to the context: models, the command channel, the mediator channel and the
 * optional message queue. With no context they do nothing, some logging an error.
 */
using UnityEngine;

namespace TorvoNo.MVC
{
    public class Command
    {
        private Contex _contex;

        public Command(Contex contex)
        {
            _contex = contex;
        }

        /// <summary>
        /// 启动命令
        /// </summary>
        public void Start()
        {
            // OnStart runs before InitModel, so model setup can rely on anything OnStart set up.
            OnStart();
            InitModel();
        }

        /// <summary> 
        /// 用户自定义启动函数
        /// </summary>
        public virtual void OnStart(){}

        /// <summary>
        /// 初始化模型
        /// </summary>
        public virtual void InitModel(){}

        /// <summary>
        /// 绑定模型
        /// </summary>
        /// <param name="key">模型键值</param>
        /// <param name="model">模型</param>
        public void BindModel(object key, Model model)
        {
            if (null == _contex)
            {
                Debug.LogError("contex is null");
                return;
            }
            _contex.BindModel(key, model);
        }

        /// <summary>
        /// 获取模型
        /// </summary>
        /// <typeparam name="T">模型类型</typeparam>
        /// <param name="key">模型键值</param>
        /// <returns>返回模型实例</returns>
        public T GetModel<T>(object key) where T : Model
        {
            if (null == _contex)
            {
                // With no context the lookup yields null, the same result as an unknown key or a
                // model of another type.
                return null;
            }
            return _contex.GetModel<T>(key);
        }

        /// <summary>
        /// 添加订阅者
        /// </summary>
        /// <param name="obj">消息类型</param>
        /// <param name="doFunc">动作</param> 
        public void AddListener(object obj, Action.Do doFunc)
        {
            if (null == _contex)
            {
                Debug.LogError("contex is null");
                return;
            }
            // Commands listen on the command channel; DispatchCommand from any Command, Mediator
            // or View reaches them, while DispatchMediator does not.
            _contex.CommandDispatcher.AddListener(obj, doFunc);
        }

        /// <summary>
        /// 调用Mediator
        /// </summary>
        /// <param name="obj">消息类型</param>
        public void DispatchMediator(object obj)
        {
            if (null == _contex)
            {
                Debug.LogError("contex is null");
                return;
            }
            _contex.MediatorDispatcher.Dispatch(obj);
        }

        public void DispatchMediator(object obj, params object[] param)
        {
            if (null == _contex)
            {
                return;
            }
            _contex.MediatorDispatcher.Dispatch(obj, param);
        }


        public void DispatchCommand(object obj)
        {
            if (null == _contex)
            {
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

        public void OnMessage(object obj, Action.Do doFunc)
        {
            if (null == _contex)
            {
                return;
            }
            // Only takes effect once the context has started its message queue; otherwise the
            // registration is dropped without a log.
            _contex.OnMessage(obj, doFunc);
        }

        public void PostMessage(object obj, params object[] param)
        {
            if (null == _contex)
            {
                return;
            }
            // The message is queued and delivered on a later frame, one message per frame, with at
            // most four of the params kept.
            _contex.PostMessage(obj, param);
        }
    }
}
