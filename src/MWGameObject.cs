using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds components by an interface they implement, which GetComponent cannot do.
/// </summary>
public static class MWGameObject
{
    /// <summary>
    /// The first component on the object that is a T, else null.
    /// </summary>
    public static T GetComponentWithInterface<T>(GameObject gameObject) where T : class
    {
        foreach (Component component in gameObject.GetComponents(typeof(Component)))
            if (component is T)
                return component as T;
        return null;
    }

    /// <summary>
    /// The first component on the object or its children that is a T, else null.
    /// </summary>
    public static T GetComponentWithInterfaceInChildren<T>(GameObject gameObject) where T : class
    {
        foreach (Component component in gameObject.GetComponentsInChildren(typeof(Component)))
            if (component is T)
                return component as T;
        return null;
    }

    /// <summary>
    /// All components on the object that are a T.
    /// </summary>
    public static List<Object> GetComponentsWithInterface<T>(GameObject gameObject) where T : class
    {
        List<Object> result = new List<Object>();
        foreach (Component component in gameObject.GetComponents(typeof(Component)))
            if (component is T)
                result.Add(component);
        return result;
    }
}
