/*
 * Reuses instances through a static stack kept separately for each type T; the non-generic class
 * wraps it for string-to-object dictionaries. GetObject pops a stored item or creates one, and
 * PutObject stores it again, with optional lifecycle callbacks for types implementing
 * IHeapObjectInterface.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 堆对象池
/// 存取与池当中，不用每次生成对象
/// </summary>
public class HeapObjectPool
{
    public static Dictionary<string, object> GetSODict()
    {
        return HeapObjectPool<Dictionary<string, object>>.GetObject();
    }

    public static void PutSODict(Dictionary<string, object> dict)
    {
        // Cleared before storing so the next GetSODict caller receives an empty dictionary.
        dict.Clear();
        HeapObjectPool<Dictionary<string, object>>.PutObject(dict);
    }
}

static public class HeapObjectPool<T> where T : new()
{
    /// <summary>
    /// Each closed type T gets its own stack, shared by every caller of that type.
    /// </summary>
    static Stack<T> s_pool = new Stack<T>();

    static public int GetCount()
    {
        return s_pool.Count;
    }

    static public T GetObject()
    {
        T item;
        IHeapObjectInterface heapObjectInterface;
        if (s_pool.Count > 0)
        {
            item = s_pool.Pop();
            heapObjectInterface = item as IHeapObjectInterface;
        }
        else
        {
            item = new T();
            heapObjectInterface = item as IHeapObjectInterface;
            // OnInit runs only for newly created items, never for reused ones.
            heapObjectInterface?.OnInit();
        }
        // OnPop runs on both paths, once per retrieval.
        heapObjectInterface?.OnPop();

        return item;
    }

    static public void PutObject(T obj)
    {
        IHeapObjectInterface heapObjectInterface = obj as IHeapObjectInterface;
        heapObjectInterface?.OnPush();
        s_pool.Push(obj);
    }
}
