/*
 * Serializable pair of a ZDirQuad direction and a gamepad cell position.
 */
using UnityEngine;

using System;

using JalriNor.UnityAux;
using JalriNor.Model;

[Serializable]
public class ZGDfiUiGamepadCellExplicitMove
{
	public ZDirQuad dirQuad;
	public Vector2 gamepadCellPos;
}
