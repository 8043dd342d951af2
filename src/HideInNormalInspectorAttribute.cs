using UnityEngine;

/// <summary>
/// Marks a field that the normal inspector should not draw (Box.props).
/// </summary>
public class HideInNormalInspectorAttribute : PropertyAttribute
{
}
