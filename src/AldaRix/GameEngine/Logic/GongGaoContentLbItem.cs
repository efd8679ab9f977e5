/*
 * Wraps one notice text label: SetPivot aligns the label, and CalcWidgetBounds sizes the row
 * widget to 554 wide and to the label's measured height.
 */
using UnityEngine;
namespace AldaRix.GameEngine.Logic
{
	public class GongGaoContentLbItem : MonoBehaviour
	{
		public UIWidget widget;
		public UILabel lb;
		private void OnDestroy()
		{
		}
		public void SetPivot(UIWidget.Pivot pivot)
		{
			this.lb.pivot = pivot;
		}
		public void CalcWidgetBounds()
		{
			Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(base.transform, this.lb.transform, false, false);
			this.widget.width = 554;
			this.widget.height = Mathf.RoundToInt(bounds.size.y);
		}
	}
}
