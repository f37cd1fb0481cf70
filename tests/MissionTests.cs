/*
 * Builds small Unity scenes and checks missions on them. BuildLocations lays out a game scene with
 * two locations run by MultiMissionManager, and the location tests register it as the "Game" scene
 * before StartLevel; its fields then expose the objects whose activation, position and progress
 * text are asserted. The other tests make a single prefab each, for SpecialMission copper tasks,
 * BaseScript vehicle models, BuildingScript stages and SkyScraperSpawner floors, and call its
 * methods directly.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Inspector;

// Location missions, building stages and skyscraper floors.
public class MissionTests : EngineTest
{
    /// <summary>
    /// Filled only by BuildLocations, so they hold values only in tests that register it as the
    /// Game scene.
    /// </summary>
    GameObject holder, pipe, slot, placed, excavatorModel, craneModel, circle, firstFloor;
    Transform playerPoint, finishPoint, spot, crate;
    NMultiMission firstLocation, secondLocation;

    // The example's game scene with two locations run by MultiMissionManager: a plain warm-up
    // mission of three actions at base A, then a loading mission of one pipe from base A to base B.
    void BuildLocations()
    {
        Scenes.Game();
        // The location tests depend on this flag being set on the scene's MissionManager.
        Scenes.audio.GetComponent<MissionManager>().useNewMissionManager = true;
        var baseA = Make("Base A", null, true, typeof(BaseScript)).At(100, 0, 0);
        var points = Make("Points", baseA.transform).transform;
        playerPoint = Make("PlayerPoint", points).At(0, 0, 5).transform;
        spot = Make("Spot", points).At(0, 0, 7).transform;
        // A second child named Spot; the crate is expected to end up at the first one, which the
        // spot field keeps.
        Make("Spot", points).At(0, 0, 9);
        var baseB = Make("Base B", null, true, typeof(BaseScript)).At(100, 0, 100);
        finishPoint = Make("Finish", baseB.transform).At(0, 0, 10).transform;
        excavatorModel = Make("Excavator Model", baseB.transform, false);
        craneModel = Make("Crane Model", baseB.transform);
        baseB.GetComponent<BaseScript>().finishPoint = new[] { finishPoint };
        // Base B's bases entry asks for Truck | Excavator, so the excavator model is expected to
        // show and the crane model to stay hidden.
        baseB.GetComponent<BaseScript>().StaticVehicles = new[] {
            new BaseScript.StaticVehicle { prefab = excavatorModel, type = VehicleType.Excavator },
            new BaseScript.StaticVehicle { prefab = craneModel, type = VehicleType.CraneAuto } };

        // One holder with one pipe, so the loading mission has a single pipe and two tasks.
        var cargo = Make("Cargo");
        holder = Make("Holder 1", cargo.transform, false);
        pipe = Make("Pipe 1", holder.transform, false);
        var moved = Make("Moved");
        Make("Moved 1", moved.transform);
        var slots = Make("Slots");
        slot = Make("Slot 1", slots.transform, false);
        placed = Make("Placed 1", slots.transform, false);
        var special = Make("Loading", null, true, typeof(SpecialMission)).GetComponent<SpecialMission>();
        special.currentType = SpecialMission.TypeMission.loading;
        special.ObjectsToMove = cargo.transform;
        special.nameToMove = "Pipe";
        special.ObjectsMoved = moved.transform;
        special.nameMoved = "Moved";
        special.ObjectsPlaced = slots.transform;
        special.namePlacedPoint = "Slot";
        special.namePlacedObject = "Placed";
        // With one pipe, the {0} placeholders become 1, giving the keys hook1 and place1 that
        // LocationMissions sends.
        special.keys = new[] { "hook{0}", "place{0}" };
        special.descriptions = new[] { "Hook pipe {0}", "Place pipe {0}" };
        // Paired by index with listObjects below: the empty name goes with Unplaced and "Spot"
        // with Crate, and only Crate's position is asserted.
        special.listPositionName = new[] { "", "Spot" };
        special.listObjects = new[] { Make("Unplaced").transform, crate = Make("Crate").transform };

        firstFloor = Make("Floor 1", null, false);
        var building = Make("Building", null, true, typeof(BuildingScript)).GetComponent<BuildingScript>();
        // The second location asks for stage 1, whose objectsToActivate holds firstFloor, so that
        // floor is expected to be active after the level starts.
        building.stages = new[] { new BuildingScript.Stage(), new BuildingScript.Stage { objectsToActivate = new[] { firstFloor } } };

        firstLocation = Make("Location 1", null, true, typeof(NMultiMission)).GetComponent<NMultiMission>();
        // progressToFinish 3 means the warm-up needs three finished actions before its win.
        firstLocation.NMissions = new[] { new NMultiMission.NMission("Warm-up") { missionType = MissionManager.MissionType.Truck, progressToFinish = 3,
            bases = new[] { new NMultiMission.Bases { basePoint = baseA.GetComponent<BaseScript>() } } } };
        secondLocation = Make("Location 2", null, true, typeof(NMultiMission)).GetComponent<NMultiMission>();
        secondLocation.NMissions = new[] { new NMultiMission.NMission("Pipes") {
            // Two bases: base A for the player point and spot, base B for the finish point and the
            // excavator model.
            missionType = MissionManager.MissionType.Truck,
            bases = new[] {
                new NMultiMission.Bases { basePoint = baseA.GetComponent<BaseScript>(), currentTypes = VehicleType.Truck },
                new NMultiMission.Bases { basePoint = baseB.GetComponent<BaseScript>(), currentTypes = VehicleType.Truck | VehicleType.Excavator } },
            buildings = new[] { new NMultiMission.Building { building = building, stage = 1 } },
            specialMission = new NMultiMission.MissionSpecial { mission = special, customListPositionName = "Points" } } };

        circle = Make("Finish Circle", null, false);
        // The navigator handed to the manager is expected to move to base B's finish point when
        // the level starts.
        var manager = Make("Locations", null, true, typeof(MultiMissionManager)).GetComponent<MultiMissionManager>().Set("taskController", Scenes.navigator);
        manager.FinishCircle = circle.transform;
        manager.listLocation = new[] { firstLocation, secondLocation };
        manager.MissionProgress = Scenes.progress;
    }

    [Fact]
    public void LocationMissions()
    {
        // The builder runs when StartLevel loads the Game scene; level 2 is expected to select the
        // second location.
        EngineHost.RegisterScene("Game", BuildLocations);
        StartLevel(2);
        Assert.Same(secondLocation, MultiMissionManager.instance.currentLocation);
        Assert.Equal(playerPoint.position, Player.position);
        Assert.Equal(spot.position, crate.position);
        Assert.True(firstFloor.activeSelf);
        Assert.True(excavatorModel.activeSelf);
        Assert.False(craneModel.activeSelf);
        Assert.True(circle.activeSelf);
        Assert.Equal(finishPoint.position, circle.transform.position);
        Assert.Equal(finishPoint.position, Scenes.navigator.transform.position);
        Assert.True(holder.activeSelf);
        Assert.True(pipe.activeSelf);
        // The progress total is the loading mission's two tasks, hook1 and place1.
        Assert.Equal("Progress: 0 /2", Scenes.progress.text);

        // place1 before hook1 is out of order, so the pipe must stay where it is.
        ActionDone("place1");
        Assert.True(pipe.activeSelf);
        // Hooking is expected to hide the pipe and its holder and show the slot where it goes.
        ActionDone("hook1");
        Assert.False(pipe.activeSelf);
        Assert.False(holder.activeSelf);
        Assert.True(slot.activeSelf);
        // Placing finishes the last task: slot hidden, placed pipe shown, win panel open and time
        // stopped at scale 0.
        ActionDone("place1");
        Assert.False(slot.activeSelf);
        Assert.True(placed.activeSelf);
        Assert.True(Scenes.winPanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void PlainMissionIsOneSubTaskAndItsWinOpensTheNextLocation()
    {
        EngineHost.RegisterScene("Game", BuildLocations);
        StartLevel(1);
        // The key "any" matches no task, yet each call counts one step of the plain mission, as
        // the 2/3 below shows.
        ActionDone("any");
        ActionDone("any");
        Assert.Equal("Progress: 2/3", Scenes.progress.text);
        Assert.False(Scenes.winPanel.activeSelf);
        ActionDone("any");
        Assert.True(Scenes.winPanel.activeSelf);
        // Winning level 1 raises maxLevel to 2, opening the second location.
        Assert.Equal(2, Managers.Data.maxLevel);
    }

    [Fact]
    public void CrashAndLoseGoThroughTheLocations()
    {
        EngineHost.RegisterScene("Game", BuildLocations);
        StartLevel(2);
        // CagroCrashed is expected to show the crash panel first; after just over a second it
        // gives way to the lose panel and the fail music.
        Managers.Missions.CagroCrashed();
        Assert.True(Scenes.cargoCrash.activeSelf);
        EngineHost.Step(1.1f);
        Assert.False(Scenes.cargoCrash.activeSelf);
        Assert.True(Scenes.losePanel.activeSelf);
        Assert.True(Playing(Scenes.audio.failMusic));
    }

    [Fact]
    public void LevelIsCountedAcrossLocations()
    {
        EngineHost.RegisterScene("Game", BuildLocations);
        StartLevel(2);
        // Changing currentLevel and reloading picks the location again without restarting the
        // level.
        Managers.Data.currentLevel = 1;
        MultiMissionManager.instance.LoadCurrentMission();
        Assert.Same(firstLocation, MultiMissionManager.instance.currentLocation);
        Managers.Data.currentLevel = 3;
        // With two locations, level 3 is expected to come round to the first location, as level 1
        // does.
        MultiMissionManager.instance.LoadCurrentMission();
        Assert.Same(firstLocation, MultiMissionManager.instance.currentLocation);
    }

    [Fact]
    public void CopperTasksFollowCustomCount()
    {
        // Three tubes are built, but customCountTasks below limits the tasks to the first two.
        var cargo = Make("Cargo");
        var placedRoot = Make("Placed");
        var delivery = Make("Delivery");
        for (int i = 1; i <= 3; i++)
        {
            Make("Tube " + i, Make("Holder " + i, cargo.transform).transform);
            Make("Slot " + i, placedRoot.transform);
            Make("Placed " + i, placedRoot.transform);
            Make("Drop " + i, delivery.transform);
        }
        var special = Prefab("Copper", typeof(SpecialMission)).GetComponent<SpecialMission>();
        special.currentType = SpecialMission.TypeMission.copper;
        // Moved and to-move objects share one root and one name, so the same tubes serve both
        // roles.
        special.ObjectsToMove = special.ObjectsMoved = cargo.transform;
        special.nameToMove = special.nameMoved = "Tube";
        special.ObjectsPlaced = placedRoot.transform;
        special.namePlacedPoint = "Slot";
        special.namePlacedObject = "Placed";
        special.ObjectsDelivery = delivery.transform;
        special.nameDelivery = "Drop";
        special.CopperTubeCollider = Make("Tube Collider");
        // Four keys per tube: two tubes give eight tasks, ordered tube by tube.
        special.keys = new[] { "hook{0}", "carry{0}", "hand{0}", "done{0}" };
        special.descriptions = new[] { "a{0}", "b{0}", "c{0}", "d{0}" };
        special.customCountTasks = 2;
        special.gameObject.SetActive(true);
        special.SetByType();

        // Traced: tube 1 gives hook1, carry1, hand1, done1, then tube 2 gives the same four with
        // 2.
        Assert.Equal(new[] { "hook1", "carry1", "hand1", "done1", "hook2", "carry2", "hand2", "done2" }, special.tasks.Select(t => t.key));
        // carry1 is the second task, and it turns the tube collider on.
        Assert.Contains(special.CopperTubeCollider, special.tasks[1].objectsToActivate);
        // done2, the last task, names Tube 3, the tube collider and Drop 2, in that order, across
        // its finish activations and deactivations.
        Assert.Equal(new[] { "Tube 3", "Tube Collider", "Drop 2" }, special.tasks[7].objectsToActivateFinish.Concat(special.tasks[7].objectsToDeactivate).Select(o => o.name));
        // hand1 activates nothing.
        Assert.Empty(special.tasks[2].objectsToActivate);
    }

    [Fact]
    public void BaseShowsVehiclesWhoseEveryFlagIsSet()
    {
        var models = new[] { Make("Any"), Make("Truck"), Make("Truck and crane") };
        var station = Prefab("Base", typeof(BaseScript)).GetComponent<BaseScript>();
        station.StaticVehicles = new[] {
            new BaseScript.StaticVehicle { prefab = models[0], type = VehicleType.None },
            new BaseScript.StaticVehicle { prefab = models[1], type = VehicleType.Truck },
            new BaseScript.StaticVehicle { prefab = models[2], type = VehicleType.Truck | VehicleType.CraneAuto } };
        // A model shows only when every flag of its type is set in the state: None needs no flag,
        // Truck | CraneAuto lacks CraneAuto under Truck | Excavator.
        station.gameObject.SetActive(true);
        station.SetState(VehicleType.Truck | VehicleType.Excavator);
        Assert.Equal(new[] { true, true, false }, models.Select(m => m.activeSelf));
        station.SetState(VehicleType.None);
        // With the state None, only the None model stays visible.
        Assert.Equal(new[] { true, false, false }, models.Select(m => m.activeSelf));
    }

    [Fact]
    public void BuildingStages()
    {
        var floors = Enumerable.Range(0, 3).Select(i => Make("Floor " + i, null, false)).ToArray();
        var scaffold = Make("Scaffold");
        var sign = Make("Sign");
        var building = Prefab("Building", typeof(BuildingScript)).GetComponent<BuildingScript>();
        building.stages = new[] {
            new BuildingScript.Stage { objectsToActivate = new[] { floors[0] }, objectsToDeactivate = new[] { sign } },
            new BuildingScript.Stage { objectsToActivate = new[] { floors[1] } },
            new BuildingScript.Stage { objectsToActivate = new[] { floors[2] }, objectsToDeactivate = new[] { scaffold } } };
        building.gameObject.SetActive(true);
        // Order: the three floors, then scaffold, then sign.
        bool[] State() { return floors.Select(f => f.activeSelf).Append(scaffold.activeSelf).Append(sign.activeSelf).ToArray(); }

        building.SetStage(0);
        // Stage 0 shows floor 0 and hides the sign; the scaffold is untouched and stays visible.
        Assert.Equal(new[] { true, false, false, true, false }, State());
        building.NextStage();
        // NextStage adds floor 1 to what stage 0 did.
        Assert.Equal(new[] { true, true, false, true, false }, State());
        building.FullStage();
        // FullStage applies every stage, so stage 2 hides the scaffold too.
        Assert.Equal(new[] { true, true, true, false, false }, State());
        building.NextStage();
        // NextStage at the top stage leaves currentStage at 2.
        Assert.Equal(2, building.currentStage);
        building.PreviousStage();
        // PreviousStage undoes stage 2: floor 2 hidden and the scaffold shown again.
        Assert.Equal(new[] { true, true, false, true, false }, State());
        Assert.Equal(1, building.currentStage);
        building.ResetStage();
        // ResetStage returns to stage 0, undoing stage 1 as well.
        Assert.Equal(new[] { true, false, false, true, false }, State());
        Assert.Equal(0, building.currentStage);

        // Going back to stage 0 undoes the stages above it.
        building.FullStage();
        building.PreviousStage();
        building.PreviousStage();
        // The sign stays hidden, because stage 0 itself stays applied.
        Assert.Equal(new[] { true, false, false, true, false }, State());
        Assert.Equal(0, building.currentStage);
    }

    [Fact]
    public void SkyscraperFloors()
    {
        var spawner = Prefab("Skyscraper", typeof(SkyScraperSpawner)).GetComponent<SkyScraperSpawner>();
        spawner.Floors = new[] { Make("Floor A", spawner.transform), Make("Floor B", spawner.transform).At(0, 0, 1) };
        spawner.Roof = Make("Roof", spawner.transform);
        spawner.countFloor = 4;
        spawner.gameObject.SetActive(true);
        spawner.Spawn();
        var clones = spawner.GetComponentsInChildren<Transform>().Where(t => t.name.Contains("(Clone)")).ToArray();
        // Clones alternate between Floor A and Floor B and are numbered 1 to 4 from countFloor.
        Assert.Equal(new[] { "Floor A 1 (Clone)", "Floor B 2 (Clone)", "Floor A 3 (Clone)", "Floor B 4 (Clone)" }, clones.Select(c => c.name));
        // Clones stack one unit apart in local z, starting at 1.9.
        Assert.Equal(new[] { 1.9f, 2.9f, 3.9f, 4.9f }, clones.Select(c => (float)System.Math.Round(c.localPosition.z, 3)));
        spawner.SetRoof();
        // After SetRoof the roof sits at 4.4, half a unit above the last clone at 3.9.
        Assert.Equal(4.4f, spawner.Roof.transform.localPosition.z, 3);
        spawner.Clear();
        // Unity destroys objects at the end of the frame, so a frame must pass before counting;
        // the three left are Floor A, Floor B and Roof.
        EngineHost.Frame(0.02f);
        Assert.Equal(3, spawner.transform.childCount);

        // Spawn(n) makes floors up to n, not up to countFloor.
        spawner.countFloor = 5;
        // Spawn(2) adds two clones: 3 children plus 2 gives 5.
        spawner.Spawn(2);
        Assert.Equal(5, spawner.transform.childCount);
    }
}
