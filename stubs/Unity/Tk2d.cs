// Stand-in for 2D Toolkit: UI items clicked by SendMessage, sprites, text meshes, a scroll area
// and a text input, with no rendering.
using System;
using System.Linq;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    public GameObject sendMessageTarget;
    public string SendMessageOnClickMethodName;

    /// <summary>A click as a touch would give it: none on an inactive item or a disabled BoxCollider.</summary>
    public void SimulateClick()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if (!gameObject.activeInHierarchy || (box != null && !box.enabled)) return;
        if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnClickMethodName))
            sendMessageTarget.SendMessage(SendMessageOnClickMethodName);
    }
}

public class tk2dBaseSprite : MonoBehaviour
{
    public int SortingOrder;
    public Color color = Color.white;
}

public class tk2dSprite : tk2dBaseSprite
{
    public string spriteName;

    public void SetSprite(string name) { spriteName = name; }
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
    public Vector2 dimensions;
}

public class tk2dTextMesh : tk2dBaseSprite
{
    const float CharWidth = 20, LineHeight = 40;

    public string text = "";
    public Vector3 scale = Vector3.one;

    /// <summary>Rebuilds the mesh in 2D Toolkit; there is no mesh here.</summary>
    public void Commit() { }

    /// <summary>A size from the string: its longest line by its count of lines, at this scale.</summary>
    public Bounds GetEstimatedMeshBoundsForString(string str)
    {
        string[] lines = str.Split('\n');
        float width = lines.Max(l => l.Length) * CharWidth * scale.x;
        float height = lines.Length * LineHeight * scale.y;
        return new Bounds { extents = new Vector3(width / 2, height / 2, 0) };
    }
}

public class tk2dUIScrollableArea : MonoBehaviour
{
    public GameObject contentContainer;
    public float ContentLength;

    /// <summary>The depth of the lowest child of the content.</summary>
    public float MeasureContentLength()
    {
        return contentContainer.transform.children.Select(t => Math.Abs(t.localPosition.y)).DefaultIfEmpty(0).Max();
    }
}

public class tk2dUITextInput : MonoBehaviour
{
    public string Text = "";
}
