/*
 * Message record with one message object and up to four untyped parameters; value types stored
 * here are boxed.
 */
using TorvoNo.MVC;

namespace TorvoNo.MVC {
    public struct MSGDATA {
        public object msg;
        public object param1;
        public object param2;
        public object param3;
        public object param4;
    }
}
