/*
 * Creates the input control for the match. Awake adds a child motion pool object. Start
 * instantiates exactly one control prefab as a child and locks all its contexts. DoBegin unlocks
 * them, so no input is accepted before the gameplay begins.
 */
using UnityEngine;

using JalriNor.Skeleton;
using JalriNor.Unity3d;



internal class ZGDfiGpModuleControl : ZGDfiGpModule
{
	public GameObject                prefabControlKeyboard;
	public GameObject                prefabControlGesture;
	public GameObject                prefabControlButtons;
    public GameObject                prefabControlGamepad;
    public GameObject                forcedPrefabControl;

	/// <summary>
	/// Built in Awake, before Start runs, and exposed through motionPool.
	/// </summary>
	private ZGDfiMotionPool          _motionPool;
	private ZGDfiControl             _control;



	private void Awake()
	{
		// Motion pool
		var         go = new GameObject( "motion_pool" );
		go.transform.parent = transform;
		go.transform.LocalReset();
		
		_motionPool = go.AddComponent <ZGDfiMotionPool>();
	}
	
	private void Start()
	{
        GameObject                                  goControl = null;

        // Device types other than handheld and desktop set neither flag.
        var IS_PHONE =  UnityEngine.SystemInfo.deviceType == UnityEngine.DeviceType.Handheld;
        var IS_DESKTOP =UnityEngine.SystemInfo.deviceType == UnityEngine.DeviceType.Desktop;

        // Any reported joystick name counts, so a gamepad takes precedence over the keyboard on
        // desktop and over the touch controls on phones.
        bool isJoystick = Input.GetJoystickNames().Length > 0;

        // Checked in order: forced prefab, then gamepad, then desktop keyboard, then the handheld
        // choice between buttons and gestures. The first match wins.
        if (forcedPrefabControl != null)    // Если жестко выставлен тип управления,
        {                                   // будем юзать именно его, вне зависимости от девайса и наличия геймпада.
            goControl = (GameObject)Instantiate(forcedPrefabControl);
        }
        else if (isJoystick)
        {                                   // Input Manager способен только определить
            goControl = (GameObject)Instantiate(prefabControlGamepad);
        }
        else if (IS_DESKTOP)
        {                                   // наличие клавиатуры и геймпада на ПК,
            goControl = (GameObject)Instantiate(prefabControlKeyboard);
        }
        else if (IS_PHONE)
        {                                   // поэтому, ПОКА, только для телефонов и планшетов учитываем настройки пользователя.
            // The stored app setting picks the on-screen buttons when set and the gesture control
            // otherwise.
            if (ZScriptEgoist<ZGDfiAppVariablesManager>.sharedInstance.isButtonsControls)
            {
                goControl = (GameObject)Instantiate(prefabControlButtons);
            }
            else
            {
                goControl = (GameObject)Instantiate(prefabControlGesture);
            }
        }
        
        goControl.transform.parent = transform;
		goControl.transform.LocalReset();

		// The chosen prefab must carry a ZGDfiControl component, because it is locked on the next
		// line and unlocked in DoBegin.
		_control  = goControl.GetComponent <ZGDfiControl>();
		// Locking all contexts right after creation keeps the control inert until DoBegin.
		_control.LockContext( ZGDfiControlContext.ContextType.All );
    }

    protected override void DoBegin()
    {
		_control.UnlockContext( ZGDfiControlContext.ContextType.All );
    }

    
	
	public ZGDfiMotionPool motionPool { get { return _motionPool; } }
	public ZGDfiControl control { get { return _control; } }
}
