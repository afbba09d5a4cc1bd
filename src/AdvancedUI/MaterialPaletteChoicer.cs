/*
 * Chooses the palette the material-style UI takes its colours from. Each MaterialColorBehavior
 * asks for its colour when enabled and gets the colour of its ColorType in CurrentPalete. Asks that
 * come before the palette is parsed are skipped; Start then colours every behaviour in the scene.
 */
using UnityEngine;

namespace AdvancedUI
{
    public class MaterialPaletteChoicer : MonoBehaviour
    {
        public MaterialPalette Palette;
        public MaterialPalette.Palete CurrentPalete = MaterialPalette.Palete.Blue;

        private static MaterialPaletteChoicer instance;

        public static void SetColorToGameObject(GameObject target)
        {
            if (instance == null || !instance.Palette.IsInit)
            {
                return;
            }
            foreach (var behavior in target.GetComponents<MaterialColorBehavior>())
            {
                behavior.SetColor(instance.Palette.GetColor(instance.CurrentPalete, behavior.ColorType));
            }
        }

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            // Every Awake has run by now, so the palette is parsed.
            foreach (var behavior in FindObjectsOfType<MaterialColorBehavior>())
            {
                SetColorToGameObject(behavior.gameObject);
            }
        }
    }
}
