/*
 * A trigger volume that hands objects on layers 11, 13 or 15 to its WindWand to be blown.
 */
using UnityEngine;
using Assets;

public class WindSphere : MonoBehaviour
{
    public WindWand myWW;
    void OnTriggerStay(Collider other) {
        switch (other.gameObject.layer) {
            case 11:
            case 13:
            case 15:
                myWW.BlowThis(other);
                break;
            default:
                break;
        }
    }
}
