/*
 * Copies one entry of the scene's TextStylesBase onto the Text component on this object. Awake
 * finds the style table, picks the entry whose index equals the integer value of type, and sets
 * font size and color. It then adds, updates or removes the Shadow and Outline components so they
 * match that entry. Because of ExecuteInEditMode this also runs in the editor, and with isTest set
 * the style is reapplied every frame, so edits to the table show at once.
 */
using UnityEngine.UI;
using UnityEngine;

[ExecuteInEditMode]
public class TextStyle : MonoBehaviour {
	/// <summary>
	/// The integer value of this enum is used as an index into styles, so the order of the enum and
	/// the order of the array must agree, and the value must be less than the array length.
	/// </summary>
	public TextStyleType type;

    // для дебага генерирует сдвиг отбрасываемой тени в части параметров - смотреть ниже
    public bool isTest;

    Text text;
    Shadow shadow;
    Outline outline;

    TextStylesBase styleBase;

    TStyle style;

    void Awake () {
        //инициализация компонентов скрипта
        text = GetComponent<Text>();
        // Takes the first TextStylesBase found in the scene; if there is none, ApplyParams returns
        // without touching the text.
        styleBase = FindObjectOfType<TextStylesBase>();

        //вызов метода применения параметров
        ApplyParams();
    }

    private void ApplyParams() {
        // проверка на присутствие компонента базы стилей
        if (styleBase == null)
            return;

        // запись информации о параметра стиле
        style = styleBase.styles[(int)type];

        // изменение параметров размера и цвета текста
        text.fontSize = style.textSize;
        text.color = style.textColor;

        // считывания компоненом тени для текста
        shadow = GetComponent<Shadow>();

        // проверка на энейбл тени в базе стилей
        if (style.useShadow) {
            // если компонента компонента тени не найден - добавить
            if (shadow == null)
                shadow = gameObject.AddComponent<Shadow>();

            // изменить цвет и отступ тени относительно базы стилей
            shadow.effectColor = style.shadowColor;
            shadow.effectDistance = style.shadowOffset;
        }
        else {
            // если тень выключена в базе стиля
            // в случае найденного компонента тени - НЕМЕДЛЕННО удаляем
            // (для проигрывания в инспекторе именно Immediate метод)
            if (shadow != null)
                DestroyImmediate(shadow);
        }

        // так же как и тень, с контуром происходят те же манипуляции
        outline = GetComponent<Outline>();

        // The outline gets the same treatment as the shadow: it is added if missing, colored and
        // offset from the entry, or destroyed at once when the entry turns it off.
        if (style.useOutline) {
            if (outline == null)
                outline = gameObject.AddComponent<Outline>();

            outline.effectColor = style.outlineColor;
            outline.effectDistance = style.outlineOffset;
        }
        else {
            if (outline != null)
                DestroyImmediate(outline);
        }
    }

    /// <summary>
    /// Reapplying every frame is only done while isTest is on; otherwise the style is applied once
    /// in Awake.
    /// </summary>
    void Update () {
        if(isTest)
            ApplyParams();
    }
}
