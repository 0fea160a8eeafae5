using UnityEngine;

namespace TorvoNo.MVC
{
    /// <summary>
    /// Thin wrapper over Event so each of the Contex, Mediator and per-object channels keeps its
    /// own listener table.
    /// </summary>
    public class Dispatcher
    {
        private Event _event = new Event();

        /// <summary>
        /// 添加函数到事件列表中
        /// </summary>
        /// <param name="obj">事件类型</param>
        /// <param name="doFunc">动作函数</param>
        public void AddListener(object obj, Action.Do doFunc)
        {
            _event.AddListener(obj, doFunc);
        }

        /// <summary>
        /// 删除事件列表中的事件
        /// </summary>
        /// <param name="obj">事件类型</param>
        public void RemoveListener(object obj)
        {
            _event.RemoveListener(obj);
        }

        public void RemoveListener(object obj, Action.Do doFunc)
        {
            _event.RemoveListener(obj, doFunc);
        }

        /// <summary>
        /// 触发事件
        /// </summary>
        /// <param name="obj">事件类型</param>
        public void Dispatch(object obj)
        {
            // Listeners get a null array, so they must check param before indexing it.
            _event.TriggerEvent(obj, null);
        }

        /// <summary>
        /// 触发事件
        /// </summary>
        /// <param name="obj">事件类型</param>
        /// <param name="param">参数</param>
        public void Dispatch(object obj, object[] param)
        {
            // The array is passed through as is, so listeners share the caller's array.
            _event.TriggerEvent(obj, param);
        }
   
    }
}
