/*
 * Builds the run scene entirely in code: the runner's object tree with its animator, weapon
 * holders, effect holders and trigger volumes, plus the camera and the manager components. The
 * controller, data manager and patch randomizer are added to Player before the three sphere-volume
 * objects, so each volume's component can be handed direct references to them. The data manager
 * then receives references to the objects made along the way. Child creates each named object at
 * its parent's origin, and AddSphere gives an object a sphere collider.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Start
{
    /// <summary>
    /// The "LightMap" scene (a run): the runner with his parts and colliders, the camera, the pool and
    /// gameGeneral. Created in this order: the pool starts first (it loads the patches the runner's
    /// managers use), and gameGeneral's Awake, last, finds the runner and opens the run's screen.
    /// </summary>
    public static class LightMapScene
    {
        static readonly string[] fxNames = { "fx_tanshe", "fx_huichen01", "fx_huichen", "fx_qiliu", "fx_xuanyun", "fx_huoyan",
            "fx_hp", "fx_baohuzhao", "fx_jiasuhuoyan", "fx_yanwu", "fx_qicheweiyan" };

        public static void Build()
        {
            new GameObject("_pool").AddComponent<Pool>();

            GameObject cam = new GameObject("Main Camera");
            cam.AddComponent<Camera>();
            cam.AddComponent<CameraControllerCS>();

            GameObject player = new GameObject("Player");
            Transform rotation = Child(player.transform, "PlayerRotation");
            Transform mesh = Child(rotation, "PlayerMesh");
            Transform anim = Child(mesh, "Prisoner(MecAnim)");
            // one animator layer per AnimLayer, in its order (Base = 0)
            anim.gameObject.AddComponent<Animator>().layerNames = string.Join(",", System.Enum.GetNames(typeof(AnimLayer)));
            GameObject body = Child(anim, "Prisoner").gameObject;
            body.AddComponent<SkinnedMeshRenderer>().material.SetColor("_Color", Color.white);
            Transform zs = Child(anim, "zs");
            Child(player.transform, "BlobShadowPlane");

            // weaponLists[i] is shown in animator layer i + 1.
            List<Transform> weapons = new List<Transform>();
            // Enum.GetValues yields the values in ascending order, so skipping Base and appending
            // the rest puts Kart (4) at weapons[3]; each holder is named after its layer and sits
            // under PlayerMesh.
            foreach (AnimLayer layer in System.Enum.GetValues(typeof(AnimLayer)))
                if ((int)layer > 0)
                    weapons.Add(Child(mesh, layer.ToString()));
            List<Transform> fx = new List<Transform>();
            // Index i of fx_List is the holder named fxNames[i], so the array's order is the index
            // order the data manager receives.
            foreach (string name in fxNames)
                fx.Add(Child(rotation, name));

            GameObject front = Child(player.transform, "PlayerFrontCollider").gameObject;
            CapsuleCollider frontCollider = front.AddComponent<CapsuleCollider>();
            frontCollider.isTrigger = true;
            // A centre of 10 and a height of 20 make the capsule span local y 0 to 20 with radius
            // 4; as a trigger it reports overlaps without blocking movement.
            frontCollider.center = new Vector3(0, 10, 0);
            frontCollider.radius = 4;
            frontCollider.height = 20;
            front.AddComponent<PlayerFrontColliderScriptCS>();

            GameObject magnetism = Child(player.transform, "Magnetism").gameObject;
            magnetism.AddComponent<Magnetism>();
            GameObject xiaofeichuan = Child(magnetism.transform, "Xiaofeichuan").gameObject;
            // the little airship that a magnet pulls pick-ups into flies above the runner's head
            xiaofeichuan.transform.localPosition = new Vector3(0, 40, 0);

            ControllerScriptCS controller = player.AddComponent<ControllerScriptCS>();
            controller.weaponLists = weapons;
            GameDataManager data = player.AddComponent<GameDataManager>();
            PatchesRandomizerCS patches = player.AddComponent<PatchesRandomizerCS>();
            player.AddComponent<CheckPointsMainCS>();
            player.AddComponent<SwipeControlsCS>();

            GameObject powerups = Child(player.transform, "PowerupsCollider").gameObject;
            // The three volumes have radii of 100 for pick-ups, 140 for near obstacles and 600 for
            // dynamic objects, and only the 600 sphere is not a trigger.
            AddSphere(powerups, 100, true);
            PowerupCollider powerupCollider = powerups.AddComponent<PowerupCollider>();
            powerupCollider.gameDataManager = data;
            powerupCollider.controllerScriptCS = controller;
            powerupCollider.Xiaofeichuan = xiaofeichuan;

            GameObject near = Child(player.transform, "Near_ObsCollider").gameObject;
            AddSphere(near, 140, true);
            Near_ObsCollider nearCollider = near.AddComponent<Near_ObsCollider>();
            nearCollider.gameDataManager = data;
            nearCollider.controllerScriptCS = controller;
            nearCollider.patchesRandomizerCS = patches;

            GameObject dynamic = Child(player.transform, "DynamicObjCollider").gameObject;
            AddSphere(dynamic, 600, false);
            DynamicObjCollider dynamicCollider = dynamic.AddComponent<DynamicObjCollider>();
            dynamicCollider.gameDataManager = data;
            dynamicCollider.controllerScriptCS = controller;
            dynamicCollider.patchesRandomizerCS = patches;

            data.magnetism = magnetism;
            data.powerupsCollider = powerups;
            data.player = body;
            data.playerFrontCollider = frontCollider;
            data.zs = zs;
            data.fx_List = fx;

            new GameObject("gameGeneral").AddComponent<gameGeneral>();
        }

        static Transform Child(Transform parent, string name)
        {
            Transform t = new GameObject(name).transform;
            // Setting the parent keeps the world position, so the local position is zeroed
            // afterwards to put the child at its parent's origin.
            t.parent = parent;
            t.localPosition = Vector3.zero;
            return t;
        }

        static void AddSphere(GameObject go, float radius, bool isTrigger)
        {
            SphereCollider sphere = go.AddComponent<SphereCollider>();
            sphere.radius = radius;
            sphere.isTrigger = isTrigger;
        }
    }
}
