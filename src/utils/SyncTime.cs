/*
 * Caches Unity's Time.time and Time.deltaTime in static fields behind a reader-writer lock, so
 * other threads can read the last values. Update has to run on the main thread each frame to
 * refresh them, and both read 0 until its first call. Each lock call waits up to 1000 ms.
 */
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using UnityEngine.Rendering;

namespace utils
{
    public class SyncTime
    {
        private static float _time = 0.0f;

        private static float _deltaTime = 0.0f;

        private static ReaderWriterLock swLock = new ReaderWriterLock();

        public static void Update()
        {
            swLock.AcquireWriterLock(1000);
            _time = Time.time;
            _deltaTime = Time.deltaTime;
            swLock.ReleaseWriterLock();
        }

        public static float deltaTime
        {
            get
            {
                swLock.AcquireReaderLock(1000);
                float result = _deltaTime;
                swLock.ReleaseReaderLock();

                return result;
            }
        }
        public static float time
        {
            get
            {
                swLock.AcquireReaderLock(1000);
                float result = _time;
                swLock.ReleaseReaderLock();

                return result;
            }
        }
    }
}
