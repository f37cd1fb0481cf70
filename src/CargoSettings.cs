/*
 * Gives a cargo object a type and the key that CargoDelivered reports in ACTION_DONE.
 */
using UnityEngine;

public class CargoSettings : MonoBehaviour
{
    public CargoType cargoType;
    public string key;
    public bool canMove;
    
    public enum CargoType
    {
        Panel,
        Pile,
        Floor,
        PanelVertical,
        Tube,
        TubeSmall,
        Beam,
        Road,
        RoadPerpendicular,
        BeamPerpendicular
    }
}
