/*
 * The pool never removes entries. Get returns the first recorded instance that ReturnCriteria
 * accepts; otherwise it instantiates the template under parent and records it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses the instances it made that ReturnCriteria accepts, else makes a new one.
/// </summary>
[System.Serializable]
public class EasyPool<T> where T : Component
{
    [SerializeField]
    private T template;

    [SerializeField]
    private Transform parent;

    [SerializeField]
    private List<T> instances = new List<T>();

    public System.Func<T, bool> ReturnCriteria;

    public EasyPool(T template, Transform parent)
    {
        this.template = template;
        this.parent = parent;
    }

    public T Get()
    {
        // With ReturnCriteria unset nothing is reused, so every Get makes a new instance.
        T instance = instances.Find(i => ReturnCriteria != null && ReturnCriteria(i));
        if (instance == null)
        {
            instance = Object.Instantiate(template, parent);
            instances.Add(instance);
        }

        return instance;
    }
}
