/*
 * Keeps per-type queues of reusable notification present widgets, up to a fixed count per type.
 * Get reactivates a pooled item or resolves a new one through IoCSetup. Drop returns an item to
 * its queue, or cleans it when that queue is full, and Clean releases everything.
 */
using System;
using System.Collections.Generic;

namespace NotificationPanel_v2
{
  public class NotificationItemPool
  {
    private readonly int _maxCapacity;
    /// <summary>
    /// Keyed by exact runtime type: Drop uses GetType() and Get uses typeof(T), so items are reused
    /// only under their own concrete type.
    /// </summary>
    private readonly Dictionary<Type, Queue<NotificationPresentBase>> _pools;

    public NotificationItemPool(int maxCapacity)
    {
      this._maxCapacity = maxCapacity;
      this._pools = new Dictionary<Type, Queue<NotificationPresentBase>>();
    }

    private Queue<NotificationPresentBase> GetPoolForType(Type type)
    {
      Queue<NotificationPresentBase> notificationPresentBaseQueue;
      if (!this._pools.TryGetValue(type, out notificationPresentBaseQueue))
        this._pools[type] = notificationPresentBaseQueue = new Queue<NotificationPresentBase>(5);
      return notificationPresentBaseQueue;
    }

    public T Get<T>() where T : NotificationPresentBase
    {
      Queue<NotificationPresentBase> poolForType = this.GetPoolForType(typeof (T));
      if (poolForType.Count == 0)
        return IoCSetup.Resolve<T>();
      T instance = poolForType.Dequeue() as T;
      instance.Instance.SetActive(true);
      return instance;
    }

    public void Drop(NotificationPresentBase item)
    {
      Queue<NotificationPresentBase> poolForType = this.GetPoolForType(item.GetType());
      // Example with capacity 10: the eleventh item of one type dropped while ten are waiting is
      // cleaned instead of kept.
      if (poolForType.Count >= this._maxCapacity)
      {
        item.Clean();
      }
      else
      {
        poolForType.Enqueue(item);
        item.ClearView();
        // Dropping also detaches the item from its parent, which callers iterating children must
        // allow for.
        item.Parent.RemoveChild(item);
        item.Instance.SetActive(false);
      }
    }

    public void Clean()
    {
      using (Dictionary<Type, Queue<NotificationPresentBase>>.Enumerator enumerator1 = this._pools.GetEnumerator())
      {
        while (enumerator1.MoveNext())
        {
          KeyValuePair<Type, Queue<NotificationPresentBase>> current = enumerator1.Current;
          using (Queue<NotificationPresentBase>.Enumerator enumerator2 = current.Value.GetEnumerator())
          {
            while (enumerator2.MoveNext())
            {
              NotificationPresentBase notificationPresentBase = enumerator2.Current;
              notificationPresentBase.Clean();
            }
          }
          current.Value.Clear();
        }
      }
      this._pools.Clear();
    }
  }
}
