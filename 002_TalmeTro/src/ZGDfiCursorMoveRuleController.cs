/*
 * Picks the cell a cursor should move to in one of four directions. GetNextCell keeps every cell
 * whose offset from the focused cell passes that direction's test in _moveFuncs and the caller's
 * restriction, if any. It then returns the candidate with the smallest weighted distance from
 * GetFocalLength, using that direction's divisors in _moveRules, or null when no cell qualifies.
 */
using System;
using System.Collections.Generic;
using JalriNor.Model;
using UnityEngine;

internal static class ZGDfiCursorMoveRuleController
{
    private static readonly Dictionary<ZDirQuad, Func<Vector2, bool>> _moveFuncs;
    private static readonly Dictionary<ZDirQuad, ZGDfiUiCursorMoveRule> _moveRules;

    static ZGDfiCursorMoveRuleController()
    {
		_moveFuncs = new Dictionary<ZDirQuad, Func<Vector2, bool>>();
		_moveRules = new Dictionary<ZDirQuad, ZGDfiUiCursorMoveRule>();

        // Up and Down accept any cell above or below whatever its x; Right and Left also need
        // |y/x| < 1, a 45-degree cone, and the x test runs first so the division never sees x = 0.
        _moveFuncs.Add(ZDirQuad.Up, (item) => { return item.y > 0; });
        _moveFuncs.Add(ZDirQuad.Right, (item) => { return item.x > 0 && Mathf.Abs(item.y / item.x) < 1; });
        _moveFuncs.Add(ZDirQuad.Down, (item) => { return item.y < 0; });
        _moveFuncs.Add(ZDirQuad.Left, (item) => { return item.x < 0 && Mathf.Abs(item.y / item.x) < 1; });

        // Horizontal moves divide x by 7, so a cell far along the row beats one slightly off it;
        // vertical moves divide y by 1.25.
        _moveRules.Add(ZDirQuad.Up, new ZGDfiUiCursorMoveRule(1, 1.25f));
        _moveRules.Add(ZDirQuad.Right, new ZGDfiUiCursorMoveRule(7, 1));
        _moveRules.Add(ZDirQuad.Down, new ZGDfiUiCursorMoveRule(1, 1.25f));
        _moveRules.Add(ZDirQuad.Left, new ZGDfiUiCursorMoveRule(7, 1));
    }

    public static ZGDfiUiGridCellBase GetNextCell(ZGDfiUiGridCellBase focusedCell, ZDirQuad dirQuad,
        IEnumerable<ZGDfiUiGridCellBase> gamepadCells, 
        Dictionary<ZDirQuad, Func<Vector2, bool>> moveRestrictions)
	{
        // World positions, not local ones; z is dropped in the tests and in the distance.
        Vector3 focusLocalPos = new Vector3(
            focusedCell.transform.position.x,
            focusedCell.transform.position.y,
            focusedCell.transform.position.z);

		Dictionary<ZGDfiUiGridCellBase, float> candidateCellFocalLengths = new Dictionary<ZGDfiUiGridCellBase, float>();
        Func<Vector2, bool> moveFunc = _moveFuncs[dirQuad];
        Func<Vector2, bool> restFunc = (a) => { return true; };

        if (moveRestrictions.ContainsKey(dirQuad))
        {
            restFunc = moveRestrictions[dirQuad];
        }

		foreach(ZGDfiUiGridCellBase gridCell in gamepadCells)
		{
            // Skips the focused cell and any cell at exactly its position.
            if(gridCell.gameObject.transform.position == focusedCell.gameObject.transform.position)
			{
				continue;
			}

            Vector3 targetLocalPos = new Vector3(
                gridCell.transform.position.x,
                gridCell.transform.position.y,
                gridCell.transform.position.z);

			Vector3 relativePos = targetLocalPos - focusLocalPos;

            if (moveFunc((Vector2)relativePos) && restFunc((Vector2)relativePos))
			{
    			float focalLength = GetFocalLength(gridCell.gameObject.transform.name, relativePos, dirQuad);
				// Add throws if gamepadCells yields the same cell twice.
				candidateCellFocalLengths.Add(gridCell, focalLength);
			}		
		}

        ZGDfiUiGridCellBase targetCell = null;

		if(candidateCellFocalLengths.Count > 0)
		{
			float minFocalLength = float.MaxValue;
			foreach(ZGDfiUiGridCellBase cell in candidateCellFocalLengths.Keys)
			{
				float thisCellFocalLength = candidateCellFocalLengths[cell];
				// Strict less-than keeps the first of equally distant cells in dictionary
				// enumeration order.
				if(thisCellFocalLength < minFocalLength) 
				{
					minFocalLength = thisCellFocalLength;
					targetCell = cell;
				}
			}
		}
		return targetCell;
	}
		
	private static float GetFocalLength(string trName, Vector3 relativePos, ZDirQuad dirQuad)
	{
		var rule = _moveRules[dirQuad];
		// Example: moving Right, (70, 0) scores sqrt(100) = 10 and (14, 5) scores sqrt(4 + 25) ≈
		// 5.4, so the second wins; moving Up, (0, 50) scores 40 and (30, 10) about 31.0.
		float result = (float)Math.Sqrt(Mathf.Pow(relativePos.x, 2) / Mathf.Pow(rule.a, 2) + 
			Mathf.Pow(relativePos.y, 2) / Mathf.Pow(rule.b, 2));
		return result;
	}
}
