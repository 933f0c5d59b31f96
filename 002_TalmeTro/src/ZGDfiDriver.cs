/*
 * Per-GameObject container that holds at most one module per concrete type and forwards Unity's
 * Start, Update and OnDestroy to each module as Begin, Update and End. _isBegun records whether
 * Start has run. Modules added or removed after Start get Begin or End at once, while modules
 * added earlier wait for Start.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 驱动器
/// 用于驱动角色属性： 力学， 碰撞， 检测， 动画，力学等等, 接受模块属性变化，帧跳
/// 接受模块和全局变量
/// </summary>
class ZGDfiDriver : MonoBehaviour
{
	Dictionary<Type, ZGDfiDriverModule> _modules = new Dictionary<Type, ZGDfiDriverModule>();
	bool _isBegun = false;

	void Start()
	{
		_isBegun = true;
		foreach (var module in _modules.Values)
		{
			module.Begin();
		}
	}

	void OnDestroy()
	{
		_isBegun = false;
		foreach (var module in _modules.Values)
		{
			module.End();
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		foreach (var module in _modules.Values)
		{
			module.Update();
		}
	}

	public void AddModule<TModule>(TModule module) where TModule : ZGDfiDriverModule
	{
		Type type = typeof(TModule);
		// Keyed by the runtime type, not by TModule, so GetModule<T> finds the module only when T
		// is that exact class; adding a second module of the same type throws.
		_modules.Add(module.GetType(), module);
		
		if (_isBegun)
		{
			module.Begin();
		}
	}

	public void RemoveModule<TModule>(TModule module) where TModule : ZGDfiDriverModule
	{
		Type type = typeof(TModule);
		_modules.Remove(module.GetType());
		
		if (_isBegun)
		{
			module.End();
		}
	}

	public void RemoveAllModules()
	{
		// Calls End on every module whether or not Start has run, then empties the map.
		foreach (var module in _modules.Values)
		{
			module.End();
		}
		_modules.Clear();
	}

	public T GetModule<T>() where T : ZGDfiDriverModule
	{
		Type type = typeof(T);
		// Throws KeyNotFoundException when no module of exactly type T is present; TryGetModule
		// returns null instead.
		T module = _modules[type] as T;
		return module;
	}

	public T TryGetModule<T>() where T : ZGDfiDriverModule
	{
		Type type = typeof(T);
		T module = null;
		if (_modules.ContainsKey(type))
		{
			module = _modules[type] as T;
		}
		return module;
	}
}
