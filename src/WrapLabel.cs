using UnityEngine;

/// <summary>
/// Helper script to wrap an existing label, with limits on the length and direction.
/// </summary>
public class WrapLabel : MonoBehaviour
{
	public enum Direction
	{
		Horizontal,
		Vertical,
	}
	
	public Direction direction;
	public float spacing;
	public float maxLength;
	public UILabel lb1;
	public UILabel lb2;

	// Use this for initialization
	void Start ()
	{
	}

	[ContextMenu("Execute")]
	public  void Execute ()
	{
		var table = NGUITools.AddMissingComponent<UITable>(gameObject);
		table.direction = UITable.Direction.Down;

		switch ( direction )
		{
		case Direction.Horizontal:
		{
			// Zero columns makes the table lay both labels in a single row.
			table.columns = 0;
			table.padding.x = spacing;
			
			// lb2 gets what is left of maxLength after lb1's printed size, never below zero.
			float length = maxLength - lb1.printedSize.x;
			lb2.width = Mathf.Max( 0, Mathf.RoundToInt( length ) );
		}		
			break;
		case Direction.Vertical:
		{
			table.columns = 1;
			table.padding.y = spacing;
			
			float length = maxLength - lb1.printedSize.y;
			lb2.height = Mathf.Max( 0, Mathf.RoundToInt( length ) );
		}			
			break;
		}
		
		table.Reposition();
	}
}
