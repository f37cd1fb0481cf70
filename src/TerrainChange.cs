/*
 * An editor menu action that rewrites the terrain's tree list. It keeps about two thirds of the
 * trees and drops the rest.
 */
using UnityEngine;
using System.Collections.Generic;

public class TerrainChange : MonoBehaviour
{
    [ContextMenu("RemoveTree")]
    public void RemoveTree()
    {
        TerrainCollider terrainCol = GetComponent<TerrainCollider>();
        TerrainData terrainData = terrainCol.terrainData;

        List<TreeInstance> allTree = new List<TreeInstance>();

        // The loop stops before index 0 and skips indices divisible by 3. With 7 trees, for
        // example, it keeps 5, 4, 2 and 1, in that reverse order.
        for (int i = terrainData.treeInstanceCount - 1; i > 0; i--)
        {
            if (i % 3 != 0)
                allTree.Add(terrainData.GetTreeInstance(i));
        }

        terrainData.treeInstances = allTree.ToArray();
    }
}
