/*
 * Holds the styles table that TextStyle indexes by the integer value of its TextStyleType, so an
 * entry's position in the array decides which type it serves.
 */
using UnityEngine;

// содержит данные о стилях
[System.Serializable]
public class TStyle {
    public TextStyleType type;
    public Color textColor;
    public int textSize;

    /// <summary>
    /// New entries start with a grey shadow and a grey outline, both turned on, and both with a
    /// zero offset.
    /// </summary>
    public bool useShadow = true;
    public Color shadowColor = Color.grey;
    public Vector2 shadowOffset;

    public bool useOutline = true;
    public Color outlineColor = Color.grey;
    public Vector2 outlineOffset;
}

// массив стилей
public class TextStylesBase : MonoBehaviour {
    // можно использовать для хранения информации о стилях
    public TStyle[] styles;
}
