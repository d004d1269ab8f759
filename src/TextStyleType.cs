/*
 * Text style categories for UI labels: titles, body text, buttons and large variants.
 */
using UnityEngine;

public enum TextStyleType
{
    TitleBig,
    TitleContent,
    Text,
    Button,
    BigContent,
    BigButton
}
