// Stand-in for the engine's bridge to Android's Java classes: each call goes to the stand-in in
// stubs/AndroidSdk/ whose namespace and name are the Java class name (a public static method of
// the called name and argument count).
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        protected readonly Type javaClass;

        public AndroidJavaObject(string className, params object[] args)
        {
            // The constructor arguments are ignored here, unlike Unity, which passes them to the
            // Java constructor.
            javaClass = typeof(AndroidJavaObject).Assembly.GetType(className);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Call(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)Call(methodName, args);
        }

        public T GetStatic<T>(string fieldName)
        {
            if (javaClass == null) return default(T);
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Static;
            FieldInfo field = javaClass.GetField(fieldName, flags);
            return (T)(field != null ? field.GetValue(null) : javaClass.GetProperty(fieldName, flags).GetValue(null));
        }

        object Call(string methodName, object[] args)
        {
            MethodInfo method = javaClass == null ? null : javaClass.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            // A missing method logs a warning and gives null here, unlike Unity, which throws.
            if (method == null)
            {
                Debug.LogWarning("AndroidJavaClass: no " + methodName + " on " + (javaClass == null ? "an unknown class" : javaClass.FullName));
                return null;
            }
            ParameterInfo[] ps = method.GetParameters();
            object[] converted = args.Select((a, i) => a == null || ps[i].ParameterType.IsInstanceOfType(a) ? a : Convert.ChangeType(a, ps[i].ParameterType)).ToArray();
            return method.Invoke(null, converted);
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
