using UnityEngine;

/// <summary>
/// Marks a scene object whose sprite ResourceLoader loads from TexurePath.
/// </summary>
public class ImageData : MonoBehaviour
{
    public string TexurePath;
}
