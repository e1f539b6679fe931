/*
 * Inspector references for one offer wall panel: root object, text, button and image.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace OfferWall
{
    [Serializable]
    public class SubMenu
    {
        public GameObject Menu;
        public TextMeshProUGUI Text;
        public Button ActionButton;
        public Image Image;
    }
}
