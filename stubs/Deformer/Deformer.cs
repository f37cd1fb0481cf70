// Stand-in for the terrain-deforming component: it holds the switch that the excavator and the pile
// driver turn on and off; terrain deformation belongs to the engine's terrain, which is not rebuilt.
using UnityEngine;

public class Deformer : MonoBehaviour
{
    public bool canDeform;
}
