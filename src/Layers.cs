/*
 * Holds Unity layer names, their indices, single-bit masks made by shifting 1 left by each index,
 * and one ContactFilter2D per layer. Each filter enables layer-mask filtering with that layer's
 * mask alone. The three groups must stay in step, and each index must match the project's layer
 * settings for the masks and filters to select the intended layer.
 */
using UnityEngine;

public static class Layers
{
    // layer name
    public const string DEFAULT = "Default";
    public const string TRANSPARENT_FX = "TransparentFX";
    public const string IGNORE_RAYCAST = "Ignore Raycast";
    public const string WATER = "Water";
    public const string UI = "UI";
    public const string MINI_MAP = "MiniMap";
    public const string COLLIDER_BUTTON = "ColliderButton";

    // layer int
    public const int DEFAULT_INT = 0;
    public const int TRANSPARENT_FX_INT = 1;
    public const int IGNORE_RAYCAST_INT = 2;
    public const int WATER_INT = 4;
    public const int UI_INT = 5;
    public const int MINI_MAP_INT = 8;
    public const int COLLIDER_BUTTON_INT = 9;

    // layer mask
    public const int DEFAULT_MASK = 1 << DEFAULT_INT;
    public const int TRANSPARENT_FX_MASK = 1 << TRANSPARENT_FX_INT;
    public const int IGNORE_RAYCAST_MASK = 1 << IGNORE_RAYCAST_INT;
    public const int WATER_MASK = 1 << WATER_INT;
    public const int UI_MASK = 1 << UI_INT;
    public const int MINI_MAP_MASK = 1 << MINI_MAP_INT;
    public const int COLLIDER_BUTTON_MASK = 1 << COLLIDER_BUTTON_INT;

    // contact filter 2d
    public static readonly ContactFilter2D DEFAULT_FILTER2D = new ContactFilter2D()
    {
        useLayerMask = true,
        layerMask = new LayerMask() { value = DEFAULT_MASK }
    };
    public static readonly ContactFilter2D TRANSPARENT_FX_FILTER2D = new ContactFilter2D()
    {
        useLayerMask = true,
        layerMask = new LayerMask() { value = TRANSPARENT_FX_MASK }
    };
    public static readonly ContactFilter2D IGNORE_RAYCAST_FILTER2D = new ContactFilter2D()
    {
        useLayerMask = true,
        layerMask = new LayerMask() { value = IGNORE_RAYCAST_MASK }
    };
    public static readonly ContactFilter2D WATER_FILTER2D = new ContactFilter2D()
    {
        useLayerMask = true,
        layerMask = new LayerMask() { value = WATER_MASK }
    };
    public static readonly ContactFilter2D UI_FILTER2D = new ContactFilter2D()
    {
        useLayerMask = true,
        layerMask = new LayerMask() { value = UI_MASK }
    };
    public static readonly ContactFilter2D MINI_MAP_FILTER2D = new ContactFilter2D()
    {
        useLayerMask = true,
        layerMask = new LayerMask() { value = MINI_MAP_MASK }
    };
    public static readonly ContactFilter2D COLLIDER_BUTTON_FILTER2D = new ContactFilter2D()
    {
        useLayerMask = true,
        layerMask = new LayerMask() { value = COLLIDER_BUTTON_MASK }
    };
}
