/*
 * Lockable group of lockables: locking or unlocking the context passes on to every member, and
 * members can be contexts themselves, as in the All context. AddItem and RemoveItem keep each
 * member's lock in step with the context's own state.
 */
using System.Collections.Generic;

using JalriNor.Skeleton;

class ZGDfiControlContext : ZILockable, ZGDfiIControlContext
{
    public enum ContextType
    {
        Gameplay,
        Igm,
        Shield,
        All,
    };

    ContextType _contextType;
    HashSet<ZILockable> _items = new HashSet<ZILockable>();

    ZLocker _locker = new ZLockerSemaphore();

    #region Ctor & Dtor
    public ZGDfiControlContext(ContextType contextType)
    {
        _contextType = contextType;
    }
    public ZGDfiControlContext(ContextType contextType, ZILockable item) : this(contextType)
    {
        AddItem(item);
    }
    public ZGDfiControlContext(ContextType contextType, IEnumerable<ZILockable> items) : this(contextType)
    {
        foreach (var it in items)
        {
            AddItem(it);
        }
    }
    #endregion

    #region Common staffs
    public void AddItem(ZILockable item)
    {
        _items.Add(item);

        // A member that joins a locked context is locked at once, matching the members already
        // inside.
        if (this.isLocked)
        {
            item.Lock();
        }
    }
    public void RemoveItem(ZILockable item)
    {
        // Releases the context's hold before removing the member, so it does not stay locked by a
        // context it has left.
        if (this.isLocked)
        {
            item.Unlock();
        }

        _items.Remove(item);
    }
    void DoLock()
    {
        foreach (var it in _items)
        {
            it.Lock();
        }
    }
    void DoUnlock()
    {
        foreach (var it in _items)
        {
            it.Unlock();
        }
    }
    #endregion

    #region implement ZILockable
    public bool isLocked
    {
        get { return _locker.isLocked; }
    }
    public void Lock()
    {
        _locker.Lock(DoLock);
    }
    public void Unlock()
    {
        _locker.Unlock(DoUnlock);
    }
    #endregion

    #region implement ZGDfiIControlContext
    public ContextType type
    {
        get { return _contextType; }
    }
    #endregion

}
