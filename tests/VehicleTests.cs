/*
 * Tests vehicles by building each scene with the Scene helpers and driving it with frames,
 * simulated input and messages sent straight to handlers such as OnTriggerEnter and
 * OnCollisionEnter. They cover the helicopter flying and crashing, the bike rider and its lean,
 * the tank mission prompt and its map marker, and carrying the player's car across a level change.
 * Inside each test, state carries from one step to the next, so the order of steps matters.
 */
using UnityEngine;
using UnitySampleAssets.CrossPlatformInput;
using Xunit;

public class VehicleTests : Scene
{
    /// <summary>
    /// With no pilot the helicopter sinks and its rotor sound is off. After EnterHelicopter plus
    /// up, right and forward input, it climbs, moves forward, yaws, pitches its body and turns on
    /// fog and rotor sound. A destructible post frees its fence, the sea respawns the pilot, and a
    /// crash kills it only at the higher speed.
    /// </summary>
    [Fact]
    public void HelicopterSinksEmptyFliesBoardedBreaksThingsAndItsFallRespawnsThePilot()
    {
        player = MakePlayer();
        Fade(true);
        Add<Camera>(Obj("Camera")).tag = "MainCamera";
        GameObject heli = Obj("Heli");
        // The helicopter stays inactive while its data, health and controller are wired.
        heli.SetActive(false);
        Apache apache = Add<Apache>(heli);
        // The heli camera sits on its own object, not under the helicopter.
        ApacheData data = apache.apacheData = new ApacheData { rigidBody = Add<Rigidbody>(heli), body = Obj("Body", heli), gun = Obj("Gun", heli), rotorSound = Add<AudioSource>(heli), heliCam = Add<HeliCamera>() };
        HelicopterHealth health = Add<HelicopterHealth>(heli);
        // This health is its own parent; the hull added later names it as parent too.
        health.parent = health;
        ApacheUserController pilot = Add<ApacheUserController>(heli);
        heli.SetActive(true);
        Frames(3);
        Assert.True(data.rigidBody.velocity.y < 0);
        Assert.False(data.rotorSound.enabled);

        pilot.EnterHelicopter();
        // Velocity is zeroed after boarding, so the climb check measures only the ten frames of
        // input.
        data.rigidBody.velocity = Vector3.zero;
        CrossPlatformInputManager.Button("HeliUp").Pressed();
        CrossPlatformInputManager.Button("HeliRight").Pressed();
        CrossPlatformInputManager.SetAxis("VerticalHeli", 1);
        Frames(10);
        Assert.True(data.rigidBody.velocity.y > 0 && data.rigidBody.velocity.z > 0);
        Assert.True(heli.transform.eulerAngles.y > 0);
        Assert.True(data.body.transform.localEulerAngles.x > 0);
        Assert.True(data.heliCam.customFog && data.rotorSound.isPlaying);

        GameObject fence = Obj("Fence");
        Rigidbody fenceBody = Add<Rigidbody>(fence);
        fenceBody.isKinematic = true;
        GameObject post = Obj("Post", fence);
        post.tag = "Destructible";
        // The post is a trigger under a kinematic fence body; the hit must make the body dynamic,
        // the post solid, and give the fence RemoveOnInvisible. Also returns the collider it has
        // just set up.
        heli.SendMessage("OnTriggerEnter", Add<BoxCollider>(post).Also(c => c.isTrigger = true));
        Assert.False(fenceBody.isKinematic || post.GetComponent<Collider>().isTrigger);
        Assert.NotNull(fence.GetComponent<RemoveOnInvisible>());

        // The pilot is damaged first, so a full health bar after the sea trigger shows the respawn
        // restored health.
        player.Damage(150, Vector3.zero, false, Vector3.zero);
        GameObject hull = Obj("Hull", heli);
        hull.tag = "Helicopter";
        Add<HelicopterHealth>(hull).parent = health;
        // Only the hull, tagged Helicopter, touches the sea trigger.
        Add<RespawnTrigger>(Obj("Sea")).SendMessage("OnTriggerEnter", Add<BoxCollider>(hull));
        Assert.Equal(1f, player.healthGUI.fillAmount);

        // Two impacts that differ only in speed, each a trigger enter and then a collision built
        // from null: at 10 the helicopter survives, at 30 it dies, the pilot leaves and the rotor
        // sound stops.
        data.rigidBody.velocity = new Vector3(0, 0, 10);
        heli.SendMessage("OnTriggerEnter", Add<BoxCollider>(Obj("Wall")));
        heli.SendMessage("OnCollisionEnter", new Collision(null));
        Assert.True(health.IsAlive());
        data.rigidBody.velocity = new Vector3(0, 0, 30);
        heli.SendMessage("OnTriggerEnter", Add<BoxCollider>(Obj("Tower")));
        heli.SendMessage("OnCollisionEnter", new Collision(null));
        Assert.False(health.IsAlive() || pilot.GetIsDriving() || data.rotorSound.enabled);
    }

    /// <summary>
    /// The rider is hidden until the controller takes input. At speed 10 steering gives no lean; at
    /// 30 the "right" parameter reaches 1 and the lean target rolls 30 degrees. The bike starts on
    /// its side and must right itself to 45 degrees or less within a second. When input stops, the
    /// rider hides again.
    /// </summary>
    [Fact]
    public void BikeRiderShowsWhileRiddenLeansOnlyAboveThresholdAndBikeRightsItself()
    {
        GameObject bike = Obj("Bike");
        AxisCarController controller = Add<AxisCarController>(bike);
        // Starting at a 90-degree roll gives the self-righting something to correct within the
        // one-second wait below.
        bike.transform.eulerAngles = new Vector3(0, 0, 90);
        Add<BikeSelfRighting>(bike).lerpSpeed = 30;
        GameObject rider = Obj("Rider", bike);
        // Inactive while controller, mesh and lean target are wired.
        rider.SetActive(false);
        Animator anim = Add<Animator>(rider);
        BikeAnimations bikeAnim = Add<BikeAnimations>(rider);
        bikeAnim.controller = controller;
        bikeAnim.playerMesh = Add<SkinnedMeshRenderer>(Obj("Mesh", rider));
        bikeAnim.targetTransform = Obj("Lean", bike).transform;
        rider.SetActive(true);
        Frames(2);
        Assert.False(bikeAnim.playerMesh.enabled || anim.enabled);

        controller.inputEnabled = true;
        controller.steering = 1;
        controller.speed = 10;
        Frames(2);
        Assert.True(bikeAnim.playerMesh.enabled && anim.enabled);
        Assert.Equal(0f, anim.GetFloat("right"));
        // Precision 3 allows for tiny float error on a lean that should stay at zero.
        Assert.Equal(0f, bikeAnim.targetTransform.localEulerAngles.z, 3);
        controller.speed = 30;
        Seconds(1);
        Assert.Equal(1f, anim.GetFloat("right"));
        // Unity reports euler angles from 0 to 360, so 330 is a roll of minus 30.
        Assert.Equal(330f, bikeAnim.targetTransform.localEulerAngles.z, 1);
        Assert.True(bike.transform.eulerAngles.z <= 45);

        controller.inputEnabled = false;
        Frames(1);
        Assert.False(bikeAnim.playerMesh.enabled || anim.enabled);
    }

    /// <summary>
    /// The mission and frenzy panels open when the driver regains input outside a mission, and the
    /// tank mission clip plays. Inside a mission, a second off-then-on toggle neither reopens the
    /// panel nor plays another clip. The marker takes the tank's X and Z but keeps its own height.
    /// </summary>
    [Fact]
    public void TankMissionPanelsShowOnceInputReturnsOutsideAMissionAndTheMarkerFollowsTheTank()
    {
        player = MakePlayer();
        SoundManager sounds = Sounds();
        AudioClip tankSound = new AudioClip();
        // All six mission sound entries hold one clip, so any type index below six plays
        // tankSound.
        for (int i = 0; i < 6; i++)
        {
            sounds.MissionType.Add(new MissionSounds { Clip = new[] { tankSound } });
        }
        MissionManager missions = Add<MissionManager>();
        TankData tankData = Add<TankData>();
        tankData.MissionPanel = Obj("MissionPanel").Also(p => p.SetActive(false));
        tankData.TankFrenzyPanel = Obj("FrenzyPanel").Also(p => p.SetActive(false));
        GameObject tank = Obj("Tank");
        AxisCarController controller = Add<AxisCarController>(tank);
        controller.inputEnabled = true;
        Add<TankMissionStarter>(tank);
        player.tank = Add<TankWeapons>(Obj("Turret", tank));
        GameObject marker = Obj("Marker");
        marker.transform.position = new Vector3(0, 50, 0);
        Add<FollowTank>(marker);
        // Input is already on, yet the panel stays closed; it opens only after the off-then-on
        // toggle below.
        Frames(2);
        Assert.False(tankData.MissionPanel.activeSelf);

        tank.transform.position = new Vector3(5, 0, 7);
        controller.inputEnabled = false;
        Frames(1);
        controller.inputEnabled = true;
        Frames(1);
        Assert.True(tankData.MissionPanel.activeSelf && tankData.TankFrenzyPanel.activeSelf);
        Assert.Same(tankSound, sounds.GetComponent<AudioSource>().played[0]);
        // The tank is at (5, 0, 7) and the marker keeps its own Y of 50.
        Assert.Equal(new Vector3(5, 50, 7), marker.transform.position);

        tankData.MissionPanel.SetActive(false);
        // The panel is closed by hand and the mission flag set, so the repeat toggle must leave
        // both the panel and the played list unchanged.
        missions.IsCurrentlyOnAMission = true;
        controller.inputEnabled = false;
        Frames(1);
        controller.inputEnabled = true;
        Frames(1);
        Assert.False(tankData.MissionPanel.activeSelf);
        Assert.Single(sounds.GetComponent<AudioSource>().played);
    }

    /// <summary>
    /// Entering the exit with the car's door sets throttle to 1, and a second later the level is
    /// LevelTransition; TransitionLevel then moves it to Highway. There the arrival transition must
    /// spawn the matching car prefab at the spawn point, give it input, switch from the
    /// third-person camera to the car camera aimed at the painted child, apply the chosen paint,
    /// and leave UsedHighWay at 0.
    /// </summary>
    [Fact]
    public void HighwayCarLoadsTheNextLevelAndArrivesWithThePlayerDrivingTheSameCar()
    {
        player = MakePlayer();
        player.tag = "Player";
        Add<AdsMaster>();
        Fade(true);
        Add<SceneTransition>(Obj("Exit")).LevelToLoad = "Highway";
        // One frame lets the exit transition start before the car touches it.
        Frames(1);

        GameObject car = Obj("Car");
        CarStats stats = Add<CarStats>(car);
        // carType and carColor are both 1; the prefab list and material table hold null at index
        // 0, so only index 1 gives the expected car, and color 1 picks blue in that row.
        stats.carType = 1;
        stats.carColor = 1;
        stats.playerCar = true;
        AxisCarController controller = Add<AxisCarController>(car);
        controller.inputEnabled = true;
        GameObject door = Obj("Door", car);
        door.tag = "EnterVehicle";
        // The handler is called directly with the collider of the door, which is tagged
        // EnterVehicle.
        Object.FindObjectOfType<SceneTransition>().OnTriggerEnter(Add<BoxCollider>(door));
        Assert.Equal(1f, controller.throttle);
        Seconds(1);
        Assert.Equal("LevelTransition", Application.loadedLevelName);
        Add<TransitionLevel>();
        Frames(1);
        Assert.Equal("Highway", Application.loadedLevelName);

        // From here on, the player and scene get the objects and fields the arrival path uses
        // after the level change.
        player.GetComponent<PlayerEnterVehicle>().tankFireButton = Bar();
        Add<Rigidbody>(player.gameObject);
        Add<CarSwitcher>();
        Add<Map>().tag = "Map";
        CarCustomization paints = Add<CarCustomization>();
        Material blue = new Material();
        paints.vehicleMaterials = new[] { null, new CarCustomization.MaterialArray2D { materialArray = new[] { new Material(), blue } } };
        // On the prefab, AxisCarController is disabled; the arrived copy must have it enabled with
        // input on.
        GameObject prefab = Prefab("Sedan");
        Add<CarStats>(prefab).carType = 1;
        Add<CarHealth>(prefab).Also(h => h.parent = h);
        Add<AxisCarController>(prefab).enabled = false;
        Add<RCCCarCameraConfig>(prefab);
        GameObject paint = Obj("Paint", prefab);
        Add<MeshRenderer>(paint);
        Add<CustomizedPlayerCar>(paint);
        GameObject rig = Obj("CameraRig");
        TPSCamera tps = Add<TPSCamera>(Obj("Tps", rig));
        RCCCarCamera carCamera = Add<RCCCarCamera>(Obj("Rcc", rig));
        // Starts disabled, so the later check shows arrival switched it on and turned the
        // third-person camera off.
        carCamera.enabled = false;
        Add<CarSpawn>(Obj("Spawner", rig)).ObjectPrefabs = new[] { null, prefab };
        SceneTransition arrival = Add<SceneTransition>(Obj("Arrival"));
        arrival.CameraRig = rig;
        arrival.Player = player.gameObject;
        arrival.SpawnPoint = Obj("Spawn").transform.Also(t => t.position = new Vector3(0, 0, 100));
        Frames(1);

        GameObject arrived = player.GetComponent<PlayerEnterVehicle>().currentCar;
        Assert.Equal(new Vector3(0, 0, 100), arrived.transform.position);
        Assert.True(arrived.GetComponent<AxisCarController>().enabled && arrived.GetComponent<AxisCarController>().inputEnabled);
        Assert.True(carCamera.enabled && !tps.enabled && player.IsDriving());
        // The car camera must follow the Paint child, which is the copy's first child.
        Assert.Same(arrived.transform.GetChild(0), carCamera.playerCar);
        Assert.Same(blue, arrived.transform.GetChild(0).GetComponent<Renderer>().material);
        Assert.Equal(0, PlayerPrefs.GetInt("UsedHighWay"));
    }
}
