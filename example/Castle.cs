using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// Build index 0, the castle. The player spawns at the origin facing north (+z) along a clear
    /// corridor: the door is 3 units east, the ladder 3 units west, a loose crate 3 units south with
    /// the GovDoor behind it, and north lie the Gate zone (z 9), the floor-2 trigger (z 14), the
    /// Courtyard zone (z 20), the lit zone with its sign and fading buttons (z 28), and the floor-3
    /// and floor-1 triggers (z 34, 38). The ghosts stand south-east, the Checkpoint figure walks at
    /// x 20 and the MoveDestination guide at x -20.
    /// </summary>
    public static class Castle
    {
        public static void Build()
        {
            Box(Obj("Floor", null, 0f, -0.5f, 0f), 200f, 1f, 200f);
            // Created before the UI, so its Start finds the Player before MainMenu's Start hides it.
            Obj("Compass", null).AddComponent<CompassManager>();
            SceneLoader loader = Loader();
            FirstPersonController player = Player(0f, 0f);

            // A pivot door: it turns about its middle, so the ray finds it open or closed.
            GameObject door = Obj("Door", null, 3f, 0f, 0f);
            GameObject panel = Obj("Panel", door, 0f, 1f, 0f);
            Box(panel, 0.2f, 2f, 1.5f);
            panel.tag = "Door";
            panel.layer = 9;
            door.AddComponent<Door>();
            GameObject audio = Obj("Audio", door);
            audio.AddComponent<AudioSource>();
            audio.AddComponent<AudioPlayer>().m_arrClips = new[] { Art<AudioClip>("door creak") };

            GameObject ladder = Obj("Ladder", null, -3.5f, 2.5f, 0f);
            Box(ladder, 1f, 5f, 2f);
            ladder.AddComponent<ClimbLadder>();
            Obj("top", ladder, 0f, 1.5f, 0f);
            Box(Obj("Ladder Wall", null, -4.5f, 5f, 0f), 1f, 10f, 4f);

            GameObject crate = Obj("Crate", null, 0f, 0.5f, -3f);
            Box(crate, 1f, 1f, 1f);
            crate.AddComponent<Rigidbody>().drag = 2f;
            GovDoor(0f, -4.5f);

            // Waypoints and the objective arrow.
            GameObject waypoints = Obj("Waypoints", null);
            var floors = new[] { new[] { new Vector3(0f, 1f, 6f), new Vector3(0f, 1f, 30f) }, new[] { new Vector3(10f, 5f, 10f) }, new[] { new Vector3(10f, 10f, 20f) } };
            GameObject firstWaypoint = null;
            for (int f = 0; f < 3; f++)
            {
                GameObject floor = Obj("Floor " + (f + 1) + " Waypoints", waypoints);
                foreach (Vector3 p in floors[f])
                {
                    GameObject w = Obj("Waypoint " + (f + 1) + "." + floor.transform.childCount, floor, p.x, p.y, p.z);
                    w.AddComponent<Waypoint>().floor = f + 1;
                    firstWaypoint = firstWaypoint ?? w;
                }
            }
            GameObject arrowObject = Obj("Objective Arrow", null);
            Mesh("Arrow Mesh", arrowObject, Material("Arrow", 1f));
            ObjectiveArrow arrow = arrowObject.AddComponent<ObjectiveArrow>();
            arrow.player = player.gameObject;
            arrow.playerCamera = player.PlayerCamera;
            arrow.currentObjective = firstWaypoint;
            arrow.currentFloor = 1;
            ObjectiveArrowActivate activate = player.gameObject.AddComponent<ObjectiveArrowActivate>();
            activate.objectiveArrow = arrowObject;
            activate.currentObjective = firstWaypoint;

            // The minimap and big map cameras, each with its three floor maps.
            GameObject tracker = Obj("Tracker Arrow", null, 0f, 40f, 0f);
            Scripts_MapFollowScript minimap = MapCamera("Minimap Camera", 50f, false, player.gameObject, tracker);
            Scripts_MapFollowScript bigMap = MapCamera("Main Map Camera", 80f, true, player.gameObject, tracker);
            Obj("Minimap Camera Menu", null, 0f, 60f, 0f).AddComponent<Camera>();
            Scripts_SwitchMinimap floor2 = FloorTrigger(2, 14f, minimap, bigMap, arrowObject);
            FloorTrigger(3, 34f, minimap, bigMap, arrowObject);
            FloorTrigger(1, 38f, minimap, bigMap, arrowObject);

            Zone("Gate", "Entrance", 9f, 4f);
            Zone("Courtyard", "Courtyard", 20f, 6f);

            // The lit zone with its description, its sign and two fading buttons.
            GameObject hall = Obj("Hall Zone", null, 0f, 2f, 28f);
            Box(hall, 6f, 8f, 4f, true);
            Scripts_ZoneEntered entered = hall.AddComponent<Scripts_ZoneEntered>();
            Set(entered, "roomLight", Obj("Room Light", hall, 0f, 2f, 0f).AddComponent<Light>().gameObject);
            Set(entered, "zoneDescription", "The governor's hall, where the council met.");
            Set(entered, "textureToDisplay", new Texture2D(64, 64) { name = "hall plan" });
            Scripts_Zone_Fade sign = Mesh("Hall Sign", null, Material("Sign", 0f), 3f, 2f, 28f).gameObject.AddComponent<Scripts_Zone_Fade>();
            Set(sign, "fadeSpeed", 0.02f);
            Set(sign, "residentZone", hall);
            ButtonFade("Fading Button", 5f, 1f, true);
            ButtonFade("Showing Button", 6f, 0f, false);

            // Ghosts, the ghost template and spawner, and ghost vision.
            Material shadow = Material("Shadow", 1f);
            GameObject ghosts = Obj("Ghosts", null, 8f, 0f, -8f);
            Ghost("Ghost 1", ghosts, shadow, 0f);
            Ghost("Ghost 2", ghosts, shadow, 2f);
            GameObject template = Ghost("Ghost Template", null, shadow, 0f);
            template.SetActive(false);
            GameObject vision = Obj("Ghost Vision", null);
            GhostVision ghostVision = vision.AddComponent<GhostVision>();
            ghostVision.ghosts = ghosts;
            ghostVision.shadowMaterial = shadow;
            ghostVision.player = player.gameObject;
            SpawnGhost spawner = Obj("Ghost Spawner", null, 12f, 0f, -12f).AddComponent<SpawnGhost>();
            spawner.objectToCopy = template;
            spawner.parent = ghosts;
            spawner.spawnTime = 2;
            spawner.ghostVision = vision;

            ShadowFigure();
            Guide();

            // The menu, then the visit cameras, the chapel's lerping toward its viewpoint. The menu's,
            // the visit and the tour cameras are tagged MainCamera, so the menu's hover reaches the
            // ControlCam of the one showing; built before the tour camera, the others come first.
            MainMenu menu = Menu(loader, false, 10f);
            GameObject visitCameras = Obj("VisitCameras", null);
            Camera courtyardCamera = VisitCamera("Courtyard Camera", visitCameras, 0f, 12f);
            Camera chapelCamera = VisitCamera("Chapel Camera", visitCameras, 10f, 30f);
            CameraLerp lerp = chapelCamera.gameObject.AddComponent<CameraLerp>();
            GameObject viewpoint = Obj("Chapel Viewpoint", null, 14f, 4f, 36f, 30f);

            // The tour camera and its checkpoints, in hierarchy order. The zones know it by its
            // trigger's tag.
            GameObject tourCamera = Obj("Tour Camera", null, 0f, 3f, 0f);
            tourCamera.tag = "MainCamera";
            tourCamera.AddComponent<Camera>();
            GameObject tourTrigger = Obj("Tour Trigger", tourCamera);
            tourTrigger.tag = "TourCamera";
            Box(tourTrigger, 1f, 1f, 1f, true);
            tourCamera.AddComponent<Rigidbody>().isKinematic = true;
            tourCamera.AddComponent<ControlCam>().enabled = false;
            TourCameraManager tour = tourCamera.AddComponent<TourCameraManager>();
            tour.tourCamera = tourCamera;
            tour.timePeriodController = loader.gameObject;
            tour.pauseImage = Art<Sprite>("pause");
            tour.playImage = Art<Sprite>("play");
            GameObject checkpoints = Obj("Tour Checkpoints", null);
            tour.tourCheckPointParent = checkpoints;
            GameObject gate = TourCheckpoint("Gate Checkpoint", checkpoints, 0f, 9f, "Gate", "Castle Gate", true);
            TourCheckpoint("Gate Tower", gate, 6f, -6f, "Gate", "", false);
            Obj("Gate Marker", gate);
            TourCheckpoint("Courtyard Checkpoint", checkpoints, 0f, 20f, "Courtyard", "Captives' Courtyard", true);
            TourCheckpoint("Hall Checkpoint", checkpoints, 0f, 32f, "Governor's Hall", "", true);

            // The UI: the menu's buttons, the minimap, the tour's and the visit's controls.
            Camera menuCamera = menu.mainMenuCamera;
            GameObject canvas = menu.gameObject;
            SwitchCams switchCams = canvas.AddComponent<SwitchCams>();
            switchCams.mainCamera = menuCamera;
            switchCams.VisitCameras = visitCameras;

            Transform buttons = menu.transform.Find("Menu/Panel/Buttons");
            GameObject menuParent = menu.transform.Find("Menu").gameObject;
            GameObject visitPanel = Ui("Visit Panel", menuParent, false);
            Ui("Buttons", visitPanel);
            GameObject visitBack = Ui("Visit Background Panel", menuParent, false);
            GameObject visitFront = Ui("Visit Foreground Panel", menuParent, false);
            Button("Visit", buttons.gameObject, () => visitPanel.SetActive(true), () => visitBack.SetActive(true), () => visitFront.SetActive(true));
            GameObject exploreButtons = menu.transform.Find("Menu/Explore Panel/Buttons").gameObject;
            Button("Tour", exploreButtons, () => menu.setTourVisible(false), tour.startVirtualTour);
            Button("GovRoom", exploreButtons, () => loader.LoadLevel(1));

            GameObject minimapPanel = Ui("Minimap", canvas);
            GameObject scroll = Ui("ScrollImage", minimapPanel);
            scroll.AddComponent<ZoneScroll>();
            Label("ZoneText", scroll, "");
            Ui("Minimap Image", minimapPanel).AddComponent<RawImage>();
            loader.map = Label("Time Label", minimapPanel, "Present Day").gameObject;
            Button("FloorUp", minimapPanel, floor2.increaseFloor);
            Button("FloorDown", minimapPanel, floor2.decreaseFloor);

            Button pause = Button("PauseTourButton", canvas, tour.ToggleTourPause);
            Hover(pause, menu);
            pause.GetComponent<Image>().sprite = tour.pauseImage;
            tour.pauseTourButton = pause.gameObject;
            Button("TourTime", canvas, () => loader.ToggleTimePeriod(false),
                () => tour.setTimePeriod(GameObject.Find("Meshes_old_day") ? "1729" : "Present"));
            GameObject title = Ui("Title Panel", canvas);
            title.AddComponent<CanvasGroup>().alpha = 0f;
            Label("Title", title, "");
            tour.titlePanel = title;

            GameObject information = Ui("Information Panel", canvas);
            Image informationImage = information.AddComponent<Image>();
            informationImage.enabled = false;
            informationImage.color = new Color(0f, 0f, 0f, 0f);
            TextMeshProUGUI informationText = Ui("InformationText", information).AddComponent<TextMeshProUGUI>();
            informationText.enabled = false;
            informationText.color = new Color(1f, 1f, 1f, 0f);

            GameObject visitUi = Ui("VisitUIElementsPanel", canvas, false);
            menu.VisitUIElementsPanel = visitUi;
            GameObject infoBox = Ui("DynamicTextBox", visitUi);
            infoBox.AddComponent<Image>();
            infoBox.AddComponent<LayoutElement>();
            ToggleImage boxToggle = infoBox.AddComponent<ToggleImage>();
            GameObject infoText = Ui("InfoText", infoBox);
            ((RectTransform)infoText.transform).sizeDelta = new Vector2(400f, 100f);
            infoText.AddComponent<TextMeshProUGUI>().fontSize = 20f;
            ToggleImage textToggle = infoText.AddComponent<ToggleImage>();
            // On the always-active canvas, so it has started before the first visit sets its text.
            DynamicTextBox textBox = canvas.AddComponent<DynamicTextBox>();
            textBox.TextBox = infoBox;
            textBox.InfoTextObject = infoText;
            Hover(Button("ToggleInfo", visitUi, boxToggle.ToggleImageComponent, textToggle.ToggleTextMeshProUGUIComponent), menu);

            GameObject visitButtons = visitPanel.transform.Find("Buttons").gameObject;
            VisitButton("Courtyard", visitButtons, courtyardCamera, menu, switchCams, textBox, null);
            VisitButton("Chapel", visitButtons, chapelCamera, menu, switchCams, textBox, () => lerp.LerpTo(viewpoint));
            menu.ContinueVisitButton = Button("ContinueVisit", visitButtons, () => menu.setVisitVisible(false)).gameObject;
            menu.VisitReturnButton = Button("VisitReturn", visitButtons, switchCams.DisableVisitControlCamera, switchCams.DisableVisitCameras,
                () => switchCams.toggleCamToSwitchTo(false), () => visitPanel.SetActive(false), () => visitBack.SetActive(false),
                () => visitFront.SetActive(false)).gameObject;

            Image filter = Ui("CameraFilter", canvas).AddComponent<Image>();
            filter.color = new Color(0.2f, 0.3f, 0.6f, 0f);
            ghostVision.cameraFilter = filter.gameObject;

            ObjectiveMenu objectives = Obj("ObjectiveMenu", null).AddComponent<ObjectiveMenu>();
            objectives.menu = Ui("ObjectiveMenuPanel", canvas, false);
            objectives.map = Ui("Big Map", canvas, false);
            objectives.minimap = minimapPanel.transform.Find("Minimap Image").gameObject;
            objectives.player = player.gameObject;
        }

        /// <summary>
        /// LoadCanvas with its clear overlay, both mesh roots and the time period texts, as every
        /// scene needs them.
        /// </summary>
        internal static SceneLoader Loader()
        {
            GameObject canvas = Ui("LoadCanvas", null);
            Ui("Overlay", canvas).AddComponent<RawImage>().color = new Color(0f, 0f, 0f, 0f);
            SceneLoader loader = canvas.AddComponent<SceneLoader>();
            loader.backInTimeSprite = Art<Sprite>("back in time");
            loader.forwardInTimeSprite = Art<Sprite>("forward in time");
            Mesh("Present Walls", Obj("Meshes_cur_day", null), Material("Present Stone", 1f));
            Mesh("1729 Walls", Obj("Meshes_old_day", null), Material("1729 Stone", 1f));
            GameObject texts = Ui("TimePeriodText", null);
            Label("1729", texts, "1729", 0f);
            Label("Present", texts, "Present Day", 0f);
            return loader;
        }

        /// <summary>
        /// The player at (x, 1, z) facing north, with its camera 0.8 above, PlayerCamera, footsteps,
        /// head bob and FOV kick; PlayerSpawn at the same place.
        /// </summary>
        internal static FirstPersonController Player(float x, float z)
        {
            GameObject go = Obj("Player", null, x, 1f, z);
            go.tag = "Player";
            GameObject eye = Obj("PlayerCamera", go, 0f, 0.8f, 0f);
            eye.tag = "MainCamera";
            Camera camera = eye.AddComponent<Camera>();
            eye.AddComponent<PlayerCamera>();
            FirstPersonController player = go.AddComponent<FirstPersonController>();
            player.PlayerCamera = camera;
            Set(player, "m_WalkSpeed", 5f);
            Set(player, "m_RunSpeed", 10f);
            Set(player, "m_RunstepLenghten", 0.7f);
            Set(player, "m_JumpSpeed", 5f);
            Set(player, "m_StickToGroundForce", 10f);
            Set(player, "m_GravityMultiplier", 2f);
            Set(player, "m_UseFovKick", true);
            Set(player, "m_UseHeadBob", true);
            Set(player, "m_StepInterval", 5f);
            Set(player, "m_FootstepSounds", new[] { Art<AudioClip>("footstep 1"), Art<AudioClip>("footstep 2"), Art<AudioClip>("footstep 3") });
            Set(player, "m_JumpSound", Art<AudioClip>("jump"));
            Set(player, "m_LandSound", Art<AudioClip>("land"));
            Obj("PlayerSpawn", null, x, 1f, z);
            return player;
        }

        internal static void GovDoor(float x, float z)
        {
            GameObject door = Obj("GovDoor", null, x, 1f, z);
            Box(door, 2f, 2f, 0.2f);
            door.tag = "GovDoor";
            door.layer = 9;
        }

        /// <summary>
        /// The menu camera under MenuCamCenter, and UI/GameCanvas with MainMenu, its Menu/Panel (Background, Buttons with Controls,
        /// Instructions, Quit, Time and Explore), the hidden Explore panel with Walk and the Controls overlay.
        /// </summary>
        internal static MainMenu Menu(SceneLoader loader, bool governorsRoom, float z)
        {
            GameObject center = Obj("MenuCamCenter", null, 0f, 0f, z);
            GameObject menuCamera = Obj("Menu Camera", center, 0f, 15f, -30f);
            menuCamera.tag = "MainCamera";
            menuCamera.transform.localRotation = Quaternion.Euler(20f, 0f, 0f);
            GameObject canvas = Ui("GameCanvas", Ui("UI", null));
            MainMenu menu = canvas.AddComponent<MainMenu>();
            menu.IsGovernorsRoom = governorsRoom;
            menu.mainMenuCamera = menuCamera.AddComponent<Camera>();
            GameObject menuParent = Ui("Menu", canvas);
            GameObject panel = Ui("Panel", menuParent);
            Ui("Background", panel);
            GameObject buttons = Ui("Buttons", panel);
            Button("Controls", buttons, menu.showControls);
            Button("Instructions", buttons, menu.showIntructions);
            Button("Quit", buttons, menu.exitGame);
            Button time = Button("Time", buttons, () => loader.ToggleTimePeriod(true));
            time.GetComponent<Image>().sprite = loader.backInTimeSprite;
            loader.timeButton = time;
            loader.MenuPanel = panel;
            GameObject explorePanel = Ui("Explore Panel", menuParent, false);
            Button("Explore", buttons, () => explorePanel.SetActive(true));
            Button("Walk", Ui("Buttons", explorePanel), () => menu.setVisible(false));
            Ui("Controls", menuParent);
            return menu;
        }

        /// <summary>
        /// The pointer entering and leaving the button tells the menu, which tells the current
        /// camera's ControlCam.
        /// </summary>
        static void Hover(Button button, MainMenu menu)
        {
            EventTrigger hover = button.gameObject.AddComponent<EventTrigger>();
            hover.triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.PointerEnter });
            hover.triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.PointerExit });
            hover.triggers[0].callback.AddListener(() => menu.SetHoveringOverButton(true));
            hover.triggers[1].callback.AddListener(() => menu.SetHoveringOverButton(false));
        }

        static Scripts_MapFollowScript MapCamera(string name, float height, bool isMainMap, GameObject player, GameObject tracker)
        {
            GameObject go = Obj(name, null, 0f, height, 0f);
            go.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
            go.AddComponent<Camera>();
            Scripts_MapFollowScript map = go.AddComponent<Scripts_MapFollowScript>();
            map.player = player;
            map.trackerArrow = tracker;
            map.isMainMap = isMainMap;
            map.miniMap = go.GetComponent<Camera>();
            map.maps = new[] { 1, 2, 3 }.Select(f => Mesh("Floor " + f + " Map", go, Material("Floor " + f + " Plan", 1f)).gameObject).ToArray();
            return map;
        }

        static Scripts_SwitchMinimap FloorTrigger(int floor, float z, Scripts_MapFollowScript minimap, Scripts_MapFollowScript bigMap, GameObject arrow)
        {
            GameObject go = Obj("Floor " + floor + " Trigger", null, 0f, 1f, z);
            Box(go, 6f, 2f, 1f, true);
            Scripts_SwitchMinimap trigger = go.AddComponent<Scripts_SwitchMinimap>();
            trigger.mapCam = minimap.gameObject;
            trigger.mainMapCam = bigMap.gameObject;
            trigger.toFloor = floor;
            trigger.objectiveArrow = arrow;
            return trigger;
        }

        static void Zone(string name, string displayName, float z, float depth)
        {
            GameObject go = Obj(name, null, 0f, 2f, z);
            Box(go, 10f, 8f, depth, true);
            ZoneEntered zone = go.AddComponent<ZoneEntered>();
            zone.zoneName = name;
            zone.zoneDisplayName = displayName;
        }

        static void ButtonFade(string name, float x, float alpha, bool willfade)
        {
            GameObject go = Mesh(name, null, Material(name, alpha), x, 1f, 28f).gameObject;
            Scripts_ButtonFade fade = go.AddComponent<Scripts_ButtonFade>();
            Set(fade, "objectToFade", go);
            Set(fade, "fadeSpeed", 0.02f);
            Set(fade, "willfade", willfade);
        }

        static GameObject Ghost(string name, GameObject parent, Material shadow, float x)
        {
            GameObject ghost = Mesh(name, parent, shadow, x).gameObject;
            ParticleSystem.EmissionModule emission = Obj("Particle System", ghost).AddComponent<ParticleSystem>().emission;
            emission.enabled = false;
            return ghost;
        }

        /// <summary>
        /// The Checkpoint figure walks north through A and B, down the stairs to C, east to D, and
        /// back to A, by root motion.
        /// </summary>
        static void ShadowFigure()
        {
            GameObject figure = Animated("Shadow Figure", 20f, -3f, true);
            Checkpoint walker = figure.AddComponent<Checkpoint>();
            walker.rootLoc = figure;
            walker.animatorObject = figure;
            walker.materialObject = figure.transform.Find("Body").gameObject;
            walker.objectToDestroy = figure;
            GameObject stops = Obj("Figure Checkpoints", null);
            walker.checkpoints = new List<GameObject>
            {
                Stop("Stop A", stops, 20f, 0f, 2, "Walk"),
                Stop("Stop B", stops, 20f, 6f, 1, "Walk"),
                Stop("Stop C", stops, 20f, 12f, 1, "Descend Stairs"),
                Stop("Stop D", stops, 26f, 12f, 1, "Walk"),
            };
        }

        /// <summary>
        /// The MoveDestination guide breaks at stop 2 and fades out as it heads for stop 4.
        /// </summary>
        static void Guide()
        {
            GameObject guide = Animated("Guide", -20f, 0f, false);
            NavMeshAgent agent = guide.AddComponent<NavMeshAgent>();
            agent.speed = 2f;
            MoveDestination mover = guide.AddComponent<MoveDestination>();
            mover.animatorObject = guide;
            mover.materialObject = guide.transform.Find("Body").gameObject;
            GameObject stops = Obj("Guide Checkpoints", null);
            mover.checkpoints = new[]
            {
                Stop("Guide Stop 1", stops, -20f, 4f, 0, "Walk"),
                Stop("Guide Stop 2", stops, -20f, 8f, 2, "Walk"),
                Stop("Guide Stop 3", stops, -16f, 8f, 0, "Walk"),
                Stop("Guide Stop 4", stops, -16f, 4f, 0, "Walk"),
            }.Select(s => s.transform).ToArray();
            mover.checkpoints[3].GetComponent<CheckpointInfo>().fadeGhost = true;
        }

        static GameObject Animated(string name, float x, float z, bool rootMotion)
        {
            GameObject go = Obj(name, null, x, 0f, z);
            Animator animator = go.AddComponent<Animator>();
            animator.applyRootMotion = rootMotion;
            animator.runtimeAnimatorController = new RuntimeAnimatorController
            {
                name = "Shadow Person",
                animationClips = new[]
                {
                    new AnimationClip { name = "Walk", averageSpeed = new Vector3(0f, 0f, 1.5f) },
                    new AnimationClip { name = "Descend Stairs", averageSpeed = new Vector3(0f, 0f, 1.5f) },
                    new AnimationClip { name = "Idle" },
                },
            };
            go.AddComponent<AnimationManager>();
            go.AddComponent<ShadowPerson>().skinnedMesh = Mesh("Body", go, Material(name + " Shadow", 1f)).gameObject;
            Obj("Particle System", go).AddComponent<ParticleSystem>();
            return go;
        }

        static GameObject Stop(string name, GameObject parent, float x, float z, int waitTime, string animation)
        {
            CheckpointInfo info = Obj(name, parent, x, 0f, z).AddComponent<CheckpointInfo>();
            info.nextCheckpoint = true;
            info.waitTime = waitTime;
            info.animationToPlay = animation;
            info.idleAnimationToPlay = "Idle";
            return info.gameObject;
        }

        static GameObject TourCheckpoint(string name, GameObject parent, float x, float z, string present, string past, bool move)
        {
            GameObject go = Obj(name, parent, x, parent.transform.parent ? 0f : 3f, z);
            TourCheckPointManager checkpoint = go.AddComponent<TourCheckPointManager>();
            checkpoint.presentDayAreaName = present;
            checkpoint.past1729AreaName = past;
            checkpoint.move = move;
            return go;
        }

        static Camera VisitCamera(string name, GameObject parent, float x, float z)
        {
            GameObject go = Obj(name, parent, x, 6f, z);
            Camera camera = go.AddComponent<Camera>();
            go.tag = "MainCamera";
            camera.enabled = false;
            go.AddComponent<ControlCam>().enabled = false;
            return camera;
        }

        static void VisitButton(string name, GameObject parent, Camera camera, MainMenu menu, SwitchCams switchCams, DynamicTextBox textBox, UnityEngine.Events.UnityAction extra)
        {
            Button button = Button(name, parent, () => switchCams.changeCamToSwitchTo(camera), switchCams.switchCams,
                switchCams.EnableVisitControlCamera, () => menu.setVisitVisible(false), () => textBox.SetTextInDynamicTextBox(name));
            if (extra != null) button.onClick.AddListener(extra);
        }
    }
}
