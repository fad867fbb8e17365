// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy, AndroidJavaException): a Java class name reaches the C# type of the same full name (the stand-ins in stubs/Android), and a call by method name is a reflection call on it.
using System;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Thrown where Java would throw: a class, method or field that does not exist, or an exception
    /// inside the called method.
    /// </summary>
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message)
        {
        }

        public AndroidJavaException(string message, Exception inner) : base(message, inner)
        {
        }
    }

    /// <summary>
    /// A Java object: the C# object of the stand-in class. Arguments are handed over as they are
    /// (an AndroidJavaObject or AndroidJavaProxy arrives as that object). As in JNI, the return type
    /// is part of the method's signature: Call finds only void methods, Call&lt;T&gt; only methods
    /// returning T (any non-primitive, non-string type for T = AndroidJavaObject, which is then
    /// wrapped).
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        private readonly Type m_Type;
        private readonly object m_Object;

        public AndroidJavaObject(string className, params object[] args)
        {
            m_Type = FindClass(className);
            ConstructorInfo ctor = null;
            foreach (ConstructorInfo c in m_Type.GetConstructors())
            {
                if (Matches(c.GetParameters(), args))
                {
                    ctor = c;
                    break;
                }
            }
            if (ctor == null)
            {
                throw new AndroidJavaException("java.lang.NoSuchMethodError: no constructor of " + className + " for these arguments");
            }
            m_Object = Run(ctor, null, args);
        }

        internal AndroidJavaObject(Type type, object obj)
        {
            m_Type = type;
            m_Object = obj;
        }

        // Unity releases the object's JNI reference here; the stand-in holds none.
        public void Dispose()
        {
        }

        public void Call(string methodName, params object[] args)
        {
            Run(FindMethod(m_Type, methodName, args, BindingFlags.Instance, typeof(void)), m_Object, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Result<T>(Run(FindMethod(m_Type, methodName, args, BindingFlags.Instance, typeof(T)), m_Object, args));
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Result<T>(Run(FindMethod(m_Type, methodName, args, BindingFlags.Static, typeof(T)), null, args));
        }

        public T GetStatic<T>(string fieldName)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Static;
            FieldInfo field = m_Type.GetField(fieldName, flags);
            if (field != null)
            {
                return Result<T>(field.GetValue(null));
            }
            PropertyInfo property = m_Type.GetProperty(fieldName, flags);
            if (property != null)
            {
                return Result<T>(property.GetValue(null));
            }
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + m_Type.FullName + "." + fieldName);
        }

        // The C# type of the same full name, in a loaded assembly or else in the assembly "Android".
        internal static Type FindClass(string className)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(className);
                if (type != null)
                {
                    return type;
                }
            }
            Type found = Type.GetType(className + ", Android", false);
            if (found == null)
            {
                throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
            }
            return found;
        }

        internal static MethodInfo FindMethod(Type type, string name, object[] args, BindingFlags flags, Type returnType)
        {
            foreach (MethodInfo m in type.GetMethods(flags | BindingFlags.Public))
            {
                if (m.Name == name && Matches(m.GetParameters(), args) && Returns(m.ReturnType, returnType))
                {
                    return m;
                }
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: " + type.FullName + "." + name);
        }

        private static bool Matches(ParameterInfo[] parameters, object[] args)
        {
            if (parameters.Length != args.Length)
            {
                return false;
            }
            for (int i = 0; i < args.Length; i++)
            {
                Type p = parameters[i].ParameterType;
                if (args[i] == null ? p.IsValueType : !p.IsInstanceOfType(args[i]))
                {
                    return false;
                }
            }
            return true;
        }

        // A null wanted type accepts any return type (a proxy method).
        private static bool Returns(Type actual, Type wanted)
        {
            if (wanted == null)
            {
                return true;
            }
            if (wanted == typeof(AndroidJavaObject))
            {
                return actual != typeof(void) && !actual.IsPrimitive && actual != typeof(string);
            }
            return actual == wanted;
        }

        private static object Run(MethodBase method, object target, object[] args)
        {
            try
            {
                ConstructorInfo ctor = method as ConstructorInfo;
                return ctor != null ? ctor.Invoke(args) : method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                throw new AndroidJavaException(e.InnerException.GetType().Name + ": " + e.InnerException.Message, e.InnerException);
            }
        }

        private static T Result<T>(object value)
        {
            if (value == null)
            {
                return default(T);
            }
            if (typeof(T) == typeof(AndroidJavaObject) && !(value is AndroidJavaObject))
            {
                return (T)(object)new AndroidJavaObject(value.GetType(), value);
            }
            if (value is T t)
            {
                return t;
            }
            try
            {
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (InvalidCastException)
            {
                throw new AndroidJavaException("java.lang.ClassCastException: " + value.GetType().FullName + " is not " + typeof(T).Name);
            }
        }
    }

    /// <summary>
    /// A Java class: its static fields and methods.
    /// </summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(FindClass(className), null)
        {
        }
    }

    /// <summary>
    /// A C# object that implements a Java interface. The Java side calls it through Invoke with
    /// the method's name, which reaches the C# method of that name (public or not) by reflection.
    /// </summary>
    public class AndroidJavaProxy
    {
        // The interface's name is not needed here: the Java side calls Invoke by method name.
        public AndroidJavaProxy(string javaInterface)
        {
        }

        public virtual object Invoke(string methodName, object[] args)
        {
            MethodInfo method = AndroidJavaObject.FindMethod(GetType(), methodName, args,
                BindingFlags.Instance | BindingFlags.NonPublic, null);
            return method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}
