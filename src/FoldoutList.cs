/*
 * A serializable set of open/closed flags, plus a main flag and a scroll position, that keeps a
 * collapsible list's state between edits. Callers resize it to their item count with Update, then
 * read or set entries by index. Isolate leaves exactly one entry open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FoldoutList
{ 
    [SerializeField]
    public bool mainFoldout;
    [SerializeField]
    public List<bool> foldouts = new List<bool>();
    [SerializeField]
    public Vector2 scrollPos;

    /// <summary>
    /// Indices outside 0..Count-1 throw ArgumentOutOfRangeException, as List does.
    /// </summary>
    public bool this[int index]
    {
        get
        {
            return foldouts[index];
        }
        set
        {
            foldouts[index] = value;
        }
    }

    public int Count
    {
        get
        {
            return foldouts.Count;
        }
    }
    
    public void Add(bool value)
    {
        foldouts.Add(value);
    }
    
    public void RemoveAt(int index)
    {
        foldouts.RemoveAt(index);
    }

    public void Reset()
    {
        for (int i = 0; i < foldouts.Count; i++)
        {
            foldouts[i] = false;
        }
    }

    /// <summary>
    /// Trims from the front, so the last entries survive a shrink: five flags cut to three keep old
    /// entries 2, 3 and 4 at positions 0, 1 and 2. Growing appends defaultValue.
    /// </summary>
    public void Update(int count, bool defaultValue)
    {
        while (foldouts.Count > count)
        {
            foldouts.RemoveAt(0);
        }
        for (int i = foldouts.Count; i < count; i++)
        {
            foldouts.Add(defaultValue);
        }
    }

    /// <summary>
    /// Opens only the given index and closes every other one; an out-of-range index closes all of
    /// them without throwing.
    /// </summary>
    public void Isolate(int index)
    {
        for(int i = 0; i < foldouts.Count; i++)
        {
            if( i != index)
            {
                foldouts[i] = false;
            }
            else
            {
                foldouts[i] = true;
            }
        }
    }
}
