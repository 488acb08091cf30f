/*
 * A thread-safe first-in first-out queue with one added method that enqueues a whole array in
 * index order.
 */
using System.Collections.Concurrent;

namespace Shared.Data.Collection
{
    public class QueuedList<T> : ConcurrentQueue<T>
    {
        public QueuedList()
            : base()
        {

        }

        /// <summary>
        /// Each element is enqueued separately, so other threads may slip items in between; a null
        /// array throws before anything is added.
        /// </summary>
        public void Enqueue(T[] items)
        {
            for (var i = 0; i < items.Length; i++)
            {
                base.Enqueue(items[i]);
            }
        }
    }

}
