/*
 * Tests the small components one at a time, mostly outside any level. Each test builds objects
 * with the statically imported Make, or with Prefab for objects that start inactive. It fills
 * their fields directly or with chained Set calls, then activates them so their startup runs with
 * the values in place. Time is advanced with EngineHost.Step for whole seconds or Frame for a
 * single update, and results are read back from transforms, flags, PlayerPrefs, captured console
 * output and Application.lastOpenedURL. Only Traffic and Sound start a level and TimedObjects
 * loads the menu, so tests that need a player assign Managers.Player themselves.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using EnumFlagsTest;
using TalroDor.VSRATE;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;
using static Inspector;

// Cargo helpers, traffic, police, sound, lights, daytime, rating, links, popups and the
// small camera and object helpers.
public class HelperTests : EngineTest
{
    [Fact]
    public void CargoAndPlatformHelpers()
    {
        // The platform sits at (5, 1, 0) turned 90 degrees about y. Activate must switch the
        // inactive cargo on and copy both the platform's position and its yaw.
        var platform = Make("Platform").At(5, 1, 0);
        platform.transform.rotation = Quaternion.Euler(0, 90, 0);
        var cargoManager = Make("Cargo Manager", null, true, typeof(CargoManager)).GetComponent<CargoManager>().Set("platform", platform);
        var cargo = Make("Deck", null, false);
        cargoManager.Activate(cargo);
        Assert.True(cargo.activeSelf);
        Assert.Equal(platform.transform.position, cargo.transform.position);
        Assert.Equal(90f, cargo.transform.eulerAngles.y, 2);

        var decks = new[] { Make("Deck 1", null, false), Make("Deck 2", null, false) };
        // Two inactive decks are handed to ActivatePlatformObjects with the key "deck". Each
        // "deck" action switches on the next object in order, while "other" is ignored.
        Prefab("Platform Decks", typeof(ActivatePlatformObjects)).GetComponent<ActivatePlatformObjects>().Set("objects", decks).Set("keyObjects", "deck").gameObject.SetActive(true);
        EngineHost.Frame(0.02f);
        ActionDone("deck");
        ActionDone("other");
        Assert.Equal(new[] { true, false }, decks.Select(d => d.activeSelf));
        // After the first deck is on, two more "deck" actions switch on the second. The extra
        // action beyond the list leaves both decks on and raises no error.
        ActionDone("deck");
        ActionDone("deck");
        Assert.Equal(new[] { true, true }, decks.Select(d => d.activeSelf));

        var cargos = new[] { Make("Pipe"), Make("Beam") };
        var special = Prefab("Special Cargo", typeof(SpecialCargo)).GetComponent<SpecialCargo>();
        special.cargos = cargos;
        special.gameObject.SetActive(true);
        // SpecialCargo builds its enum values from the cargo names in array order. Picking index 1
        // and calling SetCargo leaves only "Beam" active.
        Assert.Equal(new[] { "Pipe", "Beam" }, special.enumCargo.values);
        special.enumCargo.index = 1;
        special.SetCargo();
        Assert.Equal(new[] { false, true }, cargos.Select(c => c.activeSelf));

        var master = Make("Trailer", null, true, typeof(TagMaster)).GetComponent<TagMaster>();
        var listed = Make("Listed");
        listed.tag = "Cargo";
        var child = Make("Child", master.transform);
        child.tag = "Cargo";
        var other = Make("Other", master.transform);
        other.tag = "Wheel";
        master.list = new System.Collections.Generic.List<GameObject> { listed };
        // SetTag retags the objects in list and the Cargo-tagged child of the master. The child
        // tagged Wheel keeps its tag, so only Cargo-tagged children are changed.
        master.SetTag("CargoAttach");
        Assert.Equal(new[] { "CargoAttach", "CargoAttach", "Wheel" }, new[] { listed.tag, child.tag, other.tag });

        var slot = Make("Slot", null, true, typeof(MeshRenderer), typeof(ChangeMaterial));
        slot.AddComponent<BoxCollider>().isTrigger = true;
        var concrete = new Material();
        // Applying the new material puts that exact instance on the MeshRenderer and turns the
        // slot's trigger collider solid.
        slot.GetComponent<ChangeMaterial>().Set("newMaterial", concrete).ApllyNewMaterail();
        Assert.Same(concrete, slot.GetComponent<MeshRenderer>().material);
        Assert.False(slot.GetComponent<BoxCollider>().isTrigger);

        // Managers.Player is assigned directly, with no level loaded. A velocity of (3, 4, 0)
        // gives a speed of 5, since the square root of 9 plus 16 is 5.
        var player = Make("Truck", null, true, typeof(Rigidbody));
        Managers.Player = Make("Player Manager", null, true, typeof(PlayerManager)).GetComponent<PlayerManager>();
        Managers.Player.player = player;
        player.GetComponent<Rigidbody>().velocity = new Vector3(3, 4, 0);
        Assert.Equal(5f, Managers.Player.CalculateVelocity(), 3);
        // StopPlayer(0.1f) zeroes the speed at once. A velocity set again within the next 0.02 s
        // frame is zeroed too.
        Managers.Player.StopPlayer(0.1f);
        Assert.Equal(0f, Managers.Player.CalculateVelocity());
        player.GetComponent<Rigidbody>().velocity = Vector3.one;
        EngineHost.Frame(0.02f);
        Assert.Equal(0f, Managers.Player.CalculateVelocity());
        // Once 0.2 s more have passed the stop has ended, and a new velocity survives a further
        // step unchanged.
        EngineHost.Step(0.2f);
        player.GetComponent<Rigidbody>().velocity = Vector3.one;
        EngineHost.Step(0.04f);
        Assert.Equal(Vector3.one, player.GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void Traffic()
    {
        // After 1.1 s of play the traffic has spawned one or two cars. Each is active, rests with
        // y between -1.5 and -1.4, and lies 30 to 90 units from the player measured flat, with
        // height left out.
        StartLevel(1);
        EngineHost.Step(1.1f);
        var cars = Managers.Bots.GetSpawnedObjects();
        Assert.InRange(cars.Count, 1, 2);
        foreach (CarAI spawned in cars)
        {
            Assert.True(spawned.gameObject.activeSelf);
            Assert.InRange(spawned.transform.position.y, -1.5f, -1.4f);
            Vector3 flat = spawned.transform.position - Player.position;
            Assert.InRange(new Vector3(flat.x, 0, flat.z).magnitude, 30f, 90f);
        }

        CarAI car = cars[0];
        // Over the next 0.5 s the first car closes in on its current node by 1 to 2.6 units.
        float toNode = Vector3.Distance(car.transform.position, car.curNode.transform.position);
        EngineHost.Step(0.5f);
        Assert.InRange(toNode - Vector3.Distance(car.transform.position, car.curNode.transform.position), 1f, 2.6f);

        // It stops for the player and drives on 2 s after the player has gone.
        Player.position = car.transform.position;
        // With the player on top of it the car stays put for 0.5 s. Moving the player 50 units up,
        // clear of the car, leaves it still stopped after 1.5 s, which is under the wait. After
        // one more second it has moved.
        EngineHost.Step(0.04f);
        Vector3 stopped = car.transform.position;
        EngineHost.Step(0.5f);
        Assert.Equal(stopped, car.transform.position);
        Player.position = car.transform.position + new Vector3(0, 50, 0);
        EngineHost.Step(1.5f);
        Assert.Equal(stopped, car.transform.position);
        EngineHost.Step(1f);
        Assert.NotEqual(stopped, car.transform.position);

        // A node with no way on turns the car off.
        car.curNode.GetComponent<Waypoint>().possibleNodes = new GameObject[0];
        // Placing the car on a node that has no possible next nodes makes it arrive there on the
        // next step.
        car.transform.position = car.curNode.transform.position;
        EngineHost.Step(0.04f);
        Assert.False(car.gameObject.activeSelf);

        // Cars far from the player go back to the pool.
        Managers.Bots.max_objects = 0;
        // With max_objects at 0, no new car can replace the removed ones. With the player 1000
        // units away, 1.1 s later the spawned list is empty and every car seen earlier is
        // inactive.
        Player.position = new Vector3(1000, 0, 1000);
        EngineHost.Step(1.1f);
        Assert.Empty(Managers.Bots.GetSpawnedObjects());
        Assert.All(cars, c => Assert.False(c.gameObject.activeSelf));
    }

    [Fact]
    public void Police()
    {
        // The ground box is centred at y -0.5 with a height of 1, so its top is at y 0. It is on
        // layer 8, the one bit set in the layerMask given to the police, and spawned bots are
        // expected to land on it at y 0.
        var ground = Make("Ground").At(0, -0.5f, 0);
        ground.layer = 8;
        ground.AddComponent<BoxCollider>().size = new Vector3(1000, 1, 1000);
        Managers.Player = Make("Player Manager", null, true, typeof(PlayerManager)).GetComponent<PlayerManager>();
        Managers.Player.player = Make("Truck");
        var pool = Make("Police Cars");
        var bots = Enumerable.Range(0, 3).Select(i => Make("Police " + i, pool.transform, false)).ToArray();
        // Three inactive bots under one parent form the pool. EnablePolice(1) is called with
        // maxNumberOfBots[1] equal to 2, and spawnTime is 1 s.
        var police = Prefab("Police", typeof(PoliceManager)).GetComponent<PoliceManager>().Set("botPull", pool).Set("spawnTime", 1f)
            .Set("layerMask", (LayerMask)(1 << 8)).Set("gameobjectWithAllowedLayer", ground);
        police.maxNumberOfBots = new[] { 1, 2 };
        police.gameObject.SetActive(true);
        police.Init();
        police.EnablePolice(1);

        // After 1.1 s exactly one bot is active, standing at y 0 and 50 to 200 units from the
        // player at the origin.
        EngineHost.Step(1.1f);
        GameObject first = bots.Single(b => b.activeSelf);
        Assert.Equal(0f, first.transform.position.y, 3);
        Assert.InRange(first.transform.position.magnitude, 50f, 200f);
        // After 3 more seconds two bots are active and the third stays off.
        EngineHost.Step(3f);
        Assert.Equal(new[] { true, true, false }, bots.Select(b => b.activeSelf));

        // Far ones are turned off; one removal skips the next bot until the following cycle.
        Managers.Player.player.transform.position = new Vector3(2000, 0, 0);
        // After the player moves 2000 units away, 2 s later every bot is off.
        EngineHost.Step(2f);
        Assert.All(bots, b => Assert.False(b.activeSelf));
        // Switching the third bot on by hand and passing it to TurnOffBot deactivates it.
        bots[2].SetActive(true);
        police.TurnOffBot(bots[2]);
        Assert.False(bots[2].activeSelf);
    }

    [Fact]
    public void Sound()
    {
        StartLevel(1);
        // A started level has two 2D sources, the first one looping.
        var sources = Scenes.audio.audioSources2D.transform;
        Assert.Equal(2, sources.childCount);
        Assert.True(sources.GetChild(0).GetComponent<AudioSource>().loop);
        // A camera button click plays the button sound.
        Scenes.cameraButton.GetComponent<CameraButton>().Click();
        Assert.True(Playing(Scenes.audio.buttonSound));
        // PLayWinMusic adds a third source without stopping the city sound. Every 2D source has
        // spatialBlend 0.
        Managers.Audio.PLayWinMusic();
        Assert.Equal(3, sources.childCount);
        Assert.True(Playing(Scenes.audio.winMusic));
        Assert.True(Playing(Scenes.audio.citySound));
        Assert.All(sources.GetComponentsInChildren<AudioSource>(), s => Assert.Equal(0f, s.spatialBlend));

        // The horn clip lasts 0.5 s, yet a held pointer still has it playing after 1 s. Releasing
        // the pointer stops it within one frame.
        var horn = Make("Horn", null, true, typeof(AudioSource), typeof(HornButton));
        horn.GetComponent<AudioSource>().clip = Clip("horn", 0.5f);
        horn.GetComponent<HornButton>().OnPointerDown(new PointerEventData());
        EngineHost.Step(1f);
        Assert.True(horn.GetComponent<AudioSource>().isPlaying);
        horn.GetComponent<HornButton>().OnPointerUp(new PointerEventData());
        EngineHost.Frame(0.02f);
        Assert.False(horn.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void Headlights()
    {
        var lamps = Prefab("Headlights", typeof(HeadLights)).GetComponent<HeadLights>();
        Light light = Make("Lamp", lamps.transform, true, typeof(Light)).GetComponent<Light>();
        lamps.lights = new[] { light };
        lamps.gameObject.SetActive(true);
        // The headlights start OFF with the lamp disabled. Each ChangeLight returns the new state:
        // NEAR sets range 30 and intensity 3, FAR sets range 50 and intensity 8, and the next call
        // goes back to OFF and disables the lamp.
        Assert.Equal(LightStates.OFF, lamps.lightState);
        Assert.False(light.enabled);
        Assert.Equal(LightStates.NEAR, lamps.ChangeLight());
        Assert.Equal((30f, 3f, true), (light.range, light.intensity, light.enabled));
        Assert.Equal(LightStates.FAR, lamps.ChangeLight());
        Assert.Equal((50f, 8f, true), (light.range, light.intensity, light.enabled));
        Assert.Equal(LightStates.OFF, lamps.ChangeLight());
        Assert.False(light.enabled);
    }

    [Fact]
    public void DayAndNight()
    {
        var daytime = Make("Daytime", null, true, typeof(DaytimeManager)).GetComponent<DaytimeManager>();
        daytime.daySky = new Material();
        daytime.nightSky = new Material();
        daytime.dayObjects = Make("Sun");
        daytime.nightObjects = Make("Street Lamps");
        // Night puts the night sky into RenderSettings.skybox, hides the day objects and shows the
        // night ones. Day reverses all three.
        daytime.SetDaytime(DaytimeManager.Daytime.Night);
        Assert.Same(daytime.nightSky, RenderSettings.skybox);
        Assert.Equal((false, true), (daytime.dayObjects.activeSelf, daytime.nightObjects.activeSelf));
        daytime.SetDaytime(DaytimeManager.Daytime.Day);
        Assert.Same(daytime.daySky, RenderSettings.skybox);
        Assert.Equal((true, false), (daytime.dayObjects.activeSelf, daytime.nightObjects.activeSelf));
    }

    [Fact]
    public void RatingWindow()
    {
        // The bundle identifier is set first because the rate link is built from it.
        Application.bundleIdentifier = "com.deltaworkco.cranes";
        var window = Make("Rating Window", null, false);
        var manager = Prefab("Rate Us", typeof(RateUsManager)).GetComponent<RateUsManager>();
        manager.rateUsWindow = window;
        manager.feedbackEmail = "feedback@example.com";
        manager.gameObject.SetActive(true);
        var show = Make("Show", null, true, typeof(ButtonShowRatingWindows)).GetComponent<ButtonShowRatingWindows>();
        show.text = Make("Label", null, true, typeof(Text)).GetComponent<Text>();

        // The show button opens the window and changes its label to "Hide Rating Windows". The
        // close button hides the window again and restores the label, each change seen after one
        // frame.
        show.OnClicked();
        EngineHost.Frame(0.02f);
        Assert.True(window.activeSelf);
        Assert.Equal("Hide Rating Windows", show.text.text);
        Make("Close", null, true, typeof(ButtonClose)).GetComponent<ButtonClose>().OnClickedClose();
        EngineHost.Frame(0.02f);
        Assert.False(window.activeSelf);
        Assert.Equal("Show Rating Windows", show.text.text);

        show.OnClicked();
        // Rating opens the market details page for the bundle identifier and closes the window.
        // The mail button opens a mailto link for feedbackEmail and closes it too.
        Make("Rate", null, true, typeof(ButtonRateUs)).GetComponent<ButtonRateUs>().OnClikedRateUs();
        Assert.Equal("market://details?id=com.deltaworkco.cranes", Application.lastOpenedURL);
        Assert.False(window.activeSelf);
        show.OnClicked();
        Make("Mail", null, true, typeof(ButtonSendEmail)).GetComponent<ButtonSendEmail>().OnClikedSendEmail();
        Assert.Equal("mailto:feedback@example.com", Application.lastOpenedURL);
        Assert.False(window.activeSelf);

        var stars = Enumerable.Range(0, 3).Select(i => Make("Star " + i, null, true, typeof(Image))).ToArray();
        var starsManager = Prefab("Stars", typeof(StarsManager)).GetComponent<StarsManager>();
        starsManager.stars = stars;
        starsManager.gameObject.SetActive(true);
        int rated = -1;
        // The rating event is static and shared across tests, so the handler is removed right
        // after the click. Clicking star 1 makes stars 0 and 1 opaque, leaves star 2 clear and
        // reports index 1.
        StarsManager.OnNewratingEventHandler onRating = index => rated = index;
        StarsManager.onNewratingEvent += onRating;
        starsManager.OnClicked(1);
        StarsManager.onNewratingEvent -= onRating;
        Assert.Equal(new[] { 1f, 1f, 0f }, stars.Select(s => s.GetComponent<Image>().color.a));
        Assert.Equal(1, rated);
        // GraphicIgnoreRaycast reports the point as not valid for raycasts, checked here at the
        // zero point with a null camera.
        Assert.False(Make("Overlay", null, true, typeof(GraphicIgnoreRaycast)).GetComponent<GraphicIgnoreRaycast>().IsRaycastLocationValid(Vector2.zero, null));
    }

    [Fact]
    public void StoreLinks()
    {
        Application.bundleIdentifier = "com.bravoworkco.excavator";
        var links = Make("Links", null, true, typeof(URLButton), typeof(OpenUrl));
        // The free games button opens a publisher search in the market. The rate button opens the
        // details page for the current bundle identifier. OpenUrl opens its link field as given.
        links.GetComponent<URLButton>().FreeGamesBtn();
        Assert.Equal("market://search?q=pub:Bravo+Works", Application.lastOpenedURL);
        links.GetComponent<URLButton>().RateUs();
        Assert.Equal("market://details?id=com.bravoworkco.excavator", Application.lastOpenedURL);
        links.GetComponent<OpenUrl>().link = "https://example.com/privacy";
        links.GetComponent<OpenUrl>().OpenLink();
        Assert.Equal("https://example.com/privacy", Application.lastOpenedURL);
    }

    [Fact]
    public void FloatingText()
    {
        // The popup needs a camera tagged MainCamera, placed at z -10.
        Make("Main Camera", null, true, typeof(Camera)).At(0, 0, -10).tag = "MainCamera";
        var pool = Make("Pool", null, true, typeof(MonoPull)).GetComponent<MonoPull>();
        var group = Make("Popup", pool.transform);
        // The pool is given a child group named "Popup" holding two inactive popups, each living 3
        // s and rising at speed 1. After Init, Pop("Popup") hands one of them out.
        for (int i = 0; i < 2; i++)
        {
            var popup = Make("Popup " + i, group.transform, false, typeof(TextMesh), typeof(MeshRenderer), typeof(InGamePopup)).GetComponent<InGamePopup>();
            popup.text = popup.GetComponent<TextMesh>();
            popup.TTL = 3;
            popup.speed = 1;
        }
        pool.Init();
        InGamePopup shown = MonoPull.Instance.Pop("Popup").GetComponent<InGamePopup>();
        // Show sets the text and puts the renderer in sorting order 10.
        shown.Show(Vector3.zero, Color.red, "+1");
        Assert.Equal("+1", shown.text.text);
        Assert.Equal(10, shown.GetComponent<Renderer>().sortingOrder);
        // After 1 s at speed 1 the popup has risen to about y 1 and faces along +z, the same way
        // as the camera. Its text is still fully opaque.
        EngineHost.Step(1f);
        Assert.Equal(1f, shown.transform.position.y, 1);
        Assert.True(Vector3.Dot(shown.transform.forward, Vector3.forward) > 0.99f);
        Assert.Equal(1f, shown.text.color.a);
        // At 2.5 s the alpha is about 0.5. At 3.5 s, past the TTL of 3, the popup is inactive and
        // Pop hands out the same object again.
        EngineHost.Step(1.5f);
        Assert.Equal(0.5f, shown.text.color.a, 1);
        EngineHost.Step(1f);
        Assert.False(shown.gameObject.activeSelf);
        Assert.Same(shown.gameObject, MonoPull.Instance.Pop("Popup"));
    }

    [Fact]
    public void CameraHelpers()
    {
        var target = Make("Target").At(0, 0, 0);
        // The follow camera starts at (0, 20, -30) with damping 3 on a target at the origin. After
        // 5 s it rests at (0, 5, -10), within 0.01, looking at the target.
        var follower = Make("Follow Camera", null, false, typeof(SmoothFollow)).At(0, 20, -30);
        follower.GetComponent<SmoothFollow>().Set("target", target.transform).Set("rotationDamping", 3f).Set("heightDamping", 3f);
        follower.SetActive(true);
        // LookAtTarget is given no target, and the looker is expected to face down within 1
        // degree. The turret at (10, 0, 0) turns to face -x, toward the target.
        var looker = Make("Looker", null, true, typeof(LookAtTarget));
        var turret = Make("Turret", null, false, typeof(TargetLook)).At(10, 0, 0);
        turret.GetComponent<TargetLook>().target = target.transform;
        turret.SetActive(true);
        var tail = Make("Tail", null, false, typeof(FollowTarget)).At(20, 0, 0);
        tail.GetComponent<FollowTarget>().target = target;
        tail.SetActive(true);
        // Only layer 8 gets a cull distance, 150. CullDistances is expected to hand this same
        // array to the camera's layerCullDistances.
        var distances = new float[32];
        distances[8] = 150;
        var culling = Make("Culling", null, false, typeof(Camera), typeof(CullDistances));
        culling.GetComponent<CullDistances>().distances = distances;
        culling.SetActive(true);

        EngineHost.Step(5f);
        Assert.True(Vector3.Distance(new Vector3(0, 5, -10), follower.transform.position) < 0.01f);
        Assert.True(Vector3.Angle(follower.transform.forward, target.transform.position - follower.transform.position) < 0.1f);
        Assert.True(Vector3.Angle(looker.transform.forward, Vector3.down) <= 1f);
        Assert.True(Vector3.Angle(turret.transform.forward, Vector3.left) < 0.1f);
        Assert.Same(distances, culling.GetComponent<Camera>().layerCullDistances);
        // FollowTarget placed 20 units from its target still exists after 5 s. Moved to 31 units
        // away, it is destroyed within one frame.
        Assert.True(tail);
        tail.transform.position = new Vector3(31, 0, 0);
        EngineHost.Frame(0.02f);
        Assert.False(tail);
    }

    [Fact]
    public void TimedObjects()
    {
        // The menu is loaded first so the ReloadLevel entry has a scene to reload. The original
        // MenuManager is kept to detect the reload.
        Load("Menu");
        MenuManager menu = Scenes.menuManager;
        GameObject shown = Make("Shown", null, false), hidden = Make("Hidden"), doomed = Make("Doomed");
        var timer = Prefab("Timer", typeof(TimedObjectActivator)).GetComponent<TimedObjectActivator>();
        // Activate and Deactivate run at 1 s, Destroy at 2 s and ReloadLevel at 3 s. The reload
        // entry needs no target.
        timer.entries.entries = new[] {
            new TimedObjectActivator.Entry { target = shown, action = TimedObjectActivator.Action.Activate, delay = 1 },
            new TimedObjectActivator.Entry { target = hidden, action = TimedObjectActivator.Action.Deactivate, delay = 1 },
            new TimedObjectActivator.Entry { target = doomed, action = TimedObjectActivator.Action.Destroy, delay = 2 },
            new TimedObjectActivator.Entry { action = TimedObjectActivator.Action.ReloadLevel, delay = 3 } };
        // The wreck has m_DetachChildren on and a child wheel.
        var wreck = Prefab("Wreck", typeof(TimedObjectDestructor)).GetComponent<TimedObjectDestructor>().Set("m_DetachChildren", true);
        var wheel = Make("Wheel", wreck.transform);
        timer.gameObject.SetActive(true);
        wreck.gameObject.SetActive(true);

        // By 1.1 s the two 1 s entries have run and the wreck is destroyed, while its wheel
        // survives with no parent. The doomed object lives until the 2 s mark.
        EngineHost.Step(1.1f);
        Assert.Equal((true, false), (shown.activeSelf, hidden.activeSelf));
        Assert.False(wreck);
        Assert.True(wheel && wheel.transform.parent == null);
        Assert.True(doomed);
        EngineHost.Step(1f);
        Assert.False(doomed);
        Assert.Same(menu, Scenes.menuManager);
        // The menu keeps the same MenuManager until 3 s. After that a new one exists and "Menu" is
        // the loaded scene again.
        EngineHost.Step(1f);
        Assert.NotSame(menu, Scenes.menuManager);
        Assert.Equal("Menu", EngineHost.loadedScene);
    }

    [Fact]
    public void ObjectHelpers()
    {
        // DynamicGrid is given a 500 by 1000 rect, 5 columns and 4 rows, and is expected to size
        // the GridLayoutGroup to 80 by 80 cells with 9 by 9 spacing.
        var grid = Prefab("Grid", typeof(RectTransform), typeof(GridLayoutGroup), typeof(DynamicGrid));
        grid.GetComponent<RectTransform>().rect = new Rect(0, 0, 500, 1000);
        grid.GetComponent<GridLayoutGroup>().constraintCount = 5;
        grid.GetComponent<DynamicGrid>().rows = 4;
        grid.SetActive(true);

        var body = Prefab("Trailer", typeof(Rigidbody), typeof(KostilBody));
        var kostil = body.GetComponent<KostilBody>();
        kostil.SelfRigidbody = body.GetComponent<Rigidbody>();
        // The stored velocity and the real one both start at 2 along x, so the damping that
        // follows is measured from 2.
        kostil.oldVelosVector3 = kostil.SelfRigidbody.velocity = new Vector3(2, 0, 0);
        body.SetActive(true);

        // The breaker's trigger overlaps the Destructible fence at the origin. After 0.06 s the
        // fence is expected to carry a Rigidbody of mass 2000, which is gone again 5 s later.
        var breaker = Make("Breaker", null, true, typeof(BoxCollider), typeof(ObjectBreaker));
        breaker.GetComponent<BoxCollider>().isTrigger = true;
        var fence = Make("Fence", null, true, typeof(BoxCollider));
        fence.tag = "Destructible";
        // RemoveColliderAtStart should strip the marker's collider during startup.
        var marker = Make("Marker", null, true, typeof(BoxCollider), typeof(RemoveColliderAtStart)).At(50, 0, 0);
        // The hand-made Node at y 100 is left out of the comparison. The corner at (10, 0, 10)
        // must add four Node objects 2 units off on x and z, in the order checked.
        var waypoint = Make("Waypoint").At(0, 100, 0);
        waypoint.tag = "Node";
        Make("Corner", null, true, typeof(AddWayPointToT)).At(10, 0, 10).GetComponent<AddWayPointToT>().Waypoint = waypoint;
        var terrain = Make("Terrain", null, true, typeof(TerrainChange)).AddComponent<TerrainCollider>();
        // Seven trees stand at x 0 to 6.
        terrain.terrainData = new TerrainData { treeInstances = Enumerable.Range(0, 7).Select(i => new TreeInstance { position = new Vector3(i, 0, 0) }).ToArray() };

        EngineHost.Step(0.06f);
        Assert.Equal(new Vector2(80, 80), grid.GetComponent<GridLayoutGroup>().cellSize);
        Assert.Equal(new Vector2(9, 9), grid.GetComponent<GridLayoutGroup>().spacing);
        Assert.Null(marker.GetComponent<Collider>());
        Assert.Equal(2000f, fence.GetComponent<Rigidbody>().mass);
        Assert.Equal(new[] { new Vector3(8, 0, 8), new Vector3(8, 0, 12), new Vector3(12, 0, 12), new Vector3(12, 0, 8) },
            GameObject.FindGameObjectsWithTag("Node").Where(n => n != waypoint).Select(n => n.transform.position));

        // A sudden change of speed is damped from the speed before it; yaw rate is clamped.
        kostil.SelfRigidbody.velocity = new Vector3(2.7f, 0, 0);
        // Speed jumps from the stored 2 to 2.7. After 0.04 s it reads 1.8, while a yaw rate of 1
        // is cut to 0.1.
        kostil.SelfRigidbody.angularVelocity = new Vector3(0, 1, 0);
        EngineHost.Step(0.04f);
        Assert.Equal(1.8f, kostil.SelfRigidbody.velocity.x, 3);
        Assert.Equal(0.1f, kostil.SelfRigidbody.angularVelocity.y, 3);

        EngineHost.Step(5f);
        Assert.Null(fence.GetComponent<Rigidbody>());

        // RemoveTree drops the trees at x 0, 3 and 6 and returns the rest in reverse order: 5, 4,
        // 2, 1.
        terrain.GetComponent<TerrainChange>().RemoveTree();
        Assert.Equal(new[] { 5f, 4f, 2f, 1f }, terrain.terrainData.treeInstances.Select(t => t.position.x));

        var output = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured for the single frame in which EnumFlagsExample starts. The
        // finally block restores the console so a failure does not leave later output redirected.
        Console.SetOut(output);
        try
        {
            var animals = Prefab("Farm", typeof(EnumFlagsExample));
            animals.GetComponent<EnumFlagsExample>().Animal = AnimalType.Cat | AnimalType.Fish;
            animals.SetActive(true);
            EngineHost.Frame(0.02f);
        }
        finally
        {
            Console.SetOut(console);
        }
        // Cat plus Fish must print exactly two lines. Blank lines and surrounding spaces are
        // dropped before comparing.
        Assert.Equal(new[] { "Cat flag is set", "Cat & Fish flags are set" }, output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()));

        var texts = Make("Texts", null, true, typeof(TextManager)).GetComponent<TextManager>();
        // InitText is not public, so it is called through reflection. The private missionText
        // array it fills is then read and holds 64 entries.
        texts.GetType().GetMethod("InitText", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(texts, null);
        TextList[] missionText = texts.Get<TextList[]>("missionText");
        Assert.Equal(64, missionText.Length);
        Assert.Equal("Load 3 tubes to the truck.", missionText[0].textPart[0]);
        Assert.Equal("Drive a concrete mixer to the Construction Site.", missionText[31].textPart[0]);

        var data = Make("Data", null, true, typeof(DataManager)).GetComponent<DataManager>();
        // Initialize writes the FirstRun key to PlayerPrefs, and Clear removes it again.
        data.Initialize();
        Assert.True(PlayerPrefs.HasKey("FirstRun"));
        data.Clear();
        Assert.False(PlayerPrefs.HasKey("FirstRun"));
    }
}
