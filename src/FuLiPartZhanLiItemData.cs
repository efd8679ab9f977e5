/*
 * Holds one ZhanLi reward row: its config ID and gain state. GetStaticData reads the matching
 * FuLiZhanLiVO, and CompareTo orders rows for sorting.
 */
using System;

public class FuLiPartZhanLiItemData : IComparable
{
	public int ID = -1;

	public FuLiPartZhanLiGainState mZhanLiItemGainStates = FuLiPartZhanLiGainState.CanNotGain;

	public FuLiZhanLiVO GetStaticData (int id = -1)
	{
		if (id == -1)
		{
			id = this.ID;
		}
		else
		{
			this.ID = id;
		}
		return ConfigVO<FuLiZhanLiVO>.Instance.GetData (id);
	}

	/// <summary>
	/// Gained rows sort after all others, and other states sort in ascending enum order. Equal
	/// states sort by ascending needZhanli, and equal needZhanli returns 1, never 0.
	/// </summary>
	public int CompareTo (object obj)
	{
		FuLiPartZhanLiItemData fuLiPartZhanLiItemData = obj as FuLiPartZhanLiItemData;
		if (this.mZhanLiItemGainStates > fuLiPartZhanLiItemData.mZhanLiItemGainStates)
		{
			if (fuLiPartZhanLiItemData.mZhanLiItemGainStates == FuLiPartZhanLiGainState.Gained)
			{
				return -1;
			}
			return 1;
		}
		else if (this.mZhanLiItemGainStates < fuLiPartZhanLiItemData.mZhanLiItemGainStates)
		{
			if (fuLiPartZhanLiItemData.mZhanLiItemGainStates == FuLiPartZhanLiGainState.Gained)
			{
				return -1;
			}
			if (this.mZhanLiItemGainStates == FuLiPartZhanLiGainState.Gained)
			{
				return 1;
			}
			return -1;
		}
		else
		{
			FuLiZhanLiVO thisVO = this.GetStaticData (-1);
			FuLiZhanLiVO otherVO = fuLiPartZhanLiItemData.GetStaticData (-1);
			if (thisVO.needZhanli >= otherVO.needZhanli)
			{
				return 1;
			}
			return -1;
		}
	}
}
