// Stand-ins for two scene components of outside packages: the standard assets' BlurOptimized image
// effect (a component switched on and off) and BezierCurve (a scene component nothing calls).
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class BlurOptimized : MonoBehaviour { }
}

public class BezierCurve : MonoBehaviour { }
