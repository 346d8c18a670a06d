/*
 * Carries the player's current car across a level change through PlayerPrefs. When a player-driven
 * car touches this trigger, its model, colour, owner flag and the target level name are saved with
 * UsedHighWay set to 1, the banner is hidden, the throttle is set to 1 and a fade begins. In the
 * next scene, Start sees UsedHighWay, clears it, spawns the saved model at SpawnPoint, sets the
 * tank or bike state and puts the player inside. Both camera fields are filled on that path before
 * EnterCar uses them.
 */
using UnityEngine;

public class SceneTransition : MonoBehaviour
{
    public Transform SpawnPoint;
    public GameObject CameraRig;
    public GameObject Player;
    public GameObject DrivingPanel;
    private TPSCamera tpsCamera;
    private RCCCarCamera carCameraRCC;
    private GameObject panelWalking;
    public string LevelToLoad;

    // Use this for initialization
    void Start()
    {

        // tpsCamera is assigned only here, and EnterCar needs it, so the spawn path must run from
        // this branch.
        if (PlayerPrefs.HasKey("UsedHighWay") && PlayerPrefs.GetInt("UsedHighWay") == 1)
        {
            tpsCamera = CameraRig.GetComponentInChildren<TPSCamera>();
            tpsCamera.enabled = false;
            LookForTransitionPoint();
        }
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "EnterVehicle")
        {
            Debug.Log(other.name);
            // The three checks pass only for a car whose controller exists, is enabled and takes
            // input, i.e. the car the player is driving.
            if (other.GetComponentInParent<AxisCarController>() != null)
            {
                if (other.GetComponentInParent<AxisCarController>().enabled)
                {
                    if (other.GetComponentInParent<AxisCarController>().inputEnabled)
                    {
                        SetUsefullData(other.GetComponentInParent<CarStats>());
                        AdsMaster.instance.HideBanner();
                        WaitForTransition(other);
                    }
                }
            }
        }
    }

    void SetUsefullData(CarStats car)
    {
        // carType is later used as the index into CarSpawn.ObjectPrefabs when the car is spawned
        // again.
        PlayerPrefs.SetInt("CarModel", car.carType);
        PlayerPrefs.SetInt("CarColor", car.carColor);
        PlayerPrefs.SetString("LevelToLoad", LevelToLoad);
        PlayerPrefs.SetInt("UsedHighWay", 1);
        PlayerPrefsHelper.SetBool("TransitionPlayerCar", car.playerCar);
    }


    void EnterCar(GameObject car)
    {
        tpsCamera.enabled = false;
        carCameraRCC.enabled = true;
        CarSwitcher.instance.GetUnityCar(car.GetComponent<CarStats>(), false);
        car.GetComponentInChildren<AxisCarController>().inputEnabled = true;
        car.GetComponentInChildren<RCCCarCameraConfig>().SetCameraData();


        // Parks the walking player far below the scene with a kinematic rigidbody, so physics
        // leaves it there while the player drives.
        Player.transform.position = new Vector3(0f, -1000f, 0f);
        Player.GetComponent<Rigidbody>().isKinematic = true;
        // The car's first child becomes the camera target and is what PlayerManager enters. The
        // map target is read back from PlayerManager afterwards, so this order matters.
        carCameraRCC.playerCar = car.transform.GetChild(0);
        PlayerEnterVehicle playerEnter = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerEnterVehicle>();
        playerEnter.HighWayCarTransition(car);
        PlayerManager.instance.EnterVehicle(carCameraRCC.playerCar);
        GameObject.FindGameObjectWithTag("Map").GetComponent<Map>().SetNewTarget(PlayerManager.instance.GetVehicleTransform());
    }

    void LookForTransitionPoint()
    {
        if (PlayerPrefs.HasKey("UsedHighWay") && PlayerPrefs.GetInt("UsedHighWay") == 1)
        {
            // Cleared at once so that a later load does not spawn the car again.
            PlayerPrefs.SetInt("UsedHighWay", 0);
            int carModel = PlayerPrefs.GetInt("CarModel");
            int carColor = PlayerPrefs.GetInt("CarColor");
            GameObject car = Instantiate(CameraRig.GetComponentInChildren<CarSpawn>().ObjectPrefabs[carModel], SpawnPoint.position, SpawnPoint.rotation) as GameObject;
            car.GetComponent<CarStats>().carColor = carColor;
            CarStats stats = car.GetComponent<CarStats>();
            bool isTank = stats.isTank;
            bool isBike = stats.isBike;
            carCameraRCC = CameraRig.GetComponentInChildren<RCCCarCamera>();
            panelWalking = GameObject.Find("WalkingPanel");
            // An ordinary car resets its health and hides the tank fire button. A tank replaces
            // the scene's existing tank object and shows the button. A bike only hides it.
            if (!isTank && !isBike)
            {
                car.GetComponent<CarHealth>().parent.Reset();
                PlayerManager.instance.GetComponent<PlayerEnterVehicle>().tankFireButton.gameObject.SetActive(false);
            }
            else if (isTank)
            {
                Destroy(PlayerManager.instance.tank.transform.parent.gameObject);
                PlayerManager.instance.tank = car.GetComponentInChildren<TankWeapons>();
                PlayerManager.instance.GetComponent<PlayerEnterVehicle>().tankFireButton.gameObject.SetActive(true);
            }
            else {
                PlayerManager.instance.GetComponent<PlayerEnterVehicle>().tankFireButton.gameObject.SetActive(false);
            }
            EnterCar(car);
            // The player-car flag is restored after entering the car, then cleared, and it
            // triggers the saved customisation.
            if (PlayerPrefsHelper.GetBool("TransitionPlayerCar"))
            {
                PlayerPrefsHelper.SetBool("TransitionPlayerCar", false);
                car.GetComponent<CarStats>().playerCar = true;
                car.GetComponentInChildren<CustomizedPlayerCar>().SetPlayerVehicleCustomization();
            }
        }
    }

    void WaitForTransition(Collider other)
    {
        other.GetComponentInParent<AxisCarController>().throttle = 1f;
        StartCoroutine(FadeManager.instance.FadeIn("LevelTransition", 0f));
    }


}
