// Stand-in for the game engine's message dispatch: finds a script's methods by name (public or private), as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private static readonly Dictionary<Type, Dictionary<string, List<MethodInfo>>> s_Methods = new Dictionary<Type, Dictionary<string, List<MethodInfo>>>();

        private static List<MethodInfo> Find(Type type, string name)
        {
            Dictionary<string, List<MethodInfo>> byName;
            if (!s_Methods.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, List<MethodInfo>>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.GetParameters().Length > 1 || m.ContainsGenericParameters)
                        {
                            continue;
                        }
                        List<MethodInfo> list;
                        if (!byName.TryGetValue(m.Name, out list))
                        {
                            byName[m.Name] = list = new List<MethodInfo>();
                        }
                        if (!list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
                        {
                            list.Add(m);
                        }
                    }
                }
                s_Methods[type] = byName;
            }
            List<MethodInfo> found;
            return byName.TryGetValue(name, out found) ? found : null;
        }

        // Calls the method; a method that returns IEnumerator runs as a coroutine. False when the script has no such method.
        internal static bool Call(MonoBehaviour target, string name, object value, bool withValue)
        {
            List<MethodInfo> methods = Find(target.GetType(), name);
            if (methods == null)
            {
                return false;
            }
            object result = Run(target, Pick(methods, value, withValue), value);
            if (result is IEnumerator)
            {
                target.StartCoroutine((IEnumerator)result);
            }
            return true;
        }

        internal static object Invoke(MonoBehaviour target, string name, object value)
        {
            List<MethodInfo> methods = Find(target.GetType(), name);
            if (methods == null)
            {
                Debug.LogError("Method " + name + " not found on " + target.GetType().Name);
                return null;
            }
            return Run(target, Pick(methods, value, value != null), value);
        }

        private static MethodInfo Pick(List<MethodInfo> methods, object value, bool withValue)
        {
            MethodInfo noArg = null, oneArg = null;
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0)
                {
                    noArg = noArg ?? m;
                }
                else if (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))
                {
                    oneArg = oneArg ?? m;
                }
            }
            return withValue ? oneArg ?? noArg ?? methods[0] : noArg ?? oneArg ?? methods[0];
        }

        private static object Run(MonoBehaviour target, MethodInfo m, object value)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target);
                return null;
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e, target);
                return null;
            }
        }
    }
}
