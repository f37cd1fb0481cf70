/*
 * Keeps a rolling population of pooled NPC objects around the player, spawning on a timer and
 * returning objects to the pool when they drift too far away or raise removal events. Initialize
 * fills the layer-to-BotSet lookup and starts cr_SpawnCD, which on each tick culls distant objects
 * and then spawns at most one. A spawn point is found by sampling a ring around the player,
 * snapping to the nearest spawn node and raycasting down. A hit counts only if it lands on a layer
 * that belongs to a BotSet, and that match sets currentBotSet, which GetRndObject then reads to
 * pick the pool key. objects_spawned holds the objects currently out, while all_inited_npc keeps
 * every wrapped GameObject so its event handlers are attached only once.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class BotController : MonoBehaviour, IManager
{
    public GameObject[] nodes;
    /// <summary>
    /// Serves as the "no node yet" distance in GetClosestNode and extends the downward raycast,
    /// giving 1500 units in total.
    /// </summary>
    private const float _aux_height = 1000f;
    public Transform[] spawnNodeTransforms; 
    public float max_spawn_radius;
    public float min_spawn_radius;
    public float destroy_radius_sqr;
    public int max_objects;
    public float respawn_cd;
    public LayerMask layer_mask;
    public BotSet[] setOfBot;
    public MonoPull pull;
    List<NPCNode> objects_spawned; // заспауненные объекты
    /// <summary>
    /// Only ever grows, so a GameObject popped from the pool again is found here and reuses its
    /// NPCNode and its existing subscriptions.
    /// </summary>
    List<NPCNode> all_inited_npc; //all_spawned_npc         

    /// <summary>
    /// OnInit fires once per newly wrapped object, OnSpawn on every spawn, OnEated after an
    /// OnAttached object has been returned, and OnDeath simply forwards OnDetached.
    /// </summary>
    public event Action<CarAI> OnDeath, OnInit, OnSpawn, OnEated;
    Transform player;
    Vector3 spawn_position = new Vector3();
    Vector3 tempVector = new Vector3();
    BotSet currentBotSet;
    Dictionary<int, BotSet> botSetDictionary;
    /// <summary>
    /// distance and posNode are scratch state for GetClosestNode; posNode keeps its last value
    /// between calls.
    /// </summary>
    float distance = _aux_height;
    Vector3 posNode = new Vector3();

    private void Start()
    {
        Initialize();
    }
    public void Initialize()
    {
        pull.Init();

        nodes = GameObject.FindGameObjectsWithTag("Node");
        objects_spawned = new List<NPCNode>();
        all_inited_npc = new List<NPCNode>();
        player = Managers.Player.player.transform;
        // The coroutine's first action is to wait respawn_cd, so the dictionary filled on the next
        // line is ready before any spawn reads it.
        StartCoroutine("cr_SpawnCD");
        FillSetOfBotDictitonary();
    }
    void FillSetOfBotDictitonary()
    {
        botSetDictionary = new Dictionary<int, BotSet>();
        foreach (BotSet set in setOfBot)
        {
            // Dictionary.Add throws on a duplicate key, so two BotSets whose objects share a layer
            // make initialization fail.
            botSetDictionary.Add(set.objectWithAllowedLayer.layer, set);
        }
    }
    public List<CarAI> GetSpawnedObjects()
    {
        return objects_spawned.Select<NPCNode,CarAI>(i => i.NPC).ToList();
    }

    IEnumerator cr_SpawnCD()
    {
        // respawn_cd is read once here, so changing it later does not alter the tick interval.
        var wfs = new WaitForSeconds(respawn_cd);

        while (true)
        {
            yield return wfs;

            // Iterates backwards because ReturnInPull removes the current element from this list.
            for (int i = objects_spawned.Count - 1; i >= 0; i--)
            {
                // Squared distance is compared with the already-squared threshold; for a 200-unit
                // radius, destroy_radius_sqr is 40000.
                if (Vector3.SqrMagnitude(objects_spawned[i].position - player.position) > destroy_radius_sqr && !objects_spawned[i].NPC.dontDestroy)
                {
                    ReturnInPull(objects_spawned[i]);
                }
            }
            // At most one spawn per tick, so with respawn_cd 0.5 and max_objects 20 filling up
            // takes at least 10 seconds.
            if (objects_spawned.Count < max_objects)
                Spawn();
        }
    }
    void ReturnInPull(NPCNode node)
    {

        node.npc.playerCloseToCar = false;
        pull.Return(node.obj, node.pull_key);
        objects_spawned.Remove(node);
    }
    void Spawn()
    {
        bool error;
        // On failure this tick spawns nothing and the next tick tries again.
        var positon = GetRndSpawnPosition(out error);
        if (error) return;
        // Must follow GetRndSpawnPosition, which sets the currentBotSet this reads.
        var key = GetRndObject();
        GameObject go = pull.Pop(key);
        go.transform.position = positon;
        CarAI bcAI = go.GetComponent<CarAI>();
        var npc = all_inited_npc.Find(x => x.obj == go);

        if (npc == null)
        {


            npc = new NPCNode(go, key);
            // Appends the wrapper's index, so the fourth new object gets the suffix " 3".
            npc.npc.name = npc.npc.name + " " + all_inited_npc.Count;
            all_inited_npc.Add(npc);
            bcAI.OnDestroy += OnNPCDestroy;
            bcAI.OnDetached += OnNPCDie;
            bcAI.OnAttached += OnNPCEaten;
            npc.inited = true;
            if (OnInit != null)
                OnInit(bcAI);
        }

        objects_spawned.Add(npc);
        // Init runs on every spawn, including reuse of an already wrapped object.
        bcAI.Init();
        if (OnSpawn != null)
            OnSpawn(bcAI);

    }
    public void OnNPCEaten(CarAI sender)
    {
        // Objects not currently out are ignored, so a repeated event cannot return the same object
        // twice.
        var npc = objects_spawned.Find(x => x.obj == sender.gameObject);
        if (npc == null) return;
        ReturnInPull(npc);
        if (OnEated != null)
            OnEated(npc.NPC);

    }
    void OnNPCDestroy(CarAI sender)
    {
        var npc = objects_spawned.Find(x => x.NPC == sender);
        if (npc == null) return;
        ReturnInPull(npc);
    }
    public void OnNPCDie(CarAI sender)
    {
        if (OnDeath != null)
            OnDeath(sender);
    }
    void Clear()
    {
        for (int i = 0; i < objects_spawned.Count; i++)
        {
            pull.Return(objects_spawned[i].obj, objects_spawned[i].pull_key);
        }
        objects_spawned.Clear();
    }
    /// <summary>
    /// safecounter is shared across all passes of the outer loop, so at most 100 ring samples are
    /// drawn in total before error is set.
    /// </summary>
    Vector3 GetRndSpawnPosition(out bool error)
    {
        error = false;
        Vector2 rnd = new Vector2();
        bool validPosition = false;
        bool allowedObject = false;
        var hit = new RaycastHit();
        int safecounter = 100;
        while (!allowedObject)
        {
            while (!validPosition)
            {
                rnd = UnityEngine.Random.insideUnitCircle * max_spawn_radius;
                // insideUnitCircle scaled by max_spawn_radius gives a disc; rejecting the inner
                // part leaves a ring. With max 100 and min 40, (30,20) has 1300 < 1600 and is
                // rejected.
                validPosition = rnd.x * rnd.x + rnd.y * rnd.y > min_spawn_radius * min_spawn_radius;
                safecounter--;
                if (safecounter <= 0)
                {
                    error = true;

                    return Vector3.zero;
                }
            }
            tempVector.Set(rnd.x, 0, rnd.y);
            // The sample is offset from the player, snapped to a spawn node and lifted 3 units so
            // the downward ray starts above it.
            Vector3 node = GetClosestNode(tempVector + player.position) + Vector3.up * 3;
            Ray ray = new Ray(node, -Vector3.up);
            Physics.Raycast(ray, out hit, 500f + _aux_height, layer_mask);
            allowedObject = AllowedSetOfBots(hit);
            // Reset so the next outer pass draws a fresh sample, which also consumes the counter.
            validPosition = false;
        }
        return hit.point;
    }
    Vector3 GetClosestNode (Vector3 circle_position)
    {
        // Nodes more than 1000 units from the sample are ignored; if none is closer, posNode keeps
        // the previous call's value.
        distance = _aux_height;
        for (int i = 0; i < spawnNodeTransforms.Length; i++)
        {
            if (Vector3.Distance(spawnNodeTransforms[i].position, circle_position) < distance)
            {
                distance = Vector3.Distance(spawnNodeTransforms[i].position, circle_position);
                posNode = spawnNodeTransforms[i].position;

            }
        }
        // The integer Random.Range excludes its upper bound, so the fallback picks one of indices
        // 0 to 9.
        if (Vector3.Distance(posNode, player.position) < min_spawn_radius) return spawnNodeTransforms[UnityEngine.Random.Range(0,10)].position;
        return posNode;
    }
    bool AllowedSetOfBots(RaycastHit hit)
    {
        if (hit.collider == null) return false;
        foreach (var keyValuePairs in botSetDictionary)
        {
            if (hit.collider.gameObject.layer == keyValuePairs.Value.objectWithAllowedLayer.layer)
            {
                // The first BotSet whose layer matches the hit becomes current; a miss leaves
                // currentBotSet unchanged.
                currentBotSet = botSetDictionary[keyValuePairs.Value.objectWithAllowedLayer.layer];
                return true;
            }
        }    

        return false;
    }
    string GetRndObject()
    {
        return currentBotSet.keys[UnityEngine.Random.Range(0, currentBotSet.keys.Length)];
    }
    /// <summary>
    /// Binds a pooled GameObject to its pool key so it can be handed back to the same pool; the
    /// CarAI is fetched once in the constructor and exposed as npc and NPC.
    /// </summary>
    public class NPCNode

    {
        public GameObject obj;
        public string pull_key;
        public bool inited;
        public CarAI npc;

        public NPCNode(GameObject obj, string pull_key)
        {
            this.obj = obj;
            this.pull_key = pull_key;
            npc = obj.GetComponent<CarAI>();
        }
        public Vector3 position
        {
            get { return obj.transform.position; }
        }
        public CarAI NPC
        {
            get { return npc; }
        }
    }

}
[Serializable]
public class BotSet
{
    public GameObject objectWithAllowedLayer;
    public string[] keys;

    public int density;
}
