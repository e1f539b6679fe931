using System;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;

[CustomPropertyDrawer(typeof(ArrayElementTitleAttribute))]
public class ArrayElementTitleDrawer : PropertyDrawer
{
    protected virtual ArrayElementTitleAttribute propertyAttribute
    {
        get { return (ArrayElementTitleAttribute)attribute; }
    }

    public override void OnGUI(Rect position, SerializedProperty property, GUIContent label)
    {
        try
        {
            SerializedProperty titleProperty = property.FindPropertyRelative(propertyAttribute.Varname);

            string newlabel = titleProperty.propertyType == SerializedPropertyType.Enum
                ? titleProperty.enumDisplayNames[titleProperty.enumValueIndex]
                : titleProperty.stringValue;
            if (!string.IsNullOrEmpty(newlabel))
                label.text = newlabel;
        }
        catch (Exception)
        {

        }
        EditorGUI.PropertyField(position, property, label, true);
    }

    public override float GetPropertyHeight(SerializedProperty property, GUIContent label)
    {
        return EditorGUI.GetPropertyHeight(property, label, true);
    }
}
#endif

public class ArrayElementTitleAttribute : PropertyAttribute
{
    public string Varname;

    public ArrayElementTitleAttribute(string ElementTitleVar)
    {
        Varname = ElementTitleVar;
    }
}
