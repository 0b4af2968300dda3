/*
 * Hands out items by priority, the highest first and in arrival order within one priority, behind
 * a single lock. The helper builds a queue of mails keyed by UID, so higher UIDs come out first.
 */
using System.Collections.Generic;

namespace Branenor.Portable.Model.Helper
{
    /// <summary>
    /// 优先队列：按优先级从高到低出队，同一优先级先进先出。线程安全。
    /// </summary>
    /// <typeparam name="T">队列元素</typeparam>
    public class PriorityQueue<T>
    {
        /// <summary>
        /// The reversed comparer sorts the keys from highest to lowest, so the first entry is
        /// always the highest priority.
        /// </summary>
        private readonly SortedDictionary<int, Queue<T>> _queues = new SortedDictionary<int, Queue<T>>(Comparer<int>.Create((x, y) => y.CompareTo(x)));
        private readonly object _lock = new object();
        /// <summary>
        /// Kept beside the dictionary so Count needs no pass over every inner queue. It must change
        /// with each enqueue and dequeue.
        /// </summary>
        private int _count;

        /// <summary>
        /// 队列中元素个数
        /// </summary>
        public int Count
        {
            get
            {
                lock (_lock)
                {
                    return _count;
                }
            }
        }

        /// <summary>
        /// 入队
        /// </summary>
        /// <param name="priority">优先级，越大越先出队</param>
        /// <param name="item">元素</param>
        public void Enqueue(int priority, T item)
        {
            lock (_lock)
            {
                // A priority gets its own FIFO queue the first time it is seen.
                if (!_queues.TryGetValue(priority, out var queue))
                {
                    queue = new Queue<T>();
                    _queues.Add(priority, queue);
                }
                queue.Enqueue(item);
                _count++;
            }
        }

        /// <summary>
        /// 出队：优先级最高的元素；队列为空时返回默认值
        /// </summary>
        public T POPQueue()
        {
            lock (_lock)
            {
                // Only the first, highest entry is used. An entry is removed once its queue
                // empties, so every entry holds at least one item.
                foreach (var pair in _queues)
                {
                    var item = pair.Value.Dequeue();
                    if (pair.Value.Count == 0)
                    {
                        // The loop never advances after this Remove, because the method returns at
                        // once.
                        _queues.Remove(pair.Key);
                    }
                    _count--;
                    return item;
                }
                // Reached only when no entries remain, so T's default value means the queue was
                // empty. For example, enqueuing (5,a), (9,b), (5,c) pops b, then a, then c.
                return default(T);
            }
        }
    }

    /// <summary>
    /// 邮件正文下载队列：UID越大（越新的邮件）越先下载
    /// </summary>
    public static class PriorityQueueHelper
    {
        /// <summary>
        /// 新建邮件队列
        /// </summary>
        public static PriorityQueue<KeyValuePair<int, MailInfo>> GetPriorityQueue()
        {
            return new PriorityQueue<KeyValuePair<int, MailInfo>>();
        }

        /// <summary>
        /// 按UID入队
        /// </summary>
        /// <param name="queue">邮件队列</param>
        /// <param name="uid">邮件UID</param>
        /// <param name="mailInfo">邮件</param>
        public static void AddQueue(this PriorityQueue<KeyValuePair<int, MailInfo>> queue, int uid, MailInfo mailInfo)
        {
            // The UID is both the priority and the pair's key, so a caller can read it back from
            // the popped item.
            queue.Enqueue(uid, new KeyValuePair<int, MailInfo>(uid, mailInfo));
        }
    }
}
