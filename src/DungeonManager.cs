/*
 * Generates a maze at Awake, before scripts with default order because of order -200, from a fixed
 * seed so each run gives the same layout. Each cell gets a 4-bit mask: 1 opens to x+1, 2 to y+1, 4
 * to x-1 and 8 to y-1. A cell's left and up bits are copied from its neighbours' right and down
 * bits, so shared edges always agree. The mask then picks which tile prefab is placed.
 */
using UnityEngine;

// This script creates a maze using tiles
[DefaultExecutionOrder(-200)]
public class DungeonManager : MonoBehaviour
{
    public int m_Width = 10;
    public int m_Height = 10;
    public float m_Spacing = 4.0f;
    /// <summary>
    /// Indexed by mask value 0..15; a null entry leaves that cell empty.
    /// </summary>
    public GameObject[] m_Tiles = new GameObject[16];

	// Use this for initialization
	void Awake ()
    {
        // Use a specific seed for reproducable value
        Random.InitState(23431);

        // Create data for maze
        int[] data = new int[m_Width * m_Height];

        for (int y = 0; y < m_Height; y++)
        {
            for (int x = 0; x < m_Width; x++)
            {
                bool left = false;
                bool up = false;

                // Check data in left cell
                if (x > 0)
                    left = !((data[x - 1 + y * m_Width] & 1) == 0);

                // Check data in up cell
                if (y > 0)
                    up = !((data[x + (y - 1) * m_Width] & 2) == 0);

                int selection = 0;

                if (left)
                    selection |= 4;
                if (up)
                    selection |= 8;

                // Edge cells never open outward, because the neighbour check fails on the last
                // column and row. Example: cell (0,0) with both random draws above 0.5 gets mask 1
                // | 2 = 3.
                if((x + 1 < m_Width) && Random.value > 0.5f)
                    selection |= 1;
                if((y + 1 < m_Height) && Random.value > 0.5f)
                    selection |= 2;

                data[x + y * m_Width] = selection;
            }
        }

        for (int iy = 0; iy < m_Height; iy++)
        {
            for (int ix = 0; ix < m_Width; ix++)
            {
                // With spacing 4, cell (2,1) is placed at (8, 0, 4).
                Vector3 pos = new Vector3(ix * m_Spacing, 0, iy * m_Spacing);
                if(m_Tiles[data[ix + iy * m_Width]] != null)
                    Instantiate(m_Tiles[data[ix + iy * m_Width]], pos, Quaternion.identity);
            }
        }
	}
}
