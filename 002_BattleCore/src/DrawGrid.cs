/*
 * Draws an editor-only wire grid of wide × length cells while the object is selected, placing each
 * cell through ConvertSpos2Cpos; every tenth column is white and the rest yellow.
 */
using UnityEngine;

public class DrawGrid : MonoBehaviour
{
    public int wide = 108;
    public int length = 40;
    public float GridSize = 0.149f;
    public Vector3 ZuoShangJiao = Vector3.zero;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDrawGizmosSelected()
    {
        int j = 0;
        for (int i = 0; i < wide; i++)
        {
            // Columns 0, 10, 20 and so on get white.
            j = i % 10;
            if (j == 0)
            {
                Gizmos.color = Color.white;
            }
            else
            {
                Gizmos.color = Color.yellow;
            }
            for (int k = 0; k < length; k++)
            {
                Vector3 pos = ConvertSpos2Cpos(new Vector3(i, k));
                // The cube edge equals the cell spacing 1/GridSize, so neighbouring cubes touch.
                Gizmos.DrawWireCube(pos, new Vector3(1f / GridSize, 1f / GridSize, 1f / GridSize));
            }
        }
    }

    /// <summary>
    /// Scales grid coordinates by 1/GridSize and negates y so rows run downward from ZuoShangJiao;
    /// e.g. (2, 3) becomes (2/GridSize, -3/GridSize, 0) plus ZuoShangJiao, and any z is dropped.
    /// </summary>
    public Vector3 ConvertSpos2Cpos(Vector3 sPos)
    {
        sPos = new Vector3(sPos.x, -sPos.y, 0) / GridSize;
        Vector3 cPos = sPos + ZuoShangJiao;
        return cPos;
    }
}
