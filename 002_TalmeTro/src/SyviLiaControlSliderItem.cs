/*
 * Turns one press area into several directional controls. Each DirectionDef gets its own motion
 * producer, built in list order. The press callbacks record where the finger went down and how far
 * it has moved since. On each Update, GetDirectionIndex picks at most one direction, and every
 * producer is told whether it is that one. Locking disables the recognizer and ends every
 * producer's motion.
 */
using System.Collections.Generic;

using UnityEngine;

using JalriNor.Skeleton;
using JalriNor.Gesture;

/// <summary>
/// Slider item: a finger pressed in the area and slid from where it went down. Once the slide is
/// longer than the dead zone, the direction whose angle (degrees, 0 = right, counterclockwise) is
/// nearest to the slide's gets pressed and the others released.
/// </summary>
class SyviLiaControlSliderItem : ZIAttachable, ZGestureProducerPress.IPressDelegate, ZILockable, ZGDfiControl.IControlItem
{
    public class DirectionDef
    {
        public float angle;
        public ZGDfiMotionProducer.Def producerDef;

        public DirectionDef(float angle, ZGDfiMotionProducer.Def producerDef)
        {
            this.angle = angle;
            this.producerDef = producerDef;
        }
    }

    /// <summary>
    /// Dead zone radius as a share of the screen height: on a screen 1080 pixels high, a slide
    /// under 32.4 pixels selects nothing.
    /// </summary>
    const float _deadZoneFactor = 0.03f;

    List<DirectionDef> _directionDefs;
    /// <summary>
    /// Built in the same order as _directionDefs, so index i in one list matches index i in the
    /// other.
    /// </summary>
    List<ZGDfiMotionProducer> _motionProducers = new List<ZGDfiMotionProducer>();
    ZIGestureRecognizer _grPress;

    bool _isPressed;
    Vector2 _positionBegin;
    /// <summary>
    /// Offset from the press position to the latest move position; zero until the finger moves.
    /// </summary>
    Vector2 _slide;
    ZLocker _locker = new ZLockerSemaphore();

    public SyviLiaControlSliderItem(Rect areaRect, List<DirectionDef> directionDefs)
    {
        _directionDefs = directionDefs;
        foreach (var def in directionDefs)
        {
            _motionProducers.Add(ZGDfiMotionProducer.Create(def.producerDef));
        }
        _grPress = ZGestureFactory.CreateGrPress(areaRect, this);
    }

    void DoLock()
    {
        _grPress.Disable();
        foreach (var producer in _motionProducers)
        {
            producer.TryEndMotion();
        }
    }
    void DoUnlock()
    {
        _grPress.Enable();
    }

    /// <summary>
    /// Index of the direction nearest to the slide, or -1 inside the dead zone.
    /// </summary>
    int GetDirectionIndex()
    {
        if (!_isPressed || _slide.magnitude < Screen.height * _deadZoneFactor)
        {
            return -1;
        }
        // Slide angle in degrees, in the range -180 to 180 as Atan2 gives it.
        float slideAngle = Mathf.Atan2(_slide.y, _slide.x) * Mathf.Rad2Deg;
        int result = -1;
        float minDelta = float.MaxValue;
        for (int i = 0; i < _directionDefs.Count; i++)
        {
            // Smallest angle between slide and direction, wrapped to 0..180: for a slide at 170
            // and a direction at -170, Repeat(520, 360) = 160, and abs(160 - 180) gives 20, not
            // 340.
            float delta = Mathf.Abs(Mathf.Repeat(slideAngle - _directionDefs[i].angle + 180f, 360f) - 180f);
            // Strict comparison, so on a tie the earlier direction wins; with no directions the
            // result stays -1.
            if (delta < minDelta)
            {
                minDelta = delta;
                result = i;
            }
        }
        return result;
    }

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

    #region implement ZGDfiControl.IControlItem
    public void Update()
    {
        int directionIndex = GetDirectionIndex();
        for (int i = 0; i < _motionProducers.Count; i++)
        {
            // At most one producer gets true; with index -1 all of them get false, which releases
            // them.
            _motionProducers[i].Update(i == directionIndex);
        }
    }
    public bool IsProducibleMotion(ZGDfiMotion.Type motionType)
    {
        var result = _motionProducers.Exists((x)=>{return x.motionType == motionType;});
        return result;
    }
    public int GetPlayerId()
    {
        // The player id comes from the first producer, so at least one direction must be given.
        var result = _motionProducers[0].playerId;
        return result;
    }
    #endregion

    #region implement ZGestureProducerPress.IPressDelegate
    /// <summary>
    /// A new press starts with a zero slide, so it sits inside the dead zone until the finger
    /// moves.
    /// </summary>
    public void OnGesturePressBegin(Vector2 position)
    {
        _isPressed = true;
        _positionBegin = position;
        _slide = Vector2.zero;
    }
    public void OnGesturePressMove(Vector2 position)
    {
        _slide = position - _positionBegin;
    }
    /// <summary>
    /// Only the flag is cleared; GetDirectionIndex then returns -1, and the next Update releases
    /// every producer.
    /// </summary>
    public void OnGesturePressEnd()
    {
        _isPressed = false;
    }
    #endregion

    #region implement ZIAttachable
    public bool isAttached
    {
        get { return _grPress.isAttached; }
    }
    public void Attach()
    {
        _grPress.Attach();
    }
    public void Detach()
    {
        _grPress.Detach();
    }
    #endregion
}
