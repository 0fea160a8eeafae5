/*
 * Base for models: GetSingleton returns Singleton<T>.Instance, while GetInstance builds a new T on
 * each call.
 */
namespace TorvoNo.MVC
{
    public class Model
    {
        public static T GetSingleton<T>() where T : Model,new()
        {
            return Singleton<T>.Instance;
        }

        public static T GetInstance<T>() where T : Model,new()
        {
            return new T();
        }
    }
}
