// Stand-in for the Old TV image effect add-on: OLDTVScreen and OLDTVTube, effects only switched on and off (no rendering)
using UnityEngine;

public class OLDTVScreen : MonoBehaviour
{
}

public class OLDTVTube : MonoBehaviour
{
}
