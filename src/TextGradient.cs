/*
 * Recolours every vertex of a UI graphic by height, blending from bottomColor at the lowest vertex
 * to topColor at the highest. ModifyMesh reads all vertices, finds the vertical range, then writes
 * back a colour for each. The colours are private fields, so the inspector cannot change them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[AddComponentMenu("UI/Effects/TextGradient")]
public class TextGradient : BaseMeshEffect
{
    //top
    private Color32 topColor = new Color32(255, 199, 55, 255);
    //bottom
    private Color32 bottomColor = new Color32(255, 184, 65, 255);

    public override void ModifyMesh(VertexHelper vh)
    {
        // While the effect is disabled, the mesh is left untouched.
        if (!IsActive())
        {
            return;
        }
                 
        int count = vh.currentVertCount;
        if (count == 0)
        {
            return;
        }
        List<UIVertex> vertices = new List<UIVertex>();
        for (int i = 0; i < count; i++)
        {
            UIVertex vertex = new UIVertex();
            vh.PopulateUIVertex(ref vertex, i);
            vertices.Add(vertex);
        }

        // Both limits start at the first vertex, so the else-if misses nothing: a vertex above the
        // maximum can't also be below the minimum.
        float maxY = vertices[0].position.y;
        float minY = vertices[0].position.y;
        for (int i = 1; i < count; i++)
        {
            float y = vertices[i].position.y;
            if (y > maxY)
            {
                maxY = y;
            }
            else if (y < minY)
            {
                minY = y;
            }
        }

        float height = maxY - minY;
        for (int i = 0; i < count; i++)
        {
            UIVertex vertex = vertices[i];
            // The blend factor is height relative to the range: with minY 0 and maxY 20, a vertex
            // at 10 gets 0.5, halfway between the two colours.
            Color32 color = Color32.Lerp(bottomColor, topColor, (vertex.position.y - minY) / height);
            vertex.color = color;
            vh.SetUIVertex(vertex, i);
        }
    }
}
