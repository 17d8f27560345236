using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game's jobs, played through the start's scene and the stand-in's frame step, without sleeping.</summary>
public class GameTests
{
    public GameTests()
    {
        // The old scene's world is let go through the game's own setter while the old game still answers.
        if (Game.instance is not null) World.currentWorldIndex = -1;
        Engine.Clear();
        Scene.Build();
        // One frame is run so that every scene behaviour's Start has been called before the first
        // line arrives, since Engine.Frame calls Start only from inside a frame.
        Run(1);
    }

    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++) Engine.Frame(1 / 60f);
    }

    static void Type(params string[] lines)
    {
        foreach (var line in lines)
        {
            Scene.Hand(line);
            // Keeps the host's pacing, which hands over a line only once every LineGap frames.
            Run(Scene.LineGap);
        }
    }

    static void Play(params string[] lines)
    {
        // Then runs single frames until no drone is busy or has queued actions; a drone that never
        // settles would keep this loop running for ever.
        Type(lines);
        while (!Scene.Idle()) Run(1);
    }

    static DroneController Create(params string[] options)
    {
        // Capacity 100 and Fill 30 come first, so later options override them: Create("/Fill 0")
        // ends with Fill at 0. The new drone is read back as DroneController.active.
        Type(new[] { "/Capacity 100", "/Fill 30" }.Concat(options).Append("/Create").ToArray());
        return DroneController.active;
    }

    static DroneController Drone => DroneController.active;
    static string Log => OutputController.instance.textField.text;
    static Vector3 Position => Drone.transform.position;

    [Fact]
    public void CreatingADroneShowsItsCostThenSwitchesToItsBuiltWorld()
    {
        Type("/Capacity 100", "/Fill 30", "/Advanced", "/Grabbers");
        Assert.Contains("Create New Drone (80 kJ)", Scene.Shown());
        Type("/Create");
        Assert.Matches("^VAC[A-Z]{2}[0-9]{2}$", Drone.name);
        Assert.Equal((CPUClass.Advanced, Tool.Grabbers, 100, 30), (Drone.cpu, Drone.tool, Drone.jouleCapacity, Drone.joules));
        Assert.Equal(GameView.DroneControl, Game.instance.currentView);
        Assert.DoesNotContain("Create New Drone", Scene.Shown());
        var world = World.currentInstance;
        Assert.Equal("Crater", world.name);
        // In the layout, the drone's row is the one holding B and O. So GetIndex(3, 0) is the
        // hole, (4, 0) the wall, (0, 2) the loose baryon and (-1, 0) the bonded one.
        Assert.Equal(World.BlockMask.Wall, world.blocked[World.GetIndex(4, 0)]);
        Assert.Equal(World.BlockMask.Hole, world.blocked[World.GetIndex(3, 0)]);
        Assert.True(world.interactableMap[World.GetIndex(0, 2)].pickupable);
        Assert.False(world.interactableMap[World.GetIndex(-1, 0)].pickupable);
    }

    [Fact]
    public void ForwardMovesAndCostsItsDistanceRoundedToEven()
    {
        Create();
        // 2.5 meters both costs and moves 2, matching Mathf.RoundToInt(2.5), which rounds the half
        // to even.
        Play("fd 2.5");
        Assert.Contains("advancing 2.5 meters", Log);
        Assert.Equal(28, Drone.joules);
        Assert.Equal(new Vector3(0, 0, 2), Position);
    }

    [Fact]
    public void ABlockedPathHaltsWithoutRefund()
    {
        Create();
        // From z 0 the wall row is at z 4, so the drone halts at 3, yet all 9 joules are spent: 30
        // - 9 = 21.
        Play("fd 9");
        Assert.Contains("Path blocked. Halting.", Log);
        Assert.Equal(new Vector3(0, 0, 3), Position);
        Assert.Equal(21, Drone.joules);
    }

    [Fact]
    public void RightAndLeftTurnNinetyDegrees()
    {
        Create();
        Play("rt");
        Assert.Equal(90, Drone.transform.rotation.eulerAngles.y, 3);
        Play("lt", "lt", "fd 2");
        Assert.Equal(new Vector3(-2, 0, 0), Position);
        // One joule per turn and per meter: rt, the two lt turns and 2 meters leave 25.
        Assert.Equal(30 - 1 - 2 - 2, Drone.joules);
    }

    [Fact]
    public void ProcessingAPickedUpBaryonRaisesJoulesAndRemovesIt()
    {
        Create("/Grabbers");
        Play("fd 1", "pickup", "process");
        Assert.Contains("now holding Loose Baryon(Clone)", Log);
        // fd 1 costs 1, pickup 5 and process 20, and the loose baryon, made in Scene with 30
        // joules, adds them back: 34.
        Assert.Equal(30 - 1 - 5 - 20 + 30, Drone.joules);
        Assert.True(Drone.holding == null);
        // A second pickup finds nothing and leaves 34, so the failed pickup is not charged.
        Play("pickup");
        Assert.EndsWith("Nothing to pickup.</color>", Log);
        Assert.Equal(34, Drone.joules);
    }

    [Fact]
    public void HelpListsTheCommandsAndAnUnknownWordIsReported()
    {
        Create();
        Type("h", "xyz");
        Assert.Contains("COMMAND        | COST", Log);
        Assert.EndsWith("Unknown Command: xyz. Input 'h' to receive assistance.</color>", Log);
    }

    [Fact]
    public void InspectNamesTheBaryonHeldOrFailsAndRefunds()
    {
        Create("/Grabbers");
        Play("fd 1", "inspect");
        Assert.EndsWith("No baryons held.</color>", Log);
        Assert.Equal(29, Drone.joules);
        // The failed inspect left 29; a pickup of 5 and an inspect of 10 then leave 14.
        Play("pickup", "inspect");
        Assert.EndsWith(">Loose Baryon(Clone)</color>", Log);
        Assert.Equal(29 - 5 - 10, Drone.joules);
    }

    [Fact]
    public void WhatDoIDoTypedAloneShowsTheHelp()
    {
        Create();
        Type("what do i do");
        Assert.Contains("inspect        | 10kJ", Log);
        Assert.DoesNotContain("Unknown Command", Log);
    }

    [Theory]
    [InlineData("/Advanced", true)]
    [InlineData("/Basic", false)]
    public void StopInterruptsAMoveOnlyOnAnAdvancedCpu(string cpu, bool stops)
    {
        Create(cpu);
        Type("fd 3");
        Run(60);
        Type("stop");
        Play();
        Assert.Equal(stops ? 0 : 3, Mathf.RoundToInt(Position.z));
        Assert.Equal(!stops, Log.Contains("This drone cannot interrupt its actions."));
    }

    [Fact]
    public void TheDroneListFollowsTheDronesAndSelectsAClickedRowUnlessItsDroneHasNoJoules()
    {
        var first = Create();
        Type("/NewDrone");
        var empty = Create("/Fill 0");
        var rows = Object.FindObjectsOfType<DroneSelectionController>();
        Assert.Equal(new[] { first, empty }, rows.Select(r => r.dc));
        Assert.Equal(first.name + "|Crater|30kJ", rows[0].GetComponent<Text>().text);
        Assert.Equal(Color.gray, rows[1].GetComponent<Text>().color);
        // The second row's drone has no joules, so clicking that row leaves the first drone
        // active.
        Type("/select 1", "/select 2");
        Assert.Same(first, DroneController.active);
        // A drone removed straight from Game.instance.drones, with no click, must have no row
        // after the next creation.
        Game.instance.drones.Remove(empty);
        Type("/NewDrone");
        var added = Create();
        Assert.Equal(new[] { first, added }, Object.FindObjectsOfType<DroneSelectionController>().Select(r => r.dc));
    }

    [Fact]
    public void NewDroneShowsTheCreationPanelAgain()
    {
        Create();
        Type("/NewDrone");
        Assert.Equal(GameView.DroneCreation, Game.instance.currentView);
        Assert.Contains("Create New Drone (80 kJ)", Scene.Shown());
        Assert.Empty(Object.FindObjectsOfType<InputField>());
    }

    [Fact]
    public void TheBatteryAndTankShowTheJoulesLeft()
    {
        Create();
        Play("rt");
        var battery = Object.FindObjectsOfType<BatteryDisplayController>().Single();
        Assert.Equal("29kJ", battery.text.text);
        // The bar and the tank both scale by the 29 joules left of the 100 capacity that Create
        // sets.
        Assert.Equal(.29f, battery.batteryBar.anchorMax.x, 4);
        Assert.Equal(1.72f * .29f, Drone.GetComponentInChildren<EnergyTankController>().transform.localScale.z, 4);
    }

    [Fact]
    public void TheLogDropsItsOldestLinesPastItsLimit()
    {
        Create();
        var limit = OutputController.instance.maxLines;
        // All limit lines go in with no frames between them, which is enough to push word0 out of
        // the log.
        for (int i = 0; i < limit; i++) Scene.Hand("word" + i);
        Assert.DoesNotContain(">word0<", Log);
        Assert.EndsWith("Unknown Command: word" + (limit - 1) + ". Input 'h' to receive assistance.</color>", Log);
        Assert.Equal(limit + 1, Log.Split('\n').Length);
    }

    [Theory]
    [InlineData("/Single", .25f, .3f)]
    [InlineData("/BlackWhite", 0f, .7f)]
    [InlineData("/Color", .4f, .5f)]
    public void TheCameraShadesByTheActiveDronesCamera(string camera, float colorfulness, float darkness)
    {
        Create(camera);
        var mat = Game.instance.mainCamera.GetComponent<DroneCameraShading>().mat;
        Assert.Equal(colorfulness, mat.GetFloat("_Colorfulness"));
        Assert.Equal(darkness, mat.GetFloat("_BlackNoise"));
    }

    [Fact]
    public void AnUnaffordableActionIsDroppedAndTheNextRuns()
    {
        Create("/Fill 3");
        // With 3 joules the 20-joule process is dropped with the entropy message, and rt still
        // runs: 3 - 1 = 2.
        Play("process", "rt");
        Assert.Contains("Local entropy too high to act. More joules required.", Log);
        Assert.Equal(2, Drone.joules);
    }

    [Fact]
    public void PickupWithoutGrabbersOrOfBondedBaryonsFailsAndRefunds()
    {
        Create();
        Play("fd 1", "pickup");
        Assert.EndsWith("Unable to pickup any baryons.</color>", Log);
        Assert.Equal(29, Drone.joules);
        Type("/NewDrone");
        Create("/Grabbers");
        // Turning left costs 1 and faces the bonded baryon at x -1; the refused pickup is
        // refunded, which leaves 29.
        Play("lt", "pickup");
        Assert.EndsWith("Cannot detach these baryons from current bonds.</color>", Log);
        Assert.Equal(29, Drone.joules);
    }

    [Fact]
    public void AFullBatteryRefusesProcessingAndDiscardsSurplus()
    {
        Create("/Grabbers");
        Play("fd 1", "pickup");
        // A capacity of 4 is below the 24 held (30 - 1 - 5), so process is refused and nothing is
        // spent.
        Drone.jouleCapacity = 4;
        Play("process");
        Assert.EndsWith("Battery bank cannot hold more energy.</color>", Log);
        Assert.Equal(24, Drone.joules);
        Drone.jouleCapacity = 30;
        // With room again, 24 - 20 + 30 = 34 is cut to the 30 capacity.
        Play("process");
        Assert.Equal(30, Drone.joules);
    }
}
