/*
 * A lazily created singleton that keeps a set of live ThrowStuff objects, using a dictionary whose
 * values are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThrowStuffManager
{
    private static ThrowStuffManager _instance;

    private Dictionary<ThrowStuff, bool> throwStuffs;

    public ThrowStuffManager()
    {
        if(_instance != null)
        {
            throw new System.Exception("throwstuffmanager is a singelton");
        }

        throwStuffs = new Dictionary<ThrowStuff, bool>();
    }

    public static ThrowStuffManager instance
    {
        get
        {
            if( _instance == null)
            {
                _instance = new ThrowStuffManager();
            }

            return _instance;
        }
    }

    public void addStuff(ThrowStuff item)
    {
        // Dictionary.Add throws if the item is already registered.
        throwStuffs.Add(item, true);
    }

    public void removeStuff(ThrowStuff item)
    {
        throwStuffs.Remove(item);
    }

    /// <summary>
    /// Adding or removing items while walking this enumerator invalidates it.
    /// </summary>
    public Dictionary<ThrowStuff, bool>.Enumerator getEnumerator()
    {
        return throwStuffs.GetEnumerator();
    }

    /// <summary>
    /// Empties the set but keeps the same instance.
    /// </summary>
    public void Destroy()
    {
        throwStuffs.Clear();
    }
}
