// Stand-in for NGUI's EventDelegate: calls a method of a script, found by name through reflection (private too).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    [SerializeField] private MonoBehaviour m_target;
    [SerializeField] private string m_methodName;

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        m_target = target;
        m_methodName = methodName;
    }

    public bool Execute()
    {
        if (m_target == null)
        {
            return false;
        }
        for (Type type = m_target.GetType(); type != null; type = type.BaseType)
        {
            // Only a method with no parameters is found here; NGUI's EventDelegate can also call
            // methods that take parameters.
            MethodInfo method = type.GetMethod(m_methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (method != null)
            {
                method.Invoke(m_target, BindingFlags.DoNotWrapExceptions, null, null, null);
                return true;
            }
        }
        return false;
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null)
            {
                list[i].Execute();
            }
        }
    }
}
