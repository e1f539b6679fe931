/*
 * Exposes the UI element and menu groups through a static Link set in Awake.
 */
using UnityEngine;

public class GameInterface : MonoBehaviour
{

    public static GameInterface Link { get; private set; }

    public GI_UIElements GI_UIElements;

    public GI_Menu GI_Menu;

    void Awake()
    {
        Link = this;
    }
}
