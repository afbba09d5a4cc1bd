/*
 * Marks a UI element with the palette shade it should use. On each enable it asks
 * MaterialPaletteChoicer to colour its GameObject, and SetColor writes the given colour to its
 * Image and Text.
 */
using UnityEngine;
using UnityEngine.UI;


namespace AdvancedUI
{
    public class MaterialColorBehavior : MonoBehaviour
    {
        public MaterialPalette.ColorType ColorType = MaterialPalette.ColorType.Primary;

        public void SetColor(Color color)
        {
            // When both components are present, both are coloured.
            if (GetComponent<Image>() != null)
            {
                GetComponent<Image>().color = color;
            }
            if (GetComponent<Text>() != null)
            {
                GetComponent<Text>().color = color;
            }
        }

        void Start()
        {
            
        }

        void OnEnable()
        {
            MaterialPaletteChoicer.SetColorToGameObject(gameObject);
        }

        void Update()
        {
        }
    }   

}
