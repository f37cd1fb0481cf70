/*
 * Spawns police bots, taken from a fixed set of children under botPull, at random ground points
 * around the player. Init caches the bots and the player. EnablePolice starts a coroutine; after
 * an initial wait, every spawnTime seconds it deactivates active bots beyond maxRadiusToSpawn,
 * takes the first inactive bot within the level's limit, and places it where a downward ray hits
 * the allowed layer. A bot counts as vacant just by being inactive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PoliceManager : MonoBehaviour
{
    /// <summary>
    /// Per-level cap on how many bots, counted from the start of the array, may be used. It is
    /// indexed by the value passed to EnablePolice.
    /// </summary>
    public int[] maxNumberOfBots;

    [SerializeField] private float heightOfRaycast = 100f;
    [SerializeField] private float minRadiusToSpawn = 50f;
    [SerializeField] private float maxRadiusToSpawn = 200f;
    [SerializeField] private float spawnTime = 5f;
    [SerializeField] private GameObject botPull;
    [SerializeField] private LayerMask layerMask;
    [SerializeField] private int attemptsToFindSpawnPosion = 50;
    [SerializeField] private GameObject gameobjectWithAllowedLayer;


    private GameObject[] bots = null;
    private GameObject centerOfSpawn;
    private List<GameObject> activeBots;

    public void Init()
    {
        InitializeBotPull();
    }

    private void InitializeBotPull()
    {
        activeBots = new List<GameObject>();
        // The player object is stored rather than a position, so each cycle reads the player's
        // current position.
        centerOfSpawn = Managers.Player.player;

        if (!botPull.activeSelf)
        {
            // Bots under an inactive parent would not appear, because activeInHierarchy needs
            // every parent active.
            botPull.SetActive(true);
        }

        var botPullChildCount = botPull.transform.childCount;
        bots = new GameObject[botPullChildCount];

        for (var loopIndex = 0; loopIndex < botPullChildCount; loopIndex++)
        {
            bots[loopIndex] = botPull.transform.GetChild(loopIndex).gameObject;
        }
    }

    public void EnablePolice(int currentLevel)
    {
        // Started by name, so StopCoroutine("PoliceSpawn") can end it.
        StartCoroutine("PoliceSpawn", currentLevel);
    }

    private IEnumerator PoliceSpawn(int maxBotindex)
    {
        yield return new WaitForSeconds(spawnTime);
        while (true)
        {
            ReturnInPull();

            var policeCarVacant = GetVacantBot(maxBotindex);

            if (policeCarVacant != null)
            {
                var spawnPosition = FindSpawnPosition();

                if (spawnPosition != null)
                {
                    // Tracked so that ReturnInPull can recall the bot by distance later.
                    activeBots.Add(policeCarVacant);
                    SpawnBot(policeCarVacant, spawnPosition);
                }
            }

            yield return new WaitForSeconds(spawnTime);
        }
    }

    private void ReturnInPull()
    {
        // With a zero margin, bots are recalled as soon as they are farther than maxRadiusToSpawn.
        const float MARGIN_OVER_THE_MAX_RADIUS = 0;

        for (int loopIndex = 0; loopIndex < activeBots.Count; loopIndex++)
        {
            if (Vector3.Distance(centerOfSpawn.transform.position, activeBots[loopIndex].transform.position) >
                maxRadiusToSpawn + MARGIN_OVER_THE_MAX_RADIUS)
            {
                activeBots[loopIndex].SetActive(false);
                activeBots.Remove(activeBots[loopIndex]);
            }
        }
    }

    private GameObject GetVacantBot(int maxBotIndex)
    {
        var index = -1;
        GameObject bot;

        // Scans indices 0 up to the smaller of the level cap and the bot count, minus one. For
        // example, a cap of 3 with 5 bots checks 0, 1 and 2, and a cap of 0 checks none.
        while (index < Mathf.Min(maxNumberOfBots[maxBotIndex] - 1, bots.Length - 1))
        {
            index++;
            bot = bots[index];

            if (!bot.activeSelf)
            {
                return bot;
            }
        }

        Debug.Log("There is no vacant bot to spawn");
        return null;
    }

    private Vector3? FindSpawnPosition()
    {
        for (int attempt = 0; attempt < attemptsToFindSpawnPosion; attempt++)
        {
            // Candidate point at a random distance and direction, raised heightOfRaycast above the
            // player.
            var radius = Random.Range(minRadiusToSpawn, maxRadiusToSpawn);

            var angle = Random.Range(0f, 360f);
            var spawnPoint = centerOfSpawn.transform.position +
                             new Vector3(radius * Mathf.Cos(angle), heightOfRaycast, radius * Mathf.Sin(angle));

            RaycastHit hit;
            // Casts down up to 1000 units against layerMask; a miss leaves hit.collider null.
            Physics.Raycast(spawnPoint, Vector3.down, out hit, 1000f, layerMask);


            // The point is accepted only if the hit object's layer matches that of
            // gameobjectWithAllowedLayer.
            if (hit.collider != null && hit.collider.gameObject.layer == gameobjectWithAllowedLayer.layer)
            {
                // Starting height minus the hit distance gives the ground point under the
                // candidate.
                return new Vector3(spawnPoint.x, spawnPoint.y - hit.distance, spawnPoint.z);
            }
        }

        Debug.Log("Police Manager couldn't find spawn point for bot");
        // When every attempt fails, the bot stays inactive and is tried again next cycle.
        return null;
    }

    private void SpawnBot(GameObject bot, Vector3? spawnPosition)
    {
        bot.transform.position = spawnPosition.Value;
        bot.SetActive(true);
    }

    public void TurnOffBot(GameObject bot)
    {
        if (bot == null)
        {
            Debug.Log("Can't turn off bot. It is null");
            return;
        }

        // Deactivating frees the bot for GetVacantBot. It stays in activeBots until ReturnInPull
        // finds it out of range.
        bot.SetActive(false);
    }
}
