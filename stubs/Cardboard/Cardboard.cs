// A stand-in for the Cardboard SDK for Unity 2.0, not the SDK: these components keep their switches
// and render nothing.
using UnityEngine;

public class Cardboard : MonoBehaviour
{
    public bool VRModeEnabled;
}

public class StereoController : MonoBehaviour { }

public class CardboardHead : MonoBehaviour { }
