using Invector;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The game scene's map: the map camera rendering into a texture, following the hero as
    /// the HUD's minimap (MinimapController, with the boss cursor) and panned and zoomed as the full map
    /// (MapController, in MenuState.Minimap, with the legend beside it); and a few marked things of the
    /// grounds: a fountain (an AutoMapMarkCreator mark), a chest and a door with their marks, and a bot
    /// whose mark goes when it dies (MapMarkDestroyer). The boss the cursor points at is the one
    /// BossesController rolls (GameEnemies).
    /// </summary>
    /// <remarks>
    /// South-east of the spawn at the origin, off the others' ways: the bot at (4, -9), the fountain,
    /// chest and door at x 14 to 16. The full map spans x and z -20 to 20.
    /// </remarks>
    public static class GameMap
    {
        static GameObject mapMark, enemyMark, doorMark;

        public static void Build(GameSceneParts scene)
        {
            // The map camera looks straight down from MapHeight over the hero into the map texture.
            Camera camera = Make.Add<Camera>("MapCamera");
            camera.transform.position = new Vector3(0f, 50f, 0f);
            camera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
            camera.orthographic = true;
            camera.orthographicSize = 15f;
            camera.targetTexture = new RenderTexture(256, 256, 16) { name = "MapTexture" };
            MinimapController minimap = camera.gameObject.AddComponent<MinimapController>();
            minimap.MapHeight = 50f;
            scene.Player.minimapCtrl = minimap;

            // The HUD's minimap: the map texture, and the boss cursor turning about its middle with
            // the boss's picture at its tip, 85 units out (42.5 % of the minimap's width).
            RawImage view = Make.Ui("Minimap", scene.GamePanel.transform).AddComponent<RawImage>();
            view.texture = camera.targetTexture;
            minimap.MinimapContainer = (RectTransform)view.transform;
            minimap.MinimapContainer.sizeDelta = new Vector2(200f, 200f);
            minimap.BossCursor = (RectTransform)Make.Ui("BossCursor", view.transform).transform;
            minimap.BossImageCursor = (RectTransform)Make.Image("BossIcon", minimap.BossCursor).transform;
            minimap.BossImageCursor.localPosition = new Vector3(0f, 85f, 0f);

            // The full map: the same texture, panned and zoomed within the corners of the grounds.
            Transform panel = scene.MinimapPanel.transform;
            Make.Ui("MapView", panel).AddComponent<RawImage>().texture = camera.targetTexture;
            MapController map = Make.Add<MapController>("Map");
            map.mapCamera = camera;
            map.menuManager = scene.Menu;
            map.minZoom = 5f;
            map.camSpanSpeed = 0.05f;
            map.clampCamLeftBottom = Make.Object("MapCornerLeftBottom", map.transform).transform;
            map.clampCamLeftBottom.position = new Vector3(-20f, 0f, -20f);
            map.clampCamRightTop = Make.Object("MapCornerRightTop", map.transform).transform;
            map.clampCamRightTop.position = new Vector3(20f, 0f, 20f);

            // The legend beside the full map: one row a kind of mark.
            LegendController legend = Make.Ui("Legend", panel).AddComponent<LegendController>();
            legend.GridLayout = Make.Ui("LegendGrid", legend.transform).AddComponent<GridLayoutGroup>();
            legend.ItemPrefab = Make.Ui("LegendItem", legend.GridLayout.transform).AddComponent<LegendItem>();
            legend.ItemPrefab.mapMarkImage = Make.Image("MarkImage", legend.ItemPrefab.transform);
            legend.ItemPrefab.descriptionText = Make.Text("Description", legend.ItemPrefab.transform);
            legend.legendDataArray = new[]
            {
                Row("Boss", "mark_boss"),
                Row("Enemy", "mark_enemy"),
                Row("Chest", "mark_chest"),
                Row("Door", "mark_door"),
                Row("Fountain", "mark_fountain"),
            };

            // The marks: one prefab for AutoMapMarkCreator (the icon it sets), one for bots (gone at
            // their death), one for doors (the mark a child of its node).
            if (mapMark == null)
            {
                mapMark = EngineLoop.Prefab(() => Mark("MapMark"));
                enemyMark = EngineLoop.Prefab(() =>
                {
                    GameObject mark = Mark("EnemyMapMark");
                    mark.AddComponent<MapMarkDestroyer>();
                    return mark;
                });
                doorMark = EngineLoop.Prefab(() =>
                {
                    GameObject mark = Make.Object("DoorMapMark");
                    Mark("DoorMarkIcon").transform.SetParent(mark.transform, false);
                    return mark;
                });
            }

            Marked(Make.Object("Fountain"), new Vector3(14f, 0f, -4f), mapMark, "mark_fountain");

            Chest chest = Make.Add<Chest>("MapChest");
            chest.transform.position = new Vector3(14f, 0f, -14f);
            chest.chestLid = Make.Object("ChestLid", chest.transform).transform;
            chest.MapMark = Make.Add<SpriteRenderer>("ChestMapMark", chest.transform).gameObject;
            chest.MapMark.GetComponent<SpriteRenderer>().sprite = Make.Sprite("mark_chest");

            DoorController door = Make.Add<DoorController>("MapDoor");
            door.transform.position = new Vector3(16f, 0f, -8f);
            door.gameObject.AddComponent<BoxCollider>().size = new Vector3(2f, 3f, 0.2f);
            door.doorMapMark = doorMark.transform;

            GameObject bot = Make.Object("MarkedBot");
            bot.tag = "Enemy";
            bot.transform.position = new Vector3(4f, 0f, -9f);
            bot.AddComponent<CapsuleCollider>().center = new Vector3(0f, 1f, 0f);
            bot.AddComponent<Rigidbody>().isKinematic = true;
            bot.AddComponent<UnityEngine.AI.NavMeshAgent>();
            v_AIController ai = bot.AddComponent<v_AIController>();
            ai.maxHealth = 20f;
            ai.maxDetectDistance = 1f;
            Marked(bot, bot.transform.position, enemyMark, "mark_enemy");
        }

        static LegendData Row(string description, string mark)
        {
            return new LegendData { description = description, mapmark = Make.Sprite(mark) };
        }

        /// <summary>A map mark: the MapMark and the icon it shows.</summary>
        static GameObject Mark(string name)
        {
            GameObject mark = Make.Object(name);
            mark.AddComponent<MapMark>();
            mark.AddComponent<SpriteRenderer>();
            return mark;
        }

        static void Marked(GameObject owner, Vector3 position, GameObject markPrefab, string icon)
        {
            owner.transform.position = position;
            AutoMapMarkCreator creator = owner.AddComponent<AutoMapMarkCreator>();
            creator.mapMarkPrefab = markPrefab.GetComponent<MapMark>();
            creator.icon = Make.Sprite(icon);
        }
    }
}
