/*
 * Holds a reticle object, pcPrefab, and the neighbouring SelectableCharacter in each of the four
 * compass directions.
 */
using UnityEngine;

public class SelectableCharacter : MonoBehaviour
{
    public GameObject myReticle;
    public GameObject pcPrefab;
    public SelectableCharacter north;
    public SelectableCharacter south;
    public SelectableCharacter east;
    public SelectableCharacter west;
}
