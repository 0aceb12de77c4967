// Stand-in for Unity's JNI bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy). A Java
// class is the C# class of the same full name, its package as the namespace (the kit's stand-ins
// in stubs/). A call runs the member whose parameters take the arguments' types exactly, as JNI
// picks a signature; each call is printed as one line and kept in AndroidJavaObject.Record.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// A Java exception, as the bridge raises it in C#.
    /// </summary>
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// One call that reached the Java side: class, method and arguments.
    /// </summary>
    public class JavaCall
    {
        public readonly string Class;
        public readonly string Method;
        public readonly object[] Args;

        public JavaCall(string javaClass, string method, object[] args)
        {
            Class = javaClass;
            Method = method;
            Args = args;
        }

        public override string ToString()
        {
            return Class + "." + Method + "(" + string.Join(", ", Args.Select(a => a == null ? "null" : a is string s ? "\"" + s + "\"" : a.ToString())) + ")";
        }
    }

    public class AndroidJavaObject
    {
        /// <summary>
        /// Every call that reached the Java side, oldest first.
        /// </summary>
        public static readonly List<JavaCall> Record = new List<JavaCall>();

        private readonly Type javaClass;
        private readonly object instance;

        internal AndroidJavaObject(Type javaClass, object instance)
        {
            this.javaClass = javaClass;
            this.instance = instance;
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke(null, methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return ToCSharp<T>(Invoke(null, methodName, args));
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return ToCSharp<T>(Invoke(instance, methodName, args));
        }

        public T GetStatic<T>(string fieldName)
        {
            FieldInfo field = javaClass.GetField(fieldName, BindingFlags.Public | BindingFlags.Static);
            if (field == null)
            {
                throw new AndroidJavaException("java.lang.NoSuchFieldError: no static field with name='" + fieldName + "' in class " + javaClass.FullName);
            }
            return ToCSharp<T>(field.GetValue(null));
        }

        public override string ToString()
        {
            return javaClass.FullName;
        }

        internal static Type FindClass(string className)
        {
            // Only namespaces named like a Java package, so that no C# class passes for a Java one.
            Type type = AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(className))
                .FirstOrDefault(t => t != null && t.Namespace != null && char.IsLower(t.Namespace[0]));
            if (type == null)
            {
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
            }
            return type;
        }

        /// <summary>
        /// Java objects cross the bridge as AndroidJavaObject; primitives, strings and null as they are.
        /// </summary>
        internal static object ToJava(object value)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value is AndroidJavaObject || value is AndroidJavaProxy)
            {
                return value;
            }
            return new AndroidJavaObject(value.GetType(), value);
        }

        private static T ToCSharp<T>(object value)
        {
            return (T)(typeof(T) == typeof(AndroidJavaObject) ? ToJava(value) : value);
        }

        private object Invoke(object target, string methodName, object[] args)
        {
            args = args ?? new object[0];
            BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            MethodInfo method = javaClass.GetMethods(flags).FirstOrDefault(m => m.Name == methodName && Takes(m.GetParameters(), args));
            if (method == null)
            {
                throw new AndroidJavaException("java.lang.NoSuchMethodError: no " + (target == null ? "static " : "") + "method with name='" + methodName + "' in class " + javaClass.FullName);
            }
            JavaCall call = new JavaCall(javaClass.FullName, methodName, (object[])args.Clone());
            Record.Add(call);
            Console.WriteLine("[JNI] " + call);
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException as AndroidJavaException ?? new AndroidJavaException(e.InnerException.Message);
            }
        }

        private static bool Takes(ParameterInfo[] parameters, object[] args)
        {
            if (parameters.Length != args.Length)
            {
                return false;
            }
            for (int i = 0; i < args.Length; i++)
            {
                Type wanted = parameters[i].ParameterType;
                if (args[i] == null ? wanted.IsValueType : JavaType(args[i]) != wanted)
                {
                    return false;
                }
            }
            return true;
        }

        private static Type JavaType(object arg)
        {
            return arg is AndroidJavaProxy ? typeof(AndroidJavaProxy) : arg is AndroidJavaObject ? typeof(AndroidJavaObject) : arg.GetType();
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// Throws, as for a class missing from the APK, when no stand-in has that name.
        /// </summary>
        public AndroidJavaClass(string className) : base(FindClass(className), null)
        {
        }
    }

    /// <summary>
    /// A C# object that implements a Java callback interface.
    /// </summary>
    public class AndroidJavaProxy
    {
        private readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface)
        {
            this.javaInterface = javaInterface;
        }

        /// <summary>
        /// How the Java side answers: runs the C# method of that name with the Java arguments.
        /// </summary>
        public void Invoke(string methodName, params object[] args)
        {
            object[] javaArgs = args.Select(AndroidJavaObject.ToJava).ToArray();
            MethodInfo method = GetType().GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == javaArgs.Length);
            if (method == null)
            {
                throw new AndroidJavaException("java.lang.AbstractMethodError: " + javaInterface + "." + methodName);
            }
            try
            {
                method.Invoke(this, javaArgs);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        public override string ToString()
        {
            return javaInterface;
        }
    }
}
