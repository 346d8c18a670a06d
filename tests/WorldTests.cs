/*
 * Tests world systems built from the Scene helpers: wanted level and police, armed AI, cover
 * movement, weapon ownership and pickups, traffic cars, despawning, radio, mission timers and tank
 * weapons. Exists looks up any object by name, which is how spawned copies with the "(Clone)"
 * suffix are found. Node places a pedestrian node on the ground and registers it with the
 * pedestrian manager. Each test alternates Frames or Seconds with checks, so later steps depend on
 * the state left by earlier ones.
 */
using System.Linq;
using UnityEngine;
using UnitySampleAssets.CrossPlatformInput;
using Xunit;

public class WorldTests : Scene
{
    static bool Exists(string name) { return Engine.FindAny(name) != null; }

    /// <summary>
    /// The node is added to AllPedestrianNodes, which the spatial grid reads through its Manager
    /// field.
    /// </summary>
    static GameObject Node(PedestrianManager peds, float x, float z)
    {
        GameObject n = Obj("Node");
        n.transform.position = new Vector3(x, 0, z);
        Add<Node>(n);
        peds.AllPedestrianNodes.Add(n);
        return n;
    }

    /// <summary>
    /// Reports with 0, 1 and 1 leave the stars empty. A fourth report with 1 fills 0.2, shows the
    /// search area and brings an officer clone within 2.5 seconds. Moving 500 units away clears the
    /// stars and area within 8 seconds, and the officers within 3 more.
    /// </summary>
    [Fact]
    public void CrimesRaiseWantedLevelSpawnPoliceAndLeavingTheAreaClearsIt()
    {
        player = MakePlayer();
        Add<Map>();
        Add<Minimap>();
        PedestrianManager peds = Add<PedestrianManager>();
        Node(peds, 150, 150);
        // This node at (100, 100) is expected in both cell (0, 0) and cell (1, 1); the node at
        // (150, 150) is not checked.
        GameObject border = Node(peds, 100, 100);
        SpatialGrid grid = Add<SpatialGrid>();
        grid.OriginPoint = Obj("Origin").transform;
        grid.Manager = peds;
        GameObject police = Prefab("Police");
        Add<Animator>(police);
        Add<NavMeshAgent>(police);
        Add<AudioSource>(police);
        Add<AIController>(police).NoticeSounds = new[] { new AudioClip() };
        GameObject icon = Prefab("Icon");
        Add<MapIcon>(icon);
        PlayerWantedLevel wanted = player.gameObject.AddComponent<PlayerWantedLevel>();
        wanted.wantedStars = Bar();
        wanted.areaSprite = Add<SpriteRenderer>();
        wanted.policeOfficerPrefab = police;
        wanted.policeMapIconPrefab = icon;
        Frames(1);
        Assert.Contains(border, grid.GetObjectsInCell(new Vector2(0, 0)));
        Assert.Contains(border, grid.GetObjectsInCell(new Vector2(1, 1)));
        // A point far along X and below zero on Z is expected to map to (9, 0), so indices are
        // held inside the grid's range.
        Assert.Equal(new Vector2(9, 0), grid.GetIndices(Obj("Far").transform.Also(t => t.position = new Vector3(5000, 0, -50))));

        wanted.ReportCrime(0);
        wanted.ReportCrime(1);
        wanted.ReportCrime(1);
        Assert.Equal(0f, wanted.wantedStars.fillAmount);
        wanted.ReportCrime(1);
        // Precision 3 allows float error in the fill amount.
        Assert.Equal(0.2f, wanted.wantedStars.fillAmount, 3);
        Assert.True(wanted.areaSprite.enabled);
        Seconds(2.5f);
        Assert.True(Exists("Police(Clone)"));

        player.transform.position = new Vector3(500, 0, 500);
        Seconds(8);
        Assert.Equal(0f, wanted.wantedStars.fillAmount);
        Assert.False(wanted.areaSprite.enabled);
        Seconds(3);
        Assert.False(Exists("Police(Clone)"));

        // With every node too close to the area centre no officer spawns, and the search ends.
        wanted.spawnDistance = 1e7f;
        // Three reports with 1 raise the level again, now with no node far enough away for an
        // officer.
        for (int i = 0; i < 3; i++) { wanted.ReportCrime(1); }
        Seconds(2.5f);
        Assert.False(Exists("Police(Clone)"));
    }

    /// <summary>
    /// Forward agent velocity drives MoveForwardBackward to 1, and a hit draws weapon type 1. An
    /// alerted pedestrian keeps one weapon type over 20 frames. Two back-to-back attacks play the
    /// muzzle flash and leave the AI unable to attack. Lethal damage drops cash, frees the ragdoll
    /// bone, turns the collider into a trigger and destroys the object within four seconds.
    /// </summary>
    [Fact]
    public void ArmedPedestrianAlertsOnHitShootsAndDiesIntoRagdoll()
    {
        player = MakePlayer();
        Add<PlayerWantedLevel>().Also(w => { w.wantedStars = Bar(); w.areaSprite = Add<SpriteRenderer>(); });
        GameObject cash = Prefab("Cash");
        GameObject blood = Prefab("HitBlood");
        GameObject ai = Obj("Cop");
        Animator anim = Add<Animator>(ai);
        Add<NavMeshAgent>(ai).velocity = new Vector3(0, 0, 1);
        Add<AudioSource>(ai);
        Add<BehaviorDesigner.Runtime.BehaviorTree>(ai);
        // The muzzle flash sits under Gun and starts stopped, so isPlaying later shows an attack
        // started it.
        Obj("MuzzleFlash", Obj("Gun", ai)).AddComponent<ParticleSystem>().isPlaying = false;
        Rigidbody bone = Add<Rigidbody>(Obj("Bone", ai));
        AIController c = Add<AIController>(ai);
        c.police = true;
        c.cashDropPrefab = cash;
        c.bloodFX = blood;
        c.HitSounds = new[] { new AudioClip() };
        c.NoticeSounds = new[] { new AudioClip() };
        c.myRagdoll = new[] { bone };
        c.myCollider = Add<CapsuleCollider>(ai);
        c.rendererAI = Add<MeshRenderer>(ai);
        Frames(2);
        Assert.Equal(1f, anim.GetFloat("MoveForwardBackward"));

        c.Damage(1, Vector3.zero, true, Vector3.one);
        Frames(1);
        Assert.True(anim.GetBool("WeaponDrawn"));
        Assert.Equal(1, anim.GetInteger(Animator.StringToHash("WeaponType")));
        GameObject ped = Obj("Pedestrian");
        Animator pedAnim = Add<Animator>(ped);
        Add<NavMeshAgent>(ped);
        Add<AudioSource>(ped);
        Add<AIController>(ped).Also(p => p.NoticeSounds = c.NoticeSounds).IsAlerted = true;
        Frames(1);
        int weapon = pedAnim.GetInteger(Animator.StringToHash("WeaponType"));
        // Twenty frames with the same WeaponType show the weapon is chosen once, not again each
        // frame.
        for (int i = 0; i < 20; i++)
        {
            Frames(1);
            Assert.Equal(weapon, pedAnim.GetInteger(Animator.StringToHash("WeaponType")));
        }
        c.Attack(Vector3.zero);
        c.Attack(Vector3.zero);
        Assert.True(ai.GetComponentInChildren<ParticleSystem>().isPlaying);
        Assert.False(c.CanAttack());

        c.Damage(5, Vector3.zero, false, Vector3.zero);
        Assert.False(c.IsAlive());
        Assert.True(Exists("Cash(Clone)"));
        Assert.False(bone.isKinematic);
        Assert.True(c.myCollider.isTrigger);
        Seconds(4);
        // Unity's overloaded == makes a destroyed object equal null, which is how this checks
        // destruction.
        Assert.True(ai == null);
    }

    /// <summary>
    /// Pressing Cover in Locomotion with a gun and autoCrouch sets Cover, IsLeft and Crouch.
    /// GoToCover then moves the player onto the spline over two seconds. Speed stays 0 at progress
    /// 0.97 with left input. Fire2 sets Look and releasing it clears it. On a spline turned 90
    /// degrees, the walk holds still for one frame, then moves along minus Z with X fixed. Pressing
    /// Cover again leaves cover.
    /// </summary>
    [Fact]
    public void CoverEntersWalksStopsAtEndsAndAims()
    {
        GameObject p = Obj("Player");
        p.tag = "Player";
        p.transform.position = new Vector3(1.5f, 0, -1);
        Animator anim = Add<Animator>(p);
        Add<Rigidbody>(p);
        // Behaviours are attached per animator state, which is why each step below plays its state
        // before running frames.
        foreach (CustomSMB s in new CustomSMB[] { new CoverTrigger(), new GroundedControlSMB(), new CapsuleColliderChangeSMB() }) anim.AddBehaviour("Locomotion", s);
        anim.AddBehaviour("GoToCover", new CoverGoToCover());
        anim.AddBehaviour("LCrouchIdle", new CoverIdle());
        anim.AddBehaviour("CoverUpWalkRight", new CoverWalkSMB());
        anim.AddBehaviour("Look", new CoverLookSMB());
        anim.AddBehaviour("LookToIn", new CoverLookToInSMB());
        GameObject cam = Obj("Camera");
        Add<TPSCamera>(cam).moveReference = cam.transform;
        Add<SetupAndUserInput>(p).mainCamera = cam.transform;
        PlayerAtts atts = Add<PlayerAtts>(p);
        atts.autoCrouch = true;
        atts.cGun = Add<GunAtt>();
        atts.spline1 = Add<BezierSpline>();
        // The spline runs along X at Z 0; the player starts off it at (1.5, 0, -1).
        atts.spline1.points = new[] { new Vector3(-2, 0, 0), new Vector3(-1, 0, 0), new Vector3(1, 0, 0), new Vector3(2, 0, 0) };
        anim.Play("Locomotion");
        Frames(2);
        Assert.True(anim.GetBool("Grounded"));
        CrossPlatformInputManager.Button("Cover").Pressed();
        Frames(1);
        Assert.True(anim.GetBool("Cover"));
        Assert.True(anim.GetBool("IsLeft"));
        Assert.True(anim.GetBool("Crouch"));

        anim.Play("GoToCover");
        Seconds(2);
        Assert.True(atts.progress > 0.8f);
        Assert.Equal(0.5f, p.transform.position.z, 1);

        anim.Play("LCrouchIdle");
        // Progress is set by hand to place the player at a chosen point along the spline for this
        // step.
        atts.progress = 0.97f;
        CrossPlatformInputManager.SetAxis("Horizontal", -1);
        Frames(1);
        Assert.Equal(0f, anim.GetFloat("Speed"));
        CrossPlatformInputManager.Button("Fire2").Pressed();
        Frames(1);
        Assert.True(anim.GetBool("Look"));

        anim.Play("Look");
        CrossPlatformInputManager.Button("Fire2").Released();
        Frames(1);
        Assert.False(anim.GetBool("Look"));

        // A wall along Z: the walk goes along it, not into it.
        atts.spline1.transform.rotation = Quaternion.Euler(0, 90, 0);
        p.transform.position = new Vector3(0.5f, 0, 0);
        anim.Play("CoverUpWalkRight");
        atts.splineMode = PlayerAtts.SplineMode.Free;
        CrossPlatformInputManager.SetAxis("Horizontal", 1);
        atts.progress = 0.02f;
        Frames(1);
        Assert.Equal(0f, anim.GetFloat("Speed"));
        Assert.Equal(new Vector3(0.5f, 0, 0), p.transform.position);
        Frames(5);
        Assert.Equal(0.5f, p.transform.position.x, 3);
        Assert.True(p.transform.position.z < -0.05f);

        anim.Play("LCrouchIdle");
        CrossPlatformInputManager.Button("Cover").Pressed();
        Frames(1);
        Assert.False(anim.GetBool("Cover"));
    }

    [Fact]
    public void OwnedWeaponsAreGivenByGroupAndPickupsJoinTheMenu()
    {
        // Ownership flags 0 to 3 are set, yet only Weapon2 and Weapon3 of the five objects are
        // expected, plus the wrench. A pistol pickup ignores another object's collider, joins Guns
        // when the player touches it, shows "Picked up Pistol" and drops to y -300. A second touch
        // adds no duplicate.
        PlayerPrefs.SetInt("ownedWeapons0", 1);
        PlayerPrefs.SetInt("ownedWeapons1", 1);
        PlayerPrefs.SetInt("ownedWeapons2", 1);
        PlayerPrefs.SetInt("ownedWeapons3", 1);
        GameObject p = Obj("Player");
        p.tag = "Player";
        Add<Animator>(p);
        Add<SetupAndUserInput>(p);
        PlayerAtts atts = Add<PlayerAtts>(p);
        atts.hud = Add<Hud>();
        atts.hud.infoText = Label();
        GivePlayerWeapon give = Add<GivePlayerWeapon>(p);
        // Named Weapon0 to Weapon4, so the assertion can pick them out by name.
        give.weaponObjects = Enumerable.Range(0, 5).Select(i => Obj("Weapon" + i)).ToArray();
        give.wrenchObject = Obj("Wrench");
        Frames(1);
        Assert.Equal(new[] { "Weapon2", "Weapon3", "Wrench" }, atts.Guns.Select(g => g.name));

        GameObject pistol = Obj("Pistol");
        Add<BoxCollider>(pistol);
        Add<SphereCollider>(pistol);
        Add<Rigidbody>(pistol);
        Add<GunAtt>(pistol).weaponName = "Pistol";
        WeaponTakeSimple take = Add<WeaponTakeSimple>(pistol);
        Frames(1);
        // The collider belongs to a car, not the player, so the pickup must ignore it.
        take.OnTriggerStay(Add<BoxCollider>(Obj("Car")));
        Assert.DoesNotContain(pistol, atts.Guns);
        take.OnTriggerStay(Add<CapsuleCollider>(p));
        Assert.Contains(pistol, atts.Guns);
        Assert.Equal("Picked up Pistol", atts.hud.infoText.text);
        Assert.Equal(-300f, pistol.transform.position.y);
        take.OnTriggerStay(p.GetComponent<CapsuleCollider>());
        Assert.Single(atts.Guns, g => g == pistol);
    }

    /// <summary>
    /// A traffic car drives past its target node at Z 5 and takes the node's connection as its new
    /// target. A Car-tagged object in its StopCar trigger halts it, and leaving restores MoveSpeed.
    /// Fatal damage deactivates the car instead of destroying it and lowers CarManager's count.
    /// </summary>
    [Fact]
    public void TrafficCarDrivesStopsBehindACarMovesOnAndIsPooled()
    {
        Sounds();
        // The count starts at 1, so pooling shows as a drop to 0.
        Add<CarManager>().spawnedCount = 1;
        GameObject car = Obj("Car");
        Add<CarStats>(car);
        Add<MeshRenderer>(car).isVisible = true;
        CarHealth health = Add<CarHealth>(car);
        health.parent = health;
        TrafficCar traffic = Add<TrafficCar>(car);
        traffic.wheels = new[] { Obj("Wheel", car).transform };
        // All four ray origins share one transform.
        traffic.RayCastTransform = traffic.rayForward = traffic.rayLeft = traffic.rayRight = Obj("Rays", car).transform;
        GameObject next = Obj("Next");
        next.transform.position = new Vector3(0, 3, 5);
        traffic.targetNode = Add<Node>(next);
        traffic.endPos = next.transform.position;
        Node beyond = Add<Node>(Obj("Beyond"));
        beyond.transform.position = new Vector3(0, 0, 100);
        traffic.targetNode.NodeConnections.Add(beyond);
        GameObject stopper = Obj("Stop", car);
        StopCar stop = Add<StopCar>(stopper);
        traffic.Init();
        Frames(1);
        // Full speed is set after Init and one frame, so the one-second run starts at MoveSpeed.
        traffic.curSpeed = traffic.MoveSpeed;
        Seconds(1);
        Assert.True(car.transform.position.z > 6);
        Assert.Same(beyond, traffic.targetNode);

        GameObject other = Obj("Other");
        other.tag = "Car";
        stopper.SendMessage("OnTriggerEnter", Add<BoxCollider>(other));
        Assert.False(traffic.canMove);
        Assert.Equal(0f, traffic.curSpeed);
        stopper.SendMessage("OnTriggerExit", other.GetComponent<BoxCollider>());
        Assert.True(traffic.canMove);
        Assert.Equal(traffic.MoveSpeed, traffic.curSpeed);

        health.Damage(1000, Vector3.zero, false, Vector3.zero);
        Assert.False(car.activeSelf);
        Assert.Equal(0, CarManager.instance.spawnedCount);
    }

    /// <summary>
    /// A spawn spot that leaves the despawn sphere is removed, and the remaining spots are
    /// renumbered to their new list positions. A car touching DoNotDespawn is marked cantDespawn.
    /// Invisible litter goes within 2.5 seconds, a wreck only once its collider is enabled, and
    /// spray clones go within a second.
    /// </summary>
    [Fact]
    public void NodesLeavingTheDespawnTriggerKeepIndicesAndInvisibleThingsGo()
    {
        Add<InstantiateNodes>();
        Frames(1);
        Assert.True(Exists("TrafficNodeMaster(Clone)"));

        PedestrianSpawn peds = Add<PedestrianSpawn>();
        for (int i = 0; i < 4; i++)
        {
            GameObject n = Obj("Spot" + i);
            n.tag = "PedestrianSpawn";
            Add<Node>(n).myIndexInSpawnList = i;
            Add<SphereCollider>(n);
            peds.SpawnSpots.Add(n);
        }
        // Spots 1 and 3 count as spawned; removing spot 1 must drop it and shift 3 to 2.
        peds.SpawnedNodes.AddRange(new[] { 1, 3 });
        GameObject zone = Obj("Despawn");
        Add<SphereCollider>(zone);
        Add<DeSpawnObjects>(zone).PedestrianSpawn = peds;
        zone.GetComponent<DeSpawnObjects>().carSpawn = Add<CarSpawn>();
        Frames(1);
        zone.SendMessage("OnTriggerExit", peds.SpawnSpots[1].GetComponent<SphereCollider>());
        Assert.Equal(new[] { "Spot0", "Spot2", "Spot3" }, peds.SpawnSpots.Select(s => s.name));
        Assert.Equal(new[] { 2 }, peds.SpawnedNodes);
        // Spot3 has moved from position 3 to 2, and its node's index follows.
        Assert.Equal(2, peds.SpawnSpots[2].GetComponent<Node>().myIndexInSpawnList);

        GameObject car = Obj("Car");
        car.tag = "Car";
        CarStats stats = Add<CarStats>(car);
        Add<DoNotDespawn>().OnTriggerEnter(Add<BoxCollider>(car));
        Assert.True(stats.cantDespawn);

        GameObject litter = Obj("Litter");
        Add<MeshRenderer>(litter);
        Add<RemoveOnInvisible>(litter);
        GameObject wreck = Obj("Wreck");
        BoxCollider col = Add<BoxCollider>(wreck);
        // The wreck's collider starts disabled, so it must survive the first 2.5-second wait and
        // go only after being enabled, with despawnSeconds 1.
        col.enabled = false;
        Add<StartDespawnCollider>(wreck).despawnSeconds = 1;
        GameObject hydrant = Obj("Hydrant");
        GameObject spray = Prefab("Spray");
        Add<ParticleSystem>(spray);
        Add<DestroyParticlesOnComplete>(spray);
        FireHydrantSpawner spawner = Add<FireHydrantSpawner>(hydrant);
        spawner.Particles = spray;
        // Spawned twice; the test checks only that spray clones exist after a frame and are gone a
        // second later.
        spawner.Spawn();
        spawner.Spawn();
        Frames(1);
        Assert.True(Exists("Spray(Clone)"));
        Seconds(1);
        Assert.False(Exists("Spray(Clone)"));
        Seconds(2.5f);
        Assert.True(litter == null);
        Assert.False(wreck == null);
        col.enabled = true;
        Seconds(2.5f);
        Assert.True(wreck == null);
    }

    /// <summary>
    /// With two stations, Jazz is playing from the start, and the car radio is muted while the
    /// player is on foot. A press lights S1 at once and, after the static, names Jazz and saves 1
    /// as LastPlayedRadio. After entering the car, the next press wraps to Rock, lights S0 and sets
    /// the car volume to initialVolume.
    /// </summary>
    [Fact]
    public void RadioButtonCyclesStationsAfterStaticAndVolumeFollowsDriving()
    {
        player = MakePlayer();
        Sounds();
        GameObject radio = Obj("Radio");
        // Inactive while stations and the receiver are wired.
        radio.SetActive(false);
        RadioTransmitter tx = Add<RadioTransmitter>(radio);
        tx.AllStations = new[] { "Rock", "Jazz" }.Select(n => new RadioStation { StationName = n, RadioClip = new AudioClip { length = 60 }, RadioSource = Add<AudioSource>() }).ToArray();
        GameObject car = Obj("CarRadio");
        Add<AudioSource>(car);
        tx.PlayerRadio = Add<RadioReciever>(car);
        radio.SetActive(true);
        RadioButton button = Add<RadioButton>();
        button.SelectedStates = new[] { Obj("S0"), Obj("S1") };
        button.RadioName = Label();
        Frames(1);
        Assert.True(tx.AllStations[1].RadioSource.isPlaying);
        tx.SetPlayerVolume();
        Assert.Equal(0f, car.GetComponent<AudioSource>().volume);

        button.SetSelected();
        Assert.True(button.SelectedStates[1].activeSelf);
        // 0.6 seconds outlasts the 0.5-second RadioNoise clip set in Sounds.
        Seconds(0.6f);
        Assert.Equal("Jazz", button.RadioName.text);
        Assert.Equal(1, PlayerPrefs.GetInt("LastPlayedRadio"));
        player.EnterVehicle(car.transform);
        button.SetSelected();
        Seconds(0.6f);
        Assert.Equal("Rock", button.RadioName.text);
        Assert.Equal(tx.initialVolume, car.GetComponent<AudioSource>().volume);
        Assert.True(button.SelectedStates[0].activeSelf);
    }

    /// <summary>
    /// After one second of a two-second timer, the bar is half full. The video extension adds one
    /// to extraTimeCount and keeps the mission running past the old end. A second later the mission
    /// fails, the mission flag clears, and the mission and its panels are deactivated.
    /// </summary>
    [Fact]
    public void MissionTimerCountsDownExtendsByVideoAndAbortsAtZero()
    {
        MissionManager missions = Add<MissionManager>();
        Mission mission = Add<Mission>();
        missions.currentMission = mission;
        missions.IsCurrentlyOnAMission = true;
        GameObject[] panels = { Obj("Panel1"), Obj("Panel2") };
        Timer timer = Add<Timer>(Obj("Timer", mission.gameObject));
        Add<DeactivateMissionPanels>(mission.gameObject).missionPanels = panels;
        timer.timer = Label();
        timer.timerImg = Bar();
        timer.StartTimer(2, mission);
        Seconds(1);
        Assert.Equal("00:00", timer.timer.text);
        Assert.Equal(0.5f, timer.timerImg.fillAmount, 1);
        timer.CallBackExtendTimer();
        Assert.Equal(1, mission.extraTimeCount);
        Seconds(1.5f);
        Assert.True(mission.gameObject.activeSelf);
        Seconds(1);
        Assert.True(mission.failed);
        Assert.False(missions.IsCurrentlyOnAMission);
        Assert.False(mission.gameObject.activeSelf);
        Assert.False(panels[0].activeSelf);
    }

    /// <summary>
    /// A failed extension ends the mission at once and logs "Mission aborted" exactly once. Two
    /// seconds later, past the one-second limit, the mission is still not marked failed, so the
    /// timer has stopped.
    /// </summary>
    [Fact]
    public void FailedExtensionAbortsTheMissionAndStopsItsTimer()
    {
        MissionManager missions = Add<MissionManager>();
        Mission mission = Add<Mission>();
        missions.currentMission = mission;
        missions.IsCurrentlyOnAMission = true;
        missions.timer = Add<Timer>();
        missions.timer.timer = Label();
        missions.timer.timerImg = Bar();
        missions.timer.StartTimer(1, mission);
        missions.timer.CallBackExtendTimerFailed();
        Assert.False(missions.IsCurrentlyOnAMission);
        Seconds(2);
        Assert.False(mission.failed);
        Assert.Single(log, "Mission aborted");
    }

    /// <summary>
    /// The track texture scrolls to a negative offset while the body moves forward. FireTurret
    /// launches the loaded rocket and loads a new one under spawnPos. The tank's trigger on a car's
    /// door kills the car through the door's parent health, and with crimeValue 2 the wanted stars
    /// fill to 0.2.
    /// </summary>
    [Fact]
    public void TankFiresReloadsScrollsTracksAndCrushesCars()
    {
        player = MakePlayer();
        Sounds();
        Add<PlayerWantedLevel>().Also(w => { w.wantedStars = Bar(); w.areaSprite = Add<SpriteRenderer>(); });
        GameObject tank = Obj("Tank");
        Rigidbody body = Add<Rigidbody>(tank);
        body.velocity = new Vector3(0, 0, 2);
        MeshRenderer track = Add<MeshRenderer>(Obj("Track", tank));
        Add<TankTrackMovementNewBehaviourScript>(track.gameObject);
        GameObject rocket = Prefab("Rocket");
        Add<Rigidbody>(rocket).isKinematic = true;
        Add<BoxCollider>(rocket).enabled = false;
        Add<Projectile>(rocket);
        TankWeapons weapons = Add<TankWeapons>(tank);
        weapons.spawnPos = Obj("Spawn", tank).transform;
        weapons.rocketPrefab = rocket;
        // A rocket is preloaded under the spawn point; FireTurret must launch this one and make a
        // replacement.
        weapons.rocketSpawn = Object.Instantiate(rocket, weapons.spawnPos);
        weapons.fireDirection = Obj("Aim").transform.Also(t => t.position = new Vector3(0, 0, 10));
        weapons.tankFire = Add<AudioSource>(tank);
        Frames(5);
        Assert.True(track.material.mainTextureOffset.y < 0);
        GameObject fired = weapons.rocketSpawn;
        weapons.FireTurret();
        // Spawn and aim both lie on the Z axis, so all 150 units of launch speed are along Z.
        Assert.Equal(150f, fired.GetComponent<Rigidbody>().velocity.z, 1);
        Assert.NotSame(fired, weapons.rocketSpawn);
        Assert.Same(weapons.spawnPos, weapons.rocketSpawn.transform.parent);

        GameObject car = Obj("Car");
        Add<CarStats>(car);
        CarHealth health = Add<CarHealth>(car);
        health.parent = health;
        health.crimeValue = 2;
        GameObject door = Obj("Door", car);
        // The door's health points to the car's health, so hitting the door kills the car.
        Add<CarHealth>(door).parent = health;
        Add<TankCollision>(tank).OnTriggerEnter(Add<BoxCollider>(door));
        Assert.False(health.IsAlive());
        Assert.Equal(0.2f, PlayerWantedLevel.instance.wantedStars.fillAmount, 3);
    }
}

/// <summary>
/// Also runs an action on a value and returns the same value, so an object can be set up inside an
/// expression.
/// </summary>
static class TestExtensions
{
    public static T Also<T>(this T o, System.Action<T> a) { a(o); return o; }
}
