/*
 * Builds a titled radio group from JalriNorDhudItemSwitch items, one per entry, each given its own
 * index as its context. The switches read and write through this group's GetSwitchState and
 * SetSwitchState. Those map the index to the nullable selection held by the outer getter and
 * setter on the group's context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalriNor.DotNet;
using JalriNor;
using UnityEngine;

public class JalriNorDhudItemRadioGroup : JalriNorDhudItemBaseComposite 
{
	private bool _couldBeNone;
	private Func<object, int?> _getter;
	private Action<object, int?> _setter;
	private JalriNorDhudItemLabel _lblTitle;
	private JalriNorDhudItemSwitch[] _switches;
	
	public JalriNorDhudItemRadioGroup(string itemId, object context, string title, 
		IEnumerable<string> items, bool couldBeNone, Func<object, int?> getter, Action<object, int?> setter):
		base(itemId, context)
	{
		_lblTitle = new JalriNorDhudItemLabel(itemId + "_title", title);
		_switches = new JalriNorDhudItemSwitch[items.Count()];
		int count = 0;
		foreach (var item in items) 
		{
			string switchItemId = itemId + "_switch_" + count;
			_switches[count] = new JalriNorDhudItemSwitch(switchItemId, count, item, 
				GetSwitchState, SetSwitchState);
			++count;
		}
		
		_couldBeNone = couldBeNone;
		_getter = getter;
		_setter = setter;
		this.height = _lblTitle.height + _switches.SumFixed(x => x.height);
	}
	
	protected override IEnumerable<JalriNorDhudItem> EnItems ()
	{
		yield return _lblTitle;
		foreach (var sIt in _switches) 
		{
			yield return sIt;
		}
	}
	
	private bool GetSwitchState(object context)
	{
		// A switch is checked only if its index equals the selection, so a null selection checks
		// none.
		int switchIdx = (int)context;
		return switchIdx == _getter(this.context);
	}
	
	private void SetSwitchState(object context, bool isChecked)
	{
		int switchIdx = (int)context;
		// Clicking the selected switch clears the selection only when _couldBeNone is set;
		// otherwise nothing changes. Clicking any other switch selects its index.
		if (switchIdx == _getter(this.context)) 
		{
			if (_couldBeNone) {
				_setter(this.context, null);	
			}
		} else 
		{
			_setter(this.context, switchIdx);
		}
	}
}
