/*
 * Stand-in for the 2D Toolkit asset package (tk2d), which no registry serves: the text mesh, sprite,
 * camera and UI layout/scroll components with the members the game's scripts use.
 */
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text = string.Empty;
    public Color color = new Color(1, 1, 1, 1);
}

public class tk2dSprite : MonoBehaviour
{
    public Color color = new Color(1, 1, 1, 1);
    public string spriteName = string.Empty;
    public void SetSprite(string name) { spriteName = name; }
}

/// <summary>ZoomFactor is the camera's effective zoom: its own zoomFactor times the in-game zoom.</summary>
public class tk2dCamera : MonoBehaviour
{
    public float zoomFactor = 1f;
    public float ZoomFactorInGame = 1f;
    public float ZoomFactor { get { return zoomFactor * ZoomFactorInGame; } }
}

/// <summary>A UI layout's bounds, relative to its transform.</summary>
public class tk2dUILayout : MonoBehaviour
{
    public Vector3 bMin = new Vector3(0, -1, 0), bMax = new Vector3(1, 0, 0);
    public Vector3 GetMinBounds() { return transform.position + bMin; }
    public Vector3 GetMaxBounds() { return transform.position + bMax; }
}

public class tk2dUIScrollableArea : MonoBehaviour
{
    public GameObject contentContainer;
    public float ContentLength { get; set; }
}

public class tk2dUIBaseDemoController : MonoBehaviour
{
    protected void DoSetActive(Transform t, bool state)
    {
        t.gameObject.SetActive(state);
    }
}
