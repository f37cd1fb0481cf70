/*
 * Builds each vehicle from bare objects and drives its controller through scrollbars,
 * CrossPlatformInputManager axes and simulated time. The checks cover joint angles and limits, the
 * hydraulic sound, attached cargo and the action keys the vehicles report. The constructor
 * subscribes OnActionDone to ACTION_DONE, so every test can read the reported keys from actions,
 * and Dispose removes it before the EngineTest cleanup. Regime installs a fresh PlayerManager for
 * the vehicle under test, while Bar, Hydraulics and Zone supply a control, a looping sound and a
 * tagged trigger.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using static Inspector;

// The vehicles' controllers under the on-screen inputs.
public class VehicleTests : EngineTest, IDisposable
{
    /// <summary>
    /// Keys from ACTION_DONE in the order they were reported; a fresh list for each test instance.
    /// </summary>
    readonly List<string> actions = new List<string>();

    public VehicleTests()
    {
        // Messenger is static, so the subscription has to be removed in Dispose or it would
        // outlive this instance.
        Messenger<string, int>.AddListener("ACTION_DONE", OnActionDone);
    }

    void IDisposable.Dispose()
    {
        Messenger<string, int>.RemoveListener("ACTION_DONE", OnActionDone);
        // Runs the Dispose inherited from EngineTest once the handler is gone.
        Dispose();
    }

    void OnActionDone(string key, int value)
    {
        actions.Add(key);
    }

    // The regime Managers.Player reports, as PlayerManager keeps it for the shown vehicle.
    static void Regime(GameObject vehicle, PlayerManager.PlayerState state)
    {
        // A new PlayerManager on each call, so no regime carries over between vehicles.
        Managers.Player = Make("Player Manager", null, true, typeof(PlayerManager)).GetComponent<PlayerManager>();
        Managers.Player.player = vehicle;
        Managers.Player.ChangeDriveRegime(state);
    }

    /// <summary>
    /// 0.5 is the rest value: the Excavator test shows a joint holding still at it, while 1 and 0
    /// drive it one way or the other.
    /// </summary>
    static Scrollbar Bar(float value = 0.5f)
    {
        var bar = Make("Scrollbar", null, true, typeof(Scrollbar)).GetComponent<Scrollbar>();
        bar.value = value;
        return bar;
    }

    static AudioSource Hydraulics(GameObject vehicle)
    {
        var sound = vehicle.AddComponent<AudioSource>();
        sound.clip = Clip("hydraulic", 1);
        // Looping keeps the clip playing until the controller stops it, so isPlaying shows whether
        // any joint is moving.
        sound.loop = true;
        return sound;
    }

    static GameObject Zone(string name, string tag, Vector3 position)
    {
        var zone = Make(name).At(position.x, position.y, position.z);
        zone.tag = tag;
        // Set as a trigger so a vehicle part overlapping it counts as entering, with no physical
        // collision.
        zone.AddComponent<BoxCollider>().isTrigger = true;
        return zone;
    }

    // One second of the tower's axis at full turns the tower by its 10 degrees a second.
    static void TurnTower(string axis, Transform tower)
    {
        CrossPlatformInputManager.SetAxis(axis, 1);
        EngineHost.Step(1f);
        CrossPlatformInputManager.SetAxis(axis, 0);
        // Precision 0 compares to the nearest whole degree.
        Assert.Equal(10f, tower.eulerAngles.y, 0);
    }

    static float Signed(float angle)
    {
        // Maps 0..360 to -180..180, so 350 becomes -10 and lowered joints compare with plain
        // ranges.
        return angle > 180 ? angle - 360 : angle;
    }

    [Fact]
    public void Excavator()
    {
        var excavator = Prefab("Excavator", typeof(Rigidbody), typeof(ScoopController), typeof(ExcavatorController));
        var tower = Make("Tower", excavator.transform);
        var holeArm = Make("Hole Arm", tower.transform);
        var scoop = Make("Scoop", null, true, typeof(Deformer), typeof(ScoopTrigger)).At(0, 0, 5);
        scoop.tag = "Scoop";
        scoop.AddComponent<BoxCollider>().isTrigger = true;
        // The scoop starts tilted to 60 in z; turning it to -60 later is what empties it.
        scoop.transform.rotation = Quaternion.Euler(0, 90, 60);
        var ground = Make("Ground In Scoop", scoop.transform, false);
        var effect = Make("Effect", null, true, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        var armBar = Bar();
        var smallArm = Make("Small Arm");
        smallArm.transform.localRotation = Quaternion.Euler(0, 0, 20);
        Material left = new Material(), right = new Material();
        AudioSource sound = Hydraulics(excavator);
        var controller = excavator.GetComponent<ExcavatorController>().Set("tower", tower.transform).Set("holeArm", holeArm.transform)
            .Set("smallArm", smallArm.transform).Set("scoop", scoop.transform).Set("holeArmControls", armBar).Set("smallArmControls", Bar(1))
            .Set("scoopControls", Bar()).Set("leftTrack", left).Set("rightTrack", right).Set("hydraulicSound", sound);
        var scoopController = excavator.GetComponent<ScoopController>().Set("scoop", scoop).Set("excavator", excavator.transform)
            .Set("ground", ground).Set("groundEffect", effect);
        scoopController.keyEmptyScoop = "empty";
        scoopController.keyOverTruckGround = "truck";
        scoopController.maxAngleToEmptyScoop = -90;
        scoop.GetComponent<ScoopTrigger>().Set("scoopController", scoopController);
        // The truck body sits where the scoop is, so emptying happens over the truck and reports
        // "truck".
        Make("Truck Body", null, true, typeof(EarthDelivered)).GetComponent<EarthDelivered>().Set("scoopController", scoopController).Set("tagOfCollider", "Scoop")
            .gameObject.AddComponent<BoxCollider>().Set("isTrigger", true).transform.position = scoop.transform.position;
        var inScoop = new List<ScoopController.ScoopCargo>();
        Action<ScoopController.ScoopCargo> onInScoop = inScoop.Add;
        Messenger<ScoopController.ScoopCargo>.AddListener("IN_SCOOP", onInScoop);
        // NonDrive: the scrollbars work the arms; the Drive regime for the tracks comes later.
        Regime(excavator, PlayerManager.PlayerState.NonDrive);
        excavator.SetActive(true);

        TurnTower("ExcavatorHorizontal", tower.transform);
        armBar.value = 1;
        // The sound must start as soon as a joint moves.
        EngineHost.Step(1f);
        Assert.True(sound.isPlaying);
        EngineHost.Step(4f);
        // After 5 s at full the hole arm stops at 30; the small arm started at 20 and stops at 50,
        // its limit counted from that start.
        Assert.InRange(Signed(holeArm.transform.localEulerAngles.z), 30f, 30.3f);
        // A joint's limits are centred on its starting angle.
        Assert.InRange(Signed(smallArm.transform.localEulerAngles.z), 50f, 50.3f);
        // With both joints at their limits the hydraulic sound stops.
        Assert.False(sound.isPlaying);
        armBar.value = 0;
        EngineHost.Step(1f);
        // One second at 0 brings the hole arm from 30 back to about 20, about 10 degrees a second.
        Assert.InRange(Signed(holeArm.transform.localEulerAngles.z), 19.8f, 20.3f);
        armBar.value = 0.5f;
        float held = holeArm.transform.localEulerAngles.z;
        EngineHost.Step(0.1f);
        // At 0.5 the angle must not change at all.
        Assert.Equal(held, holeArm.transform.localEulerAngles.z);

        // Digging in the correct zone under ground fills the scoop; the deformer works for 2 s.
        Zone("Pit", "CorrectZone", scoop.transform.position);
        // Pit and terrain both overlap the scoop, which counts as digging in the correct zone
        // under ground.
        Zone("Terrain", "Terrain", scoop.transform.position);
        EngineHost.Step(0.1f);
        Assert.True(ground.activeSelf);
        Assert.True(scoop.GetComponent<Deformer>().canDeform);
        EngineHost.Step(2f);
        // After 2 s the deformer is expected to stop.
        Assert.False(scoop.GetComponent<Deformer>().canDeform);
        Assert.Empty(actions);
        scoop.transform.rotation = Quaternion.Euler(0, 90, -60);
        EngineHost.Step(0.04f);
        // Tipping the scoop to -60 empties it: "truck" is reported first, then "empty", and one
        // Ground cargo is announced on IN_SCOOP.
        Assert.Equal(new[] { "truck", "empty" }, actions);
        Assert.Equal(new[] { ScoopController.ScoopCargo.Ground }, inScoop);
        Assert.False(ground.activeSelf);
        Assert.True(effect.isPlaying);
        Messenger<ScoopController.ScoopCargo>.RemoveListener("IN_SCOOP", onInScoop);

        // Driving: the tracks scroll against each other on a turn; the body is moved by force.
        Managers.Player.ChangeDriveRegime(PlayerManager.PlayerState.Drive);
        // A second at full turn input is expected to scroll the two track materials 3 units in
        // opposite directions.
        CrossPlatformInputManager.SetAxis("ExcavatorMovingHorizontal", 1);
        EngineHost.Step(1f);
        CrossPlatformInputManager.SetAxis("ExcavatorMovingHorizontal", 0);
        Assert.Equal(-3f, left.mainTextureOffset.y, 1);
        Assert.Equal(3f, right.mainTextureOffset.y, 1);
        // Driving must leave the body's rigidbody non-kinematic, so forces move it.
        Assert.False(excavator.GetComponent<Rigidbody>().isKinematic);

        var body = Make("Body", null, true, typeof(Rigidbody), typeof(ExcavatorMoving));
        CrossPlatformInputManager.SetAxis("ExcavatorMovingVertical", 1);
        EngineHost.Step(1f);
        CrossPlatformInputManager.SetAxis("ExcavatorMovingVertical", 0);
        // One second of full forward axis is expected to give the ExcavatorMoving body a z
        // velocity of 5.
        Assert.Equal(5f, body.GetComponent<Rigidbody>().velocity.z, 1);
    }

    [Fact]
    public void MobileCrane()
    {
        var crane = Prefab("Crane", typeof(CraneController), typeof(TrosController), typeof(LineRenderer));
        var tower = Make("Tower", crane.transform);
        var boom = Make("Boom", tower.transform);
        var arm = Make("Telescopic Arm", boom.transform);
        // The rope anchor sits 1 unit above the hook at y 9.
        var anchor = Make("Rope Anchor", null, true).At(0, 10, 0);
        var rope = Make("Rope", anchor.transform);
        Make("Rope End", rope.transform).At(0, -1, 0);
        var hook = Make("Hook", null, true, typeof(HookController), typeof(HookTrigger)).At(0, 9, 0);
        hook.AddComponent<SphereCollider>().isTrigger = true;
        Scrollbar boomBar = Bar(), armBar = Bar(), ropeBar = Bar();
        var stick = Make("Stick", null, true, typeof(Joystick)).GetComponent<Joystick>();
        AudioSource sound = Hydraulics(crane);
        crane.GetComponent<CraneController>().Set("towerControl", stick).Set("holeCraneControl", boomBar).Set("smallCraneControl", armBar)
            .Set("hookCraneControl", ropeBar).Set("holeCrane", boom.transform).Set("telescopicArms", new[] { arm.transform }).Set("hook", hook.transform)
            .Set("trossAnchor", anchor.transform).Set("tross", rope.transform).Set("tower", tower).Set("maxTelescopicLength", new[] { 5f })
            .Set("hydraulicSound", sound);
        crane.GetComponent<TrosController>().Set("hook", hook.transform).Set("tross", rope.transform).Set("trossRenderer", crane.GetComponent<LineRenderer>());
        Regime(crane, PlayerManager.PlayerState.NonDrive);
        crane.SetActive(true);

        boomBar.value = armBar.value = 1;
        ropeBar.value = 0;
        // The boom and arm bars are at full and the rope bar at 0, so the turn's one second
        // already moves every joint.
        TurnTower("CraneHorizontal", tower.transform);
        Assert.True(sound.isPlaying);
        EngineHost.Step(14f);
        // After 15 s in all the boom is at 70, the arm is stretched to its maxTelescopicLength of
        // 5 and the hook hangs 15 below the anchor.
        Assert.InRange(Signed(boom.transform.localEulerAngles.z), 70f, 70.3f);
        Assert.InRange(arm.transform.localPosition.x, 5f, 5.3f);
        Assert.InRange(anchor.transform.position.y - hook.transform.position.y, 15f, 15.3f);
        // The rope end follows the hook, and the line renderer is expected to draw from the rope
        // to the hook.
        Assert.Equal(rope.transform.GetChild(0).position, hook.transform.position);
        Assert.Equal(new[] { rope.transform.position, hook.transform.position }, crane.GetComponent<LineRenderer>().positions);

        // A cargo entering the hook is reported, and a copy hangs under the hook.
        var prefab = Make("Tube Prefab", null, true, typeof(CargoSettings), typeof(MeshRenderer), typeof(BoxCollider)).At(0, -100, 0);
        // The prefab is placed far below the hook, out of reach of its trigger.
        prefab.GetComponent<CargoSettings>().cargoType = CargoSettings.CargoType.Tube;
        prefab.GetComponent<BoxCollider>().isTrigger = true;
        var hookController = hook.GetComponent<HookController>().Set("hook", hook).Set("cargoLayer", "Default");
        hook.GetComponent<HookTrigger>().Set("hookController", hookController).Set("keyHooked", "hooked");
        var cargo = Make("Tube", null, true, typeof(AttachCargo));
        cargo.tag = "CargoAttach";
        cargo.AddComponent<BoxCollider>();
        cargo.GetComponent<AttachCargo>().cargoType = prefab;
        Vector3 hookAt = hook.transform.position;
        // Moving the cargo onto the hook's trigger is expected to report "hooked" within one
        // frame.
        cargo.transform.position = hookAt;
        EngineHost.Frame(0.02f);
        Assert.Equal(new[] { "hooked" }, actions);
        GameObject attached = hookController.objectAttached;
        Assert.Same(hook.transform, attached.transform.parent);
        // The copy hangs 0.9 down and 1.5 back from the hook, turned to 270 in x, with a solid
        // collider and FollowTarget aimed at the hook.
        Assert.Equal(hookAt + new Vector3(0, -0.9f, -1.5f), attached.transform.position);
        Assert.Equal(270f, attached.transform.eulerAngles.x, 1);
        Assert.False(attached.GetComponent<Collider>().isTrigger);
        Assert.Same(hook, attached.GetComponent<FollowTarget>().target);
        cargo.transform.position = new Vector3(50, 0, 0);
        // Leaving and entering again reports "hooked" a second time but keeps the same attached
        // copy.
        EngineHost.Frame(0.02f);
        cargo.transform.position = hookAt;
        EngineHost.Frame(0.02f);
        Assert.Equal(2, actions.Count);
        Assert.Same(attached, hookController.objectAttached);
    }

    [Fact]
    public void TowerCrane()
    {
        var crane = Prefab("Tower Crane", typeof(CraneTowerController));
        var tower = Make("Tower", crane.transform);
        var trolley = Make("Trolley", tower.transform);
        var anchor = Make("Rope Anchor", trolley.transform).At(0, 20, 0);
        var rope = Make("Rope", anchor.transform);
        var ropeEnd = Make("Rope End", rope.transform).At(0, -1, 0);
        var hookModel = Make("Hook Model");
        Scrollbar trolleyBar = Bar(1), ropeBar = Bar(0);
        AudioSource sound = Hydraulics(crane);
        // The trolley moves along z up to 10 at 2 a second; the rope end goes down up to 8 at 2 a
        // second.
        crane.GetComponent<CraneTowerController>().Set("tower", tower.transform).Set("hookModel", hookModel.transform).Set("tross", rope.transform)
            .Set("trossAnchor", anchor.transform).Set("speedTower", 10f).Set("hydraulicSound", sound)
            .Set("hookBase", new ArmInput { arm = trolley.transform, input = trolleyBar, zMoveAxis = true, maxLength = 10, speed = 2 })
            .Set("hook", new ArmInput { arm = ropeEnd.transform, input = ropeBar, maxLength = 8, speed = 2 });
        Regime(crane, PlayerManager.PlayerState.NonDrive);
        crane.SetActive(true);

        TurnTower("CraneTowerHorizontal", tower.transform);
        Assert.True(sound.isPlaying);
        // Moving on does not restart the clip.
        float started = sound.Get<float>("startedAt");
        // startedAt must not change while the clip keeps playing.
        EngineHost.Step(1f);
        Assert.Equal(started, sound.Get<float>("startedAt"));
        EngineHost.Step(5f);
        // After 7 s in all both moves have reached their limits: trolley at 10, rope 8 long, hook
        // model at the rope end.
        Assert.InRange(trolley.transform.localPosition.z, 10f, 10.1f);
        Assert.InRange(anchor.transform.position.y - ropeEnd.transform.position.y, 8f, 8.1f);
        Assert.Equal(ropeEnd.transform.position, hookModel.transform.position);
        // Both at their limits, so the sound stops.
        Assert.False(sound.isPlaying);

        trolleyBar.value = 0.5f;
        ropeBar.value = 1;
        EngineHost.Step(1f);
        // The trolley at 0.5 holds; the rope at 1 shortens by 2 in a second, from 8 to about 6.
        Assert.InRange(trolley.transform.localPosition.z, 10f, 10.1f);
        Assert.InRange(anchor.transform.position.y - ropeEnd.transform.position.y, 5.9f, 6.1f);
    }

    [Fact]
    public void PileDriver()
    {
        var driver = Prefab("Pile Driver", typeof(Rigidbody), typeof(PileDriverController));
        var tower = Make("Tower", driver.transform);
        // The drill starts at 150, between minDrillPosition 100 and maxDrillPosition 160, inside
        // the pile spot zone.
        var drill = Make("Drill", tower.transform, true, typeof(Deformer), typeof(InCorrectZone)).At(0, 150, 0);
        drill.AddComponent<BoxCollider>().isTrigger = true;
        // The zone's message matches keyInCorrectZone "pile" below.
        drill.GetComponent<InCorrectZone>().Set("messageInZone", "pile");
        var tube = Make("Tube Carrier", tower.transform).At(0, 200, 0);
        var anchor = Make("Rope Anchor", tower.transform).At(0, 220, 0);
        var rope = Make("Rope", anchor.transform);
        Make("Rope End", rope.transform).At(0, -8, 0);
        Scrollbar drillBar = Bar(0), tubeBar = Bar();
        AudioSource sound = Hydraulics(driver);
        driver.GetComponent<PileDriverController>().Set("tower", tower.transform).Set("drill", drill.transform).Set("tube", tube.transform)
            .Set("hook", Make("Hook").transform).Set("trossAnchor", anchor.transform).Set("tross", rope.transform)
            .Set("leftTrack", new Material()).Set("rightTrack", new Material()).Set("speedTower", 10f).Set("speedDrill", 10f).Set("speedMovTubing", 10f)
            .Set("minDrillPosition", 100f).Set("maxDrillPosition", 160f).Set("minTubePosition", 120f).Set("maxTubePosition", 210f).Set("maxTrosLength", 10f)
            .Set("drillControls", drillBar).Set("tubeControls", tubeBar).Set("hookCraneControl", Bar()).Set("hydraulicSound", sound).Set("keyInCorrectZone", "pile");
        var button = Make("Tube Button", null, true, typeof(Button), typeof(ButtonSettings)).GetComponent<Button>();
        Zone("Pile Spot", "CorrectZone", new Vector3(0, 150, 0)).GetComponent<BoxCollider>().size = new Vector3(2, 100, 2);
        Regime(driver, PlayerManager.PlayerState.NonDrive);
        driver.SetActive(true);

        // The drill bar at 0 lowers the drill within the zone, so the deformer is working and the
        // sound playing.
        EngineHost.Step(0.1f);
        Assert.True(drill.GetComponent<Deformer>().canDeform);
        Assert.True(sound.isPlaying);
        EngineHost.Step(1f);
        Assert.True(drill.transform.localPosition.y < 145);
        // The tube button is expected to stay off while the drill is down.
        Assert.False(button.interactable);
        CrossPlatformInputManager.SetAxis("PileDriverHorizontal", 1);
        EngineHost.Step(0.5f);
        CrossPlatformInputManager.SetAxis("PileDriverHorizontal", 0);
        // The tower is expected not to turn here, even at full axis.
        Assert.Equal(0f, tower.transform.eulerAngles.y);

        // The tube comes down no lower than the drill allows; the drill no higher than the tube.
        tubeBar.value = 0;
        drillBar.value = 0.5f;
        EngineHost.Step(10f);
        Assert.False(drill.GetComponent<Deformer>().canDeform);
        // With the tube lowering and the drill held, the tube stops about 50 above the drill
        // instead of reaching minTubePosition.
        Assert.InRange(tube.transform.localPosition.y - drill.transform.localPosition.y, 50f, 50.3f);
        tubeBar.value = 0.5f;
        drillBar.value = 1;
        EngineHost.Step(3f);
        // Raising the drill while the tube holds stops the drill at about 50 below the tube.
        Assert.InRange(tube.transform.localPosition.y - drill.transform.localPosition.y, 49.7f, 50f);
        tubeBar.value = 1;
        EngineHost.Step(3f);
        // Raising the tube as well lets the drill climb to maxDrillPosition 160, and the button
        // becomes usable.
        Assert.InRange(drill.transform.localPosition.y, 160f, 160.3f);
        Assert.True(button.interactable);

        // A tube entering its holder is attached to it, and released by its key.
        var holder = Zone("Holder", "TubeHolder", new Vector3(30, 0, 0));
        // The pile starts 5 above the holder, outside it, so the first step must leave it
        // unparented.
        var pile = Make("Pile", null, true, typeof(CargoSettings), typeof(TubeController)).At(30, 5, 0);
        pile.AddComponent<BoxCollider>().isTrigger = true;
        pile.GetComponent<CargoSettings>().key = "pile1";
        pile.GetComponent<CargoSettings>().canMove = true;
        pile.GetComponent<TubeController>().tagToAttachCargo = "TubeHolder";
        EngineHost.Step(0.04f);
        Assert.Null(pile.transform.parent);
        pile.transform.position = new Vector3(30, 0, 0);
        EngineHost.Step(0.04f);
        // Inside a trigger with tagToAttachCargo's tag, the pile becomes the holder's child.
        Assert.Same(holder.transform, pile.transform.parent);
        ActionDone("pile1");
        Assert.Null(pile.transform.parent);
        // Its key releases the pile and turns canMove off.
        Assert.False(pile.GetComponent<CargoSettings>().canMove);

        // The manipulator's scrollbar follows a touch and springs back to 0.5.
        var manipulator = Make("Manipulator", null, true, typeof(Scrollbar), typeof(ManipulatorScrollbar)).GetComponent<ManipulatorScrollbar>();
        // While pressed, the component's value follows the scrollbar; on release the scrollbar is
        // put back to 0.5.
        manipulator.OnPointerDown(new PointerEventData());
        manipulator.GetComponent<Scrollbar>().value = 1;
        EngineHost.Frame(0.02f);
        Assert.Equal(1f, manipulator.value);
        manipulator.OnPointerUp(new PointerEventData());
        Assert.Equal(0.5f, manipulator.GetComponent<Scrollbar>().value);
    }

    [Fact]
    public void ConcretePump()
    {
        var pump = Prefab("Concrete Pump", typeof(Rigidbody), typeof(PumpController));
        var tower = Make("Tower", pump.transform);
        var arm = Make("Arm", tower.transform, true, typeof(DetectCollision));
        arm.AddComponent<BoxCollider>().isTrigger = true;
        arm.GetComponent<DetectCollision>().arm = arm;
        var tip = Make("Tip", tower.transform);
        var tipFrame = Make("Tip Frame", tower.transform);
        // The tip's frame is turned 90 degrees in y, so the tip's rotation is measured in that
        // frame.
        tipFrame.transform.localRotation = Quaternion.Euler(0, -90, 0);
        var hose = Make("Hose", null, true).At(0, 10, 0);
        hose.transform.rotation = Quaternion.Euler(40, 0, 0);
        var spray = Make("Spray", null, false);
        Scrollbar armBar = Bar(1);
        AudioSource sound = Hydraulics(pump);
        // Both arms range from -10 to 45 at 30 degrees a second; the arm turns about x and the tip
        // about z.
        pump.GetComponent<PumpController>().Set("tower", tower.transform).Set("concreteSpray", spray).Set("concreteHose", hose.transform)
            .Set("hoseEnd", hose.transform).Set("speedTower", 10f).Set("speedHose", 5f).Set("objectOnConcreteLayer", (LayerMask)(1 << 8)).Set("hydraulicSound", sound)
            .Set("armsInputs", new[] { new ArmInput { arm = arm.transform, parent = tower.transform, input = armBar, xRotAxis = true, minAngle = -10, maxAngle = 45, speed = 30 },
                new ArmInput { arm = tip.transform, parent = tipFrame.transform, input = Bar(1), zRotAxis = true, minAngle = -10, maxAngle = 45, speed = 30 } });
        var slab = Make("Slab", null, true, typeof(Concrete)).At(0, -5, 0);
        // Layer 8 matches the objectOnConcreteLayer mask 1 << 8.
        slab.layer = 8;
        slab.AddComponent<BoxCollider>().size = new Vector3(4, 1, 4);
        var concrete = Make("Concrete", slab.transform, false);
        concrete.transform.localScale = new Vector3(1, 0, 1);
        slab.GetComponent<Concrete>().Set("concrete", concrete).Set("speedPouring", 1f).Set("keyFinishPouring", "poured");
        Regime(pump, PlayerManager.PlayerState.NonDrive);
        pump.SetActive(true);

        TurnTower("ConcretePumpHorizontal", tower.transform);
        Assert.True(sound.isPlaying);
        EngineHost.Step(2f);
        // Three seconds at 30 a second reach the 45 limit.
        Assert.InRange(Signed(arm.transform.localEulerAngles.x), 44.4f, 45f);
        // An arm set to its z axis turns about it.
        Assert.Equal((0f, 0f), (tip.transform.localEulerAngles.x, tip.transform.localEulerAngles.y));
        // The tip turns only in z, to 45, with x and y left at 0.
        Assert.InRange(tip.transform.localEulerAngles.z, 44.4f, 45f);
        armBar.value = 0;
        EngineHost.Step(0.5f);
        // Half a second at 0 brings the arm down 15 degrees, from 45 to 30.
        Assert.InRange(Signed(arm.transform.localEulerAngles.x), 29.5f, 30.5f);

        // Something in the arm's way blocks the way it is moving, until it leaves.
        var wall = Make("Wall", null, true, typeof(BoxCollider));
        // The wall appears at the origin, overlapping the arm's trigger.
        EngineHost.Frame(0.02f);
        float blocked = Signed(arm.transform.localEulerAngles.x);
        EngineHost.Step(0.5f);
        // While the wall is in the way the arm must not move in its current direction.
        Assert.Equal(blocked, Signed(arm.transform.localEulerAngles.x));
        wall.transform.position = new Vector3(100, 0, 0);
        EngineHost.Step(0.5f);
        // With the wall gone the arm moves again, about 15 degrees in half a second.
        Assert.InRange(blocked - Signed(arm.transform.localEulerAngles.x), 14f, 16f);

        // The hose lowers, and the spray pours into the concrete below until it is full.
        Make("Hose Button", null, true, typeof(ConcreteHoseButton)).GetComponent<ConcreteHoseButton>().Click();
        // The hose button lowers the hose and the spray button turns the spray on.
        Make("Spray Button", null, true, typeof(ConcreteSprayButton)).GetComponent<ConcreteSprayButton>().Click();
        EngineHost.Step(0.5f);
        Assert.True(spray.activeSelf);
        Assert.True(concrete.activeSelf);
        // At speedPouring 1 the concrete is about half full after 0.5 s.
        Assert.InRange(concrete.transform.localScale.y, 0.4f, 0.6f);
        EngineHost.Step(2f);
        Assert.InRange(concrete.transform.localScale.y, 1f, 1.05f);
        // Full concrete reports "poured" once.
        Assert.Equal(new[] { "poured" }, actions);
        // Lowered, the hose points straight down.
        Assert.True(Vector3.Angle(hose.transform.forward, Quaternion.Euler(Vector3.down) * Vector3.forward) < 1f);
        Make("Hose Button", null, true, typeof(ConcreteHoseButton)).GetComponent<ConcreteHoseButton>().Click();
        EngineHost.Step(2f);
        // A second hose click brings it back to its starting 40 degrees.
        Assert.True(Vector3.Angle(hose.transform.forward, Quaternion.Euler(40, 0, 0) * Vector3.forward) < 1f);
    }

    [Fact]
    public void ConcreteMixer()
    {
        var mixer = Prefab("Concrete Mixer", typeof(ConcreteController));
        // Tagged Player with a collider, so the site's zone can detect the mixer.
        mixer.tag = "Player";
        mixer.AddComponent<BoxCollider>();
        var particles = Make("Concrete Particles", mixer.transform, false);
        mixer.GetComponent<ConcreteController>().Set("concreteParticle", particles);
        var lever = Make("Lever", null, true, typeof(Scrollbar), typeof(LeverConcrete)).GetComponent<Scrollbar>();
        var site = Make("Site", null, true, typeof(CorrectZoneReached)).At(20, 0, 0);
        // The site is 20 away along x, so the mixer starts outside it.
        site.AddComponent<BoxCollider>().Set("isTrigger", true).size = new Vector3(5, 5, 5);
        mixer.SetActive(true);
        EngineHost.Frame(0.02f);
        int clicks = 0;
        Action<bool> onLever = pulled => clicks++;
        Messenger<bool>.AddListener("CONCRETE_LEVER_CLICKED", onLever);

        lever.value = 0.3f;
        EngineHost.Frame(0.02f);
        // Pulling the lever outside the site must not start the concrete particles.
        Assert.False(particles.activeSelf);
        mixer.transform.position = site.transform.position;
        lever.value = 1f;
        EngineHost.Step(0.04f);
        lever.value = 0.4f;
        EngineHost.Frame(0.02f);
        // Inside the site, a push to 1 and a pull back to 0.4 start the particles.
        Assert.True(particles.activeSelf);

        // Dragging on below 0.5 is the same pull.
        lever.value = 0.3f;
        EngineHost.Frame(0.02f);
        lever.value = 0.2f;
        EngineHost.Frame(0.02f);
        Messenger<bool>.RemoveListener("CONCRETE_LEVER_CLICKED", onLever);
        // The pull to 0.3 and the pull to 0.4, separated by the push to 1, give the two clicks;
        // 0.3 and 0.2 only continue the second pull.
        Assert.Equal(2, clicks);
    }
}
