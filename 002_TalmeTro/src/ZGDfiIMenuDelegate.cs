/*
 * Returns whether it handled a screen-way click, with an optional context.
 */
using UnityEngine;
using JalriNor.Model;

internal interface ZGDfiIMenuDelegate
{
	bool TryHandleScreenWayClick(ZDirWay dirWay, object context = null);
}
