// Stand-in for the tk2d sprite plug-in: sprites with a colour and text meshes with a text. Nothing is drawn.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    public Color color { get; set; } = Color.white;
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dTextMesh : MonoBehaviour
{
    public string text { get; set; } = "";
    /// <summary>The text last committed (what the mesh would show).</summary>
    public string shown = "";
    public void Commit() { shown = text; }
}
