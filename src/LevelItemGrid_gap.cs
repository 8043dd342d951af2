/*
 * Component that only carries an integer gap, itemGap, set in the inspector; it has no behaviour.
 */
using UnityEngine;

public class LevelItemGrid_gap : MonoBehaviour {

    public int itemGap;
}
