/*
 * Adds five numeric entries under the "Sync" group of a debug menu, each reading and writing one
 * static field of TalmeTro.ZConst. Each entry's getter reads the live field on every call, so
 * values changed elsewhere still show up. Each setter writes the new value straight back, so later
 * readers of that field see it. The context argument passed to both lambdas is ignored.
 */
using UnityEngine;
using JalriNor.Global.Dhud;

internal class ZGDfiDhudModuleSync : ZDhudModule
{
	protected override void DoSetup()
	{
		menuBuilder.AddEditFloat("Sync/Off blinkX", null, (object xContext) =>
		{
			return TalmeTro.ZConst.syncActorOffsetBlinkX;
		}, (object xContext, float xVal) =>
		{
			TalmeTro.ZConst.syncActorOffsetBlinkX = xVal;
		}, 0f, TalmeTro.ZConst.syncActorOffsetBlinkX + 2f);
		menuBuilder.AddEditFloat("Sync/Off blinkY", null, (object xContext) =>
		{
			return TalmeTro.ZConst.syncActorOffsetBlinkY;
		}, (object xContext, float xVal) =>
		{
			TalmeTro.ZConst.syncActorOffsetBlinkY = xVal;
		}, 0f, TalmeTro.ZConst.syncActorOffsetBlinkY + 1f);
		menuBuilder.AddEditFloat("Sync/Off chaseX", null, (object xContext) =>
		{
			return TalmeTro.ZConst.syncActorOffsetChaseX;
		}, (object xContext, float xVal) =>
		{
			TalmeTro.ZConst.syncActorOffsetChaseX = xVal;
		}, 0f, TalmeTro.ZConst.syncActorOffsetChaseX + 1f);
		menuBuilder.AddEditFloat("Sync/Vel ch min", null, (object xContext) =>
		{
			return TalmeTro.ZConst.syncActorChaseVelocityMin;
		}, (object xContext, float xVal) =>
		{
			TalmeTro.ZConst.syncActorChaseVelocityMin = xVal;
		}, 0f, TalmeTro.ZConst.syncActorChaseVelocityMin + 1f);
		menuBuilder.AddEditFloat("Sync/Vel ch max", null, (object xContext) =>
		{
			return TalmeTro.ZConst.syncActorChaseVelocityMax;
		}, (object xContext, float xVal) =>
		{
			TalmeTro.ZConst.syncActorChaseVelocityMax = xVal;
		}, 0f, TalmeTro.ZConst.syncActorChaseVelocityMax + 1f);
	}
}
