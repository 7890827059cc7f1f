using UnityEngine;

public class AnimatedTextureExtendedUV : MonoBehaviour
{ 

	public int rowNumber; // 	< Starting row of the texture (row index)
	public int colNumber; // 	< Starting column of the texture (column index)
	private Vector2 offset;

	public int colCount = 4;  	//< How many different columns that need to cycle in the texture
	public int rowCount = 4;  	//< How many different rows that need to cycle in the texture
	public int totalCells = 4;	// < Number of columns x rows in this case 16 or smaller if not cover full texture

	public int fps = 10; 	//< Speed of the animation.

	void Update () 
	{
		SetSpriteAnimation(colCount,rowCount,rowNumber,colNumber,totalCells,fps);
	}

	void SetSpriteAnimation(int colCount, int rowCount, int rowNumber, int colNumber,int totalCells, int fps)
	{  

		// Frame from elapsed time: at 10 fps, 2.35 s gives 23, and 23 % 4 cells gives 3. A
		// totalCells of 0 throws.
		int index = (int)(Time.time*fps);
		// Repeat when exhausting all cells
		index=index%totalCells;

		float sizeX = 1.0f/colCount;
		float sizeY = 1.0f/rowCount;

		// Size of a single cell
		Vector2 size = new Vector2(sizeX,sizeY);

		// Split into horizontal and vertical index
		// v coordinate is the bottom of the image in opengl so we need to invert.
		int uIndex = index%colCount; 
		// With colCount 4, index 6 is column 2, row 1.
		int vIndex = index/colCount; 

		// Build offset
		float offsetX = (uIndex + colNumber)*size.x;
		// Rows count down from the top: one cell 0.25 high at row 1 gives 1 - 0.25 - 0.25 = 0.5.
		float offsetY = 1.0f - size.y - (vIndex + rowNumber)*size.y;

		Vector2 offset = new Vector2(offsetX, offsetY);

		// Offset and scale are rewritten on this renderer's material every frame.
		GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", offset );
		GetComponent<Renderer>().material.SetTextureScale  ("_MainTex", size );
	}
}
