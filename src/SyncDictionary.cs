using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

/// <summary>
/// 线程安全的字典容器
/// </summary>
/// <typeparam name="TKey"></typeparam>
/// <typeparam name="TValue"></typeparam>
public sealed class SyncDictionary<TKey, TValue>
{
    public delegate void ChanageValueDelegate(TKey key, TValue value);

    Dictionary<TKey, TValue> dic = new Dictionary<TKey, TValue>();
    ReaderWriterLock swLock = new ReaderWriterLock();

    public void Chanages(Func<KeyValuePair<TKey, TValue>, bool> where, ChanageValueDelegate chanage)
    {
        // Matches are copied under the read lock. The callback then runs on the copy, outside the
        // lock and in parallel, so it may run on several threads at once and in no set order.
        Dictionary<TKey, TValue> cacheItems = new Dictionary<TKey, TValue>();
        // ReaderWriterLock throws if the lock is not granted within 1000 ms.
        swLock.AcquireReaderLock(1000); // wait for writer up to one second 

        foreach (var item in dic.Where(where))
            cacheItems.Add(item.Key, item.Value);

        swLock.ReleaseReaderLock();

        if(chanage != null)
            cacheItems.AsParallel().ForAll(n => chanage.Invoke(n.Key, n.Value));
    }

    public TValue GetValue(TKey key)
    {
        TValue v;
        v = default(TValue);
        swLock.AcquireReaderLock(1000); // wait for writer up to one second 
                                        // use the value in data, the data shall be unchanged (read-only)
        if (dic.ContainsKey(key)) v = dic[key];
        swLock.ReleaseReaderLock();
        return v;
    }

    public bool ContainsKey(TKey key)
    {
        swLock.AcquireReaderLock(1000); // wait for writer up to one second 
        bool v = dic.ContainsKey(key);
        swLock.ReleaseReaderLock();
        return v;
    }

    public void UpdateOrCreate(TKey key, TValue value)
    {
        swLock.AcquireWriterLock(1000); // wait for other writer or reader up to one second 
        if (dic.ContainsKey(key))
            dic[key] = value;
        else
            dic.Add(key, value);
        swLock.ReleaseWriterLock();
    }

    public void Remove(TKey key)
    {
        swLock.AcquireWriterLock(1000); // wait for other writer or reader up to one second 
        if (dic.ContainsKey(key))
            dic.Remove(key);
        swLock.ReleaseWriterLock();
    }

    public void Clear(TKey key)
    {
        swLock.AcquireWriterLock(1000); // wait for other writer or reader up to one second 
        // Swaps in a new dictionary instead of clearing it, so copies already returned by GetCopy
        // stay as they were. The key argument is not read.
        dic = new Dictionary<TKey, TValue>();
        swLock.ReleaseWriterLock();
    }

    public Dictionary<TKey, TValue> GetCopy()
    {
        // Returns a snapshot. Later writes to this container do not show in it, and changes to it
        // do not reach the container.
        Dictionary<TKey, TValue> map = new Dictionary<TKey, TValue>();
        swLock.AcquireReaderLock(1000); // wait for writer up to one second 
        foreach (var item in dic)
            map.Add(item.Key, item.Value);
        swLock.ReleaseReaderLock();

        return map;
    }
}
