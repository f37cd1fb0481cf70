/*
 * Sizes the grid layout's square cells once at start, so that the given rows and the layout's
 * column count fit in a fraction of the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class DynamicGrid : MonoBehaviour {

	public int rows;

	public float percentOfCells = 0.8f;	

	void Start () {
		RectTransform rTrans = GetComponent<RectTransform>();
		GridLayoutGroup grLayGroup = GetComponent<GridLayoutGroup>();
		int cellHeight = (int)(rTrans.rect.height * percentOfCells) / rows;
		int cellWidth = (int)(rTrans.rect.width * percentOfCells) / grLayGroup.constraintCount;
		int cellSize = Mathf.Min(cellHeight, cellWidth);
		grLayGroup.cellSize = new Vector2(cellSize, cellSize);
		
		// With 80-pixel cells and 0.8, the offset is 80/24, truncated to 3, which gives 9-pixel
		// spacing.
		int offset = (int)(cellSize / ((percentOfCells * 30)));
		grLayGroup.spacing = new Vector2(offset * 3, offset * 3);
	}
}
