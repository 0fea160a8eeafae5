/*
 * Wraps one Do delegate so that listener lists can hold it and match it by DoFunc; Execute does
 * nothing when the delegate is null.
 */
namespace TorvoNo.MVC
{
    public class Action
    {
        public delegate void Do(object[] param);
        private Do _doFunc;

        public Action(Do doFunc)
        {
            _doFunc = doFunc;
        }

        public Do DoFunc
        {
            get
            {
                return _doFunc;
            }
        }

        public void Execute(object[] param)
        {
            if (_doFunc != null)
            {
                _doFunc(param);
            }
        }
    }
}
