using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Scene building helpers
/// <para> Description: Builds objects as Unity's scene loader would: GameObjects, components, and their serialized fields set by reflection </para>
/// </summary>
public static class Build
{
    #region Constants

    private const BindingFlags INSTANCE_FIELDS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    #endregion

    #region Objects

    /// <summary>
    /// A root canvas over the whole screen, its centre at the centre of the 1136 x 640 screen, and an EventSystem.
    /// </summary>
    public static GameObject Canvas(string name_)
    {
        GameObject canvas = new GameObject(name_, typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster));
        canvas.transform.localPosition = new Vector3(Transform.SCREEN_SIZE.x / 2, Transform.SCREEN_SIZE.y / 2);
        new GameObject("EventSystem", typeof(EventSystem), typeof(StandaloneInputModule));
        return canvas;
    }

    /// <summary>
    /// A new child holding the components.
    /// </summary>
    public static GameObject Child(Component parent_, string name_, params Type[] components_)
    {
        GameObject child = new GameObject(name_, components_);
        child.transform.SetParent(parent_ == null ? null : parent_.transform, false);
        return child;
    }

    /// <summary>
    /// A new child carrying the component, as Unity's menu creates it: a Button or Toggle with an Image and a child Text label,
    /// a ScrollRect with its content, an InputField with an Image.
    /// </summary>
    public static Component Child(Component parent_, string name_, Type component_)
    {
        if (component_ == typeof(GameObject) || typeof(Transform).IsAssignableFrom(component_))
        {
            return Child(parent_, name_).transform;
        }
        GameObject child = Child(parent_, name_);
        if (typeof(Selectable).IsAssignableFrom(component_))
        {
            child.AddComponent<Image>();
        }
        Component component = child.AddComponent(component_);
        if (component is Button || component is Toggle)
        {
            ((Selectable)component).targetGraphic = child.GetComponent<Image>();
            Child(component, "Text", typeof(Text));
        }
        if (component is ScrollRect)
        {
            ((ScrollRect)component).content = (RectTransform)Child(component, "Content").transform;
        }
        return component;
    }

    public static T Child<T>(Component parent_, string name_) where T : Component
    {
        return (T)Child(parent_, name_, typeof(T));
    }

    /// <summary>
    /// A blank sprite of the given size.
    /// </summary>
    public static Sprite BlankSprite(string name_, int width_ = 100, int height_ = 100)
    {
        Texture2D texture = new Texture2D(width_, height_);
        texture.name = name_;
        return Sprite.Create(texture, new Rect(0, 0, width_, height_), new Vector2(0.5f, 0.5f));
    }

    #endregion

    #region Fields

    /// <summary>
    /// Sets a field of the object (or of one of its base classes) by name.
    /// </summary>
    public static void Set(object target_, string field_, object value_)
    {
        FindField(target_.GetType(), field_).SetValue(target_, value_);
    }

    /// <summary>
    /// Reads a field of the object (or of one of its base classes) by name.
    /// </summary>
    public static T Get<T>(object target_, string field_)
    {
        return (T)FindField(target_.GetType(), field_).GetValue(target_);
    }

    /// <summary>
    /// Fills each serialized field left unset that holds a component or a GameObject with a new child named after the field,
    /// carrying that component; the scripts created that way are filled too.
    /// </summary>
    public static void Fill(Component component_, params string[] skip_)
    {
        for (Type type = component_.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
        {
            foreach (FieldInfo field in type.GetFields(INSTANCE_FIELDS))
            {
                bool isSerialized = field.IsPublic || field.IsDefined(typeof(SerializeField), true);
                bool isReference = field.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(field.FieldType);
                if (!isSerialized || !isReference || Array.IndexOf(skip_, field.Name) >= 0)
                {
                    continue;
                }
                UnityEngine.Object value = (UnityEngine.Object)field.GetValue(component_);
                if (value != null)
                {
                    continue;
                }
                Component created = Child(component_, field.Name.TrimStart('_'), field.FieldType);
                field.SetValue(component_, field.FieldType == typeof(GameObject) ? (object)created.gameObject : created);
                if (created is MonoBehaviour && created.GetType().Assembly != typeof(MonoBehaviour).Assembly)
                {
                    Fill(created);
                }
            }
        }
    }

    /// <summary>
    /// A new child carrying the script, its fields filled.
    /// </summary>
    public static T Script<T>(Component parent_, string name_, params string[] skip_) where T : MonoBehaviour
    {
        T script = Child(parent_, name_).AddComponent<T>();
        Fill(script, skip_);
        return script;
    }

    /// <summary>
    /// Puts the objects of the fields under the holder of the holder field, as the scene nests them.
    /// </summary>
    public static void MoveInto(Component target_, string holder_, params string[] fields_)
    {
        Transform holder = Get<GameObject>(target_, holder_).transform;
        foreach (string field in fields_)
        {
            Get<Component>(target_, field).transform.SetParent(holder, false);
        }
    }

    private static FieldInfo FindField(Type type_, string field_)
    {
        for (Type type = type_; type != null; type = type.BaseType)
        {
            FieldInfo field = type.GetField(field_, INSTANCE_FIELDS);
            if (field != null)
            {
                return field;
            }
        }
        throw new MissingFieldException(type_.Name, field_);
    }

    #endregion
}
