/*
 * Registers a builder delegate with Engine under each of the three scene names; each builder
 * creates that scene's root objects and wires their references to one another.
 */
using UnityEngine;

namespace Start
{
    /// <summary>
    /// The scenes the game loads by name, each built from the root objects it holds.
    /// </summary>
    public static class Scenes
    {
        public static void Register()
        {
            Engine.RegisterScene("checkversion", () =>
            {
                new GameObject("GameController", typeof(GameController));
                GameObject ui = new GameObject("UIController");
                // UICamera, HUDText and FingerController become children of UIController carrying
                // the components that Shell.ScreenHolders skips, so only the other children are
                // listed as screens.
                GameObject cam = new GameObject("UICamera", typeof(Camera), typeof(UICamera));
                cam.transform.parent = ui.transform;
                GameObject hud = new GameObject("HUDText", typeof(HUDText));
                hud.transform.parent = ui.transform;
                ui.AddComponent<UIController>().hudText = hud.GetComponent<HUDText>();
                GameObject finger = new GameObject("finger");
                GameObject guide = new GameObject("FingerController");
                guide.transform.parent = ui.transform;
                // The finger sits under the guide, and the guide's finger field is set below
                // because Shell reads that object's activeSelf.
                finger.transform.parent = guide.transform;
                guide.AddComponent<FingerController>().finger = finger;
            });
            Engine.RegisterScene(GameController.MAIN_SCENCE, () => new GameObject("General", typeof(General)));
            Engine.RegisterScene(GameController.LIGHTMAP_SCENCE, LightMapScene.Build);
        }
    }
}
