/*
 * Object pool keyed by the names of this object's children. Each child's first grandchild is a
 * template and the rest are pooled instances. Init must run before use and sets the static
 * Instance. Pop hands out the first inactive node, cloning the template under the same parent when
 * all are in use. Return marks the node inactive and disables its object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MonoPull : MonoBehaviour
{
    public static MonoPull Instance;

    private Dictionary<string, List<PullNode>> pools;
    private Dictionary<string, GameObject> templates;

    private class PullNode
    {
        public GameObject obj;
        public bool active;
    }

    public void Init()
    {
        Instance = this;
        pools = new Dictionary<string, List<PullNode>>();
        templates = new Dictionary<string, GameObject>();

        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);

            pools.Add(child.name, new List<PullNode>());
            // Every pool child needs at least one child of its own to serve as the template, and
            // child names must be unique because Add rejects duplicate keys.
            templates.Add(child.name, child.GetChild(0).gameObject);

            // Starts at 1, so the template itself is never handed out.
            for (int j = 1; j < child.childCount; j++)
            {
                pools[child.name].Add(new PullNode { obj = child.GetChild(j).gameObject });
            }
        }
    }

    public GameObject Pop(string key)
    {
        // An unknown key throws KeyNotFoundException.
        PullNode node = pools[key].Find(x => !x.active);

        if (node == null)
        {
            node = Extend(key);
        }

        node.active = true;
        node.obj.SetActive(true);

        return node.obj;
    }

    public void Return(GameObject obj, string key)
    {
        PullNode node = pools[key].Find(x => x.obj == obj);

        node.active = false;
        node.obj.SetActive(false);
    }

    public void Return(GameObject obj)
    {
        // Searches every pool for the object. First throws if no pool holds it.
        var key = pools.First(x => x.Value.Find(y => y.obj == obj) != null).Key;

        Return(obj, key);
    }

    PullNode Extend(string key)
    {
        GameObject newObj = Instantiate(templates[key]);
        // Parented beside the template, so new instances sit under the same pool child.
        newObj.transform.SetParent(templates[key].transform.parent);
        PullNode newNode = new PullNode { obj = newObj };

        pools[key].Add(newNode);
        return newNode;
    }
}
