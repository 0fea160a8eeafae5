/*
 * Queued message bus component. PostMessage appends a record of the key and up to four params.
 * Once StartHandleMessage runs, the HandleMsg coroutine delivers the oldest message to its Event
 * listeners, at most one per frame, until stopped or destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace  TorvoNo.MVC
{
    public class MSG : MonoBehaviour
    {
        private Coroutine _coroutine;
        private Event _event = new Event();
        private SafeList<MSGDATA> _msgList = new SafeList<MSGDATA>();

        public void OnMessage(object obj, Action.Do doFunc)
        {
            _event.AddListener(obj, doFunc);
        }

        public void PostMessage(object obj, object[] param)
        {
            MSGDATA data = new MSGDATA();
            data.msg = obj;
            // param must not be null. Entries past the fourth are dropped.
            int length = param.Length;
            if (length > 0)
            {
                data.param1 = param[0];
            }
            if (length > 1)
            {
                data.param2 = param[1];
            }
            if (length > 2)
            {
                data.param3 = param[2];
            }
            if (length > 3)
            {
                data.param4 = param[3];
            }

            _msgList.Add(data);
        }

        public void StartHandleMessage()
        {
            _coroutine = StartCoroutine(HandleMsg());
        }

        public void StopHandleMessage()
        {
            if (_coroutine != null)
            {
                StopCoroutine(_coroutine);
                _coroutine = null;
            }
        }

        private void OnDestroy()
        {
            if (_coroutine != null)
            {
                StopHandleMessage();
            }
        }

        private IEnumerator HandleMsg()
        {
            while (true)
            {
                if (_msgList.Count > 0)
                {
                    MSGDATA data = _msgList[0];
                    // Listeners always receive a four-element array, whatever number of params was
                    // posted.
                    Dispatch(data.msg, new object[] {data.param1, data.param2, data.param3, data.param4});
                    // Removal comes after dispatch, so the message stays at index 0 while
                    // listeners run; any message they post lands behind it.
                    _msgList.RemoveAt(0);
                }
                // Waits one frame, so five queued messages take five frames to drain.
                yield return 0;
            }
           
        }

        private void Dispatch(object obj)
        {
            _event.TriggerEvent(obj, null);
        }

        private void Dispatch(object obj, object[] param)
        {
            _event.TriggerEvent(obj, param);
        }
    }
}
