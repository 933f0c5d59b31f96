/*
 * Runs a coroutine function with its parameter on a new GameObject parented to the owner
 * transform. Begin starts it, and the fiber ends either when the inner routine completes or when
 * EndForce is called. Either way, End clears isBegun, notifies eventFiberEnd subscribers and
 * destroys the host object.
 */
using System;
using System.Collections;
using UnityEngine;

namespace JalriNor.Global
{
    public class ZScheduleFiber
    {
        //
        // constants

        private const string _namePrefix = "fiber_";

        //
        // host

        private sealed class FiberHost : MonoBehaviour
        {
        }

        //
        // params

        private bool _isBegun;
        private Func<object, IEnumerator> _func;
        private object _funcParam;
        private Transform _owner;

        //
        // cache

        private GameObject _gameObject;
        private MonoBehaviour _monoBehaviour;

        //
        // delegates

        private Action<ZScheduleFiber> _eventFiberEnd;

        //
        // construction
        
        public ZScheduleFiber(Func<object, IEnumerator> func, object funcParam, Transform owner)
        {
            _func = func;
            _funcParam = funcParam;
            _owner = owner;

            // The suffix is the frame of creation, so fibers made in the same frame get the same
            // name.
            string name = _namePrefix + Time.frameCount;
            _gameObject = new GameObject(name);
            _monoBehaviour = _gameObject.AddComponent<FiberHost>();

            // A null owner leaves the host at scene root.
            _gameObject.transform.parent = _owner;
        }

        //
        // public API

        public event Action<ZScheduleFiber> eventFiberEnd { add { _eventFiberEnd += value; } remove { _eventFiberEnd -= value; } }

        public bool isBegun { get { return _isBegun; } }

        public Func<object, IEnumerator> func { get { return _func; } }

        public Coroutine Begin()
        {
            _isBegun = true;
            // The function is wrapped in CallRoutine so that End runs after the inner routine
            // finishes.
            Coroutine coroutine = _monoBehaviour.StartCoroutine(CallRoutine(_func));
            return coroutine;
        }

        public void EndForce()
        {
            // Unity's overloaded null check lets this skip stopping once the host object has been
            // destroyed, but End is still called.
            if (_monoBehaviour != null)
                _monoBehaviour.StopAllCoroutines();
            End();
        }

        //
        // coroutines

        private IEnumerator CallRoutine(Func<object, IEnumerator> func)
        {
            // cannot forward IEnumerator returned from _func.Invoke(), because it doesnt wait until completion.
            // in order for the fiber to be short, a new coroutine must be started with the submitted function.
            yield return _monoBehaviour.StartCoroutine(func(_funcParam));
            // This is reached only on natural completion, because EndForce stops this coroutine
            // and calls End itself.
            End();
        }

        //
        // private
        
        private void End()
        {
            _isBegun = false;

            // Subscribers are notified before the host GameObject is destroyed.
            if (_eventFiberEnd != null)
                _eventFiberEnd(this);

            GameObject.Destroy(_gameObject);
        }
    }
}
