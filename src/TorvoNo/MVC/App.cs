/*
 * Base for an application object bound to a Contex: InitInstance runs the OnInitInstance hook
 * once, and ExitInstance runs OnExitInstance only after that init has happened.
 */
using UnityEngine;

namespace TorvoNo.MVC
{
    public class App
    {
        private bool _init = false;

        public static T Instance<T>() where T : class, new()
        {
            return Singleton<T>.Instance;
        }

        public void InitInstance()
        {
            if (!_init)
            {
                OnInitInstance();
                _init = true;
            }
        }

        public void ExitInstance()
        {
            if (_init)
            {
                OnExitInstance();
            }
        }

        public virtual void OnInitInstance(){}

        public virtual void OnExitInstance(){}
    }
}
