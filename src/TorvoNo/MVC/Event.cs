/*
 * Maps any key object to an ordered list of Action wrappers. AddListener creates a key's list on
 * first use. Removing by key drops all its listeners, and removing one delegate drops the whole
 * key once its list is empty, so TriggerEvent on an unused key just returns.
 */
using System.Collections.Generic;

namespace TorvoNo.MVC
{
    public class Event
    {
        private SafeDictionary<object, List<Action>> _eventDictionary = new SafeDictionary<object, List<Action>>();

        public void AddListener(object obj, Action.Do doFunc)
        {
            List<Action> actionList;
            if (!_eventDictionary.TryGetValue(obj, out actionList))
            {
                actionList = new List<Action>();
                _eventDictionary.Add(obj, actionList);
            }

            Action action = new Action(doFunc);
            // There is no duplicate check: adding the same delegate twice makes it run twice per
            // trigger.
            actionList.Add(action);
        }

        public void RemoveListener(object obj)
        {
            List<Action> actionList;
            if (!_eventDictionary.TryGetValue(obj, out actionList))
            {
                return;
            }

            actionList.Clear();
            _eventDictionary.Remove(obj);
        }

        public void RemoveListener(object obj, Action.Do doFunc)
        {
            List<Action> actionList;
            if (!_eventDictionary.TryGetValue(obj, out actionList))
            {
                return;
            }
            foreach (Action action in actionList)
            {
                // Delegate equality compares target and method, and only the first match is
                // removed.
                if (action.DoFunc == doFunc)
                {
                    actionList.Remove(action);
                    // Breaking at once is required; continuing the foreach after changing the list
                    // would throw.
                    break;
                }
            }

            if (actionList.Count <= 0)
            {
                _eventDictionary.Remove(obj);
            }
        }

        public void TriggerEvent(object obj, object[] param)
        {
            List<Action> actionList;
            if (!_eventDictionary.TryGetValue(obj, out actionList))
            {
                return;
            }

            // Listeners run in the order they were added; the loop runs over a copy, so a listener
            // that adds or removes on the same key changes only later dispatches.
            foreach (Action action in actionList.ToArray())
            {
                action.Execute(param);
            }
        }
    }
}
