using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scroll under the minimap that names the zone the player is in, shown or not.
/// </summary>
public class ZoneScroll : MonoBehaviour
{
    public void setZone(string zoneName)
    {
        GetComponentInChildren<Text>(true).text = zoneName;
    }
}
