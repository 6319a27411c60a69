/*
 * Wraps a List<T> in a ReaderWriterLock so many threads can read at once while writes get
 * exclusive access. Every call waits up to 1000 ms for its lock, and on timeout the lock call
 * throws ApplicationException. Reads return single values, counts or copies, not the inner list.
 * Changes filters into a snapshot under the read lock, releases the lock, and then runs the
 * callback over the snapshot in parallel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace utils
{
    /** 读多写少，读时不会阻塞
     * 
     * 
     */

    public sealed class SyncList<T> 
    {
        private List<T> list = new List<T>();
        private ReaderWriterLock swLock = new ReaderWriterLock();  //读写锁

        public delegate void ChangeValueDelegate(T val);

        public void Add(T val)
        {
            swLock.AcquireWriterLock(1000);
            {
                list.Add(val);
            }
            swLock.ReleaseWriterLock();
        }
        public void AddUnique(T val)
        {
            swLock.AcquireWriterLock(1000);
            {
                // Duplicates are judged with List.Contains, which uses T's default equality.
                if (!list.Contains(val))
                {
                    list.Add(val);
                }
            }
            swLock.ReleaseWriterLock();
        }
        public void Clear()
        {
            swLock.AcquireWriterLock(1000);
            {
                list = new List<T>();
            }
            swLock.ReleaseWriterLock();
        }
        public void RemoveAt(int index)
        {
            swLock.AcquireWriterLock(1000);
            {
                // An index at or past Count is ignored instead of throwing.
                if (list.Count > index)
                {
                    list.RemoveAt(index);
                }
            }
            swLock.ReleaseWriterLock();

        }

        public void Remove(T val)
        {
            swLock.AcquireWriterLock(1000);
            {
                list.Remove(val);
            }
            swLock.ReleaseWriterLock();
        }

        /** 检查值是否存在   
         * 
         * 
         */
        public bool Contains(T val)
        {
            swLock.AcquireReaderLock(1000);
            bool result = list.Contains(val);
            swLock.ReleaseReaderLock();
            return result;
        }

        /// <summary>
        /// its slow
        /// </summary>
        public List<T> GetCopy()
        {
            var result = new List<T>();
            // The result is a separate list filled under the read lock, so callers can iterate or
            // change it freely.
            swLock.AcquireReaderLock(1000);
            {
                foreach (T val in list)
                {
                    result.Add(val);
                }
            }
            swLock.ReleaseReaderLock();
            return result;
        }
        /// <summary>
        /// changeCb 中尽可能不要添加删除
        /// </summary>
        public void Changes(Func<T, bool> where, ChangeValueDelegate changeCb)
        {
            List<T> resultList = new List<T>();
            swLock.AcquireReaderLock(1000);
            {
                foreach (T t in list.Where(@where))
                {
                    resultList.Add(t);
                }
            }
            swLock.ReleaseReaderLock();
            if (changeCb!=null)
            {
                // changeCb runs on several worker threads with no lock held, so it has to be
                // thread-safe. Items added or removed meanwhile are not part of this pass.
                resultList.AsParallel().ForAll(obj =>
                {
                    changeCb(obj);
                });
            }
           
        }
        /// <summary>
        /// its fast
        /// </summary> 
        public int GetCount()
        {
            swLock.AcquireReaderLock(1000);
            int _count = list.Count;
            swLock.ReleaseReaderLock();
            return _count;
        }

        public T GetValue(int index)
        {
            T result;
            result = default(T);
            swLock.AcquireReaderLock(1000);
            // An out-of-range index returns default(T), which is null for reference types and zero
            // for numbers, instead of throwing.
            if (0 <= index && index < list.Count)
                result = list[index];
            swLock.ReleaseReaderLock();
            return result;
        }
    }


}
