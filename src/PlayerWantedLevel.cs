/*
 * Tracks a fractional wanted level raised by ReportCrime, shows it as a filled star image and a
 * flashing circular search area, and keeps police officers spawned to match it. Start registers
 * the singleton and launches three coroutines that restart themselves. AreaColor alternates
 * colors, CheckAreaDistance clears the level once the player stays outside the area long enough,
 * and CheckPolice despawns officers or tops them up. Each whole-number rise recenters and resizes
 * the area on the player, which also sets the squared radius that the distance check reads.
 * Clearing the level only sets a flag, and CheckPolice removes the officers on its next pass.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerWantedLevel : MonoBehaviour
{

    /// <summary>
    /// Set in Start; other scripts reach the police color and crime reporting through it.
    /// </summary>
    public static PlayerWantedLevel instance;

    //Wanted level
    private float wantedLevel;
    /// <summary>
    /// Full-alpha color that AreaColor flips each step, always opposite to the area's current
    /// color.
    /// </summary>
    public Color policeColor;
    //Area variables
    private float areaRad2;

    //UI
    public Image wantedStars;

    //Other
    public GameObject policeOfficerPrefab;
    /// <summary>
    /// One icon is made per officer, parented under the map, and follows the officer's transform.
    /// </summary>
    public GameObject policeMapIconPrefab;
    private Map map;
    private Minimap minimap;

    //Level properties
    public SpriteRenderer areaSprite;
    /// <summary>
    /// Share of each crime's weight added to the level; below level 1 a weight-1 crime adds 0.4.
    /// </summary>
    private float crimeMultiplier = 0.4f;
    /// <summary>
    /// Above level 1 gains are divided by this times the current level, so at 2.0 a weight-1 crime
    /// adds 0.4 / 2 = 0.2.
    /// </summary>
    private float wantedScaling = 1.0f; //The higher the harder it is to go up wanted level
    /// <summary>
    /// Scale for each whole level, index 0 for level 1 through index 4 for level 5.
    /// </summary>
    private float[] areaScale = new float[] { 65, 85, 110, 160, 250 };
    /// <summary>
    /// Multiplied by the whole level, so at level 3 the player must stay out for 15 one-second
    /// checks.
    /// </summary>
    private int loseWantedBaseSeconds = 5; // Seconds out of the area to lose wanted 1 level - to ease the code it gets multiplied   
    /// <summary>
    /// Compared against a squared distance, so 3000 keeps new officers at least about 54.8 units
    /// from the area center.
    /// </summary>
    public float spawnDistance = 3000;
    public Color blueColor = Color.blue;
    public Color redColor = Color.red;
    public float areaAlpha = 0.7f;
    /// <summary>
    /// Seconds each color holds, so a full blue and red cycle takes twice this.
    /// </summary>
    public float colorSwitchFreq = 1f;



    #region Engine methods

    void Start()
    {

        // On a second copy only this component is destroyed, not its GameObject.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }

        // Created before CheckPolice starts, because its first pass reads the list.
        spawnedPolice = new List<GameObject>();


        // Level 0 shows no stars and no area until the first rise.
        wantedStars.fillAmount = 0;
        areaSprite.enabled = false;

        map = FindObjectOfType<Map>();
        minimap = FindObjectOfType<Minimap>();

        //Police routines
        StartCoroutine(AreaColor());
        StartCoroutine(CheckAreaDistance());
        StartCoroutine(CheckPolice());


    }
    #endregion

    /// <summary>
    /// Holds blue area and red police for colorSwitchFreq, then swaps, then starts a fresh copy of
    /// itself instead of looping in place.
    /// </summary>
    IEnumerator AreaColor()
    {
        areaSprite.color = new Color(blueColor.r, blueColor.g, blueColor.b, areaAlpha);
        instance.policeColor = new Color(redColor.r, redColor.g, redColor.b, 1.0f);
        yield return new WaitForSeconds(colorSwitchFreq);
        areaSprite.color = new Color(redColor.r, redColor.g, redColor.b, areaAlpha);
        instance.policeColor = new Color(blueColor.r, blueColor.g, blueColor.b, 1.0f);
        yield return new WaitForSeconds(colorSwitchFreq);
        StartCoroutine(AreaColor());
    }

    /// <summary>
    /// Runs once a second; with a level of 1 or more it measures distance in the XZ plane, ignoring
    /// height, from the player (or the vehicle while driving) to the area center.
    /// </summary>
    IEnumerator CheckAreaDistance()
    {
        if (wantedLevel >= 1)
        {
            Transform playerPos;
            if (!PlayerManager.instance.IsDriving())
            {
                playerPos = transform;
            }
            else
            {
                playerPos = PlayerManager.instance.GetVehicleTransform();
            }
            
            Vector2 playerDist = new Vector2(playerPos.position.x - areaSprite.transform.position.x, playerPos.position.z - areaSprite.transform.position.z);
            float dist2 = playerDist.sqrMagnitude;
            // Leaving the radius starts a countdown of loseWantedBaseSeconds times the whole
            // level, checked once a second; for example, level 2 gives 10 checks.
            if (dist2 > areaRad2)
            {
                //Count how much time before completely lose the wanted level
                bool lostTheFuzz = true;
                for (int i = 0; i < loseWantedBaseSeconds * (int)wantedLevel; i++) //have to use seconds instead of deltaTime since it gets lost without time in this Coroutine
                {
                    yield return new WaitForSeconds(1);
                    if (!PlayerManager.instance.IsDriving())
                    {
                        playerPos = transform;
                    }
                    else
                    {
                        playerPos = PlayerManager.instance.GetVehicleTransform();
                    }
                    playerDist = new Vector2(playerPos.position.x - areaSprite.transform.position.x, playerPos.position.z - areaSprite.transform.position.z);
                    dist2 = playerDist.sqrMagnitude;
                    // A single check back inside cancels the loss, but the countdown still runs to
                    // its end, and its length was fixed when it started.
                    if (dist2 < areaRad2)
                    {
                        //Player got back to area
                        lostTheFuzz = false;
                    }
                }

                if (lostTheFuzz)
                {
                    ResetWantedLevel();
                }
            }
        }
        yield return new WaitForSeconds(1.0f);
        StartCoroutine(CheckAreaDistance());
    }

    /// <summary>
    /// Officers spawned here; destroyed ones compare equal to null and are pruned.
    /// </summary>
    List<GameObject> spawnedPolice;
    /// <summary>
    /// Set by ResetWantedLevel and cleared by CheckPolice once it has despawned the officers.
    /// </summary>
    bool despawnPolice;

    /// <summary>
    /// Each pass either despawns everything or prunes dead officers and adds at most one; a spawn
    /// adds an extra second, so officers arrive about two seconds apart.
    /// </summary>
    IEnumerator CheckPolice()
    {
        if (despawnPolice)
        {
            for (int i = spawnedPolice.Count - 1; i >= 0; i--)
            {
                if (spawnedPolice[i] != null)
                {
                    //Stop police icon
                    spawnedPolice[i].GetComponent<AIController>().icon.stopPolice = true;
                    Destroy(spawnedPolice[i]);
                }
            }
            spawnedPolice = new List<GameObject>();
            despawnPolice = false;
        }
        else
        {
            for (int i = spawnedPolice.Count - 1; i >= 0; i--)
            {
                if (spawnedPolice[i] == null)
                {
                    spawnedPolice.RemoveAt(i);
                }
            }

            // Compared with the whole level, so a level of 2.7 keeps two officers.
            if (spawnedPolice.Count < (int)wantedLevel)
            {
                SpawnPoliceOfficer();
                yield return new WaitForSeconds(1);
            }
        }
        yield return new WaitForSeconds(1);
        StartCoroutine(CheckPolice());
    }

    /// <summary>
    /// Officers stay until CheckPolice sees the flag, within about two seconds.
    /// </summary>
    private void ResetWantedLevel()
    {
        wantedLevel = 0;
        wantedStars.fillAmount = 0;
        areaSprite.enabled = false;
        despawnPolice = true;
    }

    /// <summary>
    /// Centers the area on the player or vehicle, keeping the sprite's own height, and sizes it for
    /// the whole level; level 0 matches no case and leaves the scale and radius as they were.
    /// </summary>
    public void UpdateWantedArea()
    {
        Transform playerPos;

        if (!PlayerManager.instance.IsDriving())
        {
            playerPos = transform;
        }
        else
        {
            playerPos = PlayerManager.instance.GetVehicleTransform();
        }

        areaSprite.transform.position = new Vector3(playerPos.position.x, areaSprite.transform.position.y, playerPos.position.z);

        switch ((int)wantedLevel)
        {
            case 1:
                areaSprite.transform.localScale = new Vector3(areaScale[0], areaScale[0], areaScale[0]);
                // extents.x is half the sprite's world-space width, which is the area's radius;
                // squaring it lets the distance checks skip the square root.
                areaRad2 = areaSprite.bounds.extents.x;
                areaRad2 = areaRad2 * areaRad2;
                break;
            case 2:
                areaSprite.transform.localScale = new Vector3(areaScale[1], areaScale[1], areaScale[1]);
                areaRad2 = areaSprite.bounds.extents.x;
                areaRad2 = areaRad2 * areaRad2;
                break;
            case 3:
                areaSprite.transform.localScale = new Vector3(areaScale[2], areaScale[2], areaScale[2]);
                areaRad2 = areaSprite.bounds.extents.x;
                areaRad2 = areaRad2 * areaRad2;
                break;
            case 4:
                areaSprite.transform.localScale = new Vector3(areaScale[3], areaScale[3], areaScale[3]);
                areaRad2 = areaSprite.bounds.extents.x;
                areaRad2 = areaRad2 * areaRad2;
                break;
            case 5:
                areaSprite.transform.localScale = new Vector3(areaScale[4], areaScale[4], areaScale[4]);
                areaRad2 = areaSprite.bounds.extents.x;
                areaRad2 = areaRad2 * areaRad2;
                break;
        }
    }

    /// <summary>
    /// For example, three weight-1 crimes from 0 give 0.4, 0.8 and 1.2, and the third crosses into
    /// level 1; the result is capped at 5, and a weight of zero returns at once.
    /// </summary>
    public void ReportCrime(float crimeLevel)
    {
        if (crimeLevel == 0)
        {
            return;
        }

        // Only a rise in this whole number counts as an increase, so fractional gains change
        // nothing on screen.
        int startLevel = (int)wantedLevel;

        //Change wanted stars
        if (wantedLevel < 1)
        {
            //Gradual increment for wanted level 0
            wantedLevel = wantedLevel + crimeLevel * crimeMultiplier;
        }
        else
        {
            //Adding scaling to crime added and multiply by wanted level so it's harder to raise the higher the wanted level
            wantedLevel = wantedLevel + crimeLevel * crimeMultiplier / (wantedScaling * wantedLevel);
        }

        //Check and add maximum
        wantedLevel = Mathf.Min(wantedLevel, 5);

        if (startLevel < (int)wantedLevel)
        {
            WantedLevelIncreased();
        }
    }

    private void WantedLevelIncreased()
    {
        // Five stars map to a fill of 1, so level 3 fills 0.6.
        wantedStars.fillAmount = ((int)wantedLevel/5.0f);
        StartCoroutine(FlashStars());
        areaSprite.enabled = true;
        UpdateWantedArea();
    }


    /// <summary>
    /// Turns the stars off and on six times in half-second steps, about six seconds, and leaves
    /// them shown.
    /// </summary>
    IEnumerator FlashStars()
    {
        wantedStars.enabled = true;
        for (int i = 0; i < 6; i++)
        {
            yield return new WaitForSeconds(.5f);
            wantedStars.enabled = false;
            yield return new WaitForSeconds(.5f);
            wantedStars.enabled = true;
        }
    }

    /// <summary>
    /// Spawn points are chosen around the area center, not the player's current position.
    /// </summary>
    public void SpawnPoliceOfficer(int tries = 0)
    {
        //Get random node from players cell
        Vector3 spawnPos = Vector3.zero;
        Quaternion spawnRot = Quaternion.identity;

        Vector2[] spawnCells;

        Vector3 areaCenter = new Vector3(areaSprite.transform.position.x, 0, areaSprite.transform.position.z);

        // Up to 20 random picks among the adjacent grid cells look for a cell that holds objects.
        spawnCells = SpatialGrid.Instance.AdjacentIndexes(SpatialGrid.Instance.GetIndices(areaSprite.transform));       
        int randomIndex;
        List<GameObject> cell = new List<GameObject>();
        bool iFoundACell = false;

        int failout = 0;
        while (!iFoundACell)
        {
            randomIndex = Random.Range(0, spawnCells.Length);
            cell = SpatialGrid.Instance.GetObjectsInCell(spawnCells[randomIndex]);

            if (cell.Count > 0)
            {
                iFoundACell = true;
            }

            failout++;
            if(failout >= 20)
            {
                break;
            }
        }
        
        if (iFoundACell)
        {
            int randomNode = Random.Range(0, cell.Count);
            Transform node = cell[randomNode].transform;

            //Set position
            if (cell[randomNode].GetComponent<Node>().NodeConnections.Count > 0)
            {
                // Places the officer at a random fraction of the way from the node to its first
                // connection, or on the node itself if it has none.
                spawnPos = Vector3.Lerp(node.position, cell[randomNode].GetComponent<Node>().NodeConnections[0].gameObject.transform.position, Random.value);
            }
            else
            {
                spawnPos = node.position;
            }

            //Set rotation
            spawnRot = node.rotation;
        }
        else
        {
            // If no filled cell turned up, any pedestrian node in the world is used.
            int randomNode = Random.Range(0, PedestrianManager.instance.AllPedestrianNodes.Count);
            Transform node = PedestrianManager.instance.AllPedestrianNodes[randomNode].transform;

            //Set position
            if (PedestrianManager.instance.AllPedestrianNodes[randomNode].GetComponent<Node>().NodeConnections.Count > 0)
            {
                spawnPos = Vector3.Lerp(node.position, PedestrianManager.instance.AllPedestrianNodes[randomNode].GetComponent<Node>().NodeConnections[0].gameObject.transform.position, Random.value);
            }
            else
            {
                spawnPos = node.position;
            }

            //Set rotation
            spawnRot = node.rotation;
        }

        // A point that is too close makes the method call itself again for a fresh random point, up
        // to 20 times; then none spawns and CheckPolice tries again on its next pass.
        if (Vector3.SqrMagnitude(areaCenter - spawnPos) > spawnDistance) //Only spawn it if it's higher than 50 meters -> will look awkward if spawning behind player
        {
            //Spawn police

            GameObject newPoliceOfficer = Instantiate(policeOfficerPrefab, spawnPos, spawnRot) as GameObject;
            newPoliceOfficer.GetComponent<AIController>().IsAlerted = true;

            //Map icon
            GameObject newMapIcon = Instantiate(policeMapIconPrefab);
            // Passing false keeps the icon's local layout values instead of its world position.
            newMapIcon.transform.SetParent(map.transform, false);
            MapIcon mapIcon = newMapIcon.GetComponent<MapIcon>();

            newPoliceOfficer.GetComponent<AIController>().icon = mapIcon;
            mapIcon.target = newPoliceOfficer.transform;

            //Add and create police icons
            map.icons.Add(mapIcon);
            // The minimap icons are rebuilt after the new icon is registered.
            minimap.CreateIcons(true);

            spawnedPolice.Add(newPoliceOfficer);
        }
        else if (tries < 20)
        {
            SpawnPoliceOfficer(tries + 1);
        }


    }
}
