/*
 * A Graphic that draws nothing but still takes part in UI raycasts, so it can catch pointer events
 * over an invisible area.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Graphicを利用してイベントを受け取ることのできる、描画しないGraphic
/// </summary>
public class NonDrawingGraphic : Graphic
{
    public NonDrawingGraphic() : base()
    {
    }

    public override void SetMaterialDirty()
    {
        return;
    }

    public override void SetVerticesDirty()
    {
        return;
    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
    }
}
