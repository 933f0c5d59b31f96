/*
 * Base for achievement table cells: it holds the inspector-set cell type, the delegate that
 * handles reward claims and the list of grade markers that subclasses refresh.
 */
using System.Collections.Generic;
using JalriNor;
using JalriNor.Unity3d;
using UnityEngine;
using TalmeTro;


internal abstract class ZGDfiMenuPanelAchViewGenericCell : ZGDfi2DTableViewCell
{
	[SerializeField] DataAchCellType _achCellType;
	public ZGDfiIMenuPanelAchViewDelegate panelAchViewDelegate;
	public List<ZGDfiMenuPanelAchViewCellGradeInfo> gradeInfoList = new List<ZGDfiMenuPanelAchViewCellGradeInfo>();

	protected DataAchCellType achCellType {get {return _achCellType;}}

	protected override void DoStart()
	{
		switch (achCellType)
		{
				case DataAchCellType.DataMaxGrade0Cell: break;
				case DataAchCellType.DataMaxGrade2Cell: break;
				case DataAchCellType.Empty: break;
		}
	}


	public enum DataAchCellType
	{
		Empty = 0,
		DataMaxGrade0Cell = 1,
		DataMaxGrade2Cell = 2,
	}

	/// <summary>
	/// Pairs a cell type with a payload of any type; readers must cast content themselves.
	/// </summary>
	public class AchCellData
	{
		public DataAchCellType dataAchCellType;
		public object content;

		public AchCellData(DataAchCellType dataAchCellType, object content)
		{
			this.dataAchCellType = dataAchCellType;
			this.content = content;
		}
	}
}
